/*
 * Builds a documents page whose tabs are one list per readable document kind, optionally narrowed
 * to a sale, purchase or warehouse group. Creation goes through an async factory.
 * SetInitializationParameters runs once to set the group, then InitializeAsync builds the
 * initializer list and awaits each factory in turn to create its tab, registering document lists
 * as children. That initializer list is then read by the title, tab availability and tab
 * switching, so those members need InitializeAsync to have run. The page header combines a
 * shortcut page name, the active list's date range and the list's own text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using FenraNix.Utils;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Utils;
using Allaren.UI.ViewModels;
using Allaren.Data.Entities;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.UI.EntityUI;
using Allaren.UI.EntityUI.Annotations;
using Allaren.Commands;
using Allaren.Modules.ApplicationShortcuts.Logic;
using Allaren.Modules.Profiles.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Logic;
using Allaren.Framework;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    [UIController(typeof(TalteZa.Modules.Documents.Controllers.DocumentsPageController))]
    public class DocumentsPageVM : AllarenPageWithTabsVM<DocumentsPageTab>, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        #region Fields

        /// <summary>
        /// Pairs each offered document kind with a factory for its tab; null until InitializeAsync,
        /// and FullName and IsTabAvailable read it without a null check, so they must not run
        /// before it.
        /// </summary>
        private IList<(EDocumentKind, Func<object, Task<object>>)> _initializers;
        ListVM _content;
        /// <summary>
        /// Lists whose FilterCreated event already has a refresh handler, so ToString subscribes
        /// each list at most once however often it runs.
        /// </summary>
        private readonly HashSet<DocumentsVM> _filterCreatedSubscribed = new HashSet<DocumentsVM>();

        #endregion

        #region Properties

        public bool ParametersInitializationDone { get; private set; }

        public override bool Available => PageAvailable(KindGroup);

        /// <summary>
        /// Maps the group to its page type; no group, or a value outside the three cases, gives the
        /// general documents page.
        /// </summary>
        public override TalteZaPageType PageType
        {
            get
            {
                if ((KindGroup is EDocumentKindGroup kindGroup))
                {
                    switch (kindGroup)
                    {
                        case EDocumentKindGroup.Sale:
                            return TalteZaPageType.SaleDocuments;
                        case EDocumentKindGroup.Purchase:
                            return TalteZaPageType.PurchaseDocuments;
                        case EDocumentKindGroup.Warehouse:
                            return TalteZaPageType.WarehouseDocuments;
                    }
                }

                return TalteZaPageType.Documents;
            }
        }

        [UIBrowsable(false)]
        public EDocumentKindGroup? KindGroup { get; private set; }
        [UITabs(ActiveViewProperty = nameof(ActiveView))]
        public IList<object> Tabs { get; private set; }
        public object ActiveView { get; set; }
        public bool TabsCanRead => Tabs?.Any() == true;
        public string FullName
        {
            get
            {
                string fullName = null;
                // A group value outside the three known ones throws rather than falling back to a
                // default name.
                if (!KindGroup.HasValue)
                    fullName = _TX("Dokumenty");
                else if (KindGroup.Value == EDocumentKindGroup.Sale)
                    fullName = _TX("Sprzedaż");
                else if (KindGroup.Value == EDocumentKindGroup.Purchase)
                    fullName = _TX("Zakup");
                else if (KindGroup.Value == EDocumentKindGroup.Warehouse)
                    fullName = _TX("Magazyn");
                else
                    throw new NotSupportedException();

                // With exactly one initializer the kind's name replaces the group name; e.g. a
                // sale group with one readable kind shows that kind's name.
                if (_initializers.Count == 1)
                    fullName = DocumentHelper.GetKindName(_initializers.First().Item1);

                return fullName;
            }
        }

        /// <summary>
        /// Null when the active view is not a ListVM, including when none is set.
        /// </summary>
        public ListVM Content => (ActiveView as ListVM);

        #endregion

        #region Constructors

        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public DocumentsPageVM()
        {
        }
        /// <summary>
        /// Stores the group that InitializeAsync then reads; a second call throws, so the group
        /// cannot change once set.
        /// </summary>
        public Task SetInitializationParameters(EDocumentKindGroup? kindGroup)
        {
            if (ParametersInitializationDone)
                throw new InvalidOperationException();

            KindGroup = kindGroup;
            ParametersInitializationDone = true;
            return Task.CompletedTask;
        }

        #endregion

        #region Methods

        public async Task InitializeAsync()
        {
            _initializers = GetTabsInitializers(KindGroup);
            Tabs = new ObservableCollection<object>();

            foreach (var initializer in _initializers)
            {
                // Each factory gets this page as its context, and tabs are awaited one at a time,
                // so tab order follows initializer order.
                var tab = await initializer.Item2(this);
                Tabs.Add(tab);

                // Tabs that are not DocumentsVM are added but not registered as children.
                if (tab is DocumentsVM documentsVM)
                    SetChild(documentsVM, true);
            }
        }
        /// <summary>
        /// Casts the active list's single kind to the tab enum; no active document list, or a list
        /// over zero or several kinds, falls back to ExternalReceptions.
        /// </summary>
        public override DocumentsPageTab GetActiveTab()
        {
            var active = GetActiveList() as DocumentsVM;
            if (active == null)
                return DocumentsPageTab.ExternalReceptions;

            var kinds = active.Kinds;
            if (kinds?.Length != 1)
                return DocumentsPageTab.ExternalReceptions;

            return (DocumentsPageTab)kinds[0];
        }
        public override void SetActiveTab(DocumentsPageTab tab)
        {
            // Tabs and kinds are matched by their integer values, so tab enum values line up with
            // kind numbers.
            var tabModel = Tabs.FirstOrDefault(x => x is DocumentsVM y && y.Kinds?.Length == 1 && (int)y.Kinds[0] == (int)tab);

            // All other tabs are dropped, leaving the chosen one as the only tab and the active
            // view.
            Tabs.Clear();
            Tabs.Add(tabModel);
            ActiveView = tabModel;
        }
        public override bool IsTabAvailable(DocumentsPageTab tab)
        {
            // True only when InitializeAsync created an initializer for the kind with the tab's
            // integer value.
            return _initializers.Any(x => (int)x.Item1 == (int)tab);
        }

        public override string ToString()
        {
            var activeList = GetActiveList();
            // Uses the active list's text only when it is non-empty; otherwise falls back to
            // FullName, then to the base text.
            if (activeList != null && !string.IsNullOrEmpty(activeList.ToString()))
            {
                var headerPrefix = (string)null;
                // The prefix comes from the user page linked to the shortcut; with no shortcut id
                // it stays null, which both interpolation and concatenation render as empty.
                if (RelatedApplicationShortcutId != null)
                {
                    var currentPage = UserPagesManager.Pages.FirstOrDefault(x => x.Id == RelatedApplicationShortcutId);
                    headerPrefix = !string.IsNullOrEmpty(currentPage?.Name) ? currentPage.Name + " - " : "";
                }

                // A filtered list puts its date range between the prefix and the list's own text,
                // joined by " - ".
                if (activeList.Filter is DocumentsVM.FilterVM filter)
                    return $"{headerPrefix}{filter.Model.DateRange.GetFriendlyString()} - {activeList}";
                // A list without a filter gets a handler that refreshes this page once a filter is
                // created, so the header can pick up the date range; HashSet.Add returns false for
                // lists already subscribed.
                if (activeList is DocumentsVM documentsList && _filterCreatedSubscribed.Add(documentsList))
                    documentsList.FilterCreated += (s, e) => Task.FromResult(UIManager.Refresh(this));

                return headerPrefix + activeList;
            }

            return AllarenDataHelper.FirstNotNullOrEmpty(FullName, base.ToString());
        }

        /// <summary>
        /// Base access needs a work mode other than warehouseman plus documents module permission.
        /// Each group also needs its own setting enabled, and purchase also needs an online unit of
        /// work; a group outside the three cases is unavailable.
        /// </summary>
        internal static bool PageAvailable(EDocumentKindGroup? kindGroup)
        {
            var profile = ProfileManager.Instance.Profile;
            var access = profile.WorkMode != TalteZaMode.Warehouseman && AllarenPermissionManager.CanAccessDocumentsModule;
            if (kindGroup is EDocumentKindGroup filterPageType)
            {
                switch (filterPageType)
                {
                    case EDocumentKindGroup.Sale:
                        return access && AllarenSettingsManager.Current.EnableSaleDocuments;
                    case EDocumentKindGroup.Purchase:
                        return access && AllarenUnitOfWork.Instance.IsOnline && AllarenSettingsManager.Current.EnablePurchaseDocuments;
                    case EDocumentKindGroup.Warehouse:
                        return access && AllarenSettingsManager.Current.EnableWarehouseDocuments;
                }
            }
            else
                return access;

            return false;
        }

        private bool CanReadByKind(EDocumentKind kind) => CanReadByKind(kind, KindGroup);

        /// <summary>
        /// Readable when the kind has read permission and, if a group is given, belongs to it; with
        /// no group any readable kind passes.
        /// </summary>
        private static bool CanReadByKind(EDocumentKind kind, EDocumentKindGroup? kindGroup)
        {
            var kindInfo = kind.GetKindInfo();
            var canRead = kindInfo.HasReadPermission;

            if ((kindGroup != null) && (kindInfo.DocumentKindGroup != kindGroup))
                canRead = false;

            return canRead;
        }

        public static IList<(EDocumentKind, Func<object, Task<object>>)> GetTabsInitializers(EDocumentKindGroup? kindGroup)
        {
            var dictionary = new List<(EDocumentKind, Func<object, Task<object>>)>();
            foreach (var documentKind in AllarenDictionaries.GetDocumentKinds(PredefinedFilters.Documents.ListSelect))
            {
                // An example profile includes every listed kind, skipping both permission and
                // group checks. Each lambda captures its own documentKind, so every factory
                // creates a list for exactly its kind.
                if (CanReadByKind(documentKind.EdocumentKind, kindGroup) || ProfileManager.Instance.Profile.IsExample)
                    dictionary.Add((documentKind.EdocumentKind, async (context) => await AllarenAsyncClassFactory.Create<DocumentsVM>(x => x.SetInitializationParameters(context, new[] { documentKind.EdocumentKind }))));
            }
            // The draft tab is appended last, only off the web platform and when the draft setting
            // is on, and is built synchronously.
            if (!AllarenAppPlatform.Current.IsWeb && AllarenSettingsManager.Current.Draft)
                dictionary.Add((EDocumentKind.Draft, (context) => Task.FromResult<object>(new Modules.Documents.UI.ViewModels.Draft.DocumentsDraftVM())));

            return dictionary;
        }

        /// <summary>
        /// An empty property name means, by INotifyPropertyChanged convention, that all properties
        /// changed.
        /// </summary>
        public void CallAllPropertyChanged()
        {
            CallPropertyChanged("");
        }

        #endregion
    }
}
