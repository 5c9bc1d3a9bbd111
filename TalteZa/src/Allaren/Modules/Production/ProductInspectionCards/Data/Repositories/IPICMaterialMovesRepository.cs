using System.Collections.Generic;
using Vendo.API.DTO.Produkcja;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    public interface IPICMaterialMovesRepository : IRepository
    {
        /// <summary>The material moves of one kind (incomes, outgoings, tools) of the product inspection card.</summary>
        IList<PICMaterialMove> GetList(int cardId, MaterialowkaRodzaj type);
    }
}
