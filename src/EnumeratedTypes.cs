/*
 * Numeric codes shared across the installer for traffic sources, bundle and installer identifiers,
 * reported installer events, installation status, download kinds and browsers.
 */
namespace DynamicWebDisclosure
{
    public enum TrafficSource
    {
        ADWORDS = 1,
        BING = 2
    };

    public enum BundleId
    {
        BING = 1,
        LAVASOFT = 2,
        DESKBAR = 3,
        DESKBARNX = 4,
        DESKBARBL = 5
    };

    public enum InstallerIds
    {
        GRAPHICAL = 1,
        WEB_DISCLOSURE_BOTH = 2,
        WEB_DISCLOSURE_DHP = 3,
        WEB_DISCLOSURE_DSP = 4,
        WEB_DISCLOSURE_NONE = 5,
        WEB_DISCLOSURE_GENERIC = 6
    };

    public enum InstallerEvents
    {
        INSTALLER_LOAD = 1,
        INSTALL_STARTED = 2,
        INSTALL_FINISHED = 3,
        INSTALL_CANCELLED = 4,
        INSTALL_ERROR = 5,
        INSTALL_USER_EXIT = 6,
        OFFER_SCREEN_REACHED = 7,
        BUNDLE_INSTALLED = 8,
        BUNDLE_INSTALL_FAILED = 9,
        MAIN_PROGRAM_INSTALL_FAILED = 10,
        TAIL_PROTECTED_TERM_FOUND = 11
    }

    /// <summary>
    /// Values start at zero, so SUCCESS is what an unset field of this type holds.
    /// </summary>
    public enum InstallationStatus
    {
        SUCCESS = 0,
        ERROR = 1,
        FAILURE = 2,
        INSTALLING = 3
    }

    public enum DownloadApplicationType
    {
        MAIN_PROGRAM = 1, 
        BUNDLE_PROGRAM = 2
    }

    /// <summary>
    /// DEFAULT is zero, so an unset Browser field reads as DEFAULT.
    /// </summary>
    public enum Browser
    {
        DEFAULT = 0,
        IE = 1,
        FIREFOX = 2,
        CHROME = 3
    }
}
