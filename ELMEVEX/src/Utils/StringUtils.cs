namespace ELMEVEX.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Counts the occurrences of <paramref name="c"/> in <paramref name="text"/>.
        /// </summary>
        public static int Count(string text, char c)
        {
            if (text == null)
                return 0;

            int count = 0;
            foreach (char ch in text)
                if (ch == c)
                    count++;
            return count;
        }
    }
}
