/*
 * Holds an ID, a Nazwa and seven boolean flags, all false unless set.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class FormaPlatnosciDTO
    {
        public bool DataPlatnosciJakDataDokumentu { get; set; }
        /// <summary>
        /// The three DlaRejestru flags are independent booleans, so any combination of them,
        /// including all three, can be true at once.
        /// </summary>
        public bool DlaRejestruBank { get; set; }
        public bool DlaRejestruInne { get; set; }
        public bool DlaRejestruKasa { get; set; }
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public bool OblugaJakGotowka { get; set; }
        public bool OblugaJakKartaPlatnicza { get; set; }
        public bool OblugaJakPobranie { get; set; }
    }
}
