/*
 * Looks up translated UI text by a key computed from the text itself. ReloadTranslations has to
 * run first: it empties the map and fills it from each .resources manifest resource in one
 * assembly. It keeps only strings for the instance's culture, or that culture's parent, that
 * differ from the invariant version. GetTranslatedText trims the input, turns it into a key
 * through the nested helper, and tries a context-prefixed key before the bare one. It puts any
 * trimmed whitespace back around a hit; on a miss it returns the original text with found false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;

namespace Allaren
{
  internal class TranslationsMap
  {
    private static readonly Assembly s_assembly = Assembly.Load("Vendo.Resources");

    /// <summary>
    /// Keys are resource names, optionally prefixed by a context and a dot; the map is filled only
    /// by ReloadTranslations.
    /// </summary>
    private readonly IDictionary<string, string> _translationsMap = new Dictionary<string, string>();

    public CultureInfo CultureInfo { get; }

    public TranslationsMap(CultureInfo cultureInfo)
    {
      CultureInfo = cultureInfo;
    }

    public string GetTranslatedText(string orgText, out bool found, string contextRehashed)
    {
      var text = orgText.Trim();
      string beforeText = null;
      string afterText = null;
      var beforeAfterExists = false;

      // Trimming changed the length, so the surrounding whitespace is kept aside and re-attached
      // to the translation; for " Save " both beforeText and afterText are a single space.
      if (text.Length != orgText.Length)
      {
        beforeText = orgText.Substring(0, orgText.IndexOf(text, StringComparison.Ordinal));
        afterText = orgText.Substring(orgText.IndexOf(text, StringComparison.Ordinal) + text.Length);
        beforeAfterExists = true;
      }

      var hash = TranslationsHelper.Hash(text);
      string translation;

      // Text that is blank or has no letter gets no key and is returned as given.
      if (hash == null)
      {
        found = false;
        return orgText;
      }

      if (_translationsMap.TryGetValue(string.IsNullOrEmpty(contextRehashed) ? hash : contextRehashed + "." + hash, out translation))
      {
        found = true;
        if (!beforeAfterExists)
          return translation;
        return beforeText + translation + afterText;
      }

      // With a context, a miss on the prefixed key falls back to the context-free entry for the
      // same text.
      if (!string.IsNullOrEmpty(contextRehashed) &&
          _translationsMap.TryGetValue(hash, out translation))
      {
        found = true;
        if (!beforeAfterExists)
          return translation;
        return beforeText + translation + afterText;
      }

      found = false;
      return orgText;
    }


    public void ReloadTranslations()
    {
      ClearTranslations();

      foreach (var finalManifestResource in s_assembly.GetManifestResourceNames())
      {
        if (finalManifestResource.EndsWith(".resources"))
        {
          var manifestResourceStream = s_assembly.GetManifestResourceStream(finalManifestResource);
          if (manifestResourceStream != null)
          {
            using (manifestResourceStream)
            {
              var resname = finalManifestResource.Substring(0, finalManifestResource.LastIndexOf('.'));
              Console.WriteLine(resname);

              var resourceManager = new ResourceManager(resname, s_assembly);
              // The exact culture is asked for without walking parents, so a missing set falls
              // back explicitly below, and only to a parent that is not the invariant culture.
              var resourceSet = resourceManager.GetResourceSet(CultureInfo, true, false);
              if (resourceSet == null)
              {
                if (!string.IsNullOrEmpty(CultureInfo.Parent.Name))
                  resourceSet = resourceManager.GetResourceSet(CultureInfo.Parent, true, false);
                if (resourceSet == null)
                  continue;
              }
              using (resourceSet)
              using (var resourceSet2 = resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false))
              {
                // Without an invariant set there is nothing to compare against, so the whole
                // resource is skipped.
                if (resourceSet2 == null)
                  continue;

                foreach (var key in resourceSet)
                {
                  if (key is DictionaryEntry entry && entry.Key is string k && entry.Value is string v)
                  {
                    var v2 = resourceSet2.GetString(k);
                    // Only values that differ from the invariant one are registered, so
                    // untranslated strings stay out of the map and lookups report them as not
                    // found.
                    if (v2 != v)
                      RegisterString(k, v);
                  }
                }
              }
            }
          }
        }
      }
    }



    private void RegisterString(string hashName, string translation)
    {
      _translationsMap[hashName] = translation;
    }

    private void ClearTranslations()
    {
      _translationsMap.Clear();
    }



    private static class TranslationsHelper
    {
      /// <summary>
      /// The key is letters taken at six positions plus the hash zero-padded to ten digits. For
      /// letters "Hello", s5 is 1, giving "Helloo" and then the hash. With fewer than five letters
      /// s5 is 0, so "Hi" gives "HHHHHi".
      /// </summary>
      public static string Hash(string value)
      {
        if (string.IsNullOrWhiteSpace(value))
          return null;

        var hash = getStringHash(value, value.Length);

        var letters = GetLetterDigitOnlyName(value);
        if (string.IsNullOrEmpty(letters))
          return null;

        var s5 = letters.Length / 5;
        return $"{letters[0]}{letters[s5]}{letters[s5 * 2]}{letters[s5 * 3]}{letters[s5 * 4]}{letters[letters.Length - 1]}{hash:0000000000}";
      }

      /// <summary>
      /// Keeps letters and digits in order, except that the first letter moves to the front: "12ab"
      /// becomes "a12b". Returns null when there is no letter.
      /// </summary>
      private static string GetLetterDigitOnlyName(string value)
      {
        var hasLetter = false;
        var result = new StringBuilder();
        for (var i = 0; i < value.Length; i++)
          if (char.IsLetter(value[i]))
          {
            if (hasLetter)
              result.Append(value[i]);
            else
            {
              hasLetter = true;
              result.Insert(0, value[i]);
            }
          }
          else if (char.IsDigit(value[i]))
            result.Append(value[i]);

        if (!hasLetter)
          return null;

        return result.ToString();
      }

      /// <summary>
      /// Reads the string as ints, two chars at a time, and mixes alternate pairs into two running
      /// values that are combined at the end.
      /// </summary>
      private static unsafe uint getStringHash(string str, int len)
      {
        fixed (char* ptr = str)
        {
          var num = 352654597;
          var num2 = num;
          var ptr2 = (int*)ptr;
          for (var i = len; i > 0; i -= 4)
          {
            num = ((num << 5) + num + (num >> 27) ^ *ptr2);
            if (i <= 2)
              break;

            num2 = ((num2 << 5) + num2 + (num2 >> 27) ^ ptr2[1]);
            ptr2 += 2;
          }

          return (uint)(num + num2 * 1566083941);
        }
      }
    }
  }
}
