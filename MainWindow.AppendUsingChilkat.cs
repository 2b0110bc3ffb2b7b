/*
 * Appends one line to ImportSummary.txt under the installation path, creating the file on first
 * use.
 */
using System.Windows.Forms;
using System.IO;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        void WriteTextToStatusFile(string strTextToWrite)
        {
            // Any I/O error is swallowed, so callers never learn that a line was lost.
            try
            {
                StreamWriter fp;

                FileStream fs = null;

                FileInfo f;

                string strStatusFilePath = strInstallationPath + "//ImportSummary.txt";

                f = new FileInfo(strStatusFilePath);

                // Append mode writes after existing content, so earlier lines are kept.
                if (!f.Exists)

                { fs = f.Create(); }

                else

                { fs = new FileStream(strStatusFilePath, FileMode.Append); }

                fp = new StreamWriter(fs);

                fp.WriteLine(strTextToWrite);

                // Closing flushes the buffered line and closes the file stream.
                fp.Close();
            }
            catch
            {
            }
        }

    }
}
