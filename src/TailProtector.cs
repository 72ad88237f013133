using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// Withdraws the bundle when the campaign the user came through names a protected partner
    /// brand. It only ever clears the bundle's flags, so what an earlier check found is kept.
    /// </summary>
    class TailProtector
    {
        public List<string> ProtectedTerms = new List<string> { "live", "bing", "msn", "ninemsn", "microsoft", "xbox" };

        public TailProtector(Installer installer)
        {
            if (ContainsProtectedTerm(installer.InstallConfiguration.Config.CampaignId) ||
                ContainsProtectedTerm(installer.InstallConfiguration.BundleProgram.Campaign))
            {
                installer.InstallConfiguration.BundleProgram.BundlePossible = false;
                installer.dataReporter.SendData(InstallerEvents.TAIL_PROTECTED_TERM_FOUND);
            }
        }

        // A protected term counts only as a whole word, in any case
        private bool ContainsProtectedTerm(string campaign)
        {
            if (campaign == null)
            {
                return false;
            }

            foreach (string term in ProtectedTerms)
            {
                if (Regex.IsMatch(campaign, "\\b" + term + "\\b", RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
