namespace StoreLauncher
{
    /// <summary>
    /// Abstract store that the caller hands in: StoreLauncher.GetStoreInterface creates it by its
    /// type name, so an implementation needs a public parameterless constructor.
    /// </summary>
    public abstract class StoreBase
    {
    }
}
