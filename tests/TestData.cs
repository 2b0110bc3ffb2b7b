/*
 * Builds input for the tree tests: fresh temp folders, plain-text messages, a small Unicode PST
 * with a known folder layout, and a zip holding one file. It also reads back the launch log and
 * walks the window's import tree. Message parses Eml's text with an mbox reader before turning it
 * into a MAPI message, and MakePst relies on that to fill its folders. Find runs its walk on the
 * window's UI thread through the harness.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;

namespace PSTConverterWizard.Tests
{
    /// <summary>Input files made for the tests, and a way to read the tree.</summary>
    public static class TestData
    {
        public static string NewFolder()
        {
            // Each call makes a new folder under the system temp path, named pcw- plus the first 8
            // hex digits of a new GUID, so tests never share input files.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pcw-" + Guid.NewGuid().ToString("N").Substring(0, 8))).FullName;
        }

        public static string Eml(string subject, string body, string date = "Mon, 1 Jan 2024 10:00:00 +0000", string headers = "")
        {
            // Headers end in CRLF. Any extra headers are placed before MIME-Version unchanged, so
            // they must end in CRLF themselves. The empty line after Content-Type parts the
            // headers from the plain-text body.
            return "From: alice@example.com\r\nTo: bob@example.com\r\nSubject: " + subject + "\r\nDate: " + date + "\r\n" + headers
                + "MIME-Version: 1.0\r\nContent-Type: text/plain\r\n\r\n" + body + "\r\n";
        }

        public static MapiMessage Message(string subject, string body, string date = "Mon, 1 Jan 2024 10:00:00 +0000", string headers = "")
        {
            // The message text is read from memory as a one-message mbox. ReadNextMessage returns
            // that parsed mail, and FromMailMessage turns it into the MAPI form a PST folder
            // accepts.
            using (MboxrdStorageReader reader = new MboxrdStorageReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Eml(subject, body, date, headers))), false))
                return MapiMessage.FromMailMessage(reader.ReadNextMessage());
        }

        /// <summary>A store "My Mail": Inbox (2, with Projects (1)), Calendar (0), Sent Items (1).</summary>
        public static string MakePst(string path)
        {
            // The store is disposed at the end of the using block, which closes the file before
            // its path is returned to callers that open it again.
            using (PersonalStorage pst = PersonalStorage.Create(path, FileFormatVersion.Unicode))
            {
                pst.Store.ChangeDisplayName("My Mail");
                FolderInfo inbox = pst.RootFolder.AddSubFolder("Inbox");
                inbox.AddMessage(Message("Hello one", "First body"));
                inbox.AddMessage(Message("Hello two", "Second body", "Tue, 2 Jan 2024 10:00:00 +0000"));
                inbox.AddSubFolder("Projects").AddMessage(Message("Project plan", "Plan body", "Wed, 3 Jan 2023 10:00:00 +0000"));
                // Calendar gets the appointment folder class and no items. The tree tests expect
                // the cbOffices option to leave this folder out.
                pst.RootFolder.AddSubFolder("Calendar", "IPF.Appointment");
                pst.RootFolder.AddSubFolder("Sent Items").AddMessage(Message("Sent one", "Sent body"));
            }
            return path;
        }

        public static void Zip(string zipPath, string file)
        {
            // The entry is named by the file name alone, so unzipping yields just that file with
            // no folders, for example inner.pst.
            using (ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                zip.CreateEntryFromFile(file, Path.GetFileName(file));
        }

        /// <summary>What the stand-ins of the Windows programs were asked to open so far.</summary>
        public static string[] Opened()
        {
            // STUB_OPEN_LOG names a file with one launched command per line. When the variable is
            // unset or the file does not exist, File.Exists is false and an empty array is
            // returned.
            string log = Environment.GetEnvironmentVariable("STUB_OPEN_LOG");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        /// <summary>The node reached from the tree's roots by the given texts, or null.</summary>
        public static TreeNode Find(WindowHarness w, params string[] texts)
        {
            // Walks one level per text: the first node among the current nodes whose Text matches
            // exactly is taken, and its children become the next level. The first miss returns
            // null, and so does an empty list of texts.
            return w.Ui(() =>
            {
                TreeNodeCollection nodes = w.Get<TreeView>("tvImportPST").Nodes;
                TreeNode node = null;
                foreach (string text in texts)
                {
                    node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
                    if (node == null) return null;
                    nodes = node.Nodes;
                }
                return node;
            });
        }
    }
}
