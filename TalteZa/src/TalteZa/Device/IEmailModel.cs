using System;
using System.Collections.Generic;

namespace TalteZa.Device
{
    public interface IEmailModel: IDisposable
    {
        string[] Emails { get; set; }

        string[] Copies { get; set; }

        string[] BlindCopies { get; set; }

        string Subject { get; set; }

        string Content { get; set; }

        bool IsContentHtml { get; set; }

        IFileInfo[] Attachments { get; }

        /// <summary>
        /// Creates email attachment and adds it to Attachments collection
        /// </summary>
        void AddAttachment(string uri);

        /// <summary>
        /// Creates email attachment and adds it to Attachments collection
        /// </summary>
        void AddAttachment(Uri uri);

        /// <summary>
        /// Creates email attachment and adds it to Attachments collection
        /// </summary>
        void AddAttachment(string base64, string name);

        /// <summary>
        /// Sets attachment to Attachments collection
        /// </summary>
        void AddAttachment(IFileInfo attachment);

        /// <summary>
        /// Sets attachments to Attachments collection
        /// </summary>
        void SetAttachments(IList<IFileInfo> attachments);
    }
}
