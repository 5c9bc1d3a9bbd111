namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// New product: TowarBaseDTO fields plus a name and the sales and purchase VAT as strings.
    /// </summary>
    public class TowarNowyDTO : TowarBaseDTO
    {
        public string Nazwa { get; set; }
        public string VATSprzedaz { get; set; }
        public string VATZakup { get; set; }
    }
}
