// Stand-in for Google Play's in-app billing service (Market Billing v2), the service behind the game's IMarketBillingService.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Android.OS;

namespace com.android.vending.billing
{
    /// <summary>
    /// Answers the billing requests of the Market Billing v2 protocol. There is no checkout page: the user cancels
    /// every purchase (RESULT_USER_CANCELED, no order) unless a test has set the market paid. A paid purchase makes
    /// an order and answers with its notification id, which Google Play sends as the IN_APP_NOTIFY broadcast;
    /// GET_PURCHASE_INFORMATION answers with the orders as the JSON that the PURCHASE_STATE_CHANGED broadcast carries.
    /// </summary>
    public class MarketBillingService
    {
        private const int RESULT_OK = 0;
        private const int RESULT_USER_CANCELED = 1;
        private const int RESULT_DEVELOPER_ERROR = 5;

        private static readonly object sync = new object();
        private static readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();
        private static long lastNotificationId;
        private static bool paid;

        /// <summary>For tests only: from now on the user completes (true) or cancels (false, the default) every checkout.</summary>
        public static void SetPaidForTests(bool value)
        {
            paid = value;
        }

        public Bundle SendBillingRequest(Bundle request)
        {
            Bundle response = new Bundle();
            int responseCode = RESULT_OK;
            lock (sync)
            {
                switch (request.GetString("BILLING_REQUEST"))
                {
                    case "CHECK_BILLING_SUPPORTED":
                        break;
                    case "REQUEST_PURCHASE":
                        if (!paid)
                        {
                            responseCode = RESULT_USER_CANCELED;
                            break;
                        }
                        Order order = new Order
                        {
                            notificationId = (++lastNotificationId).ToString(),
                            orderId = Guid.NewGuid().ToString("N"),
                            packageName = request.GetString("PACKAGE_NAME"),
                            productId = request.GetString("ITEM_ID"),
                            purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                            purchaseState = 0,
                            developerPayload = request.GetString("DEVELOPER_PAYLOAD")
                        };
                        orders[order.notificationId] = order;
                        response.PutString("notification_id", order.notificationId);
                        break;
                    case "GET_PURCHASE_INFORMATION":
                        List<Order> found = new List<Order>();
                        foreach (string notifyId in request.GetStringArray("NOTIFY_IDS") ?? new string[0])
                        {
                            Order known;
                            if (orders.TryGetValue(notifyId, out known))
                            {
                                found.Add(known);
                            }
                        }
                        response.PutString("inapp_signed_data", JsonSerializer.Serialize(new { orders = found }));
                        break;
                    default:
                        responseCode = RESULT_DEVELOPER_ERROR;
                        break;
                }
            }
            response.PutInt("RESPONSE_CODE", responseCode);
            return response;
        }

        /// <summary>An order, with the JSON names Google Play gives its fields; purchaseState 0 is purchased.</summary>
        private class Order
        {
            public string notificationId { get; set; }
            public string orderId { get; set; }
            public string packageName { get; set; }
            public string productId { get; set; }
            public long purchaseTime { get; set; }
            public int purchaseState { get; set; }
            public string developerPayload { get; set; }
        }
    }
}
