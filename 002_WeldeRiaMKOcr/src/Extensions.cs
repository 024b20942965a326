/*
 * Helpers that find values in an OCR result by searching its two text forms, PdfText and Text,
 * with regular expressions and by location through Context<OcrRectangle>, and turn the matches
 * into Finding objects tagged with a FindMethod and a score modifier. Most searches run PdfText
 * first in multiline mode with the pattern anchored at a line start, then Text unanchored, and
 * later steps remove duplicates. Key/value searches build one regex per description × value
 * qualifier pair, and FindValueByKey merges those results with location results. Date searches
 * post-process findings, and the remaining helpers cover JSON serialization, images and strings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using WeldeRia.MK.Ocr.Model;
using OcrResult = WeldeRia.MK.Ocr.Model.OcrResult;

namespace WeldeRia.MK.Ocr
{
  public static class Extensions
  {
    /// <summary>
    /// Serializes with the runtime type from GetType() rather than T, so members of a derived type
    /// are written too; a null input throws at GetType. The stream is rewound before reading
    /// because the serializer leaves it positioned at the end.
    /// </summary>
    public static string WriteObject<T>( this T input )
    {
      var settings = new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true };
      var ser = new DataContractJsonSerializer(input.GetType(), settings);
      using (MemoryStream memoryStream = new MemoryStream())
      {
        ser.WriteObject(memoryStream, input);
        memoryStream.Seek(0, SeekOrigin.Begin);
        StreamReader streamReader = new StreamReader(memoryStream);
        string text = streamReader.ReadToEnd();
        return text;
      }
    }

    public static T ReadObject<T>(this string input)
    {
      // The string is turned into UTF-16 bytes, and the serializer is left to detect that encoding
      // when the stream overload reads it.
      using (MemoryStream memoryStream = new MemoryStream(Encoding.Unicode.GetBytes(input)))
      {
        return memoryStream.ReadObject<T>();
      }
    }

    public static T ReadObject<T>(this Stream stream)
    {
      var settings = new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true };
      // Unlike WriteObject, the contract type here is the static T, so the JSON must match T's
      // data contract.
      var ser = new DataContractJsonSerializer(typeof(T), settings);
      return (T)ser.ReadObject(stream);
    }

    /// <summary>
    /// Wraps the raw qualifier strings in a Context and hands the positional lookup to
    /// Context.FindByLocation.
    /// </summary>
    public static Context<OcrRectangle> FindRectangle( this OcrResult ocrResult, IList<string> qualifiers )
    {
      return new Context<OcrRectangle>( ocrResult ).FindByLocation( qualifiers );
    }

    public static IList<Finding> FindByLocation(
      this OcrResult ocrResult,
      IList<string> descriptionQualifiers,
      IList<string> valueQualifiers )
    {
      // Each string becomes a Qualifier, and each located item is mapped to a ByLocation Finding
      // carrying the item's word, location and score modifier.
      return new Context<OcrRectangle>( ocrResult
        ).FindByLocation( 
          descriptionQualifiers.Select( o => new Qualifier( o ) ).ToList(), 
          valueQualifiers.Select( o => new Qualifier( o ) ).ToList()
        )
          .Select( o => new Finding( 
            o.Word,
            o.Location,
            FindMethod.ByLocation, 
            o.ScoreModifier )
          ).ToList();
    }

    public static IList<Finding> FindByLocation(
      this OcrResult ocrResult,
      IList<string> descriptionQualifiers,
      IList<Qualifier> valueQualifiers )
    {
      return new Context<OcrRectangle>( ocrResult
        ).FindByLocation( 
          descriptionQualifiers.Select( o => new Qualifier( o ) ).ToList(), 
          valueQualifiers
      )
          .Select( o => new Finding( 
            o.Word,
            o.Location,
            FindMethod.ByLocation,
            o.ScoreModifier ) 
          ).ToList();
    }

    public static IList<Finding> FindByLocation(
      this OcrResult ocrResult,
      IList<Qualifier> descriptionQualifiers,
      IList<Qualifier> valueQualifiers )
    {
      return new Context<OcrRectangle>( ocrResult
        ).FindByLocation( 
          descriptionQualifiers, 
          valueQualifiers
      )
          .Select( o => new Finding( 
            o.Word,
            o.Location,
            FindMethod.ByLocation,
            o.ScoreModifier ) 
          ).ToList();
    }

    /// <summary>
    /// values is a List&lt;string&gt; here, so LINQ's Distinct applies: exact string equality,
    /// keeping the first occurrence order.
    /// </summary>
    public static IList<Finding> FindValues(this OcrResult ocrResult, IList<string> patterns)
    {
      var values = FindValuesCandidates(ocrResult, patterns);

      return values.Distinct().Select(o => new Finding(o, FindMethod.ByPattern)).ToList();
    }

    public static IList<Finding> FindValues(this OcrResult ocrResult, IList<Qualifier> qualifiers)
    {
      // values is a List<Finding> here, so the Distinct extension in this class is used, which
      // compares with Finding.Equals.
      var values = FindValuesCandidates(ocrResult, qualifiers);

      return values.Distinct().ToList();
    }

    public static IList<Frequency<string>> FindValuesFrequency(this OcrResult ocrResult, IList<string> patterns)
    {
      // Identical strings, compared case-sensitively, are counted and sorted by count, with ties
      // kept in first-seen order; for example the matches A, B, A give A:2 then B:1.
      var values = FindValuesCandidates(ocrResult, patterns);

      var results = values
        .GroupBy(o => o)
        .Select(o => new Frequency<string>() { Key = o.Key, Count = o.Count() })
        .OrderByDescending(o => o.Count)
        .ToList();

      return results;
    }

    /// <summary>
    /// The same text can be returned by both passes, so callers dedupe or count the result. The "^"
    /// prefix anchors only the first alternative if a pattern has a top-level "|".
    /// </summary>
    private static List<string> FindValuesCandidates(OcrResult ocrResult, IList<string> patterns)
    {
      var values = new List<string>();

      foreach (var pattern in patterns)
      {
        values.AddRange(FindValuesCandidates(ocrResult.PdfText, "^" + pattern, true));
      }

      foreach (var pattern in patterns)
      {
        values.AddRange(FindValuesCandidates(ocrResult.Text, pattern, false));
      }

      return values;
    }

    private static List<Finding> FindValuesCandidates(OcrResult ocrResult, IList<Qualifier> qualifiers)
    {
      var values = new List<Finding>();

      foreach (var qualifier in qualifiers)
      {
        values.AddRange(FindValuesCandidates(ocrResult.PdfText, "^" + qualifier.Word, true)
          .Select(o => new Finding(o, FindMethod.ByPattern, qualifier.ScoreModifier)));
      }

      foreach (var qualifier in qualifiers)
      {
        values.AddRange(FindValuesCandidates(ocrResult.Text, qualifier.Word, false)
          .Select(o => new Finding(o, FindMethod.ByPattern, qualifier.ScoreModifier)));
      }

      return values;
    }

    /// <summary>
    /// A Match's Captures holds just the whole match, so this yields full matched text, not groups.
    /// The Regex is built on each call and has no timeout. An invalid pattern throws when AddRange
    /// enumerates the result.
    /// </summary>
    private static IEnumerable<string> FindValuesCandidates(string text, string pattern, bool multiline)
    {
      var regexOptions = RegexOptions.IgnoreCase;
      if (multiline)
      {
        regexOptions |= RegexOptions.Multiline;
      }

      var regex = new Regex(pattern, regexOptions);
      var matches = regex.Matches(text);

      foreach (Match match in matches)
      {
        foreach (Capture capture in match.Captures)
        {
          yield return capture.Value;
        }
      }
    }

    /// <summary>
    /// Returns capture group 1 of every match, PdfText matches (anchored, multiline) first and Text
    /// matches after.
    /// </summary>
    public static List<string> FindValueGroup(OcrResult ocrResult, IList<string> patterns)
    {
      var values = new List<string>();

      foreach(var pattern in patterns)
      {
        values.AddRange(FindValueGroup(ocrResult.PdfText, "^" + pattern, true));
      }

      foreach(var pattern in patterns)
      {
        values.AddRange(FindValueGroup(ocrResult.Text, pattern, false));
      }

      return values;
    }

    /// <summary>
    /// In multiline mode the escaped \n and \r tokens are removed from the pattern text, so a
    /// BuildPatterns separator [\t\n\r ]* becomes [\t ]* and a key and its value must share one
    /// PdfText line. Matches without a capture group are skipped.
    /// </summary>
    private static IEnumerable<string> FindValueGroup(string text, string pattern, bool multiline)
    {
      var regexOptions = RegexOptions.IgnoreCase;
      if(multiline)
      {
        regexOptions |= RegexOptions.Multiline;
      }

      if(multiline)
      {
        pattern = pattern.Replace("\\n", "");
        pattern = pattern.Replace("\\r", "");
      }

      var regex = new Regex(pattern, regexOptions);
      var matches = regex.Matches(text);
      foreach(Match match in matches)
      {
        if(match.Groups.Count > 1)
        {
          yield return match.Groups[1].Value;
        }
      }
    }

    /// <summary>
    /// Findings that fail IsDate are dropped; of the rest, a word TryParseDate can't read loses 5
    /// points and one whose year equals the current local year gains 25.
    /// </summary>
    public static IList<Finding> FindDates(this OcrResult ocrResult, IList<string> patterns)
    {
      var dates = ocrResult.FindValues(patterns)
        .Select(o => o.NormalizeDate())
        .Where(o => o.IsDate())
        .ToList();

      dates.ForEach(o => {
        var date = TryParseDate(o.Word);
        if(!date.HasValue)
          o.Score -= 5;
        else if(date.Value.Year == DateTime.Now.Year)
          o.Score += 25;
      });

      return dates;
    }

    /// <summary>
    /// Same scoring as the string overload, applied on top of each qualifier's own score modifier
    /// carried by FindValues.
    /// </summary>
    public static IList<Finding> FindDates(this OcrResult ocrResult, IList<Qualifier> patterns)
    {
      var dates = ocrResult.FindValues(patterns)
        .Select(o => o.NormalizeDate())
        .Where(o => o.IsDate())
        .ToList();

      dates.ForEach(o => {
        var date = TryParseDate(o.Word);
        if(!date.HasValue)
          o.Score -= 5;
        else if(date.Value.Year == DateTime.Now.Year)
          o.Score += 25;
      });

      return dates;
    }

    /// <summary>
    /// Delimiters are tried in the order "-", "/", "." and, for each, four exact formats, with the
    /// first success winning. A value of three two-digit parts is therefore read as yy-MM-dd before
    /// dd-MM-yy. Mixed delimiters and single-digit days or months never parse.
    /// </summary>
    internal static DateTime? TryParseDate( string value )
    {
      var delimiters = new[] { "-", "/", "." };
      if( string.IsNullOrEmpty( value ) )
      {
        return null;
      }

      foreach( var delimiter in delimiters ){
	      if( DateTime.TryParseExact( value, "yyyy" + delimiter + "MM" + delimiter + "dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var result ) )
	      {
	        return result;
	      }

	      if( DateTime.TryParseExact( value, "yy" + delimiter + "MM" + delimiter + "dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out result ) )
	      {
	        return result;
	      }

	      if( DateTime.TryParseExact( value, "dd" + delimiter + "MM" + delimiter + "yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result ) )
	      {
	        return result;
	      }

	      if( DateTime.TryParseExact( value, "dd" + delimiter + "MM" + delimiter + "yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result ) )
	      {
	        return result;
	      }
      }

      return null;
    }
    /// <summary>
    /// The image is always re-encoded as JPEG whatever its source format, then the stream is
    /// rewound and read in full.
    /// </summary>
    public static byte[] AsBytes(this Image image)
    {
      using(var ms = new MemoryStream())
      using(BinaryReader br = new BinaryReader(ms))
      {
        image.Save(ms, ImageFormat.Jpeg);
        ms.Seek(0, SeekOrigin.Begin);
        return br.ReadBytes((int)ms.Length);
      }
    }

    /// <summary>
    /// Rejects a word only when it holds two different characters from the set '.', '\', '-' and
    /// space; for example "A-B C" fails. '/' is not in the set, and a word without any separator
    /// passes whatever it contains.
    /// </summary>
    public static bool IsDate(this Finding finding)
    {
      var separators = ".\\- ";
      foreach(var separator in separators)
      {
        foreach(var separator2 in separators)
        {
          if(separator != separator2)
          {
            if(finding.Word.Contains(separator) && finding.Word.Contains(separator2))
            {
              return false;
            }
          }
        }        
      }
      return true;
    }

    /// <summary>
    /// Key/value results come first, so on a clash Union keeps them. Because Union also compares
    /// Method, the same word found both ByKey and ByLocation stays twice.
    /// </summary>
    public static IList<Finding> FindValueByKey(this OcrResult ocrResult, IList<string> descriptionQualifiers, IList<string> valueQualifiers )
    {
      var foundByKeyValue = ocrResult.FindKeyValue( descriptionQualifiers, valueQualifiers );
      var foundByLocation = ocrResult.FindByLocation( descriptionQualifiers, valueQualifiers );
      return foundByKeyValue.Union( foundByLocation );
    }

    public static IList<Finding> FindValueByKey(this OcrResult ocrResult, IList<Qualifier> descriptionQualifiers, IList<string> valueQualifiers )
    {
      var foundByKeyValue = ocrResult.FindKeyValue( descriptionQualifiers, valueQualifiers );
      // The location search gets only the words, so the description qualifiers' score modifiers
      // take no part there.
      var foundByLocation = ocrResult.FindByLocation( descriptionQualifiers.Select( o => o.Word ).ToList(), valueQualifiers );
      return foundByKeyValue.Union( foundByLocation );
    }

    public static IList<Finding> FindValueByKey(this OcrResult ocrResult, IList<string> descriptionQualifiers, IList<Qualifier> valueQualifiers )
    {
      var foundByKeyValue = ocrResult.FindKeyValue( descriptionQualifiers, valueQualifiers );
      var foundByLocation = ocrResult.FindByLocation( descriptionQualifiers, valueQualifiers );
      return foundByKeyValue.Union( foundByLocation );
    }

    public static IList<Finding> FindValueByKey(this OcrResult ocrResult, IList<Qualifier> descriptionQualifiers, IList<Qualifier> valueQualifiers )
    {
      var foundByKeyValue = ocrResult.FindKeyValue( descriptionQualifiers, valueQualifiers );
      var foundByLocation = ocrResult.FindByLocation( descriptionQualifiers, valueQualifiers );
      return foundByKeyValue.Union( foundByLocation );
    }

    /// <summary>
    /// The result keeps its order, and the first list is also deduplicated against itself, because
    /// AddFindings checks each item against the growing union.
    /// </summary>
    private static IList<Finding> Union( this IList<Finding> firstFindings, IList<Finding> secondFindings)
    {
      IList<Finding> union = new List<Finding>();
      
      AddFindings(union, firstFindings);
      AddFindings(union, secondFindings);

      return union;
    }

    /// <summary>
    /// Two findings count as duplicates only when both Word and Method are equal; the check is a
    /// linear scan, so the cost is quadratic.
    /// </summary>
    private static void AddFindings(IList<Finding> findings, IList<Finding> newFindings)
    {
      foreach(var newFinding in newFindings)
      {
        var existsInList = false;
        foreach(var item in findings)
        {
          if(newFinding.Word == item.Word && newFinding.Method == item.Method)
          {
            existsInList = true;
            break;
          }
        }
        if(!existsInList)
        {
          findings.Add(newFinding);
        }
      }
    }

    /// <summary>
    /// Unlike FindDates, these key-based date searches neither filter with IsDate nor adjust
    /// scores; they only normalize.
    /// </summary>
    public static IList<Finding> FindDateByKey(this OcrResult ocrResult, IList<string> descriptionQualifiers, IList<string> valueQualifiers )
    {
      var findings = ocrResult.FindValueByKey(descriptionQualifiers, valueQualifiers)
        .Select(o => o.NormalizeDate())
        .ToList();

      return findings;
    }

    public static IList<Finding> FindDateByKey(this OcrResult ocrResult, IList<string> descriptionQualifiers, IList<Qualifier> valueQualifiers )
    {
      var findings = ocrResult.FindValueByKey(descriptionQualifiers, valueQualifiers)
        .Select(o => o.NormalizeDate())
        .ToList();

      return findings;
    }

    public static IList<Finding> FindDateByKey(this OcrResult ocrResult, IList<Qualifier> descriptionQualifiers, IList<Qualifier> valueQualifiers )
    {
      var findings = ocrResult.FindValueByKey(descriptionQualifiers, valueQualifiers)
        .Select(o => o.NormalizeDate())
        .ToList();

      return findings;
    }

    /// <summary>
    /// This overload and the next two wrap plain strings in Qualifier and forward to the
    /// Qualifier/Qualifier overload, which does the work.
    /// </summary>
    public static IList<Finding> FindKeyValue(
      this OcrResult ocrResult, 
      IList<Qualifier> descriptionQualifiers, 
      IList<string> valueQualifiers)
    {
      return ocrResult.FindKeyValue(
        descriptionQualifiers,
        valueQualifiers
          .Select( o => new Qualifier( o ) ).ToList()
      );
    }

    public static IList<Finding> FindKeyValue(
      this OcrResult ocrResult, 
      IList<string> descriptionQualifiers, 
      IList<string> valueQualifiers)
    {
      return ocrResult.FindKeyValue(
        descriptionQualifiers
          .Select( o => new Qualifier( o ) ).ToList(), 
        valueQualifiers
          .Select( o => new Qualifier( o ) ).ToList()
      );
    }

    public static IList<Finding> FindKeyValue(
      this OcrResult ocrResult, 
      IList<string> descriptionQualifiers, 
      IList<Qualifier> valueQualifiers)
    {
      return ocrResult.FindKeyValue(
        descriptionQualifiers
          .Select( o => new Qualifier( o ) ).ToList(), 
        valueQualifiers
      );
    }

    /// <summary>
    /// Runs three passes over each built pattern: PdfText anchored at a line start, Text unanchored
    /// without a location, and PdfText unanchored. Both PdfText passes look up a rectangle by using
    /// the captured value itself as a location qualifier and taking the first hit or default.
    /// Anchored hits are usually found again by the third pass, so the final Distinct is needed to
    /// collapse them.
    /// </summary>
    public static IList<Finding> FindKeyValue(
      this OcrResult ocrResult, 
      IList<Qualifier> descriptionQualifiers, 
      IList<Qualifier> valueQualifiers)
    {
      var values = new List<Finding>();
      var patterns = BuildPatterns( descriptionQualifiers, valueQualifiers );
      foreach(var pattern in patterns)
      {
        values.AddRange( FindValueGroup( ocrResult.PdfText, "^" + pattern.Word, true )
          .Select( o => new Finding( o, ocrResult.FindRectangle( new[] { o } ).List.FirstOrDefault(), FindMethod.ByKey, pattern.ScoreModifier ) ) );
      }

      foreach( var pattern in patterns )
      {
        values.AddRange( FindValueGroup( ocrResult.Text, pattern.Word, false )
          .Select( o => new Finding( o, FindMethod.ByKey, pattern.ScoreModifier ) ) );
      }

      foreach (var pattern in patterns)
      {
        values.AddRange(FindValueGroup(ocrResult.PdfText, pattern.Word, true)
          .Select(o => 
          {
            var rectangle = ocrResult.FindRectangle(new[] { o });
            return new Finding(o, rectangle.List.FirstOrDefault(), FindMethod.ByKey, pattern.ScoreModifier);
          }));
      }

      var valuesWithoutDuplication = values.Distinct();

      return valuesWithoutDuplication;
    }

    /// <summary>
    /// Keeps the first of any items equal under Finding.Equals, in input order; each item is
    /// checked against all kept items, so the cost is quadratic.
    /// </summary>
    public static List<Finding> Distinct(this List<Finding> findings)
    {
      var found = new List<Finding>();
      foreach(var finding in findings)
      {
        if(!found.Any(o => o.Equals(finding)))
        {
          found.Add(finding);
        }
      }

      return found;
    }
    
    /// <summary>
    /// Each pattern gets IgnoreCase, Multiline and a 250 ms match timeout. A timeout skips only the
    /// rest of that pattern: if it happens on Text, the groups already taken from PdfText stay in
    /// the list. An invalid pattern is not caught.
    /// </summary>
    public static IList<string> FindGroups(this OcrResult ocrResult, IList<string> patterns)
    {
      var values = new List<string>();
      foreach(var pattern in patterns)
      {
        try
        {
          var regexOptions = RegexOptions.IgnoreCase | RegexOptions.Multiline;
          var regex = new Regex(pattern, regexOptions, TimeSpan.FromMilliseconds(250));
          values.AddRange(regex.FindGroups(ocrResult.PdfText));
          values.AddRange(regex.FindGroups(ocrResult.Text));
        }
        catch(RegexMatchTimeoutException)
        {

        }
      }
      return values.ToList();
    }

    /// <summary>
    /// Only the first match is used; Count forces the full match run before anything is yielded.
    /// </summary>
    private static IEnumerable<string> FindGroups(this Regex regex, string text)
    {
      var matches = regex.Matches(text);

      if(matches.Count > 0)
      {
        var first = matches[0];
        // Skip(1) drops group 0, the whole match, leaving the capture groups in order.
        var onlyGroups = first.Groups.OfType<Group>().Skip(1);
        foreach (Group group in onlyGroups)
        {
          yield return group.Value;
        }
      }
    }

    /// <summary>
    /// The string overload drops the summed score modifiers and returns only the pattern text.
    /// </summary>
    public static List<string> BuildPatterns(
      this IEnumerable<string> descriptionQualifiers,
      IEnumerable<string> valueQualifiers)
    {
      return descriptionQualifiers
        .Select( o => new Qualifier( o ) )
        .BuildPatterns(
          valueQualifiers
            .Select( o => new Qualifier( o ) )
        )
        .Select( o => o.Word )
        .ToList();
    }

    /// <summary>
    /// Builds one Pattern for each description × value pair, scored with the sum of both modifiers.
    /// For example "Due date" (2) with "(\d+)" (3) gives Due[\t\n\r ]+date[\t\n\r ]*[:;i-]?[\t\n\r
    /// ]*(\d+) scored 5.
    /// </summary>
    public static List<Pattern> BuildPatterns(
      this IEnumerable<Qualifier> descriptionQualifiers,
      IEnumerable<Qualifier> valueQualifiers)
    {
      var patterns = new List<Pattern>();

      foreach (var question in descriptionQualifiers)
      {
        foreach (var answer in valueQualifiers)
        {
          // An empty description paired with this exact generic capture would match any token, so
          // that pair is skipped.
          if (string.IsNullOrEmpty(question.Word) && answer.Word == "([\\w/-]+)")
            continue;
          // A bare "^" description makes the value fill a whole line on its own: the pattern ends
          // at "$" with only whitespace around the value.
          if (question.Word == "^")
          {
            patterns.Add(new Pattern(ToRegex(question.Word) + "[\\t\\n\\r ]*" + ToRegex(answer.Word) + "[\\t\\n\\r ]*$", question.ScoreModifier + answer.ScoreModifier));
          }
          else
          {
            patterns.Add(new Pattern(ToRegex(question.Word) + "[\\t\\n\\r ]*[:;i-]?[\\t\\n\\r ]*" + ToRegex(answer.Word), question.ScoreModifier + answer.ScoreModifier));
          }
        }
      }

      return patterns;
    }

  /// <summary>
  /// The three replacements run in order. A lone space not followed by *, + or ] becomes required
  /// whitespace, so "Invoice no" gives Invoice[\t\n\r ]+no. " *" then becomes optional whitespace
  /// and " +" required whitespace. Spaces before ']' stay untouched, which keeps character classes
  /// such as [\w ] intact.
  /// </summary>
  private static string ToRegex( this string qualifier ){
    qualifier = Regex.Replace(qualifier, " (?![*+\\]])", "[\\t\\n\\r ]+" );
    qualifier = Regex.Replace(qualifier, " \\*", "[\\t\\n\\r ]*" );
    qualifier = Regex.Replace(qualifier, " \\+", "[\\t\\n\\r ]+" );
    return qualifier;
  }


    /// <summary>
    /// Returns a new list holding each item's ICloneable.Clone result, so how deep the copy goes
    /// depends on T.
    /// </summary>
    public static IList<T> Clone<T>(this IList<T> listToClone) where T : ICloneable
    {
      return listToClone.Select(item => (T)item.Clone()).ToList();
    }

    /// <summary>
    /// Every run of at least minSize copies of the character is removed entirely, not shortened:
    /// with '-' and 3, "a---b" becomes "ab" but "a--b" is kept.
    /// </summary>
    public static string RemoveRepeatedCharacter( this string text, char @char, int minSize ){
      var repeated = new string(@char, minSize);
      while( text.Contains( repeated ) )
      {
        for( var startIndex = text.IndexOf( repeated ) ; text.Length>startIndex && text[ startIndex ] == @char ; text = text.Remove(startIndex, 1) );
      }
      return text;
    }

    /// <summary>
    /// char.IsDigit accepts any Unicode decimal digit; an empty string gives false.
    /// </summary>
    public static bool IsAtLeastOneDigit( this string @string )
    {
      foreach( var @char in @string )
      {
        if( char.IsDigit( @char ) )
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// '.' counts as allowed, so "1.2.3" passes, and an empty string gives true.
    /// </summary>
    public static bool IsDigitsOnly( this string @string )
    {
      foreach( var @char in @string )
      {
        if( !char.IsDigit( @char ) && @char != '.' )
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// One Random instance is shared by every RandomString call.
    /// </summary>
    private static readonly Random random = new Random();

    /// <summary>
    /// Each of the length positions picks an index uniformly from chars, so characters repeated in
    /// chars are drawn more often.
    /// </summary>
    public static string RandomString(this string chars, int length)
    {
	    return new string(Enumerable.Repeat(chars, length).Select(s => s[random.Next(s.Length)]).ToArray());
    }

    public static bool ContainsIgnoreCase(this string @string, string value)
    {
		  // Uses an invariant-culture, case-insensitive search; an empty value is found at index
		  // 0, so the result is true.
		  return CultureInfo.InvariantCulture.CompareInfo.IndexOf(@string, value, CompareOptions.IgnoreCase) >= 0;
    }

    public static string ReplaceIgnoreCase(this string @string, string oldValue, string newValue)
    {
		  // oldValue is escaped and matched literally, but newValue is still a regex replacement
		  // string, so "$" sequences in it are substituted.
		  return Regex.Replace(@string, Regex.Escape(oldValue), newValue, RegexOptions.IgnoreCase);
    }
  }
}
