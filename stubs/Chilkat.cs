// Stand-in for Chilkat's Tar component (not served). It holds no unlock codes: UnlockComponent
// refuses every code, so the program's unlock check stays in force. Writing the .tar.gz is
// handed to SharpZipLib.
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace Chilkat
{
    public class Tar
    {
        private string root;

        public string WriteFormat { get; set; }

        public bool UnlockComponent(string unlockCode)
        {
            return false;
        }

        public bool AddDirRoot(string directory)
        {
            root = directory;
            return Directory.Exists(directory);
        }

        public bool WriteTarGz(string path)
        {
            using (Stream file = File.Create(path))
            using (GZipOutputStream gzip = new GZipOutputStream(file))
            using (TarArchive tar = TarArchive.CreateOutputTarArchive(gzip))
            {
                tar.RootPath = Path.GetDirectoryName(root).Replace('\\', '/');
                tar.WriteEntry(TarEntry.CreateEntryFromFile(root), true);
            }
            return true;
        }
    }
}
