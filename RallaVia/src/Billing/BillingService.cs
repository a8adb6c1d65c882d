using System;
using System.Text.Json;
using Android.Content;
using Android.OS;
using Android.Util;
using com.android.vending.billing;

namespace Billing
{
    /// <summary>
    /// Sends the game's requests to the market's billing service and hands the responses to ResponseHandler.
    /// The market answers a request at once; a purchase that goes through comes back with the notification id of
    /// its order, whose purchase information is then asked for.
    /// </summary>
    public class BillingService
    {
        private const string TAG = "BillingService";

        private IMarketBillingService mService;

        /// <summary>The activity the service works for; its package name goes with each request.</summary>
        public Context Context { get; set; }

        /// <summary>True when the market supports billing for the item type ("inapp").</summary>
        public bool CheckBillingSupportedMethod(string itemType)
        {
            return new CheckBillingSupported(this, itemType).RunRequest();
        }

        /// <summary>Asks the market to sell the product; true when the purchase went through.</summary>
        public bool RequestPurchaseMethod(string productId, string itemType, string developerPayload)
        {
            return new RequestPurchase(this, productId, itemType, developerPayload).RunRequest();
        }

        /// <summary>
        /// Asks the market for the orders behind the notification ids. startId is the Android service start
        /// that brought the notification; this service is not started that way.
        /// </summary>
        public bool getPurchaseInformationMethod(int startId, string[] notifyIds)
        {
            return new GetPurchaseInformation(this, notifyIds).RunRequest();
        }

        /// <summary>Releases the connection to the market's billing service.</summary>
        public void Unbind()
        {
            if (mService != null)
            {
                mService.Dispose();
                mService = null;
            }
        }

        /// <summary>A request to the market; the subclasses build the bundle and read the response.</summary>
        public abstract class BillingRequest
        {
            protected readonly BillingService mBillingService;

            protected BillingRequest(BillingService service)
            {
                mBillingService = service;
            }

            /// <summary>Sends the request, binding to the market first if needed; true when it answers RESULT_OK.</summary>
            public bool RunRequest()
            {
                if (mBillingService.mService == null)
                {
                    mBillingService.mService = new MarketBinding(new MarketBillingService());
                }
                Bundle response = mBillingService.mService.SendBillingRequest(MakeRequestBundle());
                Consts.ResponseCode responseCode = (Consts.ResponseCode)response.GetInt(Consts.BILLING_RESPONSE_RESPONSE_CODE);
                Log.Info(TAG, GetType().Name + " received " + responseCode);
                ResponseReceived(responseCode, response);
                return responseCode == Consts.ResponseCode.RESULT_OK;
            }

            protected abstract Bundle MakeRequestBundle();

            protected abstract void ResponseReceived(Consts.ResponseCode responseCode, Bundle response);

            protected Bundle MakeRequestBundle(string method)
            {
                Bundle request = new Bundle();
                request.PutString(Consts.BILLING_REQUEST_METHOD, method);
                request.PutInt(Consts.BILLING_REQUEST_API_VERSION, Consts.BILLING_API_VERSION);
                request.PutString(Consts.BILLING_REQUEST_PACKAGE_NAME, mBillingService.Context.PackageName);
                return request;
            }
        }

        private class CheckBillingSupported : BillingRequest
        {
            private readonly string mItemType;

            public CheckBillingSupported(BillingService service, string itemType) : base(service)
            {
                mItemType = itemType;
            }

            protected override Bundle MakeRequestBundle()
            {
                Bundle request = MakeRequestBundle(Consts.CHECK_BILLING_SUPPORTED);
                request.PutString(Consts.BILLING_REQUEST_ITEM_TYPE, mItemType);
                return request;
            }

            protected override void ResponseReceived(Consts.ResponseCode responseCode, Bundle response)
            {
                ResponseHandler.CheckBillingSupportedResponse(responseCode == Consts.ResponseCode.RESULT_OK, mItemType);
            }
        }

        public class RequestPurchase : BillingRequest
        {
            public readonly string mProductId;
            private readonly string mItemType;
            private readonly string mDeveloperPayload;

            public RequestPurchase(BillingService service, string productId, string itemType, string developerPayload) : base(service)
            {
                mProductId = productId;
                mItemType = itemType;
                mDeveloperPayload = developerPayload;
            }

            protected override Bundle MakeRequestBundle()
            {
                Bundle request = MakeRequestBundle(Consts.REQUEST_PURCHASE);
                request.PutString(Consts.BILLING_REQUEST_ITEM_ID, mProductId);
                request.PutString(Consts.BILLING_REQUEST_ITEM_TYPE, mItemType);
                if (mDeveloperPayload != null)
                {
                    request.PutString(Consts.BILLING_REQUEST_DEVELOPER_PAYLOAD, mDeveloperPayload);
                }
                return request;
            }

            protected override void ResponseReceived(Consts.ResponseCode responseCode, Bundle response)
            {
                ResponseHandler.ResponseCodeReceived(this, responseCode);
                string notifyId = response.GetString(Consts.NOTIFICATION_ID);
                if (notifyId != null)
                {
                    mBillingService.getPurchaseInformationMethod(0, new string[] { notifyId });
                }
            }
        }

        private class GetPurchaseInformation : BillingRequest
        {
            private readonly string[] mNotifyIds;

            public GetPurchaseInformation(BillingService service, string[] notifyIds) : base(service)
            {
                mNotifyIds = notifyIds;
            }

            protected override Bundle MakeRequestBundle()
            {
                Bundle request = MakeRequestBundle(Consts.GET_PURCHASE_INFORMATION);
                request.PutStringArray(Consts.BILLING_REQUEST_NOTIFY_IDS, mNotifyIds);
                return request;
            }

            /// <summary>Hands on each order of the signed data: {"orders":[{"orderId", "productId", "purchaseTime", "purchaseState", "developerPayload"}]}.</summary>
            protected override void ResponseReceived(Consts.ResponseCode responseCode, Bundle response)
            {
                if (responseCode != Consts.ResponseCode.RESULT_OK)
                {
                    return;
                }
                using (JsonDocument data = JsonDocument.Parse(response.GetString(Consts.INAPP_SIGNED_DATA)))
                {
                    foreach (JsonElement order in data.RootElement.GetProperty("orders").EnumerateArray())
                    {
                        ResponseHandler.PurchaseResponse(
                            (Consts.PurchaseState)order.GetProperty("purchaseState").GetInt32(),
                            order.GetProperty("productId").GetString(),
                            order.GetProperty("purchaseTime").GetInt64(),
                            order.GetProperty("developerPayload").GetString(),
                            order.GetProperty("orderId").GetString());
                    }
                }
            }
        }

        /// <summary>
        /// A restore-transactions request, whose response goes to PurchaseObserver.OnRestoreTransactionsResponse.
        /// The game sends none.
        /// </summary>
        public class RestoreTransactions
        {
        }

        /// <summary>The connection to the market's billing service (what binding to it gives on Android).</summary>
        private sealed class MarketBinding : IMarketBillingService
        {
            private readonly MarketBillingService mMarket;

            public MarketBinding(MarketBillingService market)
            {
                mMarket = market;
            }

            public Bundle SendBillingRequest(Bundle bundle)
            {
                return mMarket.SendBillingRequest(bundle);
            }

            public void Dispose()
            {
            }
        }
    }
}
