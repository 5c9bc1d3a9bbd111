/*
 * Hosts a procedure-based view as an application window, taking its caption, icon and content from
 * a ViewProcedureDefinition. MenuGuid is the last '/'-separated segment of MenuUriOrGuid, computed
 * on first use and cached. The icon is the collector icon when that segment equals
 * MobileWarehouseGroupGuid; otherwise it is looked up by the definition's Image name. The content
 * is a ViewProcedureVM for the definition's address, which receives the raw MenuUriOrGuid under
 * the key "#global_menuuriorguid".
 */
using System.Linq;
using TalteZa.Modules.Documents;
using Vendo.API.DTO;
using Allaren.UI.ViewModels;
using Allaren.UI.Windows;
using ELMEVEX.Utils;
using ELMEVEX.UI;
using ELMEVEX.App.Windows;
using System;

namespace TalteZa.Modules.States
{
    public class ViewProcedureWindow : VendoAppWindowBase
    {
        public const String MobileWarehouseGroupGuid = "F66B8398-5E0B-4234-892B-0EE1ACC4881E";
        public const String MobileProductionGroupGuid = "E8443612-72ED-4FE1-9E4D-3B007064D512";

        private readonly ViewProcedureDefinition m_defition;

        public string MenuGuid
        {
            get
            {
                if (_menuGuid == null)
                    _menuGuid = m_defition.MenuUriOrGuid?.Split('/')?.LastOrDefault() ?? m_defition.MenuUriOrGuid;

                return _menuGuid;
            }
        }
        private String _menuGuid;

        public override string Caption => m_defition.Name;
        public override object Image
        {
            get
            {
                if (MenuGuid == MobileWarehouseGroupGuid)
                    return AppIcons.Collector;

                // An Image that is not a string becomes null through the as-cast, so the window
                // has no icon.
                var iconName = m_defition.Image as String;

                if (iconName == null)
                    return null;

                return AppIcons.GetIconByName(iconName);
            }
        }

        private String _uniqueKey;

        public ViewProcedureWindow(ViewProcedureDefinition definition)
        {
            Guard.ArgumentNotNull(definition, nameof(definition));

            m_defition = definition;
        }

        public override object CreateContent(IAppWindowContainer container)
        {
            return new ViewProcedureVM(m_defition.Address, new[] { new KluczWartoscDTO { Klucz = "#global_menuuriorguid", Wartosc = m_defition.MenuUriOrGuid } }
            );
        }
    }
}
