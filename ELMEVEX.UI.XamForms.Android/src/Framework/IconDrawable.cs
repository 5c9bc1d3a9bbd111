using A = Android;

namespace ELMEVEX.UI.XamForms.Android.Framework
{
    /// <summary>
    /// The native image of a font icon (FontIconItem.NativeImageProvide): the icon's character in a colour, at a size
    /// given in dp, which XamAndroidTypesConverter sets before the drawable is shown.
    /// </summary>
    public class IconDrawable : A.Graphics.Drawables.Drawable
    {
        private readonly A.Content.Context m_context;

        public IconDrawable(A.Content.Context context, FontIconItem icon)
        {
            m_context = context;
            Icon = icon;
        }

        public FontIconItem Icon { get; }
        public int IconColor { get; private set; }
        public int SizePixels { get; private set; }

        public IconDrawable Color(int color)
        {
            IconColor = color;
            return this;
        }

        public IconDrawable SizeDp(int size)
        {
            SizePixels = (int)(size * m_context.Resources.DisplayMetrics.Density + 0.5f);
            return this;
        }
    }
}
