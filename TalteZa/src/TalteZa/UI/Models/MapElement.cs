using System;
using System.Drawing;
using ELMEVEX.ComponentModel;
using TalteZa.UI.Interfaces;

namespace TalteZa.UI.Models
{
    /// <summary>
    /// An element shown on the map of a <see cref="TalteZa.UI.ViewModels.MapVM{TMapElement}"/>: its look and the text of its info window.
    /// </summary>
    public class MapElement : TreeRelationObject, IMapElement
    {
        public string Uid { get; } = Guid.NewGuid().ToString("N");

        public string Title { get; set; }

        /// <summary>
        /// The info window's text (HTML).
        /// </summary>
        public string Description { get; set; }

        public Color Color { get; set; } = Color.Red;

        public double Scale { get; set; } = 1;

        public int? ZIndex { get; set; }

        public bool EnableInfoWindow { get; set; }

        /// <summary>
        /// The map looks up the address of the element and adds it to the info window.
        /// </summary>
        public bool TryGeocodeAddressAndAppendToInfoWindow { get; set; }
    }
}
