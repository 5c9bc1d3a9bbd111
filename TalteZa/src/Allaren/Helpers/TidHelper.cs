/*
 * Builds and parses two text forms of record identifiers. GetTidexPrefix and TryParseTidex handle
 * the form with a client hash and a data type written as base-35 numbers of two characters each, a
 * colon at index 4, then a base-35 id. TryParseTid handles a plain type:id pair whose halves
 * DataHelper parses.
 */
using System;
using System.Linq;
using ELMEVEX;

namespace Allaren.Helpers
{
    public static class TidHelper
    {
        public static string GetTidexPrefix(int vendoClientHash, API.DTO.TypDanychRekordu dataType)
        {
            // PadLeft only widens to two characters and never cuts, so a value needing three
            // base-35 digits yields a longer prefix.
            return vendoClientHash.ConvertFromBase10ToAnotherBase(35).ToString().PadLeft(2, '0') + ((int)dataType).ConvertFromBase10ToAnotherBase(35).ToString().PadLeft(2, '0');
        }

        public static bool TryParseTidex(string text, out int vendoClientHash, out API.DTO.TypDanychRekordu dataType, out int id)
        {
            dataType = 0;
            id = 0;
            vendoClientHash = 0;

            if(string.IsNullOrEmpty(text) == true)
            {
                return false;
            }

            // Length above 5 guarantees at least one id character after the colon. For "AB12:XYZ"
            // the hash comes from "AB", the type from "12" and the id from "XYZ". A failure after
            // the first conversion may leave vendoClientHash already set.
            if (text.Length > 5 && text[4] == ':')
            {
                if (!text.Substring(0, 2).ToUpper().TryConvertFromBase35ToBase10(out vendoClientHash))
                {
                    return false;
                }

                if (!text.Substring(2, 2).ToUpper().TryConvertFromBase35ToBase10(out int tid))
                {
                    return false;
                }

                if (!text.Substring(5, text.Length - 5).ToUpper().TryConvertFromBase35ToBase10(out id))
                {
                    return false;
                }

                dataType = (API.DTO.TypDanychRekordu)tid;

                return true;
            }

            return false;
        }

        public static bool TryParseTid(string text, out API.DTO.TypDanychRekordu dataType, out int id)
        {
            dataType = 0;
            id = 0;

            if (string.IsNullOrEmpty(text) == true)
            {
                return false;
            }

            // Exactly one colon is accepted, so "a:b:c" splits into three parts and fails.
            if (text.Length >= 3 && text.Contains(":"))
            {
                var parts = text.Split(':');

                if (parts.Length == 2)
                {
                    if (DataHelper.TryParse(parts[0], out dataType) && DataHelper.TryParse(parts[1], out id))
                    {
                        return true;
                    }
                }
                
            }

            return false;
        }
    }
}
