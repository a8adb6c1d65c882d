/*
 * Abstract license data, with product licenses held in a string-keyed dictionary.
 */
namespace StoreLauncher
{
    using System.Collections.Generic;

    public abstract class LicenseInformationBase
    {
        public abstract Dictionary<string, ProductLicenseBase> ProductLicenses { get; }
    }
}
