namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public enum ZdarzenieStanRealizacji
    {
        Anulowane,
        Canceled,
        Done,
        Executed,
        Otwarte,
        ToDo,
        WRealizacji,
        Wykonane,
        Zrealizowane
    }
}
