/*
 * Filters resources by category flags, client, article, kind and section ids, and an optional
 * ordering. Every category flag starts true, so all categories are included until one is switched
 * off.
 */
using System.Collections.Generic;
using Allaren.API.DTO;
using Allaren.Data.Filters;

namespace Allaren.Modules.Production.Workstations.Data
{
    public class ResourceListFilter : ListFilter
    {
        /// <summary>
        /// Defaults to true, while null is still available as a third value.
        /// </summary>
        public bool? Active { get; set; } = true;
        public bool WorkGroups { get; set; } = true;
        public bool General { get; set; } = true;
        public bool Workstations { get; set; } = true;
        public bool Tests { get; set; } = true;
        public bool Crm { get; set; } = true;
        public bool Logistic { get; set; } = true;
        public bool Production { get; set; } = true;
        public bool Service { get; set; } = true;
        public bool Rent { get; set; } = true;
        public ResourceOrderType? OrderByType { get; set; }
        /// <summary>
        /// Starts false; its effect depends on OrderByType, which may be null.
        /// </summary>
        public bool OrderByDescending { get; set; }
        public IList<int> ClientsIds { get; set; } = new List<int>();
        /// <summary>
        /// These id lists start empty rather than null.
        /// </summary>
        public IList<int> ArticlesIds { get; set; } = new List<int>();
        public IList<int> KindsIds { get; set; } = new List<int>();
        public IList<int> SectionsIds { get; set; } = new List<int>();
    }
}
