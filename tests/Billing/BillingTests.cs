/*
 * Runs an in-app purchase through the billing service and checks what reaches the game. Join
 * builds the activity, an observer bound to the game and a Handler, and points the service at the
 * activity. It registers the observer with ResponseHandler and requires "inapp" support. Each test
 * then requests a purchase and drains the Looper, which delivers the queued responses.
 * RecordingGame keeps each property passed to OnPropertyUsed, so a test can count the grants.
 */
using System.Collections.Generic;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;
using Android.OS;
using Billing;
using com.android.vending.billing;
using Xunit;

namespace RallaVia.Tests.Billing
{
    /// <summary>The billing parts joined as SlotsActivity.OnCreate joins them, a purchase made as buyItem makes it;
    /// the responses reach the observer on the main thread's next turn (Looper.RunPending).</summary>
    public class BillingTests
    {
        /// <summary>
        /// The purchased item; the paid test expects its goods amount to be the number at its end,
        /// 730000.
        /// </summary>
        private const string Chips730000 = "com.aemobile.luckyoslots.730000";

        private class RecordingGame : AEGame
        {
            public readonly List<PurchasedProperty> Used = new List<PurchasedProperty>();

            public override void OnPropertyUsed(PurchasedProperty property)
            {
                Used.Add(property);
            }
        }

        private static BillingService Join(RecordingGame game)
        {
            SlotsActivity activity = new SlotsActivity();
            InAppBillingPurchaseObserver observer = new InAppBillingPurchaseObserver(activity, game, new Handler());
            BillingService billing = new BillingService();
            billing.Context = activity;
            // Registration comes before any purchase request, so the observer is in place when
            // Looper.RunPending delivers the responses.
            ResponseHandler.Register(observer);
            Assert.True(billing.CheckBillingSupportedMethod("inapp"));
            return billing;
        }

        [Fact]
        public void Purchase_TheUserCancels_GrantsNothing()
        {
            using (RecordingGame game = new RecordingGame())
            {
                // DebugInfo is shared static text; clearing it first lets the exact-match
                // assertion below ignore earlier output.
                Config.DebugInfo = "";
                Join(game).RequestPurchaseMethod(Chips730000, "inapp", null);
                // Nothing reaches the observer or the game until the pending main-thread work runs
                // here.
                Looper.RunPending();

                Assert.Equal("\n" + Chips730000 + ": RESULT_USER_CANCELED\nuser canceled purchase", Config.DebugInfo);
                Assert.Empty(game.Used);
            }
        }

        [Fact]
        public void Purchase_PaidByTheTest_GivesTheGameTheItemsChips()
        {
            using (RecordingGame game = new RecordingGame())
            {
                // The flag is static, so finally clears it even if the request throws; otherwise
                // it would carry into other tests, such as the cancelling one.
                MarketBillingService.SetPaidForTests(true);
                try
                {
                    Join(game).RequestPurchaseMethod(Chips730000, "inapp", null);
                }
                finally
                {
                    MarketBillingService.SetPaidForTests(false);
                }
                // The responses are delivered after the flag is cleared, yet the purchase is still
                // granted, so the paid outcome was settled when the request was made.
                Looper.RunPending();

                PurchasedProperty property = Assert.Single(game.Used);
                Assert.Equal(Chips730000, property.Name);
                Assert.Equal(730000, property.GoodsList[0].Amount);
                // A granted purchase must carry a non-empty order.
                Assert.False(string.IsNullOrEmpty(property.Order));
            }
        }
    }
}
