/*
 * Opens the device's email composer, dialer and SMS app for the shared ICommunicationService.
 * Every SendEmail overload funnels into SendEmail(IEmailModel): the convenience overloads fill a
 * fresh EmailModel through SendEmail(Action<IEmailModel>), and the model overload turns it into an
 * ActionSendMultiple intent. For HTML content, style elements are first stripped with
 * RemoveSpecifiedNodes and FindTags, and the rest is converted to styled text. The model is kept
 * in m_emailModel until OnEmailActivityResult completes the task with true and disposes it; a send
 * started before then replaces the stored model.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Framework.Attributes;
using TalteZa.Android.Activities;
using TalteZa.Device;
using TalteZa.Android.Device.Models;
using Java.Lang;
using ELMEVEX.Utils;

namespace TalteZa.Android.Device
{
    [VendoDependencyExport(typeof(ICommunicationService))]
    public class CommunicationService : ResultService<bool>, ICommunicationService
    {
        /// <summary>
        /// Email being sent; set just before the activity starts, then disposed and cleared in
        /// OnEmailActivityResult.
        /// </summary>
        private IEmailModel m_emailModel;

        /// <summary>
        /// With no argument the chain reaches the single-recipient overload with an empty address,
        /// which its whitespace check skips, so the composer opens with no recipients, subject or
        /// body.
        /// </summary>
        public Task SendEmail()
        {
            return SendEmail(string.Empty);
        }

        public Task SendEmail(string email)
        {
            return SendEmail(email, null, null, false);
        }

        /// <summary>
        /// Arrays are assigned as given; null or empty ones are skipped later by the Length checks
        /// in SendEmail(IEmailModel), so they add no extra to the intent.
        /// </summary>
        public Task SendEmail(string[] emails, string subject, string content, bool isContentHtml, IFileInfo[] attachments = null, string[] copies = null, string[] blindCopies = null)
        {
            return SendEmail(x =>
            {
                x.Emails = emails;
                x.Copies = copies;
                x.BlindCopies = blindCopies;
                x.Subject = subject;
                x.Content = content;
                x.IsContentHtml = isContentHtml;
                x.SetAttachments(attachments);
            });
        }

        /// <summary>
        /// Blank or whitespace addresses leave the model's lists untouched, and a null attachment
        /// adds nothing, so each of these arguments is optional in effect.
        /// </summary>
        public Task SendEmail(string email, string subject, string content, bool isContentHtml, IFileInfo attachment = null, string copy = null, string blindCopy = null)
        {
            return SendEmail(x =>
            {
                if (!string.IsNullOrWhiteSpace(email))
                {
                    x.Emails = new string[] { email };
                }

                if (!string.IsNullOrWhiteSpace(copy))
                {
                    x.Copies = new string[] { copy };
                }

                if (!string.IsNullOrWhiteSpace(blindCopy))
                {
                    x.BlindCopies = new string[] { blindCopy };
                }

                x.Subject = subject;
                x.Content = content;
                x.IsContentHtml = isContentHtml;
                if (attachment != null)
                {
                    x.AddAttachment(attachment);
                }
            });
        }

        public Task SendEmail(IEmailModel email)
        {
            Guard.ArgumentNotNull(email, nameof(email));

            // ActionSendMultiple is used even with zero or one attachment, because the attachments
            // go in as a parcelable array list; the message/rfc822 type limits the chooser to apps
            // that handle email.
            var intent = new Intent(Intent.ActionSendMultiple);
            intent.SetType("message/rfc822");
            // Each extra is added only when it holds something, so empty fields are left for the
            // user to fill in.
            if (email.Emails?.Length > 0)
            {
                intent.PutExtra(Intent.ExtraEmail, email.Emails);
            }
            if (email.Copies?.Length > 0)
            {
                intent.PutExtra(Intent.ExtraCc, email.Copies);
            }
            if (email.BlindCopies?.Length > 0)
            {
                intent.PutExtra(Intent.ExtraBcc, email.BlindCopies);
            }

            if (!string.IsNullOrWhiteSpace(email.Subject))
            {
                intent.PutExtra(Intent.ExtraSubject, email.Subject);
            }

            if (!string.IsNullOrWhiteSpace(email.Content))
            {
                if (email.IsContentHtml)
                {
                    // Style elements are cut out first because Html.FromHtml keeps the text inside
                    // tags it does not render, which would put raw CSS into the body.
                    var content = RemoveSpecifiedNodes(email.Content, "style");
                    ISpanned span = null;
                    // From Android N the overload taking flags is used; ModeLegacy asks for the
                    // same conversion the older single-argument call performs on earlier versions.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                    {
                        span = Html.FromHtml(content, FromHtmlOptions.ModeLegacy);
                    }
                    else
                    {
                        span = Html.FromHtml(content);
                    }
                    // Passing the spanned text as ICharSequence keeps its formatting in the extra
                    // rather than flattening it to a plain string.
                    intent.PutExtra(Intent.ExtraText, (ICharSequence)span);
                }
                else
                {
                    intent.PutExtra(Intent.ExtraText, email.Content);
                }
            }

            if (email.Attachments?.Length > 0)
            {
                // Every attachment path becomes a file URI through ToAttachmentUri.
                intent.PutParcelableArrayListExtra(Intent.ExtraStream, email.Attachments.Select(x => ToAttachmentUri(x)).ToArray());
            }

            // The model is stored before the activity starts so OnEmailActivityResult can find and
            // dispose it afterwards.
            m_emailModel = email;
            // m_activityResult, inherited from ResultService<bool>, now points at
            // OnEmailActivityResult, which resets it to null when it runs.
            m_activityResult = OnEmailActivityResult;
            try
            {
                var builder = new StrictMode.VmPolicy.Builder();
                StrictMode.SetVmPolicy(builder.Build());

                // The intent is built once above; the factory passed here just returns it.
                return StartActivityInner(x => intent, null);
            }
            catch (ActivityNotFoundException ex)
            {
                throw new System.Exception($"Nie znaleziono aplikacji do obsługi wiadomości e-mail.", ex);
            }
        }

        /// <summary>
        /// The builder fills a new EmailModel, which is then sent and held by this service until
        /// OnEmailActivityResult disposes it.
        /// </summary>
        public Task SendEmail(Action<IEmailModel> emailBuilder)
        {
            Guard.ArgumentNotNull(emailBuilder, nameof(emailBuilder));

            var email = new EmailModel();
            emailBuilder(email);
            return SendEmail(email);
        }

        public IEmailModel CreateEmailModel()
        {
            return new EmailModel();
        }

        public IFileInfo CreateAttachment(string uri)
        {
            return EmailModel.Attachment(uri);
        }

        public IFileInfo CreateAttachment(Uri uri)
        {
            return EmailModel.Attachment(uri);
        }

        public IFileInfo CreateAttachment(string base64, string name)
        {
            return EmailModel.Attachment(base64, name);
        }

        public void PhoneCall(string number)
        {
            DeviceHelper.OpenUri(new Uri($"tel:{number}"));
        }

        public void SendSms(string number)
        {
            DeviceHelper.OpenUri(new Uri($"sms:{number}"));
        }

        /// <summary>
        /// The task completes with true whatever e holds. The stored model is then disposed through
        /// IDisposable and cleared, and any exception from these steps is passed to the task.
        /// </summary>
        private void OnEmailActivityResult(TaskCompletionSource<bool> tcs, ActivityResultEventArgs e, object additionalData)
        {
            m_activityResult = null;
            try
            {
                tcs.SetResult(true);
                ((IDisposable)m_emailModel)?.Dispose();
                m_emailModel = null;
            }
            catch (System.Exception ex)
            {
                tcs.SetException(ex);
            }
        }

        private global::Android.Net.Uri ToAttachmentUri(IFileInfo file)
        {
            if (file.Uri.StartsWith("file:/"))
            {
                return global::Android.Net.Uri.Parse(file.Uri);
            }

            return global::Android.Net.Uri.Parse("file://" + file.Uri);
        }

        /// <summary>
        /// Removes every element with the given tag name, content included, by repeatedly asking
        /// FindTags for the first match from the start and cutting out its span. For
        /// &lt;style&gt;p{}&lt;/style&gt;&lt;p&gt;x&lt;/p&gt;, one pass removes the style block and
        /// the next finds nothing, returning &lt;p&gt;x&lt;/p&gt;. The loop ends when no complete
        /// element is left, including when an opening tag lacks its closing tag; that opening tag
        /// stays in the text.
        /// </summary>
        private string RemoveSpecifiedNodes(string html, string tag)
        {
            Guard.ArgumentNotNullOrEmpty(html, nameof(html));
            Guard.ArgumentNotNullOrEmpty(tag, nameof(tag));

            HtmlTag[] tags = null;
            do
            {
                // The empty check matters once every character has been removed, because FindTags
                // rejects empty input.
                tags = string.IsNullOrEmpty(html) ? new HtmlTag[0] : FindTags(html, tag, 1);
                if(tags.Length > 0)
                {
                    var firstTag = tags.First();
                    html = html.Remove(firstTag.StartPosition, firstTag.Length);
                }
            } while (tags.Length > 0);

            return html;
        }

        /// <summary>
        /// Scans html left to right for elements named tag and returns their positions: at most
        /// maxResultsCount of them when it is set, or all of them when it is null.
        /// </summary>
        private HtmlTag[] FindTags(string html, string tag, int? maxResultsCount)
        {
            Guard.ArgumentNotNullOrEmpty(html, nameof(html));
            Guard.ArgumentNotNullOrEmpty(tag, nameof(tag));

            IList<HtmlTag> result = new List<HtmlTag>();
            // tagInnerName is only stored in the results; the search below uses tag exactly as
            // passed.
            string tagInnerName = tag.Replace("<", "").Replace(">", "").Replace("/", "").Trim();

            for (int currentIndex = 0; currentIndex < html.Length;)
            {
                var length = 0;
                var contentLength = 0;
                int? closingTagStart = null;
                var startTagIndex = html.IndexOf("<" + tag, currentIndex);
                if (startTagIndex < 0)
                {
                    break;
                }
                var nextClosingTagIndex = 0;
                var isSelfClosing = false;
                // The opening tag ends at whichever comes first of > and />. Because /> contains
                // >, a self-closing <br/> yields /> at 3 and > at 4, so the smaller /> wins and
                // the tag counts as self-closing.
                var tagEnd = html.IndexOf(">", startTagIndex);
                var selfClosingTagEnd = html.IndexOf("/>", startTagIndex);
                // With neither marker the opening tag is unfinished, so the scan stops and returns
                // what it has found so far.
                if (tagEnd < 0 && selfClosingTagEnd < 0)
                {
                    break;
                }
                if (tagEnd < 0)
                {
                    nextClosingTagIndex = selfClosingTagEnd;
                    isSelfClosing = true;
                }
                else if (selfClosingTagEnd < 0)
                {
                    nextClosingTagIndex = tagEnd;
                    isSelfClosing = false;
                }
                else if (tagEnd > selfClosingTagEnd)
                {
                    nextClosingTagIndex = selfClosingTagEnd;
                    isSelfClosing = true;
                }
                else
                {
                    nextClosingTagIndex = tagEnd;
                    isSelfClosing = false;
                }

                string fullClosingTag = "</" + tag + ">";
                if (!isSelfClosing)
                {
                    // For <style>a{}</style>: start 0, > at 6, closing tag at 10, so the content
                    // length is 10 - 6 - 1 = 3 and the total length is 10 + 8 = 18. An opening tag
                    // with no matching closing tag ends the scan.
                    closingTagStart = html.IndexOf(fullClosingTag, tagEnd);
                    if (closingTagStart.Value < 0)
                    {
                        break;
                    }
                    contentLength = closingTagStart.Value - tagEnd - 1;
                    length = (closingTagStart.Value - startTagIndex) + fullClosingTag.Length;
                }
                else
                {
                    contentLength = 0;
                    // A self-closing length runs through both characters of />, e.g. 5 for <br/>
                    // at 0.
                    length = ((selfClosingTagEnd + 2) - startTagIndex);
                }

                result.Add(new HtmlTag
                {
                    Tag = tagInnerName,
                    IsSelfClosing = isSelfClosing,
                    StartPosition = startTagIndex,
                    ContentLength = contentLength,
                    Length = length
                });

                currentIndex += length;

                // With RemoveSpecifiedNodes passing 1, the scan stops at the first element found.
                if (maxResultsCount.HasValue && result.Count >= maxResultsCount.Value)
                {
                    break;
                }
            }

            return result.ToArray();
        }
    }
}
