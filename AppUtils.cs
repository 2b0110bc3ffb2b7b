namespace PSTConverterWizard
{
    /// <summary>
    /// The extensions of the mail files the source tree lists.
    /// </summary>
    public static class AppUtils
    {
        public static string pst_string = ".pst";
        public static string pstz_string = ".pstz";
        public static string msg_string = ".msg";
        public static string mbx_string = ".mbx";
        public static string ost_string = ".ost";
        public static string eml_string = ".eml";
        public static string emlx_string = ".emlx";
    }

    public static class Constants
    {
        // Joined straight onto strInstallationPath, which ends with a separator.
        public static string debug_log = "PSTConverterWizardLogFile.txt";
    }

    /// <summary>
    /// One folder of a loaded store: its name and its full path inside the store.
    /// </summary>
    public class FolderInfoClass
    {
        public string FolderName;
        public string Parent;
    }
}
