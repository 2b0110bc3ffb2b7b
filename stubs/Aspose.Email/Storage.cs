// Stand-in for Aspose.Email's PST storage (a paid library, not to be used here).
// A PersonalStorage file here is this stand-in's own container, not Outlook's format: a zip
// holding each folder as a directory with its class in a ".folder" entry, each message as an
// .eml entry, and the store's display name in ".store". Every change is written to the file at
// once, so the file grows on disk as messages are added.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Unicode }

    public class PersonalStorage : IDisposable
    {
        private const string StoreEntry = ".store";
        private const string FolderEntry = ".folder";

        internal readonly string Path;
        private readonly bool writable;

        private PersonalStorage(string path, bool writable)
        {
            Path = path;
            this.writable = writable;
            Store = new StoreInfo(this);
        }

        /// <summary>
        /// The version argument is ignored in this stub, and the file is this stub's own zip
        /// container, not an Outlook PST as Aspose.Email writes.
        /// </summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Update))
                Write(zip, FolderEntry, "IPF.Note");
            return new PersonalStorage(path, true);
        }

        public static PersonalStorage FromFile(string path) { return FromFile(path, false); }

        public static PersonalStorage FromFile(string path, bool writable)
        {
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(path))
                    if (zip.GetEntry(FolderEntry) == null)
                        throw new InvalidDataException("no root folder");
            }
            catch (Exception ex) when (!(ex is FileNotFoundException || ex is DirectoryNotFoundException))
            {
                throw new InvalidDataException("The file is not a valid storage file: " + path, ex);
            }
            return new PersonalStorage(path, writable);
        }

        public FolderInfo RootFolder { get { return new FolderInfo(this, string.Empty); } }

        public StoreInfo Store { get; private set; }

        public MapiMessage ExtractMessage(MessageInfo info)
        {
            using (ZipArchive zip = ZipFile.OpenRead(Path))
            using (Stream stream = zip.GetEntry(info.EntryId).Open())
                return MapiMessage.Load(stream);
        }

        /// <summary>
        /// Dispose does nothing in this stub, because each read or write here opens and closes the
        /// zip file itself; Aspose.Email's PersonalStorage releases its open file here.
        /// </summary>
        public void Dispose() { }

        internal string DisplayName
        {
            get { return Read(StoreEntry) ?? string.Empty; }
        }

        internal List<string> EntryNames()
        {
            using (ZipArchive zip = ZipFile.OpenRead(Path))
                return zip.Entries.Select(e => e.FullName).ToList();
        }

        internal string Read(string entryName)
        {
            using (ZipArchive zip = ZipFile.OpenRead(Path))
            {
                ZipArchiveEntry entry = zip.GetEntry(entryName);
                if (entry == null) return null;
                using (StreamReader reader = new StreamReader(entry.Open()))
                    return reader.ReadToEnd();
            }
        }

        internal void Update(Action<ZipArchive> change)
        {
            if (!writable) throw new InvalidOperationException("The storage is opened read-only.");
            using (ZipArchive zip = ZipFile.Open(Path, ZipArchiveMode.Update))
                change(zip);
        }

        internal static void Write(ZipArchive zip, string entryName, string text)
        {
            ZipArchiveEntry old = zip.GetEntry(entryName);
            if (old != null) old.Delete();
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(entryName).Open()))
                writer.Write(text);
        }

        public class StoreInfo
        {
            private readonly PersonalStorage storage;

            internal StoreInfo(PersonalStorage storage) { this.storage = storage; }

            public void ChangeDisplayName(string name)
            {
                storage.Update(zip => Write(zip, StoreEntry, name ?? string.Empty));
            }
        }
    }

    /// <summary>One folder; its key is its path inside the zip, "" for the root.</summary>
    public class FolderInfo
    {
        private readonly PersonalStorage storage;
        private readonly string key;

        internal FolderInfo(PersonalStorage storage, string key)
        {
            this.storage = storage;
            this.key = key;
        }

        public string DisplayName
        {
            get
            {
                if (key.Length == 0) return storage.DisplayName;
                string trimmed = key.TrimEnd('/');
                return trimmed.Substring(trimmed.LastIndexOf('/') + 1);
            }
        }

        public string ContainerClass { get { return storage.Read(key + ".folder") ?? string.Empty; } }

        public int ContentCount { get { return GetContents().Count; } }

        public bool HasSubFolders { get { return GetSubFolders().Count > 0; } }

        public IList<FolderInfo> GetSubFolders()
        {
            return storage.EntryNames()
                .Where(n => n.StartsWith(key) && n.EndsWith("/.folder") && n.Substring(key.Length).Count(c => c == '/') == 1)
                .Select(n => new FolderInfo(storage, n.Substring(0, n.Length - ".folder".Length)))
                .ToList();
        }

        public FolderInfo GetSubFolder(string name)
        {
            return GetSubFolders().FirstOrDefault(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        public FolderInfo AddSubFolder(string name) { return AddSubFolder(name, "IPF.Note"); }

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            if (GetSubFolder(name) != null)
                throw new InvalidOperationException("A folder named '" + name + "' already exists.");
            string child = key + name.Replace('/', '_') + "/";
            storage.Update(zip => PersonalStorage.Write(zip, child + ".folder", containerClass));
            return new FolderInfo(storage, child);
        }

        public string RetrieveFullPath()
        {
            return "\\" + key.TrimEnd('/').Replace('/', '\\');
        }

        public IList<MessageInfo> GetContents()
        {
            return storage.EntryNames()
                .Where(n => n.StartsWith(key) && n.EndsWith(".eml") && n.IndexOf('/', key.Length) == -1)
                .OrderBy(n => n.Length).ThenBy(n => n, StringComparer.Ordinal)
                .Select(n => new MessageInfo(n))
                .ToList();
        }

        public void AddMessage(MapiMessage message)
        {
            storage.Update(zip =>
            {
                // In this stub, a new message is named by counting the .eml entries already
                // directly in the folder and adding one, so the first message added to a folder
                // becomes entry key + "1.eml".
                int number = zip.Entries.Count(e => e.FullName.StartsWith(key) && e.FullName.EndsWith(".eml") && e.FullName.IndexOf('/', key.Length) == -1) + 1;
                using (Stream stream = zip.CreateEntry(key + number + ".eml").Open())
                    message.Save(stream);
            });
        }
    }

    public class MessageInfo
    {
        internal readonly string EntryId;

        internal MessageInfo(string entryId) { EntryId = entryId; }
    }
}
