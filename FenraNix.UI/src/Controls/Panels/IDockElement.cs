/*
 * Dockable content with caption and close support, a read-only Id and Activate.
 */
namespace FenraNix.UI.Controls.Panels
{
    public interface IDockElement : IContentControl, IControlWithCaption, IControlWithClose
    {
        string Id { get; }

        void Activate();
    }
}
