/*
 * Builds an interactive DynamicGeometry drawing on a WPF canvas from a 2D intersection. Every
 * curve point of every panel segment is first turned into one shared, editable point figure per
 * distinct point. Segments are then drawn as lines or Bezier curves attached to those shared
 * figures, so connected segments meet at the same node. When the input is a concrete
 * Intersection2D, filled face polygons labelled with plate thickness, stiffener figures and plate
 * profiles are layered on top. A failure part-way is only written to the console, and whatever was
 * already added is still zoomed to fit and returned.
 */
namespace GALDALOR.Nauticus.HullGeometry
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using GALDALOR.Nauticus.HullGeometry.Figures;
    using GALDALOR.Nauticus.HullGeometry.Styles;

    using DynamicGeometry;

    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.SurfaceGeometry.Model;
    using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

    using System.Text;

    #endregion

    /// <summary>
    /// The IntersectionDeserializer class
    /// </summary>
    public class IntersectionDeserializer
    {
        /// <summary>
        /// One style instance is shared by every face polygon in every drawing this class builds: a
        /// transparent outline with a light steel blue fill.
        /// </summary>
        static readonly DynamicGeometry.ShapeStyle PlateStyle = new DynamicGeometry.ShapeStyle
        {
            Name = "PlateStyle",
            Color = Colors.Transparent,
            Fill = Brushes.LightSteelBlue
        };

        #region Public Mehtods

        /// <summary>
        /// The node dictionary must be built before segments and faces are added, because both look
        /// up their corner figures in it rather than creating new points.
        /// </summary>
        public DynamicGeometry.Drawing OpenDrawing(Canvas canvas, IIntersection2D cs)
        {
            // Numbers the Bezier helper points across all segments, so their ScriptIds stay
            // distinct within one drawing.
            int counter = 0;

            var drawing = new DynamicGeometry.Drawing(canvas, false);

            try
            {
                StringBuilder sb = new StringBuilder();
                List<IPoint2D> nodes = new List<IPoint2D>();
                int coordIndex = 0;
                foreach (var panel in cs.Panels)
                {
                    foreach (var seg in panel.Segments)
                    {
                        foreach (var pt in seg.CurvePoints)
                        {
                            nodes.Add(pt);

                            sb.AppendFormat("X{0}: {1}, Y{0}: {2}{3}", coordIndex++, pt.X, pt.Y, Environment.NewLine);
                        }
                    }
                }

                // Duplicates collapse to the first figure made for an equal point, so segments
                // that share an end point also share one draggable node.
                var nodeDic = this.MakeUniqueNodeDictionary(nodes, drawing);

                foreach (var panel in cs.Panels)
                {
                    foreach (var seg in panel.Segments)
                    {
                        makeSegment(ref counter, drawing, nodeDic, seg);
                    }
                }


                // Faces, stiffeners and plate profiles exist only on the concrete Intersection2D;
                // any other implementation gets just nodes and segment curves.
                var concreteCs = cs as Intersection2D;
                if (concreteCs != null)
                {
                    foreach (Face2D face in concreteCs.Faces)
                    {
                        // Faces with two or fewer segments cannot enclose an area and are skipped.
                        if (face.Segments.Count > 2)
                        {
                            List<IFigure> figures = new List<IFigure>();
                            foreach (var seg in face.Segments)
                            {
                                // Segments with fewer than two curve points add no corners,
                                // matching makeSegment, which draws nothing for them.
                                if (seg.CurvePoints.Count >= 2)
                                {
                                    foreach (var pt in seg.CurvePoints)
                                    {
                                        if (nodeDic.ContainsKey(pt))
                                        {
                                            // Corners are kept in the order they are first met,
                                            // and a point shared by two adjacent segments is added
                                            // only once.
                                            if (!figures.Contains(nodeDic[pt]))
                                            {
                                                figures.Add(nodeDic[pt]);
                                            }
                                        }
                                    }
                                }
                            }

                            {
                                DynamicGeometry.Label txtPlate = Factory.CreateLabel(drawing);
                                // Thickness is rounded to a whole number, so 12.4 becomes "12
                                // mm.".
                                txtPlate.Text = face.Thickness.ToString("F0") + " mm.";

                                Actions.Add(drawing, txtPlate);
                                figures.Add(txtPlate);

                                Polygon polPlate = Factory.CreatePolygon(drawing, figures);
                                polPlate.Style = PlateStyle;
                                Actions.Add(drawing, polPlate);

                                // The label is moved only after the polygon has been added, so
                                // that the polygon's Center is available.
                                txtPlate.MoveTo(polPlate.Center);
                            }

                        }


                    }

                    foreach (var pnl in concreteCs.Panels)
                    {
                        foreach (var stf in pnl.Stiffeners)
                        {
                            // Only Stiffener2DIntersect stiffeners have a graphic type here; other
                            // stiffener kinds are not drawn.
                            if (stf is Stiffener2DIntersect)
                            {
                                GrStiffener2D gStf = new GrStiffener2D(stf as Stiffener2DIntersect);

                                gStf.Style = StyleCache.StiffenerStyle;

                                Actions.Add(drawing, gStf);
                                gStf.ShowName = true;
                            }
                        }
                    }

                    foreach (var pnl in concreteCs.Panels)
                    {
                        // Reset per panel, so the first Plate2DIntersect of each panel is built
                        // with isFirst true and every later one with false.
                        bool isFirst = true;
                        
                        foreach (IPlate2DIntersect plate in pnl.Plates)
                        {
                            Plate2DIntersect plate2D = plate as Plate2DIntersect;
                            if (plate2D != null)
                            {
                                GrPlateProfile gPltPro = new GrPlateProfile(drawing, plate2D, isFirst);

                                Actions.Add(drawing, gPltPro);

                                isFirst = false;
                            }
                        }

                    }
                    
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; the caller gets a drawing that holds whatever was
                // added before the failure.
                System.Console.WriteLine("Fail to draw intersection. " + ex.Message);
            }

            drawing.CoordinateSystem.ZoomExtend();

            return drawing;
        }


        #endregion

        #region Private Methods
        /// <summary>
        /// Draws one segment either as a straight line between its end nodes or as one Bezier
        /// figure per Bezier piece. The style argument defaults to null, which leaves the style
        /// from the factory unchanged.
        /// </summary>
        private static void makeSegment(ref int nodeCounter, DynamicGeometry.Drawing drawing, Dictionary<IPoint2D, IFigure> nodeDir, ISegment2D seg,
            FigureStyle style = null)
        {
            if (seg.CurvePoints.Count < 2)
            {
                return;
            }
            // Without Bezier data, the segment becomes a straight line from StartNode to EndNode.
            // If either end is not in the node dictionary, nothing at all is drawn for it.
            if (seg.BezierSegments.Count == 0)
            {
                List<IFigure> ptList = new List<IFigure>();
                if (nodeDir.ContainsKey(seg.StartNode.Point))
                {
                    ptList.Add(nodeDir[seg.StartNode.Point]);
                }
                else
                {
                    return;
                }

                if (nodeDir.ContainsKey(seg.EndNode.Point))
                {
                    ptList.Add(nodeDir[seg.EndNode.Point]);
                }
                else
                {
                    return;
                }

                Segment line = Factory.CreateSegment(drawing, ptList);

                if(style != null)
                    line.Style = style;

                Actions.Add(drawing, line);
            }
            else
            {
                foreach (var bezierSeg in seg.BezierSegments)
                {
                    // A Bezier end point reuses the shared node when one exists; otherwise a
                    // separate free point is added, so that piece is not joined to other segments
                    // there.
                    IFigure P0; 
                    if (nodeDir.ContainsKey(bezierSeg.P0))
                    {
                        P0 = nodeDir[bezierSeg.P0];
                    }
                    else
                    {
                        FreePoint ptBeg = new FreePoint { ScriptId = "Beg" + nodeCounter, Locked = false, Visible = true, Coordinates = new Point(bezierSeg.P0.X, bezierSeg.P0.Y) };
                        Actions.Add(drawing, ptBeg);
                        P0 = ptBeg;
                    }

                    IFigure P3;
                    if (nodeDir.ContainsKey(bezierSeg.P3))
                    {
                        P3 = nodeDir[bezierSeg.P3];
                    }
                    else
                    {
                        FreePoint ptEnd = new FreePoint { ScriptId = "End" + nodeCounter, Locked = false, Visible = true, Coordinates = new Point(bezierSeg.P3.X, bezierSeg.P3.Y) };
                        Actions.Add(drawing, ptEnd);
                        P3 = ptEnd;
                    }

                    // Control points are stored as offsets from their end points and depend on
                    // them, so dragging an end node carries its handle along. For example, P0
                    // (10,5) and P1 (12,8) give the offset (2,3).
                    RelativePoint ctrlSta = new RelativePoint
                    {
                        ScriptId = "CtrlSta" + nodeCounter,
                        Locked = true,
                        Visible = false,
                        Offset = new Point(bezierSeg.P1.X - bezierSeg.P0.X, bezierSeg.P1.Y - bezierSeg.P0.Y)
                    };

                    ctrlSta.Dependencies.Add(P0);

                    Actions.Add(drawing, ctrlSta);

                    RelativePoint ctrlEnd = new RelativePoint
                    {
                        ScriptId = "CtrlEnd" + nodeCounter++,
                        Locked = true,
                        Visible = false,
                        Offset = new Point(bezierSeg.P2.X - bezierSeg.P3.X, bezierSeg.P2.Y - bezierSeg.P3.Y)
                    };

                    ctrlEnd.Dependencies.Add(P3);

                    Actions.Add(drawing, ctrlEnd);

                    IFigure fig = Factory.CreateBezier(drawing, new List<IFigure>
                    {
                        P0,
                        ctrlSta,
                        ctrlEnd,
                        P3
                    });

                    if (style != null)
                        fig.Style = style;

                    Actions.Add(drawing, fig);
                }
            }
        }

        /// <summary>
        /// Walks the points in order and creates a point figure only for the first occurrence of
        /// each key, as judged by the point type's equality. ScriptIds run Pt0, Pt1 and so on over
        /// unique points only.
        /// </summary>
        private Dictionary<IPoint2D, IFigure> MakeUniqueNodeDictionary(IEnumerable<IPoint2D> csNodes, DynamicGeometry.Drawing drawing)
        {
            int poinCounter = 0;

            Dictionary<IPoint2D, IFigure> nodeDic = new Dictionary<IPoint2D, IFigure>();

            foreach (IPoint2D item in csNodes)
            {
                if (!nodeDic.ContainsKey(item))
                {
                    GrIPoint2D gr = new GrIPoint2D { ScriptId = "Pt" + poinCounter++, Locked = false, Visible = true };
                    gr.CurvePoint = item;
                    gr.Style = StyleCache.PointStyleEdit;
                    nodeDic.Add(item, gr);

                    Actions.Add(drawing, gr);
                }
            }

            return nodeDic;
        }
        #endregion


    }
}
