/*
 * Holds the copy count and printer id for a mobile print, and wraps them in a view model that the
 * ELMEVEX UI framework renders from its attributes. The view model keeps no copies of its own:
 * both editable properties read and write the model instance passed to the constructor, so the
 * caller sees every edit on that same object. The printer is picked through a lookup backed by a
 * fresh PrintersVM. The Ok action has an empty body; its attribute ties it to Enter or to
 * dismissing the view.
 */
using System.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using TalteZa.Modules.Profiles.ViewModels;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;
using TalteZa.Modules.Printers;

namespace TalteZa.Printing
{
    public class MobilePrintSettings
    {
        /// <summary>
        /// Builds a new instance on every read, with one copy and the current profile's default
        /// printer, so ProfileManager.Instance.Profile must already be set.
        /// </summary>
        public static MobilePrintSettings Default => new MobilePrintSettings()
        {
            NumberOfCopies = 1,
            PrinterId = ProfileManager.Instance.Profile.DefaultPrinterId
        };

        public int NumberOfCopies { get; set; }
        public int? PrinterId { get; set; }
    }

    [UIController]
    [UINavigationMenu("Ok")]
    [UIView(ActiveMemberProperty = nameof(ActiveMemberProperty))]
    public class MobilePrintSettingsVM : TalteZaVM
    {
        [UIBrowsable(false)]
        public MobilePrintSettings Model { get; }

        [UILayout(0)]
        [DisplayName("Drukarka")]
        [UILookup(nameof(SupportedMobilePrinters), DataSourceSelectedItemMember = "FocusedItem", DisplayMember = nameof(ListItemVM.DisplayName), ValueMember = "Id", ItemLookupType = typeof(PrintersLookup))]
        public int? PrinterId
        {
            get => Model.PrinterId;
            // SetValue receives both a getter and a setter for the model field, so the change goes
            // into the shared model rather than into a backing field.
            set => SetValue(() => Model.PrinterId, v => Model.PrinterId = v, value);
        }

        [UIBrowsable(false)]
        public PrintersVM SupportedMobilePrinters
        {
            get
            {
                // The variable is declared and assigned null before the object initializer because
                // the EnterAction lambda captures it, and C# rejects capturing an unassigned
                // local. The lambda runs later, when the real instance is already stored. Enter
                // closes the list, passing whether a row is focused.
                PrintersVM printersVM = null;
                printersVM = new PrintersVM()
                {
                    EnterAction = () => VendoUIManager.Close(printersVM, printersVM.FocusedItemKey.HasValue)
                };
                return printersVM;
            }
        }

        [UILayout(1)]
        [DisplayName("Liczba kopii")]
        public int NumberOfCopies
        {
            get => Model.NumberOfCopies;
            set => SetValue(() => Model.NumberOfCopies, v => Model.NumberOfCopies = v, value);
        }

        [UIBrowsable(false)]
        public string ActiveMemberProperty { get; set; } = nameof(NumberOfCopies);

        public MobilePrintSettingsVM(MobilePrintSettings model)
        {
            Model = model;
        }

        public override string ToString() => Names.MobilePrintSettingsVM_ToString_Parametry_wydruku;

        [UIAction(Behavior = UIActionBehavior.DefaultOnEnterOrDismissView)]
        [UIIcon(typeof(AppIcons), "Ok")]
        public void Ok()
        {
        }
    }
}
