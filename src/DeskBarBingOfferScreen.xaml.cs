namespace DynamicWebDisclosure
{
    /// <summary>
    /// A bundle offer screen. BuildBundleScreen fills its canvas; OfferBundle records the choice.
    /// </summary>
    public partial class DeskBarBingOfferScreen : OfferBundle
    {
        public DeskBarBingOfferScreen(Installer installer) : base(installer)
        {
            InitializeComponent();
        }
    }
}
