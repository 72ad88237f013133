using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using Microsoft.Win32;
using System.Management;
using System.Windows.Input;

namespace DynamicWebDisclosure
{
    public partial class Installer
    {
        /// <summary>
        /// Builds the offer screen for the bundle whose Id matches a BundleId. An Id that matches
        /// none builds nothing and leaves every offer screen field unchanged. Each branch creates a
        /// new screen, so calling it again drops controls from an earlier build.
        /// </summary>
        private void BuildBundleScreen() 
        {
            // Highest value represents which bundle we'll be installing
            if (this.InstallConfiguration.BundleProgram.Id==(int)BundleId.BING)
            {
                // Clear the screen
                offerScreen_Bing = new BingOfferBundle(this);

                // Build out the screen
                offerScreen_Bing.Width = this.InstallConfiguration.BundleOffer.Width;
                offerScreen_Bing.Height = this.InstallConfiguration.BundleOffer.Height;
                // The background must be an absolute URI. A relative value throws
                // UriFormatException here, before any component is placed.
                offerScreen_Bing.Background = new ImageBrush(new BitmapImage(new Uri(this.InstallConfiguration.BundleOffer.Background,UriKind.Absolute)));

                // Loop through and build a control for every object that the response specifies
                foreach (OfferComponents component in this.InstallConfiguration.BundleOffer.Components)
                {
                    // Checkbox
                    if (component.Type == "Checkbox")
                    {
                        // Name takes the component ID, and WPF rejects names that are not valid
                        // identifiers. An ID with a space or a leading digit throws here.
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

                        // The homepage and search checkboxes are still created and positioned, but
                        // they are added only while the matching Possible flag is true.
                        if (component.ID == "DHP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_Bing.MainCanvas.Children.Add(checkbox);
                            }
                        }
                        if (component.ID == "DSP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_Bing.MainCanvas.Children.Add(checkbox);
                            }
                        }
                        // Any other ID is always added. These are separate ifs, but the ID tests
                        // exclude each other, so each checkbox is added at most once.
                        if ((component.ID != "DSP") && (component.ID != "DHP"))
                        {
                            offerScreen_Bing.MainCanvas.Children.Add(checkbox);
                        }
                    }
                    // Hyperlink
                    else if (component.Type == "Link")
                    {
                        Button link = new Button
                        {
                            Background = System.Windows.Media.Brushes.Transparent,
                            Width = component.Width, Height = component.Height,
                            Cursor = System.Windows.Input.Cursors.Hand,
                            Style = introScreen.Resources["Link"] as Style
                        };

                        Canvas.SetLeft(link, component.PosX);
                        Canvas.SetTop(link, component.PosY);

                        // Every link shares the one OpenLink handler, and component.Link in
                        // DataContext is the only per-button value set here.
                        link.Click += OpenLink;
                        link.DataContext = component.Link;
                        // Links are not focusable, so Tab moves between the checkboxes and buttons
                        // without stopping on them.
                        link.Focusable = false;

                        offerScreen_Bing.MainCanvas.Children.Add(link);
                    }
                    // Textbox with multiline enabled
                    else if (component.Type == "Textbox")
                    {
                        // IsReadOnly is not set, so the text stays editable. The scrollbar appears
                        // only when the wrapped Content is taller than Height.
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

                        offerScreen_Bing.MainCanvas.Children.Add(textbox);
                    }
                    // Label
                    else if (component.Type == "Label")
                    {
                        // A label gets no Width or Height, so it sizes to its content. Only its
                        // position comes from the component.
                        Label label = new Label
                        {
                            FontSize = component.FontSize,
                            Content = component.Content,
                        };

                        Canvas.SetLeft(label, component.PosX);
                        Canvas.SetTop(label, component.PosY);

                        // DHP_Label and DSP_Label follow the same Possible flags as the DHP and
                        // DSP checkboxes, so a label hides along with its checkbox.
                        if (component.ID == "DHP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_Bing.MainCanvas.Children.Add(label);
                            }
                        }
                        if (component.ID == "DSP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_Bing.MainCanvas.Children.Add(label);
                            }
                        }
                        if ((component.ID != "DSP_Label") && (component.ID != "DHP_Label"))
                        {
                            offerScreen_Bing.MainCanvas.Children.Add(label);
                        }
                    }
                    // Left button
                    else if (component.Type == "ButtonNegative")
                    {
                        // Both buttons already belong to the screen, and these entries only resize
                        // and move them. With no ButtonNegative entry, the button keeps the size
                        // and place the screen gave it.
                        offerScreen_Bing.Button_Negative.Width = component.Width;
                        offerScreen_Bing.Button_Negative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_Bing.Button_Negative, component.PosX);
                        Canvas.SetTop(offerScreen_Bing.Button_Negative, component.PosY);
                    }
                    // Right button
                    else if (component.Type == "ButtonAffirmative")
                    {
                        // A second ButtonAffirmative entry overrides the first, since the same
                        // control is moved again.
                        offerScreen_Bing.Button_Affirmative.Width = component.Width;
                        offerScreen_Bing.Button_Affirmative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_Bing.Button_Affirmative, component.PosX);
                        Canvas.SetTop(offerScreen_Bing.Button_Affirmative, component.PosY);
                    }
                }
            }
            else if (this.InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBAR)
            {
                // Clear the screen
                offerScreen_DeskBar = new DeskBarOfferBundle(this);

                // Build out the screen
                offerScreen_DeskBar.Width = this.InstallConfiguration.BundleOffer.Width;
                // The same layout rules as the BING branch, applied to a DeskBarOfferBundle.
                offerScreen_DeskBar.Height = this.InstallConfiguration.BundleOffer.Height;
                // An absolute URI is required here too. A bad value throws before any component is
                // placed.
                offerScreen_DeskBar.Background = new ImageBrush(new BitmapImage(new Uri(this.InstallConfiguration.BundleOffer.Background, UriKind.Absolute)));


                // Loop through and build a control for every object that the response specifies
                foreach (OfferComponents component in this.InstallConfiguration.BundleOffer.Components)
                {

                    // Checkbox
                    if (component.Type == "Checkbox")
                    {

                        // The ID becomes the control name, so the same identifier rules apply as
                        // in the BING branch.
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

                        // DHP and DSP are added only while their Possible flags allow it. Any
                        // other checkbox is always added.
                        if (component.ID == "DHP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_DeskBar.MainCanvas.Children.Add(checkbox);
                            }
                        }
                        if (component.ID == "DSP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_DeskBar.MainCanvas.Children.Add(checkbox);
                            }
                        }

                        if ((component.ID != "DSP") && (component.ID != "DHP"))
                        {
                            offerScreen_DeskBar.MainCanvas.Children.Add(checkbox);
                        }

                    }
                    // Hyperlink
                    else if (component.Type == "Link")
                    {
                        Button link = new Button
                        {
                            Background = System.Windows.Media.Brushes.Transparent,
                            Width = component.Width,
                            Height = component.Height,
                            Cursor = System.Windows.Input.Cursors.Hand,
                            Style = introScreen.Resources["Link"] as Style
                        };

                        Canvas.SetLeft(link, component.PosX);
                        Canvas.SetTop(link, component.PosY);

                        link.Click += OpenLink;
                        link.DataContext = component.Link;
                        link.Focusable = false;

                        offerScreen_DeskBar.MainCanvas.Children.Add(link);
                    }
                    // Textbox with multiline enabled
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

                        offerScreen_DeskBar.MainCanvas.Children.Add(textbox);
                    }
                    // Label
                    else if (component.Type == "Label")
                    {
                        Label label = new Label
                        {
                            FontSize = component.FontSize,
                            Content = component.Content,
                        };

                        Canvas.SetLeft(label, component.PosX);
                        Canvas.SetTop(label, component.PosY);

                        // Labels for the homepage and search choices hide with the same flags as
                        // their checkboxes.
                        if (component.ID == "DHP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_DeskBar.MainCanvas.Children.Add(label);
                            }
                        }
                        if (component.ID == "DSP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_DeskBar.MainCanvas.Children.Add(label);
                            }
                        }

                        if ((component.ID != "DSP_Label") && (component.ID != "DHP_Label"))
                        {
                            offerScreen_DeskBar.MainCanvas.Children.Add(label);
                        }
                    }
                    // Left button
                    else if (component.Type == "ButtonNegative")
                    {
                        // The negative and affirmative buttons are only resized and moved, never
                        // added. Missing entries leave them as the screen built them.
                        offerScreen_DeskBar.Button_Negative.Width = component.Width;
                        offerScreen_DeskBar.Button_Negative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_DeskBar.Button_Negative, component.PosX);
                        Canvas.SetTop(offerScreen_DeskBar.Button_Negative, component.PosY);
                    }
                    // Right button
                    else if (component.Type == "ButtonAffirmative")
                    {
                        offerScreen_DeskBar.Button_Affirmative.Width = component.Width;
                        offerScreen_DeskBar.Button_Affirmative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_DeskBar.Button_Affirmative, component.PosX);
                        Canvas.SetTop(offerScreen_DeskBar.Button_Affirmative,component.PosY);
                    }
                }
            }
            else if (this.InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBARNX)
            {
                // Clear the screen
                offerScreen_DeskBarBing = new DeskBarBingOfferScreen(this);

                // Build out the screen
                offerScreen_DeskBarBing.Width = this.InstallConfiguration.BundleOffer.Width;
                // DESKBARNX and DESKBARBL both build a DeskBarBingOfferScreen into the same field.
                // The two branches differ only in the Id they match.
                offerScreen_DeskBarBing.Height = this.InstallConfiguration.BundleOffer.Height;
                // A relative or malformed Background throws here, before the canvas gets any
                // controls.
                offerScreen_DeskBarBing.Background = new ImageBrush(new BitmapImage(new Uri(this.InstallConfiguration.BundleOffer.Background, UriKind.Absolute)));

                // Loop through and build a control for every object that the response specifies
                foreach (OfferComponents component in this.InstallConfiguration.BundleOffer.Components)
                {

                    // Checkbox
                    if (component.Type == "Checkbox")
                    {

                        // The component ID becomes the control name, so it must be a valid
                        // identifier.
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

                        // The homepage and search checkboxes depend on the Possible flags. Every
                        // other ID is always added.
                        if (component.ID == "DHP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_DeskBarBing.MainCanvas.Children.Add(checkbox);
                            }
                        }
                        if (component.ID == "DSP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_DeskBarBing.MainCanvas.Children.Add(checkbox);
                            }
                        }
                        if ((component.ID != "DSP") && (component.ID != "DHP"))
                        {
                            offerScreen_DeskBarBing.MainCanvas.Children.Add(checkbox);
                        }

                    }
                    // Hyperlink
                    else if (component.Type == "Link")
                    {
                        Button link = new Button
                        {
                            Background = System.Windows.Media.Brushes.Transparent,
                            Width = component.Width,
                            Height = component.Height,
                            Cursor = System.Windows.Input.Cursors.Hand,
                            Style = introScreen.Resources["Link"] as Style
                        };

                        Canvas.SetLeft(link, component.PosX);
                        Canvas.SetTop(link, component.PosY);

                        link.Click += OpenLink;
                        link.DataContext = component.Link;
                        link.Focusable = false;

                        offerScreen_DeskBarBing.MainCanvas.Children.Add(link);
                    }
                    // Textbox with multiline enabled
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

                        offerScreen_DeskBarBing.MainCanvas.Children.Add(textbox);
                    }
                    // Label
                    else if (component.Type == "Label")
                    {
                        Label label = new Label
                        {
                            FontSize = component.FontSize,
                            Content = component.Content,
                        };

                        Canvas.SetLeft(label, component.PosX);
                        Canvas.SetTop(label, component.PosY);

                        // Homepage and search labels follow the same flags as their checkboxes.
                        if (component.ID == "DHP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_DeskBarBing.MainCanvas.Children.Add(label);
                            }
                        }
                        if (component.ID == "DSP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_DeskBarBing.MainCanvas.Children.Add(label);
                            }
                        }
                        if ((component.ID != "DSP_Label") && (component.ID != "DHP_Label"))
                        {
                            offerScreen_DeskBarBing.MainCanvas.Children.Add(label);
                        }
                    }
                    // Left button
                    else if (component.Type == "ButtonNegative")
                    {
                        // These entries only size and place the existing buttons, and a later
                        // entry overrides an earlier one.
                        offerScreen_DeskBarBing.Button_Negative.Width = component.Width;
                        offerScreen_DeskBarBing.Button_Negative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_DeskBarBing.Button_Negative, component.PosX);
                        Canvas.SetTop(offerScreen_DeskBarBing.Button_Negative, component.PosY);
                    }
                    // Right button
                    else if (component.Type == "ButtonAffirmative")
                    {
                        offerScreen_DeskBarBing.Button_Affirmative.Width = component.Width;
                        offerScreen_DeskBarBing.Button_Affirmative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_DeskBarBing.Button_Affirmative, component.PosX);
                        Canvas.SetTop(offerScreen_DeskBarBing.Button_Affirmative, component.PosY);
                    }

                }
            }
            else if (this.InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBARBL)
            {
                // Clear the screen
                offerScreen_DeskBarBing = new DeskBarBingOfferScreen(this);

                // Build out the screen
                offerScreen_DeskBarBing.Width = this.InstallConfiguration.BundleOffer.Width;
                // Same screen type and field as DESKBARNX, so the rest of the installer sees one
                // DeskBarBing screen for either Id.
                offerScreen_DeskBarBing.Height = this.InstallConfiguration.BundleOffer.Height;
                // The background URI must be absolute, as in every branch.
                offerScreen_DeskBarBing.Background = new ImageBrush(new BitmapImage(new Uri(this.InstallConfiguration.BundleOffer.Background, UriKind.Absolute)));

                // Loop through and build a control for every object that the response specifies
                foreach (OfferComponents component in this.InstallConfiguration.BundleOffer.Components)
                {

                    // Checkbox
                    if (component.Type == "Checkbox")
                    {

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

                        // Checkbox filtering by Possible flags matches the other branches.
                        if (component.ID == "DHP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_DeskBarBing.MainCanvas.Children.Add(checkbox);
                            }
                        }
                        if (component.ID == "DSP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_DeskBarBing.MainCanvas.Children.Add(checkbox);
                            }
                        }
                        if ((component.ID != "DSP") && (component.ID != "DHP"))
                        {
                            offerScreen_DeskBarBing.MainCanvas.Children.Add(checkbox);
                        }

                    }
                    // Hyperlink
                    else if (component.Type == "Link")
                    {
                        Button link = new Button
                        {
                            Background = System.Windows.Media.Brushes.Transparent,
                            Width = component.Width,
                            Height = component.Height,
                            Cursor = System.Windows.Input.Cursors.Hand,
                            Style = introScreen.Resources["Link"] as Style
                        };

                        Canvas.SetLeft(link, component.PosX);
                        Canvas.SetTop(link, component.PosY);

                        link.Click += OpenLink;
                        link.DataContext = component.Link;
                        link.Focusable = false;

                        offerScreen_DeskBarBing.MainCanvas.Children.Add(link);
                    }
                    // Textbox with multiline enabled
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

                        offerScreen_DeskBarBing.MainCanvas.Children.Add(textbox);
                    }
                    // Label
                    else if (component.Type == "Label")
                    {
                        Label label = new Label
                        {
                            FontSize = component.FontSize,
                            Content = component.Content,
                        };

                        Canvas.SetLeft(label, component.PosX);
                        Canvas.SetTop(label, component.PosY);

                        // Label filtering matches the checkbox filtering, so a label hides along
                        // with its choice.
                        if (component.ID == "DHP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_DeskBarBing.MainCanvas.Children.Add(label);
                            }
                        }
                        if (component.ID == "DSP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_DeskBarBing.MainCanvas.Children.Add(label);
                            }
                        }
                        if ((component.ID != "DSP_Label") && (component.ID != "DHP_Label"))
                        {
                            offerScreen_DeskBarBing.MainCanvas.Children.Add(label);
                        }
                    }
                    // Left button
                    else if (component.Type == "ButtonNegative")
                    {
                        // The buttons are repositioned, not added, and their screen defaults stay
                        // when no entry names them.
                        offerScreen_DeskBarBing.Button_Negative.Width = component.Width;
                        offerScreen_DeskBarBing.Button_Negative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_DeskBarBing.Button_Negative, component.PosX);
                        Canvas.SetTop(offerScreen_DeskBarBing.Button_Negative, component.PosY);
                    }
                    // Right button
                    else if (component.Type == "ButtonAffirmative")
                    {
                        offerScreen_DeskBarBing.Button_Affirmative.Width = component.Width;
                        offerScreen_DeskBarBing.Button_Affirmative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_DeskBarBing.Button_Affirmative, component.PosX);
                        Canvas.SetTop(offerScreen_DeskBarBing.Button_Affirmative, component.PosY);
                    }

                }
            }
            else if (this.InstallConfiguration.BundleProgram.Id == (int)BundleId.LAVASOFT)
            {
                // Clear the screen
                offerScreen_Melraria = new MelrariaOfferBundle(this);

                // Build out the screen
                offerScreen_Melraria.Width = this.InstallConfiguration.BundleOffer.Width;
                // LAVASOFT builds a MelrariaOfferBundle with the same layout rules as the other
                // branches.
                offerScreen_Melraria.Height = this.InstallConfiguration.BundleOffer.Height;
                // A background that is not an absolute URI throws here, and the screen is left
                // with no controls.
                offerScreen_Melraria.Background = new ImageBrush(new BitmapImage(new Uri(this.InstallConfiguration.BundleOffer.Background, UriKind.Absolute)));

                // Loop through and build a control for every object that the response specifies
                foreach (OfferComponents component in this.InstallConfiguration.BundleOffer.Components)
                {

                    // Checkbox
                    if (component.Type == "Checkbox")
                    {

                        // The component ID becomes the control name and must be a valid
                        // identifier.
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

                        // DHP and DSP appear only while their Possible flags allow it. Other IDs
                        // are always added.
                        if (component.ID == "DHP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_Melraria.MainCanvas.Children.Add(checkbox);
                            }
                        }
                        if (component.ID == "DSP")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_Melraria.MainCanvas.Children.Add(checkbox);
                            }
                        }

                        if ((component.ID != "DSP") && (component.ID != "DHP"))
                        {
                            offerScreen_Melraria.MainCanvas.Children.Add(checkbox);
                        }
                    }
                    // Hyperlink
                    else if (component.Type == "Link")
                    {
                        Button link = new Button
                        {
                            Background = System.Windows.Media.Brushes.Transparent,
                            Width = component.Width,
                            Height = component.Height,
                            Cursor = System.Windows.Input.Cursors.Hand,
                            Style = introScreen.Resources["Link"] as Style
                        };

                        Canvas.SetLeft(link, component.PosX);
                        Canvas.SetTop(link, component.PosY);

                        link.Click += OpenLink;
                        link.DataContext = component.Link;
                        link.Focusable = false;

                        offerScreen_Melraria.MainCanvas.Children.Add(link);
                    }
                    // Textbox with multiline enabled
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

                        offerScreen_Melraria.MainCanvas.Children.Add(textbox);
                    }
                    // Label
                    else if (component.Type == "Label")
                    {
                        Label label = new Label
                        {
                            FontSize = component.FontSize,
                            Content = component.Content,
                        };

                        Canvas.SetLeft(label, component.PosX);
                        Canvas.SetTop(label, component.PosY);

                        // Labels for the homepage and search choices hide together with their
                        // checkboxes.
                        if (component.ID == "DHP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultHomepage)
                            {
                                offerScreen_Melraria.MainCanvas.Children.Add(label);
                            }
                        }
                        if (component.ID == "DSP_Label")
                        {
                            if (this.InstallConfiguration.BundleProgram.PossibleDefaultSearch)
                            {
                                offerScreen_Melraria.MainCanvas.Children.Add(label);
                            }
                        }

                        if ((component.ID != "DSP_Label") && (component.ID != "DHP_Label"))
                        {
                            offerScreen_Melraria.MainCanvas.Children.Add(label);
                        }
                    }
                    // Left button
                    else if (component.Type == "ButtonNegative")
                    {
                        // Only the size and position of the existing buttons change, and a later
                        // entry of the same Type wins.
                        offerScreen_Melraria.Button_Negative.Width = component.Width;
                        offerScreen_Melraria.Button_Negative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_Melraria.Button_Negative, component.PosX);
                        Canvas.SetTop(offerScreen_Melraria.Button_Negative, component.PosY);
                    }
                    // Right button
                    else if (component.Type == "ButtonAffirmative")
                    {
                        offerScreen_Melraria.Button_Affirmative.Width = component.Width;
                        offerScreen_Melraria.Button_Affirmative.Height = component.Height;

                        Canvas.SetLeft(offerScreen_Melraria.Button_Affirmative, component.PosX);
                        Canvas.SetTop(offerScreen_Melraria.Button_Affirmative, component.PosY);
                    }

                }
            }
        }
    }
}
