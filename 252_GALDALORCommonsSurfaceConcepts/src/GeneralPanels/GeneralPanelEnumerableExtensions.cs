using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    /// <summary>
    /// Helpers for collecting panels into sets.
    /// </summary>
    internal static class GeneralPanelEnumerableExtensions
    {
        /// <summary>
        /// Adds panel/panels to the collection.
        /// * If the item in the list is a general panel that is not a member of a multigoemetry object it is added directly.
        /// * If the item in the list is a general panel that is a member of a multigoemetry object, all the panels in the multigeometry object are added.
        /// * If the item is not a general panel it is ignored.
        /// </summary>
        /// <param name="allConnectedPanels">This collection will be modified to contain additional panels</param>
        /// <param name="panelsToAdd">List of panels to add to the "allConnectedPanels"</param>
        internal static void AddPanels(this ISet<GeneralPanel3DBase> allConnectedPanels, IEnumerable<GeneralPanel3DBase> panelsToAdd)
        {
            foreach (var panelToAdd in panelsToAdd)
            {
                // The whole multi-geometry group is added, whether or not the group's panel list
                // contains panelToAdd itself. Null entries are skipped. The set removes
                // duplicates.
                if (panelToAdd?.GetParent() is MultiGeneralPanel3D parent)
                {
                    foreach (var child in parent.Panels)
                    {
                        allConnectedPanels.Add(child);
                    }

                    continue;
                }

                if (panelToAdd != null)
                {
                    allConnectedPanels.Add(panelToAdd);
                }
            }
        }
    }
}
