/*
 * Adapts a report view for picking records. It drops the base Enter command and adds Clear, Choose
 * and Enter, each of which sets Display. Choose and Enter ask the API for the display name of the
 * picked keys. They wrap the keys and that text in a ReportSelectItem and store it in
 * ReportLookupManager under the report name, so the record lookup can later show text for stored
 * keys.
 */
using System.Linq;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;
using FenraNix.UI.Design.Models;
using Allaren.API.DTO;
using Allaren.API.DTO.Interfejsy.Raporty;
using TalteZa.Data;
using TalteZa.Helpers;
using TalteZa.Modules.Reports.Attributes;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.XamForms;
using Allaren.Logic;

namespace TalteZa.Modules.Reports.ViewModels
{
    public class ReportSelectVM : ReportVM
    {
        public ReportSelectVM(RaportMobilnyDefinicjaDTO definition) : base(definition)
        {
        }

        /// <summary>
        /// UIReportRecordAttribute names this property as the editor's selected item.
        /// </summary>
        public ReportSelectItem Display { get; private set; }

        protected override UIElementCommand[] CreateCommands()
        {
            var baseCommands = base.CreateCommands().ToList();
            // The base Enter is removed so only the Enter defined below is offered.
            baseCommands = baseCommands.Where(x => x.CommandName != "Enter").ToList();
            var clear = new UIDelegateCommand<ReportSelectVM>("Clear", "Clear", x =>
            {
                // Clear resets selection, focus and Display. Entries already put in
                // ReportLookupManager are kept.
                SelectedRows = null;
                FocusedRow = null;
                Display = null;
            }, x => true, null, display: UIActionBehavior.Dialog) { Image = AppIcons.Clear };
            var choose = new UIDelegateCommand<ReportVM>("Choose", "Choose", x =>
            {
                // Choose does nothing when no rows are selected.
                var rows = SelectedRowsInternal;
                if (rows == null || rows.Count == 0) return;
                var response = ProfileManager.Instance.Api.AllarenUserContext.InterfejsyRaporty.NazwaWyswietlana(new RaportNazwaWyswietlanaZapytanieDTO() { Raport = Definition.Raport.Raport, Paczka = Definition.Raport.Paczka, Klucze = rows.Select(y => y.Key).ToArray() }, null);
                // Row keys are converted to int with 0 as the fallback, in the same order as the
                // rows sent to the API.
                Display = new ReportSelectItem(rows.Select(y => y.Key.TryChangeTypeDefault<int>(0)).ToArray(), response);
                // The entry is keyed by the report name from the definition and the int keys.
                // ItemLookup later finds it with a key array of equal content.
                ReportLookupManager.Set(Definition.Raport.Raport, Display.Keys, Display);
            }, x => true, null, display: UIActionBehavior.Dialog) { Image = AppIcons.Ok };
            var enter = new UIDelegateCommand<ReportSelectVM>("Enter", "Enter", x =>
            {
                // Enter works on the focused row only, so the result holds a single key.
                var record = FocusedRow;
                if (record == null) return;
                var response = ProfileManager.Instance.Api.AllarenUserContext.InterfejsyRaporty.NazwaWyswietlana(new RaportNazwaWyswietlanaZapytanieDTO() { Raport = Definition.Raport.Raport, Paczka = Definition.Raport.Paczka, Klucze = new object[] { record.Key } }, null);
                Display = new ReportSelectItem(new[] { record.Key.TryChangeTypeDefault<int>(0) }, response);
                ReportLookupManager.Set(Definition.Raport.Raport, Display.Keys, Display);
            }, x => true, null, display: UIActionBehavior.Dialog);

            // Base commands come first, followed by Clear and Choose as primary actions and Enter
            // as a non-primary one. None of the three appear in the menu.
            return CollectionHelper.Combine(new[] {
                baseCommands.ToArray(),
                new[] { new UIElementCommand { Command = clear, CommandName = clear.Name, IsPrimary = true, IsMenuElement = false }, new UIElementCommand { Command = choose, CommandName = choose.Name, IsPrimary = true, IsMenuElement = false }, new UIElementCommand { Command = enter, CommandName = enter.Name, IsPrimary = false, IsMenuElement = false } },
            }).ToArray();
        }
    }

    /// <summary>
    /// Pairs the int keys of picked records with their display text. It is both the value
    /// ReportSelectVM shows and the value ReportLookupManager stores.
    /// </summary>
    public class ReportSelectItem
    {
        public int[] Keys { get; }
        public string Display { get; }

        public ReportSelectItem(int[] keys, string display)
        {
            Keys = keys;
            Display = display;
        }
    }
}
