using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using Vendo.API.DTO.Produkcja;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using TalteZa.Data.Repositories;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    /// <summary>
    /// The material moves of the product inspection cards in the profile database (tb_pic_material_move), in their order.
    /// </summary>
    [RepositoryExport(false)]
    public class PICMaterialMovesOfflineRepository : OfflineRepository<PICMaterialMove, PICMaterialMoveTable>, IPICMaterialMovesRepository
    {
        public IList<PICMaterialMove> GetList(int cardId, MaterialowkaRodzaj type)
        {
            using (var link = CreateLink())
            {
                return link.EntityQuery<PICMaterialMove>().Where(x => x.CardId == cardId && x.Type == type).ToList().OrderBy(x => x.Seq).ToList();
            }
        }
    }
}
