namespace Billing
{
    /// <summary>
    /// The Market Billing v2 protocol: the names and values of the request and response bundles.
    /// </summary>
    public class Consts
    {
        /// <summary>The response codes a billing request gets back, in the order of their values.</summary>
        public enum ResponseCode
        {
            RESULT_OK,
            RESULT_USER_CANCELED,
            RESULT_SERVICE_UNAVAILABLE,
            RESULT_BILLING_UNAVAILABLE,
            RESULT_ITEM_UNAVAILABLE,
            RESULT_DEVELOPER_ERROR,
            RESULT_ERROR
        }

        /// <summary>The state of an order, in the order of the values the market sends.</summary>
        public enum PurchaseState
        {
            PURCHASED,
            CANCELED,
            REFUNDED
        }

        public const int BILLING_API_VERSION = 2;

        // Request bundle keys and the request names.
        public const string BILLING_REQUEST_METHOD = "BILLING_REQUEST";
        public const string BILLING_REQUEST_API_VERSION = "API_VERSION";
        public const string BILLING_REQUEST_PACKAGE_NAME = "PACKAGE_NAME";
        public const string BILLING_REQUEST_ITEM_ID = "ITEM_ID";
        public const string BILLING_REQUEST_ITEM_TYPE = "ITEM_TYPE";
        public const string BILLING_REQUEST_DEVELOPER_PAYLOAD = "DEVELOPER_PAYLOAD";
        public const string BILLING_REQUEST_NOTIFY_IDS = "NOTIFY_IDS";
        public const string CHECK_BILLING_SUPPORTED = "CHECK_BILLING_SUPPORTED";
        public const string REQUEST_PURCHASE = "REQUEST_PURCHASE";
        public const string GET_PURCHASE_INFORMATION = "GET_PURCHASE_INFORMATION";

        // Response bundle keys.
        public const string BILLING_RESPONSE_RESPONSE_CODE = "RESPONSE_CODE";
        public const string NOTIFICATION_ID = "notification_id";
        public const string INAPP_SIGNED_DATA = "inapp_signed_data";
    }
}
