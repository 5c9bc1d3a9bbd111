/*
 * Edits a new document derived from an existing one and offers the existing one's positions as a
 * selectable list. SetInitializationParameters keeps the source and builds a working clone with
 * its id and number cleared and a new kind set. It must run before InitializeAsync, which creates
 * the position list for the source's id. The header properties read and write the clone. Number
 * and NetValue are recomputed on every read, from the clone's fields and from the list's current
 * selection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ViewModels;
using Vendo.API.DTO;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Clients.Data.Entities;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.Lookups;
using Vendo.ViewModels;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Documents.UI.Controllers
{
    [UIController(typeof(DocumentGeneratingController))]
    public class DocumentGeneratingVM : VendoBaseVMWithSettings, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        public TalteZa.Entities.Document Source { get; private set; }

        public bool ParametersInitializationDone { get; private set; }

        public TalteZa.Entities.Document Model { get; private set; }

        [UIGroup(IsDefinition = true)]
        public string GroupHeader => _TX("Dane");
        public bool GroupHeaderCanWrite => false;

        [UIGroup(IsDefinition = true)]
        public string GroupItems => _TX("Pozycje");


        [UIGroup("GroupHeader")]
        [DisplayName("Dla"), UILayout(0, 0, ColumnSpan = 2), UILink(LinkProperty = "CustomerLink")]
        [VendoUIListLookup(VendoListType.Clients)]
        public int? CustomerId
        {
            get { return Model.BuyerClientId; }
        }

        /// <summary>
        /// Null when no customer is set, so no link is offered.
        /// </summary>
        public IRecordInfo CustomerLink => CustomerId == null ? null : new RecordInfo(TypDanychRekordu.Klient, CustomerId.Value);

        [UIGroup("GroupHeader")]
        [DisplayName("Rok"), UILayout(1, 0)]
        public int? Year
        {
            get { return Model.Year; }
            set { Model.Year = value; }
        }


        [UIGroup("GroupHeader")]
        [DisplayName("Do zlecenia nr"), VendoUIListLookup(VendoListType.Orders), UILayout(1, 1)]
        public int? OrderId
        {
            get { return Model.OrderId; }
            set { Model.OrderId = value; }
        }


        [UIGroup("GroupHeader")]
        [DisplayName("Numer"), UILayout(2, 0)]
        public string Number
        {
            // Reading this also overwrites Model.FullNumber with a provisional value built from
            // the series, the year and the kind's code. For example, series S, year 10 and code K
            // give "0/S/10/K"; a null year leaves that segment empty.
            get { Model.FullNumber = $"0/{Series}/{Year}/{VendoDictionaries.GetDocumentKind(Model.KindId).Code}"; return Model.FullNumber; }
        }

        [UIGroup("GroupHeader")]
        [DisplayName("Netto"), UILayout(2, 1)]
        public decimal NetValue
        {
            // Sums net price times quantity over the selected positions only. With a null
            // selection it is 0. The value is never stored, so it follows the selection on each
            // read.
            get { return Items.SelectedPositions?.Sum(x => x.Model.NetPrice * x.Quantity) ?? 0; }
        }


        [UIGroup("GroupHeader")]
        [DisplayName("Seria"), UILayout(3, 0), VendoUIDictionary(VendoDictionaryType.DocumentsSeries)]
        public string Series
        {
            get { return Model.Series; }
            set { Model.Series = value; }
        }

        [UIGroup("GroupHeader")]
        [DisplayName("Magazyn"), UILayout(3, 1), VendoUIDictionary(VendoDictionaryType.Warehouse)]
        public int Warehouse
        {
            get { return Model.WarehouseId; }
            set { Model.WarehouseId = value; }
        }

        [UIGroup("GroupHeader")]
        [DisplayName("Waluta"), UILayout(4, 0), VendoUIDictionary(VendoDictionaryType.Currency)]
        public int Currency
        {
            get { return Model.CurrencyId; }
            set { Model.CurrencyId = value; }
        }

        [UIGroup("GroupHeader")]
        [DisplayName("Eksportowość"), UILayout(4, 1)]
        [VendoUILookup(nameof(ExportabilitiesLookup))]
        public int Exportability
        {
            get { return Model.Subkind; }
            set { Model.Subkind = value; }
        }

        /// <summary>
        /// The offered exportability choices depend on the clone's kind id.
        /// </summary>
        public IItemLookup ExportabilitiesLookup => VendoUILookup.Create(VendoDictionaryType.DocumentExportability, Model.KindId);


        [UIGroup("GroupItems"), UILayout(100), UILabel(false)]
        public DocumentGeneratingListVM Items { get; set; }

        /// <summary>
        /// Marked obsolete as an error, so a direct new is rejected at compile time; instances come
        /// from VendoAsyncClassFactory.
        /// </summary>
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public DocumentGeneratingVM()
        {

        }


        public override string ToString() => _TX("Generowanie dokumentów");

        public async Task InitializeAsync()
        {
            // SetInitializationParameters must have run first: Source must be set and its Id must
            // hold a value, or Id.Value throws. The list receives the source's id, so it shows the
            // source's positions, since the clone has no id.
            Items = await VendoAsyncClassFactory.Create<DocumentGeneratingListVM>(x => x.SetInitializationParameters(Source.Id.Value));
        }

        public void SetInitializationParameters(TalteZa.Entities.Document source, EDocumentKind kind)
        {
            Source = source;
            // All edits in this view model go to this copy. Its id and number are cleared so it
            // carries neither the source's identity nor its number. Its series is the source's
            // with surrounding whitespace trimmed.
            Model = source.Clone() as TalteZa.Entities.Document;
            Model.Id = null;
            Model.EKindId = kind;
            Model.Series = source.Series.Trim();
            Model.Number = null;
            ParametersInitializationDone = true;
        }
    }
}
