using System;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// A class that stores information about a surface segment in the boundary curve of a connection node surface.
    /// </summary>
    [Serializable]
    public class ConnectionNodeSurfaceSegment
    {
        #region Private variables

        private CurvePoint _start;
        private CurvePoint _end;
        private bool _useAlternativeRoundCentre;
        private double _roundRadius;
        private bool _isStraight;
        private bool _isWaterTight;
        private EnumSurfaceFunctionType _functionType;
        private EnumSurfaceFunctionTypeLevel2 _functionTypeLevel2;

        #endregion

        #region Public properties

        /// <summary>
        /// Used to sore the start curve point of the surface segment.
        /// </summary>
        public CurvePoint Start 
        { 
            get { return _start; } 
            set { _start = value; } 
        }
        /// <summary>
        /// Used to store the end curve point of the surface segment.
        /// </summary>
        public CurvePoint End 
        { 
            get { return _end; } 
            set { _end = value; } 
        }
        /// <summary>
        /// Indicates whether the alternative center or opposite center is used for round surface segments.
        /// </summary>
        public bool UseAlternativeRoundCentre 
        { 
            get { return _useAlternativeRoundCentre; } 
            set { _useAlternativeRoundCentre = value; } 
        }
        /// <summary>
        /// The round surface segment's radius.
        /// </summary>
        public double RoundRadius 
        { 
            get { return _roundRadius; } 
            set { _roundRadius = value; } 
        }
        /// <summary>
        /// Indicates whether this is a straight segment.
        /// </summary>
        public bool IsStraight 
        { 
            get { return _isStraight; } 
            set { _isStraight = value; } 
        }
        /// <summary>
        /// Indicates whether this segment should be made water tight by the connection.
        /// </summary>
        public bool IsWaterTight 
        { 
            get { return _isWaterTight; } 
            set { _isWaterTight = value; } 
        }
        /// <summary>
        /// Used to store the surface function type of this surface segment.
        /// </summary>
        public EnumSurfaceFunctionType FunctionType 
        { 
            get { return _functionType; } 
            set { _functionType = value; } 
        }
        /// <summary>
        /// Used to store the surface function type level 2 of this surface segment.
        /// </summary>
        public EnumSurfaceFunctionTypeLevel2 FunctionTypeLevel2 
        { 
            get { return _functionTypeLevel2; } 
            set { _functionTypeLevel2 = value; } 
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new instance of the ConnectionNodeSurfaceSegment.
        /// </summary>
        public ConnectionNodeSurfaceSegment()
        {            
        }

        /// <summary>
        /// Create a new instance of the ConnectionNodeSurfaceSegment by copying an existing ConnectionNodeSurfaceSegment.
        /// </summary>
        /// <param name="segment">The surface segment to copy from.</param>
        public ConnectionNodeSurfaceSegment(ConnectionNodeSurfaceSegment segment)
        {
            FunctionType = segment.FunctionType;
            FunctionTypeLevel2 = segment.FunctionTypeLevel2;
            IsStraight = segment.IsStraight;
            IsWaterTight = segment.IsWaterTight;
            RoundRadius = segment.RoundRadius;
            // Start and End are copied as new CurvePoint instances, so edits to the copy do not
            // move the source segment's points.
            Start = new CurvePoint(segment.Start);
            End = new CurvePoint(segment.End);
            UseAlternativeRoundCentre = segment.UseAlternativeRoundCentre;
        }

        /// <summary>
        /// Create a new instance of the ConnectionNodeSurfaceSegment by copying an existing ConnectionNodeSurfaceSegment
        /// in the same coordinate system.
        /// </summary>
        /// <param name="segment">The surface segment to copy from.</param>
        /// <param name="transInfo">The transformation to apply on the copied surface segment.</param>
        public ConnectionNodeSurfaceSegment(ConnectionNodeSurfaceSegment segment, TransformationInfo transInfo)
        {
            FunctionType = segment.FunctionType;
            FunctionTypeLevel2 = segment.FunctionTypeLevel2;
            IsStraight = segment.IsStraight;
            IsWaterTight = segment.IsWaterTight;
            RoundRadius = segment.RoundRadius;
            Start = new CurvePoint(segment.Start, transInfo);
            End = new CurvePoint(segment.End, transInfo);
            // A reflection flips the turning direction, so the alternative centre must be toggled
            // to keep the arc bulging the same way on the mirrored copy.
            if (transInfo.Modification == EnumTransformationType.Reflection)
            {
                UseAlternativeRoundCentre = !segment.UseAlternativeRoundCentre;
            }
            else
            {
                UseAlternativeRoundCentre = segment.UseAlternativeRoundCentre;
            }
        }

        #endregion

        #region Other public methods

        /// <summary>
        /// Called to clean up the angle conditions at start and end of the surface segment.
        /// </summary>
        /// <param name="location">It indicates the location of the surface. For instance, when it is OnKeel, the angle code is set to Slave.</param>
        public void SetAngleConditionsAtStartAndEnd(EnumProjection location)
        {
            // A positive radius takes precedence over IsStraight; a zero or negative radius falls
            // through to the straight check.
            if (RoundRadius > 0) // a round segment should have its circle arc center set.
            {
                SetCircleArcCentreOnCurvePoints(location);
            }
            else // straight segments => 4 points that need free angle conditions
            {
                // A segment that is neither round nor straight keeps its existing angle codes.
                if (_isStraight)
                {
                    // Only the outgoing angle at Start and the incoming angle at End belong to
                    // this segment; the other side of each point is left to the neighbouring
                    // segments.
                    Start.AngleOutCode = EnumAngleCode.Free;
                    End.AngleInCode = EnumAngleCode.Free;
                }
            }
        }

        /// <summary>
        /// Check whether the FunctionType of the two surface segments are the same.
        /// </summary>
        /// <param name="otherSegment">The other surface segment.</param>
        /// <returns>True if their surface function types are equal.</returns>
        public bool FunctionTypeEqual(ConnectionNodeSurfaceSegment otherSegment)
        {
            // Both level 1 and level 2 must match; equal level 1 alone is not enough.
            return FunctionType == otherSegment.FunctionType && 
                   FunctionTypeLevel2 == otherSegment.FunctionTypeLevel2;             
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Used to calculate a circle arc center and set it for the surface segment.
        /// </summary>
        /// <param name="location">Location of the surface. Determine the project plane used to calculate the circle arc.</param>
        private void SetCircleArcCentreOnCurvePoints(EnumProjection location)
        {
            Point3DS? arcCenter;
            // The choice between right and left turning centres picks one of the two circles of
            // this radius through Start and End.
            if (UseAlternativeRoundCentre)
            {
                arcCenter = Round.FindRightTurningCircleCentreGivenTwoPointsAndRadius(Start.Point3D, End.Point3D, RoundRadius, location.ToEnumCoordinate());
            }
            else
            {
                arcCenter = Round.FindLeftTurningCircleCentreGivenTwoPointsAndRadius(Start.Point3D, End.Point3D, RoundRadius, location.ToEnumCoordinate());
            }

            // A null centre comes back when no centre is found, for instance when the radius
            // cannot span the two points; the segment then follows its neighbours instead of
            // holding an arc.
            if (arcCenter == null)
            {
                // The round center is reset to null, and both points are marked
                // as slave, meaning that they will follow the previous
                // or next surface segments.
                Start.RoundCentre = null;
                End.RoundCentre = null;
                Start.AngleOutCode = EnumAngleCode.Slave;
                End.AngleInCode = EnumAngleCode.Slave;
            }
            else
            {
                // Both points share one centre and radius so the arc between them is a single
                // circle.
                Start.RoundCentre = arcCenter;
                End.RoundCentre = arcCenter;
                Start.RoundRadius = RoundRadius;
                End.RoundRadius = RoundRadius;
                Start.AngleOutCode = EnumAngleCode.RoundFixed;
                End.AngleInCode = EnumAngleCode.RoundFixed;
            }
        }
        #endregion
    }
}
