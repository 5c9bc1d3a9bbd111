/*
 * Keeps the client-side state of a server-described view: data sources for list elements,
 * key/value pairs for dictionary elements, and the current string value of each editable element,
 * all keyed by the element objects first received. The constructor sorts the elements into these
 * three maps by type. RefreshValues matches a newer element set against the stored keys through
 * ViewProcedureDataHelper.GetElementHashCode. GetActionQuery sends the current values back with
 * the address and context, and dictionary elements sit in both Dictionaries and Values so their
 * chosen key is sent too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.UI;
using ELMEVEX.Utils;
using Allaren.API.DTO;
using Allaren.API.DTO.Interfejsy;
using Allaren.UI.ViewProcedure;

namespace TalteZa.Modules.ViewProcedures
{
    public class ViewProcedureData
    {
        #region Fields

        public string CurrentAddress { get; }

        public List<KluczWartoscDTO> Context { get; }

        public bool IsScannerSupported { get; }

        #endregion

        #region Properties

        public IDictionary<WidokElementDTO, string> Values { get; } = new Dictionary<WidokElementDTO, string>();

        public IDictionary<WidokElementDTO, IEnumerable<KeyValuePair<string, string>>> Dictionaries = new Dictionary<WidokElementDTO, IEnumerable<KeyValuePair<string, string>>>();

        public IDictionary<WidokElementDTO, VIewProcedureListDataSource> Lists { get; } = new Dictionary<WidokElementDTO, VIewProcedureListDataSource>();

        #endregion

        #region Constructor

        /// <summary>
        /// The address is validated before anything is stored; context must be non-null because
        /// ToList is called on it directly.
        /// </summary>
        public ViewProcedureData(string currentAddress, KluczWartoscDTO[] context, bool isScannerSupported, IList<WidokElementDTO> elements)
        {
            Guard.ArgumentNotNullOrWhiteSpace(currentAddress, nameof(currentAddress));
            CurrentAddress = currentAddress;
            Context = context.ToList();
            IsScannerSupported = isScannerSupported;

            Initialize(elements);
        }

        #endregion

        #region Methods

        public void RefreshValues(IEnumerable<WidokElementDTO> elements)
        {
            // Keys are structural hashes, so an element from a newer response matches a stored one
            // even when it is a different object; GroupBy keeps the first of any elements sharing
            // a hash, where ToDictionary alone would throw on the duplicate key.
            var dict = elements
                .Where(x =>
                    x.Typ == WidokElementTyp.Rozwijane ||
                    x.Typ == WidokElementTyp.Wielowierszowe ||
                    x.Typ == WidokElementTyp.EdycjaKalendarza ||
                    x.Typ == WidokElementTyp.EdycjaGodziny ||
                    x.Typ == WidokElementTyp.EdycjaZlozonej ||
                    x.Typ == WidokElementTyp.EdycjaZlozonejRozwijana ||
                    x.Typ == WidokElementTyp.Slownik ||
                    x.Typ == WidokElementTyp.Lista ||
                    x.Typ == WidokElementTyp.CheckBox ||
                    x.Typ == WidokElementTyp.Przelacznik)
                .GroupBy(x => ViewProcedureDataHelper.GetElementHashCode(x))
                .ToDictionary(x => x.Key, x => x.First());

            // Only keys already stored are visited, so elements new in this response are never
            // added and stored ones with no match are dropped; keys are copied with ToList so the
            // map can change inside the loop.
            foreach (var element in Dictionaries.Keys.ToList())
            {
                int hash = ViewProcedureDataHelper.GetElementHashCode(element);
                if (dict.ContainsKey(hash))
                {
                    // A row with cells ["A", "Alpha"] yields ("A", "Alpha"); a single-cell row
                    // ["A"] yields ("A", "A").
                    var newDictionary = dict[hash].Dane.Dane.Select(y => new KeyValuePair<string, string>(y.Wartosci[0],
                            y.Wartosci.Length > 1 ? y.Wartosci[1] : y.Wartosci[0]))
                        .ToList();
                    Dictionaries[element] = newDictionary;
                }
                else
                {
                    Dictionaries.Remove(element);
                }
            }

            foreach (var element in Lists.Keys.ToList())
            {
                int hash = ViewProcedureDataHelper.GetElementHashCode(element);
                if (dict.ContainsKey(hash))
                {
                    Lists[element] = new VIewProcedureListDataSource(dict[hash].Dane);
                }
                else
                {
                    Lists.Remove(element);
                }
            }

            // The hash ignores Wartosc for every type in the filter, so an element whose value
            // changed still matches and its new value replaces the old one; dictionary elements
            // take the raw Wartosc here, without the first-entry fallback Initialize applies.
            foreach (var element in Values.Keys.ToList())
            {
                int hash = ViewProcedureDataHelper.GetElementHashCode(element);
                if (dict.ContainsKey(hash))
                {
                    Values[element] = dict[hash].Wartosc;
                }
                else
                {
                    Values.Remove(element);
                }
            }
        }

        public WidokZapytanieDTO GetActionQuery(string action = null, string activeMember = null)
        {
            // Elements without an ID are left out of the submitted form data.
            var changes = Values
                .Where(x => !String.IsNullOrEmpty(x.Key.ID))
                .Select(x => new KluczWartoscDTO() { Klucz = x.Key.ID, Wartosc = x.Value })
                .ToArray();

            return ViewProcedureDataHelper.GetQuery(CurrentAddress, Context.ToArray(), action, changes, activeMember);
        }

        public T GetContextValue<T>(string key, T defaultValue = default)
        {
            // Takes the first entry whose key matches ignoring case; with none, null reaches
            // TryParseDefault together with defaultValue.
            var contextValue = Context?.FirstOrDefault(x => String.Equals(x.Klucz, key, StringComparison.OrdinalIgnoreCase));
            return DataHelper.TryParseDefault(contextValue?.Wartosc, defaultValue);
        }

        private void Initialize(IEnumerable<WidokElementDTO> elements)
        {
            foreach (var list in elements.Where(x => x.Typ == WidokElementTyp.Lista))
            {
                Lists.Add(list, new VIewProcedureListDataSource(list.Dane));
            }

            foreach (var dictionary in elements.Where(x => x.Typ == WidokElementTyp.Slownik))
            {
                var data = dictionary.Dane.Dane.Select(y => new KeyValuePair<string, string>(y.Wartosci[0],
                        y.Wartosci.Length > 1 ? y.Wartosci[1] : y.Wartosci[0]));
                Dictionaries.Add(dictionary, data);

                // A preset value is selected only if a pair with that key exists; otherwise the
                // element gets no Values entry and is left out of GetActionQuery. Comparing with
                // the default pair treats a (null, null) entry as not found.
                if (!String.IsNullOrEmpty(dictionary.Wartosc))
                {
                    var tmp = data.FirstOrDefault(y => y.Key == dictionary.Wartosc);
                    if (!tmp.Equals(default(KeyValuePair<string, string>)))
                    {
                        Values[dictionary] = tmp.Key;
                    }
                }
                else
                {
                    // With no preset value, the first entry's key becomes the selection; an empty
                    // dictionary leaves the element without a value.
                    var first = data.FirstOrDefault();
                    if (!first.Equals(default(KeyValuePair<string, string>)))
                    {
                        Values[dictionary] = first.Key;
                    }
                }
            }

            foreach (var single in elements.Where(x =>
                x.Typ == WidokElementTyp.Rozwijane ||
                x.Typ == WidokElementTyp.Wielowierszowe ||
                x.Typ == WidokElementTyp.EdycjaKalendarza ||
                x.Typ == WidokElementTyp.EdycjaGodziny ||
                x.Typ == WidokElementTyp.EdycjaZlozonej ||
                x.Typ == WidokElementTyp.EdycjaZlozonejRozwijana ||
                x.Typ == WidokElementTyp.CheckBox ||
                x.Typ == WidokElementTyp.Przelacznik))
            {
                Values.Add(single, single.Wartosc);
            }
        }
        #endregion
    }
}
