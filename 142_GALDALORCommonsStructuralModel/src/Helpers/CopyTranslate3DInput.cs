using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// One copy of the scantlings objects moved onto the coordinate plane where the axis equals the new
    /// location, shifted by dU and dV within that plane, as CopyAndTranslateTo..Plane takes them. The
    /// copies of whole panels and of whole planes derive from it with several target planes.
    /// </summary>
    public class CopyTranslate3DInput : ICopyTranslate2DInput
    {
        protected readonly EnumCoordinate Axis;
        protected readonly LengthParameter PreviousLocation;
        protected readonly List<LengthParameter> TargetLocations;
        protected readonly LengthParameter DeltaU;
        protected readonly LengthParameter DeltaV;

        /// <param name="previousLocation">The plane the objects lie in now; null when not known.</param>
        public CopyTranslate3DInput(EnumCoordinate axis, LengthParameter previousLocation, LengthParameter newLocation,
            LengthParameter deltaU, LengthParameter deltaV)
            : this(axis, previousLocation, new List<LengthParameter> { newLocation }, deltaU, deltaV)
        {
        }

        protected CopyTranslate3DInput(EnumCoordinate axis, LengthParameter previousLocation, IEnumerable<LengthParameter> targetLocations,
            LengthParameter deltaU, LengthParameter deltaV)
        {
            Axis = axis;
            PreviousLocation = previousLocation;
            TargetLocations = targetLocations.ToList();
            DeltaU = deltaU;
            DeltaV = deltaV;
        }

        public bool Copy => true;

        public int NumberOfCopies => 1;

        public bool CopyGeometry { get; set; }

        public Vector2D TranslationVector => new Vector2D(DeltaU?.ValueInMeter ?? 0, DeltaV?.ValueInMeter ?? 0);

        public virtual string GetCopyTranslateScriptCommand(IReadOnlyCollection<IScantlingsObjectWithPathDefinition> scantlingsObjects)
        {
            return GeometryScriptCommandsBase.GetScriptCommand("CopyAndTranslateTo" + PlaneName, null, scantlingsObjects,
                TargetLocations[0], DeltaU, DeltaV);
        }

        /// <summary>
        /// Per target plane: the position and the panels of the part lying in that plane.
        /// </summary>
        public List<CopyTranslatePositionWithPossiblePanels> GetPossiblePanelsByPosition(IReadOnlyList<IScantlingsObjectWithPathDefinition> scantlingsObjectsList, IReadOnlyList<Panel> panelsToCopy)
        {
            var part = scantlingsObjectsList?.FirstOrDefault()?.Panel?.StructuralPart ?? panelsToCopy?.FirstOrDefault()?.StructuralPart;
            return TargetLocations.Select(v => new CopyTranslatePositionWithPossiblePanels
            {
                Position = new CopyTranslatePosition { Axis = Axis, Value = v },
                FallbackAxis = Axis,
                PossiblePanels = part.GetPanelsInPlane(Axis, v.ValueInMeter)
            }).ToList();
        }

        public List<CopyTranslateGeometryInput> CreateCopySurfaceInput(IEnumerable<Panel> panels)
        {
            var previous = GetPreviousLocation(panels);
            return TargetLocations.Select(v => (CopyTranslateGeometryInput)new CopyTranslateGeometryToPlaneInput
            {
                Copy = true,
                NewLocationCoordinate = Axis,
                NewLocationValue = v,
                PreviousLocationValue = previous,
                DeltaU = DeltaU,
                DeltaV = DeltaV
            }).ToList();
        }

        protected virtual LengthParameter GetPreviousLocation(IEnumerable<Panel> panels)
        {
            return PreviousLocation;
        }

        /// <summary>
        /// The plane held at a constant value of the axis: X gives the YZ plane.
        /// </summary>
        protected string PlaneName => Axis == EnumCoordinate.X ? "YZPlane" : Axis == EnumCoordinate.Y ? "XZPlane" : "XYPlane";
    }
}
