namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Column layout for a data list: identity, visibility, format, position by index, row and
    /// spans, width with its unit, data type, alignment for the column and its row, and a style.
    /// </summary>
    public class ListaDanychKolumnaDTO
    {
        public bool CzyWidoczna { get; set; }
        public string Format { get; set; }
        public string ID { get; set; }
        public int Indeks { get; set; }
        public string Nazwa { get; set; }
        public int Rozpietosc { get; set; }
        public WidokElementStylDTO Styl { get; set; }
        public int Szerokosc { get; set; }
        /// <summary>
        /// RozmiarTyp tells how Szerokosc is read; its default is Auto, value 0.
        /// </summary>
        public RozmiarTyp SzerokoscTyp { get; set; }
        public TypDanych Typ { get; set; }
        public int Wiersz { get; set; }
        public int WierszRozpietosc { get; set; }
        public WyrownanieTyp WierszWyrownanie { get; set; }
        public WyrownanieTyp Wyrownanie { get; set; }
    }
}
