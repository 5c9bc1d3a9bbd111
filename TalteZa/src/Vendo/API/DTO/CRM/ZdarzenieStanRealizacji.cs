namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    // An event is open (in realization), done or cancelled: 0, 1, 2 as the example data and EventEmployeeRealizationStates keep them; the other names are synonyms the callers use.
    public enum ZdarzenieStanRealizacji
    {
        Anulowane = 2,
        Canceled = 2,
        Done = 1,
        Executed = 1,
        Otwarte = 0,
        ToDo = 0,
        WRealizacji = 0,
        Wykonane = 1,
        Zrealizowane = 1
    }
}
