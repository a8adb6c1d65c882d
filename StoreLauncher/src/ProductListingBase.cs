namespace StoreLauncher
{
    /// <summary>
    /// Abstract listing of one product in the store, as ListingInformationBase.ProductListings holds it.
    /// </summary>
    public abstract class ProductListingBase
    {
        public abstract string ProductId { get; }
        public abstract string Name { get; }
        public abstract string FormattedPrice { get; }
    }
}
