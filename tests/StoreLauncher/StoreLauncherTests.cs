/*
 * GetStoreInterface must create an instance for the assembly-qualified name of a StoreBase
 * subclass, such as the empty TestStore, and return null for an unknown name or a type not derived
 * from StoreBase.
 */
namespace RallaVia.Tests.StoreLauncher
{
    using global::StoreLauncher;
    using Xunit;

    public class TestStore : StoreBase
    {
    }

    public class StoreLauncherTests
    {
        [Fact]
        public void GetStoreInterface_CreatesAKnownStoreAndGivesNullOtherwise()
        {
            Assert.IsType<TestStore>(global::StoreLauncher.StoreLauncher.GetStoreInterface(typeof(TestStore).AssemblyQualifiedName));
            Assert.Null(global::StoreLauncher.StoreLauncher.GetStoreInterface("RallaVia.Tests.StoreLauncher.NoSuchStore"));
            Assert.Null(global::StoreLauncher.StoreLauncher.GetStoreInterface(typeof(StoreLauncherTests).AssemblyQualifiedName));
        }
    }
}
