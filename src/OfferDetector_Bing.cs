/*
 * Decides whether the bundled homepage and default-search offers may be shown, based on the user's
 * default browser. The constructor fills the restriction lists and then inspects the browser. For
 * IE it reads the start page and the default search scope's URL from the registry. For Firefox it
 * reads the first profile folder holding a prefs.js, and for Chrome it reads the Default profile's
 * Preferences file and checks for certain extension keys. A restricted match or a missing setting
 * clears the matching flag, and the final flags are copied into the installer's BundleProgram
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.IO;

namespace DynamicWebDisclosure
{
    class OfferDetector_Bing
    {
        #region Variables

        Installer installer;

        public bool HasSupportedBrowser { get; set; }
        public string DefaultBrowser { get; set; }
        /// <summary>
        /// These three flags start true in the constructor and are only ever set to false
        /// afterwards. BundlePossible is also cleared in UpdateBundleInstallParams when both other
        /// offers are out.
        /// </summary>
        public bool BundlePossible { get; set; }
        public bool PossibleDefaultSearch { get; set; }
        public bool PossibleDefaultHomepage { get; set; }

        /// <summary>
        /// Each domain is inserted unescaped into a regular expression, so every dot matches any
        /// character. For example, "msn.com" also matches "msnxcom".
        /// </summary>
        public List<string> RestrictedDomains = new List<string>();
        public List<RegistryKeyData> RestrictedChromeHomepageExtensions = new List<RegistryKeyData>();
        public List<RegistryKeyData> RestrictedChromeSearchExtensions = new List<RegistryKeyData>();
        public List<string> RestrictedFirefoxDefaultSearchPatterns = new List<string>();

        #endregion

        #region Constructors

        /// <summary>
        /// The call order matters. The restriction lists must be filled before
        /// DetermineBundleOfferStatus scans them. UpdateBundleInstallParams must run last so that
        /// it copies the final flags.
        /// </summary>
        public OfferDetector_Bing(Installer installer)
        {
            this.installer = installer;

            HasSupportedBrowser = DetermineBrowserSupport(installer.DefaultBrowser);
            DefaultBrowser = installer.DefaultBrowser;
            BundlePossible = true;
            PossibleDefaultSearch = true;
            PossibleDefaultHomepage = true;

            SetupRestrictions();

            DetermineBundleOfferStatus();

            UpdateBundleInstallParams();
        }
        
        #endregion

        #region Setup Restrictions

        private void SetupRestrictions()
        {
            RestrictedDomains.Add("live.com");
            RestrictedDomains.Add("bing.com");
            RestrictedDomains.Add("msn.com");
            RestrictedDomains.Add("msn.co.il");
            RestrictedDomains.Add("ninemsn.com.au");
            RestrictedDomains.Add("ninemsn.com");
            RestrictedDomains.Add("microsoft.com");
            RestrictedDomains.Add("xbox.com");

            RegistryKeyData bingBarExtension = new RegistryKeyData();
            RegistryKeyData screensaverExtension = new RegistryKeyData();
            RegistryKeyData ieTabExtension = new RegistryKeyData();
            RegistryKeyData skypeTabExtension = new RegistryKeyData();
            RegistryKeyData skydriveExtension = new RegistryKeyData();

            bingBarExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            bingBarExtension.subkey = "fcfenmboojpjinhpgggodefccipikbpd";

            screensaverExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            screensaverExtension.subkey = "nfedoihopcjdfjihhhojdclnfdgomdho";

            ieTabExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            ieTabExtension.subkey = "bmkckgpgekmanipelfidlhmkfcjicion";

            skypeTabExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            skypeTabExtension.subkey = "ofgaflfnfknmefgjhlgkohmpekighhdi";

            skydriveExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            skydriveExtension.subkey = "imooohanopeeieejjcgioibkoejmdokj";

            // The same root is used for every entry, and the subkey field names the extension's
            // key under it, which holds its update_url.
            RestrictedChromeSearchExtensions.Add(bingBarExtension);
            RestrictedChromeSearchExtensions.Add(screensaverExtension);
            RestrictedChromeSearchExtensions.Add(ieTabExtension);
            RestrictedChromeSearchExtensions.Add(skypeTabExtension);
            RestrictedChromeSearchExtensions.Add(skydriveExtension);

            // The homepage list repeats four of the search list's subkeys and adds two of its own.
            // Those four shared extensions therefore clear both offers.
            RegistryKeyData wnimExtension = new RegistryKeyData();
            RegistryKeyData homepageBingBarExtension = new RegistryKeyData();
            RegistryKeyData newIETabExtension = new RegistryKeyData();
            RegistryKeyData homepageScreensaverExtension = new RegistryKeyData();
            RegistryKeyData homepageSkypeTabExtension = new RegistryKeyData();
            RegistryKeyData homepageSkydriveExtension = new RegistryKeyData();

            wnimExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            wnimExtension.subkey = "fkkcgfbgohboipdhliafmacjnhjbhmim";

            homepageBingBarExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            homepageBingBarExtension.subkey = "fcfenmboojpjinhpgggodefccipikbpd";

            newIETabExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            newIETabExtension.subkey = "cdldbgojabdbiapkfeldpfmbecmcaoec";

            homepageScreensaverExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            homepageScreensaverExtension.subkey = "nfedoihopcjdfjihhhojdclnfdgomdho";

            homepageSkypeTabExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            homepageSkypeTabExtension.subkey = "ofgaflfnfknmefgjhlgkohmpekighhdi";

            homepageSkydriveExtension.root = "HKEY_CURRENT_USER\\Software\\Google\\Chrome\\Extensions";
            homepageSkydriveExtension.subkey = "imooohanopeeieejjcgioibkoejmdokj";

            RestrictedChromeHomepageExtensions.Add(wnimExtension);
            RestrictedChromeHomepageExtensions.Add(homepageBingBarExtension);
            RestrictedChromeHomepageExtensions.Add(newIETabExtension);
            RestrictedChromeHomepageExtensions.Add(homepageScreensaverExtension);
            RestrictedChromeHomepageExtensions.Add(homepageSkypeTabExtension);
            RestrictedChromeHomepageExtensions.Add(homepageSkydriveExtension);

            // Each pattern is applied as a regular expression to the whole prefs.js text and
            // expects a quote, comma, space and quote between a pref name and its value. A value
            // such as "Bing Search" matches the first two patterns.
            RestrictedFirefoxDefaultSearchPatterns.Add("browser.search.selectedengine\", \"Bing(.*)\"");
            RestrictedFirefoxDefaultSearchPatterns.Add("browser.search.defaultenginename\", \"Bing(.*)\"");
            RestrictedFirefoxDefaultSearchPatterns.Add("keyword.URL\", \"(.*)bing.com(.*)\"");
        }

        #endregion

        #region Bundle Install Params

        /// <summary>
        /// A bundle stays possible while at least one of homepage or search is still possible. For
        /// example, homepage false and search true leaves BundlePossible true. The flags are then
        /// written to InstallConfiguration.BundleProgram, which must already exist at this point.
        /// </summary>
        private void UpdateBundleInstallParams()
        {
            if (!PossibleDefaultSearch && !PossibleDefaultHomepage)
            {
                BundlePossible = false;
            }

            installer.InstallConfiguration.BundleProgram.BundlePossible = BundlePossible;
            installer.InstallConfiguration.BundleProgram.PossibleDefaultHomepage = PossibleDefaultHomepage;
            installer.InstallConfiguration.BundleProgram.PossibleDefaultSearch = PossibleDefaultSearch;
        }

        #endregion

        #region Bundle offer status determination

        public void DetermineBundleOfferStatus()
        {
            // The browser identifiers are compared exactly and case-sensitively. When the browser
            // is unsupported, all three flags are cleared.
            if (HasSupportedBrowser)
            {
                if (DefaultBrowser == "IE.HTTP")
                {
                    DetermineIEBundleStatus();
                }
                else if (DefaultBrowser == "FirefoxURL")
                {
                    DetermineFirefoxBundleStatus();
                }
                else if (DefaultBrowser == "ChromeHTML")
                {
                    DetermineChromeBundleStatus();
                }
            }
            else
            {
                BundlePossible = false;
                PossibleDefaultHomepage = false;
                PossibleDefaultSearch = false;
            }
        }

        /// <summary>
        /// Returns true only for IE.HTTP, FirefoxURL and ChromeHTML. A null or any other value
        /// falls to the default case and gives false.
        /// </summary>
        public static bool DetermineBrowserSupport(string defaultBrowser)
        {
            switch (defaultBrowser)
            {
                case "IE.HTTP":
                    return true;
                case "FirefoxURL":
                    return true;
                case "ChromeHTML":
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region IE offer determination

        private void DetermineIEBundleStatus()
        {
            DetermineIEHomepageStatus();
            DetermineIEDefaultSearchStatus();
        }

        private void DetermineIEHomepageStatus()
        {
            string homepageURL = GetIEDefaultHomepage();

            // A missing Start Page value clears the homepage offer rather than leaving it open.
            if (homepageURL != null)
            {
                CheckIEHomepageForMicrosoftReserved(homepageURL);
            }
            else
            {
                PossibleDefaultHomepage = false;
            }
        }

        private void DetermineIEDefaultSearchStatus()
        {
            // Two registry reads are chained. The DefaultScope value names a subkey under
            // SearchScopes, and that subkey's URL value is the search address. If either value is
            // absent, the search offer is cleared.
            string defaultScopeID = GetIEDefaultScopeGUID();
            string defaultSearchURL = null;

            if (defaultScopeID != null)
            {
                defaultSearchURL = GetIEDefaultSearchURL(defaultScopeID);
            }
            else
            {
                defaultSearchURL = null;
            }

            if (defaultSearchURL != null)
            {
                CheckIEDefaultSearchForMicrosoftReserved(defaultSearchURL);
            }
            else
            {
                PossibleDefaultSearch = false;
            }
        }

        private void CheckIEHomepageForMicrosoftReserved(string homepageURL)
        {
            foreach (string domain in RestrictedDomains)
            {
                string pattern = "(.*)" + domain + "(.*)";
                Regex DomainRegex = new Regex(pattern);

                if (DomainRegex.IsMatch(homepageURL))
                {
                    PossibleDefaultHomepage = false;
                    break;
                }
            }
        }

        private void CheckIEDefaultSearchForMicrosoftReserved(string defaultSearchURL)
        {
            // This repeats the caller's null test, so a null URL leaves the flag unchanged here.
            if (defaultSearchURL != null)
            {
                foreach (string domain in RestrictedDomains)
                {
                    string pattern = "(.*)" + domain + "(.*)";
                    Regex DomainRegex = new Regex(pattern);
 
                    if (DomainRegex.IsMatch(defaultSearchURL))
                    {
                        PossibleDefaultSearch = false;
                        break;
                    }
                }
            }
        }

        static string GetIEDefaultHomepage()
        {
            RegistryKeyData defaultHomepageKeyData = new RegistryKeyData();
            defaultHomepageKeyData.root = "HKEY_CURRENT_USER\\Software\\Microsoft\\Internet Explorer\\Main";
            defaultHomepageKeyData.subkey = "Start Page";

            // Registry.GetValue returns null when the key does not exist, and the supplied
            // default, also null, when the value is missing. A null result therefore covers both
            // cases.
            object defaultHomepageKeyValue = Registry.GetValue(defaultHomepageKeyData.root,
                defaultHomepageKeyData.subkey, null);

            if (defaultHomepageKeyValue != null)
            {
                return defaultHomepageKeyValue.ToString();
            }
            else
            {
                return null;
            }
        }

        static string GetIEDefaultScopeGUID()
        {
            RegistryKeyData defaultScopeKeyData = new RegistryKeyData();
            defaultScopeKeyData.root = "HKEY_CURRENT_USER\\Software\\Microsoft\\Internet Explorer\\SearchScopes";
            defaultScopeKeyData.subkey = "DefaultScope";

            object defaultScopeKeyValue = Registry.GetValue(defaultScopeKeyData.root,
                defaultScopeKeyData.subkey, null);

            if (defaultScopeKeyValue != null)
            {
                return defaultScopeKeyValue.ToString();
            }
            else
            {
                return null;
            }
        }

        static string GetIEDefaultSearchURL(string defaultScopeID)
        {
            RegistryKeyData defaultSearchKeyData = new RegistryKeyData();
            // The scope identifier is appended to the path exactly as read, with no normalisation.
            defaultSearchKeyData.root = "HKEY_CURRENT_USER\\Software\\Microsoft\\Internet Explorer\\SearchScopes\\" + defaultScopeID;
            defaultSearchKeyData.subkey = "URL";

            object defaultSearchKeyValue = Registry.GetValue(defaultSearchKeyData.root,
                defaultSearchKeyData.subkey, null);

            if (defaultSearchKeyValue != null)
            {
                return defaultSearchKeyValue.ToString();
            }
            else
            {
                return null;
            } 
        }

        #endregion

        #region Firefox offer determination

        private void DetermineFirefoxBundleStatus()
        {
            // The file is read once and the same text feeds both checks. If no file is found, both
            // offers are cleared.
            string firefoxPrefsFile = GetFirefoxPreferencesFile();

            if (firefoxPrefsFile != null)
            {
                DetermineFirefoxHomepageOfferStatus(firefoxPrefsFile);
            }
            else
            {
                PossibleDefaultHomepage = false;
            }
            if (firefoxPrefsFile != null)
            {
                DetermineFirefoxDefaultSearchOfferStatus(firefoxPrefsFile);
            }
            else
            {
                PossibleDefaultSearch = false;
            }
        }

        static string GetFirefoxPreferencesFile()
        {
            string firefoxPreferencesFileLocation = GetFirefoxPreferencesFileLocation();

            if (firefoxPreferencesFileLocation != null)
            {
                string firefoxPreferencesContent = GetFirefoxPreferencesFileContents(firefoxPreferencesFileLocation);

                if (firefoxPreferencesContent != null)
                {
                    return firefoxPreferencesContent;
                }
            }

            return null;
        }

        static string GetFirefoxPreferencesFileContents(string firefoxPreferencesFileLocation)
        {
            StreamReader sr = new StreamReader(firefoxPreferencesFileLocation);
            // ReadToEnd returns an empty string rather than null for an empty file, so the
            // callers' null checks never trigger on this result.
            string fileContents = sr.ReadToEnd();
            sr.Close();

            return fileContents;
        }

        static string GetFirefoxPreferencesFileLocation()
        {
            string profilesPath = Path.Combine(
                                Environment.GetFolderPath(
                                Environment.SpecialFolder.ApplicationData),
                                "Mozilla\\Firefox\\Profiles");

            // Folders are tried in the order Directory.GetDirectories yields them, and the first
            // one containing prefs.js wins.
            string[] folders = Directory.GetDirectories(profilesPath);
            foreach (string folder in folders)
            {
                string file = folder + "\\prefs.js";
                if (File.Exists(file))
                {
                    return file;
                }
            }

            return null;
        }

        private void DetermineFirefoxHomepageOfferStatus(string firefoxPreferencesFile)
        {
            foreach (string domain in RestrictedDomains)
            {
                // The pattern ties the domain to the browser.startup.homepage pref, so the same
                // domain in another pref does not count. Because (.*) does not cross line breaks,
                // the whole match must sit on one line.
                string pattern = "browser.startup.homepage\", \"(.*)" + domain + "(.*)\"";
                Regex DomainRegex = new Regex(pattern);

                if (DomainRegex.IsMatch(firefoxPreferencesFile))
                {
                    PossibleDefaultHomepage = false;
                    break;
                }
            }
        }

        private void DetermineFirefoxDefaultSearchOfferStatus(string firefoxPreferencesFile)
        {
            // Any one of the three patterns found anywhere in the file clears the search offer.
            foreach (string urlPattern in RestrictedFirefoxDefaultSearchPatterns)
            {
                Regex DefaultSearchRegex = new Regex(urlPattern);

                if (DefaultSearchRegex.IsMatch(firefoxPreferencesFile))
                {
                    PossibleDefaultSearch = false;
                    break;
                }
            }
        }

        #endregion

        #region Chrome offer determination

        private void DetermineChromeBundleStatus()
        {
            // As with Firefox, one read feeds both checks, and a missing file clears both offers.
            string chromePrefsFile = GetChromePreferencesFile();

            if (chromePrefsFile != null)
            {
                DetermineChromeHomepageOfferStatus(chromePrefsFile);
            }
            else
            {
                PossibleDefaultHomepage = false;
            }
            if (chromePrefsFile != null)
            {
                DetermineChromeDefaultSearchOfferStatus(chromePrefsFile);
            }
            else
            {
                PossibleDefaultSearch = false;
            }
            
        }

        static string GetChromePreferencesFile()
        {
            // Only the Default profile under the local application data folder is examined.
            string file = Path.Combine(Environment.GetFolderPath(
                        Environment.SpecialFolder.LocalApplicationData),
                        "Google\\Chrome\\User Data\\Default\\Preferences");

            if(File.Exists(file))
            {
                string prefsContent = GetChromePreferencesFileContents(file);

                if (prefsContent != null)
                {
                    return prefsContent;
                }
            }

            return null;
        }

        static string GetChromePreferencesFileContents(string chromePreferencesFileLocation)
        {
            StreamReader sr = new StreamReader(chromePreferencesFileLocation);
            string fileContents = sr.ReadToEnd();
            sr.Close();

            return fileContents;
        }

        private void DetermineChromeHomepageOfferStatus(string chromePreferencesFile)
        {
            // hasPossibleDefaultHomepage stays false, so the extension loop below runs on every
            // call, even after the text check has already cleared the offer.
            bool hasPossibleDefaultHomepage = false;

            foreach (string domain in RestrictedDomains)
            {
                // The pattern expects the key and its value separated by a colon and exactly one
                // space on a single line. Another layout of the Preferences text would not match.
                string pattern = "\"homepage\": \"(.*)" + domain + "(.*)\"";
                Regex DomainRegex = new Regex(pattern);

                if (DomainRegex.IsMatch(chromePreferencesFile))
                {
                    PossibleDefaultHomepage = false;
                    break;
                }
            }

            if (!hasPossibleDefaultHomepage)
            {
                // Separately from the homepage text, any listed extension key present in the
                // registry also drops the homepage offer.
                foreach (RegistryKeyData chromeExtension in RestrictedChromeHomepageExtensions)
                {
                    // The root and subkey are joined into one key path, and its update_url value
                    // is read. A null means the extension key or that value is absent.
                    object keyValue = Registry.GetValue(chromeExtension.root + "\\" + chromeExtension.subkey, "update_url", null);
                    if (keyValue != null)
                    {
                        PossibleDefaultHomepage = false;
                        break;
                    }
                }
            }
        }

        private void DetermineChromeDefaultSearchOfferStatus(string chromePreferencesFile)
        {
            bool hasPossibleDefaultSearch = false;

            foreach (string domain in RestrictedDomains)
            {
                // This matches a search_url entry whose value contains a restricted domain, using
                // the same one-space layout as the homepage pattern.
                string pattern = "\"search_url\": \"(.*)" + domain + "(.*)\"";
                Regex DomainRegex = new Regex(pattern);

                if (DomainRegex.IsMatch(chromePreferencesFile))
                {
                    PossibleDefaultSearch = false;
                    break;
                }
            }

            if (!hasPossibleDefaultSearch)
            {
                // Any listed extension key present in the registry drops the search offer, even
                // when the search URL passed.
                foreach (RegistryKeyData chromeExtension in RestrictedChromeSearchExtensions)
                {
                    object keyValue = Registry.GetValue(chromeExtension.root + "\\" + chromeExtension.subkey, "update_url", null);
                    if (keyValue != null)
                    {
                        PossibleDefaultSearch = false;
                        break;
                    }
                }
            }
        }

        #endregion
        
    }
}
