/*
 * Summary source, not an IRepository, that returns current state models for a nullable register
 * id.
 */
using System.Collections.Generic;
using TalteZa.Models.CashRegisters;

namespace TalteZa.Data.Repositories.CashRegisters
{

    /// <summary>
    /// Repozytorium podsumowań rozliczeń.
    /// </summary>  
    public interface ICashRegisterSummaryRepository
    {
        List<CashRegisterCurrentStateModel> GetCurrentState(int? registryId);
    }
}
