using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using Microsoft.Win32;
using System.Management;
using System.Diagnostics;
using System.Windows.Input;

namespace DynamicWebDisclosure
{
    public partial class Installer
    {
        #region IntroScreenMethods

        // This method builds out the main product intro screen for the installer
        private void BuildMainProgramScreen()
        {
            // The canvas is sized and painted before any component is added. Background must be an
            // absolute URI or the Uri constructor throws.
            this.introScreen = new MainProductOffer(this);

            this.introScreen.MainCanvas.Width = this.InstallConfiguration.MainOffer.Width;
            this.introScreen.MainCanvas.Height = this.InstallConfiguration.MainOffer.Height;
            this.introScreen.MainCanvas.Background = new ImageBrush(new BitmapImage(new Uri(this.InstallConfiguration.MainOffer.Background, UriKind.Absolute)));

            // Components are matched on their exact, case-sensitive Type string, and a Type
            // matching no branch is skipped without error. Elements are added in list order, so
            // later ones draw over earlier ones where they overlap.
            foreach (OfferComponents component in this.InstallConfiguration.MainOffer.Components)
            {
                // Checkbox
                if (component.Type == "Checkbox")
                {
                    // Name comes from component.ID, so a non-empty ID has to be a valid WPF name
                    // or the setter throws.
                    CheckBox checkbox = new CheckBox
                    {
                        Width = component.Width,
                        Height = component.Height,
                        Cursor = System.Windows.Input.Cursors.Hand,
                        Name = component.ID,
                        IsChecked = component.IsChecked
                    };

                    Canvas.SetLeft(checkbox, component.PosX);
                    Canvas.SetTop(checkbox, component.PosY);
                    introScreen.MainCanvas.Children.Add(checkbox);
                }
                // Hyperlink
                else if (component.Type == "Link")
                {
                    // The "as" cast leaves Style null when the screen has no "Link" resource, and
                    // the button then keeps its default look.
                    Button link = new Button { Background = System.Windows.Media.Brushes.Transparent, Width = component.Width, Height = component.Height, Cursor = System.Windows.Input.Cursors.Hand, Style = introScreen.Resources["Link"] as Style };

                    Canvas.SetLeft(link, component.PosX);
                    Canvas.SetTop(link, component.PosY);

                    link.Click += OpenLink;
                    // The target URL rides in DataContext so one shared OpenLink handler can serve
                    // every link button.
                    link.DataContext = component.Link;
                    // Not focusable, so keyboard tabbing passes over the link buttons.
                    link.Focusable = false;

                    introScreen.MainCanvas.Children.Add(link);
                }
                // Multiline textbox
                else if (component.Type == "Textbox")
                {
                    TextBox textbox = new TextBox
                    {
                        Width = component.Width,
                        Height = component.Height,
                        Text = component.Content,
                        TextWrapping = TextWrapping.Wrap,
                        VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    };
                    Canvas.SetLeft(textbox, component.PosX);
                    Canvas.SetTop(textbox, component.PosY);
                    introScreen.MainCanvas.Children.Add(textbox);
                }
                // Label
                else if (component.Type == "Label")
                {
                    Label label = new Label
                    {
                        Width = component.Width,
                        Height = component.Height,
                        FontSize = component.FontSize,
                        Content = component.Content,
                    };

                    Canvas.SetLeft(label, component.PosX);
                    Canvas.SetTop(label, component.PosY);
                    introScreen.MainCanvas.Children.Add(label);
                }
                // Left button
                else if (component.Type == "ButtonNegative")
                {
                    // These buttons already exist on the intro screen, so only their size and
                    // position come from configuration. A repeated entry overrides the earlier
                    // one.
                    introScreen.Button_Negative.Width = component.Width;
                    introScreen.Button_Negative.Height = component.Height;

                    Canvas.SetLeft(introScreen.Button_Negative, component.PosX);
                    Canvas.SetTop(introScreen.Button_Negative, component.PosY);
                }
                // Right button
                else if (component.Type == "ButtonAffirmative")
                {
                    introScreen.Button_Affirmative.Width = component.Width;
                    introScreen.Button_Affirmative.Height = component.Height;

                    Canvas.SetLeft(introScreen.Button_Affirmative, component.PosX);
                    Canvas.SetTop(introScreen.Button_Affirmative, component.PosY);
                }
            }
        }

        // Launch URL method to launch browser to url parsed
        private void OpenLink(object sender, EventArgs e)
        {
            // A link component with a null Link leaves DataContext null, and ToString then throws
            // here.
            String _url = ((Button)sender).DataContext.ToString();
           
            // The URL is handed to the shell as the file to open, which relies on UseShellExecute
            // defaulting to true on .NET Framework. Disposing the Process releases only its
            // handle; the opened browser keeps running.
            using (Process launcher = new Process {StartInfo={WindowStyle = ProcessWindowStyle.Maximized, FileName= _url}})
            {
                launcher.Start();
            }
        }

        // This method determines what happens whenever the user will proceed past the intro screen
        // then display the bundle offer or kick off the install process
        public void MainProgramIntroAccept()
        {
            // If a bundle is possible, show the user Offer
            if (ShowBundleScreen)
            {
                // Send data
                dataReporter.SendData(InstallerEvents.OFFER_SCREEN_REACHED);

                // Determine which screen to show
                if (this.InstallConfiguration.BundleProgram.Id == (int)BundleId.BING)
                {
                    // Each known bundle id swaps in its offer screen. An id matching none of them
                    // leaves the intro screen showing and starts no install.
                    MainProgramWindow.Title = "Free Software Offer";
                    MainProgramWindow.ContentArea.Content = offerScreen_Bing;
                }
                else if (this.InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBAR)
                {
                    MainProgramWindow.Title = "Free Software Offer";
                    MainProgramWindow.ContentArea.Content = offerScreen_DeskBar;
                }
                else if (this.InstallConfiguration.BundleProgram.Id == (int)BundleId.LAVASOFT)
                {
                    MainProgramWindow.Title = "Free Software Offer";
                    MainProgramWindow.ContentArea.Content = offerScreen_Melraria;
                }
                else if (this.InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBARNX)
                {
                    MainProgramWindow.Title = "Free Software Offer";
                    // DESKBARNX and DESKBARBL both use the same DeskBarBing offer screen.
                    MainProgramWindow.ContentArea.Content = offerScreen_DeskBarBing;
                }
                else if (this.InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBARBL)
                {
                    MainProgramWindow.Title = "Free Software Offer";
                    MainProgramWindow.ContentArea.Content = offerScreen_DeskBarBing;
                }
            }
            else
            {
                // Start installation processing
                this.StartInstall();
            }
        }

        // Bundle offered screen was accepted by the user
        public void BundleProgramButtonClick()
        {
            // The bundle arguments are built before StartInstall so the install picks them up.
            this.BuildBundleArguments();
            this.StartInstall();
        }

        #endregion
    }
}
