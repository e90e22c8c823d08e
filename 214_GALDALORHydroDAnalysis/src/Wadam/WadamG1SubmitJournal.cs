/*
 * Writes postresp journal cards to a StreamWriter. WriteMultiBody writes one READ … MULTI_BODY
 * line per entry and adds RESULT_FILE_PREFIX only when the entry's prefix is non-empty.
 * WriteSingleBody writes a BODY_MOTION_POINTS_CONTENT card with an indented READ line followed by
 * the quoted content. Every line ends with \n on any platform.
 */
namespace GALDALOR.HydroD.Analysis.Wadam;

// ---------------------------------------------------------------------------
// Supporting types
// ---------------------------------------------------------------------------

/// <summary>One row in a <c>READ X MULTI_BODY …</c> postresp journal card.</summary>
internal record PostrespMultiBodyEntry(
    string ReadFormat,
    string RelativePath,
    string ResultFilePrefix);

// ---------------------------------------------------------------------------
// Card-writer helpers (pure functions over StreamWriter)
// ---------------------------------------------------------------------------

internal static class PostrespJournalWriter
{
    internal static void WriteMultiBody(StreamWriter sw, IEnumerable<PostrespMultiBodyEntry> entries)
    {
        foreach (var e in entries)
        {
            if (!string.IsNullOrEmpty(e.ResultFilePrefix))
                sw.Write("READ    {0} MULTI_BODY RELATIVE_PATH \"{1}\" RESULT_FILE_PREFIX {2}\n",
                    e.ReadFormat, e.RelativePath, e.ResultFilePrefix);
            else
                sw.Write("READ    {0} MULTI_BODY RELATIVE_PATH \"{1}\"\n",
                    e.ReadFormat, e.RelativePath);
        }
    }

    internal static void WriteSingleBody(StreamWriter sw, string readFormat, string resultFilePrefix,
        string bodyMotionPointsContent)
    {
        sw.Write("BODY_MOTION_POINTS_CONTENT\n");
        sw.Write($"    READ {readFormat} RESULT_FILE_PREFIX {resultFilePrefix}\n");
        // The content is placed in double quotes on its own indented line, exactly as passed in.
        sw.Write("    \"" + bodyMotionPointsContent + "\"\n");
    }
}
