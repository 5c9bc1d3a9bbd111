/*
 * Wraps one TechnologyListItem row for the technology grid, exposing read-only projections of its
 * fields as columns, links and icons. As an entity container it also lets callers such as the
 * list's delete command load the full Technology through GetModel.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Data.Entities.Interfaces;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyListItemVM: ListItemVM<TechnologyListItem>, IEntityContainer<Technology>
    {

	    #region Layout

		[UIListColumn]
		[UINumeric]
		public override int Id => Model.Id.GetValueOrDefault();

		[DisplayName("Nazwa")]
		public override string DisplayName => Model.Name;

	    [UIListColumn(Order = 0, Size = 80, Alignment = UIAlignment.Left )]
	    [DisplayName("Kod")]
	    public string Code => Model.Code;

	    [UIListColumn(Order = 1)]
	    [DisplayName("Nazwa")]
	    public string Name => Model.Name;

	    /// <summary>
	    /// Clicking the product name follows ProductNameLink, an Article reference built from
	    /// ProductId.
	    /// </summary>
	    [UIListColumn(Order = 2)]
	    [UILink(LinkProperty = nameof(ProductNameLink))]
	    [DisplayName("Nazwa")]
	    public string ProductName => Model.ProductName;

	    public object ProductCodeLink => EntityTypeAndId.Create<Article>(Model.ProductId);
	    public object ProductNameLink => EntityTypeAndId.Create<Article>( Model.ProductId );

        [DisplayName("Produkt")]
        public int? ProductId => Model.ProductId;

		public string WarehouseCode => Model.WarehouseCode;

		public string WarehouseName => Model.WarehouseName;

		[DisplayName("Magazyn")]
		public int? WarehouseId => Model.WarehouseId;

		/// <summary>
		/// Hidden = true keeps the two date columns out of the default view.
		/// </summary>
		[UIListColumn(Order = 3, Size = 80, Hidden = true)]
	    [UIDateTime(UIDateTimeType.Date)]
	    [UIAlignment(UIAlignment.Right)]
	    [DisplayName( "Data utworzenia" )]
	    public DateTime? CreateDate => Model.CreateDate;

	    [UIListColumn(Order = 4, Size = 80, Hidden = true )]
	    [UIDateTime(UIDateTimeType.Date)]
	    [UIAlignment(UIAlignment.Right)]
        public DateTime? AcceptedDate => Model.AcceptedDate;


        /// <summary>
        /// Shows a check icon when the flag is true and an empty cell when it is false or null.
        /// Default and Accepted below follow the same rule.
        /// </summary>
        [UIListColumn(Order = 5, ColumnType = UIListColumnType.Icon, Alignment = UIAlignment.Center, AutoSize = true)]
	    [DisplayName("Aktywna")]
	    public object Active => Model.Active.GetValueOrDefault() ? AwesomeIcons.Check : null;

	    [UIListColumn(Order = 6, ColumnType = UIListColumnType.Icon, Alignment = UIAlignment.Center, AutoSize = true )]
	    [DisplayName("Domyślna")]
	    public object Default => Model.Default.GetValueOrDefault() ? AwesomeIcons.Check : null;

	    [UIListColumn(Order = 7, ColumnType = UIListColumnType.Icon, Alignment = UIAlignment.Center, AutoSize = true  )]
	    [DisplayName( "Zaakceptowana" )]
	    public object Accepted => Model.Accepted.GetValueOrDefault() ? AwesomeIcons.Check : null;

        /// <summary>
        /// The column order is passed as the first constructor argument instead of through Order.
        /// </summary>
        [UIListColumn(8, Size = 60, Hidden = true)]
		[DisplayName("Grupa technologii")]
		public string TechnologyGroupName => Model.TechnologyGroupName;
		#endregion
        public TechnologyListItemVM(TechnologyListItem model)
        {
            Model = model;
        }

        /// <summary>
        /// Delegates to the row model, which returns the full Technology entity asynchronously; the
        /// list's Delete command uses it to get the entity it removes.
        /// </summary>
        public Task<Technology> GetModel()
        {
            return Model.GetModel();
        }

    }
}
