using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// The accept and decline logic of the four bundle offer screens. BuildBundleScreen adds the
    /// DHP and DSP checkboxes to the canvas that holds the two buttons.
    /// </summary>
    public class OfferBundle : UserControl
    {
        protected Installer installer;

        public OfferBundle(Installer installer)
        {
            this.installer = installer;
        }

        // The user accepted the bundle, with the homepage and search offers that are checked
        protected void Button_Affirmative_Click(object sender, RoutedEventArgs e)
        {
            Canvas canvas = (Canvas)((Button)sender).Parent;

            this.RecordChoice(true, IsChecked(canvas, "DHP"), IsChecked(canvas, "DSP"));
            this.installer.BundleProgramButtonClick();
        }

        // The user declined the bundle and every offer in it
        protected void Button_Negative_Click(object sender, RoutedEventArgs e)
        {
            this.RecordChoice(false, false, false);
            this.installer.BundleProgramButtonClick();
        }

        // Record the choices, and apply them to the user's default browser
        private void RecordChoice(bool bundle, bool homepage, bool search)
        {
            BundleProgram bundleProgram = this.installer.InstallConfiguration.BundleProgram;
            string browser = this.installer.DefaultBrowser;

            bundleProgram.UserAcceptedBundle = bundle;
            bundleProgram.UserAcceptedHomepage = homepage;
            bundleProgram.UserAcceptedDefaultSearch = search;
            bundleProgram.UserAcceptedIEHomepage = homepage && browser == "IE.HTTP";
            bundleProgram.UserAcceptedIEDefaultSearch = search && browser == "IE.HTTP";
            bundleProgram.UserAcceptedFirefoxHomepage = homepage && browser == "FirefoxURL";
            bundleProgram.UserAcceptedFirefoxDefaultSearch = search && browser == "FirefoxURL";
            bundleProgram.UserAcceptedChromeHomepage = homepage && browser == "ChromeHTML";
            bundleProgram.UserAcceptedChromeDefaultSearch = search && browser == "ChromeHTML";
        }

        private static bool IsChecked(Canvas canvas, string name)
        {
            CheckBox checkbox = canvas.Children.OfType<CheckBox>().FirstOrDefault(c => c.Name == name);

            return checkbox != null && checkbox.IsChecked == true;
        }
    }
}
