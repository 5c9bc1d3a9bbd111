/*
 * Offers a selectable list of predefined "add" actions, grouped as documents, events, orders and
 * card indexes, from which one is picked to create a shortcut. InitializeAsync wires the list
 * source, the Enter action and the group filter. The source builds the definitions once per
 * instance from document kinds, supported event and order settings and article kinds, then narrows
 * them by search text or by the selected group. Enter opens the create-shortcut card with the
 * chosen action's address and name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Filters;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.Modules.Orders.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Allaren.UI.Windows;
using Allaren.Utils;

namespace Allaren.Modules.ApplicationShortcuts.UI.ViewModels
{
    public class PredefinedShortcutsController : TalteZa.UI.Controllers.ListController
    {
    }
    [UIController(typeof(PredefinedShortcutsController))]
    public class PredefinedShortcutsVM : ListVM, IInitializeAsync
    {
        /// <summary>
        /// Group labels are translated once per process and serve both as item groups and as filter
        /// values, so the equality test in DefinitionsSource compares the same strings.
        /// </summary>
        private static readonly string GroupDocuments = NetTranslationsHelper._TX("Dokumenty");
        private static readonly string GroupEvents = NetTranslationsHelper._TX("Zdarzenia");
        private static readonly string GroupOrders = NetTranslationsHelper._TX("Zlecenia");
        private static readonly string GroupCardIndexes = NetTranslationsHelper._TX("Kartoteki");

        /// <summary>
        /// Filled by the first GetOrCreateDefinitions call and reused afterwards, so later changes
        /// to kinds or settings do not show until a new view model is made.
        /// </summary>
        private IList<PredefinedShortcutDefinitionListItemVM> _definitions;

        /// <summary>
        /// Marked obsolete as an error, pointing to AllarenAsyncClassFactory; Items, EnterAction
        /// and Filter are set only in InitializeAsync.
        /// </summary>
        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public PredefinedShortcutsVM() : base(true)
        {
            IsSelectMode = true;
        }

        public async Task InitializeAsync()
        {
            // The source reads Filter on each load, so the filter assigned at the end of this
            // method is seen; a filter model of another type reaches DefinitionsSource as null.
            Items = new ReportSource<PredefinedShortcutDefinitionListItemVM, PredefinedShortcutDefinitionListItemVM>(
                x => DefinitionsSource(x, (Filter?.Filter as PredefinedShortcutsDefinitionsFilter)),
                x => x);

            EnterAction = async () =>
            {
                if (FocusedItem != null)
                {
                    if (FocusedItem is PredefinedShortcutDefinitionListItemVM vm)
                    {
                        CardManager.ShowCreateApplicationShortcutCard(new Uri(vm.Address), vm.DisplayName);
                    }
                }
            };

            Filter = await AllarenAsyncClassFactory.Create<PredefinedShortcutsDefinitionsFilterVM>(x => x.SetInitializationParameters(nameof(PredefinedShortcutsDefinitionsFilter), this));
        }

        public override string ToString() => NetTranslationsHelper._TX("Dodaj akcję");

        /// <summary>
        /// The list runs in this order: for documents, events and orders in turn, a generic entry
        /// then one per kind; after them come articles per kind and finally clients. Each document
        /// kind needs a DocumentVM built and awaited to get its display name.
        /// </summary>
        private async Task<IList<PredefinedShortcutDefinitionListItemVM>> GetOrCreateDefinitions()
        {
            if (_definitions == null)
            {
                _definitions = new List<PredefinedShortcutDefinitionListItemVM>();

                _definitions.Add(new PredefinedShortcutDefinitionListItemVM(API.DTO.TypDanychRekordu.Dokument)
                {
                    Name = NetTranslationsHelper._TX("Dodaj dokument"),
                    Group = GroupDocuments
                });
                foreach (var documentKind in AllarenDictionaries.GetDocumentKinds(PredefinedFilters.Documents.ListAdd))
                {
                    var documentVM = await AllarenAsyncClassFactory.CreateEntityVM<DocumentVM, TalteZa.Entities.Document>(
                        new TalteZa.Entities.Document { EKindId = documentKind.EdocumentKind }, null);

                    _definitions.Add(new PredefinedShortcutDefinitionListItemVM(documentVM.Model)
                    {
                        Name = string.Format(NetTranslationsHelper._TX("Dodaj {0}"), documentVM.ToString().ToLower()),
                        Group = GroupDocuments
                    });
                }

                _definitions.Add(new PredefinedShortcutDefinitionListItemVM(API.DTO.TypDanychRekordu.Zdarzenie)
                {
                    Name = NetTranslationsHelper._TX("Dodaj zdarzenie"),
                    Group = GroupEvents
                });
                // An event kind missing from the dictionary leaves the name argument null, giving
                // just "Dodaj " with a trailing space.
                foreach (var eventType in AllarenSettingsManager.Current.SupportedEventsSettings.Select(x => x.EventKind))
                {
                    _definitions.Add(new PredefinedShortcutDefinitionListItemVM(API.DTO.TypDanychRekordu.Zdarzenie, eventType)
                    {
                        Name = string.Format(NetTranslationsHelper._TX("Dodaj {0}"), AllarenDictionaries.GetEventKind(eventType)?.Name?.ToLower()),
                        Group = GroupEvents
                    });
                }

                _definitions.Add(new PredefinedShortcutDefinitionListItemVM(API.DTO.TypDanychRekordu.Zlecenie)
                {
                    Name = NetTranslationsHelper._TX("Dodaj zlecenie"),
                    Group = GroupOrders
                });
                foreach (var orderKind in AllarenSettingsManager.Current.SupportedOrdersSettings)
                {
                    // A transient Order of the kind's type is made only to get its display name
                    // and to define the item.
                    var order = new TalteZa.Entities.Order { EType = orderKind.Type };
                    _definitions.Add(new PredefinedShortcutDefinitionListItemVM(order)
                    {
                        Name = string.Format(NetTranslationsHelper._TX("Dodaj {0}"), order.ToString().ToLower()),
                        Group = GroupOrders
                    });
                }

                foreach (var articleKind in AllarenDictionaries.GetArticleKinds(PredefinedFilters.Articles.ListAdd))
                {
                    _definitions.Add(new PredefinedShortcutDefinitionListItemVM(API.DTO.TypDanychRekordu.Towar, articleKind.Id)
                    {
                        Name = string.Format(NetTranslationsHelper._TX("Dodaj {0}"), articleKind.Name.ToLower()),
                        Group = GroupCardIndexes
                    });
                }

                _definitions.Add(new PredefinedShortcutDefinitionListItemVM(API.DTO.TypDanychRekordu.Klient)
                {
                    Name = NetTranslationsHelper._TX("Dodaj klient"),
                    Group = GroupCardIndexes
                });
            }

            return _definitions;
        }
        /// <summary>
        /// Search text takes precedence: when non-empty, items whose Name or Group match it are
        /// kept and the group filter is ignored. Otherwise an active filter keeps items whose Group
        /// equals the selected label exactly, and with neither all definitions are returned. Both
        /// narrowing cases return new lists, leaving the cache intact.
        /// </summary>
        private async Task<IList<PredefinedShortcutDefinitionListItemVM>> DefinitionsSource(string universalFilter, PredefinedShortcutsDefinitionsFilter filter)
        {
            var definitions = await GetOrCreateDefinitions();

            if (!string.IsNullOrEmpty(universalFilter))
            {
                var filterFunc = FilterBuildHelper.CreateFilter(universalFilter ?? string.Empty, true);
                definitions = definitions.Where(x => filterFunc(x.Name) || filterFunc(x.Group)).ToList();
            }
            else if (filter != null && filter.IsActive && !string.IsNullOrEmpty(filter.Group))
            {
                definitions = definitions.Where(x => x.Group == filter.Group).ToList();
            }

            return definitions;
        }

        public class PredefinedShortcutsDefinitionsFilter : ListFilter
        {
            /// <summary>
            /// Active only while a group is chosen; the empty string counts as none.
            /// </summary>
            public bool IsActive => !string.IsNullOrEmpty(Group);
            public string Group { get; set; }
        }

        [UIIcon(IconProperty = "Icon")]
        public class PredefinedShortcutsDefinitionsFilterVM : FilterVM<PredefinedShortcutsDefinitionsFilter>
        {
            private IItemLookup _groupLookup;

            [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
            public PredefinedShortcutsDefinitionsFilterVM() : base()
            {
            }

            [DisplayName("Grupa")]
            [UILayout(0, 0)]
            [Allaren.UI.Attributes.VendoUILookup(nameof(ClientPeopleDictionary))]
            public string Group
            {
                get => Model.Group;
                set => SetValue(nameof(Group), () => Model.Group, v => Model.Group = v, value);
            }

            [UIBrowsable(false)]
            public string[] GroupDefinitions => new[] { GroupDocuments, GroupEvents, GroupOrders, GroupCardIndexes };
            /// <summary>
            /// Built once per filter view model from the four group labels, sorted by display text.
            /// </summary>
            [UIBrowsable(false)]
            public IItemLookup ClientPeopleDictionary => _groupLookup ?? (_groupLookup = AllarenUILookup.Create(() => GroupDefinitions.Select(x => new DisplayVM(x, x)).OrderBy(x => x.Display).ToList(), false));
        }
    }
}
