using Microsoft.Win32;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// Withdraws the DeskBar offer when DeskBar is already installed. It only ever clears the
    /// bundle's flags, so what an earlier check found is kept.
    /// </summary>
    class OfferDetector_DeskBar
    {
        public OfferDetector_DeskBar(Installer installer)
        {
            if (IsDeskBarInstalled())
            {
                installer.InstallConfiguration.BundleProgram.BundlePossible = false;
            }
        }

        // An installed DeskBar leaves an uninstall entry with its DisplayName
        static bool IsDeskBarInstalled()
        {
            RegistryKeyData uninstallKeyData = new RegistryKeyData();
            uninstallKeyData.root = "HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\DeskBar";
            uninstallKeyData.subkey = "DisplayName";

            return Registry.GetValue(uninstallKeyData.root, uninstallKeyData.subkey, null) != null;
        }
    }
}
