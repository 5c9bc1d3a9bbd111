/*
 * Wraps one batch-state DTO as a list item, showing batch number in bold, warehouse, and stock
 * with its unit.
 */
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.BatchStatus.UI.ViewModels
{
    /// <summary>A batch of an article on a warehouse, with its stock (an item of <see cref="BatchsStatusVM"/>).</summary>
    public class BatchStatusItemVM : ListItemVM<TowarStanPartiiDTO>
    {
        /// <summary>
        /// Id comes from the DTO's ID; ArticleID exposes its article.
        /// </summary>
        public override int Id => Model.ID;

        public int ArticleID => Model.TowarID;

        [DisplayName("Partia")]
        [UIListColumn(0)]
        [UILayout(0, 0)]
        [UIStyle(FontProperty = nameof(UIFont.BoldFont))]
        public override string Code => Model.NumerPartii;

        [DisplayName("Magazyn")]
        [UIListColumn(1)]
        [UILayout(1, 0)]
        public string Warehouse => Model.MagazynNazwa;

        [DisplayName("Stan")]
        [UIListColumn(2, Alignment = UIAlignment.Far)]
        [UILayout(0, 1, Alignment = UILayoutAlignment.Right)]
        public string QuantityUnit => Model.Stan + " " + Model.JednostkaKod;

        public BatchStatusItemVM(TowarStanPartiiDTO model) : base(model)
        {
        }
    }
}
