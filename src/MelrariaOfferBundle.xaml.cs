namespace DynamicWebDisclosure
{
    /// <summary>
    /// A bundle offer screen. BuildBundleScreen fills its canvas; OfferBundle records the choice.
    /// </summary>
    public partial class MelrariaOfferBundle : OfferBundle
    {
        public MelrariaOfferBundle(Installer installer) : base(installer)
        {
            InitializeComponent();
        }
    }
}
