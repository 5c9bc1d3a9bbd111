/*
 * Edit modes for user fields: Aktualizacja is 0, ZmienWartosci 1.
 */
namespace Vendo.API.DTO.PolaUzytkownika
{
    using System;
    using System.Collections.Generic;

    public enum PoleUzytkownikaTrybEdycji
    {
        Aktualizacja,
        ZmienWartosci
    }
}
