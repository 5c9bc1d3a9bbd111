/*
 * Holds two search strings, Nip and Regon, both null until set.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class KlientZGusSzukanyDTO
    {
        public string Nip { get; set; }
        public string Regon { get; set; }
    }
}
