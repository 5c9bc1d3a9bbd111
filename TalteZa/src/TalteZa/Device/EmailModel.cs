/*
 * Collects an e-mail's recipients, subject, body and attachments. Attachments come either from a
 * URI or from base64 content that is written to a temporary file. Dispose deletes those temporary
 * files and empties the list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TalteZa.Device
{
    /// <summary>
    /// An e-mail to send with the device's mail app: recipients, subject, content and file attachments.
    /// </summary>
    public class EmailModel : IEmailModel
    {
        /// <summary>
        /// Backing list; Attachments returns a new array copy, so callers cannot change the list
        /// through it.
        /// </summary>
        private readonly List<IFileInfo> m_attachments = new List<IFileInfo>();

        public string[] Emails { get; set; }

        public string[] Copies { get; set; }

        public string[] BlindCopies { get; set; }

        public string Subject { get; set; }

        public string Content { get; set; }

        public bool IsContentHtml { get; set; }

        public IFileInfo[] Attachments => m_attachments.ToArray();

        public void AddAttachment(string uri) => AddAttachment(Attachment(uri));

        public void AddAttachment(Uri uri) => AddAttachment(Attachment(uri));

        public void AddAttachment(string base64, string name) => AddAttachment(Attachment(base64, name));

        public void AddAttachment(IFileInfo attachment)
        {
            // Null attachments are dropped.
            if (attachment != null)
                m_attachments.Add(attachment);
        }

        public void SetAttachments(IList<IFileInfo> attachments)
        {
            // Replaces all attachments; a null list leaves none.
            m_attachments.Clear();
            if (attachments != null)
                m_attachments.AddRange(attachments);
        }

        /// <summary>An attachment of the file at <paramref name="uri"/>.</summary>
        public static IFileInfo Attachment(string uri) => new AttachmentInfo(uri);

        public static IFileInfo Attachment(Uri uri) => new AttachmentInfo(uri?.ToString());

        /// <summary>An attachment of the given content: written to a temporary file named <paramref name="name"/>.</summary>
        public static IFileInfo Attachment(string base64, string name)
        {
            // A new GUID-named folder under the temp path for each call keeps two attachments with
            // the same name from overwriting each other.
            var folder = Path.Combine(Path.GetTempPath(), "attachments", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // GetFileName keeps only the last path segment of name, so a name like "a/b.pdf" is
            // written as b.pdf inside the folder.
            var path = Path.Combine(folder, Path.GetFileName(name));
            // Convert.FromBase64String throws FormatException on invalid base64, so no attachment
            // is returned.
            File.WriteAllBytes(path, Convert.FromBase64String(base64));
            return new AttachmentInfo(new Uri(path).AbsoluteUri, path);
        }

        public void Dispose()
        {
            // Only files created by the base64 overload have a TemporaryPath, so files given by
            // URI are never deleted.
            foreach (var attachment in m_attachments)
                if (attachment is AttachmentInfo info && info.TemporaryPath != null && File.Exists(info.TemporaryPath))
                    File.Delete(info.TemporaryPath);
            m_attachments.Clear();
        }

        private sealed class AttachmentInfo : IFileInfo
        {
            public AttachmentInfo(string uri, string temporaryPath = null)
            {
                Uri = uri;
                TemporaryPath = temporaryPath;
            }

            public string Uri { get; }

            public string TemporaryPath { get; }
        }
    }
}
