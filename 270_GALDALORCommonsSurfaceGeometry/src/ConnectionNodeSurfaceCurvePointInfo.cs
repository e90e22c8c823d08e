using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// A class that stores information about a curve point used to adjust points in a connection node surface when snap method is performed.
    /// </summary>
    [Serializable]
    public class ConnectionNodeSurfaceCurvePointInfo
    {
        #region Private properties

        private List<Surface> intersectingSurfaces;
        private List<Curve> intersectingCurves;
        #endregion

        #region Public properties

        /// <summary>
        /// Used to store the direction defining the intersecting surfaces.
        /// </summary>
        public EnumSnapPlane IntersectionAxis { get; set; }
        /// <summary>
        /// Used to store the position value on the IntersectionAxis of the surfaces.
        /// </summary>
        public double IntersectionValue;
        /// <summary>
        /// Used to store the direction defining the intersecting surface's start and end reference axis.
        /// </summary>
        public EnumIntersectPlane IntersectionStartEndAxis { get; set; }
        /// <summary>
        /// Used to store the start position value of intersecting surfaces on the IntersectionStartEndAxis.
        /// </summary>
        public double IntersectionStartEndValue;
        /// <summary>
        /// Used to indicate if snap is successful or not.
        /// </summary>
        public bool IsSnapSuccessful { get; set; } = true;
        /// <summary>
        /// A list of the underlying surfaces used to adjust a connection node surface.
        /// </summary>
        public List<Surface> IntersectingSurfaces
        {
            // Lists are created on first access, so these properties never return null even after
            // deserialization leaves the fields empty.
            get { return intersectingSurfaces ?? (intersectingSurfaces = new List<Surface>()); }
        }
        /// <summary>
        /// A list of the underlying curves used to adjust a connection node surface.
        /// </summary>
        public List<Curve> IntersectingCurves
        {
            get { return intersectingCurves ?? (intersectingCurves = new List<Curve>()); }
        }
        /// <summary>
        /// The originally snapped to curve point if another curve point overwrites the adjusted position of this one.
        /// </summary>
        public CurvePoint MasterNode { get; set; }
        /// <summary>
        /// Defines the connection node surface used for snap method if there is no existing connection node surface intersecting with any existing surface that could be used for snapping.
        /// </summary>
        public ConnectionNodeSurface MasterNodeSurface { get; set; }
        /// <summary>
        /// Used to store the direction defining the closest surface intersection.
        /// </summary>
        public EnumIntersectPlane NearestAxis;
        /// <summary>
        /// Used to store the position value of the closest intersection on the NearestAxis.
        /// </summary>
        public double NearestValue;
        /// <summary>
        /// Used to store the second direction defining the closest surface intersection.
        /// </summary>
        public EnumIntersectPlane NearestAxis2;
        /// <summary>
        /// Used to store the position value of the closest intersection on the NearestAxis2.
        /// </summary>
        public double NearestValue2;
        /// <summary>
        /// If mirrorAxis is defined in the Site, this is used to store the X coordinate of the reference point.
        /// </summary>
        public double? XRelativeToRefPoint;
        /// <summary>
        /// If mirrorAxis is defined in the Site, this is used to store the Y coordinate of the reference point.
        /// </summary>
        public double? YRelativeToRefPoint;
        /// <summary>
        /// If mirrorAxis is defined in the Site, this is used to store the Z coordinate of the reference point.
        /// </summary>
        public double? ZRelativeToRefPoint;
        /// <summary>
        /// If mirrorAxis is defined in the Site, this indicates wether the CurvePoint object was designated as the reference point.
        /// </summary>
        public CurvePoint RefPoint;
        #endregion

        #region Constructors

        /// <summary>
        /// Create an instance of the ConnectionNodeSurfaceCurvePointInfo.
        /// </summary>
        public ConnectionNodeSurfaceCurvePointInfo()
        {            
        }

        /// <summary>
        /// Create a copy of the ConnectionNodeSurfaceCurvePointInfo in a new coordinate system.
        /// </summary>
        /// <param name="info">The ConnectionNodeSurfaceCurvePointInfo to copy.</param>
        /// <param name="transInfo">The transformation to be applied on the new instance.</param>
        public ConnectionNodeSurfaceCurvePointInfo(ConnectionNodeSurfaceCurvePointInfo info, TransformationInfo transInfo)
        {
            // Surface and curve lists are shallow-copied; the copy refers to the same surfaces and
            // curves as the source.
            IntersectingSurfaces.AddRange(info.IntersectingSurfaces);
            IntersectingCurves.AddRange(info.IntersectingCurves);

            IntersectionAxis = info.IntersectionAxis;
            // Each value is transformed along its own axis, so a reflection or move only changes
            // the coordinate on that axis.
            IntersectionValue = transInfo.TransformCoordinate(info.IntersectionValue,IntersectionAxis.ToEnumIntersectPlane());

            IntersectionStartEndAxis = info.IntersectionStartEndAxis;
            IntersectionStartEndValue = transInfo.TransformCoordinate(info.IntersectionStartEndValue, IntersectionStartEndAxis);

            NearestAxis = info.NearestAxis;
            NearestValue = transInfo.TransformCoordinate(info.NearestValue, NearestAxis);

            NearestAxis2 = info.NearestAxis2;
            NearestValue2 = transInfo.TransformCoordinate(info.NearestValue2, NearestAxis2);

            IsSnapSuccessful = info.IsSnapSuccessful;

            if (info.XRelativeToRefPoint != null)
                XRelativeToRefPoint = transInfo.TransformRelativeCoordinate(info.XRelativeToRefPoint.Value, EnumIntersectPlane.X);

            if (info.YRelativeToRefPoint != null)
                YRelativeToRefPoint = transInfo.TransformRelativeCoordinate(info.YRelativeToRefPoint.Value, EnumIntersectPlane.Y);

            if (info.ZRelativeToRefPoint != null)
                ZRelativeToRefPoint = transInfo.TransformRelativeCoordinate(info.ZRelativeToRefPoint.Value, EnumIntersectPlane.Z);

            if (info.RefPoint != null)            
                RefPoint = new CurvePoint(info.RefPoint, transInfo);                    
        }

        /// <summary>
        /// Create a copy of the ConnectionNodeSurfaceCurvePointInfo.
        /// </summary>
        /// <param name="info">The ConnectionNodeSurfaceCurvePointInfo to copy.</param>
        public ConnectionNodeSurfaceCurvePointInfo(ConnectionNodeSurfaceCurvePointInfo info)
        {
            IntersectingSurfaces.AddRange(info.IntersectingSurfaces);
            IntersectingCurves.AddRange(info.IntersectingCurves);

            IntersectionAxis = info.IntersectionAxis;
            IntersectionValue = info.IntersectionValue;

            IntersectionStartEndAxis = info.IntersectionStartEndAxis;
            IntersectionStartEndValue = info.IntersectionStartEndValue;

            NearestAxis = info.NearestAxis;
            NearestValue = info.NearestValue;

            NearestAxis2 = info.NearestAxis2;
            NearestValue2 = info.NearestValue2;

            // MasterNode and MasterNodeSurface are shared, not copied; the transforming
            // constructor leaves both unset.
            MasterNode = info.MasterNode;
            MasterNodeSurface = info.MasterNodeSurface;

            IsSnapSuccessful = info.IsSnapSuccessful;

            if (info.XRelativeToRefPoint != null)
                XRelativeToRefPoint = info.XRelativeToRefPoint.Value;

            if (info.YRelativeToRefPoint != null)
                YRelativeToRefPoint = info.YRelativeToRefPoint.Value;

            if (info.ZRelativeToRefPoint != null)
                ZRelativeToRefPoint = info.ZRelativeToRefPoint.Value;

            if (info.RefPoint != null)
                RefPoint = new CurvePoint(info.RefPoint);

        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clear the information stored in the connection surface curve point object.
        /// </summary>
        public void Clear()
        {
            // Only lists, axes and RefPoint are reset; values, NearestAxis2, relative coordinates,
            // master data and IsSnapSuccessful are kept.
            IntersectingSurfaces.Clear();
            IntersectingCurves.Clear();
            IntersectionAxis = EnumSnapPlane.Undefined;
            IntersectionStartEndAxis = EnumIntersectPlane.Undefined;
            NearestAxis = EnumIntersectPlane.Undefined;
            RefPoint = null;
        }


        /// <summary>
        /// Check to see if a well defined intersection is present in the curve point information. Axis intersctions are conducted in one direction.
        /// </summary>
        /// <param name="info1">The first curve point information.</param>
        /// <param name="info2">The second curve point information.</param>
        /// <returns>True if axis intersections are present and well defined.</returns>
        public static bool IsWellDefinedAxisIntersection(ConnectionNodeSurfaceCurvePointInfo info1, ConnectionNodeSurfaceCurvePointInfo info2)
        {
            // Only info1's axis is checked against Undefined and Plane; info2 must equal it, which
            // covers both. Both sides need surfaces, or both need curves.
            var result = info1 != null && info2 != null &&
                   info1.IntersectionAxis == info2.IntersectionAxis &&
                   info1.IntersectionStartEndAxis == info2.IntersectionStartEndAxis &&
                   info1.IntersectionAxis != EnumSnapPlane.Undefined &&
                   info1.IntersectionAxis != EnumSnapPlane.Plane &&
                  ((info1.IntersectingSurfaces.Count > 0 &&
                    info2.IntersectingSurfaces.Count > 0) ||
                    (info1.IntersectingCurves.Count > 0 &&
                    info2.IntersectingCurves.Count > 0));
            return result;
        }

        /// <summary>
        /// Check to see if a well defined intersection is present in the curve point information. Plane intersections are conducted in two directions.
        /// </summary>
        /// <param name="info1">The first curve point information.</param>
        /// <param name="info2">The second curve point information.</param>
        /// <returns>True if plane intersections are present and well defined.</returns>
        public static bool IsWellDefinedPlaneIntersection(ConnectionNodeSurfaceCurvePointInfo info1, ConnectionNodeSurfaceCurvePointInfo info2)
        {
            return info1 != null && info2 != null && 
                  (info1.IntersectionAxis == info2.IntersectionAxis && 
                   info1.IntersectionStartEndAxis == info2.IntersectionStartEndAxis && 
                   info1.IntersectionAxis == EnumSnapPlane.Plane && 
                 ((info1.IntersectingSurfaces.Count > 0 && 
                  info2.IntersectingSurfaces.Count > 0) || 
                   (info1.IntersectingCurves.Count > 0 && 
                    info2.IntersectingCurves.Count > 0)));
        }

        /// <summary>
        /// Check to see if a well defined intersection is present in the curve point information. Surface intersections are conducted in three directions.
        /// </summary>
        /// <param name="info1">The first curve point information.</param>
        /// <param name="info2">The second curve point information.</param>
        /// <returns>True if axis intersections are present and well defined.</returns>
        public static bool IsWellDefinedSurfaceIntersection(ConnectionNodeSurfaceCurvePointInfo info1, ConnectionNodeSurfaceCurvePointInfo info2)
        {
            return info1 != null && info2 != null && 
                  (info1.IntersectionAxis == info2.IntersectionAxis && 
                   info1.IntersectionStartEndAxis == info2.IntersectionStartEndAxis && 
                   info1.IntersectionAxis == EnumSnapPlane.Surface && 
                  ((info1.IntersectingSurfaces.Count > 0 && 
                    info2.IntersectingSurfaces.Count > 0) || 
                   (info1.IntersectingCurves.Count > 0 && 
                    info2.IntersectingCurves.Count > 0)));
        }

        /// <summary>
        /// Every entry is compared with the first, so an empty list returns true and a null first
        /// entry throws.
        /// </summary>
        public static bool IsSnappingToSurface(List<ConnectionNodeSurfaceCurvePointInfo> points)
        {
            // Axis is a predefined surface in the model.
            // So a point is relative to an axis if it snaps to an object.
            return points.TrueForAll(p => 
                p != null && 
                p.IntersectionAxis == points[0].IntersectionAxis && 
                p.IntersectionStartEndAxis == points[0].IntersectionStartEndAxis && 
                p.IntersectionAxis != EnumSnapPlane.Undefined && 
                p.IntersectingSurfaces.Count > 0);
        }
        #endregion
    }
}
