// Stand-in for Aspose.Email's mbox reader and writer (a paid library, not to be used here).
// Mbox framing and MIME parsing are handed to MimeKit; the writer quotes "From " lines the
// mboxrd way.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace Aspose.Email.Storage.Mbox
{
    public class MboxrdStorageReader : IDisposable
    {
        private readonly Stream stream;
        private readonly bool leaveOpen;
        private readonly MimeParser parser;
        private readonly bool mbox;
        private bool read;

        public MboxrdStorageReader(Stream stream, bool leaveOpen)
        {
            this.stream = stream;
            this.leaveOpen = leaveOpen;
            mbox = StartsWithFromLine(stream);
            parser = new MimeParser(stream, mbox ? MimeFormat.Mbox : MimeFormat.Entity);
        }

        // A file without the mbox "From " line is read as a file of one message.
        private static bool StartsWithFromLine(Stream stream)
        {
            byte[] start = new byte[5];
            int read = stream.Read(start, 0, start.Length);
            stream.Seek(-read, SeekOrigin.Current);
            return Encoding.ASCII.GetString(start, 0, read) == "From ";
        }

        /// <summary>The next message, or null at the end of the file.</summary>
        public MailMessage ReadNextMessage()
        {
            if (parser.IsEndOfStream || (!mbox && read)) return null;
            read = true;
            return new MailMessage(parser.ParseMessage());
        }

        public void Dispose()
        {
            if (!leaveOpen) stream.Dispose();
        }
    }

    public class MboxrdStorageWriter : IDisposable
    {
        private static readonly Regex FromLine = new Regex("^(>*From )", RegexOptions.Multiline);
        private readonly StreamWriter writer;

        public MboxrdStorageWriter(string path, bool append)
        {
            writer = new StreamWriter(path, append, new UTF8Encoding(false)) { NewLine = "\n" };
        }

        public void WriteMessage(MailMessage message)
        {
            MemoryStream buffer = new MemoryStream();
            message.Mime.WriteTo(FormatOptions.Default, buffer);
            string text = Encoding.UTF8.GetString(buffer.ToArray()).Replace("\r\n", "\n");
            string sender = "MAILER-DAEMON";
            foreach (MailboxAddress address in message.Mime.From.Mailboxes) { sender = address.Address; break; }
            writer.WriteLine("From " + sender + " " + message.Mime.Date.UtcDateTime.ToString("ddd MMM d HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture));
            writer.Write(FromLine.Replace(text, ">$1"));
            if (!text.EndsWith("\n")) writer.WriteLine();
            writer.WriteLine();
            writer.Flush();
        }

        public void Dispose() { writer.Dispose(); }
    }
}
