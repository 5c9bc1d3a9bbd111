using System;
using System.Threading.Tasks;

namespace TalteZa.Device
{
    public interface ICommunicationService
    {
        /// <summary>
        /// Allows you to call a phone number.
        /// </summary>
        /// <param name="number">Phone number to call.</param>
        void PhoneCall(string number);

        /// <summary>
        /// Whether the service places phone calls (<see cref="PhoneCall"/>).
        /// </summary>
        bool SupportsPhoneCalls() => true;

        /// <summary>
        /// Allows you to send an SMS message.
        /// </summary>
        /// <param name="number">Phone number to send the message to.</param>
        void SendSms(string number);

        /// <summary>
        /// Allows you to send an Email message.
        /// </summary>
        Task SendEmail();

        /// <summary>
        /// Allows you to send an Email message.
        /// </summary>
        Task SendEmail(string email);

        /// <summary>
        /// Allows you to send an Email message.
        /// </summary>
        Task SendEmail(string[] emails, string subject, string content, bool isContentHtml, IFileInfo[] attachments = null, string[] copies = null, string[] blindCopies = null);

        /// <summary>
        /// Allows you to send an Email message.
        /// </summary>
        Task SendEmail(string email, string subject, string content, bool isContentHtml, IFileInfo attachment = null, string copy = null, string blindCopy = null);

        /// <summary>
        /// Allows you to send an Email message.
        /// </summary>
        Task SendEmail(IEmailModel email);

        Task SendEmail(Action<IEmailModel> emailBuilder);

        /// <summary>
        /// Creates IEmailModel instance
        /// </summary>
        IEmailModel CreateEmailModel();

        /// <summary>
        /// Creates email attachment
        /// </summary>
        IFileInfo CreateAttachment(string uri);

        /// <summary>
        /// Creates email attachment
        /// </summary>
        IFileInfo CreateAttachment(Uri uri);

        /// <summary>
        /// Creates email attachment
        /// </summary>
        IFileInfo CreateAttachment(string base64, string name);
    }
}
