/*
 * Plain data record with two string properties, Tytul and Uczestnicy.
 */
namespace Vendo.API.DB.Common
{
    using System;
    using System.Collections.Generic;

    public class ChatKonwersacja
    {
        public string Tytul { get; set; }
        public string Uczestnicy { get; set; }
    }
}
