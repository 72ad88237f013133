using Microsoft.Win32;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// Withdraws the Melraria offer when Melraria is already installed. It only ever clears the
    /// bundle's flags, so what an earlier check found is kept.
    /// </summary>
    class OfferDetector_Melraria
    {
        public OfferDetector_Melraria(Installer installer)
        {
            if (IsMelrariaInstalled())
            {
                installer.InstallConfiguration.BundleProgram.BundlePossible = false;
            }
        }

        // An installed Melraria leaves an uninstall entry with its DisplayName
        static bool IsMelrariaInstalled()
        {
            RegistryKeyData uninstallKeyData = new RegistryKeyData();
            uninstallKeyData.root = "HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\Melraria";
            uninstallKeyData.subkey = "DisplayName";

            return Registry.GetValue(uninstallKeyData.root, uninstallKeyData.subkey, null) != null;
        }
    }
}
