using System;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;
using System.Management;

namespace DynamicWebDisclosure
{
    public partial class Installer
    {
        // Webdisclosure valid
        // Intro Screen Accept
        private void BuildBundleArguments()
        {
            // Build out Arguments for bundle depending on Id (which application to install)
            if(InstallConfiguration.BundleProgram.Id == (int)BundleId.BING)
            {
                BuildBingOfferArguments();
            }
            else if(InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBAR)
            {
                BuildDeskBarOfferArguments();
            }
            else if (InstallConfiguration.BundleProgram.Id == (int)BundleId.LAVASOFT)
            {
                BuildMelrariaOfferArguments();
            }
            else if (InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBARNX)
            {
                BuildDeskBarOfferArguments();
            }
            else if (InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBARBL)
            {
                BuildDeskBarOfferArguments();
            }
            else
            {
                SetupRegularPath();
            }
        }

        // This method is used to build the Arguments for the DeskBar bundle
        private void BuildDeskBarOfferArguments()
        {
            // If bundle is possible and user accepted the bundle offer
            if (InstallConfiguration.BundleProgram.BundlePossible && InstallConfiguration.BundleProgram.UserAcceptedBundle)
            {
                // Set install bundle flag
                InstallConfiguration.BundleProgram.InstallBundle = true;

                String  _dsp = "false",
                _dhp = "false";

                // Change flags for passing install Arguments based on
                // user acceptance of DSP and DHP offers
                if(InstallConfiguration.BundleProgram.PossibleDefaultSearch && InstallConfiguration.BundleProgram.UserAcceptedDefaultSearch)
                {
                    // Determine set values of DSP and DHP to be sent to backgroundworker installer
                    _dsp = "true";
                }

                if (InstallConfiguration.BundleProgram.PossibleDefaultHomepage && InstallConfiguration.BundleProgram.UserAcceptedHomepage)
                {
                    _dhp = "true";
                }

                if (InstallConfiguration.BundleProgram.Campaign == null)
                {
                    InstallConfiguration.BundleProgram.Campaign = "defaultError";
                }
                
                InstallConfiguration.BundleProgram.Arguments = "SOURCE="+InstallConfiguration.BundleProgram.Campaign+" DSP="+_dsp+" DHP="+_dhp+" COUNTRY="+InstallConfiguration.User.CountryCode;
            }
            else
            {
                // Build the Arguments string
                InstallConfiguration.BundleProgram.InstallBundle = false;
                InstallConfiguration.BundleProgram.Arguments = null;
            }
        }

        // This method is used to build the Arguments for the Bing bundle
        private void BuildBingOfferArguments()
        {
            if (InstallConfiguration.BundleProgram.BundlePossible && InstallConfiguration.BundleProgram.UserAcceptedBundle)
            {
                // Build the Arguments string
                String _commandLineArguments = "/c:\"" + InstallConfiguration.BundleProgram.FileName + " silent=true dhp=" + InstallConfiguration.BundleProgram.UserAcceptedHomepage.ToString().ToLower() + " dsp=" + InstallConfiguration.BundleProgram.UserAcceptedDefaultSearch.ToString().ToLower() + "\"";

                // Set install bundle flag
                InstallConfiguration.BundleProgram.InstallBundle = true;

                // Call the method to build out the Arguments
                InstallConfiguration.BundleProgram.Arguments = _commandLineArguments;
            }
            else
            {
                // Build the Arguments string
                InstallConfiguration.BundleProgram.InstallBundle = false;
                InstallConfiguration.BundleProgram.Arguments = null;
            }
        }

        // This method is used to build the Arguments for the Melraria bundle
        private void BuildMelrariaOfferArguments()
        {
            // If bundle is possible and user accepted the bundle offer
            if (InstallConfiguration.BundleProgram.BundlePossible && InstallConfiguration.BundleProgram.UserAcceptedBundle)
            {
                // Build the Arguments string
                string _commandLineArguments = "--silent --partner=" +
                    InstallConfiguration.BundleProgram.PartnerId + " --campaign=" +
                    InstallConfiguration.BundleProgram.Campaign + " --search=" +
                    Convert.ToInt32(InstallConfiguration.BundleProgram.UserAcceptedDefaultSearch) + " --homepage=" +
                    Convert.ToInt32(InstallConfiguration.BundleProgram.UserAcceptedHomepage);

                // Check if we're using an installer that's a dynamicly built stub or a WD current installer
                if (InstallConfiguration.Config.TrafficSource == (int)TrafficSource.ADWORDS)
                {
                    // Append Arguments that tell Melraria what search/homepage choices make
                    _commandLineArguments += " --use-short-cmd";

                    if (InstallConfiguration.BundleProgram.UserAcceptedIEHomepage)
                        _commandLineArguments += " --hpie";

                    if (InstallConfiguration.BundleProgram.UserAcceptedFirefoxHomepage)
                        _commandLineArguments += " --hpff";

                    if(InstallConfiguration.BundleProgram.UserAcceptedChromeHomepage)
                        _commandLineArguments += " --hpgc";

                    if (InstallConfiguration.BundleProgram.UserAcceptedIEDefaultSearch)
                        _commandLineArguments += " --seie";

                    if (InstallConfiguration.BundleProgram.UserAcceptedFirefoxDefaultSearch)
                        _commandLineArguments += " --seff";

                    if (InstallConfiguration.BundleProgram.UserAcceptedChromeDefaultSearch)
                        _commandLineArguments += " --segc";
                }

                // Set install bundle flag
                InstallConfiguration.BundleProgram.InstallBundle = true;

                // Call the method to build out the Arguments
                InstallConfiguration.BundleProgram.Arguments = _commandLineArguments;
            }
            else
            {
                InstallConfiguration.BundleProgram.Arguments = null;
                InstallConfiguration.BundleProgram.InstallBundle = false;
            }
        }

        // This method sets up the current applications install
        private void StartInstall()
        {
            this.SetupInstallScreen();
            this.InstallApplications();

            this.dataReporter.SendData(InstallerEvents.INSTALL_STARTED);
        }
    }
}
