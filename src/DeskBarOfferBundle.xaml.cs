namespace DynamicWebDisclosure
{
    /// <summary>
    /// A bundle offer screen. BuildBundleScreen fills its canvas; OfferBundle records the choice.
    /// </summary>
    public partial class DeskBarOfferBundle : OfferBundle
    {
        public DeskBarOfferBundle(Installer installer) : base(installer)
        {
            InitializeComponent();
        }
    }
}
