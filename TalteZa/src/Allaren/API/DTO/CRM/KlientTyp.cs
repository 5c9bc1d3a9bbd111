/*
 * Members are numbered implicitly in order, from Firma as 0 to Rolnik as 10, so inserting a member
 * renumbers every member after it.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public enum KlientTyp
    {
        Firma,
        FizycznyKlient,
        KlientOsoba,
        KlientRolnik,
        Nieokreślony,
        Osoba,
        OsobaFizyczna,
        Oznaczony,
        Potencjalny,
        PunktOdbioru,
        Rolnik
    }
}
