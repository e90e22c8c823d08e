// Stand-in for the ACIS solid handler (GALDALOR.Commons.SolidHandler), which can't be had. A plain stand-in that
// lets the room and cell code run: it numbers the solids it stitches and builds no geometry, so volumes are 0.
using System.Collections.Generic;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SolidHandler
{
    public class SolidHandler
    {
        private int _solidCount;

        public RefCellTopology CellTopology { get; set; }

        public List<CurveReference> CurveList { get; set; }

        public void CreateSolid()
        {
        }

        public void AddRefFaceToSolid(RefCoFace coFace, List<string> restrictionMappings, string surfaceName)
        {
        }

        /// <summary>Returns the id of the stitched solid, counted from 0.</summary>
        public int StitchSolid(string name)
        {
            return _solidCount++;
        }

        public void Reflect(int solidId)
        {
        }

        public void Mirror(int solidId)
        {
        }

        public void Subtract(int solidId, int toolId, bool isTemporary)
        {
        }

        public void Union(int solidId, int toolId, bool deleteTool)
        {
        }

        public void UpdateSurfaceLimitNameAttributes(int solidId, CompartmentSurfacesHelper surfaceHelper)
        {
        }

        public void CalculateVolume(int solidId, out double volume, out double cgX, out double cgY, out double cgZ)
        {
            volume = cgX = cgY = cgZ = 0;
        }

        public void TestStitchFunction()
        {
        }
    }
}
