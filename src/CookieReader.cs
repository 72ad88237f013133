using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// Reads the InstallerCookie that the download site left in the browser, through wininet.
    /// </summary>
    class CookieReader
    {
        public const string CookieName = "InstallerCookie";

        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool InternetGetCookie(string lpszUrl, string lpszCookieName, StringBuilder lpszCookieData, ref int lpdwSize);

        // Returns the value of the InstallerCookie, or null while the browser holds none
        public string GetCookie()
        {
            // The cookies are those of the download site, the site of the authenticate service
            string url = new Uri(ProductConfiguration.config_authenticateWebDisclosureUrl).GetLeftPart(UriPartial.Authority);
            int size = 0;

            // The first call only asks for the size of the cookie data
            if (!InternetGetCookie(url, null, null, ref size))
            {
                return null;
            }

            StringBuilder cookieData = new StringBuilder(size);

            if (!InternetGetCookie(url, null, cookieData, ref size))
            {
                return null;
            }

            // The data reads "name=value; name=value", and the InstallerCookie's value holds '=' itself
            foreach (string cookie in cookieData.ToString().Split(';'))
            {
                string[] nameAndValue = cookie.Trim().Split(new char[] { '=' }, 2);

                if (nameAndValue.Length == 2 && nameAndValue[0] == CookieName)
                {
                    return nameAndValue[1];
                }
            }

            return null;
        }
    }
}
