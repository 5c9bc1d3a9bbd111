using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.Design;
using ELMEVEX.UI.ViewModels;
using ELMEVEX.Framework;
using ELMEVEX.App.Mobile;
using ELMEVEX.App.Controls;

using Allaren.Data;
using Allaren.Logic;
using Allaren.UI;
using Allaren.Framework;
using Allaren.Framework.Modularity;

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
