namespace Allaren.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class RozliczenieDTO
    {
        public DateTime DataRozliczenia { get; set; }
        public int ID { get; set; }
        public int Numer { get; set; }
        public int NumerPlatnosci { get; set; }
        public string WalutaKod { get; set; }
        public decimal WartoscWal { get; set; }
    }
}
