/*
 * Pairs an Id and a Nazwa with a non-nullable eTypZlecenia Typ, which holds that enum's default
 * value until set.
 */
namespace Allaren.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieRodzajDTO
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }
        public eTypZlecenia Typ { get; set; }
    }
}
