namespace StoreLauncherExample
{
    using System;

    /// <summary>A store the caller hands in: GetStoreInterface finds it by its assembly-qualified type name.</summary>
    public class LocalStore : StoreLauncher.StoreBase
    {
    }

    internal static class Program
    {
        private static void Main()
        {
            foreach (var name in new[] { typeof(LocalStore).AssemblyQualifiedName, "StoreLauncherExample.NoSuchStore, Example" })
            {
                var store = StoreLauncher.StoreLauncher.GetStoreInterface(name);
                Console.WriteLine(name + " -> " + (store == null ? "null" : store.GetType().FullName));
            }
        }
    }
}
