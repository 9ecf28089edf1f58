// Stands in for Syncfusion.Licensing.SyncfusionLicenseProvider. Nothing here is licensed, so the key is accepted
// and ignored.
namespace Syncfusion.Licensing;

public static class SyncfusionLicenseProvider
{
    public static void RegisterLicense(string licenseKey)
    {
    }
}
