/*
 * Offers a fixed catalog of "add" shortcuts (documents, events, orders, card-index entries) that
 * the user can save as application shortcuts. The catalog is built lazily once per view model
 * instance from the supported kinds in settings. It is then filtered per request either by a
 * free-text search or by a group chosen in the nested filter view model. Pressing Enter opens the
 * create-shortcut card prefilled with the item's address and display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.Magazyn;
using Allaren.Collections.ObjectModel;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.Articles;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;
using TalteZa.Data;
using TalteZa.Modules.ApplicationShortcuts.Controllers;
using DictionaryVM = TalteZa.UI.ViewModels.DictionaryVM;

namespace TalteZa.Modules.ApplicationShortcuts.ViewModels
{
    [UIController(typeof(PredefinedShortcutsController))]
    public class PredefinedShortcutsVM : ListVM
    {
        /// <summary>
        /// Group captions are read from resources once per type. The group filter compares by
        /// string equality, so items and filter options must use these same instances' values.
        /// </summary>
        private static readonly string GroupDocuments = Names.Documents;
        private static readonly string GroupEvents = Names.Events;
        private static readonly string GroupOrders = Names.OrdersCaption;
        private static readonly string GroupCardIndexes = Names.CardIndexes;
        private IList<PredefinedShortcutDefinitionListItemVM> _definitions;

        public PredefinedShortcutsVM() : base(true)
        {
            // The lambda reads Filter each time the source is queried, so it sees the filter view
            // model assigned a few lines below and any later changes to its Group.
            Items = new ReportSource<PredefinedShortcutDefinitionListItemVM, PredefinedShortcutDefinitionListItemVM>(x => DefinitionsSource(x, Filter?.Filter as PredefinedShortcutsDefinitionsFilter), x => x);
            EnterAction = () =>
            {
                if (!(FocusedItem is PredefinedShortcutDefinitionListItemVM item)) return;

                // new Uri throws if an item's Address is not an absolute URI.
                CardManager.ShowCreateApplicationShortcutCard(new Uri(item.Address), item.DisplayName);
            };

            Filter = new PredefinedShortcutsDefinitionsFilterVM(nameof(PredefinedShortcutsDefinitionsFilter));
        }

        public override string ToString() => Names.AddFromPredefinedShortcuts;

        /// <summary>
        /// The list is built on the first call and reused afterwards, so settings changes made
        /// later are not reflected in this instance. Within each group a generic "add" entry comes
        /// first, followed by one entry per supported kind. Articles are the exception: they only
        /// get per-kind entries, followed by the client entry.
        /// </summary>
        private IList<PredefinedShortcutDefinitionListItemVM> GetOrCreateDefinitions()
        {
            if (_definitions == null)
            {
                _definitions = new List<PredefinedShortcutDefinitionListItemVM>();
                _definitions.Add(new PredefinedShortcutDefinitionListItemVM(TypDanychRekordu.Dokument) { Name = Names.AddDocument, Group = GroupDocuments });

                foreach (var kind in SettingsManager.Current.SupportedDocuments)
                {
                    var document = new DocumentVM(new Document { EKindId = kind });
                    // The per-kind caption is the format string filled with the document view
                    // model's lower-cased ToString.
                    _definitions.Add(new PredefinedShortcutDefinitionListItemVM(document.Model) { Name = string.Format(Names.PredefinedShortcutsDefinitionsVM_GetOrCreateDefinitions_Dodaj_0, document.ToString().ToLower()), Group = GroupDocuments });
                }

                _definitions.Add(new PredefinedShortcutDefinitionListItemVM(TypDanychRekordu.Zdarzenie) { Name = Names.AddEvent, Group = GroupEvents });

                foreach (var kindId in SettingsManager.Current.SupportedEvents)
                    _definitions.Add(new PredefinedShortcutDefinitionListItemVM(TypDanychRekordu.Zdarzenie, kindId) { Name = string.Format(Names.PredefinedShortcutsDefinitionsVM_GetOrCreateDefinitions_Dodaj_0, DbDictionaries.GetEventKind(kindId)?.Name?.ToLower()), Group = GroupEvents });

                _definitions.Add(new PredefinedShortcutDefinitionListItemVM(TypDanychRekordu.Zamowienie) { Name = Names.AddOrderCaption, Group = GroupOrders });

                foreach(var type in SettingsManager.Current.SupportedOrders)
                {
                    var order = new OrderVM(new Order { EType = type });
                    _definitions.Add(new PredefinedShortcutDefinitionListItemVM(order.Model) { Name = string.Format(Names.PredefinedShortcutsDefinitionsVM_GetOrCreateDefinitions_Dodaj_0, order.ToString().ToLower()), Group = GroupOrders });
                }

                foreach (var kind in ArticleHelper.SupportedKindsForCreate)
                    _definitions.Add(new PredefinedShortcutDefinitionListItemVM(TypDanychRekordu.Towar, (int)kind) { Name = string.Format(Names.PredefinedShortcutsDefinitionsVM_GetOrCreateDefinitions_Dodaj_0, ArticleHelper.GetKindName(kind)?.ToLower()), Group = GroupCardIndexes });

                _definitions.Add(new PredefinedShortcutDefinitionListItemVM(TypDanychRekordu.Klient) { Name = Names.AddClient, Group = GroupCardIndexes });
                
            }

            return _definitions;
        }

        private IList<PredefinedShortcutDefinitionListItemVM> DefinitionsSource(string universalFilter, PredefinedShortcutsDefinitionsFilter filter)
        {
            var result = GetOrCreateDefinitions();

            // A non-empty free-text search takes precedence and ignores the group filter entirely.
            // An item is kept when either its Name or its Group passes the predicate.
            if (!string.IsNullOrEmpty(universalFilter))
            {
                var filterPredicate = FilterBuildHelper.CreateFilter(universalFilter ?? string.Empty, true);

                result = result.Where(x => filterPredicate(x.Name) || filterPredicate(x.Group)).ToList();
            }
            else if ((filter?.IsActive) == true && !string.IsNullOrEmpty(filter.Group))
            {
                result = result.Where(x => x.Group == filter.Group).ToList();
            }

            return result;
        }

        public class PredefinedShortcutsDefinitionsFilter : IFilter
        {
            /// <summary>
            /// The filter is active only when a group is selected. Clearing it to null or empty
            /// makes every group visible again.
            /// </summary>
            public bool IsActive => !string.IsNullOrEmpty(Group);

            public string Group { get; set; }


            public PredefinedShortcutsDefinitionsFilter()
            { }
        }

        public class PredefinedShortcutsDefinitionsFilterVM : TalteZa.UI.ViewModels.FilterVM<PredefinedShortcutsDefinitionsFilter>
        {
            [UILayout(0, 0)]
            [UILookup(nameof(ClientPeopleDictionary), DataSourceSelectedItemMember = nameof(FocusedItem))]
            public string Group
            {
                get => Model.Group;
                set => SetValue(nameof(Group), () => Model.Group, v => Model.Group = v, value);
            }

            [UIBrowsable(false)]
            public string[] GroupDefinitions => new[] { GroupDocuments, GroupEvents, GroupOrders, GroupCardIndexes };

            /// <summary>
            /// Each lookup entry uses the group caption as both key and display, sorted by display.
            /// The selected value is therefore the same string that DefinitionsSource compares
            /// against.
            /// </summary>
            [UIBrowsable(false)]
            public DictionaryVM ClientPeopleDictionary => new DictionaryVM(GroupDefinitions.Select(x => new DisplayVM(x, x)).OrderBy(x => x.Display).ToList(), true);

            public PredefinedShortcutsDefinitionsFilterVM(string filterName) : base(filterName)
            { }

            /// <summary>
            /// Clearing resets Group through its setter, so the change goes through SetValue like a
            /// user edit.
            /// </summary>
            protected override void ClearCore() => Group = null;
        }
    }    
}
