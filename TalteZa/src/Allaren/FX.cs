namespace Allaren
{
    /// <summary>
    /// Short form of <see cref="NetTranslationsHelper"/>.
    /// </summary>
    public static class FX
    {
        public static string _T(string text) => NetTranslationsHelper._TX(text);
    }
}
