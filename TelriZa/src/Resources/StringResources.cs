/*
 * Holds the texts shown to the user as compile-time constants, grouped by screen: general buttons
 * and tabs, sign in, leases, payments, plans, help, payment methods, bank accounts, cards and
 * settings. Because they are const, the compiler copies each value into every place that uses it.
 * A changed text therefore takes effect only once the code that reads it is rebuilt. No entry
 * changes at run time.
 */
namespace TelriZa.Resources
{
    /// <summary>
    /// Texts shown by the pages and view models. The values with {0} are format strings.
    /// </summary>
    public static class StringResources
    {
        /// <summary>
        /// The app name on its own. CONTACT_TELRIZA repeats the name inside its own literal instead
        /// of building on this constant, so a rename has to change both.
        /// </summary>
        public const string TELRIZA = "TelriZa";
        public const string OK = "OK";
        public const string CANCEL = "Cancel";
        public const string CONTINUE = "Continue";
        public const string NEXT = "Next";
        public const string SAVE = "Save";
        public const string SUBMIT = "Submit";
        public const string DELETE = "Delete";
        public const string DETAILS = "Details";
        public const string SELECT_ALL = "Select All";
        public const string DESELECT_ALL = "Deselect All";
        public const string HOME = "Home";
        public const string HISTORY = "History";
        public const string SETTINGS = "Settings";
        public const string NOTIFICATIONS = "Notifications";
        public const string PROFILE = "Profile";
        public const string HELP = "Help";
        public const string LEGAL = "Legal";
        public const string LEASES = "Leases";
        /// <summary>
        /// A full sentence rather than a short label, so it fits a message body. It has no
        /// placeholder for the failing address or the error.
        /// </summary>
        public const string WEB_PAGE_LOAD_ERROR = "The page could not be loaded. Please check your connection and try again.";

        // Account setup and sign in
        public const string EMAIL = "Email";
        public const string PASSWORD = "Password";
        public const string CREATE_PASSWORD = "Create Password";
        public const string CONFIRM_PASSWORD = "Confirm Password";
        public const string CHANGE_PASSWORD = "Change Password";
        /// <summary>
        /// YOUGOTEMAIL reads as a heading, and YOUGOTEMAIL_P as the sentence under it that asks for
        /// the code sent by email.
        /// </summary>
        public const string YOUGOTEMAIL = "You've got email!";
        public const string YOUGOTEMAIL_P = "We sent a verification code to your email address. Enter it below to continue.";
        public const string CONTACT_INFO = "Contact Information";
        /// <summary>
        /// KEY_ entries label form fields. Several match a plain label word for word:
        /// KEY_ROUTING_NUMBER and ROUTING_NUMER both hold 'Routing Number', yet each is a separate
        /// constant.
        /// </summary>
        public const string KEY_FIRST_NAME = "First Name";
        public const string KEY_LAST_NAME = "Last Name";
        public const string KEY_PHONE_NO = "Phone Number";
        public const string KEY_SEC_PHONE_NO = "Secondary Phone Number";
        public const string ACC_SETUP_COMPLETE = "Your account setup is complete.";
        public const string GOOD_TO_GO = "You're good to go!";
        public const string GO_TO_HOME_PAGE = "Go to Home Page";
        public const string TERMS_CONDITIONS = "Terms and Conditions";
        public const string PRIVACY_STATEMENT = "Privacy Statement";
        public const string LICENSE_AGMT = "License Agreement";

        // Leases
        public const string LINK_LEASE = "Link Lease";
        /// <summary>
        /// {0} marks where the caller inserts a separator. string.Format with a newline gives 'Link
        /// a' above 'New Lease', and with a space it gives 'Link a New Lease'. VIEW_LEASE_DETAILS
        /// and the other split tile and button texts below work the same way.
        /// </summary>
        public const string LINK_NEW_LEASE = "Link a{0}New Lease";
        public const string VIEW_LEASE_DETAILS = "View Lease{0}Details";
        public const string KEY_LEASE_ID = "Lease ID";
        public const string LEASE_DETAILS = "Lease Details";
        public const string LEASE_INFORMATION = "Lease Information";
        public const string COMPLETE_SETUP = "Complete Setup";
        public const string CONFIRM_INFORMATION = "Confirm Information";
        public const string BUILDING_NAME = "Building Name";
        public const string ADDRESS = "Address";
        public const string UNIT = "Unit";
        public const string CITY = "City";
        public const string STATE = "State";
        public const string ZIP_CODE = "Zip Code";
        public const string MONTHLY_RENT = "Monthly Rent";
        public const string START_DATE = "Start Date";
        public const string END_DATE = "End Date";
        public const string VIEW_LEASE_AGMT = "View Lease Agreement";
        /// <summary>
        /// Three section headings for leases by state. Their text is fixed and holds no count.
        /// </summary>
        public const string CURRENT_LEASES = "Current Leases";
        public const string INCOMPLETE_LEASES = "Incomplete Leases";
        public const string PREVIOUS_LEASES = "Previous Leases";

        // Dashboard and payments
        public const string PAUSED = "Paused";
        public const string PENDING = "Pending";
        public const string FAILED_PAYMENTS = "Failed Payments";
        /// <summary>
        /// Starts with a space and a dash and holds no number, so it has to follow one: '5'
        /// followed by this constant reads '5 - days left to act'.
        /// </summary>
        public const string DAYS_TO_ACT = " - days left to act";
        public const string PAYMENT_DETAILS = "Payment Details";
        public const string PAYMENT_STATUS = "Payment Status";
        public const string PAYMENT_TYPE = "Payment Type";
        public const string PAYMENT_METHOD = "Payment Method";
        public const string PAYMENT_METHODS = "Payment Methods";
        /// <summary>
        /// Row labels of a payment breakdown that ends in TOTAL. None of them holds an amount or a
        /// placeholder.
        /// </summary>
        public const string RENT = "Rent";
        public const string OVERPAID = "Overpaid";
        public const string ADJUSTMENTS = "Adjustments";
        public const string LATE_PAYMENT = "Late Payment";
        public const string LATE_FEE = "Late Fee";
        public const string CARD_PROCESSING_FEE = "Card Processing Fee";
        public const string TOTAL = "Total";
        public const string ADJUST_THIS_MONTH = "Adjust This Month";
        public const string LATE_PAYMENT_NOT_RESCHEDULE = "A late payment cannot be rescheduled.";
        public const string LATE_PAY_DESC = "Your payment is late. Pay now to keep your lease in good standing.";
        public const string FAILED_PAY_DESC = "Your payment failed. Choose a payment method and date to pay it.";
        public const string VIEW_PAYMENT_DETAILS = "View Payment Details";
        public const string MSG_PROP_MGR = "Message to Property Manager";
        public const string PAY_LATE = "Pay Late";

        // Payment plans
        public const string STEP2 = "Step 2";
        public const string STEP3 = "Step 3";
        public const string STEP4 = "Step 4";
        public const string STEP2_PAYMENT_PLAN_DATE = "{0}: Choose your payment date";
        public const string STEP2_PAYMENT_PLAN_DAY = "{0}: Choose your payment day";
        public const string STEP2_PAYMENT_PLAN_START_DATE = "{0}: Choose your start date";
        /// <summary>
        /// Also takes its step label as an argument, so the number shown comes from what is passed.
        /// With STEP3 it reads 'Step 3: Choose your payment method', and with STEP4 it reads 'Step
        /// 4: Choose your payment method'.
        /// </summary>
        public const string STEP3_PAYMENT_PLAN = "{0}: Choose your payment method";
        /// <summary>
        /// Fragments with no leading or trailing space. To read 'on the 15th of every month',
        /// joining PREP_ON_THE, a date such as '15th' and OF_EVERY_MONTH needs the spaces added
        /// between them.
        /// </summary>
        public const string PREP_ON = "on";
        public const string PREP_ON_THE = "on the";
        public const string OF_EVERY_MONTH = "of every month";
        public const string PAYMENT_DATE = "Payment Date";
        public const string PAYMENT_DAY = "Payment Day";
        /// <summary>
        /// One explanation per plan kind of when the rent is taken. TWO_13 names the first and
        /// third week, and TWO_24 the second and fourth.
        /// </summary>
        public const string TIME_DESCRIPTION_DATE = "Your rent is paid once a month on this date.";
        public const string TIME_DESCRIPTION_FOUR_PAY = "Your rent is paid in four payments, one every week on this day.";
        public const string TIME_DESCRIPTION_TWO_13 = "Your rent is paid on this day of the first and third week of every month.";
        public const string TIME_DESCRIPTION_TWO_24 = "Your rent is paid on this day of the second and fourth week of every month.";
        public const string TIME_DESCRIPTION_TWO_DATE = "Your rent is paid in two payments, on these two dates of every month.";
        public const string TIME_DESCRIPTION_TWO_ALERNATING = "Your rent is paid every other week from this date.";
        public const string PAYMENT_PLAN_INFO = "Your payment plan";
        public const string PAYMENT_SCHEDULED_INFO = "Your scheduled payments";
        /// <summary>
        /// {0} occurs twice, and string.Format fills both from the one argument: with 'June' it
        /// reads 'Apply this change to June only, or to June and the months after it?'. The two
        /// options below take the same argument, so their wording matches the title.
        /// </summary>
        public const string PLAN_ACT_SHEET_TITLE = "Apply this change to {0} only, or to {0} and the months after it?";
        public const string PLAN_ACT_SHEET_OP1 = "{0} and the months after";
        public const string PLAN_ACT_SHEET_OP2 = "{0} only";
        /// <summary>
        /// Each ACT_SHEET_TITLE is a question, and the matching OP text labels the button that
        /// confirms it.
        /// </summary>
        public const string CHANGE_PLAN_ACT_SHEET_TITLE = "Change your payment plan for this lease?";
        public const string CHANGE_PLAN_OP = "Change Plan";
        public const string DISCARD_PLAN_ACT_SHEET_TITLE = "Discard your changes to the payment plan?";
        public const string DISCARD_PLAN_OP = "Discard Changes";

        // Payment help
        public const string PANIC_FLOW_HEADER = "Need help with{0}this payment?";
        public const string PANIC_FLOW_ADJUST = "Adjust{0}Plan";
        public const string PANIC_FLOW_CHANGE = "Change Payment{0}Method";
        public const string HELP_PANIC_HEADER = "What can I do?";
        public const string HELP_PANIC_DESC = "If you can't make a payment on time, you have options.";
        /// <summary>
        /// HELP_PANIC_OPTION1 and HELP_PANIC_CHANGE_OPTION1 each pair a title with a _DESC
        /// sentence. One offers moving the payment, the other paying from another method.
        /// </summary>
        public const string HELP_PANIC_OPTION1 = "Adjust your plan";
        public const string HELP_PANIC_OPTION1_DESC = "Move this month's payment to a later date.";
        public const string HELP_PANIC_CHANGE_OPTION1 = "Change your payment method";
        public const string HELP_PANIC_CHANGE_OPTION1_DESC = "Pay this month's payment from another account or card.";
        public const string HELP_PANIC_OPTION2 = "Pay late";
        public const string HELP_PANIC_OPTION2_DESC = "Pay after the due date; a late fee may apply.";

        // Payment methods
        public const string ADD_PAYMENT_METHOD = "Add Payment Method";
        public const string CHANGE_PAYMENT_METHOD = "Change Payment Method";
        public const string USE_NEW_PAYMENT_METHOD = "Use a New Payment Method";
        public const string CALLOUT_HELP_PAYMENT_OPTIONS = "What are my payment options?";
        /// <summary>
        /// CHECK_FREE_PAY and CHECK_FREE_PAY_ALERT_TITLE hold the same text as separate constants,
        /// so changing one leaves the other as it is.
        /// </summary>
        public const string CHECK_FREE_PAY = "CheckFree Pay";
        public const string CHECK_FREE_PAY_ALERT_TITLE = "CheckFree Pay";
        public const string CHECK_FREE_PAY_ALERT = "Pay your rent in cash at a CheckFree Pay location near you.";
        public const string WHAT_CHECKFREEPAY = "What is CheckFree Pay?";
        public const string TILE_USE_CHECKFREE_PAY = "Use CheckFree{0}Pay";
        public const string CASH_PAYMENT = "Cash Payment";
        public const string PAY_IN_PERSON = "Pay in Person";
        public const string FIND_AN_AGENT = "Find an Agent";
        public const string HELP_PAYMENT_HEADER = "Payment Options";
        public const string HELP_PAYMENT_BANK = "Bank Account";
        public const string HELP_PAYMENT_BANK_TITLE = "Pay from your bank account";
        public const string HELP_PAYMENT_BANK_DESC = "Your rent is taken from your checking or savings account on the payment date.";
        public const string HELP_PAYMENT_CARD = "Card";
        public const string HELP_PAYMENT_CARD_TITLE = "Pay with a debit or credit card";
        /// <summary>
        /// The only payment method description that mentions a fee, which matches the
        /// CARD_PROCESSING_FEE row label.
        /// </summary>
        public const string HELP_PAYMENT_CARD_DESC = "Your rent is charged to your card on the payment date; a card processing fee applies.";
        public const string HELP_PAYMENT_CASH = "Cash";
        public const string HELP_PAYMENT_CASH_TITLE = "Pay in cash";
        public const string HELP_PAYMENT_CASH_DESC = "Pay your rent in cash at a CheckFree Pay location.";
        public const string HELP_DONT_FORGET = "Don't forget";
        public const string HELP_DONT_FORGET_DESC = "Make sure there is enough money in your account on each payment date.";
        public const string HELP_REPLACE = "Payments scheduled with this method move to the method you choose.";

        // Bank accounts
        public const string BANK_INFORMATION = "Bank Information";
        public const string BANK_ACCOUNTS = "Bank Accounts";
        public const string ADD_BANK_ACCOUNT = "Add Bank Account";
        public const string ACCOUNT_NICKNAME = "Account Nickname";
        public const string ACCOUNT_HOLDER_NAME = "Account Holder Name";
        public const string ACCOUNT_HOLDER = "Account Holder";
        public const string ACCOUNT_TYPE = "Account Type";
        public const string ACCOUNT_TYPE_CHECKING = "Checking";
        public const string ACCOUNT_TYPE_SAVINGS = "Savings";
        public const string ROUTING_NUMER = "Routing Number";
        public const string ACCOUNT_NUMER = "Account Number";
        public const string CONFIRM_ACCOUNT_NUMBER = "Confirm Account Number";
        public const string KEY_ROUTING_NUMBER = "Routing Number";
        public const string KEY_ACCOUNT_NUMBER = "Account Number";
        public const string NICK_NAME = "Nickname";
        public const string CALLOUT_HELP_ACCOUNT_NO = "Where do I find my{0}account number?";
        public const string CALLOUT_HELP_ACCOUNT_NO_DESC = "The routing and account numbers are printed at the bottom of your checks.";
        public const string DCLR_BANK_INFORMATION = "I authorize payments from this account for my rent.";
        public const string REMOVE_ACCOUNT = "Remove Account";
        public const string REPLACE_BANK_ACCOUNT = "Replace Bank Account";
        /// <summary>
        /// Two headers for choosing a replacement method. The second also says that payments are
        /// already scheduled with the account being replaced.
        /// </summary>
        public const string REPLACE_ACCOUNT_HEADER = "Choose the payment method to use instead.";
        public const string REPLACE_NEW_ACCOUNT_HEADER = "Payments are scheduled with this account. Choose a new payment method for them.";
        public const string BANK_ACT_SHEET_TITLE = "Remove this bank account?";
        /// <summary>
        /// Same text as REMOVE_ACCOUNT, kept as its own constant for the button that confirms this
        /// question.
        /// </summary>
        public const string BANK_ACT_SHEET_OP = "Remove Account";

        // Cards
        public const string ADD_CARD = "Add Card";
        public const string CARD_INFORMATION = "Card Information";
        public const string CARD_DETAILS = "Card Details";
        public const string CARD_NICKNAME = "Card Nickname";
        /// <summary>
        /// Mirrors DCLR_BANK_INFORMATION with 'card' in place of 'account'. Both DCLR_ texts are
        /// authorization statements.
        /// </summary>
        public const string DCLR_CARD_INFORMATION = "I authorize payments from this card for my rent.";
        public const string CARD_ACT_SHEET_TITLE = "Remove this card?";
        public const string CARD_ACT_SHEET_OP = "Remove Card";

        // Settings
        public const string PUSH_NOTIF = "Push Notifications";
        public const string TEXT_MSG = "Text Messages";
        /// <summary>
        /// Settings labels and the two contact targets. None of them takes an argument.
        /// </summary>
        public const string CONTACT_TELRIZA = "Contact TelriZa";
        public const string CONTACT_MANAGER = "Contact Manager";
    }
}
