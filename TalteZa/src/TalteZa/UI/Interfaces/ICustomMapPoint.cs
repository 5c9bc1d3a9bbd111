/*
 * Adds display details to a map point's coordinates and Uid. Color, a System.Drawing color, and
 * Scale, Angle, CaptionFontSize and ZIndex may be null, and CustomIcon is the only settable
 * member.
 */
using System.Drawing;

namespace TalteZa.UI.Interfaces {
    public interface ICustomMapPoint : IMapPoint {
        string Title { get; }
        string Description { get; }
        bool EnableInfoWindow { get; }
        string CustomInfoWindowHtml { get; }
        bool TryGeocodeAddressAndAppendToInfoWindow { get; }
        string CustomIcon { get; set; }
        Color? Color { get; }
        double? Scale { get; }
        int? Angle { get; }
        string CaptionText { get; }
        int? CaptionFontSize { get; }
        int? ZIndex { get; }
    }
}
