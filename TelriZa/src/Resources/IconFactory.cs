/*
 * Holds the file names of the app's image assets as public string constants, so screens can refer
 * to an image by a symbolic name instead of a literal. Blank lines split the constants into
 * families whose name prefix matches a file-name prefix, such as SQ_ with "sq", TA_ with "ta", TI_
 * with "ti" and NOTIF_ with "notif_". The class has no logic or state. Whatever consumes these
 * names decides how a file name becomes an image.
 */
namespace TelriZa.Resources
{
    /// <summary>
    /// Every member is a const, so its value is copied into each assembly that uses it at compile
    /// time. A changed file name reaches callers in other assemblies only when they are rebuilt.
    /// </summary>
    public class IconFactory
    {
        /// <summary>
        /// Constant names do not always follow their file names: BOTTOM_CHEVRON is
        /// "chevron_bottom.png" and USER_WISELY is "usecardwisely.png". To match a constant to an
        /// asset file, search by the string value.
        /// </summary>
        public const string DEBIT_CREDIT_CARD = "debit_credit_card.png";
        public const string HOME = "home.png";
        public const string SETTINGS = "settings.png";
        public const string NOTIFICATIONS = "notifications.png";
        public const string HISTORY = "history.png";
        public const string USER_WISELY = "usecardwisely.png";
        public const string CIRCA = "circa.png";
        public const string SHIELD = "shield.png";
        public const string LINK_LEASE = "link_lease.png";
        public const string SETUP_PAYMENT = "setup_payment.png";
        public const string COMPLETE = "complete.png";
        public const string SECURITY = "security.png";
        public const string ONBOARD_CHOICE = "onboard_choice.png";
        public const string ONBOARD_FLEXIBILITY = "onboard_flexibility.png";
        public const string ONBOARD_COMMUNICATION = "onboard_communication.png";
        public const string EMAIL_COMMUNICATION = "email_communication.png";
        public const string PROFILE = "profile.png";
        public const string CHANGE_PASSWORD = "change_password.png";
        public const string CONTACT = "contact.png";
        public const string FAQS = "faqs.png";
        public const string LEASE_DETAILS = "lease_details.png";
        public const string LEGAL = "legal.png";
        public const string SETTINGS_NOTIFICATIONS = "settings_notifications.png";
        public const string PAYMENT_METHODS = "payment_methods.png";
        public const string SIGNOUT = "signout.png";
        public const string ACCORDIAN_CHEVRON = "accordion_chevron.png";
        public const string BOTTOM_CHEVRON = "chevron_bottom.png";
        public const string LEFT_CHEVRON = "left_chevron.png";
        public const string RIGHT_CHEVRON = "right_chevron.png";
        public const string CHECK_MARK = "check_mark.png";
        public const string INFO = "info.png";
        public const string HELP = "help.png";
        public const string REFER_NEIGHBOR = "refer_neighbor.png";

        /// <summary>
        /// VIEWON and VIEWOFF form an on/off pair, so a toggle picks one constant for each state.
        /// </summary>
        public const string VIEWON = "viewon.png";
        public const string VIEWOFF = "viewoff.png";
        public const string CLOSE = "close.png";
        public const string CORNER = "corner.png";
        public const string NOTIFICATION_BELL = "notification_bell.png";

        public const string LEFT_CHEVRON_WHITE = "chevron_left_white.png";

        public const string RADIO_ON = "radio_on.png";
        public const string RADIO_OFF = "radio_off.png";

        /// <summary>
        /// Several of these unprefixed images have counterparts with the same stem in the SQ_ and
        /// TA_ groups below. For example, ONE_PAY, SQ_ONE_PAY and TA_ONE_PAY name "one_pay.png",
        /// "sqone_pay.png" and "taone_pay.png".
        /// </summary>
        public const string ONE_PAY = "one_pay.png";
        public const string ONE_DEFERRED = "one_deferred.png";
        public const string FIRST_THIRD = "first_third.png";
        public const string TWO_DATE = "two_date.png";
        public const string TWO_PAY = "two_pay.png";
        public const string SECOND_FOURTH = "second_fourth.png";
        public const string FOUR_PAY = "four_pay.png";
        public const string ALTERNATING = "alternating.png";

        /// <summary>
        /// The SQ_ group puts "sq" straight in front of each stem with no separator, so "one_pay"
        /// becomes "sqone_pay.png". New members of this group should keep that pattern.
        /// </summary>
        public const string SQ_DATE = "sqdate.png";
        public const string SQ_BANK_ACCOUNT = "sqbank_account.png";
        public const string SQ_CARD = "sqcard.png";
        public const string SQ_PAYMENT_METHOD = "sqpayment_method.png";
        public const string SQ_CHECKFREE_PAY = "sqcheckfree_pay.png";
        public const string SQ_ONE_PAY = "sqone_pay.png";
        public const string SQ_ONE_PAY_DEFERRED = "sqone_deferred.png";
        public const string SQ_TWO_PAY = "sqtwo_pay.png";
        public const string SQ_FOUR_PAY = "sqfour_pay.png";
        public const string SQ_FAILED = "sqfailed.png";
        public const string SQ_LATE = "sqlate.png";
        public const string SQ_SUCCESS = "sqsuccess.png";
        public const string SQ_PENDING = "sqpending.png";
        public const string SQ_ONE_DAY = "sqone_day.png";
        public const string SQ_THREE_DAYS = "sqthree_days";
        public const string SQ_TIMER = "sqtimer.png";

        /// <summary>
        /// The TA_ group repeats most of the SQ_ stems, from ONE_PAY through THREE_DAYS, with "ta"
        /// in front.
        /// </summary>
        public const string TA_ONE_PAY = "taone_pay.png";
        public const string TA_ONE_PAY_DEFERRED = "taone_deferred.png";
        public const string TA_TWO_PAY = "tatwo_pay.png";
        public const string TA_FOUR_PAY = "tafour_pay.png";
        public const string TA_FAILED = "tafailed.png";
        public const string TA_LATE = "talate.png";
        public const string TA_SUCCESS = "tasuccess.png";
        public const string TA_PENDING = "tapending.png";
        public const string TA_ONE_DAY = "taone_day.png";
        public const string TA_THREE_DAYS = "tathree_days";

        /// <summary>
        /// TI_ constants mostly join "ti" straight to the stem. TI_CARD keeps an underscore
        /// ("ti_card.png"), and TI_USE_CHECKFREE_PAY has no "use" in its file name
        /// ("ticheckfree_pay.png").
        /// </summary>
        public const string TI_ADD_BANK = "tiadd_bank.png";
        public const string TI_BANK_ACCOUNT = "tibank_account.png";
        public const string TI_USE_CHECKFREE_PAY = "ticheckfree_pay.png";
        public const string TI_LINK_LEASE = "tilink_lease.png";
        public const string TI_ADJUST = "tiadjust.png";
        public const string TI_PAYMENT_METHOD = "tipayment_method.png";
        public const string TI_FIND_AGENT = "tifind_agent.png";
        public const string TI_PAY_LATE = "tipay_late.png";
        public const string TI_CARD = "ti_card.png";
        public const string TI_REPLACE_ACC = "tireplace_acc.png";
        public const string TI_LEASE_DETAILS = "tilease_details.png";
        public const string TI_ADDRESS = "tiaddress.png";


        /// <summary>
        /// NOTIF_ file names keep the underscore after their prefix, unlike the SQ_, TA_ and TI_
        /// families.
        /// </summary>
        public const string NOTIF_DELETE = "notif_delete.png";
        public const string NOTIF_DETAILS = "notif_details.png";
        public const string NOTIF_MINUS = "notif_minus.png";
        public const string NOTIF_OPEN = "notif_open.png";
        public const string NOTIF_SELECTED = "notif_selected.png";
        public const string GOOG_TO_GO = "good_go.png";

        public const string CHECK_IMAGE = "check_image.png";
        public const string PHONE = "phone.png";
        public const string EMAIL = "email.png";
        public const string FLAG = "flag.png";
        public const string CLEAR = "clear.png";

        /// <summary>
        /// LOGO_GIF and LAUNCH_GIF hold ".png" file names, so code that uses them receives PNG
        /// names whatever the constant names say.
        /// </summary>
        public const string LOGO_GIF = "logo_animation.png";
        public const string LAUNCH_GIF = "splash_logo.png";

        public const string INVOICE = "invoice.png";

        /// <summary>
        /// TA_FAILED_FILLED stands apart from the TA_ group above but follows its "ta" naming, next
        /// to TA_FAILED ("tafailed.png").
        /// </summary>
        public const string TA_FAILED_FILLED = "tafailedfilled.png";


    }
}
