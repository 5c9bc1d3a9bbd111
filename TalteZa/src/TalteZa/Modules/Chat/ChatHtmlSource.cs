/*
 * A ReportSource that renders the loaded chat messages as a single HTML document. Each loaded
 * portion raises PortionLoaded, then a background task appends those messages to a shared
 * StringBuilder under a lock and rebuilds the full page. The new page is posted to the UI as
 * Content, which raises ContentChanged, and RequestRefresh is called when the task ends. The last
 * date and last sender carry over between portions, so separators continue correctly across
 * portion boundaries.
 */
using Allaren.Logic;
using Allaren.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Allaren.Collections.ObjectModel;
using TalteZa.Modules.Chat.ViewModels;
using ELMEVEX.Utils;
using System.Text.RegularExpressions;
using Allaren.Data;
using TalteZa.Services;

namespace TalteZa.Modules.Chat
{
    public class ChatHtmlSource<TItemModel> : ReportSource<TItemModel, MessageListItemVM>
    {
        #region public properties

        public event EventHandler<IList<MessageListItemVM>> PortionLoaded;

        public Action<string> JavascriptCallRequested { get; set; }

        public event EventHandler ContentChanged;

        public string Content
        {
            get
            {
                // Reading Count makes the source load, so the first read of Content starts loading
                // and returns the placeholder until the first portion has been rendered.
                _ = this.Count;

                return m_content;
            }
            set
            {
                m_content = value;
                ContentChanged?.Invoke(this, EventArgs.Empty);
            }

        }
        private string m_content = "<div style='position:absolute; width:100%; height:100%;'><div style='position:relative; top:50%; left:50%; transform:translate(-50%,-50%);'>ładowanie...</div></div>";

        #endregion

        #region private fields

        private StringBuilder m_contentBuilder = new StringBuilder();
        private DateTime? m_lastDate = null;
        private string m_lastSender = null;
        /// <summary>
        /// Highest message id rendered so far.
        /// </summary>
        private int maxId;
        private HashSet<int> m_messagesHashSet = new HashSet<int>();
        private readonly object m_contentLock = new object();

        #endregion

        #region ctor

        public ChatHtmlSource(Func<string, IList<TItemModel>> searchListProvider, Func<TItemModel, MessageListItemVM> mapper, int loadWindoSize = 100) : base(searchListProvider, mapper, loadWindoSize) { }

        #endregion

        #region private/protected methods

        protected override int LoadCore(ref MessageListItemVM[] collection, int index, int count)
        {
            var r = base.LoadCore(ref collection, index, count);

            try
            {
                // Exceptions from handlers are swallowed so they cannot stop the load.
                this.PortionLoaded?.Invoke(this, collection);
            }
            catch { }

            // A ref parameter cannot be captured by a lambda, so the array is copied to a local
            // first.
            var loaded = collection;

            Task.Run(() =>
            {
                IList<MessageListItemVM> rows = new List<MessageListItemVM>();

                // Clamps the range to the array length. For example, with index 100, count 100 and
                // length 150, rows 100 to 149 are rendered.
                var messagesCount = Math.Min(loaded?.Length ?? 0, index + count);

                for (int i = index; i < messagesCount; i++)
                {
                    rows.Add(loaded[i]);
                }

                // Serializes the background tasks so the shared builder and the last date and
                // sender are not updated concurrently.
                lock (m_contentLock)
                {
                    this.PrepareContent(rows.ToArray(), index, messagesCount);
                }
            })
            .ContinueWith(t => RequestRefresh());


            return r;
        }

        private void PrepareContent(MessageListItemVM[] collection, int index, int count)
        {
            // Only the first portion adds the page header: the empty-list text when there are no
            // messages, otherwise the styles and scripts.
            if (index == 0)
            {
                if (collection.Length == 0)
                {
                    m_contentBuilder.Append("<div>Brak wiadomości do wyświetlenia</div>");
                }
                else
                {
                    m_contentBuilder.Append(ChatTemplates.Styles);
                    m_contentBuilder.Append(ChatTemplates.Scripts);
                }
            }

            // Messages are ordered by sending date within this portion only.
            var messages = collection
                .OrderBy(x => x?.SendingDate).ToList();

            foreach (var msg in messages)
            {
                // For messages from A at 10:00, A at 10:05 and B at 10:06 on one day, the date is
                // written once, A's name once, and B's name once.
                var appendDateChangedBorder = !m_lastDate.HasValue || (msg.SendingDate.Date != m_lastDate.Value.Date);
                var appendSenderChangedBorder = m_lastSender != null ? m_lastSender != msg.SenderName : true;

                m_lastDate = msg.SendingDate;
                m_lastSender = msg.SenderName;

                var side = msg.IsOutgoing ? " outgoing" : "";
                if (appendDateChangedBorder)
                    m_contentBuilder.Append($"<div class='date'>{msg.SendingDate:d}</div>");
                if (appendSenderChangedBorder)
                    m_contentBuilder.Append($"<div class='sender{side}'>{System.Net.WebUtility.HtmlEncode(msg.SenderName)}</div>");
                // Content is HTML-encoded before links are inserted, so only the anchor tags added
                // afterwards remain live markup; the title shows the general date and time format.
                m_contentBuilder.Append($"<div class='message{side}' title='{msg.SendingDate:g}'>{ReplaceUrlsWithLinks(System.Net.WebUtility.HtmlEncode(msg.Content))}</div>");

                if (msg.Model.Id > maxId)
                {
                    maxId = msg.Model.Id;
                }
            }

            var bodyStyle = "";

            // The whole document is rebuilt from the accumulated builder on every portion, with
            // the scroll-down script appended at the end.
            var content = $"<html><body style=\"{bodyStyle}\">{m_contentBuilder.ToString()}{ChatTemplates.ScrollDownScript}</body></html>";

            // Posting to the UI makes the Content setter, and so ContentChanged, run there rather
            // than on the background task.
            UIManager.Post(this, () => this.Content = content);
        }

        private string ReplaceUrlsWithLinks(string text)
        {
            // Matches one of the listed schemes followed by ://, word or hyphen characters, then
            // an optional run of path characters that may include spaces. Each match becomes both
            // the href and the text of an anchor.
            var regex = new Regex(@"\b((http|https|ftp|mailto|allaren|vendo)://)+[\w-]+([\w- ./?%&=\:$#]*)?");

            return regex.Replace(text, m =>
            {
                return $"<a href='{m}'>{m}</a>";
            });
        }

        #endregion
    }
}
