namespace DynamicWebDisclosure
{
    /// <summary>
    /// Holds one bundle offer's state: whether it can still be offered, what the user accepted, and
    /// how far its download and install got. The constructor always sets Type to BUNDLE_PROGRAM.
    /// </summary>
    public class BundleProgram
    {
        public int Id { get; set; }
        public bool BundlePossible { get; set; }
        public bool PossibleDefaultHomepage { get; set; }
        public bool PossibleDefaultSearch { get; set; }
        public bool InstallBundle { get; set; }
        public bool UserAcceptedBundle { get; set; }
        public bool UserAcceptedHomepage { get; set; }
        public bool UserAcceptedDefaultSearch { get; set; }
        public bool UserAcceptedFirefoxHomepage { get; set; }
        public bool UserAcceptedFirefoxDefaultSearch { get; set; }
        public bool UserAcceptedIEHomepage { get; set; }
        public bool UserAcceptedIEDefaultSearch { get; set; }
        public bool UserAcceptedChromeHomepage { get; set; }
        public bool UserAcceptedChromeDefaultSearch { get; set; }
        public string Campaign { get; set; }
        public string PartnerId { get; set; }
        public string ShortName { get; set; }
        public string Arguments { get; set; }
        public string FileName { get; set; }
        public string LogoURL { get; set; }
        public string DownloadURL { get; set; }
        public string DownloadFileLocation { get; set; }
        /// <summary>
        /// Kept as a string and sent as BundleReturnCode in every stats report, so it is reported
        /// even before an install has run.
        /// </summary>
        public string ReturnCode { get; set; }
        public bool Downloading { get; set; }
        public bool Downloaded { get; set; }
        public bool Installing { get; set; }
        public bool Installed { get; set; }
        public bool LaunchThankYouPage { get; set; }
        public string ThankYouURL { get; set; }
        public DownloadApplicationType Type { get; set; }

        /// <summary>
        /// An offer is possible until a check rules it out, so the three possibility flags start
        /// true. The user's choices start from the bundle offer configurations.
        /// </summary>
        public BundleProgram()
        {
            Type = DownloadApplicationType.BUNDLE_PROGRAM;
            // BuildBundleScreen compares Id against BundleId values to pick the offer screen.
            // Stats reports send it as the Bundle field.
            Id = ProductConfiguration.bundleProgram_defaultBundleId;
            BundlePossible = true;
            PossibleDefaultHomepage = true;
            PossibleDefaultSearch = true;
            // These are bool copies taken once, so later changes in ProductConfiguration do not
            // reach an instance that already exists.
            UserAcceptedBundle = ProductConfiguration.UserAcceptedBundle;
            UserAcceptedHomepage = ProductConfiguration.UserAcceptedHomepage;
            UserAcceptedDefaultSearch = ProductConfiguration.UserAcceptedDefaultSearch;
            UserAcceptedFirefoxHomepage = ProductConfiguration.UserAcceptedFirefoxHomepage;
            UserAcceptedFirefoxDefaultSearch = ProductConfiguration.UserAcceptedFirefoxDefaultSearch;
            UserAcceptedIEHomepage = ProductConfiguration.UserAcceptedIEHomepage;
            UserAcceptedIEDefaultSearch = ProductConfiguration.UserAcceptedIEDefaultSearch;
            UserAcceptedChromeHomepage = ProductConfiguration.UserAcceptedChromeHomepage;
            UserAcceptedChromeDefaultSearch = ProductConfiguration.UserAcceptedChromeDefaultSearch;
        }
    }
}
