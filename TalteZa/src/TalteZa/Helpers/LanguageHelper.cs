/*
 * Extension methods spell long and decimal amounts in words through NumberToText.Convert, after
 * mapping an optional currency code string onto the library's Currency enum; the overloads without
 * a currency pass null.
 */
using System;
using System.Text;
using LiczbyNaSlowaNET;
using Currency = LiczbyNaSlowaNET.Currency;
using ELMEVEX;

namespace TalteZa.Helpers {
  public static class LanguageHelper {
    public static string NumberToWords( this long number ) {
      return number.NumberToWords( null );
    }
    public static string NumberToWords( this long number, string currency ) {
      return NumberToText.Convert( number, MapCurrency( currency ), true );
    }
    public static string NumberToWords( this decimal number ) {
      return NumberToWords( number, null );
    }
    public static string NumberToWords( this decimal number, string currency ) {
      return NumberToText.Convert( number, MapCurrency( currency ), true );
    }
    /// <summary>
    /// The code is trimmed first, so null, empty or blank input gives Unknown and " % " still
    /// matches Percent; other text goes to DataHelper.TryParse, and since the callers here never
    /// set the flag, an unparsed code also returns Unknown.
    /// </summary>
    static Currency MapCurrency( string currencyCode, bool throwOnUnknown = false ) {
      currencyCode = currencyCode?.Trim();
      if( string.IsNullOrEmpty( currencyCode ) ) {
        return Currency.Unknown;
      }
      if( currencyCode == "%" ) {
        return Currency.Percent;
      }
      if( DataHelper.TryParse<LiczbyNaSlowaNET.Currency>( currencyCode, out Currency code ) ) {
        return code;
      } else if( !throwOnUnknown ) {
        return Currency.Unknown;
      } else {
        throw new Exception( "Unknown currency" );
      }
    }
  }
}
