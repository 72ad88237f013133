using System;
using System.Net;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// Reports each installer event, with the state of the install, to the stats service.
    /// </summary>
    public class DataReporter
    {
        private Installer installer;

        public DataReporter(Installer installer)
        {
            this.installer = installer;
        }

        // Post the event and wait for the answer; a report never stops an install
        public void SendData(InstallerEvents installerEvent)
        {
            // This is recorded on the installer before the post, so the last event is kept even
            // when the post fails.
            this.installer.InstallerEvent = (int)installerEvent;

            InstallConfiguration configuration = this.installer.InstallConfiguration;

            // Build the Arguments string to send in http post
            string Arguments = "Event=" + Escape(installerEvent) +
                                "&Version=" + Escape(ProductConfiguration.config_installerVersion) +
                                "&Product=" + Escape(configuration.MainProgram.Id) +
                                "&Bundle=" + Escape(configuration.BundleProgram.Id) +
                                "&SessionId=" + Escape(configuration.User.SessionId) +
                                "&AuthId=" + Escape(configuration.User.AuthId) +
                                "&InstallerSessionId=" + Escape(configuration.Config.InstallerSessionId) +
                                "&Browser=" + Escape(this.installer.DefaultBrowser) +
                                "&BrowserVersion=" + Escape(this.installer.DefaultBrowserVersion) +
                                "&Os=" + Escape(this.installer.OsVersion) +
                                "&Antivirus=" + Escape(this.installer.AntivirusName) +
                                "&AntiSpyware=" + Escape(this.installer.AntiSpywareName) +
                                "&Admin=" + Escape(this.installer.AdminUser) +
                                "&ProductReturnCode=" + Escape(configuration.MainProgram.ReturnCode) +
                                "&BundleReturnCode=" + Escape(configuration.BundleProgram.ReturnCode) +
                                "&Seconds=" + Escape((int)(DateTime.Now - this.installer.StartTime).TotalSeconds);

            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    webClient.Headers[HttpRequestHeader.UserAgent] = ProductConfiguration.config_installerUserAgent;

                    // This blocks until the server answers. Only a WebException is swallowed; any
                    // other exception reaches the caller.
                    webClient.UploadString(ProductConfiguration.config_statsUrl, Arguments);
                }
            }
            catch (WebException)
            {
            }
        }

        // Sent right before the installer exits, so SendData waits for the answer
        public void SendCancellationEvent()
        {
            this.SendData(InstallerEvents.INSTALL_CANCELLED);
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string and an enum into its name, so Event is
        /// sent as INSTALL_CANCELLED, not its number. A space then becomes %20.
        /// </summary>
        private static string Escape(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value));
        }
    }
}
