using System.Windows;
using System.Windows.Controls;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// The intro screen of the main program. BuildMainProgramScreen fills its canvas.
    /// </summary>
    public partial class MainProductOffer : UserControl
    {
        private Installer installer;

        public MainProductOffer(Installer installer)
        {
            InitializeComponent();

            this.installer = installer;
        }

        private void Button_Affirmative_Click(object sender, RoutedEventArgs e)
        {
            this.installer.MainProgramIntroAccept();
        }

        // Closing the window asks whether to cancel the installation
        private void Button_Negative_Click(object sender, RoutedEventArgs e)
        {
            this.installer.MainProgramWindow.Close();
        }
    }
}
