/*
 * Holds a technology as a list row, with the codes and names of its product and warehouse next to
 * their ids. GetModel goes back to the technology repository for the full entity.
 */
using System;
using System.Threading.Tasks;
using Allaren.Data;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// A technology as the list of technologies shows it.
    /// </summary>
    public class TechnologyListItem
    {
        public int? Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public bool? Active { get; set; }

        public bool? Accepted { get; set; }

        public DateTime? AcceptedDate { get; set; }

        public bool? Default { get; set; }

        public DateTime? CreateDate { get; set; }

        public int? ProductId { get; set; }

        public string ProductCode { get; set; }

        public string ProductName { get; set; }

        public string TechnologyGroupName { get; set; }

        public int? WarehouseId { get; set; }

        public string WarehouseCode { get; set; }

        public string WarehouseName { get; set; }

        /// <summary>
        /// A row without an Id asks the repository for key 0.
        /// </summary>
        public Task<Technology> GetModel()
        {
            return VendoUnitOfWork.Instance.GetRepository<Repositories.ITechnologyRepository>().Get(Id.GetValueOrDefault());
        }
    }
}
