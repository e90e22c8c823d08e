/*
 * Replaces the vessel's panel list with synthetic panels, one per NURBS surface found in any
 * panel's unbounded geometry. Null panels, panels without geometry or surfaces, and null surfaces
 * are skipped. The synthetic panels carry only that single surface, so plates, stiffeners and
 * other panel data are not kept.
 */
using System.Collections.Generic;
using System.Linq;
using OcxReader.OcxConceptModel;

namespace OcxImport.Tools
{
    public class NurbsPatchExtractor
    {
        public NurbsPatchExtractor(Vessel vessel)
        {
            Vessel = vessel;
        }

        private Vessel Vessel { get; }

        public void Extract()
        {
            var fakePanels = Vessel.Panels
                                   .Select(x => x?.UnboundedGeometry)
                                   .Where(x => x?.NurbsSurface is { })
                                   .SelectMany(x => x.NurbsSurface)
                                   .Where(x => x is { })
                                   .Select(GetPanel)
                                   .ToList();
            // The original panels are discarded here, so Extract should run only once the other
            // panel data is no longer needed.
            Vessel.Panels = fakePanels;
        }

        private static Panel GetPanel(NurbsSurface x)
        {
            var panel = new Panel();
            panel.UnboundedGeometry = new UnboundedGeometry { NurbsSurface = new List<NurbsSurface> { x } };

            panel.Id = GetStringWithPrefix(x.Id);
            panel.Name = GetStringWithPrefix(x.Name);
            panel.GuidRef = GetStringWithPrefix(x.GuidRef);

            return panel;
        }

        private static string GetStringWithPrefix(string s)
        {
            // A surface with Id "S1" gives "FakePanel_S1". A null value gives just "FakePanel_",
            // since concatenating null adds nothing.
            return "FakePanel_" + s;
        }
    }


}
