/*
 * A bare list view model bound to TechnologyIncomesExpensesController; it defines no items.
 */
using FenraNix.UI.Annotations;
using Allaren.Framework;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
	[UIController( typeof( TechnologyIncomesExpensesController ) )]
	public class TechnologyIncomesOutcomesVM : ListVM, IInitializeAsyncWithInitialParameters
	{
		public TechnologyIncomesOutcomesVM() : base(true)
		{
		}

		#region Methods

		/// <summary>
		/// Get-only and never assigned, so it stays false.
		/// </summary>
		public bool ParametersInitializationDone { get; }

		#endregion

	}
}
