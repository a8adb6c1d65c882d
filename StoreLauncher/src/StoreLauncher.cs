namespace StoreLauncher
{
    using System;

    public static class StoreLauncher
    {
        /// <summary>
        /// Gets the required implementation
        /// </summary>
        /// <param name="implementingType">String name of class to return</param>
        /// <returns>An implementation of StoreBase</returns>
        public static StoreBase GetStoreInterface(string implementingType)
        {
            StoreBase store = null;
            // Type.GetType returns null for a name it cannot resolve, and this method then returns
            // null instead of throwing.
            var type = Type.GetType(implementingType);
            if (type != null)
            {
                // Needs a public parameterless constructor; a type not deriving from StoreBase
                // yields null through the as cast.
                store = Activator.CreateInstance(type) as StoreBase;
            }

            return store;
        }
    }
}
