/*
 * Narrows the shared Current to this type and initializes the central database in the database
 * step of VendoAppPlatformCore.Initialize.
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.App.Mobile;

using Allaren.Data;
using Allaren.Logic;
using Allaren.UI;
using Allaren.Framework;

namespace TalteZa
{
    public abstract class VendoAppPlatform : VendoAppPlatformCore
    {
		public new static VendoAppPlatform Current
        {
            get { return (VendoAppPlatform)VendoAppPlatformCore.Current; }
        }

		protected override void OnInitializeDatabase()
        {
                CentralDbManager.InitializeDatabase();
        }
	}
}
