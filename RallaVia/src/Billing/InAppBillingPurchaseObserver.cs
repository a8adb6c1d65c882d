/*
 * Receives Google Play billing callbacks for the slots game and turns a completed purchase into a
 * PurchasedProperty that it hands to the game object held in Context. Each purchase-state change
 * is logged, appended to RallaVia.Config.DebugInfo and marked by a stage number in
 * Config.DebugFlag. Request and restore responses are only logged and appended. The amount granted
 * is derived from substrings of the product id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;
using AEMobile.Android.GameFramework.UI;


namespace Billing
{
    public class InAppBillingPurchaseObserver : PurchaseObserver
    {
        RallaVia.SlotsActivity _activity;
        /// <summary>
        /// Expected to be an AEGame, since OnPurchaseStateChange casts it with 'as' and calls
        /// OnPropertyUsed on the result.
        /// </summary>
        public object Context { get; internal set; }

        public InAppBillingPurchaseObserver(RallaVia.SlotsActivity activity, object Context, Handler handler)
            : base(activity, handler)
        {
            this.Context = Context;
            _activity = activity;
        }

        public override void OnBillingSupported(bool supported, String type)
        {
        }

        /**
         * This is called when an in-app purchase is updated.
         */
        public override void OnPurchaseStateChange(Consts.PurchaseState purchaseState, String itemId, int quantity, long purchaseTime, String developerPayload, string orderid)
        {
            // DebugFlag shows how far this method got: 1 on entry, 2 while granting a purchase, 3
            // after the game received it, 4 for a refund and 5 for a cancellation.
            RallaVia.Config.DebugFlag = 1;
            RallaVia.Config.DebugInfo += "\nOnPurchaseStateChange() itemId: " + itemId + " " + purchaseState;
            Log.Info(RallaVia.SlotsActivity.TAG, "OnPurchaseStateChange() itemId: " + itemId + " " + purchaseState);

            if ((int)purchaseState == (int)Consts.PurchaseState.PURCHASED)
            {
                RallaVia.Config.DebugFlag = 2;
                // The property is created already marked as obtained and used, with UserId "-1",
                // the store order id, and the raw product id as its Name.
                PurchasedProperty finalProperty = new PurchasedProperty();
                finalProperty.BeenGetted = true;
                finalProperty.BeenUsed = true;
                finalProperty.UserId = "-1";
                finalProperty.Order = orderid;
                RallaVia.Config.InamIn = itemId;
                finalProperty.Name = itemId;
                //获取amount
                int amount = 0;
                // The first matching test picks the amount, in this order: a gems id containing
                // 200 gives 250, and other gems ids containing 10 give 10. Any vip id gives 1, and
                // an id containing 0.1 gives 2420000. A gems id matching neither test leaves the
                // amount at 0.
                if (itemId.Contains("gems"))
                {
                    if (itemId.Contains("200"))
                    {
                        amount = 250;
                    }
                    else if (itemId.Contains("10"))
                    {
                        amount = 10;
                    }
                }
                else if (itemId.Contains("vip"))
                {
                    //VIP
                    amount = 1;
                }
                else if (itemId.Contains("0.1"))
                {
                    amount = 2420000;
                }
                else
                {
                    // Otherwise the amount is the number after the last dot. For example,
                    // "coins.50000" splits into coins and 50000, giving 50000. int.Parse throws if
                    // that segment is not an integer.
                    string[] stingArray = itemId.Split('.');
                    amount = int.Parse(stingArray[stingArray.Length - 1]);
                }

                finalProperty.GoodsList = new List<Goods>()
                {
                    new Goods()
                    {
                        // A single Goods entry with Id 0 carries the amount.
                        Id = 0,
                        Amount = amount
                    }
                };
                (Context as AEGame).OnPropertyUsed(finalProperty);
                RallaVia.Config.DebugFlag = 3;
            }

            // Refunds and cancellations only set the debug flag, and nothing granted earlier is
            // taken back here.
            if (purchaseState == Consts.PurchaseState.REFUNDED)
            {
                RallaVia.Config.DebugFlag = 4;
            }

            if (purchaseState == Consts.PurchaseState.CANCELED)
            {
                RallaVia.Config.DebugFlag = 5;
            }
        }

        /**
         * This is called when we receive a response code from Google Play for a request that we made.
         */
        public override void OnRequestPurchaseResponse(BillingService.RequestPurchase request, Consts.ResponseCode responseCode)
        {
            Log.Debug(RallaVia.SlotsActivity.TAG, request.mProductId + ": " + responseCode);
            RallaVia.Config.DebugInfo += "\n" + request.mProductId + ": " + responseCode;

            // Only RESULT_OK and RESULT_USER_CANCELED get their own messages. Any other code is
            // reported as a failure, and the code itself appears only in the log line above.
            if (responseCode == Consts.ResponseCode.RESULT_OK)
            {
                Log.Info(RallaVia.SlotsActivity.TAG, "purchase was successfully sent to server");
                RallaVia.Config.DebugInfo += "\npurchase was successfully sent to server";
            }
            else if (responseCode == Consts.ResponseCode.RESULT_USER_CANCELED)
            {
                Log.Info(RallaVia.SlotsActivity.TAG, "user canceled purchase");
                RallaVia.Config.DebugInfo += "\nuser canceled purchase";
            }
            else
            {
                Log.Info(RallaVia.SlotsActivity.TAG, "purchase failed");
                RallaVia.Config.DebugInfo += "\npurchase failed";
            }
        }

        public override void OnRestoreTransactionsResponse(BillingService.RestoreTransactions request, Consts.ResponseCode responseCode)
        {
            // Restore results are only logged and appended to DebugInfo, and no game state changes
            // here.
            if (responseCode == Consts.ResponseCode.RESULT_OK)
            {
                Log.Debug(RallaVia.SlotsActivity.TAG, "completed RestoreTransactions request");
                RallaVia.Config.DebugInfo += "\ncompleted RestoreTransactions request";
            }
            else
            {
                Log.Debug(RallaVia.SlotsActivity.TAG, "RestoreTransactions error: " + responseCode);
                RallaVia.Config.DebugInfo += "\nRestoreTransactions error: " + responseCode;
            }
        }

    }
}
