/*
 * Gathers the app's fixed strings and numbers in one class of compile-time constants: display
 * text, event and key names, format patterns, size figures, and validation patterns with their
 * messages. Several strings are templates with a {0} slot meant for string.Format. The pattern
 * strings are raw regular expressions to pass to Regex.
 */
namespace TelriZa.Common
{
    public class Constants
    {
        public const string RESOURCE_SVG_ICON = "resource://TelriZa.Resources.Icons.{0}.svg";
        public const string CONTINUE = "Continue";
        public const string EFFECTS_GROUP_NAME = "Circa";
        public const string EXIT_REGISTRATION = "Exit Registration";
        public const string REGISTRATION_CONFIRM_MSG = "Are you sure you want to exit account registration? you can sign back in with this email and password anytime and pick up where you left off";
        public const string ENCOUNTERED_PROBLEM = "We encountered a problem processing your request. Please try again.";
        public const string EVENT_POP_VIEW = "PopView";
        public const string EVENT_CFP_SELECTED = "CFPSelected";
        public const string EVENT_BANK_ACC_ADDED = "BankAccountAdded";
        public const string EVENT_CARD_ADDED = "CardAdded";
        public const string EVENT_LEASE_LINKED = "LeaseLinked";
        public const string NOTIFICATION_MESSAGE = "notificationMessage";
        public const string CARD_CREATING_WAIT = "Please wait while your card is being validated and added to your profile. This may take few seconds";
        public const string APP_UPDATE_LEVEL1 = "We made some improvements! Please update your app to ensure the best experience";
        /// <summary>
        /// The {0} slot takes the deadline text; if the string is shown without string.Format, the
        /// braces appear literally.
        /// </summary>
        public const string APP_UPDATE_LEVEL2 = "We made some improvements! Update your app before {0} for the best experience";
        public const string APP_UPDATE_LEVEL3 = "We made some big changes! You must update your app before signing in";
        public const string CIRCA = "Circa";
        public const string GO_GOOGLE_PLAY = "Go to Google Play";
        public const string GO_APPLE_STORE = "Go to Apple Store";

        public const int RES_BENCHMAR_WIDTH = 375;
        public const int RES_BENCHMAR_HEIGHT = 812;

        public const double INFORMATIVE_TABLE_ROW_HEIGHT = 44;

        #region Calendar Constants
        public const double CALENDAR_DAY_VIEW_HEIGHT = 60;
        public const double CALENDAR_DAY_VIEW_WIDTH = 60;
        #endregion

        #region DateFormat Constants        

        /// <summary>
        /// These are .NET custom patterns: d is the day without padding, MMMM is the full month
        /// name and MMM the abbreviated one, and both follow the formatting culture. The server
        /// pattern yyyy-MM-dd is zero-padded and sorts correctly as plain text.
        /// </summary>
        public const string DATE_FORMAT = "d MMMM yyyy";
        public const string MONTH_DATE_FORMAT = "MMM d";
        public const string MONTH_YEAR_FORMAT = "MMM yyyy";
        public const string SERVER_DATE_FORMAT = "yyyy-MM-dd";

        #endregion

        #region MockService Constants
        public const int MOCK_SERVICE_WAIT_TIME = 500;
        #endregion

        #region GoalPaySelection Constants
        public const string TITLE_ONE_PAY = "One Pay";
        public const string TITLE_ONE_PAY_DEF = "One Pay Deferred";
        public const string TITLE_TWO_PAY = "Two Pay";
        public const string TITLE_FOUR_PAY = "Four Pay";

        /// <summary>
        /// These lowercase identifier values are separate from the display titles above. Compare
        /// them exactly, since string equality is case-sensitive by default.
        /// </summary>
        public const string ONE_PAY = "onepay";
        public const string ONE_PAY_DEFERRED = "onepaydeferred";
        public const string TWO_PAY_TWO_DATE = "twodate";
        public const string TWO_PAY_ALTERNATING = "alternating";
        public const string TWO_PAY_FIRST_THIRD = "firstandthirdweek";
        public const string TWO_PAY_SECOND_FOURTH = "secondandfourthweek";
        public const string FOUR_PAY = "fourpay";
        #endregion

        #region Animation Constants
        public const int AnimationDuration = 250;
        #endregion

        #region Validation Constants
        public const string EMAIL_ADDRESS_REGEX = "^[A-Z0-9._%+-]+@[A-Z0-9.-]+\\.[A-Z]{2,6}$";
        public const string EMAIL_DOMAIN_BICYCLE = "partner-a.example";
        public const string EMAIL_DOMAIN_GALLEVIK = "partner-b.example";
        public const string EMAIL_DOMAIN_TELMELIO = "partner-c.example";
        public const string EMAIL_DOMAIN_TELRIZA = "product.example";
        public const string EMAIL_DOMAIN_ZALMETEC = "partner-d.example";
        //Password
        public const string PASSWORD_REG_EX0 = @"[a-z]";
        public const string PASSWORD_REG_EX1 = @"[A-Z]";
        public const string PASSWORD_REG_EX2 = @"[0-9]";
        /// <summary>
        /// Inside the class the brackets are escaped, and the trailing - is literal because it
        /// comes last.
        /// </summary>
        public const string PASSWORD_REG_EX3 = @"[!@#$%^&*()_+=\[{\]};:<>|./?,-]";
        /// <summary>
        /// Messages 0 to 3 pair by index with the four patterns above. Messages 4 to 6 describe
        /// checks such as length and confirmation, which have no pattern in this class.
        /// </summary>
        public const string PASSWORD_REG_EX_MESSAGE0 = "Password must be at least one or more lower case characters";
        public const string PASSWORD_REG_EX_MESSAGE1 = "Password must be at least  one or more uppercase characters";
        public const string PASSWORD_REG_EX_MESSAGE2 = "Password must be at least one or more digits (0-9)";
        public const string PASSWORD_REG_EX_MESSAGE3 = "Password must be at least one of the special characters: # $ % ^ @ * - . _ + = [ ] { } | \\\\ : ' , ? / ` ~ \\\" ( ) ;";
        public const string PASSWORD_REG_EX_MESSAGE4 = "Password must have at least  minimum 8 and maximum 16 characters";
        public const string PASSWORD_REG_EX_MESSAGE5 = "Password can not contain a dot character '.' immediately preceding the '@' symbol\"";
        public const string PASSWORD_REG_EX_MESSAGE6 = "Passwords must match";

        public const string PASSWORD_IS_INVALID = "Password is invalid";
        public const string EMAIL_ALREADY_EXISTS = "This email address already exists";
        public const string EMAIL_ID_IS_VALID = "Valid email address";
        public const string EMAIL_IS_INVALID = "Please enter a valid email address";
        public const string ACCOUNT_NOT_FOUND = "Hmmm, the email address or password is incorrect. Please try a different email address or password";
        public const string REPEATED_ATTEMPS = "Your request cannot be processed currently due to repeated attempts. Please try again after some time.";
        #endregion
    }
}
