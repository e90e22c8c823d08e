using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Copies of panels (their scantlings and plates) onto each of the planes where the axis equals one
    /// of the values, shifted by dU and dV within the plane, as CopyPanelTo..Plane takes them.
    /// </summary>
    public class CopyPanelToPlane3DInput : CopyTranslate3DInput
    {
        private readonly List<Panel> _panels;

        public CopyPanelToPlane3DInput(IEnumerable<Panel> panels, EnumCoordinate axis, IEnumerable<LengthParameter> toValues,
            LengthParameter deltaU = null, LengthParameter deltaV = null)
            : base(axis, null, toValues, deltaU, deltaV)
        {
            _panels = panels.ToList();
        }

        /// <summary>
        /// One command per panel and target plane.
        /// </summary>
        public override string GetCopyTranslateScriptCommand(IReadOnlyCollection<IScantlingsObjectWithPathDefinition> scantlingsObjects)
        {
            return string.Join("\r\n", _panels.SelectMany(p => TargetLocations.Select(v =>
                GeometryScriptCommandsBase.GetScriptCommand("CopyPanelTo" + PlaneName, null,
                    p.GetSurfaceConceptsOnPanel().FirstOrDefault(), v, DeltaU, DeltaV, CopyGeometry))));
        }

        /// <summary>
        /// The geometry moves from the plane of the first panel.
        /// </summary>
        protected override LengthParameter GetPreviousLocation(IEnumerable<Panel> panels)
        {
            if (_panels.FirstOrDefault()?.TryGetDefaultProjection(out var projection) == true && projection.IsCoordinatePlane(out _, out var value))
            {
                return new LengthParameter(value);
            }

            return null;
        }
    }
}
