/*
 * Implements IImageProvider by returning null for every value it is given.
 */
namespace FenraNix.UI.Drawing
{
    internal class EmptyImageProvider : IImageProvider
    {
        public object GetImage(object value) => null;
    }
}
