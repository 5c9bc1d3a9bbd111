/*
 * Shows a read-only card list that compares each document position's net price with the net price
 * from a valuation DTO. The constructor walks the given position and DTO pairs once and adds one
 * row per pair, so the list does not follow later changes to the pairs. Each row keeps the
 * position id hidden and formats both prices to two decimals followed by the DTO's currency code.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Vendo.API.DTO.Dokumenty;

#endregion

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentValuationPriceController))]
    public class DocumentValuationPriceVM : TalteZaVM
    {
        #region Model

        [UIBrowsable(false)]
        public Document Document { get; }
        /// <summary>
        /// Each pair holds a position and its valuation; the DTO supplies the corrected net price
        /// and the currency.
        /// </summary>
        [UIBrowsable(false)]
        public IList<Tuple<DocumentPosition, WycenaDTO>> Correction { get; }


        /// <summary>
        /// One list row. All values are fixed in the constructor and exposed through get-only
        /// properties.
        /// </summary>
        public class DocumentPositionValuactionVM : TalteZaVM
        {
            [UIBrowsable(false)]
            public int ID
            {
                get;
            }

            
            [UIListColumn(Order = 0)]
            public string Name {
                get;
            }


            [UIListColumn(Order = 1, HorizontalAlignment = HorizontalAlignment.Right)]
            public string NetPriceFormat
            {
                get;
            }


            [UIListColumn(Order = 2, HorizontalAlignment = HorizontalAlignment.Right)]
            public string NetPriceCorrectionFormat
            {
                get;
            }



            public DocumentPositionValuactionVM(
                int id,
                string name,
                string currencyCode,
                decimal netPrice,
                decimal netPriceCorrection)
            {
                ID = id;
                Name = name;
                // Both columns use the DTO currency, including the position's own price; for
                // example, 12.5 with "EUR" gives "12.50 EUR".
                NetPriceFormat = netPrice.ToString("0.00") + " " + currencyCode;
                NetPriceCorrectionFormat = netPriceCorrection.ToString("0.00") + " " + currencyCode;
            }

        }

        /// <summary>
        /// A searchable card list with no menu and no editing.
        /// </summary>
        [UIListAttribute(ViewType = UIListViewType.CardView, ShowFind = true, ShowMenu = false, ReadOnly = true)]
        public IList<DocumentPositionValuactionVM> Items => GetOrCreateChildCollection(ref _items);
        private ChildCollection<DocumentPositionValuactionVM> _items;

        

        #endregion

        #region ViewModel

        public DocumentValuationPriceVM(
            Document document,
            List<Tuple<DocumentPosition, WycenaDTO>> correction) {

            Document = document;
            Correction = correction;
            foreach(var c in Correction)
            {
                // Id.Value throws for a position without an id, so every position passed in must
                // already be saved. Name and current price come from the position, while currency
                // and corrected price come from the DTO.
                Items.Add(new DocumentPositionValuactionVM(c.Item1.Id.Value, c.Item1.Name, c.Item2.Waluta.Kod, c.Item1.NetPrice, c.Item2.CenaNetto));
            }

        }

        public override string ToString() => "Kontrola poprawności cen";

        #endregion
    }
}
