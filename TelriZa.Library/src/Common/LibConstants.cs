/*
 * Route templates and the request timeout for the resident API, kept as compile-time constants.
 * Routes are relative paths meant to follow BASE_ADDRESS. Placeholders {0}, {1} and {2} are filled
 * positionally in string.Format style, so the argument order must match the template.
 */
namespace TelriZa.Library.Common
{
    public class LibConstants
    {
        /// <summary>
        /// API TIME OUT IN MILLISECONDS
        /// </summary>
        /// <returns>1000 * 180</returns>
        public const int API_TIME_OUT_IN_MILLISECONDS = 1000 * 180;// 3 mins

        public const string BASE_ADDRESS = "{0}://{1}/api";

        /// <summary>
        /// Version segments differ from route to route (v5, v5.1, v6, v7, v7.1). Copy the exact
        /// version when adding or changing a path.
        /// </summary>
        public const string VALIDATE_ACCOUNT_EMAIL = "/v5/registration/email/validate";

        public const string VALIDATE_ACCOUNT_PASSWORD = "/v5/registration/password/validate";

        public const string SEND_EMAIL = "/v7/registration/userDetail/validate";
        public const string VERIFY_TOKEN = "/v7/token/verify";
        public const string AUTHENTICATE_USER = "/v7/authenticate";
        /// <summary>
        /// The trailing "?" means query parameters are appended directly after this path, with no
        /// separator added.
        /// </summary>
        public const string DEVICE_REGISTRATION = "/v5/token/deviceregistration?";
        public const string DELETE_ACCOUNT = "/v7.1/deleteAccount";

        #region Customer API's

        /// <summary>
        /// ADD_CUSTOMER and GET_CUSTOMER are identical strings, so the request method alone tells
        /// these calls apart.
        /// </summary>
        public const string ADD_CUSTOMER = "/v5/residents";

        /// <summary>
        /// {0} takes the resident id.
        /// </summary>
        public const string UPDATE_CUSTOMER = "/v5/residents/{0}";

        public const string GET_CUSTOMER = "/v5/residents";

        public const string GET_APP_UPDATE_DETAILS = "/v5/customer/app-update-information";

        public const string UPDATE_LATE_PAYMENT_OPTION = "/v6/residents/{0}/paymentoptions";
        #endregion

        #region Bank Account API's
        /// <summary>
        /// ADD_BANK_ACCOUNT equals GET_BANK_ACCOUNTS, and GET_BANK_ACCOUNT equals
        /// DELETE_BANK_ACCOUNT, character for character.
        /// </summary>
        public const string ADD_BANK_ACCOUNT = "/v5/residents/{0}/bankaccounts";

        /// <summary>
        /// {0} is the resident id and {1} the bank account id.
        /// </summary>
        public const string GET_BANK_ACCOUNT = "/v5/residents/{0}/bankaccounts/{1}";

        public const string GET_BANK_ACCOUNTS = "/v5/residents/{0}/bankaccounts";

        /// <summary>
        /// This route is on v6, while the similar REPLACE_NEW_PAYMENT below stays on v5.
        /// </summary>
        public const string REPLACE_PAYMENT = "/v6/residents/{0}/bankaccounts/replace";

        public const string REPLACE_NEW_PAYMENT = "/v5/residents/{0}/bankaccounts/replacewithnewbankpayment";

        public const string CHECK_FUTURE_PAYMENT = "/v5/residents/{0}/checkforfuturepayments/{1}";

        public const string DELETE_BANK_ACCOUNT = "/v5/residents/{0}/bankaccounts/{1}";
        #endregion

        #region Stripe Payment Endpoint

        public const string GET_PUBLICKEY = "/v5/stripe/publickey";

        public const string GET_CLIENT_SECRET = "/v5/stripe/createintent";

        #region Card
        /// <summary>
        /// GET_CARD and REMOVE_CARD share the same template, with the resident id then the card id.
        /// </summary>
        public const string GET_CARD = "/v5/residents/{0}/cards/{1}";

        public const string GET_CARDS = "/v5/residents/{0}/cards";

        public const string REMOVE_CARD = "/v5/residents/{0}/cards/{1}";

        public const string CHECK_FUTURE_CARD_PAYMENT = "/v5/residents/{0}/checkforfuturecardpayments/{1}";
        #endregion
        #endregion

        #region Contract API's
        public const string GET_CONTRACT = "/v5/residents/{0}/leases/{1}";

        public const string GET_CONTRACTS = "/v5/residents/{0}/leases";

        public const string LINK_CONTRACT = "/v5/residents/{0}/leases/{1}/leaseId/acceptleaseterms";

        /// <summary>
        /// Three placeholders: the resident id, the unique account code, then the pin code.
        /// </summary>
        public const string GET_CONTRACT_BY_UNIQUE_CODE_PIN = "/v5/residents/{0}/leases/uniqueaccountcode/{1}/pincode/{2}";

        public const string GET_PLANS = "/v5/residents/{0}/leases/{1}/availablepaymentplans";

        /// <summary>
        /// The two v5.1 plan routes differ in their second placeholder: a lease id here, a payment
        /// id on the next line.
        /// </summary>
        public const string GET_AVAILABLE_PLANS_CONTRACT = "/v5.1/residents/{0}/leases/{1}/availablepaymentplans";
        public const string GET_AVAILABLE_PLANS_PAYMENT = "/v5.1/residents/{0}/paymentid/{1}/availablepaymentplans";

        /// <summary>
        /// This template uses the singular "resident", unlike most routes. {2} is the payment id,
        /// after the resident and lease ids.
        /// </summary>
        public const string UPDATE_PAYMENT_OPTION = "/v6/resident/{0}/leases/{1}/payments/{2}/paymentplan";

        public const string APPLY_PLAN_CHANGE = "/v6/resident/{0}/leases/{1}/paymentplan";

        #endregion

        #region Payment API's
        public const string DASHBOARD_FOR_RESIDENT = "/v6/residents/{0}/dashboard";

        /// <summary>
        /// The payment detail routes mix singular "resident" and plural "residents" segments, so
        /// each one must be kept exactly as written.
        /// </summary>
        public const string GET_PAYMENT_DETAILS = "/v6/resident/{0}/payments/{1}";
        
        public const string GET_LATE_PAYMENT_DETAILS = "/v6/resident/{0}/arrearpayments/{1}";

        public const string GET_FAILED_LATE_PAYMENT_DETAILS = "/v6/residents/{0}/payments/{1}/LateOrFailedPaymentDetails";

        public const string SUBMIT_FAILED_LATE_PAYMENT = "/v6/residents/{0}/SubmitLateOrFailedPaymentDetails";

        public const string GET_PAYMENT_HISTORY = "/v5/leases/{0}/paymentshistory";

        /// <summary>
        /// This route has no placeholders and no resident segment.
        /// </summary>
        public const string GET_CASH_PAYMENT_INVOICE = "/v5/get_cash_payment_invoice";
        #endregion

        #region Notification Preferences

        public const string GET_NOTIF_PREFERENCES = "/v5/NotificationsPreference";

        public const string UPDATE_NOTIF_PREFERENCES = "/v5/resident/{0}/UpdateNotificationsPreference";

        public const string GET_IN_APP_NOTIFICATION = "/v5/notifications";

        public const string DELETE_IN_APP_NOTIFICATION = "/v5/resident/{0}/DeleteInAppNotification/{1}";

        public const string DELETE_ALL_IN_APP_NOTIFICATION = "/v5/resident/{0}/DeleteAllInAppNotification";

        #endregion

        #region GET_CALENDAR_PREVIEW

        public const string GET_CALENDAR_LEASE_PREVIEW = "/v5/residents/{0}/leases/{1}/getcalendarpreviewdates";//contractid

        public const string GET_CALENDAR_PAYMENT_PREVIEW = "/v5/residents/{0}/payments/{1}/getcalendarpreviewdates";//paymentid
        #endregion
    }
}
