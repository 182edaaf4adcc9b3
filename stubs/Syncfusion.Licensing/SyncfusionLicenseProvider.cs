// Stand-in for the Syncfusion.Licensing package, which no registry here serves. Only the member
// that the project calls: RegisterLicense keeps the key it is given. Nothing checks it.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static string licenseKey;

        public static void RegisterLicense(string key)
        {
            licenseKey = key;
        }
    }
}
