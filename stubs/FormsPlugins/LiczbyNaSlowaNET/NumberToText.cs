// Stand-in for LiczbyNaSlowaNET (not served by any package registry): writes a number or an amount in Polish
// words, as printed documents show it ("słownie"). Written from its callers (012 LanguageHelper):
// Convert(number, currency, fractionInWords).
//   Currency: "sto dwadzieścia trzy złote czterdzieści pięć groszy" (fractionInWords) or "... złote 45/100".
//   Percent: "pięć procent", "dwa i pięćdziesiąt setnych procent".
//   Unknown: "sto dwadzieścia trzy", "sto dwadzieścia trzy i czterdzieści pięć setnych".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LiczbyNaSlowaNET
{
    public static class NumberToText
    {
        private static readonly string[] Units = { "zero", "jeden", "dwa", "trzy", "cztery", "pięć", "sześć", "siedem", "osiem", "dziewięć" };
        private static readonly string[] Teens = { "dziesięć", "jedenaście", "dwanaście", "trzynaście", "czternaście", "piętnaście", "szesnaście", "siedemnaście", "osiemnaście", "dziewiętnaście" };
        private static readonly string[] Tens = { "", "", "dwadzieścia", "trzydzieści", "czterdzieści", "pięćdziesiąt", "sześćdziesiąt", "siedemdziesiąt", "osiemdziesiąt", "dziewięćdziesiąt" };
        private static readonly string[] Hundreds = { "", "sto", "dwieście", "trzysta", "czterysta", "pięćset", "sześćset", "siedemset", "osiemset", "dziewięćset" };

        // Groups of three digits above the units: 10^3, 10^6, ... 10^18 (long reaches 9.2 * 10^18).
        private static readonly NounForms[] Groups =
        {
            new NounForms("tysiąc", "tysiące", "tysięcy"),
            new NounForms("milion", "miliony", "milionów"),
            new NounForms("miliard", "miliardy", "miliardów"),
            new NounForms("bilion", "biliony", "bilionów"),
            new NounForms("biliard", "biliardy", "biliardów"),
            new NounForms("trylion", "tryliony", "trylionów")
        };

        private static readonly NounForms Hundredths = new NounForms("setna", "setne", "setnych", Gender.Feminine);
        private const string PercentWord = "procent";

        private static readonly Dictionary<Currency, NounForms[]> CurrencyForms = new Dictionary<Currency, NounForms[]>
        {
            [Currency.PLN] = new[] { new NounForms("złoty", "złote", "złotych"), new NounForms("grosz", "grosze", "groszy") },
            [Currency.EUR] = new[] { new NounForms("euro", "euro", "euro", Gender.Neuter), new NounForms("cent", "centy", "centów") },
            [Currency.USD] = new[] { new NounForms("dolar", "dolary", "dolarów"), new NounForms("cent", "centy", "centów") },
            [Currency.GBP] = new[] { new NounForms("funt", "funty", "funtów"), new NounForms("pens", "pensy", "pensów") },
            [Currency.CHF] = new[] { new NounForms("frank", "franki", "franków"), new NounForms("centym", "centymy", "centymów") },
            [Currency.CZK] = new[] { new NounForms("korona", "korony", "koron", Gender.Feminine), new NounForms("halerz", "halerze", "halerzy") },
            [Currency.SEK] = new[] { new NounForms("korona", "korony", "koron", Gender.Feminine), new NounForms("öre", "öre", "öre", Gender.Neuter) },
            [Currency.NOK] = new[] { new NounForms("korona", "korony", "koron", Gender.Feminine), new NounForms("øre", "øre", "øre", Gender.Neuter) },
            [Currency.DKK] = new[] { new NounForms("korona", "korony", "koron", Gender.Feminine), new NounForms("øre", "øre", "øre", Gender.Neuter) },
            [Currency.HUF] = new[] { new NounForms("forint", "forinty", "forintów"), new NounForms("filler", "fillery", "fillerów") },
            [Currency.UAH] = new[] { new NounForms("hrywna", "hrywny", "hrywien", Gender.Feminine), new NounForms("kopiejka", "kopiejki", "kopiejek", Gender.Feminine) },
            [Currency.RUB] = new[] { new NounForms("rubel", "ruble", "rubli"), new NounForms("kopiejka", "kopiejki", "kopiejek", Gender.Feminine) }
        };

        public static string Convert(long number, Currency currency, bool fractionInWords)
        {
            return Write(number < 0, Math.Abs((decimal)number), currency, fractionInWords);
        }

        public static string Convert(decimal number, Currency currency, bool fractionInWords)
        {
            return Write(number < 0, Math.Abs(number), currency, fractionInWords);
        }

        private static string Write(bool negative, decimal value, Currency currency, bool fractionInWords)
        {
            value = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            var whole = decimal.Truncate(value);
            if (whole > long.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(value), "The number is too large to write in words.");
            var integer = (long)whole;
            var hundredths = (long)((value - whole) * 100);

            var text = new StringBuilder();
            if (negative && (integer != 0 || hundredths != 0))
                text.Append("minus ");

            if (CurrencyForms.TryGetValue(currency, out var forms))
            {
                text.Append(Words(integer, forms[0].Gender)).Append(' ').Append(forms[0].For(integer)).Append(' ');
                if (fractionInWords)
                    text.Append(Words(hundredths, forms[1].Gender)).Append(' ').Append(forms[1].For(hundredths));
                else
                    text.Append(hundredths.ToString("00", CultureInfo.InvariantCulture)).Append("/100");
                return text.ToString();
            }

            text.Append(Words(integer, Gender.Masculine));
            if (hundredths != 0)
            {
                if (fractionInWords)
                    text.Append(" i ").Append(Words(hundredths, Hundredths.Gender)).Append(' ').Append(Hundredths.For(hundredths));
                else
                    text.Append(' ').Append(hundredths.ToString("00", CultureInfo.InvariantCulture)).Append("/100");
            }
            if (currency == Currency.Percent)
                text.Append(' ').Append(PercentWord);
            return text.ToString();
        }

        /// <summary>A non-negative whole number in words; gender applies to the last group ("jedna", "dwie").</summary>
        private static string Words(long number, Gender gender)
        {
            if (number == 0)
                return Units[0];

            var parts = new List<string>();
            var groupIndex = -1;
            while (number > 0)
            {
                var triple = (int)(number % 1000);
                number /= 1000;
                if (triple != 0)
                {
                    if (groupIndex < 0)
                        parts.Insert(0, TripleWords(triple, gender, true));
                    else
                    {
                        var group = Groups[groupIndex];
                        // "tysiąc", not "jeden tysiąc"
                        parts.Insert(0, triple == 1 ? group.One : TripleWords(triple, Gender.Masculine, false) + " " + group.For(triple));
                    }
                }
                groupIndex++;
            }
            return string.Join(" ", parts);
        }

        private static string TripleWords(int triple, Gender gender, bool last)
        {
            var words = new List<string>();
            var hundreds = triple / 100;
            var rest = triple % 100;
            if (hundreds > 0)
                words.Add(Hundreds[hundreds]);
            if (rest >= 10 && rest < 20)
                words.Add(Teens[rest - 10]);
            else
            {
                var tens = rest / 10;
                var units = rest % 10;
                if (tens > 0)
                    words.Add(Tens[tens]);
                if (units > 0)
                {
                    if (units == 1 && triple == 1 && last)
                        words.Add(gender == Gender.Feminine ? "jedna" : gender == Gender.Neuter ? "jedno" : "jeden");
                    else if (units == 2 && gender == Gender.Feminine)
                        words.Add("dwie");
                    else
                        words.Add(Units[units]);
                }
            }
            return string.Join(" ", words);
        }
    }
}
