/*
 * Values for ZdarzenieZapytanieDTO.FiltrSpraw. BezSpraw is 0, so an unset filter holds BezSpraw.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public enum ListaZdarzenFiltrSpraw
    {
        BezSpraw,
        Sprawy,
        TylkoZdarzeniaNaSprawie,
        Wszystkie,
        ZProcedurami,
        ZdarzeniaBezSpraw
    }
}
