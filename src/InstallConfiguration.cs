namespace DynamicWebDisclosure
{
    public class InstallConfiguration
    {
        public MainProgram MainProgram { get; set; }
        public BundleProgram BundleProgram { get; set; }
        public User User { get; set; }
        public Config Config { get; set; }
        public Offer MainOffer { get; set; }
        public Offer BundleOffer { get; set; }

        /// <summary>
        /// Every part exists before the service answers: the cookie's values are written into
        /// User and Config first, and the answer is then populated over them.
        /// </summary>
        public InstallConfiguration()
        {
            MainProgram = new MainProgram();
            BundleProgram = new BundleProgram();
            User = new User();
            Config = new Config();
            MainOffer = new Offer();
            BundleOffer = new Offer();
        }
    }
}
