/*
 * Keeps a single static observer and relays three kinds of billing response to it, each wrapped in
 * a lambda that runs later on the observer's handler.
 */
namespace Billing
{
    /// <summary>
    /// Hands BillingService's responses to the registered PurchaseObserver, posted to its handler.
    /// A response that arrives with no observer registered is dropped.
    /// </summary>
    public static class ResponseHandler
    {
        private static PurchaseObserver sPurchaseObserver;

        public static void Register(PurchaseObserver observer)
        {
            // A later registration replaces the earlier one; registering null makes every later
            // response be dropped.
            sPurchaseObserver = observer;
        }

        internal static void CheckBillingSupportedResponse(bool supported, string type)
        {
            // Read into a local so the posted lambda calls the observer that passed the null
            // check, even if Register runs again before the post does.
            PurchaseObserver observer = sPurchaseObserver;
            if (observer != null)
            {
                observer.Post(() => observer.OnBillingSupported(supported, type));
            }
        }

        internal static void ResponseCodeReceived(BillingService.RequestPurchase request, Consts.ResponseCode responseCode)
        {
            PurchaseObserver observer = sPurchaseObserver;
            if (observer != null)
            {
                observer.Post(() => observer.OnRequestPurchaseResponse(request, responseCode));
            }
        }

        internal static void PurchaseResponse(Consts.PurchaseState purchaseState, string productId, long purchaseTime, string developerPayload, string orderId)
        {
            PurchaseObserver observer = sPurchaseObserver;
            if (observer != null)
            {
                // Quantity is fixed at 1, one call per order.
                observer.Post(() => observer.OnPurchaseStateChange(purchaseState, productId, 1, purchaseTime, developerPayload, orderId));
            }
        }
    }
}
