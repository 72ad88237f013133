/*
 * Main window that creates the Installer when constructed, asks for confirmation before closing
 * while the main program is not yet installed, and switches to software rendering once loaded.
 */
using System.Windows;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using System;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Management;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        Installer installer;

        public MainWindow()
        {
            InitializeComponent();

            installer = new Installer(this);
        }

        public void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any close before Installed becomes true prompts the user. On Yes, the cancellation
            // event is sent first, then the background workers are stopped, then the process
            // exits. On No, e.Cancel keeps the window open.
            if (installer.InstallConfiguration.MainProgram.Installed != true)
            {
                if (MessageBox.Show
                        ("Do you want to cancel your installation?", "Are you sure?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    installer.dataReporter.SendCancellationEvent();

                    installer.KillBackgroundWorkers();

                    // Environment.Exit ends the process at once, so nothing after this call in the
                    // closing sequence runs.
                    Environment.Exit(Environment.ExitCode);
                }
                else
                {
                    // If user doesn't want to close, cancel closure
                    e.Cancel = true;
                }
            }
            else
            {
                // Once installed, closing needs no confirmation and sends no cancellation event.
                installer.KillBackgroundWorkers();

                Environment.Exit(Environment.ExitCode);
            }
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs in Loaded because the window's presentation source is available by then.
            // Only this window's composition target is set to software-only rendering.
            HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            HwndTarget hwndTarget = hwndSource.CompositionTarget;
            hwndTarget.RenderMode = RenderMode.SoftwareOnly;
        }
    }


}
