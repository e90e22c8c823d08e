using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Copies of the scantlings lying in the plane where the axis equals the from value onto each of the
    /// planes at the to values, as CopyScantlingsTo..Plane takes them.
    /// </summary>
    public class CopyFromPlaneToPlane3DInput : CopyTranslate3DInput
    {
        public CopyFromPlaneToPlane3DInput(EnumCoordinate axis, LengthParameter fromValue, IEnumerable<LengthParameter> toValues)
            : base(axis, fromValue, toValues, null, null)
        {
        }

        /// <summary>
        /// One command per target plane.
        /// </summary>
        public override string GetCopyTranslateScriptCommand(IReadOnlyCollection<IScantlingsObjectWithPathDefinition> scantlingsObjects)
        {
            return string.Join("\r\n", TargetLocations.Select(v =>
                GeometryScriptCommandsBase.GetScriptCommand("CopyScantlingsTo" + PlaneName, null, PreviousLocation, v, CopyGeometry)));
        }
    }
}
