using System.Linq;

namespace Allaren.Modules.CRM.Clients.Data.Repositories
{
    public static class ListArgsExtensions
    {
        /// <summary>
        /// The properties the query is to read for the list item type <typeparamref name="TListItem"/>: the selected
        /// properties of the list that the item has (all the item's properties when the list selects none).
        /// </summary>
        public static string[] GetMappedPropertiesNamesForQuery<TListItem>(this ListArgs args)
        {
            var itemProperties = typeof(TListItem).GetProperties().Select(x => x.Name).ToArray();
            if (args?.SelectedProperties == null || args.SelectedProperties.Length == 0)
                return itemProperties;

            return args.SelectedProperties.Where(itemProperties.Contains).ToArray();
        }
    }
}
