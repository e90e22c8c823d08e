/*
 * Holds a plate's cut line in a 2D projection and derives the plate's actual line from it.
 * Segments hold the reference line. CreateActualSegments offsets copies of them by half the plate
 * thickness toward the 2D material side, then TrimActualSegments cuts that chain to
 * ActualPointStart and ActualPointEnd. Setting either point runs the create-or-trim step, so the
 * actual chain follows its endpoints. The 2D material side is converted from the plate's 3D side,
 * cached, and written back to the plate when set.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Helpers.MouldedLine;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using System.Linq;


namespace GALDALOR.Commons.StructuralModel
{
    public class Plate2DIntersect : IPlate2DIntersect
    {
	    /// <summary>
	    /// Cached 2D side; it stays null until MaterialSide is first read or UpdateMaterialSide2D
	    /// runs.
	    /// </summary>
	    private EnumMaterialSides2D? _materialSide2D;
	    /// <summary>
	    /// The plate's 3D side, captured once at construction and never reassigned.
	    /// </summary>
	    private readonly EnumMaterialSides _materialSide3D;

	    public List<ISegment2D> ActualSegments { get; } = new List<ISegment2D>();
	    public List<ISegment2D> Segments { get; } = new List<ISegment2D>();

	    public string Label { get; set; } = "Label";
		public string ToolTip { get; set; } = "Tooltip";
        public LengthParameter Width { get; } = new LengthParameter();

        /// <summary>
        /// The plate must have a ParentGroup, because the panel is read through it here.
        /// </summary>
        public Plate2DIntersect(Plate plate, Projection2D projection)
	    {
		    Value = 0;
		    Plate = plate;
		    Id = plate.GetReference();
		    ParentPanel = plate.ParentGroup.ParentPanel;
		    _materialSide3D = plate.MaterialSide;

		    Projection2D = projection;
	    }

        private IPoint2D _actualPointStart;
		public IPoint2D ActualPointStart
        {
            get => _actualPointStart;
            set
            {
                // Recompute only on the first assignment or when the point moves farther than snap
                // tolerance; comparing squared distances avoids a square root.
                bool updateTrim =
                    _actualPointStart == null ||
                    (
                        value.DistanceToSquared(_actualPointStart) >
                        Tolerance.SnapSquared
                    );
                _actualPointStart = value;

                // CreateActualSegments ends with its own trim, so a trim runs in either branch.
                if (updateTrim)
                {
                    // ActualSegments are created here if needed.
                    if (ActualSegments.Count <= 0)
                        CreateActualSegments();
                    else
                        TrimActualSegments();
                }
            }
        }
        private IPoint2D _actualPointEnd;
		public IPoint2D ActualPointEnd
        {
            get => _actualPointEnd;
            set
            {
                bool updateTrim =
                    _actualPointEnd == null ||
                    (
                        value.DistanceToSquared(_actualPointEnd) >
                        Tolerance.SnapSquared
                    );
                _actualPointEnd = value;

                if (updateTrim)
                {
                    if (ActualSegments.Count <= 0)
                        CreateActualSegments();
                    else
                        TrimActualSegments();
                }
            }
        }
        
        public bool? IsContinuousAtStart { get; set; }
        public bool? IsContinuousAtEnd { get; set; }

        public Plate Plate { get; }

        public Guid Id { get; set; }
        public IPanel ParentPanel { get; }

		public Projection2D Projection2D { get; set; }

		public EnumMaterialSides2D MaterialSide
        {
            get
            {
                // The first read converts the plate's 3D side. Because _materialSide3D never
                // changes, the else branch recomputes on every later read while the plate's side
                // differs from the side seen at construction.
                if (!_materialSide2D.HasValue)
                {
                    _materialSide2D = MaterialSideConverter.MaterialSide3DTo2D(
                        Plate.MaterialSide, this);
                }
                else if (_materialSide3D != Plate.MaterialSide)
                {
                    _materialSide2D = MaterialSideConverter.MaterialSide3DTo2D(
                        Plate.MaterialSide, this);
                }

                return _materialSide2D.Value;
            }
            set
            {
                // With no plate there is nothing to write to, so the cached 2D value is also left
                // unchanged.
                if (Plate == null) return;
                Plate.MaterialSide = MaterialSideConverter.MaterialSide2DTo3D(
                    value, this);
                _materialSide2D = value;
            }
        }

		public double ThicknessInMM => Plate.T.ValueInMillimeter;

        public double BendingEffectiveness => Plate.BendingEffectiveness;

        public double ShearEffectiveness => Plate.ShearEffectiveness;

        public double Value { get; set; }
        public IModel2D Model2DGrafic { get; set; }

        public Point2D MidPosition { get; set; }

        public IPlate2DIntersect ConnectedPlateAtStart { get; set; }
        public IPlate2DIntersect ConnectedPlateAtEnd { get; set; }

        public void UpdateMaterialSide2D()
		{
            _materialSide2D = MaterialSideConverter.MaterialSide3DTo2D(Plate.MaterialSide, this);
		}
        /// <summary>
        /// Compares the point with the reference chain's first start and last end within snap
        /// tolerance. A point near both ends sets both flags, and a point near neither changes
        /// nothing.
        /// </summary>
        public void SetContinuityAtPoint(IPoint2D point, bool continuous)
        {
            if (Segments.Count <= 0) return;

            if (point.DistanceToSquared(Segments.First().GetStartPoint()) <
	            GALDALOR.Commons.SurfaceGeometry.Tolerance.SnapSquared)
            {
                IsContinuousAtStart = continuous;
            }

            if (point.DistanceToSquared(Segments.Last().GetEndPoint()) <
	            GALDALOR.Commons.SurfaceGeometry.Tolerance.SnapSquared)
            {
                IsContinuousAtEnd = continuous;
            }
        }

        public void CreateActualSegments()
        {
	        ActualSegments.Clear();

	        if (Segments.Count <= 0) return;

	        ISegment2D tempSegment = null;
	        foreach (var segment in Segments)
	        {
		        if (MaterialSide == EnumMaterialSides2D.Centre)
		        {
			        tempSegment = segment;
		        }
		        else if (MaterialSide == EnumMaterialSides2D.MouldedLeft)
		        {
			        tempSegment = segment.CreateParallelSegment(false, Plate.T.ValueInMeter / 2);
		        }
		        else if (MaterialSide == EnumMaterialSides2D.MouldedRight)
		        {
			        tempSegment = segment.CreateParallelSegment(true, Plate.T.ValueInMeter / 2);
		        }

		        // The add is skipped while no branch has assigned tempSegment.
		        if (tempSegment != null)
			        ActualSegments.Add(tempSegment);
	        }

	        TrimActualSegments();
        }

        /// <summary>
        /// An unset endpoint falls back to the chain's own end, so it never asks for a trim. A set
        /// endpoint asks for one only when it lies more than snap tolerance from that end.
        /// </summary>
        private bool ActualSegmentsNeedTrimming(out IPoint2D pointStart, out IPoint2D pointEnd)
        {
            pointStart = ActualPointStart ?? ActualSegments.FirstOrDefault()?.GetStartPoint();
            pointEnd = ActualPointEnd ?? ActualSegments.LastOrDefault()?.GetEndPoint();

            return
                (
                    pointStart != null &&
                    pointStart.DistanceToSquared(ActualSegments.FirstOrDefault()?.GetStartPoint()) > Tolerance.SnapSquared
                ) ||
                (
                    pointEnd != null &&
                    pointEnd.DistanceToSquared(ActualSegments.LastOrDefault()?.GetEndPoint()) > Tolerance.SnapSquared
                );
        }
        private void TrimActualSegments()
        {
            if (!ActualSegmentsNeedTrimming(out var pointStart, out var pointEnd))
                return;

            // If either endpoint lies on no actual segment, the chain is left as it is.
            if (!IsPointOnActualSegments(pointStart, out var segmentStart, out var tLocalStart) ||
                !IsPointOnActualSegments(pointEnd, out var segmentEnd, out var tLocalEnd))
                return;

            int index1 = ActualSegments.IndexOf(segmentStart);
            int index2 = ActualSegments.IndexOf(segmentEnd);

            var ptStart = pointStart;
            var ptEnd = pointEnd;
            // Puts the walk in chain order. If the end lies on an earlier segment, or earlier on
            // the same segment by local parameter, the indices and points are swapped. For
            // example, start on segment 1 and end on segment 0 give index1 = 0 and index2 = 1.
            if (index2 < index1 || (index1 == index2 && tLocalEnd < tLocalStart))
            {
                (index1, index2) = (index2, index1);
                ptStart = pointEnd;
                ptEnd = pointStart;
            }

            // Works from a copy so the list can be refilled. Segments before index1 and after
            // index2 are dropped, and inner segments keep both of their own ends.
            var segments = ActualSegments.ToList();
            ActualSegments.Clear();

            ISegment2D subSegment = null;
            for (int i = index1; i <= index2; i++)
            {
                // Get subsegment or this iterated subsegment
                var subSeg = segments[i];

                // Get start and end point
                var subStart = (i == index1) ? ptStart : subSeg.GetStartPoint();
                var subEnd = (i == index2) ? ptEnd : subSeg.GetEndPoint();

                // Actual trim will occur here
                subSeg.Trim(subStart, subEnd, out subSegment);
                ActualSegments.Add(subSegment);
            }
        }
        /// <summary>
        /// Returns the first segment in chain order that contains the point, so at a joint shared
        /// by two segments the earlier one wins. The segment stays null when none contains the
        /// point.
        /// </summary>
        private bool IsPointOnActualSegments(IPoint2D point, out ISegment2D segment, out double tLocal)
        {
            segment = null;
            tLocal = -1;
            foreach (var actualSegment in ActualSegments)
            {
                if (actualSegment.IsPointOnSegment(point, out tLocal))
                {
                    segment = actualSegment;
                    return true;
                }
            }
            return false;
        }
    }
}
