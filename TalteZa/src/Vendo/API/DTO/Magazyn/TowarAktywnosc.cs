namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Product activity enum whose only member, Aktywny, is 0.
    /// </summary>
    public enum TowarAktywnosc
    {
        Aktywny
    }
}
