using System.ComponentModel;
using System.IO;

namespace FenraNix.UI.Controls.Charts
{
    /// <summary>
    /// Chart similar to <see cref="IChartControl"/> with old styled features.
    /// </summary>
    /// <remarks>
    /// There are no other implementations.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChartControlOld : IControl
    {
        object DataSource { get; set; }

        bool ShowDesigner();
        bool ShowWizard();

        void SaveLayoutToStream(Stream stream);
        void RestoreLayoutFromStream(Stream stream);
    }
}
