// Part of the LiczbyNaSlowaNET stand-in: a Polish noun in the three forms a number asks for
// (1 złoty, 2-4 złote, 5+ złotych) and its gender.
namespace LiczbyNaSlowaNET
{
    internal sealed class NounForms
    {
        public NounForms(string one, string few, string many, Gender gender = Gender.Masculine)
        {
            One = one;
            Few = few;
            Many = many;
            Gender = gender;
        }

        public string One { get; }

        public string Few { get; }

        public string Many { get; }

        public Gender Gender { get; }

        /// <summary>The form that follows the number: 1 one; 2-4, 22-24, ... (not 12-14) few; else many.</summary>
        public string For(long number)
        {
            number = number < 0 ? -number : number;
            if (number == 1)
                return One;
            var lastDigit = number % 10;
            var lastTwo = number % 100;
            if (lastDigit >= 2 && lastDigit <= 4 && (lastTwo < 12 || lastTwo > 14))
                return Few;
            return Many;
        }
    }
}
