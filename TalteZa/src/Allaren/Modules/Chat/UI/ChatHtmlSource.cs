/*
 * Loads chat messages in windows through the report source base and turns them into one HTML page
 * for a browser view. After each window loads, listeners get the whole list. A background task
 * then copies that window's items and, under a lock, updates the shared page state and builds the
 * page text. That text is posted to the UI thread as Content, and setting Content raises
 * ContentChanged. A refresh is requested once the task ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.Chat.Data.Entities;
using Allaren.Modules.Chat.Logic;
using Allaren.Modules.Chat.UI.ViewModels;
using Allaren.UI;

namespace Allaren.Modules.Chat.UI
{
    public class ChatHtmlSource<TItemModel> : ReportSource<TItemModel, MessageListItemVM>
    {
        #region Eventy

        public event EventHandler<IList<MessageListItemVM>> PortionLoaded;
        public event EventHandler ContentChanged;

        #endregion

        #region Właściwości

        public Action<string> JavascriptCallRequested
        {
            get; set;
        }
        public string Content
        {
            get {
                var count = Count;
                return m_content;
            }
            set {
                m_content = value;
                ContentChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Pola
       
        /// <summary>
        /// Centered loading text shown until the first window's page replaces it.
        /// </summary>
        private string m_content = "<div style='position:absolute; width:100%; height:100%;'>"
            + "<div style='position:relative; top:50%; left:50%; transform:translate(-50%,-50%);'>ładowanie...</div></div>";
        /// <summary>
        /// Shared by all windows and not cleared here; the first window (index 0) writes the styles
        /// and scripts into it, or an empty-list message.
        /// </summary>
        private StringBuilder m_contentBuilder = new StringBuilder();
        private HashSet<int> m_messagesHashSet = new HashSet<int>();
        private DateTime? m_lastDate;
        private string m_lastSender;
        /// <summary>
        /// Highest message model id seen so far across windows.
        /// </summary>
        private int maxId;
        private readonly object m_contentLock = new object();

        #endregion

        #region Konstruktory

        public ChatHtmlSource(Func<string, Task<IList<TItemModel>>> searchListProvider,
            Func<TItemModel, MessageListItemVM> mapper, int loadWindoSize = 100)
            :base(searchListProvider, mapper, loadWindoSize)
        {
         
        }
        #endregion
        #region Metody

        protected override async Task<int> LoadCoreAsync(int index, int count)
        {
            var newCount = await base.LoadCoreAsync(index, count).ConfigureAwait(false);
            try
            {
                // Listeners get the full loaded list, not only this window; any exception they
                // throw is swallowed so the count still returns.
                PortionLoaded?.Invoke(this, _list);
            }
            catch { }
            // The list reference is taken now, so the background task reads the list as it stood
            // after this load.
            var list0 = this._list;
            Task.Run(() =>
            {
                var list = new List<MessageListItemVM>();
                // Window bounds are clipped to the list: index 100, count 100 and 150 items copy
                // items 100 to 149; a null or shorter list gives no items.
                var cnt = Math.Min(list0?.Length ?? 0, index + count);
                for (int i = index; i < cnt; i++)
                    list.Add(list0[i]);
                // Windows can finish on several tasks at once, and PrepareContent changes the
                // builder and the last date, sender and max id they share.
                lock (m_contentLock)
                    PrepareContent(list.ToArray(), index, cnt);
            }).ContinueWith(t => 
            {
                // Runs once the task ends, also when it failed.
                RequestRefresh();
            });
            // Returns before the page is built; the content arrives later through ContentChanged.
            return newCount;
        }
        private void PrepareContent(MessageListItemVM[] collection, int index, int count)
        {
            if (index == 0)
            {
                if (collection.Length == 0)
                    m_contentBuilder.Append("<div>" + FX._T("Brak wiadomości do wyświetlenia") + "</div>");
                else
                {
                    m_contentBuilder.Append(ChatTemplates.Styles);
                    m_contentBuilder.Append(ChatTemplates.Scripts);
                }
            }
            // Items are taken in sending-date order, so the last date and sender end on the newest
            // message of the window.
            foreach (var item in collection.OrderBy(x => x?.SendingDate).ToList())
            {
                bool isDateChanged = !m_lastDate.HasValue || item.SendingDate.Date != m_lastDate.Value.Date;
                bool isOtherSender = m_lastSender == null || m_lastSender != item.SenderName;
                m_lastDate = item.SendingDate;
                m_lastSender = item.SenderName;
                if (item.Model.Id > maxId)
                    maxId = item.Model.Id;
              
            }

            string style = "";
            // The page is rebuilt from the whole builder each time, so Content holds a complete
            // document rather than a fragment.
            var content = $"<html><body style=\"{style}\">{m_contentBuilder}{ChatTemplates.ScrollDownScript}</body></html>";

            // Content is set on the UI thread, where ContentChanged then fires.
            VendoUIManager.Post(this, () =>
            {
                Content = content;
            });
        }
        private string ReplaceUrlsWithLinks(string text)
        {
            System.Text.RegularExpressions.Regex regx = new System.Text.RegularExpressions.Regex(@"\b((http|https|ftp|mailto|vendo)://)+[\w-]+([\w- ./?%&=\:$#]*)?");

            return regx.Replace(text, m => $"{m.ToString()}");
        }

        #endregion
    }
}
