/*
 * Text-based lookups for completion lists: Contains reports whether any entry's Text equals the
 * given string, and Find returns the first such entry or null, using an exact, case-sensitive
 * comparison.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.CodeCompletion;

namespace GALDALOR.ShipRules.RuleDiagram.Controls;

public static class VariableExtensions
{
    public static bool Contains(this List<AutoCompletionData> list, string text)
    {
        return list.Any(itm => itm.Text == text);
    }

    public static bool Contains(this List<ICompletionData> list, string text)
    {
        return list.Any(itm => itm.Text == text);
    }

    public static ICompletionData Find(this List<AutoCompletionData> list, string text)
    {
        return list.Find(itm => itm.Text == text);
    }
    
    /// <summary>
    /// GetEntryNested calls this on its member list and casts the result back to
    /// AutoCompletionData.
    /// </summary>
    public static ICompletionData Find(this List<ICompletionData> list, string text)
    {
        return list.Find(itm => itm.Text == text);
    }
}
