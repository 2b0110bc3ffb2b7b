// Stand-in for Aspose.Email's message types (a paid library, not to be used here).
// MIME parsing and writing are handed to MimeKit; only the members the program calls exist.
using System;
using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace Aspose.Email
{
    /// <summary>A MIME message.</summary>
    public class MailMessage
    {
        /// <summary>
        /// MailMessage holds no message data of its own here; it only wraps a MimeKit MimeMessage.
        /// </summary>
        internal readonly MimeMessage Mime;

        internal MailMessage(MimeMessage mime) { Mime = mime; }

        public Mime.HeaderCollection Headers { get { return new Mime.HeaderCollection(Mime.Headers); } }
    }

    public enum ItemChoice { PrimarySmtpAddress }
}

namespace Aspose.Email.Mime
{
    public class HeaderCollection
    {
        private readonly HeaderList headers;

        internal HeaderCollection(HeaderList headers) { this.headers = headers; }

        public int Count { get { return headers.Count; } }

        public string GetKey(int index) { return headers[index].Field; }

        public string[] GetValues(string name)
        {
            List<string> values = new List<string>();
            foreach (Header header in headers)
                if (string.Equals(header.Field, name, StringComparison.OrdinalIgnoreCase))
                    values.Add(header.Value);
            return values.ToArray();
        }
    }
}

namespace Aspose.Email.Mapi
{
    /// <summary>
    /// A stored message. Its kind (mail, task, contact) is the message class, kept in the
    /// X-Message-Class header of the MIME text; task dates are kept in X-Task-Start/X-Task-Due.
    /// </summary>
    public class MapiMessage
    {
        internal readonly MimeMessage Mime;

        internal MapiMessage(MimeMessage mime) { Mime = mime; }

        public static MapiMessage FromMailMessage(MailMessage message) { return new MapiMessage(message.Mime); }

        internal static MapiMessage Load(Stream stream) { return new MapiMessage(MimeMessage.Load(stream)); }

        public MailMessage ToMailMessage() { return new MailMessage(Mime); }

        public void Save(Stream stream) { Mime.WriteTo(stream); }

        public string Subject { get { return Mime.Subject ?? string.Empty; } }

        public string Body { get { return Mime.TextBody ?? Mime.HtmlBody ?? string.Empty; } }

        public string BodyHtml { get { return Mime.HtmlBody; } }

        public string SenderEmailAddress
        {
            get
            {
                foreach (MailboxAddress address in Mime.From.Mailboxes) return address.Address;
                return string.Empty;
            }
        }

        public string DisplayTo { get { return Mime.To.ToString(); } }

        /// <summary>
        /// In this stub, the delivery time is the MIME Date header converted to local time, not a
        /// stored MAPI delivery-time property as in Aspose.Email.
        /// </summary>
        public DateTime DeliveryTime { get { return Mime.Date.LocalDateTime; } }

        public string MessageClass
        {
            // In this stub, a message without the header reports IPM.Note, rather than reading a
            // stored MAPI message-class property as Aspose.Email does.
            get { return Mime.Headers["X-Message-Class"] ?? "IPM.Note"; }
        }
    }

    public class MapiTask
    {
        private readonly MapiMessage message;

        public MapiTask(MapiMessage message) { this.message = message; }

        public string Subject { get { return message.Subject; } }

        public string Body { get { return message.Body; } }

        public DateTime StartDate { get { return Date("X-Task-Start"); } }

        public DateTime DueDate { get { return Date("X-Task-Due"); } }

        private DateTime Date(string header)
        {
            DateTime value;
            DateTime.TryParse(message.Mime.Headers[header], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out value);
            return value;
        }
    }
}
