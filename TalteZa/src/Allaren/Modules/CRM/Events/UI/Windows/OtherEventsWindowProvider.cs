/*
 * Exports a provider that turns each eligible configured event kind into its own window in the CRM
 * group. GetIdentities filters the current supported events settings by read permission, the
 * separate-window flag and non-mail kinds. It then sorts them by caption and wraps each one in an
 * OtherEventWindowDefinition. That window opens an EventsPageVM initialized with the kind's id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Parameters;
using Allaren.Data.Settings;
using Allaren.UI;
using Allaren.UI.Windows;
using Allaren.UI.Windows.Groups;
using Allaren.Utils;
using ELMEVEX.App.Windows;

namespace Allaren.Modules.CRM.Events.UI.Windows
{
    [Export(typeof(IAppWindowCustomProvider))]
    public class OtherEventsWindowProvider : IAppWindowCustomProvider
    {
        public IList<AppWindowIdentity> GetIdentities()
        {
            // Without general events-page access, no windows are offered and no per-kind checks
            // run.
            if (!VendoPermissionManager.CanAccessEventsPages)
                return Array.Empty<AppWindowIdentity>();

            return VendoSettingsManager.Current.SupportedEventsSettings.Where(x => VendoPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.ZdarzeniaOdczyt, x.EventKind) && x.Kind.HasSeparateWindow && !x.Kind.IsMail)
                .Select(x => new { x.Kind, Caption = DataHelper.FirstNotNullOrEmpty(x.Kind.WindowName, x.Kind.Name, x.Kind.Code), IconName = x.Kind.IconName })
                .OrderBy(x => x.Caption)
                .Select((x, i) => new OtherEventWindowDefinition(x.Kind, x.Caption, 35 + i, x.IconName))
                .Select(x => new AppWindowIdentity(x, null, Guid.Empty))
                .ToList();
        }
    }
    public class OtherEventWindowDefinition : VendoAppWindow
    {
        private readonly IEventKind _eventKind;

        private string _iconName;

        /// <summary>
        /// The key depends only on the kind id, so it stays the same regardless of caption or
        /// order.
        /// </summary>
        public override string UniqueKey => "CustomEventKind_" + _eventKind.Id.ToString();
        public override string Caption { get; }
        public override VendoAppWindowsGroup Group => CRMWindowsGroup.Instance;
        public override object Image
        {
            get
            {
                if (string.IsNullOrEmpty(_iconName))
                    return AwesomeIcons.CalendarAlt;

                // Falls back to the calendar icon both when no icon name is set and when AppIcons
                // returns null for that name.
                return AppIcons.GetIcon(_iconName) ?? AwesomeIcons.CalendarAlt;
            }
        }
        public override float Order { get; }
        public override string ViewVariant => _eventKind.ToString();

        public OtherEventWindowDefinition(IEventKind kind, string caption, int order, string iconName)
        {
            _eventKind = kind;
            _iconName = iconName;
            Caption = caption;
            Order = order;
        }

        public override async System.Threading.Tasks.Task<object> CreateContent()
        {
            // Unlike EventsWindowBase, this initializes the page with a specific event kind id
            // rather than an EventsListKind.
            return await Allaren.Framework.VendoAsyncClassFactory.Create<ViewModels.EventsPageVM>(x =>
            {
                x.SetInitializationParameters(_eventKind.Id);
            });
        }
    }
}
