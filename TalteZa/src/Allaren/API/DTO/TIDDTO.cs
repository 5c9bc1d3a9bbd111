/*
 * Holds a TypDanychRekordu value together with an integer ID as two settable properties.
 */
namespace Allaren.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class TIDDTO
    {
        public TypDanychRekordu DataType { get; set; }
        public int ID { get; set; }
    }
}
