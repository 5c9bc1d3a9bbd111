/*
 * Edits the basic fields of one technology. Every layout property reads and writes a Technology
 * that SetInitializationParameters obtains once from a provider, so that call must happen before
 * any property is read. InitializeAsync separately loads the warehouse list that the warehouse
 * dropdown binds to. Write permission is taken from the parent when the parent is a
 * TechnologyGeneralVM.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Entities.Interfaces;
using Allaren.Data.Repositories;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyBasicVM : LogicEntityElementVM<Technology>, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
		#region Fields

		private Technology _model;
		private bool _paramSet;

		#endregion

		#region Properties

		/// <summary>
		/// Falls back to true when the parent is missing or is not a TechnologyGeneralVM.
		/// </summary>
		public bool CanWrite => (Parent as TechnologyGeneralVM)?.CanWrite ?? true;
		/// <summary>
		/// Null until SetInitializationParameters runs, and every property getter below
		/// dereferences it.
		/// </summary>
		internal override Technology Model => _model;
		public bool ParametersInitializationDone => _paramSet;
		[DisplayName("Magazyny")]
		public IList<Warehouse> Warehouses { get; private set; }

		#endregion

		#region Layout

		[UILayout(0, 0)]
		[Required]
		[DisplayName("Kod")]
		public string Code
		{
			get => Model.Code;
			set => this.SetValue(() => Model.Code, v => Model.Code = v, value);
		}

		[UILayout(0, 1)]
		[DisplayName("Grupa technologiczna")]
		[VendoUIDictionary(VendoDictionaryType.TechnologyGroups)]
		public int? TechnologyGroup
		{
			get => Model.TechnologyGroupId;
			set => this.SetValue(() => Model.TechnologyGroupId, v => Model.TechnologyGroupId = v, value);
		}
		public bool TechnologyGroupCanRead => true;

		[UILayout(0, 2)]
		[DisplayName("Aktywna")]
		public bool? Active
		{
			get => Model.Active;
			set => this.SetValue(() => Model.Active, v => Model.Active = v, value);
		}

		[UILayout(0, 3)]
		[DisplayName("Domyślna")]
		public bool? Default
		{
			get => Model.Default;
			set => this.SetValue(() => Model.Default, v => Model.Default = v, value);
		}


		[UILayout(1, 0, ColumnSpan = 4)]
		[DisplayName("Nazwa")]
		[Required]
		public string Name
		{
			get => Model.Name;
			set => this.SetValue(() => Model.Name, v => Model.Name = v, value);
		}

		[UILayout(2, 0, ColumnSpan = 4)]
		[DisplayName("Wyrób")]
		[Required]
		[VendoUIListLookup(VendoListType.Articles)]
		public int? ProductId
		{
			get => Model.ProductId;
			set => this.SetValue(() => Model.ProductId, v => Model.ProductId = v, value);
		}

		/// <summary>
		/// Bound by name to Warehouses, so the dropdown stays empty until InitializeAsync has
		/// filled that list.
		/// </summary>
		[UILayout(3, 0, ColumnSpan = 4 )]
		[DisplayName("Magazyn")]
		[Required]
		[UIDictionary(nameof(Warehouses), DisplayMember = nameof(Warehouse.Name), ValueMember = nameof(Warehouse.Id), AllowNull=true)]
		public int? WarehouseId
		{
			get => Model.WarehouseId;
			set => this.SetValue(() => Model.WarehouseId, x => Model.WarehouseId = x, value);
		}

		/// <summary>
		/// A fixed caption whose own label is hidden. It shares UILayout row 4 with the counter,
		/// the denominator and OpTechLabel, so the formula text sits beside the values it
		/// describes.
		/// </summary>
		[UILayout(4, 0)]
		[UILabel(false)]
		public string Wyrob { get;} =  $"1 Wyrób = Licznik / Mianowki ";
		/// <summary>
		/// Counter and denominator are kept as separate nullable values on the model; this class
		/// computes no ratio from them.
		/// </summary>
		[UILayout(4, 1)]
		[DisplayName("Licznik")]
		[FenraNix.UI.Annotations.UINumeric]
		public decimal? ConversionCounter
		{
			get => Model.ConversionCounter;
			set => this.SetValue(() => Model.ConversionCounter, x => Model.ConversionCounter = x, value);
		}

		[UILayout(4, 2)]
		[FenraNix.UI.Annotations.UINumeric]
		[DisplayName("Mianownik")]
		public decimal? ConversionCounterDenominator
		{
			get => Model.ConversionCounterDenominator;
			set => this.SetValue(() => Model.ConversionCounterDenominator, v => Model.ConversionCounterDenominator = v, value);
		}

		[UILayout(4, 3)]
		[UILabel(false)]
		public string OpTechLabel => FX._T("operacji technologicznych");


		[UILayout(5, 0, ColumnSpan = 4)]
		[FenraNix.UI.Annotations.UINumeric]
		[DisplayName("Optymalna wielkość partii")]
		public decimal? OptimumBatchSize
		{
			get => Model.OptimumBatchSize;
			set => this.SetValue(() => Model.OptimumBatchSize, v => Model.OptimumBatchSize = v, value);
		}

		[UILayout(6, 0, ColumnSpan = 4)]
		[DisplayName("Opis")]
		[UIString(UIStringType.MultilineWithWordWrap, 1, 12)]
		public string Description
		{
			get => Model.Description;
			set => this.SetValue(() => Model.Description, v => Model.Description = v, value);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Loads the warehouses synchronously and returns a completed task. It never touches Model,
		/// so it can run before or after the parameters are set.
		/// </summary>
		public Task InitializeAsync()
		{
			Warehouses = VendoDictionaries.GetWarehouses().Cast<Warehouse>().ToList();
			return Task.CompletedTask;
		}

		/// <summary>
		/// Calls the provider once and keeps its result as Model. A second call throws
		/// InvalidOperationException rather than swapping the entity under the bound fields.
		/// </summary>
		public virtual Task SetInitializationParameters(Func<Technology> modelProvider)
		{
			if (ParametersInitializationDone)
				throw new InvalidOperationException();

			_model = modelProvider();
			_paramSet = true;

			return Task.CompletedTask;
		}

		#endregion

	}
}
