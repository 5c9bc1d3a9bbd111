namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    // The e-mail event kind is kind 13 (VendoQueryHelper.GetEventMailQuery, EventKindsVM and Event.IsMail test for it).
    public enum ZadarzenieRodzaj
    {
        Email = 13
    }
}
