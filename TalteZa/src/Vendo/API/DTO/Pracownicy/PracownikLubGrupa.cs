/*
 * Employee or group reference: three optional IDs, department, employee and role, with a kind in
 * Typ.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class PracownikLubGrupa
    {
        public int? DzialID { get; set; }
        public int? PracownikID { get; set; }
        public int? RolaID { get; set; }
        public PracownikLubGrupaTyp Typ { get; set; }
    }
}
