// Stand-in for the Lotus Notes client's Domino objects (a host program, not to be had here).
// Its databases are plain text files of documents: one "Item: value" line per item, a blank line
// after each document. The Notes data folder, where templates are looked up, is the folder named
// by the NOTES_DATA environment setting, else NotesData in the temp folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Domino
{
    public enum ACLLEVEL { ACLLEVEL_NOACCESS = 0 }

    public class NotesSession
    {
        private string dataDirectory;

        public void Initialize(string password)
        {
            dataDirectory = Environment.GetEnvironmentVariable("NOTES_DATA");
            if (string.IsNullOrEmpty(dataDirectory))
                dataDirectory = Path.Combine(Path.GetTempPath(), "NotesData");
            Directory.CreateDirectory(dataDirectory);
        }

        /// <summary>The version of the client, as the Notes client words it.</summary>
        public string NotesVersion
        {
            get { return Environment.GetEnvironmentVariable("NOTES_VERSION") ?? "Release 9.0.1"; }
        }

        /// <summary>Opens a database of the data folder; with createOnFail a missing one is made.</summary>
        public NotesDatabase GetDatabase(string server, string fileName, bool createOnFail)
        {
            string path = Path.Combine(dataDirectory, fileName.Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar));
            if (!File.Exists(path))
            {
                if (!createOnFail) throw new FileNotFoundException("Database " + fileName + " not found.");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, string.Empty);
            }
            return new NotesDatabase(path);
        }
    }

    public class NotesDatabase
    {
        internal string FilePath { get; private set; }

        internal NotesDatabase(string path) { FilePath = path; }

        public NotesDatabase CreateFromTemplate(string server, string fileName, bool inherit, int maxSize)
        {
            File.Copy(FilePath, fileName, true);
            return new NotesDatabase(fileName);
        }

        public void GrantAccess(string name, ACLLEVEL level)
        {
            NotesDocument acl = new NotesDocument(this);
            acl.ReplaceItemValue("Form", "ACL");
            acl.ReplaceItemValue(name, level);
            acl.Save(true, false);
        }

        public NotesDocument CreateDocument() { return new NotesDocument(this); }
    }

    public class NotesDocument
    {
        private readonly NotesDatabase database;
        private readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();

        internal NotesDocument(NotesDatabase database) { this.database = database; }

        public void ReplaceItemValue(string name, object value)
        {
            items.RemoveAll(i => i.Key == name);
            items.Add(new KeyValuePair<string, string>(name, Convert.ToString(value)));
        }

        public bool Save(bool force, bool makeResponse)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> item in items)
                text.Append(item.Key).Append(": ").Append(item.Value.Replace("\r", "").Replace("\n", "\n ")).Append('\n');
            File.AppendAllText(database.FilePath, text.Append('\n').ToString());
            return true;
        }
    }
}
