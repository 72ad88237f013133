using System.Windows;
using System.Windows.Controls;


namespace DynamicWebDisclosure
{
    public partial class InstallationScreen : UserControl
    {
        /// <summary>
        /// Held so the finish button can reach MainProgramWindow.
        /// </summary>
        private Installer installer;

        public InstallationScreen(Installer installer)
        {
            InitializeComponent();

            this.installer = installer;

        }


        public void HideBundle()
        {
            BundleProgram_Row.Visibility = Visibility.Collapsed;
        }

        private void BundleProgram_Retry_Click(object sender, RoutedEventArgs e)
        {
            BundleProgram_Retry.Visibility = Visibility.Collapsed;
            installer.RetryBundleInstallation();
        }

        private void MainProgram_Retry_Click(object sender, RoutedEventArgs e)
        {
            MainProgram_Retry.Visibility = Visibility.Collapsed;
            installer.RetryMainProgramInstallation();
        }

        private void Button_Finish_Click(object sender, RoutedEventArgs e)
        {
            // Detached first because Shutdown closes every open window, raising Closing, so
            // MainProgramWindow.Window_Closing would otherwise run during shutdown.
            installer.MainProgramWindow.Closing -= installer.MainProgramWindow.Window_Closing;
            Application.Current.Shutdown();
        }
    }
}
