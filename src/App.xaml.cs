using System.Windows;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        // The main window is created but not shown: its Installer shows the loading window
        // first, and shows the main window once the intro or install screen is in place.
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new MainWindow();
        }
    }
}
