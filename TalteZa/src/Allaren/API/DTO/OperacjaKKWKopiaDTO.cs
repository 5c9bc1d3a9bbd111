/*
 * Holds one boolean, KopiowanieWrazZMaterialowka, which is false unless set.
 */
namespace Allaren.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class OperacjaKKWKopiaDTO
    {
        public bool KopiowanieWrazZMaterialowka { get; set; }
    }
}
