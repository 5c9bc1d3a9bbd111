/*
 * Edits one material entry of a technology operation. Every editable property forwards to a field
 * of Model through SetValue. The properties are grouped under translated headers for quantities
 * and warehouses. Before the base initialization runs, InitializeAsync loads every operation of
 * the entry's technology. The operation lookup then offers those operations, so the entry can be
 * reassigned to another operation of the same technology.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vendo.API.DTO.Produkcja;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Technologies.UI.Controllers;
using Allaren.UI.Attributes;
using Allaren.UI.Controllers;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Collections.ObjectModel;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Production.Technologies.Data.Entities;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    [UIController(typeof(TechnologyOperationMaterialItemController))]
    public class TechnologyOperationMaterialVM : RecordVM<TechnologyOperationMaterial>
    {

        private TechnologyOperation _technologyOperation;
        private bool _paramSet;
        private MaterialowkaRodzaj _type;

        [Obsolete]
        public TechnologyOperationMaterialVM()
        {
        }

        public override string ToString()
        {
            // The caption is only the entry's type value, with no name.
            return Model.Typ.ToString();
        }

        [UILayout(54)]
        [VendoUILookup("TechnologyOperationsForTechnology")]
        public int? TechnologyOperationId
        {
            get => Model.OperacjaID;
            // The public property name passed to SetValue differs from the model field it writes,
            // for example TechnologyOperationId stores into OperacjaID.
            set => SetValue("TechnologyOperationId", () => Model.OperacjaID, v => Model.OperacjaID = v, value);
        }

        [UILayout(62)]
        [VendoUIListLookup(VendoListType.Articles)]
        [DisplayName("Składnik")]
        public int? SkladnikID
        {
            get => Model.SkladnikID;
            set => SetValue("SkladnikID", () => Model.SkladnikID, v => Model.SkladnikID = v, value);
        }


        /// <summary>
        /// This string property provides the translated header for the quantity group. The fields
        /// tagged with "QtyGroup" belong under that header.
        /// </summary>
        [UIGroup("QtyGroup", true)]
        public string QtyGroup => _TX("Ilości");

        [UIGroup("QtyGroup")]
        [UILayout(0, 0)]
        [UINumeric(DecimalPlaces = 2)]
        public decimal IloscLicznik
        {
            get => Model.IloscLicznik;
            set => SetValue("IloscLicznik", () => Model.IloscLicznik, v => Model.IloscLicznik = v, value);
        }

        [UIGroup("QtyGroup")]
        [UILayout(1, 0)]
        [UINumeric(DecimalPlaces = 2)]
        public decimal IloscMinimalna
        {
            get => Model.IloscMinimalna;
            set => SetValue("IloscMinimalna", () => Model.IloscMinimalna, v => Model.IloscMinimalna = v, value);
        }

        [UIGroup("QtyGroup")]
        [UILayout(1, 1)]
        [UINumeric(DecimalPlaces = 2)]
        public decimal IloscMianownik
        {
            get => Model.IloscMianownik;
            set => SetValue("IloscMianownik", () => Model.IloscMianownik, v => Model.IloscMianownik = v, value);
        }

        [UIGroup("QtyGroup")]
        [UILayout(1, 2)]
        [UINumeric(DecimalPlaces = 2)]
        public decimal IloscWspolczynnik
        {
            get => Model.IloscWspolczynnik;
            set => SetValue("IloscWspolczynnik", () => Model.IloscWspolczynnik, v => Model.IloscWspolczynnik = v, value);
        }

        [UIGroup("WarehouseGroup", true)]
        public string WarehouseGroup => _TX("Magazyny");

        [UILayout(114)]
        [VendoUIDictionary(VendoDictionaryType.Warehouse)]
        [UIGroup("WarehouseGroup")]
        public int? MagazynID
        {
            get => Model.MagazynID;
            set => SetValue("MagazynID", () => Model.MagazynID, v => Model.MagazynID = v, value);
        }

        [UILayout(123)]
        [VendoUIDictionary(VendoDictionaryType.Warehouse)]
        [UIGroup("WarehouseGroup")]
        public int? MagazynPodReID
        {
            get => Model.MagazynPodReID;
            set => SetValue("MagazynPodReID", () => Model.MagazynPodReID, v => Model.MagazynPodReID = v, value);
        }

        [UILayout(131)]
        [UIGroup("WarehouseGroup")]
        public MaterialowkaSposobLiczenia? SposobLiczenia
        {
            get => Model.SposobLiczenia;
            set => SetValue("SposobLiczenia", () => Model.SposobLiczenia, v => Model.SposobLiczenia = v, value);
        }

        [UILayout(139)]
        public string Opis
        {
            get => Model.Opis;
            set => SetValue("Opis", () => Model.Opis, v => Model.Opis = v, value);
        }

        public override async Task InitializeAsync()
        {
            var path = Model.TechnologiaID;
          
            // The reader ignores its argument and always asks the repository for the operations of
            // Model.TechnologiaID. Each row is wrapped in a display item that carries the
            // operation entity.
            var  list = new ReportSource<TechnologyOperationListItem, TechnologyOperationItemDisplayVM>(
                async s => VendoUnitOfWork.Instance.GetRepository<ITechnologyOperationRepository>().GetList(Model.TechnologiaID), x =>
                new TechnologyOperationItemDisplayVM(x), 100);

            // Every page is loaded up front so the lookup has the complete list when it is opened.
            await list.LoadAllAsync(false);

            // OperationList is set before base.InitializeAsync, so anything the base
            // initialization reads through the lookup already sees the loaded items.
            this.OperationList = list;
            await base.InitializeAsync();
        }

        /// <summary>
        /// The report source is stored as an IList, so the lookup reads it as a plain list.
        /// </summary>
        public IList<TechnologyOperationItemDisplayVM> OperationList { get; private set; }

        /// <summary>
        /// The delegate reads OperationList each time the lookup asks, so it reflects whatever list
        /// InitializeAsync assigned and is null before that.
        /// </summary>
        public IItemLookup TechnologyOperationsForTechnology => VendoUILookup.Create(() => OperationList);
    }
}
