/*
 * Compile-time constants for the installer: service endpoints and identifiers, the main program
 * id, the default bundle id, dialog and progress texts, and offer-acceptance defaults.
 */
using System;
using System.Collections.Generic;

namespace DynamicWebDisclosure
{
    class ProductConfiguration
    {
        // Product Configurations
        public const string config_statsUrl = "http://stats.telvofen.example/collectInstallerData";
        public const string config_authenticateWebDisclosureUrl = "http://dl.telvofen.example/authenticateSession";
        public const string config_installerUserAgent = "TelvoFenInstaller";
        public const string config_appDataFolder = "TelvoFenSoftware";
        public const string config_installerVersion = "2.0.2";

        // Main Program Configurations
        public const string mainProgram_Id = "freeopener";

        // Bundle Program Configurations
        public const int bundleProgram_defaultBundleId = (int)BundleId.DESKBARBL;

        // Miscellaneous Messages
        public const string messages_noInternet_dialogMessage = "In order to install your software, an Internet connection is required. \nConnect to the Internet and click Try Again.";
        /// <summary>
        /// These are the title and message pairs for the no-internet and exit confirmation dialogs.
        /// </summary>
        public const string messages_noInternet_dialogTitle = "Internet Connection Required";
        public const string messages_exitDialog_dialogTitle = "Stop installing software?";
        public const string messages_exitDialog_dialogMessage = "Are you sure you want to quit?";

        // Main Program Messages
        public const string messages_mainProgram_downloading = "Downloading ";
        public const string messages_mainProgram_downloadComplete = "Download Complete";
        /// <summary>
        /// The downloading and installing texts end in a space so that a program name can follow.
        /// For example, "Installing " followed by the program name.
        /// </summary>
        public const string messages_mainProgram_installing = "Installing ";
        /// <summary>
        /// The main-program failure text asks for a retry, while the bundle failure text does not.
        /// </summary>
        public const string messages_mainProgram_installFailed = "There was a problem. Please retry.";
        public const string messages_mainProgram_installComplete = "Installation complete";

        // Bundle Program Messages
        public const string messages_bundleProgram_downloading = "Downloading Software";
        /// <summary>
        /// Unlike the main-program prefixes, the bundle texts are complete phrases and name no
        /// program.
        /// </summary>
        public const string messages_bundleProgram_downloadComplete = "Download Complete";
        public const string messages_bundleProgram_installing = "Installing Software";
        public const string messages_bundleProgram_installFailed = "There was a problem.";
        public const string messages_bundleProgram_installComplete = "Installation complete";

        // Bundle Offer Configurations
        public const bool UserAcceptedBundle = false;
        /// <summary>
        /// These acceptance flags are const, so each is fixed at false at compile time and cannot
        /// be changed at run time.
        /// </summary>
        public const bool UserAcceptedHomepage = false;
        public const bool UserAcceptedDefaultSearch = false;
        public const bool UserAcceptedFirefoxHomepage = false;
        public const bool UserAcceptedFirefoxDefaultSearch = false;
        public const bool UserAcceptedIEHomepage = false;
        public const bool UserAcceptedIEDefaultSearch = false;
        public const bool UserAcceptedChromeHomepage = false;
        public const bool UserAcceptedChromeDefaultSearch = false;

        #region Installer Type String

        public static string GetInstallerTypeString()
        {
            string retVal = String.Empty;
            if (retVal != string.Empty)
                retVal = retVal.Remove(retVal.Length - 1);
            return retVal;
        }

        #endregion
    }
}
