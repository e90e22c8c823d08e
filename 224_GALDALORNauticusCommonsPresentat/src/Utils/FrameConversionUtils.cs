/*
 * Converts frame references in script text between a short form such as "#12+3" and a long
 * FrameTable call such as FrameTable.ToPos("#12")+3. Both regexes are built once, in the static
 * constructor. Each conversion rewrites only the first match and returns the input unchanged when
 * nothing matches.
 */
using System.Text.RegularExpressions;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class FrameConversionUtils
{
    private const string LongFrameJsRegString =
        @"FrameTable\.(?:GetPosition|ToPos)\(\s*\""\#(\d+)\""\s*\)(?:(\s*[+|-]\s*\d+))?";

    private const string ShortFrameJsRegString = @"\#(\d+)\s*([+|-]\s*\d+)?";

    private static readonly Regex longFrameJsRegEx;

    private static readonly Regex shortFrameJsRegEx;

    static FrameConversionUtils()
    {
        longFrameJsRegEx = new Regex(LongFrameJsRegString);
        shortFrameJsRegEx = new Regex(ShortFrameJsRegString);
    }

    public static string ConvertFromShortJsToLongJs(string shortJs)
    {
        if (shortJs is not null)
        {
            // The match isn't anchored, so text around the first match is dropped: "x = #5"
            // becomes FrameTable.ToPos("#5").
            var m = shortFrameJsRegEx.Match(shortJs);
            if (m.Success)
            {
                var frameNum = m.Groups[1].Value;
                var adjFactor = string.Empty;
                // Groups.Count counts the pattern's groups whether or not they took part in the
                // match, so it is 3 here, and a missing offset gives an empty string.
                if (m.Groups.Count == 3)
                    adjFactor = m.Groups[2].Value;
                // Builds FrameTable.ToPos, which the long-form pattern matches as well as
                // FrameTable.GetPosition, so this output converts back. "#12 + 3" becomes
                // FrameTable.ToPos("#12")+ 3.
                return string.Format("FrameTable.ToPos(\"#{0}\"){1}", frameNum, adjFactor);
            }

            return shortJs;
        }

        return "";
    }
        
    public static string ConvertFromLongJsToShortJs(string longJs)
    {
        var match = longFrameJsRegEx.Match(longJs);
        if (match.Success)
        {
            var frameNum = match.Groups[1].Value;
            var adjFactor = string.Empty;
            if (match.Groups.Count == 3)
                adjFactor = match.Groups[2].Value;
            // For FrameTable.GetPosition("#7") - 2, group 2 is " - 2" including its leading space,
            // so the result is "#7 - 2".
            return string.Format("#{0}{1}", frameNum, adjFactor);
        }
        return longJs;
    }
}
