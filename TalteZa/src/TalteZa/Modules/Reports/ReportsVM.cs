/*
 * Lists the editable reports for the signed-in user and lets them open or print the one in the
 * focused row. The list binds its focused row to FocusedItem. Enter and Print both read that row
 * and ask the API for the first mobile report definition that matches its package, report and
 * template ID. The request runs through a loading action, and its result is either shown in a
 * ReportVM dialog or passed to mobile printing.
 */
using System.Linq;
using Allaren.UI;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;
using DTO = Vendo.API.DTO.Interfejsy.Raporty;
using Allaren.Entities;
using Allaren.Logic;
using TalteZa.Printing;
using TalteZa.Resources;

namespace TalteZa.Modules.Reports
{
    [UIView]
    [UIController]
    [UIViewTemplate(HasLabelDefault = false, VerticalFillDefault = true)]
    public class ReportsVM : ELMEVEX.ComponentModel.TreeRelationModel
    {
        /// <summary>
        /// Set once in the constructor to a ReportSource, so the list sees the report rows.
        /// </summary>
        private object _items;
        private object _focusedItem;
        [UILayout(0)]
        [UIList(ReadOnly = true
            , Editable = false
            , FocusedRowProperty = nameof(FocusedItem)
            , EnterCommand = nameof(Enter)
        )]
        public object Items
        {
            get { return _items; }
            set { SetValue(ref _items, value, nameof(Items)); }
        }

        public ReportsVM()
        {
            // The source lambda ignores its argument and always asks for reports of type
            // Edytowalny with a null second argument. The selector wraps each returned DTO in a
            // ReportItemVM.
            Items = new ReportSource<DTO.RaportDTO, ReportItemVM>(
                source: x => ProfileManager.Instance.Api.AllarenUserContext.InterfejsyRaporty.Lista(new DTO.RaportZapytanieDTO() { Typ = DTO.RaportTyp.Edytowalny }, null).ToList(),
                selector: x => new ReportItemVM(x)
            );
        }

        [UIBrowsable(false)]
        public void Enter(ReportsVM vm)
        {
            // Reads the focused row from the view model passed in by the list, not from this
            // instance.
            var item = vm.FocusedItem as ReportItemVM;
            // The definition query runs as the loading function, and the first match, or null, is
            // handed to a new ReportVM dialog.
            AllarenUIManager.ShowActionLoading(
                context: this, function: () => ProfileManager.Instance.Api.AllarenUserContext.InterfejsyRaporty
                    .DefinicjeMobilne(new DTO.RaportDefinicjaZapytanieDTO()
                    {
                        Paczka = item.Model.Paczka,
                        Raport = item.Model.Raport,
                        SzablonID = item.Model.SzablonID
                    }, null).FirstOrDefault(),
                onFinished: x => AllarenUIManager.ShowDialog(new ReportVM(x)));
        }

        [UIBrowsable(false)]
        public object FocusedItem
        {
            get { return _focusedItem; }
            set { SetValue(ref _focusedItem, value, nameof(FocusedItem)); }
        }

        public override string ToString() => Names.Reports;

        [UIStyle(BackgroundColor = "Blue")]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Print))]
        [UIAction(ContextMember = nameof(Items), IsPrimary = false)]
        public void Print()
        {
            // Without a focused ReportItemVM, or if its model is null, no request is made.
            var item = FocusedItem as ReportItemVM;
            var model = item?.Model;
            if (model == null)
                return;

            AllarenUIManager.ShowActionLoading(context: this, function: () =>
            {
                return ProfileManager.Instance.Api.AllarenUserContext.InterfejsyRaporty
                    .DefinicjeMobilne(new DTO.RaportDefinicjaZapytanieDTO()
                    {
                        Paczka = model.Paczka,
                        Raport = model.Raport,
                        SzablonID = model.SzablonID
                    }, null).FirstOrDefault();
            }, onFinished: x =>
              {
                  // Prints the fetched definition with null settings and the flag set to true.
                  MobilePrintingManager.Print(x, (MobilePrintSettings)null, true);
              });
        }

        private class ReportItemVM : IEntityContainer<DTO.RaportDTO>
        {
            public ReportItemVM(DTO.RaportDTO model)
            {
                Model = model;
            }

            [UIListColumn]
            [UILayout(0)]
            public string ViewName => Model.NazwaWyswietlana ?? Model.Raport;

            public DTO.RaportDTO Model { get; }

            /// <summary>
            /// Lets code that works through IEntityContainer reach the same Model instance.
            /// </summary>
            DTO.RaportDTO IEntityContainer<DTO.RaportDTO>.Model => Model;
        }
    }
}
