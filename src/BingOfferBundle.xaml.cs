namespace DynamicWebDisclosure
{
    /// <summary>
    /// A bundle offer screen. BuildBundleScreen fills its canvas; OfferBundle records the choice.
    /// </summary>
    public partial class BingOfferBundle : OfferBundle
    {
        public BingOfferBundle(Installer installer) : base(installer)
        {
            InitializeComponent();
        }
    }
}
