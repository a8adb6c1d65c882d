/*
 * Abstract store listing details, with product listings held in a string-keyed dictionary.
 */
namespace StoreLauncher
{
    using System.Collections.Generic;

    public abstract class ListingInformationBase
    {
        public abstract Dictionary<string, ProductListingBase> ProductListings { get; }
        /// <summary>
        /// The age rating is unsigned, so it can never be negative.
        /// </summary>
        public abstract uint AgeRating { get; }
        public abstract string CurrentMarket { get; }
        public abstract string Description { get; }
        public abstract string FormattedPrice { get; }
        public abstract string Name { get; }
    }
}
