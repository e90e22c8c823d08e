/*
 * Holds one 2D intersection of a general panel: its curve, its curve projection and a list of 2D
 * points. It writes and reads these through SerializationInfo under keys suffixed with a row
 * index, so several intersections can share one store. Reading builds a fresh GeneralPanel,
 * restores its location plane and curve, and turns saved UV-node points into new nodes on that
 * panel. UseNodesIn2DGraphics decides, from the saved points, the panel and its parent, whether 2D
 * graphics should show the nodes.
 */
namespace GALDALOR.Commons.SurfaceConcepts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text.Json.Serialization;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceConcepts.Interfaces;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Graphics;
    using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

    using OBBEBEX.One.Geometry;

    [Serializable]
    public class GeneralPanelIntersection : IGeneralPanelIntersection
    {
        /// <summary>
        /// The panel and the live points are not serialized; GeneralPanelIntersectionRead rebuilds
        /// them.
        /// </summary>
        [NonSerialized]
        private IGeneralPanel _generalPanel;

        [JsonIgnore]
        public Curve Curve { get; set; }

        [JsonIgnore]
        public CurveProjection CurveProjection { get; set; }

        [NonSerialized]
        private List<IPoint2D> _point2Ds;

        /// <summary>
        /// Written with each row as a version marker; GeneralPanelIntersectionRead does not read it
        /// back.
        /// </summary>
        private const int _classVersion = 20170700;

        [JsonIgnore]
        public IGeneralPanel GeneralPanel
        {
            get
            {
                return this._generalPanel;
            }

            set
            {
                this._generalPanel = value;
            }
        }

        [JsonIgnore]
        public bool SerializedUseNodesIn2DGraphics { get; set; }

        [JsonIgnore]
        public List<IPoint2D> SerializablePoint2Ds { get; set; }

        [JsonIgnore]
        public List<IPoint2D> Point2Ds
        {
            get
            {
                return this._point2Ds;
            }

            set
            {
                this._point2Ds = value;
            }
        }

        /// <summary>
        /// Saved points decide first, and any entry in SerializablePoint2Ds gives true. Otherwise
        /// the answer is false without a panel, and also false under a parent with
        /// UseReferenceSurface set. In every other case it is true only if Point2Ds holds at least
        /// one UVNode.
        /// </summary>
        public bool UseNodesIn2DGraphics()
        {
            if (this.SerializablePoint2Ds != null && this.SerializablePoint2Ds.Count > 0)
            {
                return true;
            }

            if (this.GeneralPanel == null)
            {
                return false;
            }

            SurfaceConcepts.GeneralPanel gp = this.GeneralPanel as SurfaceConcepts.GeneralPanel;
            // Point2Ds must not be null here, since OfType is called on it directly.
            List<UVNode> uvNodes = this.Point2Ds.OfType<UVNode>().ToList();
            if (gp?.GetParent() is IGeneralPanel3DTransformed parent &&
                parent.UseReferenceSurface.Value)
            {
                return false;
            }

            return uvNodes.Any();
        }

        /// <summary>
        /// Method to get ObjectData from ISerializable interface.
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes under row 0, so the keys take the form "Curve0".
            this.GetObjectData(info, context, 0);
        }

        /// <summary>
        /// The version is always written, but the remaining keys only when GeneralPanel is a
        /// SurfaceConcepts.GeneralPanel. Reading such a row back makes GetValue throw on the
        /// missing LocationPlane key, which ends in the catch of GeneralPanelIntersectionRead.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context, int iRow)
        {
            // Store the class version
            info.AddValue("_classVersion" + iRow, _classVersion, typeof(int));

            SurfaceConcepts.GeneralPanel gp = this.GeneralPanel as SurfaceConcepts.GeneralPanel;
            if (gp == null)
            {
                return;
            }

            info.AddValue("LocationPlane" + iRow, gp.LocationPlane, typeof(EnumProjection));
            info.AddValue("Curve" + iRow, Curve, typeof(Curve));
            info.AddValue("CurveProjection" + iRow, CurveProjection, typeof(CurveProjection));

            // as from version _classVersion - 20170531
            info.AddValue("SerializedUseNodesIn2DGraphics" + iRow, this.SerializedUseNodesIn2DGraphics, typeof(bool));
            info.AddValue("SerializablePoint2Ds" + iRow, this.SerializablePoint2Ds, typeof(List<IPoint2D>));
        }

        /// <summary>
        /// Rebuilds this intersection from the keys of row iRow and returns true, or logs the
        /// exception and returns false. On failure, fields set before the error, such as
        /// GeneralPanel, keep their new values.
        /// </summary>
        public bool GeneralPanelIntersectionRead(SerializationInfo info, StreamingContext context, int iRow)
        {
            try
            {
                using (new InitializationScope(true, false))
                {
                    var genPanel = new SurfaceConcepts.GeneralPanel();
                    this.GeneralPanel = genPanel;

                    genPanel.LocationPlane = (EnumProjection)info.GetValue("LocationPlane" + iRow, typeof(EnumProjection));
                    this.Curve = (Curve)info.GetValue("Curve" + iRow, typeof(Curve));
                    genPanel.Curve = this.Curve;

                    // x is the X of the first curve point after the segments are created, or 0
                    // when there is no curve or no points. It becomes the panel's location-plane
                    // value and the X of every rebuilt node, so a first point with X 2.5 gives a
                    // location value of 2.5 m.
                    double x = 0.0;
                    if (this.Curve != null)
                    {
                        this.Curve.CreateCurveSegments();
                        if (this.Curve.CurvePoints.Any())
                        {
                            x = this.Curve.CurvePoints[0].X;
                        }
                    }

                    genPanel.LocationPlaneValue.ValueInMeter = x;

                    this.CurveProjection = (CurveProjection)info.GetValue("CurveProjection" + iRow, typeof(CurveProjection));

                    #region // as from version _classVersion - 20170531
                    // reset _useNodesIn2DGraphics from the saved nodes as from version _classVersion - 20170531
                    this.SerializedUseNodesIn2DGraphics = (bool)info.GetValue("SerializedUseNodesIn2DGraphics" + iRow, typeof(bool));

                    // reset nodes in 2D as from version _classVersion - 20170531
                    this.SerializablePoint2Ds = (List<IPoint2D>)info.GetValue("SerializablePoint2Ds" + iRow, typeof(List<IPoint2D>));
                    this.Point2Ds = new List<IPoint2D>();
                    // Saved UV-node points become new nodes of the panel. The 2D X and Y map to
                    // the curve point's Y and Z, with X fixed at x, so a point (0.4, 1.2) with x
                    // 2.5 gives the curve point (2.5, 0.4, 1.2). A null saved list throws here,
                    // and the method returns false.
                    foreach (IPoint2D pnt2d in this.SerializablePoint2Ds)
                    {
                        Point2D point2Dnode = pnt2d as Point2D;
                        if (point2Dnode != null && point2Dnode.IsUVNode)
                        {
                            UVNode node = genPanel.NewNode(false, out UVSegment segment, null);
                            CurvePoint curvepoint = node.CurvePoint;
                            curvepoint.Curve = this.Curve;
                            curvepoint.X = x;
                            curvepoint.Y = pnt2d.X;
                            curvepoint.Z = pnt2d.Y;

                            node.EditableMode = pnt2d.EditableMode;
                            node.X = pnt2d.X;
                            node.Y = pnt2d.Y;
                            this.Point2Ds.Add(node);
                        }
                        else
                        {
                            this.Point2Ds.Add(point2Dnode);
                        }
                    }
                    #endregion
                }

                return true;
            }
            catch (Exception e)
            {
                LogService.Error(e, true, false);
                return false;
            }
        }
    }
}
