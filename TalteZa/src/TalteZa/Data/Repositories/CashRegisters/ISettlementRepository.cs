/*
 * Repository of Settlement entities that lists settlement items by optional cash register,
 * document and search text, and prepares a CashRegister from a list of document ids.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.ViewModels;

namespace TalteZa.Data.Repositories.CashRegisters
{
    /// <summary>
    /// Repozytorium płatności.
    /// </summary>    
    public interface ISettlementRepository : IRepository<Settlement>
    {
        IList<SettlementListItemModel> GetSettlementList(int? cashRegisterID, int? documentId = null, string searchFilter = null);
        CashRegister PreparePayment(List<int> documentsID);
    }
}
