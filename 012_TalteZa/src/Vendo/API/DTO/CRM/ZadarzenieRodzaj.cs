namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    // The e-mail event kind is kind 13 (EmailsPageVM, VendoQueryHelper.GetEventMailQuery and EventKindsVM name it by that id).
    public enum ZadarzenieRodzaj
    {
        Email = 13
    }
}
