/*
 * One parameter, by name and value, for the returned field named in ZwracanePole.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class ZwracanePoleParametrDTO
    {
        public string ParametrNazwa { get; set; }
        public string ParametrWartosc { get; set; }
        public string ZwracanePole { get; set; }
    }
}
