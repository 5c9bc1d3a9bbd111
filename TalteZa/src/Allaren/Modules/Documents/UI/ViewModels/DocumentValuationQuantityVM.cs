/*
 * Shows a read-only list of document positions in which each row pairs the position's Quantity
 * with a second decimal from the same input tuple. Both values are formatted with the tuple's unit
 * code. Each tuple is (position, value shown as QuantityMax, unit code). The constructor turns
 * every tuple into one row up front, so the sequence is enumerated once, at construction.
 */
using System;
using Allaren.Framework;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using System.ComponentModel;
using System.Collections.Generic;
using Vendo.API.Dimentions;
using Vendo.ComponentModel;
using Allaren.Modules.Documents.Logic;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Data;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.UI.Controllers;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    [UIController(typeof(DocumentValuationQuantityController))]
    public class DocumentValuationQuantityVM : TalteZaVM
    {

        #region Fields

        private IEnumerable<Tuple<DocumentPosition, Decimal, String>> m_positions;

        #endregion

        #region Properties

        private TreeRelationObject.ChildCollection<DocumentPositionValuationQuantityVM> _items;
        [UIList(ViewType = UIListViewType.Auto, ShowFind = true, ShowMenu = false, ReadOnly = true)]
        public IList<DocumentPositionValuationQuantityVM> Items => this.GetOrCreateChildCollection(ref this._items);

        #endregion

        #region Ctors

        public DocumentValuationQuantityVM(IEnumerable<Tuple<DocumentPosition, Decimal, String>> positions)
        {
            this.m_positions = positions;
            foreach (var pos in positions)
            {
                // Item2 becomes quantityMax and Item3 becomes unitCode. A position with a null Id
                // throws InvalidOperationException from Id.Value.
                Items.Add(new DocumentPositionValuationQuantityVM(pos.Item1.Id.Value, pos.Item1.Name, pos.Item3, pos.Item1.Quantity, pos.Item2));
            }
        }

        #endregion


        #region Override

        public override string ToString()
        {
            return NetTranslationsHelper._TX("Kontrola stanów magazynowych");
        }

        #endregion


        public class DocumentPositionValuationQuantityVM : TalteZaVM
        {
            #region Properties 

            [UIBrowsable(false)]
            public Int32 ID { get; }
            [UIListColumn(32, Order = 0)]
            [DisplayName("Nazwa")]
            public String Name { get; }
            [UIListColumn(36, Order = 1, HorizontalAlignment = TextAlignment.Right)]
            public String QuantityFormat { get; }
            [UIListColumn(39, Order = 2, HorizontalAlignment = TextAlignment.Right)]
            public String QuantityMax { get; }

            #endregion

            #region Ctors

            /// <summary>
            /// Both values share one unitCode, so quantity 3 and quantityMax 2.5 with "kg" give
            /// "3.00 kg" and "2.50 kg" (with the decimal separator of the current culture).
            /// </summary>
            public DocumentPositionValuationQuantityVM(Int32 id, String name, string unitCode, decimal quantity, decimal quantityMax)
            {
                this.ID = id;
                this.Name = name;
                QuantityFormat = quantity.ToString("0.00") + " " + unitCode;
                QuantityMax = quantityMax.ToString("0.00") + " " + unitCode;
            }

            #endregion
        }
    }
}
