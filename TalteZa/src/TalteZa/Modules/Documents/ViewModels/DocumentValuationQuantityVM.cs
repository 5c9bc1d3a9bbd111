/*
 * Shows a read-only card list of document positions set against a maximum quantity. Each incoming
 * tuple carries the position, the maximum quantity and a unit code. The constructor turns each
 * tuple into one row and keeps the original sequence in m_positions. Both quantities are shown to
 * two decimals followed by the unit code.
 */
#region Using

using System.Collections.Generic;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.UI.ViewModels;

#endregion

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentValuationQuantityController))]
    public class DocumentValuationQuantityVM : TalteZaVM
    {
        /// <summary>
        /// Holds the sequence as passed; the rows are already built from it in the constructor.
        /// </summary>
        private IEnumerable<System.Tuple<DocumentPosition, decimal, string>> m_positions;
        [UIListAttribute(ViewType = UIListViewType.CardView, ShowFind = true, ShowMenu = false, ReadOnly = true)]
        public IList<DocumentPositionValuationQuantityVM> Items => GetOrCreateChildCollection(ref _items);
        private ChildCollection<DocumentPositionValuationQuantityVM> _items;

        public DocumentValuationQuantityVM(IEnumerable<System.Tuple<DocumentPosition, decimal, string>> positions)
        {
            m_positions = positions;

            foreach (var p in positions)
            {
                // The tuple's order differs from the argument order: Item3 is the unit code and
                // Item2 the maximum. Id.Value throws if the position has no id.
                Items.Add(new DocumentPositionValuationQuantityVM(p.Item1.Id.Value, p.Item1.Name, p.Item3, p.Item1.Quantity, p.Item2));
            }
        }

        public override string ToString() => "Kontrola stanów magazynowych";

        /// <summary>
        /// One list row with values fixed at construction.
        /// </summary>
        public class DocumentPositionValuationQuantityVM : TalteZaVM
        {
            [UIBrowsable(false)]
            public int ID
            {
                get;
            }

            [UIListColumn(Order = 0)]
            public string Name
            {
                get;
            }

            [UIListColumn(Order = 1, HorizontalAlignment = HorizontalAlignment.Right)]
            public string QuantityFormat
            {
                get;
            }

            [UIListColumn(Order = 2, HorizontalAlignment = HorizontalAlignment.Right)]
            public string QuantityMax
            {
                get;
            }

            public DocumentPositionValuationQuantityVM(
                int id,
                string name,
                string unitCode,
                decimal quantity,
                decimal quantityMax
            )
            {
                ID = id;
                Name = name;
                // For example, quantity 3 against a maximum of 2 in "kg" gives "3.00 kg" and "2.00
                // kg".
                QuantityFormat = quantity.ToString("0.00") + " " + unitCode;
                QuantityMax = quantityMax.ToString("0.00") + " " + unitCode;
            }

        }
    }
}
