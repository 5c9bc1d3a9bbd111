namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Size unit for widths; Auto is 0 and the default.
    /// </summary>
    public enum RozmiarTyp
    {
        Auto,
        Cale,
        Piksele,
        Wypelnienie
    }
}
