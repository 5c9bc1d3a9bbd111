/*
 * Tests how FilterBuildHelper turns search text into a predicate or parts. Plain words are
 * alternatives, + marks a required word, - an excluded word, and quotes keep a phrase whole. It
 * also tests column arguments and the normalizing of filter text.
 */
using System.Linq;
using ELMEVEX.Utils;
using Xunit;

namespace TalteZa.Tests.Elmevex
{
    public class FilterBuildHelperTests
    {
        [Fact]
        public void CreateFilter_OrWordsAndRequiredAndExcludedWords()
        {
            // With false, any one plain word is enough. Matching ignores case and finds words
            // inside others, as "kowal" in "Kowalski".
            var filter = FilterBuildHelper.CreateFilter("kowal nowak +warszawa -firma", false);

            Assert.True(filter("Jan Kowalski, Warszawa"));
            Assert.True(filter("Anna NOWAK warszawa"));
            Assert.False(filter("Jan Kowalski, Kraków"));              // +warszawa missing
            Assert.False(filter("Firma Kowalski Warszawa"));           // -firma present
            Assert.False(filter("Adam Zieliński, Warszawa"));          // no OR word
        }

        [Fact]
        public void CreateFilter_WhitespaceAsAnd_RequiresEveryWord_QuotesKeepPhrases()
        {
            // With true, every word is required, and the quotes keep "ul. Długa" as one term.
            var filter = FilterBuildHelper.CreateFilter("jan \"ul. Długa\"", true);

            Assert.True(filter("Jan Nowak, ul. Długa 5"));
            Assert.False(filter("Jan Nowak, ul. Krótka"));
            Assert.False(filter("Długa ul. Jan"));                     // the phrase, not its words
            // A filter of only whitespace matches any text.
            Assert.True(FilterBuildHelper.CreateFilter("   ", true)("anything"));
        }

        [Fact]
        public void ParseFilter_ReadsArgumentsLowercaseAndPlainLetters()
        {
            // With these flags "Miasto:Łódź" splits into argument and value, both lowercased, and
            // Polish letters become plain ones: "lodz", "zolw".
            var parts = FilterBuildHelper.ParseFilter("Miasto:Łódź Żółw -Kot", false, true, true, false).ToList();

            Assert.Equal(("miasto", "lodz", FilterPartType.And), (parts[0].Argument, parts[0].Value, parts[0].Type));
            Assert.Equal(new[] { ("zolw", FilterPartType.Or), ("kot", FilterPartType.AndNot) },
                         parts.Skip(1).Select(x => (x.Value, x.Type)));
        }

        [Fact]
        public void CorrectFilter_DropsColumnsAndTurnsOrIntoAnd()
        {
            // Both flags true drop the column prefix and make the plain word required. With false,
            // false only the extra spaces go.
            Assert.Equal("abc +def -ghi", FilterBuildHelper.CorrectFilter("name:abc def -ghi", true, true));
            Assert.Equal("name:abc def", FilterBuildHelper.CorrectFilter(" name:abc   def ", false, false));
            Assert.Equal(string.Empty, FilterBuildHelper.CorrectFilter(" ", true, true));
            // Lowercases and trims the words, but keeps the double space inside the quoted phrase.
            Assert.Equal("ala \"Ma  Kota\" x", FilterBuildHelper.ToSearchString("  Ala \"Ma  Kota\"   X ", true, false));
        }
    }
}
