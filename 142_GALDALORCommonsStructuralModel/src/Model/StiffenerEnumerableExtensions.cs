using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.Commons.StructuralModel.UndoRedo;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Extension methods for Splitting or Trimming a collection of Stiffeners in one go
    /// </summary>
    public static class StiffenerEnumerableExtensions
    {
        /// <summary>
        /// Splits the stiffeners as defined by the given ScantlingsSplitAtDefinition
        /// </summary>
        /// <param name="stiffeners">enumarable of Stiffeners to split</param>
        /// <param name="definition">Definition of what requests that are to be made when splitting (Type of split, which profiles to consider, offsets, etc)</param>
        public static void Split(this IEnumerable<Stiffener> stiffeners, ScantlingsSplitAtDefinition definition)
        {
            if (stiffeners == null)
                return;

            var stiffenersAsList = stiffeners.ToList();
            // An empty input returns before any undo scope is opened. Trim has no such check and
            // relies on the loop changing nothing.
            if (stiffenersAsList.Count <= 0)
                return;

            // Several stiffeners can share a panel. Distinct keeps each panel once, both for the
            // undo scope and for the single refresh at the end.
            var relevantPanels = stiffenersAsList.Select(s => s.Panel).Distinct().ToList();

            var commands = GetSplitCommand(stiffenersAsList, definition);
            // The undo scope is opened with the combined command text before any stiffener
            // changes, so every split in this call is recorded as a single undoable step.
            using (var undo = relevantPanels.BeginScantlingsUndoScope(commands, "Split stiffeners", ScantlingsChange.StiffenersOnly, PanelUpdateTypeInUndoTransaction.BuildTopology))
            {
                var shouldUpdateTopology = false;
                foreach (var stiffener in stiffenersAsList)
                {
                    // Every stiffener is still processed after the first success. Only when none
                    // reports a change does the loop end with nothing to keep.
                    if (stiffener.Split(definition, false, false))
                        shouldUpdateTopology = true;
                }

                // Returning here leaves the scope without calling Complete, and the method also
                // skips the topology refresh below, so a call that changes nothing makes no undo
                // step and touches no panel.
                if (!shouldUpdateTopology)
                    return;

                undo.Complete();
            }

            // Runs only after the scope has been disposed, so each affected panel is rebuilt once
            // for the whole batch rather than once per stiffener.
            relevantPanels.UpdateTopologies(true, false, false, false, true);
        }

        /// <summary>
        /// Trim the stiffeners as defined by the given ScantlingsSplitAtDefinition
        /// </summary>
        /// <param name="stiffeners">enumarable of Stiffeners to trim</param>
        /// <param name="definition">Definition of what requests that are to be made when trimming (Type of split, which profiles to consider, offsets, etc)</param>
        /// <param name="keepEnd">Either "End" (=true) or "Start" (=false) - is the section on this side of the trimming that is to be kept</param>
        public static void Trim(this IEnumerable<Stiffener> stiffeners, ScantlingsSplitAtDefinition definition, bool keepEnd)
        {
            if (stiffeners == null)
                return;

            var stiffenersAsList = stiffeners.ToList();
            // Unlike Split, an empty list still opens an undo scope with empty command text, which
            // is then left uncompleted because no stiffener reports a change.
            var relevantPanels = stiffenersAsList.Select(s => s.Panel).Distinct().ToList();
            var commands = GetTrimCommand(stiffenersAsList, definition, keepEnd);
            using (var undo = relevantPanels.BeginScantlingsUndoScope(commands, "Trim stiffeners", ScantlingsChange.StiffenersOnly, PanelUpdateTypeInUndoTransaction.BuildTopology))
            {
                var shouldUpdateTopology = false;
                foreach (var stiffener in stiffenersAsList)
                {
                    if (stiffener.Trim(definition, keepEnd, false, false))
                        shouldUpdateTopology = true;
                }

                if (!shouldUpdateTopology)
                    return;

                undo.Complete();
            }

            relevantPanels.UpdateTopologies(true, false, false, false, true);
        }

        /// <summary>
        /// Joins one command per stiffener with line breaks but no trailing break. For three
        /// stiffeners the result is A, newline, B, newline, C.
        /// </summary>
        private static string GetSplitCommand(IReadOnlyList<Stiffener> stiffeners, ScantlingsSplitAtDefinition definition)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < stiffeners.Count; i++)
            {
                var stiffener = stiffeners[i];
                sb.Append(definition.GetSplitCommand(stiffener));
                if (i < stiffeners.Count - 1)
                    sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Same joining as the split commands. The flag passed here is the keepEnd value from Trim.
        /// </summary>
        private static string GetTrimCommand(IReadOnlyList<Stiffener> stiffeners, ScantlingsSplitAtDefinition definition, bool trimEnd)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < stiffeners.Count; i++)
            {
                var stiffener = stiffeners[i];
                sb.Append(definition.GetTrimCommand(stiffener, trimEnd));
                if (i < stiffeners.Count - 1)
                    sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
