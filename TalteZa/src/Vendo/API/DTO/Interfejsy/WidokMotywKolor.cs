namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// View theme colors; Domyslny is 0 and the default.
    /// </summary>
    public enum WidokMotywKolor
    {
        Domyslny,
        Indygo,
        Niebieski,
        SzaroNiebieski,
        Szary
    }
}
