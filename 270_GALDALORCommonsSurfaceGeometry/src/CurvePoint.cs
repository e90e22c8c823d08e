/*
 * Holds a curve point: a 3D position from PointObject plus the curve data attached to it, kept in
 * three side records (basic, topology, extended) that are created only when first needed. Each
 * property setter creates its record only when it is given a non-default value, and each getter
 * returns the default when the record is absent, so points that carry only defaults hold no
 * record. Direction vectors and angle codes are kept as plain fields instead. CopyFrom copies
 * everything from another point, either directly or passed through a TransformationInfo. The
 * remaining methods swap or reset in/out directions, clamp direction vectors to a curve's range,
 * compare points along an axis and test surface normals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class CurvePoint : PointObject
    {
        /// <summary>
        /// Counts constructor calls across all instances. Each constructor increments it through
        /// Init, and ConsoleWrite prints it. It is never decremented.
        /// </summary>
        private static int _numberOfInstances;

        #region private data

        /// <summary>
        /// The three side records are skipped by runtime serialization of this [Serializable]
        /// class. Only the plain fields, such as DirectionIn/Out and the angle codes, travel with
        /// it that way.
        /// </summary>
        [NonSerialized]
        // Basic asign information
        private CurvePointBasic _curvePointBasic;

        [NonSerialized]
        // Topologic asign information  
        private CurvePointTopology _curvePointTopology;

        [NonSerialized]
        private CurvePointExtended _curvePointExtended;

        public Vector3DS DirectionOut;
        public Vector3DS DirectionIn;
        private EnumAngleCode _angleInCode;
        private EnumAngleCode _angleOutCode;

        #region possible points

        /// <summary>
        /// When there is no extended record, this returns a new empty list each time, so adding to
        /// that list is lost. Use AddPossiblePoint instead, which creates the record first.
        /// </summary>
        public List<Point3DS> PossiblePoints
        {
            get => _curvePointExtended != null ? _curvePointExtended.PossiblePoints : new List<Point3DS>();
        }

        public bool HasPossiblePoints()
        {
            return _curvePointExtended != null && _curvePointExtended.PossiblePoints.Count > 0;
        }

        /// <summary>
        /// Creates the extended record on first use, so HasPossiblePoints turns true after the
        /// first call.
        /// </summary>
        public void AddPossiblePoint(Point3DS possiblePoint)
        {
            if (_curvePointExtended == null)
            {
                _curvePointExtended = new CurvePointExtended();
            }

            _curvePointExtended.PossiblePoints.Add(possiblePoint);
        }

        #endregion

        #region public data

        #region curvePointBasic

        /// <summary>
        /// Writing 0 when no basic record exists stores nothing, which matches the getter's 0
        /// default. For example, T = 0.5 creates the record, and a later T = 0 writes 0 into that
        /// record.
        /// </summary>
        public double T
        {
            get => _curvePointBasic?.T ?? 0;
            set
            {
                if (_curvePointBasic == null)
                {
                    if (value != 0)
                        _curvePointBasic = new CurvePointBasic { T = value };
                }
                else
                    _curvePointBasic.T = value;
            }
        }

        public double TFound
        {
            get => _curvePointBasic?.TFound ?? 0;
            set
            {
                if (_curvePointBasic == null)
                {
                    if (value != 0)
                        _curvePointBasic = new CurvePointBasic { TFound = value };
                }
                else
                    _curvePointBasic.TFound = value;
            }
        }

        #region curvePointTopology

        /// <summary>
        /// The getter returns null while no topology record exists. Assigning null with no record
        /// is a no-op.
        /// </summary>
        [XmlIgnore]
        public IPoint2D Point2D
        {
            get => _curvePointTopology?.Point2D;
            set
            {
                if (_curvePointTopology == null)
                {
                    if (value != null)
                        _curvePointTopology = new CurvePointTopology { Point2D = value };
                }
                else
                    _curvePointTopology.Point2D = value;
            }
        }

        #endregion

        /// <summary>
        /// The setter links the assigned PointUV back to this point through CurvePoint3D. A PointUV
        /// instance shared by two points ends up linked to whichever point was assigned last.
        /// </summary>
        [XmlIgnore]
        public PointUV PointUV
        {
            get => _curvePointTopology?._pointUV;
            set
            {
                if (_curvePointTopology == null)
                {
                    if (value != null)
                    {
                        // The back-link is set after the record is created, because the PointUV is
                        // reached through the record.
                        _curvePointTopology = new CurvePointTopology { _pointUV = value };
                        _curvePointTopology._pointUV.CurvePoint3D = this;
                    }
                }
                else
                {
                    _curvePointTopology._pointUV = value;
                    // Assigning null into an existing record clears it without setting any
                    // back-link.
                    if (_curvePointTopology._pointUV != null)
                    {
                        _curvePointTopology._pointUV.CurvePoint3D = this;
                    }
                }
            }
        }

        /// <summary>
        /// The default is Undefined. Writing Undefined with no basic record leaves the record
        /// uncreated.
        /// </summary>
        public EnumIntersectPlane IntersectPlane
        {
            get => _curvePointBasic?.IntersectPlane ?? EnumIntersectPlane.Undefined;
            set
            {
                if (_curvePointBasic == null)
                {
                    if (value != EnumIntersectPlane.Undefined)
                        _curvePointBasic = new CurvePointBasic { IntersectPlane = value };
                }
                else
                    _curvePointBasic.IntersectPlane = value;
            }
        }

        /// <summary>
        /// Here Eqal, not Undefined, is the default value that does not create a record.
        /// </summary>
        public EnumIntersectAsign IntersectAsign
        {
            get => _curvePointBasic?.IntersectAsign ?? EnumIntersectAsign.Eqal;
            set
            {
                if (_curvePointBasic == null)
                {
                    if (value != EnumIntersectAsign.Eqal)
                        _curvePointBasic = new CurvePointBasic { IntersectAsign = value };
                }
                else
                    _curvePointBasic.IntersectAsign = value;
            }
        }

        public double IntersectValue
        {
            get => _curvePointBasic?.IntersectValue ?? 0;
            set
            {
                if (_curvePointBasic == null)
                {
                    if (value != 0)
                        _curvePointBasic = new CurvePointBasic { IntersectValue = value };
                }
                else
                    _curvePointBasic.IntersectValue = value;
            }

        }

        /// <summary>
        /// The XmlSerializer skips this; CopyFrom does not copy it either, so the owning curve has
        /// to be set separately.
        /// </summary>
        [XmlIgnore]
        public Curve Curve
        {
            get => _curvePointBasic?.Curve;
            set
            {
                if (_curvePointBasic == null)
                {
                    if (value != null)
                        _curvePointBasic = new CurvePointBasic { Curve = value };
                }
                else
                    _curvePointBasic.Curve = value;
            }
        }

        #endregion

        #region curvePoint extended

        /// <summary>
        /// The following properties live in the extended record and use the same lazy-creation
        /// pattern. The default for each is Undefined, zero, false or null.
        /// </summary>
        public EnumSideCode SideCode
        {
            get => _curvePointExtended?._sideCode ?? EnumSideCode.Undefined;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != EnumSideCode.Undefined)
                        _curvePointExtended = new CurvePointExtended { _sideCode = value };
                }
                else
                    _curvePointExtended._sideCode = value;
            }
        }

        /// <summary>
        /// A zero-like vector does not create a record. The three normal setters check this in
        /// different ways: inequality with a default-constructed vector, all three components being
        /// 0, or LengthSquared &gt; 0.
        /// </summary>
        public Vector3DS SideNormal
        {
            get => _curvePointExtended?._sideNormal ?? new Vector3DS();
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != new Vector3DS())
                        _curvePointExtended = new CurvePointExtended { _sideNormal = value };
                }
                else
                    _curvePointExtended._sideNormal = value;
            }
        }

        public Vector3DS SurfaceNormalIn
        {
            get => _curvePointExtended?._surfaceNormalIn ?? new Vector3DS();
            set
            {
                if (_curvePointExtended == null)
                {
                    if (!(value.X == 0 && value.Y == 0 && value.Z == 0))
                        _curvePointExtended = new CurvePointExtended { _surfaceNormalIn = value };
                }
                else
                    _curvePointExtended._surfaceNormalIn = value;
            }
        }

        public Vector3DS SurfaceNormalOut
        {
            get => _curvePointExtended?._surfaceNormalOut ?? new Vector3DS();
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value.LengthSquared > 0)
                        _curvePointExtended = new CurvePointExtended { _surfaceNormalOut = value };
                }
                else
                    _curvePointExtended._surfaceNormalOut = value;
            }
        }

        public Vector3DS SurfaceDirectionVector
        {
            get => _curvePointExtended?._surfaceDirectionVector ?? new Vector3DS();
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value.LengthSquared > 0)
                        _curvePointExtended = new CurvePointExtended { _surfaceDirectionVector = value };
                }
                else
                    _curvePointExtended._surfaceDirectionVector = value;
            }
        }

        /// <summary>
        /// The angle codes are plain fields, so they are always stored regardless of their value.
        /// </summary>
        public EnumAngleCode AngleInCode
        {
            get => _angleInCode;
            set => _angleInCode = value;
        }

        public EnumAngleCode AngleOutCode
        {
            get => _angleOutCode;
            set => _angleOutCode = value;
        }


        /// <summary>
        /// AngleIn and AngleOut live in the basic record, not the extended one, even though they
        /// sit in this region.
        /// </summary>
        public double AngleIn
        {
            get => _curvePointBasic?.AngleIn ?? 0;
            set
            {
                if (_curvePointBasic == null)
                {
                    if (value != 0)
                        _curvePointBasic = new CurvePointBasic { AngleIn = value };
                }
                else
                    _curvePointBasic.AngleIn = value;
            }
        }

        public double AngleOut
        {
            get => _curvePointBasic?.AngleOut ?? 0;
            set
            {
                if (_curvePointBasic == null)
                {
                    if (value != 0)
                        _curvePointBasic = new CurvePointBasic { AngleOut = value };
                }
                else
                    _curvePointBasic.AngleOut = value;
            }
        }

        public double SideTangentValue
        {
            get => _curvePointExtended?._sideTangentValue ?? 0;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != 0)
                        _curvePointExtended = new CurvePointExtended { _sideTangentValue = value };
                }
                else
                    _curvePointExtended._sideTangentValue = value;
            }
        }

        public EnumProjection SideTangentAxis
        {
            get => _curvePointExtended?._sideTangentAxis ?? EnumProjection.Undefined;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != EnumProjection.Undefined)
                        _curvePointExtended = new CurvePointExtended { _sideTangentAxis = value };
                }
                else
                    _curvePointExtended._sideTangentAxis = value;
            }
        }

        public TangentFunction TangentFunction
        {
            get => _curvePointExtended?._tangentFunction;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != null)
                        _curvePointExtended = new CurvePointExtended { _tangentFunction = value };
                }
                else
                    _curvePointExtended._tangentFunction = value;
            }
        }

        public bool LocationPlaneBoundary
        {
            get => _curvePointExtended?._locationPlaneBoundary ?? false;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value)
                        _curvePointExtended = new CurvePointExtended { _locationPlaneBoundary = true };
                }
                else
                    _curvePointExtended._locationPlaneBoundary = value;
            }
        }

        #region round section

        /// <summary>
        /// Round data (types, radius, centre and knuckle) is left out of copies made by
        /// CreateNewWithoutRound.
        /// </summary>
        public EnumRoundCode RoundTypeOut
        {
            get => _curvePointExtended?._roundTypeOut ?? EnumRoundCode.Undefined;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != EnumRoundCode.Undefined)
                        _curvePointExtended = new CurvePointExtended { _roundTypeOut = value };
                }
                else
                    _curvePointExtended._roundTypeOut = value;
            }
        }

        public EnumRoundCode RoundTypeIn
        {
            get => _curvePointExtended?._roundTypeIn ?? EnumRoundCode.Undefined;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != EnumRoundCode.Undefined)
                        _curvePointExtended = new CurvePointExtended { _roundTypeIn = value };
                }
                else
                    _curvePointExtended._roundTypeIn = value;
            }
        }

        public bool IsRadiusFixed
        {
            get => _curvePointExtended?._isRadiusFixed ?? false;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value)
                        _curvePointExtended = new CurvePointExtended { _isRadiusFixed = true };
                }
                else
                    _curvePointExtended._isRadiusFixed = value;
            }
        }

        public double RoundRadius
        {
            get => _curvePointExtended?._roundRadius ?? 0;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != 0)
                        _curvePointExtended = new CurvePointExtended { _roundRadius = value };
                }
                else
                    _curvePointExtended._roundRadius = value;
            }
        }

        /// <summary>
        /// The value is stored as Point3DS? and exposed as Point3D?, with casts in both directions.
        /// Setting null into an existing record clears it.
        /// </summary>
        public Point3D? RoundCentre
        {
            get => (Point3D?)_curvePointExtended?._roundCentre;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != null)
                        _curvePointExtended = new CurvePointExtended { _roundCentre = (Point3DS?)value };
                }
                else
                    _curvePointExtended._roundCentre = (Point3DS?)value;
            }
        }

        public Point3D? RoundKnuckle
        {
            get => (Point3D?)_curvePointExtended?._roundKnuckle;
            set
            {
                if (_curvePointExtended == null)
                {
                    if (value != null)
                        _curvePointExtended = new CurvePointExtended { _roundKnuckle = (Point3DS?)value };
                }
                else
                    _curvePointExtended._roundKnuckle = (Point3DS?)value;
            }
        }

        #endregion

        #endregion

        #region curvePointTopologyEx

        /// <summary>
        /// The following properties live in the topology record and use the same lazy-creation
        /// pattern.
        /// </summary>
        public Face IntersectFaceStart
        {
            get => _curvePointTopology?._intersectFaceStart;
            set
            {
                if (_curvePointTopology == null)
                {
                    if (value != null)
                        _curvePointTopology = new CurvePointTopology { _intersectFaceStart = value };
                }
                else
                    _curvePointTopology._intersectFaceStart = value;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when no topology record exists.
        /// </summary>
        public List<string> IntersectSeamNames
        {
            get => _curvePointTopology?._intersectSeamNames;
            set
            {
                if (_curvePointTopology == null)
                {
                    if (value != null)
                        _curvePointTopology = new CurvePointTopology { _intersectSeamNames = value };
                }
                else
                    _curvePointTopology._intersectSeamNames = value;
            }
        }

        public ConnectionNodeSurfaceCurvePointInfo ConnectionNodeSurfaceInfo
        {
            get => _curvePointTopology?._connectionNodeSurfaceInfo;
            set
            {
                if (_curvePointTopology == null)
                {
                    if (value != null)
                        _curvePointTopology = new CurvePointTopology { _connectionNodeSurfaceInfo = value };
                }
                else
                    _curvePointTopology._connectionNodeSurfaceInfo = value;
            }
        }

        public EnumSurfaceFunctionType FunctionTypeIn
        {
            get => _curvePointTopology?._functionTypeIn ?? EnumSurfaceFunctionType.UNDEFINED;
            set
            {
                if (_curvePointTopology == null)
                {
                    if (value != EnumSurfaceFunctionType.UNDEFINED)
                        _curvePointTopology = new CurvePointTopology { _functionTypeIn = value };
                }
                else
                    _curvePointTopology._functionTypeIn = value;
            }
        }

        public EnumSurfaceFunctionType FunctionTypeOut
        {
            get => _curvePointTopology?._functionTypeOut ?? EnumSurfaceFunctionType.UNDEFINED;
            set
            {
                if (_curvePointTopology == null)
                {
                    if (value != EnumSurfaceFunctionType.UNDEFINED)
                        _curvePointTopology = new CurvePointTopology { _functionTypeOut = value };
                }
                else
                    _curvePointTopology._functionTypeOut = value;
            }
        }

        /// <summary>
        /// Like PossiblePoints, this returns a throwaway empty list when there is no topology
        /// record. Add entries through AddInsertInfo or AddRangeInsertInfo, which create the
        /// record.
        /// </summary>
        public List<CurvePointInsertionInfo> InsertionInfo
        {
            get => _curvePointTopology?._insertionInfo ?? new List<CurvePointInsertionInfo>();
        }

        public void AddInsertInfo(CurvePointInsertionInfo insertInfo)
        {
            if (_curvePointTopology == null)
                _curvePointTopology = new CurvePointTopology();

            _curvePointTopology._insertionInfo.Add(insertInfo);
        }

        /// <summary>
        /// Appends to any entries already present. It does not replace them.
        /// </summary>
        public void AddRangeInsertInfo(List<CurvePointInsertionInfo> insertInfoRange)
        {
            if (_curvePointTopology == null)
                _curvePointTopology = new CurvePointTopology();

            _curvePointTopology._insertionInfo.AddRange(insertInfoRange);
        }

        public bool AlwaysKeepVertex
        {
            get => _curvePointTopology?._alwaysKeepVertex ?? false;
            set
            {
                if (_curvePointTopology == null)
                {
                    if (value)
                        _curvePointTopology = new CurvePointTopology { _alwaysKeepVertex = true };
                }
                else
                    _curvePointTopology._alwaysKeepVertex = value;
            }
        }
        #endregion

        #endregion

        #endregion

        #region constructor

        public CurvePoint()
        {
            Init();
        }

        public CurvePoint(Point3D p3D)
        {
            Init();
            Point3D = p3D;
        }

        /// <summary>
        /// Copies U and V into a new PointUV, because the PointUV setter re-links its argument to
        /// this point and would otherwise take over the caller's object.
        /// </summary>
        public CurvePoint(Point3D p3D, PointUV pUV)
        {
            PointUV pUVl = null;
            if (pUV != null)
            {
                pUVl = new PointUV(pUV.U, pUV.V);
            }

            Init();
            Point3D = p3D;
            PointUV = pUVl;
        }

        /// <summary>
        /// The source point's Name is stored in Expression, not in Name.
        /// </summary>
        public CurvePoint(PointObject p3D)
        {
            Init();
            Point3D = p3D.Point3D;
            Expression = p3D.Name;
        }

        public CurvePoint(CurvePoint p)
        {
            Init();
            CopyFrom(p, null);
        }

        /// <summary>
        /// A null transInfo, or one whose Modification is Undefined, gives a plain copy.
        /// </summary>
        public CurvePoint(CurvePoint p, TransformationInfo transInfo)
        {
            Init();
            CopyFrom(p, transInfo);
        }

        public CurvePoint(double x, double y, double z)
        {
            Init();
            Point3D = new Point3D(x, y, z);
        }

        private void Init()
        {
            _numberOfInstances++;
        }

        /// <summary>
        /// Prints this class's counter and then the counters of the two record types.
        /// </summary>
        public static void ConsoleWrite()
        {
            Console.WriteLine($"CurvePoint _numberOfInstances={_numberOfInstances}");
            CurvePointBasic.ConsoleWrite();
            CurvePointTopology.ConsoleWrite();
        }
        #endregion

        #region misc methods

        /// <summary>
        /// The Curve reference is not copied. Values that are absent on p, such as a null
        /// RoundCentre or a null ConnectionNodeSurfaceInfo, leave this point's current values
        /// unchanged. The other properties overwrite them.
        /// </summary>
        public void CopyFrom(CurvePoint p, TransformationInfo transInfo)
        {
            // This function does two things: transform 3D-coordinates of p, and then copies the
            // parameters from that point and  transforms them.

            if (p == null)
                return;

            // In the plain branch the position is assigned directly, and PointUV and
            // ConnectionNodeSurfaceInfo are copied into new objects, so the copy does not share
            // them with p.
            if (transInfo == null || transInfo.Modification == EnumTransformationType.Undefined)
            {
                // Faster to just assign - no transformation need
                _point3D = p._point3D;

                if (p.PointUV != null)
                    PointUV = new PointUV(p.PointUV.U, p.PointUV.V);

                AngleIn = p.AngleIn;
                AngleOut = p.AngleOut;
                DirectionIn = p.DirectionIn;
                DirectionOut = p.DirectionOut;

                if (p.RoundCentre.HasValue)
                    RoundCentre = p.RoundCentre.Value;
                if (p.RoundKnuckle.HasValue)
                    RoundKnuckle = p.RoundKnuckle.Value;
                SideNormal = p.SideNormal;
                SurfaceNormalIn = p.SurfaceNormalIn;
                SurfaceNormalOut = p.SurfaceNormalOut;

                if (p.ConnectionNodeSurfaceInfo != null)
                    ConnectionNodeSurfaceInfo = new ConnectionNodeSurfaceCurvePointInfo(p.ConnectionNodeSurfaceInfo);
            }
            else
            {
                // Transform this point		
                _point3D = transInfo.TransformPoint(p._point3D);

                // Relative angles are transformed in the plane of the curve list that contains p.
                // When p is in both CurvePoints and ProjectionPoints, the second check wins and
                // CurvePlane is used. When p is in neither, the plane stays Undefined.
                var curPointCurvePlane = EnumProjection.Undefined;
                if (p.Curve != null && p.Curve.ProjectionPoints.Contains(p))
                    curPointCurvePlane = p.Curve.ProjectionPlane;
                if (p.Curve != null && p.Curve.CurvePoints.Contains(p))
                    curPointCurvePlane = p.Curve.CurvePlane;

                AngleIn = transInfo.TransformRelativeAngleInDegrees(p.AngleIn, curPointCurvePlane.ToEnumEllipseType());
                AngleOut = transInfo.TransformRelativeAngleInDegrees(p.AngleOut, curPointCurvePlane.ToEnumEllipseType());

                // Directions and normals are relative vectors, so only the rotational part of the
                // transform should apply to them. The position and round points go through
                // TransformPoint instead.
                DirectionIn = transInfo.TransformRelativeVector(p.DirectionIn);
                DirectionOut = transInfo.TransformRelativeVector(p.DirectionOut);

                if (p.RoundCentre.HasValue)
                    RoundCentre = transInfo.TransformPoint(p.RoundCentre.Value);
                if (p.RoundKnuckle.HasValue)
                    RoundKnuckle = transInfo.TransformPoint(p.RoundKnuckle.Value);

                SideNormal = transInfo.TransformRelativeVector(p.SideNormal);
                SurfaceNormalIn = transInfo.TransformRelativeVector(p.SurfaceNormalIn);
                SurfaceNormalOut = transInfo.TransformRelativeVector(p.SurfaceNormalOut);

                if (p.ConnectionNodeSurfaceInfo != null)
                    ConnectionNodeSurfaceInfo = new ConnectionNodeSurfaceCurvePointInfo(p.ConnectionNodeSurfaceInfo, transInfo);
            }
            // From here on, the values are copied the same way in both branches, without
            // transformation.
            AngleInCode = p.AngleInCode;
            AngleOutCode = p.AngleOutCode;

            // copy basic properties
            IntersectAsign = p.IntersectAsign;
            IntersectPlane = p.IntersectPlane;
            IntersectValue = p.IntersectValue;

            // copy extended properties
            Name = p.Name;
            IsRadiusFixed = p.IsRadiusFixed;
            RoundRadius = p.RoundRadius;
            RoundTypeIn = p.RoundTypeIn;
            RoundTypeOut = p.RoundTypeOut;
            SideCode = p.SideCode;
            SideTangentAxis = p.SideTangentAxis;
            SideTangentValue = p.SideTangentValue;

            T = p.T;
            TangentFunction = p.TangentFunction;

            // Clears this list before filling it, so this point ends up holding the same
            // intersection curve references as p.
            IntersectionCurves.Clear();
            IntersectionCurves.AddRange(p.IntersectionCurves);

            // Each tolerant point is deep-copied with the same transInfo. Curve is then set
            // explicitly because the copy constructor does not carry it. The copies are appended
            // to this point's existing TolerantPoints.
            foreach (var tolerantPoint in p.TolerantPoints)
            {
                TolerantPoints.Add(new CurvePoint(tolerantPoint, transInfo) { Curve = tolerantPoint.Curve });
            }

            FunctionTypeIn = p.FunctionTypeIn;
            FunctionTypeOut = p.FunctionTypeOut;

            // If this point has no topology record yet, Clear acts on a temporary list, and
            // AddRangeInsertInfo then creates the record. If p has no insertion info, this point's
            // list ends up empty.
            InsertionInfo.Clear();
            AddRangeInsertInfo(p.InsertionInfo);

            AlwaysKeepVertex = p.AlwaysKeepVertex;
        }

        /// <summary>
        /// Vectors are kept only for sides whose angle code says a vector is given. Other sides
        /// fall back to default so they can be derived again.
        /// </summary>
        public void ResetDirectionInOut()
        {
            if (!AngleInCode.IsVectorGiven())
                DirectionIn = default;

            if (!AngleOutCode.IsVectorGiven())
                DirectionOut = default;
        }

        /// <summary>
        /// Reverses the point's direction of travel: the in and out data trade places.
        /// </summary>
        public void SwapDirectionsInOut()
        {
            // angle code
            var temp = AngleInCode;
            AngleInCode = AngleOutCode;
            AngleOutCode = temp;

            // Angles are measured along the direction of travel, so swapping them also turns them
            // by 180 degrees. For example, AngleIn 30 and AngleOut -120 become AngleIn 60
            // (-120+180) and AngleOut -150 (30-180). The angles are only touched when either code
            // is Fixed after the swap.
            if (AngleInCode == EnumAngleCode.Fixed || AngleOutCode == EnumAngleCode.Fixed)
            {
                var angleInTemp = AngleIn;
                if (AngleOut > 0)
                    AngleIn = AngleOut - 180;
                else
                    AngleIn = AngleOut + 180;
                if (angleInTemp > 0)
                    AngleOut = angleInTemp - 180;
                else
                    AngleOut = angleInTemp + 180;
            }

            // vectors
            var vect = DirectionIn * -1;
            DirectionIn = DirectionOut * -1;
            DirectionOut = vect;
        }

        /// <summary>
        /// Copies the position, directions, side code, side normal and surface normals. Round data,
        /// T, Curve, intersection and topology data are not carried over.
        /// </summary>
        public CurvePoint CreateNewWithoutRound()
        {
            var newP = new CurvePoint(Point3D)
            {
                DirectionIn = DirectionIn,
                DirectionOut = DirectionOut,
                SideCode = SideCode,
                SideNormal = SideNormal,
                SurfaceNormalIn = SurfaceNormalIn,
                SurfaceNormalOut = SurfaceNormalOut
            };

            // A side whose angle came from a round is turned into a VectorGiven side with angle 0,
            // so that its direction vector alone defines the side.
            if (AngleInCode == EnumAngleCode.RoundFixed)
            {
                newP.AngleIn = 0;
                newP.AngleInCode = EnumAngleCode.VectorGiven;
            }
            else
            {
                newP.AngleIn = AngleIn;
                newP.AngleInCode = AngleInCode;
            }

            if (AngleOutCode == EnumAngleCode.RoundFixed)
            {
                newP.AngleOut = 0;
                newP.AngleOutCode = EnumAngleCode.VectorGiven;
            }
            else
            {
                newP.AngleOut = AngleOut;
                newP.AngleOutCode = AngleOutCode;
            }

            return newP;
        }

        /// <summary>
        /// Returns false for any coordinate other than X, Y or Z, and false when the two values are
        /// equal. IsLessThan works the same way.
        /// </summary>
        public bool IsGreaterThan(CurvePoint otherPoint, EnumIntersectPlane coordinate)
        {
            var bIsGreaterThan = false;

            switch (coordinate)
            {
                case EnumIntersectPlane.X:
                    bIsGreaterThan = X > otherPoint.X;
                    break;
                case EnumIntersectPlane.Y:
                    bIsGreaterThan = Y > otherPoint.Y;
                    break;
                case EnumIntersectPlane.Z:
                    bIsGreaterThan = Z > otherPoint.Z;
                    break;
            }

            return bIsGreaterThan;
        }

        public bool IsLessThan(CurvePoint otherPoint, EnumIntersectPlane coordinate)
        {
            var bIsLessThan = false;

            switch (coordinate)
            {
                case EnumIntersectPlane.X:
                    bIsLessThan = X < otherPoint.X;
                    break;
                case EnumIntersectPlane.Y:
                    bIsLessThan = Y < otherPoint.Y;
                    break;
                case EnumIntersectPlane.Z:
                    bIsLessThan = Z < otherPoint.Z;
                    break;
            }

            return bIsLessThan;
        }

        /// <summary>
        /// Needs a non-null Curve with at least one projection point. The range along the curve's
        /// common coordinate runs from the first to the last projection point, and only that one
        /// component of dirVec can be set to 0. For any other common coordinate, dirVec is left
        /// unchanged.
        /// </summary>
        public void RestrictDirectionVectorToLocationPlane(ref Vector3DS dirVec, bool dirOut)
        {
            var coor = Curve.GetCommonCoordinate();
            if (coor == EnumProjection.X)
            {
                var xMin = Curve.ProjectionPoints[0].X;
                var xMax = Curve.ProjectionPoints[Curve.ProjectionPoints.Count - 1].X;
                dirVec.X = RestrictDirectionVectorToLocationPlane(X, dirVec.X, dirOut, xMin, xMax);
            }
            else if (coor == EnumProjection.Y)
            {
                var yMin = Curve.ProjectionPoints[0].Y;
                var yMax = Curve.ProjectionPoints[Curve.ProjectionPoints.Count - 1].Y;
                dirVec.Y = RestrictDirectionVectorToLocationPlane(Y, dirVec.Y, dirOut, yMin, yMax);
            }
            else if (coor == EnumProjection.Z)
            {
                var zMin = Curve.ProjectionPoints[0].Z;
                var zMax = Curve.ProjectionPoints[Curve.ProjectionPoints.Count - 1].Z;
                dirVec.Z = RestrictDirectionVectorToLocationPlane(Z, dirVec.Z, dirOut, zMin, zMax);
            }
        }

        /// <summary>
        /// The bounds can be given in either order; they are swapped so that xMin &lt;= xMax. A
        /// step exactly on a bound is still inside the range.
        /// </summary>
        public double RestrictDirectionVectorToLocationPlane(double pointX, double dirVecX, bool dirOut, double xMin, double xMax)
        {
            if (xMin > xMax)
            {
                var xTemp = xMax;
                xMax = xMin;
                xMin = xTemp;
            }

            // An out direction steps forward (point + dir), and an in direction steps backward
            // (point - dir). For example, point 5, dir 3, range [0,7]: going out gives 8 > 7, so 0
            // is returned; going in gives 2, so 3 is kept.
            if (dirOut)
            {
                if (pointX + dirVecX > xMax || pointX + dirVecX < xMin)
                {
                    return 0;
                }
            }
            else
            {
                if (pointX - dirVecX > xMax || pointX - dirVecX < xMin)
                {
                    return 0;
                }
            }

            return dirVecX;
        }

        /// <summary>
        /// This check changes state: knuckle side codes force the angle codes to Free before it
        /// returns true. KnuckleLine frees both sides, and KnuckleLineFreeIn frees only the in
        /// side. Only a point with both sides Slave (not set) and no knuckle code returns false.
        /// </summary>
        public bool IsFixedOrFree()
        {
            // Any code other than Slave returns here, before the side code is read, so a knuckle
            // code never overwrites an explicitly set angle code.
            if (AngleInCode != EnumAngleCode.Slave || AngleOutCode != EnumAngleCode.Slave)
                return true;

            if (SideCode == EnumSideCode.KnuckleLine)
            {
                AngleInCode = AngleOutCode = EnumAngleCode.Free;
                return true;
            }
            if (SideCode == EnumSideCode.KnuckleLineFreeIn)
            {
                AngleInCode = EnumAngleCode.Free;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns positive infinity for Undefined or any other value, so a smallest-distance
        /// search over axes never picks it.
        /// </summary>
        public double DistanceFromAxis(EnumIntersectPlane axis, double axisValue)
        {
            switch (axis)
            {
                case EnumIntersectPlane.X:
                    return Math.Abs(X - axisValue);
                case EnumIntersectPlane.Y:
                    return Math.Abs(Y - axisValue);
                case EnumIntersectPlane.Z:
                    return Math.Abs(Z - axisValue);
                default:
                    return double.PositiveInfinity;
            }
        }

        /// <summary>
        /// Keeps only the coordinates. Name and all curve data are dropped.
        /// </summary>
        public static explicit operator Point3D(CurvePoint a)
        {
            return new Point3D(a.X, a.Y, a.Z);
        }

        /// <summary>
        /// Uses the invariant culture so the decimal separator is always '.', for example "P1:
        /// (1.5; 2; 0)". The name prefix is omitted when Name is blank.
        /// </summary>
        public override string ToString()
        {
            var p3D = Point3D;
            var name = string.IsNullOrWhiteSpace(Name) ? "" : $"{Name}: ";
            return $"{name}({p3D.X.ToString(CultureInfo.InvariantCulture)}; {p3D.Y.ToString(CultureInfo.InvariantCulture)}; {p3D.Z.ToString(CultureInfo.InvariantCulture)})";
        }

        /// <summary>
        /// When one normal is shorter than the snap tolerance, the other normal is returned
        /// unchanged; if both are short, SurfaceNormalOut is returned. Otherwise the result is the
        /// plain mean and is not normalized: (0,0,1) and (0,1,0) give (0,0.5,0.5), whose length is
        /// about 0.707.
        /// </summary>
        public Vector3D GetSurfaceNormalAveraged()
        {
            if (SurfaceNormalIn.LengthSquared < Tolerance.SnapSquared)
                return (Vector3D)SurfaceNormalOut;
            if (SurfaceNormalOut.LengthSquared < Tolerance.SnapSquared)
                return (Vector3D)SurfaceNormalIn;

            return (SurfaceNormalIn + SurfaceNormalOut) / 2;
        }

        public bool AreSurfaceNormalsOpposite()
        {
            // A point with a missing (near-zero) normal on either side is never reported as
            // opposite.
            if (SurfaceNormalIn.LengthSquared < Tolerance.SnapSquared || SurfaceNormalOut.LengthSquared < Tolerance.SnapSquared)
                return false;

            // For unit normals, a dot product near -1 means they point in opposite directions.
            // Longer vectors make the dot product larger in magnitude, so this test depends on the
            // normals being about unit length.
            if (Math.Abs(Vector3D.DotProduct((Vector3D)SurfaceNormalIn, (Vector3D)SurfaceNormalOut) + 1) < Tolerance.SnapPlateSeam)
                return true;

            return false;
        }

        /// <summary>
        /// A knuckle needs both normals to be present and the angle between them to lie from 5 to
        /// 175. Nearly parallel and nearly opposite normals both fail the test.
        /// </summary>
        public bool IsKnucklePoint()
        {
            if (SurfaceNormalIn.LengthSquared < Tolerance.SnapSquared)
                return false;
            if (SurfaceNormalOut.LengthSquared < Tolerance.SnapSquared)
                return false;

            var angle = Vector3D.AngleBetween((Vector3D)SurfaceNormalIn, (Vector3D)SurfaceNormalOut);

            if (angle < 5 || angle > 175)
                return false;

            return true;
        }
        #endregion
    }
}
