// Stand-in for Aspose.Email's Exchange Web Services client (a paid library; an Exchange server
// cannot be had here). The "server" is a folder on this machine, given by the address the window
// is given: each mailbox is a folder under it named after the user, mail folders are folders
// below that, and each appended message is an .eml file.
using System;
using System.IO;

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeMailboxInfo
    {
        public string RootUri { get; internal set; }
    }

    public class ExchangeFolderInfo
    {
        public string Uri { get; internal set; }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public interface IEWSClient
    {
        void ImpersonateUser(ItemChoice choice, string user);
        ExchangeMailboxInfo GetMailboxInfo();
        ExchangeMailboxInfo GetMailboxInfo(string user);
        ExchangeFolderInfo GetFolderInfo(string folderUri);
        ExchangeFolderInfo CreateFolder(string parentUri, string name);
        bool FolderExists(string parentUri, string name, out ExchangeFolderInfo folder);
        string AppendMessage(string folderUri, MailMessage message);
    }

    public static class EWSClient
    {
        /// <summary>Connects to the server folder as the given user, whose mailbox must exist.</summary>
        public static IEWSClient GetEWSClient(string serverUri, string user, string password)
        {
            if (!Directory.Exists(serverUri))
                throw new IOException("The server " + serverUri + " cannot be reached.");
            FolderClient client = new FolderClient(serverUri);
            client.ImpersonateUser(ItemChoice.PrimarySmtpAddress, user);
            return client;
        }

        private class FolderClient : IEWSClient
        {
            private readonly string server;
            private string mailbox;

            internal FolderClient(string server) { this.server = server; }

            public void ImpersonateUser(ItemChoice choice, string user)
            {
                mailbox = GetMailboxInfo(user).RootUri;
            }

            public ExchangeMailboxInfo GetMailboxInfo() { return new ExchangeMailboxInfo { RootUri = mailbox }; }

            public ExchangeMailboxInfo GetMailboxInfo(string user)
            {
                string root = Path.Combine(server, user ?? string.Empty);
                if (string.IsNullOrEmpty(user) || !Directory.Exists(root))
                    throw new InvalidOperationException("The mailbox of " + user + " does not exist on the server.");
                return new ExchangeMailboxInfo { RootUri = root };
            }

            public ExchangeFolderInfo GetFolderInfo(string folderUri)
            {
                string path = Resolve(folderUri);
                if (!Directory.Exists(path))
                    throw new InvalidOperationException("The folder " + folderUri + " does not exist.");
                return new ExchangeFolderInfo { Uri = path };
            }

            public ExchangeFolderInfo CreateFolder(string parentUri, string name)
            {
                return new ExchangeFolderInfo { Uri = Directory.CreateDirectory(Child(parentUri, name)).FullName };
            }

            public bool FolderExists(string parentUri, string name, out ExchangeFolderInfo folder)
            {
                string path = Child(parentUri, name);
                folder = Directory.Exists(path) ? new ExchangeFolderInfo { Uri = path } : null;
                return folder != null;
            }

            public string AppendMessage(string folderUri, MailMessage message)
            {
                string path = Path.Combine(GetFolderInfo(folderUri).Uri, Guid.NewGuid().ToString("N") + ".eml");
                message.Mime.WriteTo(path);
                return path;
            }

            // A relative folder address lies in the current mailbox.
            private string Resolve(string uri)
            {
                return Path.IsPathRooted(uri) ? uri : Path.Combine(mailbox, uri);
            }

            private string Child(string parentUri, string name)
            {
                return Path.Combine(Resolve(parentUri), name.Replace('/', '_').Replace('\\', '_'));
            }
        }
    }
}
