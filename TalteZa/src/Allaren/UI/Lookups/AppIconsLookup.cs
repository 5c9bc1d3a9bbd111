using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ELMEVEX.Drawing;
using FenraNix.UI;
using FenraNix.UI.Components;
using Allaren.UI.ViewModels;

namespace Allaren.UI.Lookups
{
    /// <summary>
    /// The app's icons (<see cref="AppIcons"/>) to choose one from, by name; the key of an item is the icon itself.
    /// </summary>
    public class AppIconsLookup : SelectDisplayVM, IItemLookup
    {
        public AppIconsLookup(UIColor? color)
            : base(false, true)
        {
            Color = color;

            foreach (var property in typeof(AppIcons).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(x => x.PropertyType == typeof(IconItem)).OrderBy(x => x.Name))
                Items.Add(new DisplayVM(property.GetValue(null), property.Name));
        }

        /// <summary>The color the chosen icon is shown in.</summary>
        public UIColor? Color { get; }

        public IList<object> Lookup(IList<object> keys)
        {
            if (keys == null || keys.Count == 0)
                return new List<object>();

            return Items.Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
        }
    }
}
