// The games the tests start share the server port 9933 that the client names: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RallaVia.Tests
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;

    internal static class TestSetup
    {
        /// <summary>The tests' own isolated storage (and that of the games they start): a fresh data folder.</summary>
        [ModuleInitializer]
        internal static void UseOwnDataFolder()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "rallavia-tests-" + Environment.ProcessId));
        }
    }
}
