/*
 * Defines two private endpoint address constants for order requests, one for testing and one for
 * production, alongside a static CreatOrder entry point that takes the order details.
 */
using System.Net.Http;
using StoreLauncher;

namespace RallaVia
{
    class OrderTools
    {
        // test URL
        private const string TEST_MICROSOFTIAPPAYMENTORDER_URL = "http://203.0.113.10:9090/wpiap";
        // product URL
        private const string PRODUCTION_MICROSOFTIAPPAYMENTORDER_URL = "http://orders.example/wpiap";

        public static void CreatOrder(string orderId, string region, string itemId, string itemName, int itemAccount, string price)
        {

        }
    }
}
