using DynamicWebDisclosure.components;
using DynamicWebDisclosure.utility;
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

        }

        private void BundleProgram_Retry_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void MainProgram_Retry_Click(object sender, RoutedEventArgs e)
        {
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
