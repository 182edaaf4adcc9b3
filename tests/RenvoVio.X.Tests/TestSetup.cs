using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The tests share the process-wide settings (CountryAPI, language) and the one Forms UI thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenvoVio.X.Tests
{
    static class TestSetup
    {
        // The settings store and the local data of the whole test run are fresh, set before anything reads them.
        [ModuleInitializer]
        internal static void Init()
        {
            var run = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "renvovio-tests-" + Guid.NewGuid().ToString("N"))).FullName;
            Environment.SetEnvironmentVariable("RENVOVIO_SETTINGS_FILE", Path.Combine(run, "settings.json"));
            // The app's local data (offline caches, crash log) of this run, not of an earlier one.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", run);
        }
    }
}
