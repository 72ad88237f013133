using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using System.Management;
using System.Diagnostics;
using System.Security.Principal;

namespace DynamicWebDisclosure
{
    public partial class Installer
    {
        #region OperatingSystemMethods

		// This method creates the appdata folder if it doesn't exit already
        private void InitializeAppDataFolder()
        {
            // ApplicationData is the roaming per-user folder, so each Windows user gets their own
            // copy.
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var path = Path.Combine(folder, ProductConfiguration.config_appDataFolder);

            // CreateDirectory also creates missing parents, and the Exists check only skips a call
            // that isn't needed.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // Assigned only once the folder exists, so a failed create leaves AppDataFolder
            // unchanged.
            this.AppDataFolder = path;
        }

        /// <summary>
        /// Any failure counts as not an administrator. Under UAC a non-elevated process reports
        /// false even for members of Administrators.
        /// </summary>
        public bool IsUserAdministrator()
        {
            bool isAdmin;

            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(user);

                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (UnauthorizedAccessException)
            {
                isAdmin = false;
            }
            catch (Exception)
            {
                isAdmin = false;
            }


            return isAdmin;
        }

        //http://stackoverflow.com/questions/857705/get-operating-system-info
        public static string GetOSFriendlyName()
        {
            // Only the first WMI row is read, and no rows gives an empty string. A null Caption
            // would throw on ToString.
            var name = string.Empty;

            using (ManagementObjectSearcher q =
                new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
            using (ManagementObjectCollection results = q.Get())
            {
                foreach (ManagementObject o in results)
                {
                    name = (o["Caption"].ToString());
                    o.Dispose();
                    break;
                }
            }

            return name;
        }

        // Method to detect default browser and browser version on user machine
        // http://stackoverflow.com/questions/19572149/get-the-users-preferred-browsers-version-in-c-sharp
        // http://stackoverflow.com/questions/2026264/using-c-sharp-how-do-i-get-a-users-default-browser
        private static string GetDefaultBrowser()
        {
            // The keys are tried in list order and the first value found wins. Until one is found
            // the result falls back to "IE.HTTP", so a machine with none of these keys reports IE.
            string browser = null;

            // Handle causes where the default browser is not IE or an outlier (FF, Chrome, Safari)
            List<RegistryKeyData> possibleBrowsers = new List<RegistryKeyData>();

            RegistryKeyData data1 = new RegistryKeyData();
            RegistryKeyData data2 = new RegistryKeyData();
            RegistryKeyData data3 = new RegistryKeyData();
            RegistryKeyData data4 = new RegistryKeyData();

            data1.root = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
            data1.subkey = @"ProgId";

            data2.root = @"HKEY_CURRENT_USER\Software\Clients";
            data2.subkey = @"StartMenuInternet";

            data3.root = @"HKEY_LOCAL_MACHINE\Software\Clients";
            data3.subkey = @"StartMenuInternet";

            data4.root = @"HKEY_CLASSES_ROOT\http\shell\open";
            data4.subkey = @"command";

            possibleBrowsers.Add(data1);
            possibleBrowsers.Add(data2);
            possibleBrowsers.Add(data3);
            possibleBrowsers.Add(data4);



            foreach (RegistryKeyData data in possibleBrowsers)
            {
                // With a null default, Registry.GetValue returns null both when the key is missing
                // and when the value is missing.
                var regVal = Registry.GetValue(data.root, data.subkey, null);


                if (regVal != null)
                {
                    string tempBrowser = regVal.ToString();

                    // Only Chrome and Firefox values are cut down to a bare token. Any other
                    // value, such as a full command line from the last key, is returned as found,
                    // and GetDefaultBrowserVersion maps it to null.
                    if (tempBrowser.Contains("ChromeHTML"))
                    {
                        tempBrowser = "ChromeHTML";
                    }
                    else if (tempBrowser.Contains("FirefoxURL"))
                    {
                        tempBrowser = "FirefoxURL";
                    }

                    browser = tempBrowser;

                    break;
                }
                else if (browser == null)
                {
                    browser = "IE.HTTP";
                }
            }
            return browser;
        }

        // This method determined the user's currently installed browser version
        private string GetDefaultBrowserVersion(string defaultBrowser)
        {
            // These are exact matches on the tokens GetDefaultBrowser produces.
            if (defaultBrowser == "IE.HTTP")
            {
                return GetIEBrowserVersion();
            }
            else if (defaultBrowser == "FirefoxURL")
            {
                return GetFirefoxBrowserVersion();
            }
            else if (defaultBrowser == "ChromeHTML")
            {
                return GetChromeBrowserVersion();
            }
            else
            {
                return null;
            }
        }

        // This method retrieves the Internet Explorer browser version
        private string GetIEBrowserVersion()
        {
            // svcVersion is tried first and Version second. The result is null when neither value
            // exists.
            RegistryKeyData data1 = new RegistryKeyData();

            data1.root = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Internet Explorer";
            data1.subkey = @"svcVersion";

            var regVal = Registry.GetValue(data1.root, data1.subkey, null);

            if (regVal != null)
            {
                return regVal.ToString();
            }

            RegistryKeyData data2 = new RegistryKeyData();

            data2.root = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Internet Explorer";
            data2.subkey = @"Version"; 

            var regVal2 = Registry.GetValue(data2.root, data2.subkey, null);

            if (regVal2 != null)
            {
                return regVal2.ToString();
            }

            return null;
        }

        // This method retrieves the Chrome browser version
        private string GetChromeBrowserVersion()
        {

            // The unnamed default value of the App Paths key holds the path to chrome.exe, and the
            // version is read from that file. The per-user key is checked before the machine-wide
            // one. A path that no longer exists makes GetVersionInfo throw.
            var valueBrowserVersion = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe", "", null);
            string browserVersion = null;

            if (valueBrowserVersion != null)
            {
                browserVersion = FileVersionInfo.GetVersionInfo(valueBrowserVersion.ToString()).FileVersion;
            }
            else
            {
                valueBrowserVersion = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe", "", null);

                if (valueBrowserVersion != null)
                {
                    browserVersion = FileVersionInfo.GetVersionInfo(valueBrowserVersion.ToString()).FileVersion;
                }
            }
            return browserVersion;
        }

        // This method retrieves the Firefox browser version
        private string GetFirefoxBrowserVersion()
        {
            // Only the machine-wide App Paths entry is checked for Firefox.
            var valueBrowserVersion = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\firefox.exe", "", null);
            string browserVersion = null;

            if (valueBrowserVersion != null)
                browserVersion = FileVersionInfo.GetVersionInfo(valueBrowserVersion.ToString()).FileVersion;

            return browserVersion;
        }

        #region AntimalwareMethods
        //http://stackoverflow.com/questions/2761236/programmatically-check-for-antivirus-on-windows-with-c-sharp

        // This method detects Anti Virus products on the users machine
        public string GetAntivirusName(string windowsVersion)
        {
            // Returns the display names joined with commas, or an empty string when none are
            // found. Any failure, including a missing displayName, is swallowed, and the names
            // gathered before it are kept.
            List<String> productNames = new List<String>();

            try
            {
                ManagementObjectSearcher searcher = null;

                // A major version above 5 (Vista and later) uses the SecurityCenter2 namespace,
                // and XP uses the older SecurityCenter.
                if (Environment.OSVersion.Version.Major > 5)
                {
                    searcher = new ManagementObjectSearcher("\\\\" + Environment.MachineName + "\\root\\SecurityCenter2", "SELECT * FROM AntivirusProduct");
                }
                else
                {
                    searcher = new ManagementObjectSearcher("\\\\" + Environment.MachineName + "\\root\\SecurityCenter", "SELECT * FROM AntivirusProduct");
                }


                using (searcher)
                using (ManagementObjectCollection instances = searcher.Get())
                {
                    foreach (var instance in instances)
                    {
                        productNames.Add(instance["displayName"].ToString());
                    }
                }
            }
            catch (Exception)
            {

            }

            return String.Join(",", productNames);
        }

        // This method detects Anti Spyware products on the users machine
        public string GetAntiSpywareName(string windowsVersion)
        {

            // Same contract as GetAntivirusName, but queries AntiSpywareProduct.
            List<String> productNames = new List<String>();

            try
            {
                ManagementObjectSearcher searcher = null;

                if (Environment.OSVersion.Version.Major > 5)
                {
                    searcher = new ManagementObjectSearcher("\\\\" + Environment.MachineName + "\\root\\SecurityCenter2", "SELECT * FROM AntiSpywareProduct");
                }
                else
                {
                    searcher = new ManagementObjectSearcher("\\\\" + Environment.MachineName + "\\root\\SecurityCenter", "SELECT * FROM AntiSpywareProduct");
                }


                using (searcher)
                using (ManagementObjectCollection instances = searcher.Get())
                {
                    foreach (var instance in instances)
                    {
                        productNames.Add(instance["displayName"].ToString());
                    }
                }
            }
            catch (Exception)
            {

            }

            return String.Join(",", productNames);
        }

        #endregion

        public void LaunchURL(string urlToLaunch)
        {
            // The process start runs off the calling thread. There is no RunWorkerCompleted
            // handler, so an exception thrown in DoWork never reaches the caller.
            BackgroundWorker backgroundWorker_URLLauncher = new BackgroundWorker();
            backgroundWorker_URLLauncher.WorkerReportsProgress = false;
            backgroundWorker_URLLauncher.DoWork += new DoWorkEventHandler(bw_UrlLauncherDoWork);

            backgroundWorker_URLLauncher.RunWorkerAsync(urlToLaunch);
        }

        private void bw_UrlLauncherDoWork(object sender, DoWorkEventArgs e)
        {
            string url = (string)e.Argument;

            // Launch the url in the browser chosen by the web installer
            if (this.InstallConfiguration.Config.BrowserToLaunch == Browser.IE)
            {
                // A named browser is started by executable name, which the shell resolves.
                // Otherwise the URL goes to the system's default handler.
                Process.Start("iexplore.exe", url);
            }
            else if (this.InstallConfiguration.Config.BrowserToLaunch == Browser.FIREFOX)
            {
                Process.Start("firefox.exe", url);
            }
            else if (this.InstallConfiguration.Config.BrowserToLaunch == Browser.CHROME)
            {
                Process.Start("chrome.exe", url);
            }
            else
            {
                Process.Start(url);
            }
        }

        // This method replaces values in URLs that have been parsed from the webservice response and replaced with
        // actual configuration values
        public string ReplaceReservedTerms(string stringToReplace)
        {
            // Each term is used as a regex pattern and each value as a regex replacement, so a "$"
            // in a value is read as a substitution token. Terms are applied in this order, so a
            // value that contains a later term gets replaced again. Boolean flags become "1" or
            // "0". For example, "p=%partnerId&a=%acceptedBundle" with PartnerId "42" and an
            // accepted bundle gives "p=42&a=1".
            string reservedTerm_PartnerId = "%partnerId";
            string reservedTerm_BundleShortname = "%bundleShortname";
            string reservedTerm_AcceptedBundle = "%acceptedBundle";
            string reservedTerm_BundleOffered = "%offeredBundle";
            string reservedTerm_ChromeDefaultSearch = "%dsgc";
            string reservedTerm_FirefoxDefaultSearch = "%dsff";
            string reservedTerm_IEDefaultSearch = "%dsie";
            string reservedTerm_IEHomepage = "%hpie";
            string reservedTerm_FFHomepage = "%hpff";
            string reservedTerm_ChromeHomepage = "%hpgc";
            string reservedTerm_CampaignId = "%campaign";
            string reservedTerm_WdValid = "%wdValid";
            string reservedTerm_TrafficSource = "%trafficSource";
            string reservedTerm_InstallSessionId = "%installSessionId";
            string reservedTerm_ProgramId = "%programId";
            string reservedTerm_UserCountry = "%userCountry";
            string reservedTerm_UserAuthId = "%userAuth";
            string reservedTerm_UserSessionId = "%userSession";

            // Null input yields an empty string rather than an exception.
            string tempString = stringToReplace ?? string.Empty;

            // Put the partnerId in place of its reserved term
            if (this.InstallConfiguration.BundleProgram.PartnerId != null)
            {
                tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_PartnerId, this.InstallConfiguration.BundleProgram.PartnerId);
            }

            if (this.InstallConfiguration.BundleProgram.ShortName != null)
            {
                tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_BundleShortname, this.InstallConfiguration.BundleProgram.ShortName);
            }

            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_AcceptedBundle, Convert.ToInt32(this.InstallConfiguration.BundleProgram.UserAcceptedBundle).ToString());

            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_BundleOffered, Convert.ToInt32(this.InstallConfiguration.BundleProgram.BundlePossible).ToString());

            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_ChromeDefaultSearch, Convert.ToInt32(this.InstallConfiguration.BundleProgram.UserAcceptedChromeDefaultSearch).ToString());

            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_FirefoxDefaultSearch, Convert.ToInt32(this.InstallConfiguration.BundleProgram.UserAcceptedFirefoxDefaultSearch).ToString());

            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_IEDefaultSearch, Convert.ToInt32(this.InstallConfiguration.BundleProgram.UserAcceptedIEDefaultSearch).ToString());

            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_IEHomepage, Convert.ToInt32(this.InstallConfiguration.BundleProgram.UserAcceptedIEHomepage).ToString());

            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_FFHomepage, Convert.ToInt32(this.InstallConfiguration.BundleProgram.UserAcceptedFirefoxHomepage).ToString());

            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_ChromeHomepage, Convert.ToInt32(this.InstallConfiguration.BundleProgram.UserAcceptedChromeHomepage).ToString());

            if (this.InstallConfiguration.Config.CampaignId != null)
            {
                tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_CampaignId, this.InstallConfiguration.Config.CampaignId);
            }

            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_WdValid, Convert.ToInt32(this.InstallConfiguration.Config.WebDisclosureValid).ToString());

            // TrafficSource has no null guard, so it must be set before this is called.
            tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_TrafficSource, this.InstallConfiguration.Config.TrafficSource.ToString());

            if (this.InstallConfiguration.Config.InstallerSessionId != null)
            {
                tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_InstallSessionId, this.InstallConfiguration.Config.InstallerSessionId);
            }

            if (this.InstallConfiguration.MainProgram.Id != null)
            {
                tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_ProgramId, this.InstallConfiguration.MainProgram.Id);
            }

            if (this.InstallConfiguration.User.CountryCode != null)
            {
                tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_UserCountry, this.InstallConfiguration.User.CountryCode);
            }

            if (this.InstallConfiguration.User.AuthId != null)
            {
                tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_UserAuthId, this.InstallConfiguration.User.AuthId);
            }

            if (this.InstallConfiguration.User.SessionId != null)
            {
                tempString = System.Text.RegularExpressions.Regex.Replace(tempString, reservedTerm_UserSessionId, this.InstallConfiguration.User.SessionId);
            }
            
            return tempString;
        }

        #endregion
    }
}
