namespace StoreLauncher
{
    /// <summary>
    /// Abstract licence of one product, as LicenseInformationBase.ProductLicenses holds it.
    /// </summary>
    public abstract class ProductLicenseBase
    {
    }
}
