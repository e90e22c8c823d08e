/*
 * Removes comments from text lines and joins the kept lines with newlines into one string, which
 * ConfigBasedArgumentsParser later splits back into lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace GALDALOR.Sesam.Converters.Common.Services.CommandLineParsing
{
    public class FileParser
    {
        public static string StripComments(string filePath, string commentStartDef)
        {
            string[] allLines = File.ReadAllLines(filePath);
            return StripComments(allLines, commentStartDef);
        }

        public static string StripComments(IEnumerable<string> allLines, string commentStartDef)
        {
            Regex r = new Regex(string.Format("^{0}s*$", commentStartDef), RegexOptions.IgnoreCase);
            // Deletes the comment marker, any whitespace before it and the rest of the line, so
            // "-c x // note" becomes "-c x" and a fully commented line becomes empty.
            Regex commentRegex = new Regex(string.Format(@"\s*{0}.*$", commentStartDef), RegexOptions.IgnoreCase);
            bool isFirstNotCommentLine = true;
            StringBuilder responseBuilder = new StringBuilder();
            foreach (string line in allLines)
            {
                var replacedLine = commentRegex.Replace(line, string.Empty);
                if (!r.IsMatch(replacedLine))
                {
                    // Newlines go only between kept lines, so the result has no trailing newline;
                    // lines left empty are still kept and joined.
                    if (!isFirstNotCommentLine)
                    {
                        responseBuilder.AppendLine();
                    }
                    else
                    {
                        isFirstNotCommentLine = false;
                    }
                    responseBuilder.Append(replacedLine);
                }

            }
            return responseBuilder.ToString();
        }

    }
}
