namespace PSTConverterWizard
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Aspose.Email.Storage.Pst;
    using MailKit;
    using MailKit.Net.Imap;
    using MailKit.Security;
    using MimeKit;

    public partial class MainWindow
    {
        /// <summary>The import target chosen in the window: 32 Outlook, 33 and 34 IMAP accounts.</summary>
        private int OutlookList { get { return 32 + Math.Max(0, cmbImportTarget.SelectedIndex); } }

        /// <summary>
        /// A node checked in the source tree is listed for import in a row of its own, which is
        /// named again when the node is listed again; unchecked, the node's row leaves the list.
        /// </summary>
        private void tvImportPST_AfterCheck(object sender, TreeViewEventArgs e)
        {
            DataGridViewRow row = dgvPSTList.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == e.Node);
            if (e.Node.Checked && row == null)
                dgvPSTList.Rows[dgvPSTList.Rows.Add(dgvPSTList.Rows.Count + 1, PstListText(e.Node), "Remove")].Tag = e.Node;
            else if (e.Node.Checked)
                row.Cells[1].Value = PstListText(e.Node);
            else if (row != null)
                dgvPSTList.Rows.Remove(row);
        }

        /// <summary>The row text btnImport_Click parses: "name (path)", an OST marked "[OST] -".</summary>
        private static string PstListText(TreeNode node)
        {
            if (node.Parent == null)
                return "Entire Repository";
            // A file node is checked as it is added, before its path is put in its tag; the
            // loader lists it again once the tag is set.
            string path = node.Tag as string ?? node.Name;
            if (path.IndexOf('\\') < 0 && node.Parent.Tag is string)
                path = node.Parent.Tag + "\\" + path;
            return path.Substring(path.LastIndexOf('\\') + 1) + " (" + (path.ToLower().EndsWith(".ost") ? "[OST] -" : "") + path + ")";
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dgvPSTList.Rows.RemoveAt((int)cmsPSTList.Tag);
        }

        /// <summary>
        /// The stores and folders an import entry names: a folder on disk gives every PST/OST
        /// below it; a path inside a store (file path, the store's root name, then its folders)
        /// gives that folder; a store file gives its root.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string[]>> ImportSources(string entry)
        {
            if (Directory.Exists(entry))
                return Array.ConvertAll(Directory.GetFiles(entry, "*.*", SearchOption.AllDirectories), f => f.Replace('/', '\\'))
                    .Where(f => f.ToLower().EndsWith(".pst") || f.ToLower().EndsWith(".ost"))
                    .Select(f => new KeyValuePair<string, string[]>(f, new string[0]));
            List<string> inside = new List<string>();
            string file = entry;
            while (!File.Exists(file) && file.LastIndexOf('\\') > 0)
            {
                inside.Insert(0, file.Substring(file.LastIndexOf('\\') + 1));
                file = file.Substring(0, file.LastIndexOf('\\'));
            }
            return new[] { new KeyValuePair<string, string[]>(file, inside.Skip(1).ToArray()) };
        }

        /// <summary>
        /// The sources of every listed entry, each once: a source that another listed source of
        /// the same store holds (the whole store, or a folder above it) is left out.
        /// </summary>
        private List<KeyValuePair<string, string[]>> ImportSources()
        {
            List<KeyValuePair<string, string[]>> all = alImportList.Cast<string>().SelectMany(ImportSources).ToList();
            return all.Where((source, i) => !all.Where((other, j) => j != i && Holds(other, source) && (j < i || !Holds(source, other))).Any()).ToList();
        }

        private static bool Holds(KeyValuePair<string, string[]> outer, KeyValuePair<string, string[]> inner)
        {
            return outer.Key.Equals(inner.Key, StringComparison.OrdinalIgnoreCase) && outer.Value.Length <= inner.Value.Length
                && outer.Value.SequenceEqual(inner.Value.Take(outer.Value.Length));
        }

        /// <summary>
        /// Opens each listed source once and hands on its folder, and whether that is the store's
        /// root; a source that does not open is logged and the others go on.
        /// </summary>
        private void ImportEachSource(string target, Action<PersonalStorage, FolderInfo, bool> import)
        {
            foreach (KeyValuePair<string, string[]> source in ImportSources())
            {
                string name = string.Join("\\", new[] { source.Key }.Concat(source.Value));
                try
                {
                    using (PersonalStorage pst = PersonalStorage.FromFile(source.Key))
                        import(pst, SourceFolder(pst, source.Value), source.Value.Length == 0);
                    WriteTextToStatusFile("Imported " + name + " into " + target);
                }
                catch (Exception ex)
                {
                    WriteTextToStatusFile("Not imported " + name + ": " + ex.Message);
                }
            }
        }

        private static FolderInfo SourceFolder(PersonalStorage pst, string[] path)
        {
            FolderInfo folder = pst.RootFolder;
            foreach (string name in path)
                folder = folder.GetSubFolder(name);
            return folder;
        }

        /// <summary>Copies the listed stores and folders into the Outlook data file of the Outlook data-file folder.</summary>
        private void ImportPSTFileToOutlook()
        {
            string folder = tbSourceDirectory.Text.Length > 0 ? tbSourceDirectory.Text
                : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).Replace('/', '\\') + @"\Microsoft\Outlook";
            Directory.CreateDirectory(folder);
            string[] dataFiles = Directory.GetFiles(folder, "*.pst").OrderBy(f => f).ToArray();
            string dataFile = dataFiles.Length > 0 ? folder + "\\" + Path.GetFileName(dataFiles[0]) : folder + @"\Outlook.pst";
            using (PersonalStorage target = dataFiles.Length > 0 ? PersonalStorage.FromFile(dataFile, true) : PersonalStorage.Create(dataFile, FileFormatVersion.Unicode))
            {
                ImportEachSource(dataFile, (pst, from, root) => CopyFolder(pst, from, root ? target.RootFolder : SubFolder(target.RootFolder, from.DisplayName, from.ContainerClass)));
            }
            btnBrowse.Enabled = true;
            MessageBox.Show("The selected items were imported into the Outlook data file:\n" + dataFile, appName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static void CopyFolder(PersonalStorage pst, FolderInfo from, FolderInfo to)
        {
            foreach (MessageInfo message in from.GetContents())
                to.AddMessage(pst.ExtractMessage(message));
            foreach (FolderInfo subFolder in from.GetSubFolders())
                CopyFolder(pst, subFolder, SubFolder(to, subFolder.DisplayName, subFolder.ContainerClass));
        }

        /// <summary>Appends the listed folders' messages to the same-named folders of the IMAP account in the window's fields.</summary>
        private void ImportFolderToIMap()
        {
            try
            {
                int count = 0;
                using (ImapClient client = new ImapClient())
                {
                    client.ServerCertificateValidationCallback = ValidateServerCertificate;
                    client.Connect(txtServer.Text, int.Parse(txtPort.Text), OutlookList == 34 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.Auto);
                    client.Authenticate(txtUser.Text, txtPassword.Text);
                    ImportEachSource(txtUser.Text + " on " + txtServer.Text, (pst, from, root) =>
                    {
                        IEnumerable<FolderInfo> folders = root ? from.GetSubFolders() : new[] { from };
                        foreach (FolderInfo folder in folders)
                            count += AppendFolder(client, pst, folder, new[] { folder.DisplayName });
                    });
                    client.Disconnect(true);
                }
                WriteTextToStatusFile("Imported " + count + " messages to " + txtUser.Text + " on " + txtServer.Text);
                MessageBox.Show(count + " messages were imported to the IMAP account " + txtUser.Text + ".", appName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                WriteTextToStatusFile("IMAP import failed: " + ex.Message);
                MessageBox.Show(ex.Message, appName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            btnBrowse.Enabled = true;
        }

        private static int AppendFolder(ImapClient client, PersonalStorage pst, FolderInfo folder, string[] path)
        {
            IMailFolder target = client.GetFolder(client.PersonalNamespaces[0]);
            foreach (string name in path)
            {
                if (target.ParentFolder == null && name.Equals("Inbox", StringComparison.OrdinalIgnoreCase))
                    target = client.Inbox;
                else
                {
                    try
                    {
                        target = target.GetSubfolder(name);
                    }
                    catch (FolderNotFoundException)
                    {
                        target = target.Create(name, true);
                    }
                }
            }
            int count = 0;
            foreach (MessageInfo info in folder.GetContents())
            {
                MemoryStream stream = new MemoryStream();
                pst.ExtractMessage(info).Save(stream);
                stream.Position = 0;
                target.Append(MimeMessage.Load(stream));
                count++;
            }
            foreach (FolderInfo subFolder in folder.GetSubFolders())
                count += AppendFolder(client, pst, subFolder, path.Concat(new[] { subFolder.DisplayName }).ToArray());
            return count;
        }
    }
}
