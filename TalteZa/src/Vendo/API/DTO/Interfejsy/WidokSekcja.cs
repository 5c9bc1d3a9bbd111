namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// View section positions; Centralna is 0 and the default.
    /// </summary>
    public enum WidokSekcja
    {
        Centralna,
        Lewa,
        Prawa
    }
}
