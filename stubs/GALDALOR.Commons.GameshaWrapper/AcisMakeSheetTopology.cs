// Stand-in for the ACIS sheet-topology builder (GALDALOR.Commons.SurfaceGeometry.Services.Acis), which can't be had.
// A plain stand-in: it keeps the curves it is given and builds no sheet, so the patch surface stays empty.
using System.Collections.Generic;
using GALDALOR.Commons.RefGeometry;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Acis
{
    public class AcisMakeSheetTopology
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public AcisMakeSheetTopology(RefTopology topology)
        {
            PatchSurface = new Surface { Name = topology.Name };
        }

        public Surface PatchSurface { get; }

        public void AddCurve(Curve curve)
        {
            _curves.Add(curve);
        }

        public void CreateSheetTopology()
        {
        }
    }
}
