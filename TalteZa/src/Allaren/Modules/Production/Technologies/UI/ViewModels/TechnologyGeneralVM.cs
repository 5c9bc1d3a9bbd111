/*
 * General tab of a technology card. During async initialization the base runs first, then one
 * child view model for the basic data is created and attached. The child gets a function that
 * returns Model rather than the model itself, so it reads this element's current Model each time
 * it needs it. Write rights are taken from the parent.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Framework;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyGeneralVM : LogicEntityGeneralElementVM<Data.Entities.Technology>
    {
		#region Properties

	    /// <summary>
	    /// False when there is no parent or the parent is not a TechnologyVM.
	    /// </summary>
	    public bool CanWrite => (Parent as TechnologyVM)?.CanWrite ?? false;

        #endregion

        #region Layout variables

        public string GroupBasic => FX._T("Karta technologii");

        #endregion

        #region Children

        [UILayout(17)]
        [DisplayName("Dane podstawowe")]
        public TechnologyBasicVM Basic { get; private set; }

		#endregion

		[Obsolete("Initalize using VendoAsyncClassFactory", true)]
		public TechnologyGeneralVM() { }

		public override async System.Threading.Tasks.Task InitializeAsync()
		{
			await base.InitializeAsync();

			Basic = await VendoAsyncClassFactory.Create<TechnologyBasicVM>( x => x.SetInitializationParameters( () => Model ) );
			SetChild( Basic, true );
		}
    }
}
