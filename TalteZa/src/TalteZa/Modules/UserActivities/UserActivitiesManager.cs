/*
 * Keeps a most-recent-first history of up to 20 records the user opened, fed by CardManager's
 * card-showing event and cleared whenever a profile is initialized. The single lazily created
 * instance subscribes to both events in its constructor, so nothing is recorded until Current is
 * first read. Each entry is a (type, id, label) tuple whose label carries a type prefix. The list
 * is guarded by a lock, readers get a copy, and CollectionChanged is raised after every Push and
 * Clear.
 */
using System;
using Vendo.API.DTO;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Utils;
using TalteZa.Modules.CRM.Events.Data;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Lists;
using Allaren.Logic;
using Allaren.Data;
using ELMEVEX;
using Allaren.UI;

namespace TalteZa.Modules.UserActivities
{
    public class UserActivitiesManager
    {
        /// <summary>
        /// Only these record types are recorded; each value is the prefix put before an entry's
        /// label.
        /// </summary>
        private static readonly IDictionary<TypDanychRekordu, string> s_supportedTypes = new Dictionary<TypDanychRekordu, string>
        {
            { TypDanychRekordu.Dokument, "Dokument"},
            { TypDanychRekordu.Klient, "Klient"},
            { TypDanychRekordu.Zdarzenie, "Zdarzenie"},
            { TypDanychRekordu.Zlecenie, "Zlecenie"},
            { TypDanychRekordu.Towar, "Towar"},
            { TypDanychRekordu.Chat, "Chat"}
        };

        private static UserActivitiesManager s_current;
        public static UserActivitiesManager Current => s_current ??= new UserActivitiesManager();

        public event EventHandler CollectionChanged;

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while Push runs on
        /// another thread.
        /// </summary>
        public Tuple<TypDanychRekordu, int, string>[] Activities
        {
            get
            {
                lock (m_locker)
                {
                    return m_activities.ToArray();
                }
            }
        }

        private readonly IList<Tuple<TypDanychRekordu, int, string>> m_activities = new List<Tuple<TypDanychRekordu, int, string>>();
        private readonly object m_locker = new object();

        public UserActivitiesManager()
        {
            CardManager.CardShowing += CardManager_CardShowing;
            ProfileManager.Instance.ProfileInitialized += Instance_ProfileInitialized;
        }

        /// <summary>
        /// Unsupported types are dropped here and return false, whereas Push throws for them.
        /// </summary>
        public bool TryPush(Tuple<TypDanychRekordu, int, string> activity)
        {
            if (!s_supportedTypes.ContainsKey(activity.Item1))
                return false;

            Push(activity);
            return true;
        }

        public void Push(Tuple<TypDanychRekordu, int, string> activity)
        {
            if (!s_supportedTypes.ContainsKey(activity.Item1))
                throw new Exception("Not supported type");

            var display = activity.Item3;
            // With no label given, the display name is looked up; if the lookup returns null the
            // stored label is just the prefix, for example "Klient: ".
            if (string.IsNullOrEmpty(activity.Item3))
                display = System.Threading.Tasks.Task.Run(() => ListLookupManager.Lookup(activity.Item1, activity.Item2)).GetAwaiter().GetResult()?.DisplayName; // off the UI thread: its awaits would wait for the thread this blocks
            
            lock (m_locker)
            {
                // A record already in the list is removed and re-inserted at the top, so each type
                // and id pair is kept only once and opening it again moves it first.
                var r = m_activities.FirstOrDefault(x => x.Item1 == activity.Item1 && x.Item2 == activity.Item2);
                if (r != null)
                    m_activities.Remove(r);

                m_activities.Insert(0, Tuple.Create(activity.Item1, activity.Item2, ToDisplayWithDescription(activity.Item1, display)));
                // After the new entry is inserted at the front, a list longer than 20 entries
                // drops one entry from its end, where the oldest ones sit.
                if (m_activities.Count > 20)                
                    m_activities.RemoveLastOrDefault(x => true);
            }

            OnCollectionChanged(new EventArgs());
        }

        public void Clear()
        {
            lock (m_locker)
            {
                m_activities.Clear();
            }

            OnCollectionChanged(new EventArgs());
        }

        /// <summary>
        /// Handler exceptions are swallowed, so a failing subscriber cannot make Push or Clear fail
        /// after the list has already changed.
        /// </summary>
        protected virtual void OnCollectionChanged(EventArgs args)
        {
            try
            {
                CollectionChanged?.Invoke(this, args);
            }
            catch (Exception) { }
        }

        private static string ToDisplayWithDescription(TypDanychRekordu type, string display)
        {
            if (s_supportedTypes.TryGetValue(type, out var t))
                return $"{t}: {display}";

            return display;
        }

        /// <summary>
        /// A new profile starts with an empty history.
        /// </summary>
        private void Instance_ProfileInitialized(object sender, (int Id, bool IsTemporary) e)
        {
            Clear();
        }

        /// <summary>
        /// Cards without both an id and a type are ignored; the card's display text becomes the
        /// label, and an empty one triggers the lookup in Push.
        /// </summary>
        private void CardManager_CardShowing(object sender, CardShowingEventArgs e)
        {
            if (!e.Id.HasValue || !e.Type.HasValue)
                return;

            TryPush(Tuple.Create(e.Type.Value, e.Id.Value, e.Display));
        }
    }
}
