using System;
using Android.App;
using Android.OS;

namespace Billing
{
    /// <summary>
    /// Receives the billing responses that ResponseHandler hands on. Every response is posted through the
    /// handler given here, so the overrides run on the thread that owns it (the main thread).
    /// </summary>
    public abstract class PurchaseObserver
    {
        private readonly Handler mHandler;

        /// <summary>On Android the activity starts the market's checkout page; the market here has none to start.</summary>
        protected PurchaseObserver(Activity activity, Handler handler)
        {
            mHandler = handler;
        }

        /// <summary>The answer to BillingService.CheckBillingSupportedMethod for the item type.</summary>
        public abstract void OnBillingSupported(bool supported, String type);

        /// <summary>An order changed state (purchased, canceled or refunded).</summary>
        public abstract void OnPurchaseStateChange(Consts.PurchaseState purchaseState, String itemId, int quantity, long purchaseTime, String developerPayload, string orderid);

        /// <summary>The market's response code for a purchase request.</summary>
        public abstract void OnRequestPurchaseResponse(BillingService.RequestPurchase request, Consts.ResponseCode responseCode);

        /// <summary>The market's response code for a restore-transactions request.</summary>
        public abstract void OnRestoreTransactionsResponse(BillingService.RestoreTransactions request, Consts.ResponseCode responseCode);

        internal void Post(Action response)
        {
            mHandler.Post(response);
        }
    }
}
