/*
 * Profile settings page with a basic group and a phone group. IsMain goes through
 * ProfileManager.SetIsMain. MobilePrinterId sets the profile's DefaultPrinterId and upserts the
 * whole profile in a central database transaction. The phone flags are stored in SettingsManager.
 * For printer choice, SupportedMobilePrinters builds a fresh PrintersVM to pick from, and
 * PrintersLookup turns stored ids back into display rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ELMEVEX.Data;
using ELMEVEX.Data.DB;
using Allaren.Data;
using TalteZa.Data.Settings;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.Printers;
using TalteZa.Resources;
using TalteZa.UI;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.Profiles.ViewModels
{
    [UIDisplay(typeof(Names))]
    [UIController]
    public class ProfileSettingsVM : VendoBaseVM
    {
        [UIGroup]
        [UILayout(0)]
        public string GroupBasic => "Podstawowe";

        [UIGroup]
        [UILayout(1, LayoutType = UILayoutEngineType.StackPanel)]
        public string GroupPhoneSettings => "Telefony";

        [UIGroup(nameof(GroupBasic))]
        [UILayout(0, 0)]
        public bool IsMain
        {
            get { return ProfileManager.Instance.Profile.IsMain; }
            set
            {
                SetValue(nameof(IsMain), () => ProfileManager.Instance.Profile.IsMain, x =>
                {
                    ProfileManager.Instance.SetIsMain(ProfileManager.Instance.Profile, value);
                }, value);
            }
        }

        /// <summary>
        /// The chooser comes from SupportedMobilePrinters and its FocusedItem is the selection;
        /// rows show DisplayName and store Id, and PrintersLookup turns a saved id back into its
        /// row.
        /// </summary>
        [UILookup(nameof(SupportedMobilePrinters), DataSourceSelectedItemMember = nameof(PrintersVM.FocusedItem), DisplayMember = "DisplayName", ValueMember = "Id", ItemLookupType = typeof(PrintersLookup))]
        [UIGroup(nameof(GroupBasic))]
        [UILayout(1, 0)]
        public int? MobilePrinterId
        {
            get => ProfileManager.Instance.Profile.DefaultPrinterId;
            set
            {
                SetValue(nameof(MobilePrinterId), () => ProfileManager.Instance.Profile.DefaultPrinterId,
                    x =>
                    {
                        ProfileManager.Instance.Profile.DefaultPrinterId = value;
                        // The profile is saved at once inside SetValue's setter, so every accepted
                        // change costs one database upsert.
                        SaveProfile(ProfileManager.Instance.Profile);
                    }, value);
            }
        }

        [UIBrowsable(false)]
        public PrintersVM SupportedMobilePrinters
        {
            get
            {
                PrintersVM vm = null;
                // vm is declared as null first so the lambda can capture the variable and read the
                // built instance when Enter fires; the dialog closes with true only when
                // FocusedItemKey has a value.
                vm = new PrintersVM {EnterAction = () => VendoUIManager.Close(vm, vm.FocusedItemKey.HasValue)};
                return vm;
            }
        }


        [UIGroup(nameof(GroupPhoneSettings))]
        [UILayout(0, 0)]
        public bool TryRecognizeUnknownPhoneNumbers
        {
            get => SettingsManager.TryRecognizeUnknownPhoneNumbers;
            set => SetValue(nameof(TryRecognizeUnknownPhoneNumbers), () => SettingsManager.TryRecognizeUnknownPhoneNumbers, x => SettingsManager.TryRecognizeUnknownPhoneNumbers = value, value);
        }

        [UIGroup(nameof(GroupPhoneSettings))]
        [UILayout(1, 0)]
        public bool AddEventAfterPhoneCall
        {
            get => SettingsManager.AddEventAfterPhoneCall;
            set => SetValue(nameof(AddEventAfterPhoneCall), () => SettingsManager.AddEventAfterPhoneCall, x => SettingsManager.AddEventAfterPhoneCall = value, value);
        }

        [UIListColumn]
        public string FullName => "Ustawienia";

        [DisplayName("Ustawienia dokumentów")]
        public void DocumentSetting(ProfileSettingsVM vm)
        {
            VendoUIManager.ShowDialog(new DocumentNumberGenerationVM());
        }

        public IUICommandStatus CanDocumentSetting(ProfileSettingsVM vm)
        {
            return UICommandStatus.CreateAbsoluteStatus(SettingsManager.Current.DocumentsOfflineNumeration);
        }

        public override string ToString()
        {
            return FullName;
        }

        void SaveProfile(Profile p)
        {
            using (var conn = CentralDbManager.CreateLink())
            {
                using (var comTrans = conn.Begin())
                {
                    try
                    {
                        CentralUnitOfWork.ProfileRepository.Upsert(p);
                        comTrans.Commit();
                    }
                    catch (Exception e)
                    {
                        // A failed upsert is shown but not rethrown, and Commit is skipped, so the
                        // transaction is disposed without being committed; the DefaultPrinterId
                        // already set on the in-memory profile stays changed.
                        UIManager.ShowException(this, e);
                    }
                }
            }
        }
    }

    public class PrintersLookup : IItemLookup
    {
        public ReadOnlyCollection<PrinterListItemVM> Items { get; private set; }

        public PrintersLookup()
        {
            RefreshItems();
        }
        public IList<object> Lookup(IList<object> keys)
        {
            // Example: with keys {3} and cached rows holding ids 1 and 2, the list comes back
            // empty, so the rows are reloaded and searched once more; if 3 is still missing, the
            // empty list is returned. A partial match does not cause a reload.
            var l = Items.Where(x => keys.Contains(x.Id)).Cast<object>().ToList();
            if (!l.Any())
            {
                RefreshItems();
                l = Items.Where(x => keys.Contains(x.Id)).Cast<object>().ToList();
            }
            return l;
        }

        private void RefreshItems()
        {
            // Rows are sorted by DisplayName and kept as a read-only snapshot, which Lookup reuses
            // until it finds no match.
            Items = CentralUnitOfWork.PrinterRepository.GetPrintersList().Select(x => new PrinterListItemVM(x))
                .OrderBy(x => x.DisplayName).ToList().AsReadOnly();
        }
    }
}
