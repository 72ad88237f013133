namespace DynamicWebDisclosure
{
    public class Config
    {
        public Browser BrowserToLaunch { get; set; }
        public int TrafficSource { get; set; }
        public bool WebDisclosureValid { get; set; }
        public string ThankYouURL { get; set; }
        public int InstallerType { get; set; }
        public string CampaignId { get; set; }
        public string InstallerSessionId { get; set; }
        public string InstallerTypeString { get; set; }

        /// <summary>
        /// The installer type string is sent with the authenticateSession request, before the
        /// service answers.
        /// </summary>
        public Config()
        {
            InstallerTypeString = ProductConfiguration.GetInstallerTypeString();
        }
    }
}
