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
        // The settings store of the whole test run is a fresh file, set before anything reads it.
        [ModuleInitializer]
        internal static void Init() =>
            Environment.SetEnvironmentVariable("RENVOVIO_SETTINGS_FILE", Path.Combine(Path.GetTempPath(), "renvovio-tests-" + Guid.NewGuid().ToString("N"), "settings.json"));
    }
}
