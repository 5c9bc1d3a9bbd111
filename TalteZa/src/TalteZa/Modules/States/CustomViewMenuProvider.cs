/*
 * Exported through System.Composition as IAppWindowCustomProvider, this turns each custom view
 * menu definition into a ViewProcedureWindow identity. A null set of definitions yields an empty
 * list. Each ViewProcedureDefinition creates a fresh Guid, so every call produces new identity
 * Guids.
 */
using System.Collections.Generic;
using System.Composition;
using ELMEVEX.App.Windows;
using ELMEVEX.ComponentModel.Composition;
using ELMEVEX.UI;
using ELMEVEX.Utils;
using TalteZa.Modules.CustomViews;

namespace TalteZa.Modules.States
{
    /// <inheritdoc />
    [Export(typeof(IAppWindowCustomProvider))]
    public class CustomViewMenuProvider : IAppWindowCustomProvider
    {
        /// <inheritdoc />
        public IList<AppWindowIdentity> GetIdentities()
        {
            var list = new List<AppWindowIdentity>();

            var res = CustomViewHelper.GetMenuDefinitions();
            if (res != null)
            {
                foreach (var e in res)
                {
                    var viewDef = new ViewProcedureDefinition(e.Adres, e.NazwaWyswietlana, e.IkonaNazwa, e.MenuUriLubGuid);
                    list.Add(new AppWindowIdentity(new ViewProcedureWindow(viewDef), ExportComponentDefinition.GetDefaultUri(typeof(IAppWindowDefinition), string.Empty, typeof(ViewProcedureWindow)), viewDef.Guid));
                }
            }

            return list;
        }
    }
}
