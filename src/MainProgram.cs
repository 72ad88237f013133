/*
 * Holds the state of the main program's download and install: where it comes from, where it is
 * saved, how it is launched, and four progress flags.
 */
namespace DynamicWebDisclosure
{
    public class MainProgram
    {
        public string ProgramName { get; set; }
        public string Id { get; set; }
        public string LogoURL { get; set; }
        public bool Downloading { get; set; }
        public bool Downloaded { get; set; }
        public bool Installing { get; set; }
        public bool Installed { get; set; }
        public string ReturnCode { get; set; }
        public string DownloadURL { get; set; }
        public string FileName { get; set; }
        public string Arguments { get; set; }
        public string DownloadFileLocation { get; set; }
        public DownloadApplicationType Type { get; set; }

        /// <summary>
        /// Marks the object as the main program and takes its Id from the ProductConfiguration
        /// constant. All four flags start false, and the string properties stay null until they are
        /// assigned.
        /// </summary>
        public MainProgram()
        {
            Type = DownloadApplicationType.MAIN_PROGRAM;
            Id = ProductConfiguration.mainProgram_Id;
            Downloading = false;
            Downloaded = false;
            Installing = false;
            Installed = false;
        }
    }
}
