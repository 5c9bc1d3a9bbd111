/*
 * Carries the arguments for a list query: a search text, a filter object, the names of properties
 * to select and a flag about required properties.
 */
using Vendo.Core;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Data.Filters.Specialized;
using Vendo.Document.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.AppModels.CRM;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Groups.Data.Entities;
using Allaren.Modules.Documents.Data.AppModels.DocumentsAndClients;
using Allaren.Modules.Media.Data.Entities;
using Allaren.UI;

namespace Allaren.Modules.CRM.Clients.Data.Repositories
{
    public class ListArgs
    {
        public string SearchFilter { get; set; }

        public Allaren.Data.Filters.IFilter Filter { get; set; }

        public string[] SelectedProperties { get; set; }

        public bool IgnoreRequiredProperties { get; set; }

        /// <summary>
        /// Leaves all four properties at their defaults (null, and false for the flag), so callers
        /// can fill them in with an object initializer.
        /// </summary>
        public ListArgs()
        {
        }

        /// <summary>
        /// Sets the three query values; IgnoreRequiredProperties stays false unless set afterwards.
        /// </summary>
        public ListArgs(string searchFilter, Allaren.Data.Filters.IFilter filter, string[] selectedProperties)
        {
            SearchFilter = searchFilter;
            Filter = filter;
            SelectedProperties = selectedProperties;
        }
    }
}
