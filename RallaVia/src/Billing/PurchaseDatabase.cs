namespace Billing
{
    /// <summary>
    /// The local record of purchases. SlotsActivity declares a field of this type but never opens one,
    /// so it holds nothing.
    /// </summary>
    public class PurchaseDatabase
    {
    }
}
