using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Media.Imaging;

namespace DynamicWebDisclosure
{
    public partial class Installer
    {
        public MainWindow MainProgramWindow;
        public InstallConfiguration InstallConfiguration = new InstallConfiguration();

        public InstallationScreen installationScreen;
        public DataReporter dataReporter;

        public DateTime StartTime;
        public LoadingScreen loadingScreen;

        public BingOfferBundle offerScreen_Bing;
        public MainProductOffer introScreen;
        public DeskBarOfferBundle offerScreen_DeskBar;
        public DeskBarBingOfferScreen offerScreen_DeskBarBing;

        public MelrariaOfferBundle offerScreen_Melraria;

        private readonly BackgroundWorker backgroundWorker_DownloadMainProgram = new BackgroundWorker();
        private readonly BackgroundWorker backgroundWorker_DownloadBundleProgram = new BackgroundWorker();
        private readonly BackgroundWorker backgroundWorker_InstallMainProgram = new BackgroundWorker();
        private readonly BackgroundWorker backgroundWorker_InstallBundleProgram = new BackgroundWorker();
        private readonly BackgroundWorker backgroundWorker_GetCookies = new BackgroundWorker();

        // Represents the folder where applications pre-download to
        public string AppDataFolder { get; set; }

        // Browser values
        public string DefaultBrowser { get; set; }
        public string DefaultBrowserVersion { get; set; }

        // OS values
        public string OsVersion { get; set; }

        // Anti Virus / Spyware values
        public string AntivirusName { get; set; }
        public string AntiSpywareName { get; set; }

        // This is set to the InstallerEvents object
        public int InstallerEvent { get; set; }

        // Value stating whether the user has admin right or not
        public bool AdminUser { get; set; }

        // Return codes from InnoSetups upon completion
        public string ProductReturnCode { get; set; }
        public string BundleReturnCode { get; set; }

        public bool ShowBundleScreen { get; set; }

        /****************************************************
         * METHOD TO INITIALIZE INSTALLER CLASS
         * ************************************************** */
        public Installer(MainWindow window)
        {
            this.MainProgramWindow = window;

            // Get default browser of the user's machine
            this.DefaultBrowser = GetDefaultBrowser();
            this.DefaultBrowserVersion = this.GetDefaultBrowserVersion(this.DefaultBrowser);

            // Determine whether user has admin rights
            this.AdminUser = this.IsUserAdministrator();

            // Get user OS version
            this.OsVersion = GetOSFriendlyName();

            // Get Anti Virus / Spyware name
            AntivirusName = GetAntivirusName(this.OsVersion);
            AntiSpywareName = GetAntiSpywareName(this.OsVersion);

            ShowBundleScreen = false;

            dataReporter = new DataReporter( this );

            StartTime = DateTime.Now;

            // Show the loading screen while system is making connections
            this.ShowLoadingScreen();

            // Configure the cookie background worker
            this.RegisterCookieEvents();

            // Set the AppData folder from system
            this.InitializeAppDataFolder();

            // Start getting the cookies configured by the web installer
            this.GetCookies();
        }

        // Once the TelvoFen cookie has been received, with all the necessary arguments(sessionId, authId, browserId)
        // we'll begin to configure the installer setup
        private void SetupInstaller()
        {
            // Hide the loading animation window
            this.loadingScreen.Hide();

            // Initialize the install configuration from webservice call
            this.GetInstallConfiguration();

            // Determine if a bundle has been setup to be offered
            this.BundleCheck();

            // Determine install path based on InstallType
            this.DetermineInstallPath();
        }

        // This method loads the partner's loading screen resource
        private void ShowLoadingScreen()
        {
            this.loadingScreen = new LoadingScreen();
            loadingScreen.Show();
        }

        public void KillBackgroundWorkers()
        {
            this.backgroundWorker_DownloadBundleProgram.Dispose();
            this.backgroundWorker_DownloadMainProgram.Dispose();
            this.backgroundWorker_InstallBundleProgram.Dispose();
            this.backgroundWorker_InstallMainProgram.Dispose();
        }

        // Setup background worker to go recieve the TelvoFen cookie from the browser
        private void RegisterCookieEvents()
        {
            this.backgroundWorker_GetCookies.WorkerReportsProgress = true;
            this.backgroundWorker_GetCookies.DoWork += new DoWorkEventHandler(getCookies_DoWork);
            this.backgroundWorker_GetCookies.ProgressChanged += new ProgressChangedEventHandler(getCookies_ReportProgress);
            this.backgroundWorker_GetCookies.RunWorkerCompleted += new RunWorkerCompletedEventHandler(getCookies_Completed);
        }

        // This method starts up the background worker to search for the TelvoFen
        // cookie in the user's browser, so the install configuation can be determined
        private void GetCookies()
        {
            this.backgroundWorker_GetCookies.RunWorkerAsync();
        }

        // Logic to handle the retrieval of the TelvoFen cookie
        private void getCookies_DoWork(object sender, DoWorkEventArgs e)
        {
            // Create instance of the CookieReader that uses native Windows DLL to get cookies
            CookieReader reader = new CookieReader();

            // Try on 'x' intervals to retrieve the InstallerCookie
            for (int i = 1; i < 5; i++)
            {
                // Call the webservice function and retrieve InstallerCookie if it's created
                string cookie = reader.GetCookie();
                
                // If a cookie with the right name has been retrieved
                if (!String.IsNullOrEmpty(cookie))
                {
                    string[] temp_cookieArray = cookie.Split('&');

                    foreach (string c in temp_cookieArray)
                    {
                        string[] cookieValues = c.Split('=');

                        if (cookieValues[0] == "sessionid")
                        {
                            InstallConfiguration.User.SessionId = cookieValues[1];
                        }
                        else if (cookieValues[0] == "authid")
                        {
                            InstallConfiguration.User.AuthId = cookieValues[1];
                        }
                        else if (cookieValues[0] == "browserid")
                        {
                            InstallConfiguration.Config.BrowserToLaunch = (Browser)Convert.ToInt32(cookieValues[1]);
                        }
                    }

                    break;
                }
                else
                {
                    // Report anticipated time to get the cookie
                    int progress = i * 20;
                    backgroundWorker_GetCookies.ReportProgress(progress);

                    // Wait 5 seconds and try cookie retrieval again
                    System.Threading.Thread.Sleep(5000);
                }
            }
        }

        // Report progress on TelvoFen cookie retrieval
        private void getCookies_ReportProgress(object sender, ProgressChangedEventArgs e)
        {
            this.loadingScreen.Loading_ProgressBar.Value = e.ProgressPercentage;
        }

        // Upon completion of TelvoFen cookie retrieval, make installer configuration webservice call
        // to determine the rest of the application behavior
        private void getCookies_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            this.SetupInstaller();

            GC.Collect();
        }

        private void GetInstallerCookie()
        {
            // Create instance of the CookieReader that uses native Windows DLL to get cookies
            CookieReader reader = new CookieReader();

            // Try on 'x' intervals to retrieve the InstallerCookie
            for (int i = 1; i < 5; i++)
            {
                // Call the webservice function and retrieve InstallerCookie if it's created
                string cookie = reader.GetCookie();

                // If a cookie with the right name has been retrieved
                if (!String.IsNullOrEmpty(cookie))
                {
                    string[] temp_cookieArray = cookie.Split('&');

                    foreach (string c in temp_cookieArray)
                    {
                        string[] cookieValues = c.Split('=');

                        if (cookieValues[0] == "sessionid")
                        {
                            InstallConfiguration.User.SessionId = cookieValues[1];
                        }
                        else if (cookieValues[0] == "authid")
                        {
                            InstallConfiguration.User.AuthId = cookieValues[1];
                        }
                        else if (cookieValues[0] == "browserid")
                        {
                            InstallConfiguration.Config.BrowserToLaunch = (Browser)Convert.ToInt32(cookieValues[1]);
                        }
                    }

                    // Stop attempts to retrieve cookie. We have one
                    break;

                }
            }
        }

        // This method connects to the webservice and returns InstallerConfiguration
        // object in JSON response. JSON is deserialized into native C# types
        private void GetInstallConfiguration()
        {
            // Variable for webservice response to be stored
            string response = null;

            // Webservice call and return the results, while attempting up to 3 times
            int attempts = 0;
            while (response==null)
            {
                if (attempts < 3)
                {
                attempts++;

                try
                {

                    // Build the Arguments string to send in http post
                    string Arguments = "AuthId=" + this.InstallConfiguration.User.AuthId +
                                        "&SessionId=" + this.InstallConfiguration.User.SessionId +
                                        "&Product=" + this.InstallConfiguration.MainProgram.Id +
                                        "&Type=" + this.InstallConfiguration.Config.InstallerTypeString;

                    // Create the web client to call the webservice
                    using (WebClient webClient = new WebClient())
                    {
                        webClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

                        // Call the webservice
                        response = webClient.UploadString(ProductConfiguration.config_authenticateWebDisclosureUrl, Arguments);
                    }

                    // Populate the instance of the InstallConfiguration object with the response from web call
                    if(response!=null)
                    Newtonsoft.Json.JsonConvert.PopulateObject(response, this.InstallConfiguration);
                }
                catch (WebException)
                {
                    System.Threading.Thread.Sleep(5000);
                }
              } // end of retry loop
                else
                {
                    //Detach Exit Confirmation event
                    MainProgramWindow.Closing -= MainProgramWindow.Window_Closing;

                    MessageBox.Show("We're having issues setting up your download.  Please try again later.", "Something went wrong!", MessageBoxButton.OK);
                    Application.Current.Shutdown();
                    Environment.Exit(Environment.ExitCode);
                }

            } // end of while loop
        }

        // This method determines if they will be a bundled application
        // integrated into the installation
        private void BundleCheck()
        {
            // Get detection methods of possible bundles

            if (InstallConfiguration.BundleProgram.Id == (int)BundleId.BING)
            {
                new OfferDetector_Bing(this);
                new TailProtector(this);
            }
            else if (InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBAR)
            {
                new OfferDetector_DeskBar(this);
            }
            else if (InstallConfiguration.BundleProgram.Id == (int)BundleId.LAVASOFT)
            {
                new OfferDetector_Melraria(this);
                new TailProtector(this);
            }
            else if (InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBARNX)
            {
                new OfferDetector_Bing(this);
                new OfferDetector_DeskBar(this);
                new TailProtector(this);
            }
            else if (InstallConfiguration.BundleProgram.Id == (int)BundleId.DESKBARBL)
            {
                new OfferDetector_Bing(this);
                new OfferDetector_DeskBar(this);
                new TailProtector(this);
            }
            else
            {
                InstallConfiguration.BundleProgram.BundlePossible = false;
            }
        }

        // This method decides whether the offer screens are skipped (web disclosure already accepted)
        // or the regular intro path is shown
        private void DetermineInstallPath()
        {
            dataReporter.SendData(InstallerEvents.INSTALLER_LOAD);

            if (InstallConfiguration.Config.WebDisclosureValid)
            {
                this.BuildBundleArguments();
                this.StartInstall();
            }
            else
            {
                this.SetupRegularPath();
            }
        }

        // This method builds the installation progress screen and shows it
        private void SetupInstallScreen()
        {
            this.installationScreen = new InstallationScreen(this);

            installationScreen.MainProgram_Logo.Source = new BitmapImage(new Uri(InstallConfiguration.MainProgram.LogoURL, UriKind.Absolute));
            installationScreen.BundleProgram_Logo.Source = new BitmapImage(new Uri(InstallConfiguration.BundleProgram.LogoURL, UriKind.Absolute));

            // Remove the bundle row when no bundle will be installed
            if (!InstallConfiguration.BundleProgram.InstallBundle)
            {
                installationScreen.BundleProgram_Row.Children.Clear();
            }

            MainProgramWindow.Title = "Installing your software.  Please wait.";
            MainProgramWindow.ContentArea.Content = installationScreen;
            MainProgramWindow.Show();
        }

        // This method wires up the download and install background workers and starts the downloads
        private void InstallApplications()
        {
            backgroundWorker_DownloadMainProgram.WorkerReportsProgress = true;
            backgroundWorker_DownloadMainProgram.DoWork += new DoWorkEventHandler(mainProgramDownloader_DoWork);
            backgroundWorker_DownloadMainProgram.ProgressChanged += new ProgressChangedEventHandler(mainProgramDownloader_ReportProgress);
            backgroundWorker_DownloadMainProgram.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mainProgramDownloader_Completed);

            backgroundWorker_InstallMainProgram.DoWork += new DoWorkEventHandler(mainProgramInstaller_DoWork);
            backgroundWorker_InstallMainProgram.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mainProgramInstaller_Completed);

            if (InstallConfiguration.BundleProgram.InstallBundle)
            {
                backgroundWorker_DownloadBundleProgram.WorkerReportsProgress = true;
                backgroundWorker_DownloadBundleProgram.DoWork += new DoWorkEventHandler(bundleDownloader_DoWork);
                backgroundWorker_DownloadBundleProgram.ProgressChanged += new ProgressChangedEventHandler(bundleDownloader_ReportProgress);
                backgroundWorker_DownloadBundleProgram.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bundleDownloader_Completed);

                backgroundWorker_InstallBundleProgram.DoWork += new DoWorkEventHandler(bundleInstaller_DoWork);
                backgroundWorker_InstallBundleProgram.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bundleInstaller_Completed);

                if (!backgroundWorker_DownloadBundleProgram.IsBusy)
                {
                    backgroundWorker_DownloadBundleProgram.RunWorkerAsync();
                }
            }

            if (!backgroundWorker_DownloadMainProgram.IsBusy)
            {
                backgroundWorker_DownloadMainProgram.RunWorkerAsync();
            }
        }

        // Download the bundled application
        private void bundleDownloader_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!InstallConfiguration.BundleProgram.Downloading)
            {
                InstallConfiguration.BundleProgram.Downloading = true;

                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.BundleProgram_Status.Content = ProductConfiguration.messages_bundleProgram_downloading;
                }));

                InstallConfiguration.BundleProgram.Downloaded = download_Application(InstallConfiguration.BundleProgram);
            }
        }

        // Report download progress of the bundled application
        private void bundleDownloader_ReportProgress(object sender, ProgressChangedEventArgs e)
        {
            installationScreen.Dispatcher.BeginInvoke(new Action(() =>
            {
                installationScreen.BundleProgram_ProgressBar.Value = e.ProgressPercentage;
            }));
        }

        // Start the bundle install once its download is finished
        private void bundleDownloader_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            InstallConfiguration.BundleProgram.Downloading = false;

            if (InstallConfiguration.BundleProgram.Downloaded)
            {
                backgroundWorker_InstallBundleProgram.RunWorkerAsync();
            }
            else
            {
                this.BundleInstallationFailed();
                this.CheckForCompleteInstallation();
            }

            GC.Collect();
        }

        // Run the bundled application installer
        private void bundleInstaller_DoWork(object sender, DoWorkEventArgs e)
        {
            InstallConfiguration.BundleProgram.Installing = true;
            this.SetBundleInstallationStatus(InstallationStatus.INSTALLING);

            installationScreen.Dispatcher.BeginInvoke(new Action(() =>
            {
                installationScreen.BundleProgram_Status.Content = ProductConfiguration.messages_bundleProgram_installing;
            }));

            int? returnCode = install_Application(InstallConfiguration.BundleProgram);

            InstallConfiguration.BundleProgram.ReturnCode = returnCode.ToString();
            InstallConfiguration.BundleProgram.Installing = false;

            if (returnCode == 0)
            {
                this.BundleInstallationSuccess();
            }
            else
            {
                this.BundleInstallationFailed();
            }
        }

        private void bundleInstaller_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            this.CheckForCompleteInstallation();

            GC.Collect();
        }

        // Download the main application
        private void mainProgramDownloader_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!InstallConfiguration.MainProgram.Installed && !InstallConfiguration.MainProgram.Installing)
            {
                InstallConfiguration.MainProgram.Downloading = true;

                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.MainProgram_Status.Content = ProductConfiguration.messages_mainProgram_downloading + InstallConfiguration.MainProgram.ProgramName;
                }));

                InstallConfiguration.MainProgram.Downloaded = download_Application(InstallConfiguration.MainProgram);
            }
        }

        // Report download progress of the main application
        private void mainProgramDownloader_ReportProgress(object sender, ProgressChangedEventArgs e)
        {
            installationScreen.Dispatcher.BeginInvoke(new Action(() =>
            {
                installationScreen.MainProgram_ProgressBar.Value = e.ProgressPercentage;
            }));
        }

        // Start the main application install once its download is finished
        private void mainProgramDownloader_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            InstallConfiguration.MainProgram.Downloading = false;

            if (InstallConfiguration.MainProgram.Downloaded)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.MainProgram_Status.Content = ProductConfiguration.messages_mainProgram_downloadComplete;
                }));

                backgroundWorker_InstallMainProgram.RunWorkerAsync();
            }
            else
            {
                this.MainProgramInstallationFailed();
            }

            GC.Collect();
        }

        // Run the main application installer
        private void mainProgramInstaller_DoWork(object sender, DoWorkEventArgs e)
        {
            InstallConfiguration.MainProgram.Installing = true;
            this.SetMainProgramInstallationStatus(InstallationStatus.INSTALLING);

            installationScreen.Dispatcher.BeginInvoke(new Action(() =>
            {
                installationScreen.MainProgram_Status.Content = ProductConfiguration.messages_mainProgram_installing + InstallConfiguration.MainProgram.ProgramName;
            }));

            int? returnCode = install_Application(InstallConfiguration.MainProgram);

            InstallConfiguration.MainProgram.ReturnCode = returnCode.ToString();
            InstallConfiguration.MainProgram.Installing = false;

            if (returnCode == 0)
            {
                this.MainProgramInstallationSuccess();
            }
            else
            {
                this.MainProgramInstallationFailed();
            }
        }

        // Launch the thank you page once the main application is installed
        private void mainProgramInstaller_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            if (InstallConfiguration.MainProgram.Installed)
            {
                string thankYouUrl = ReplaceReservedTerms(InstallConfiguration.Config.ThankYouURL);
                LaunchURL(thankYouUrl);
            }

            this.CheckForCompleteInstallation();

            GC.Collect();
        }

        // Show the finish button once the main application is installed, and the bundle, when it
        // should be installed, is installed or has stopped downloading and installing
        private void CheckForCompleteInstallation()
        {
            if (InstallConfiguration.BundleProgram.InstallBundle)
            {
                if (InstallConfiguration.MainProgram.Installed && (InstallConfiguration.BundleProgram.Installed
                    || !backgroundWorker_DownloadBundleProgram.IsBusy && !backgroundWorker_InstallBundleProgram.IsBusy))
                {
                    installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        installationScreen.Button_Finish.Visibility = Visibility.Visible;
                    }));
                }
            }
            else if (InstallConfiguration.MainProgram.Installed)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.Button_Finish.Visibility = Visibility.Visible;
                }));
            }
        }

        // Set the status icon of the bundled application
        private void SetBundleInstallationStatus(InstallationStatus status)
        {
            if (status == InstallationStatus.SUCCESS)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.BundleProgram_StatusImage.Source = new BitmapImage(new Uri("/Resources/icon_green.png", UriKind.Relative));
                }));
            }
            else if (status == InstallationStatus.INSTALLING)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.BundleProgram_StatusImage.Source = new BitmapImage(new Uri("/Resources/hourglass.png", UriKind.Relative));
                }));
            }
            else if (status == InstallationStatus.FAILURE)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.BundleProgram_StatusImage.Source = new BitmapImage(new Uri("/Resources/icon_red.png", UriKind.Relative));
                }));
            }
            else if (status == InstallationStatus.ERROR)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.BundleProgram_StatusImage.Source = new BitmapImage(new Uri("/Resources/icon_yellow.png", UriKind.Relative));
                }));
            }
        }

        // Set the status icon of the main application
        private void SetMainProgramInstallationStatus(InstallationStatus status)
        {
            if (status == InstallationStatus.SUCCESS)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.MainProgram_StatusImage.Source = new BitmapImage(new Uri("/Resources/icon_green.png", UriKind.Relative));
                }));
            }
            else if (status == InstallationStatus.INSTALLING)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.MainProgram_StatusImage.Source = new BitmapImage(new Uri("/Resources/hourglass.png", UriKind.Relative));
                }));
            }
            else if (status == InstallationStatus.FAILURE)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.MainProgram_StatusImage.Source = new BitmapImage(new Uri("/Resources/icon_red.png", UriKind.Relative));
                }));
            }
            else if (status == InstallationStatus.ERROR)
            {
                installationScreen.Dispatcher.BeginInvoke(new Action(() =>
                {
                    installationScreen.MainProgram_StatusImage.Source = new BitmapImage(new Uri("/Resources/icon_yellow.png", UriKind.Relative));
                }));
            }
        }

        private void MainProgramInstallationSuccess()
        {
            InstallConfiguration.MainProgram.Installed = true;
            this.SetMainProgramInstallationStatus(InstallationStatus.SUCCESS);

            installationScreen.Dispatcher.BeginInvoke(new Action(() =>
            {
                installationScreen.MainProgram_Status.Content = ProductConfiguration.messages_mainProgram_installComplete;
            }));

            dataReporter.SendData(InstallerEvents.INSTALL_FINISHED);
        }

        private void BundleInstallationSuccess()
        {
            InstallConfiguration.BundleProgram.Installed = true;
            this.SetBundleInstallationStatus(InstallationStatus.SUCCESS);

            dataReporter.SendData(InstallerEvents.BUNDLE_INSTALLED);

            installationScreen.Dispatcher.BeginInvoke(new Action(() =>
            {
                installationScreen.BundleProgram_Status.Content = ProductConfiguration.messages_bundleProgram_installComplete;
            }));

            // Launch the bundle's thank you page if configured
            if (InstallConfiguration.BundleProgram.LaunchThankYouPage)
            {
                string thankYouUrl = ReplaceReservedTerms(InstallConfiguration.BundleProgram.ThankYouURL);
                LaunchURL(thankYouUrl);
            }
        }

        private void MainProgramInstallationFailed()
        {
            installationScreen.Dispatcher.BeginInvoke(new Action(() =>
            {
                installationScreen.MainProgram_Status.Content = ProductConfiguration.messages_mainProgram_installFailed;
                installationScreen.MainProgram_Retry.Visibility = Visibility.Visible;
            }));

            InstallConfiguration.MainProgram.Installing = false;
            InstallConfiguration.MainProgram.Installed = false;
            this.SetMainProgramInstallationStatus(InstallationStatus.FAILURE);

            dataReporter.SendData(InstallerEvents.MAIN_PROGRAM_INSTALL_FAILED);
        }

        private void BundleInstallationFailed()
        {
            InstallConfiguration.BundleProgram.Installing = false;
            InstallConfiguration.BundleProgram.Installed = false;
            this.SetBundleInstallationStatus(InstallationStatus.FAILURE);

            installationScreen.Dispatcher.BeginInvoke(new Action(() =>
            {
                installationScreen.BundleProgram_Status.Content = ProductConfiguration.messages_bundleProgram_installFailed;
                installationScreen.BundleProgram_Retry.Visibility = Visibility.Visible;
            }));

            dataReporter.SendData(InstallerEvents.BUNDLE_INSTALL_FAILED);
        }

        // Download and install the main application again, once its retry is clicked
        public void RetryMainProgramInstallation()
        {
            if (!backgroundWorker_DownloadMainProgram.IsBusy)
            {
                backgroundWorker_DownloadMainProgram.RunWorkerAsync();
            }
        }

        // Download and install the bundled application again, once its retry is clicked
        public void RetryBundleInstallation()
        {
            if (!backgroundWorker_DownloadBundleProgram.IsBusy)
            {
                backgroundWorker_DownloadBundleProgram.RunWorkerAsync();
            }
        }

        // Download the main application into the AppData folder
        private bool download_Application(MainProgram program)
        {
            string saveLocation = AppDataFolder + "\\" + program.FileName;
            program.DownloadFileLocation = saveLocation;

            return get_download(program.DownloadURL, program.FileName, saveLocation, program.Type);
        }

        // Download the bundled application into the AppData folder
        private bool download_Application(BundleProgram program)
        {
            string saveLocation = AppDataFolder + "\\" + program.FileName;
            program.DownloadFileLocation = saveLocation;

            return get_download(program.DownloadURL, program.FileName, saveLocation, program.Type);
        }

        // Download a file while reporting the progress to the matching background worker
        private bool get_download(string downloadUrl, string sFileName, string sFileSavePath, DownloadApplicationType type)
        {
            try
            {
                Uri uri = new Uri(downloadUrl);

                // Request the file first to learn its size
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                long fileSize = response.ContentLength;
                response.Close();

                long bytesDownloaded = 0;

                using (WebClient client = new WebClient())
                using (Stream remoteStream = client.OpenRead(uri))
                using (FileStream fileStream = new FileStream(sFileSavePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    int bytesRead = 0;
                    byte[] buffer = new byte[1024];

                    while ((bytesRead = remoteStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fileStream.Write(buffer, 0, bytesRead);
                        bytesDownloaded += bytesRead;

                        int percentage = (int)((double)bytesDownloaded / fileSize * 100d);

                        if (type == DownloadApplicationType.MAIN_PROGRAM)
                        {
                            backgroundWorker_DownloadMainProgram.ReportProgress(percentage);
                        }
                        else
                        {
                            backgroundWorker_DownloadBundleProgram.ReportProgress(percentage);
                        }
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static int? install_Application(BundleProgram program)
        {
            return install_Application(program.DownloadFileLocation, program.Arguments);
        }

        private static int? install_Application(MainProgram program)
        {
            return install_Application(program.DownloadFileLocation, program.Arguments);
        }

        // Run the downloaded installer and return its exit code, or null when it could not run
        private static int? install_Application(string downloadFileLocation, string arguments)
        {
            try
            {
                Process installer = new Process();
                installer.StartInfo.FileName = downloadFileLocation;
                installer.StartInfo.Arguments = arguments;
                installer.Start();
                installer.WaitForExit();

                return installer.ExitCode;
            }
            catch
            {
                return null;
            }
        }

        // This method shows the intro screen, and prepares the bundle offer screen when a bundle is possible
        private void SetupRegularPath()
        {
            InstallConfiguration.Config.InstallerType = (int)InstallerIds.GRAPHICAL;

            this.BuildMainProgramScreen();

            if (InstallConfiguration.BundleProgram.BundlePossible)
            {
                ShowBundleScreen = true;
                this.BuildBundleScreen();
            }

            MainProgramWindow.Title = InstallConfiguration.MainProgram.ProgramName + " Installation";
            MainProgramWindow.ContentArea.Content = introScreen;
            MainProgramWindow.Show();
        }
    }
}
