using System.Windows;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// Shown while the installer waits for the session cookie and its configuration.
    /// </summary>
    public partial class LoadingScreen : Window
    {
        public LoadingScreen()
        {
            InitializeComponent();
        }
    }
}
