/*
 * Maps a clicked UV point to 3D and finds the first feasible panel where a new plate may go there,
 * returning that panel's seams and limits. For each candidate panel, the point is converted to 3D
 * and tested by a plate-group helper. The first panel that accepts the point ends the search. If
 * that spot is covered, an error is returned. Otherwise the result is built by
 * OnPanelFoundForNewPlate. Failures come back as false with a message.
 */
using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using System.Collections.Generic;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class ClickPointUV
    {
        private readonly TransformFunctionUv3D _transformation;
        private readonly PointUV _pointUV;

        public ClickPointUV(double u, double v, TransformFunctionUv3D transformation)
        {
            _pointUV = new PointUV
            {
                U = u,
                V = v
            };
            _transformation = transformation;
        }

        /// <summary>
        /// A projection transform places the point on this panel's own surfaces, so the 3D point
        /// can differ per panel; other transforms ignore the panel.
        /// </summary>
        private Point3D GetPoint3D(Panel panel)
        {
            var projection = _transformation as TransferFunctionProjection2D;
            return projection != null ? 
                projection.UVToPoint3DOnSurface(_pointUV, panel.GetSurfaces()) : _transformation.UVToPoint3D(_pointUV);
        }

        public bool GetLimits(StructuralPartModel part, out Panel panel, out List<PlateSeamLimit> seams, out List<SurfaceObjectLimitData> limits, out string error, IEnumerable<Panel> availablePanels)
        {
            seams = null;
            limits = null;
            panel = null;
            error = null;
            // Outputs stay null unless a branch below sets them.
            try
            {
                foreach (var p in part.GetFeasiblePanelsForUVSpace(_transformation, availablePanels))
                {
                    var point3D = GetPoint3D(p);
                    var createGeneralPlateGroupHelper = new CreateGeneralPlateGroupHelper(p, false);
                    List<PlateSeamLimit> panelSeams;
                    List<string> panelLimits;
                    bool isCovered;
                    if (createGeneralPlateGroupHelper.TryGetSeamsAndLimitsForClickPoint(point3D,
                        out panelSeams, out panelLimits, out isCovered))
                    {
                        // A covered hit stops the search outright; later panels are not tried.
                        if (isCovered || p.IsCoveredByPlates())
                        {
                            error = "A plate already exists on this location";
                            return false;
                        }

                        panel = p;
                        // Seams, limits and error are filled from this panel's results.
                        CreateGeneralPlateGroupHelper.OnPanelFoundForNewPlate(
                            panel, 
                            out seams, 
                            out limits, 
                            out error, 
                            panelSeams, 
                            panelLimits);
                        return true;
                    }
                }

                // Reached when no panel accepts the point, including when there are no feasible
                // panels.
                error = "No panel exists on location";
                return false;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into a generic message, so callers only see
                // false.
                LogService.Error(ex, false, true);
                error = "An unknown error occured";
                return false;
            }
        }
    }
}
