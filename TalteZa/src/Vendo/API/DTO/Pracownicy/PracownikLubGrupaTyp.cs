/*
 * One member, Pracownik, value 0, the default of unset fields.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public enum PracownikLubGrupaTyp
    {
        Pracownik
    }
}
