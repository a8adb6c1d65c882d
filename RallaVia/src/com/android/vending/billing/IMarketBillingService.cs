/*
 * Binds a Java interface whose single method sends a Bundle and returns a Bundle.
 */
namespace com.android.vending.billing
{
    using System;
    using Android.OS;

    internal interface IMarketBillingService : IDisposable, Android.Runtime.IJavaObject, IInterface
    {
        Bundle SendBillingRequest(Bundle bundle);
    }
}
