namespace ELMEVEX.Utils
{
    /// <summary>
    /// Shared instances of common immutable values, so that callers don't allocate them again.
    /// </summary>
    public static class Boxes
    {
        public static readonly string[] EmptyStringArray = new string[0];
    }
}
