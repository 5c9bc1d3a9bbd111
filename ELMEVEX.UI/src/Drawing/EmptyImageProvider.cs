/*
 * Resolves every value to no image by always returning null.
 */
using JetBrains.Annotations;

namespace ELMEVEX.Drawing
{
    [UsedImplicitly]
    internal class EmptyImageProvider : IImageProvider
    {
        public object GetImage(object value)
        {
            return null;
        }
    }
}
