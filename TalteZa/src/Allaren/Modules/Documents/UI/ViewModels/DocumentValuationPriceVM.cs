/*
 * Turns a list of document positions paired with WycenaDTO results into read-only grid rows. Each
 * row shows the position's own net price next to the DTO's CenaNetto, and both prices carry the
 * DTO's currency code. The constructor fills Items once from the given list, and nothing later
 * adds or removes rows. Document and Correction only keep the inputs as they were passed.
 */
using System;
using Allaren.UI.ViewModels;
using System.ComponentModel;
using System.Collections.Generic;
using Allaren.Modules.Documents.Data.Entities;
using System.Collections;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Vendo.API.DTO.Dokumenty;
using Vendo.ComponentModel;
using Allaren.Modules.Documents.UI.Controllers;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    [UIController(typeof(DocumentValuationPriceController))]
    public class DocumentValuationPriceVM:TalteZaVM
    {
        #region Propeties
        [UIBrowsable(false)]
        [DisplayName("Dokument")]
        public Document Document { get; }
        [UIBrowsable(false)]
        public IList<Tuple<DocumentPosition, WycenaDTO>> Correction { get; }

        /// <summary>
        /// Backing field that the Items getter passes by reference to GetOrCreateChildCollection.
        /// </summary>
        private TreeRelationObject.ChildCollection<DocumentPositionValuactionVM> _items;
        [UIList(ViewType = UIListViewType.Auto, ShowFind = true, ShowMenu = false, ReadOnly = true)]
        public IList<DocumentPositionValuactionVM> Items => this.GetOrCreateChildCollection(ref this._items);
        #endregion

        #region Ctors
        public DocumentValuationPriceVM(Document document, List<Tuple<DocumentPosition, WycenaDTO>> correction)
        {
            Document = document;
            Correction = correction;
            foreach (var pos in Correction)
            {
                // Reads pos.Item1.Id.Value, so a position with a null Id throws
                // InvalidOperationException and construction fails. Both prices take Item2's
                // currency code, including the position's own price.
                Items.Add(new DocumentPositionValuactionVM(pos.Item1.Id.Value, pos.Item1.Name, pos.Item2.Waluta.Kod, pos.Item1.NetPrice, pos.Item2.CenaNetto));
            }
        }
        #endregion

        #region Overrride

        public override string ToString()
        {
            return NetTranslationsHelper._TX("Kontrola poprawności cen");
        }

        #endregion

        /// <summary>
        /// One read-only grid row: ID is hidden, and the three string columns are fixed once in the
        /// constructor.
        /// </summary>
        public class DocumentPositionValuactionVM : TalteZaVM
        {
            #region Properties 

            [UIBrowsable(false)]
            public Int32 ID { get; }
            [UIListColumn(40, Order = 0)]
            [DisplayName("Nazwa")]
            public String Name { get; }
            [UIListColumn(44, Order = 1, HorizontalAlignment = TextAlignment.Right)]
            [DisplayName("Cena TalteZa")]
            public String NetPriceFormat { get;}
            [UIListColumn(48, Order = 2, HorizontalAlignment = TextAlignment.Right)]
            [DisplayName("Cena Vendo")]
            public String NetPriceCorrectionFormat { get; }
           #endregion

            #region Ctors
            public DocumentPositionValuactionVM(Int32 id, String name, string currencyCode, decimal netPrice, decimal netPriceCorrection)
            {
                this.ID = id;
                this.Name = name;
                // "0.00" always prints two decimals in the current culture, so 12.5 with code EUR
                // becomes "12.50 EUR", or "12,50 EUR" where the comma is the decimal separator.
                NetPriceFormat = netPrice.ToString("0.00") + " " + currencyCode;
                NetPriceCorrectionFormat = netPriceCorrection.ToString("0.00") + " " + currencyCode;
            }
            #endregion
        }
    }
}
