/*
 * Builds one panel for a joined surface by creating a new scantlings panel for it and copying into
 * it the existing panels of its sub-surfaces. The private constructor gathers both inputs, and
 * CreatePanel checks them before it runs the copy, so each helper instance serves a single call.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class JoinPanelsHelper
    {
        private readonly Panel _joinedPanel;
        private readonly List<Panel> _subPanels;

        private JoinPanelsHelper(SurfaceConceptBase joinedSurface, IEnumerable<SurfaceConceptBase> subSurfaces)
        {
            if (joinedSurface != null)
            {
                _joinedPanel = joinedSurface.CreateScantlingsPanel();
            }

            if (subSurfaces != null)
            {
                // Null surfaces, and surfaces whose ScantlingsPanel is not a Panel, are dropped,
                // so this list can be empty even when subSurfaces has items.
                _subPanels = subSurfaces.Select(s => s?.ScantlingsPanel as Panel).Where(p => p != null).ToList();
            }
        }

        public static Panel CreatePanel(SurfaceConceptBase joinedSurface, IEnumerable<SurfaceConceptBase> subSurfaces)
        {
            var helper = new JoinPanelsHelper(joinedSurface, subSurfaces);

            // With no target or nothing to copy from, null is returned instead of an uncopied new
            // panel.
            if (helper._joinedPanel == null || helper._subPanels == null || helper._subPanels.Count <= 0)
            {
                return null;
            }

            helper.JoinPanels();

            return helper._joinedPanel;
        }

        private void JoinPanels()
        {
            // The copy runs inside an InitializationScope that is disposed as soon as CopyFrom
            // returns.
            using (new InitializationScope())
            {
                _joinedPanel.CopyFrom(_subPanels);
            }
        }
    }
}
