/*
 * Enum used as the type of PozycjaZleceniaDTO.RodzajPozycjiZlecenia, where it is held as a
 * nullable value.
 */
namespace Allaren.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public enum StrukturaKonstrukcyjnaRodzaj
    {
    }
}
