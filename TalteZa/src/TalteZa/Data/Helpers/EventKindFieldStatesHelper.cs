using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.Data;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    /// <summary>
    /// Klasa do zarządzania widocznością pól zdarzenia w zależności
    /// od rodaju zdarzenia, zdefiniowanego w tabeli DbKartaRodzajZdarzenia
    /// </summary>
    public class EventKindFieldStatesHelper : FieldStatesHelper
    {
        /// <summary>
        /// Cache utworzonych helperów
        /// </summary>
        private static IDictionary<int, EventKindFieldStatesHelper> s_cache = new Dictionary<int, EventKindFieldStatesHelper>();

        /// <summary>
        /// Znacznik dostępu do s_cache
        /// </summary>
        private static object s_cacheLocker = new object();

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="eventKind">Id obiektu w tabeli DbKartaRodzajZdarzenia</param>
        public EventKindFieldStatesHelper(int eventKind, Func<string, string> displayNameProvider = null) : base(eventKind, displayNameProvider)
        {
            EventKind item = DbDictionaries.GetEventKind(eventKind) as EventKind;
            if (item == null)
                throw new Exception("Błędny rodzaj zdarzenia");

            string flagsString = item.ValueSettingsArray.ElementAtOrDefault(27);
            try
            {
                var flagsDic = flagsString?.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(x => { var y = x.Split(new[] { '=' }); return new { Key = y[0], Value = y[1] }; })
                        .ToDictionary(x => DataHelper.Parse<eZdarzeniaKartaPole>(x.Key), x => x.Value);
                foreach (var key in (eZdarzeniaKartaPole[])Enum.GetValues(typeof(eZdarzeniaKartaPole)))
                    Set(key, () => ToFieldSetting(flagsDic.TryGetValueDefault(key, "0")));
            }
            catch (Exception e)
            {
                throw new Exception("Wystąpił błąd podczas przetwarzania ustawień widoczności pól zdarzenia", e);
            }
        }

        /// <summary>
        /// Zwraca helper dla danego rodzaju, albo tworzy nowy i zapisuje go w cache
        /// </summary>
        /// <param name="kindId">Id obiektu w tabeli DbKartaRodzajZdarzenia</param>
        public static EventKindFieldStatesHelper GetHelper(int kindId)
        {
            lock (s_cacheLocker)
            {
                EventKindFieldStatesHelper res;
                if (!s_cache.TryGetValue(kindId, out res))
                {
                    res = new EventKindFieldStatesHelper(kindId);
                    s_cache[kindId] = res;
                }

                return res;
            }
        }

        /// <summary>
        /// Usuwa dany helper z cache
        /// </summary>
        /// <param name="kindId">Id obiektu w tabeli DbKartaRodzajZdarzenia</param>
        public static void ClearCache(int kindId)
        {
            lock (s_cacheLocker)
            {
                if (s_cache.ContainsKey(kindId))
                    s_cache.Remove(kindId);
            }
        }

        /// <summary>
        /// Usuwa wszystkie helper z cache
        /// </summary>
        public static void ClearCache()
        {
            lock (s_cacheLocker)
            {
                s_cache.Clear();
            }
        }

        private FieldSetting ToFieldSetting(string value)
        {
            return new FieldSetting((EFieldState)ModelManager.FromString<eZdarzenieKartaPoleState>(value));
        }
    }
}
