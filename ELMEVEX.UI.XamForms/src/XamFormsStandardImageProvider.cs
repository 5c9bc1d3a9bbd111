/*
 * Image provider that returns null for any value.
 */
using ELMEVEX.Drawing;

namespace ELMEVEX.UI.XamForms
{
    public class XamFormsStandardImageProvider : IImageProvider
    {
        public object GetImage(object value) => null;
    }
}
