/*
 * Pivot control with an untyped DataSource whose layout is saved to and restored from a Stream.
 */
using System.IO;

namespace FenraNix.UI.Controls.Lists
{
    public interface IPivotControl : IControl
    {
        object DataSource { get; set; }

        void SaveLayoutToStream(Stream stream);
        void RestoreLayoutFromStream(Stream stream);
    }
}
