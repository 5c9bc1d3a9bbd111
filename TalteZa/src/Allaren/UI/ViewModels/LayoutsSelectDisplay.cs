using System;
using System.Linq;
using System.Threading.Tasks;
using Vendo.API.DTO;
using Allaren.Data;
using Allaren.Data.Repositories;
using Allaren.UI.Helpers;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The saved layouts of a list to choose from: the default layout and every layout saved for the company,
    /// a department or a user.
    /// </summary>
    public class LayoutsSelectDisplay : SelectDisplayVM<SavedLayoutStateItemVM>
    {
        /// <summary>Loads the layouts saved under the given (container id, owner type, owner id) keys.</summary>
        public async Task SetInitializationParameters((string, UstawienieWlascicielTyp?, string)[] keys)
        {
            var layouts = await VendoUnitOfWork.Instance.GetRepository<ILayoutRepository>().GetValues<LayoutModel>(keys);

            AddDefault();
            foreach (var (key, layout) in layouts.Where(x => x.value != null))
                Items.Add(new SavedLayoutStateItemVM(key, layout));
        }

        /// <summary>Loads the layouts saved for the company, department and user variants under the container ids the provider gives.</summary>
        public async Task SetInitializationParameters(Func<LayoutInfo, string> containerIdProvider)
        {
            var repository = VendoUnitOfWork.Instance.GetRepository<ILayoutRepository>();

            AddDefault();
            foreach (var variant in new[] { ListLayoutVariants.Company, ListLayoutVariants.Department, ListLayoutVariants.User })
            {
                var key = containerIdProvider(new LayoutInfo(variant));
                var layout = await repository.GetValue<LayoutModel>(key);
                if (layout != null)
                    Items.Add(new SavedLayoutStateItemVM(key, layout));
            }
        }

        private void AddDefault()
        {
            var layout = LayoutModel.GetDefault();
            Items.Add(new SavedLayoutStateItemVM(nameof(ListLayoutVariants.Default), layout));
        }
    }
}
