/*
 * Appends one line of text to a log file in the installation folder, creating the file first when
 * it is absent, and silently drops any error.
 */
using Microsoft.Identity.Client;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Joined to the file name by plain string concatenation, so it needs a trailing path
        /// separator.
        /// </summary>
        public string strInstallationPath;

        private void DebugLog(string message, string fileName = null)
        {
            try
            {
                FileStream fs = null;

                // A given fileName replaces the default Constants.debug_log.
                string filePath = strInstallationPath + (fileName ?? Constants.debug_log);

                FileInfo fi = new FileInfo(filePath);

                if (!fi.Exists)
                {
                    fs = fi.Create();
                }
                else
                {
                    fs = new FileStream(filePath, FileMode.Append);
                }

                StreamWriter objStreamWriter = new StreamWriter(fs);
                objStreamWriter.WriteLine(message);
                // Closing the writer also closes the underlying stream, which releases the file.
                objStreamWriter.Close();
            }
            catch { }
        }// End of DebugLog

    }// End of Class MainWindow
}// End of Namespace
