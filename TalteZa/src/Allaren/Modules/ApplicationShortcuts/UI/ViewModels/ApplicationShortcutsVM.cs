/*
 * Lists the stored shortcuts other than pages, grouped by shortcut group with a colored icon
 * column. On Enter it opens the focused shortcut by resolving its address as an application link,
 * adding the shortcut's id as linkId.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Links;
using Allaren.Modules.ApplicationShortcuts.Data.Entities;
using Allaren.Modules.ApplicationShortcuts.Data.Models;
using Allaren.Modules.ApplicationShortcuts.Data.Repositories;
using Allaren.Modules.ApplicationShortcuts.UI.Controllers;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.ApplicationShortcuts.UI.ViewModels
{
    [UIController(typeof(ApplicationShortcutsController))]
    public class ApplicationShortcutsVM : ListVM
    {
        public ApplicationShortcutsVM() : base(true)
        {
            // List(false) leaves pages out of this list.
            Items = new ReportSource<ApplicationShortcutListItemModel, ApplicationShortcutListItemVM>(
                async x => await AllarenUnitOfWork.Instance.GetRepository<IApplicationShortcutRepository>().List(false),
                x => new ApplicationShortcutListItemVM(x));

            EnterAction = async () =>
            {
                if (FocusedItem != null)
                {
                    var vm = FocusedItem as ApplicationShortcutListItemVM;
                    if (vm != null)
                    {
                        // The address is split at '?'. Only when there is exactly one query part
                        // is "filters" removed and linkId added, so the opened page takes its
                        // filter from saved settings or the stored address; e.g.
                        // "/page/docs?tab=1&filters=x" for shortcut 5 resolves with tab=1 and
                        // linkId=5. An address with no '?' or with several goes as its first part
                        // only, without linkId.
                        var parts = vm.Model.Address.Split(new[] { "?" }, System.StringSplitOptions.RemoveEmptyEntries);
                        var link = parts[0];
                        if (parts.Length == 2)
                        {
                            var queryPart = new HttpValueCollection(parts[1], true);
                            if (queryPart.ContainsKey("filters"))
                                queryPart.Remove("filters");

                            queryPart.Add("linkId", vm.Model.Id.ToString());
                            link += "?" + queryPart.ToString(true);
                        }

                        // Links that ApplicationLinkManager cannot resolve do nothing.
                        var action = ApplicationLinkManager.Resolve(link);
                        if (action != null)
                            await action();
                    }
                }
            };

            RefreshOnViewAttach = true;
        }

        public override string ToString() => NetTranslationsHelper._TX("Ulubione");
    }

    public class ApplicationShortcutListItemVM : ListItemVM, IEntityContainer<ApplicationShortcut>
    {
        private object Icon => string.IsNullOrEmpty(Model.IconName) ? null : AppIcons.GetIcon(Model.IconName);

        public ApplicationShortcutListItemModel Model { get; }
        public override int Id => Model.Id;

        [DisplayName("Grupa")]
        [UIListColumn(67, GroupIndex = 0, Size = 150)]
        public string Group => Model.GroupName;

        [DisplayName("Nazwa")]
        [UIListColumn(74, Size = 150)]
        [UILayout(74)]
        public override string DisplayName => Model.Name;

        [DisplayName("Ikona")]
        [UIListColumn(UIListColumnType.Widget, 81)]
        public object IconColumn
        {
            get
            {
                // Shortcuts without an icon name show no icon; a missing color falls back to
                // UIColors.Default.
                return Icon == null ? null : new UIIconWithColor(Icon, Model.Color ?? UIColors.Default);
            }
        }

        public ApplicationShortcutListItemVM(ApplicationShortcutListItemModel model)
        {
            Model = model;
        }

        public async Task<ApplicationShortcut> GetModel()
        {
            // Reading Model.Model runs on the thread pool.
            return await Task.Run(() => Model.Model).ConfigureAwait(false);
        }
    }
}
