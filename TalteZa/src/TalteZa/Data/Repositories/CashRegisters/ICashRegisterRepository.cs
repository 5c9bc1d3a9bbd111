/*
 * Repository of CashRegister entities with a list query whose search text and filter are optional
 * and null by default, plus a Storno operation on a cash register given by id.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.CashRegisters;
using TalteZa.Modules.CashRegisters.ViewModels;

namespace TalteZa.Data.Repositories.CashRegisters
{
    /// <summary>
    /// Repozytorium rozliczeń.
    /// </summary>    
    public interface ICashRegisterRepository : IRepository<CashRegister>
    {
        IList<CashRegisterListItemModel> GetCashRegisterList(
            string searchFilter = null,
            CashRegisterListsFilter filter = null);

        void Storno(int cashRegisterId);
    }
}
