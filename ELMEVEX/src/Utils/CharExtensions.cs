using System.Globalization;
using System.Text;

namespace ELMEVEX.Utils
{
    public static class CharExtensions
    {

        /// <summary>
        /// The letter without its diacritic mark (ą -> a, Ł -> L, é -> e); other characters stay as they are.
        /// </summary>
        public static char ToEnglishLetter(this char c)
        {
            switch (c)
            {
                case 'ł': return 'l';
                case 'Ł': return 'L';
                case 'đ': return 'd';
                case 'Đ': return 'D';
                case 'ø': return 'o';
                case 'Ø': return 'O';
                case 'ß': return 's';
            }
            if (c < 128 || !char.IsLetter(c))
                return c;

            var decomposed = c.ToString().Normalize(NormalizationForm.FormD);
            foreach (char d in decomposed)
                if (CharUnicodeInfo.GetUnicodeCategory(d) != UnicodeCategory.NonSpacingMark)
                    return d;
            return c;
        }
    }
}
