/*
 * Status and product-kind enumerations.
 */
namespace StoreLauncher
{
    #region Enumerations

    public enum StoreAsyncStatus
    {
        Started = 0,
        Completed = 1,
        Canceled = 2,
        Error = 3
    }

    public enum StoreProductType
    {
        /// <summary>
        /// Unknown comes first, so it is the default value.
        /// </summary>
        Unknown,
        Durable,
        Consumable
    }
    #endregion
}
