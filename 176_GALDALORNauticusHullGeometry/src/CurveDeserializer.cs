/*
 * Turns hull model data into interactive 2D figures on a DynamicGeometry drawing, keeps those
 * figures in step with the model, and reads figures back from XML. OpenDrawing calls
 * AddNewFiguresToDrawing. For UV nodes, reference curves and mirrored panels, that method creates
 * point figures and then joins each pair of consecutive points with a polyline or a Bezier, chosen
 * by the points' angle codes. The two UpdateDrawing overloads reconcile existing node and segment
 * figures with their model panels: matching figures are updated, figures of the wrong kind are
 * replaced, missing ones are created and leftovers are deleted. Nodes are reconciled before
 * segments because new segments look up node figures by model node. On the XML side, elements are
 * indexed by ScriptID and each figure is built only after its dependencies, with errors collected
 * in the instance list behind IsSuccess and GetErrorReport.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures;
using DynamicGeometry;
using GALDALOR.Commons.StructuralModel;
using BezierSegment = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.BezierSegment;
using FunctionTypeLevel2 = GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionTypeLevel2;

namespace GALDALOR.Nauticus.HullGeometry
{
    /// <summary>
    /// Most of the drawing and update helpers are static. An instance carries the error list, the
    /// GenerateNewNames flag, and the overridable node-plotting and XML-reading methods.
    /// </summary>
    public class CurveDeserializer
    {
        /// <summary>
        /// Filled by ReportError only when no debugger is attached. IsSuccess is true exactly when
        /// this list is empty.
        /// </summary>
        private readonly List<string> errors = new List<string>();

        /// <summary>
        /// Visible point style for UV node figures and for the node points of mirrored panels. It
        /// is one shared static instance.
        /// </summary>
        private static readonly PointStyle _pointStyle = new PointStyle
        {
            Fill = Brushes.Bisque,
            Color = Colors.Black,
            Size = 10,
            StrokeWidth = 0.7
        };

        /// <summary>
        /// Fully transparent style for the points of reference curves, so they act as dependencies
        /// without being seen.
        /// </summary>
        private static readonly PointStyle _pointStyleTransparent = new PointStyle
        {
            Fill = Brushes.Transparent,
            Color = Colors.Transparent,
            Size = 7,
            StrokeWidth = 0.7
        };

        /// <summary>
        /// Shared dashed style that helper-line pieces are switched to. In WPF, dash array entries
        /// are multiples of the stroke width, so with width 1 this gives 4-unit dashes and 1-unit
        /// gaps.
        /// </summary>
        public static LineStyle _lineStyleDashed = new LineStyle
        {
            Color = Colors.Black,
            StrokeWidth = 1,
            StrokeDashArray = new DoubleCollection { 4, 1 }
        };

        /// <summary>
        /// Opens a drawing from a drawing description and returns the generated figures.
        /// </summary>
        /// <param name="drawing"></param>
        /// <param name="nodes">2D Nodes in this context (Knuckles, End points)</param>
        /// <param name="referenceCurves">Tangent and Normal curves (helper lines)</param>
        /// <param name="mirroredPanels">Imaginary plates</param>
        /// <returns></returns>
        public List<IFigure> OpenDrawing(Drawing drawing, List<List<UVNode>> nodes, List<GraphicsTrackableCurve> referenceCurves, List<IGeneralPanel> mirroredPanels,IViewCaseProvider viewCaseProvider,IProjection2DProvider projection2DProvider, bool setDefaultBehaviour = true)
        {
            // The figures are created before any behavior is attached, so the dragger takes over a
            // drawing that is already populated.
            List<IFigure> figuresAdded = AddNewFiguresToDrawing(drawing, nodes, referenceCurves, mirroredPanels);

            if (setDefaultBehaviour)
            {
                // Passing setDefaultBehaviour as false leaves the drawing's current behavior
                // untouched.
                drawing.Behavior = new CustomDragger(viewCaseProvider, projection2DProvider);
            }

            return figuresAdded;
        }

        /// <summary>
        /// Each null input list is skipped. addGrSegments set to false limits node lists to their
        /// point figures, and mirrored panels always get hidden node points. The returned list
        /// holds every figure created, in the order nodes, reference curves, mirrored panels.
        /// </summary>
        public List<IFigure> AddNewFiguresToDrawing(Drawing drawing, List<List<UVNode>> nodes, List<GraphicsTrackableCurve> referenceCurves, List<IGeneralPanel> mirroredPanels, bool addGrSegments = true)
        {
            List<IFigure> figuresAdded = new List<IFigure>();
            if (nodes != null)
            {
                foreach (List<UVNode> nodeList in nodes)
                {
                    // Empty node lists are skipped because Plot reads nodeList[0] before its loop.
                    if (nodeList.Count > 0)
                    {
                        figuresAdded.AddRange(Plot(nodeList, drawing, _pointStyle, addGrSegments));
                    }
                }
            }

            //handle tangent and normal (HELPER LINES).
            if (referenceCurves != null)
            {
                foreach (GraphicsTrackableCurve curve in referenceCurves)
                {
                    // Each curve contributes a container figure plus its points and its line or
                    // Bezier pieces.
                    figuresAdded.AddRange(Plot(curve, drawing));
                }

            }

            //for imagenary plates
            if (mirroredPanels != null)
            {
                foreach (IGeneralPanel mirroredPanel in mirroredPanels)
                {
                    // nodesVisible is false, so mirrored panels show only their lines and curves,
                    // not their node markers.
                    figuresAdded.AddRange(Plot(mirroredPanel, drawing, _pointStyle, false));
                }

            }

            return figuresAdded;
        }

        /// <summary>
        /// Adds one segment figure between two node figures. Nothing is added when there is no
        /// parent panel, or when the points lie closer than the snap tolerance; comparing squared
        /// values avoids a square root. The segment is straight when the start point leaves
        /// straight and the end point enters straight, and a Bezier otherwise. The figure is bound
        /// to the model segment at the lower of the two node indexes in the parent panel, so nodes
        /// at indexes 3 and 4 map to UVSegments[3].
        /// </summary>
        private static void CreateSegment(Drawing drawing, CurvePoint startPoint, CurvePoint endPoint, UVNode node1, UVNode node2, IFigure grNode1, IFigure grNode2, GeneralPanel parent, List<IFigure> figuresAdded, bool selected = false)
        {
            // Near-coincident endpoints would give a zero-length segment, so they produce no
            // figure at all.
            if (parent == null || startPoint.DistanceToSquared(endPoint) < Tolerance.SnapSquared)
            {
                return;
            }

            if (startPoint.AngleOutCode == EnumAngleCode.StraightLine && endPoint.AngleInCode == EnumAngleCode.StraightLine)
            {
                // The polyline branch needs both model nodes to locate its model segment. The
                // Bezier branch below has no such check.
                if (node1 == null || node2 == null)
                {
                    return;
                }

                //Create new Segment... 
                int startNodeIndex = Math.Min(parent.UVNodes.IndexOf(node1), parent.UVNodes.IndexOf(node2));
                // Segment k joins UVNodes[k] and UVNodes[k+1]. Taking the minimum gives the same
                // segment whichever node is passed first.
                var nextSegment = parent.UVSegments[startNodeIndex];
                GrUVSegmentPolyline segm = new GrUVSegmentPolyline()
                {
                    Drawing = drawing,
                    Dependencies = new List<IFigure>
                                   {
                                       grNode1,
                                       grNode2
                                   },
                };


                // Binds the figure to its model segment and panel before the drawing receives it.
                segm.Initialize(nextSegment, parent);

                // Actions.Add puts the figure into the drawing, and figuresAdded lets the caller
                // track it, as UpdateSegments does when it appends to its figures list.
                Actions.Add(drawing, segm);
                figuresAdded.Add(segm);

                // Restores the selection flag that UpdateSegments chose for a recreated or new
                // segment. The default is unselected.
                segm.Selected = selected;
            }
            else
            {

                // Projects onto the panel's location plane at its value in meters. WorldToLocal
                // then maps 3D curve points into the drawing's 2D coordinates.
                Projection2D projection = new Projection2D();
                projection.SetProjection(parent.LocationPlane, parent.LocationPlaneValue.ValueInMeter);
                // Returns null when the curve library cannot build a Bezier between the two
                // points. In that case no figure is added.
                GrUVSegmentBezier segmentBezier = CreateBezierUvSegment(projection.WorldToLocal, drawing, parent.Curve, startPoint, endPoint, grNode1, grNode2);

                if (segmentBezier != null)
                {
                    // Same index rule as the polyline branch: the lower node index picks the model
                    // segment.
                    int startNodeIndex = Math.Min(parent.UVNodes.IndexOf(node1), parent.UVNodes.IndexOf(node2));
                    var nextSegment = parent.UVSegments[startNodeIndex];
                    segmentBezier.Initialize(nextSegment, parent);
                    figuresAdded.Add(segmentBezier);
                    Actions.Add(drawing, segmentBezier);
                    segmentBezier.Selected = selected;
                }
            }
        }

        /// <summary>
        /// An instance method, so that a subclass override of AddCurveNodesLinked can supply the
        /// node figures. Each segment takes the later node's ParentPanel as its parent. With
        /// canAddNewSegment false, only the point figures are created.
        /// </summary>
        private List<IFigure> Plot(List<UVNode> nodeList, Drawing drawing, PointStyle pointStyle, bool canAddNewSegment = true)
        {
            var figuresAdded = new List<IFigure>();
            List<IFigure> accesspoints = AddCurveNodesLinked(nodeList, drawing, pointStyle);
            figuresAdded.AddRange(accesspoints);
            if (!canAddNewSegment)
            {
                return figuresAdded;
            }
            CurvePoint oldCP = nodeList[0].CurvePoint;
            // The loop runs over the point figures. With the base AddCurveNodesLinked there is one
            // per node, so 3 nodes give segment attempts 0-1 and 1-2.
            for (int i = 1; i < accesspoints.Count; i++)
            {
                CurvePoint newCP = nodeList[i].CurvePoint;
                CreateSegment(drawing, oldCP, newCP, nodeList[i - 1], nodeList[i], accesspoints[i - 1], accesspoints[i], nodeList[i].ParentPanel, figuresAdded);
                oldCP = newCP;
            }

            return figuresAdded;
        }

        /// <summary>
        /// A null curve, or one with no segments, yields an empty list and leaves the drawing
        /// unchanged.
        /// </summary>
        private static List<IFigure> Plot(GraphicsTrackableCurve curve, Drawing drawing)
        {
            if (curve == null || !curve.Segments.Any())
            {
                return new List<IFigure>();
            }
            var figuresAdded = new List<IFigure>();

            // The container figure goes into the drawing first. The inner Plot then makes the
            // pieces and sets them as its Dependencies.
            var grCurve = new GrGraphicsTrackableCurve();

            grCurve.Initialize(curve);
            Actions.Add(drawing, grCurve);
            figuresAdded.Add(grCurve);

            figuresAdded.AddRange(Plot(grCurve, curve, drawing));

            return figuresAdded;

        }

        /// <summary>
        /// Rebuilds a reference curve's pieces under an existing container. Clear drops the
        /// previous pieces first, so calling this again does not stack duplicates. The returned
        /// list holds the points and the pieces, but only the pieces become the container's
        /// dependencies.
        /// </summary>
        private static List<IFigure> Plot(GrGraphicsTrackableCurve grCurve, GraphicsTrackableCurve curve, Drawing drawing)
        {
            var figuresAdded = new List<IFigure>();
            grCurve.Clear();

            //Add figures.
            var nodes = AddCurveNodesLinked(curve, _pointStyleTransparent, true);
            figuresAdded.AddRange(nodes);

            // Collects pieces only, without points, to become the container's dependency list once
            // the loop ends.
            var figures = new List<IFigure>();

            CurvePoint oldCP = curve.CurvePoints[0];
            for (int i = 1; i < nodes.Count; i++)
            {
                CurvePoint newCP = curve.CurvePoints[i];
                // Same straight-or-curved rule as CreateSegment: both the outgoing code of the
                // previous point and the incoming code of this point must be StraightLine.
                if (oldCP.AngleOutCode == EnumAngleCode.StraightLine && newCP.AngleInCode == EnumAngleCode.StraightLine)
                {
                    GrGraphicsTrackableCurvePolyline line = new GrGraphicsTrackableCurvePolyline()
                    {
                        Drawing = drawing,
                        Dependencies = new List<IFigure>
                                {
                                    nodes[i - 1],
                                    nodes[i]
                                }
                    };

                    line.Initialize(grCurve, curve.UAxis, curve.VAxis);

                    // Pieces of non-selectable curves are locked, so the user cannot drag them.
                    if (!curve.IsSelectable)
                    {
                        line.Locked = true;
                    }

                    if (curve.IsHelperLine)
                    {
                        line.Style = _lineStyleDashed;
                    }
                    // The tag is set after the piece's Dependencies exist, so the point figures
                    // can inherit it as well.
                    SetTagOnObjectAndDependencies(line, curve);
                    // Polylines are added to the drawing here. Bezier pieces are added inside
                    // CreateBezierSegment.
                    Actions.Add(drawing, line);
                    figuresAdded.Add(line);
                    figures.Add(line);
                }
                else
                {
                    // Curved pieces need a Projection2D. With any other projection this pair gets
                    // no piece, which leaves a gap in the curve.
                    var projection = curve.Projection as Projection2D;
                    if (projection != null)
                    {
                        GrGraphicsTrackableCurveBezier bez = new GrGraphicsTrackableCurveBezier();
                        List<IPoint2D> coordinates;
                        // On success the Bezier, already placed in the drawing with its hidden
                        // control points, depends on nodes[i-1] and nodes[i].
                        if (CreateBezierSegment(bez, projection.WorldToLocal, drawing, i, oldCP, newCP, nodes, out coordinates))
                        {

                            bez.Initialize(grCurve, curve.UAxis, curve.VAxis);

                            if (!curve.IsSelectable)
                            {
                                bez.Locked = true;
                            }

                            if (curve.IsHelperLine)
                            {
                                bez.Style = _lineStyleDashed;
                            }
                            SetTagOnObjectAndDependencies(bez, curve);
                            figuresAdded.Add(bez);
                            figures.Add(bez);
                        }
                    }
                }

                // Moves the window along, so the next pair starts at this point.
                oldCP = newCP;
            }


            // Replaces the container's dependencies with exactly the pieces built in this pass.
            grCurve.Dependencies = figures;

            return figuresAdded;
        }

        /// <summary>
        /// Every piece gets the curve's graphic-model tag. Only for Panel2DIntersection curves are
        /// the GrCurvePoint endpoints tagged too, so a point hit there resolves to the same tag as
        /// its piece.
        /// </summary>
        private static void SetTagOnObjectAndDependencies(FigureBase line, GraphicsTrackableCurve curve)
        {
            line.Tag = curve.TagForGraphicModel;
            var panel = curve as Panel2DIntersection;
            if (panel != null)
            {
                foreach (GrCurvePoint figure in line.Dependencies.OfType<GrCurvePoint>())
                {
                    figure.Tag = line.Tag;
                }
            }
        }


        /// <summary>
        /// Plots a mirrored panel from its own curve's points. Anything that is not a GeneralPanel,
        /// or has no curve, gives an empty list. Every piece, straight or curved, is tagged with
        /// the panel. Because the straight test sits inside the projection test, a panel whose
        /// curve lacks a Projection2D gets points but no lines.
        /// </summary>
        private static List<IFigure> Plot(IGeneralPanel gpanel, Drawing drawing, PointStyle pointStyle, bool nodesVisible)
        {
            List<IFigure> figuresAdded = new List<IFigure>();

            GeneralPanel panel = gpanel as GeneralPanel;

            if (panel?.Curve == null)
            {
                return figuresAdded;
            }

            // As with reference curves, these point figures are returned but not added to the
            // drawing by this call.
            List<IFigure> accesspoints = AddCurveNodesLinked(panel.Curve, pointStyle, nodesVisible);
            figuresAdded.AddRange(accesspoints);

            //Now straight lines or bezier curve from nodeto node.
            CurvePoint oldCP = panel.Curve.CurvePoints[0];
            for (int i = 1; i < accesspoints.Count; i++)
            {
                CurvePoint newCP = panel.Curve.CurvePoints[i];
                Projection2D projection = panel.Curve.Projection as Projection2D;
                if (projection != null)
                {

                    if (oldCP.AngleOutCode == EnumAngleCode.StraightLine && newCP.AngleInCode == EnumAngleCode.StraightLine)
                    {
                        // The factory builds a polyline depending on the two point figures. It is
                        // then added explicitly just below.
                        var line = DynamicGeometry.Factory.CreatePolyline(drawing, new List<IFigure>
                               {
                                   accesspoints[i - 1],
                                   accesspoints[i]
                               });
                        line.Tag = gpanel as GeneralPanel;
                        Actions.Add(drawing, line);
                        figuresAdded.Add(line);
                    }
                    else
                    {
                        List<IPoint2D> coordinates;
                        DynamicGeometry.Bezier bez = new DynamicGeometry.Bezier();
                        // CreateBezierSegment adds the Bezier and its control points to the
                        // drawing itself, so only the list needs updating here.
                        if (CreateBezierSegment(bez, projection.WorldToLocal, drawing, i, oldCP, newCP, accesspoints, out coordinates))
                        {
                            bez.Tag = gpanel as GeneralPanel;
                            figuresAdded.Add(bez);
                        }
                    }
                }

                oldCP = newCP;
            }

            return figuresAdded;
        }

        /// <summary>
        /// Refreshes the figures of panels found in the part's first 2D intersection. If there is
        /// no such intersection, nothing changes. Panels are kept only when they are both
        /// surface-connected descendants of the part and on the drawing. Reference curves are
        /// always torn down and rebuilt in full. Segment figures whose panel has no nodes are
        /// deleted along with their symbols. The result is true in every path.
        /// </summary>
        public static bool UpdateDrawing(Drawing drawing, List<IFigure> figures, GeometryPartConceptModel geomPart)
        {
            var geomConceptIntersection2D = geomPart?.GeometryIntersections2D.FirstOrDefault();

            if (geomConceptIntersection2D == null)
            {
                return true;
            }

            // Panels currently shown in the intersection. They are used as a filter on the part's
            // panel hierarchy.
            List<IGeneralPanel> gPanelsOnDrawing = geomConceptIntersection2D.GeneralPanelIntersections.Select(gpi => gpi.GeneralPanel).ToList();
            var gPanelsToUpdate = geomPart.GetDescendantsOfTypeGeneralPanelConnectedToSurface().Where(generalPanel => gPanelsOnDrawing.Contains(generalPanel)).ToList();

            // When the intersection lists no panels, every distinct parent panel of segment
            // figures already on the drawing is refreshed instead.
            if (gPanelsToUpdate.Count == 0 && gPanelsOnDrawing.Count == 0)
            {
                //That's a crazy fix, but it probably does not hurt.
                gPanelsToUpdate.AddRange(drawing.Figures.OfType<IGrUVSegment>().Select(segment => segment.ParentPanel).Distinct()); //All!
            }
            
            List<GrUVNode> grNodes = new List<GrUVNode>();
            if (gPanelsToUpdate.Any())
            {
                // Cross-joins every node figure with every panel to be updated and keeps the
                // figures whose model node is owned by that panel. The cost grows with figures
                // times panels.
                grNodes = figures.OfType<GrUVNode>()
                                 .SelectMany(gr => gPanelsToUpdate, (gr, panel) => new { gr, panel })
                                 .Where(b => b.panel.UVNodes.Contains(b.gr.Node))
                                 .Select(b => b.gr)
                                 .ToList();
            }

            // Nodes that lack a model node, a parent panel or a parent part are also candidates.
            // Any of them not matched by an updated panel's node is deleted by UpdateNodes.
            grNodes.AddRange(figures.OfType<GrUVNode>().Where(n => n.Node?.ParentPanel?.ParentPart == null));

            // Nodes must be reconciled first, because AddSegments and CheckSegmentDependencies
            // find node figures in the figures list this call updates.
            UpdateNodes(drawing, figures, gPanelsToUpdate, grNodes);
            List<IGrUVSegment> grSegments = new List<IGrUVSegment>();

            if (gPanelsToUpdate.Any())
            {
                grSegments = figures.OfType<IGrUVSegment>()
                                    .SelectMany(gr => gPanelsToUpdate,
                                                (gr, panel) => new { gr, panel })
                                    .Where(b => b.panel.UVSegments.Contains(b.gr.Segment))
                                    .Select(b => b.gr).ToList();
            }
            // Segment figures whose panel has no parent part join the candidates, so
            // UpdateSegments deletes them unless an updated panel still owns their segment.
            grSegments.AddRange(figures.OfType<IGrUVSegment>().Where(s => s.Segment.ParentPanel?.ParentPart == null));

            UpdateSegments(drawing, figures, gPanelsToUpdate, grSegments);


            // All reference curve figures are taken, whatever panel they relate to, since the next
            // call replaces them wholesale.
            List<IGrGraphicsTrackableCurve> grRefCurves = figures.OfType<IGrGraphicsTrackableCurve>().ToList();
            UpdateGraphicsTrackableCurves(drawing, figures, geomConceptIntersection2D.ReferenceCurves, grRefCurves);
            // Segment figures whose parent panel now has no nodes at all.
            IList<IGrUVSegment> emptyMirrorPlates = figures.OfType<IGrUVSegment>().Where(gr => gr.ParentPanel.UVNodes.Count == 0).ToList();

            foreach (IGrUVSegment figure in emptyMirrorPlates)
            {
                figures.Remove(figure);//because we do not need to loop twice                
            }

            if (emptyMirrorPlates.Count > 0)
            {
                // The segment figures and their symbols leave the drawing in two batch removals.
                Actions.RemoveMany(drawing, emptyMirrorPlates);
                //Removing Symbols if we should?
                List<GrSymbolBase> symbols = emptyMirrorPlates.Where(e => e.GrSymbol != null).Select(e => e.GrSymbol).ToList();
                if (symbols.Count > 0)
                {
                    Actions.RemoveMany(drawing, symbols);
                }
            }

            return true;
        }

        /// <summary>
        /// Reconciles against an explicit panel list. Every node figure on the list is a candidate,
        /// so any not owned by a node of these panels is removed. With addGrSegments false,
        /// existing segments are still updated or removed, but missing ones are not created. Always
        /// returns true.
        /// </summary>
        public static bool UpdateDrawing(Drawing drawing, List<IFigure> figures, List<GeneralPanel> modelPanels, bool addGrSegments = true)
        {

            List<GrUVNode> grNodes = figures.OfType<GrUVNode>().ToList();
            UpdateNodes(drawing, figures, modelPanels, grNodes);

            List<IGrUVSegment> grSegments = new List<IGrUVSegment>();
            // With no panels, only the orphan segment figures below are considered, and all of
            // them are removed.
            if (modelPanels.Any())
            {
                //Now find and update GR Segments
                grSegments = figures.OfType<IGrUVSegment>()
                                    .SelectMany(gr => modelPanels,
                                                (gr, panel) => new { gr, panel })
                                    .Where(b => b.panel.UVSegments.Contains(b.gr.Segment))
                                    .Select(b => b.gr).ToList();
            }
            grSegments.AddRange(figures.OfType<IGrUVSegment>().Where(s => s.Segment.ParentPanel?.ParentPart == null));

            UpdateSegments(drawing, figures, modelPanels, grSegments, addGrSegments);



            // Same cleanup of segment figures whose panel has no nodes as in the other overload.
            IList<IGrUVSegment> emptyMirrorPlates = figures.OfType<IGrUVSegment>().Where(gr => gr.ParentPanel.UVNodes.Count == 0).ToList();

            foreach (IGrUVSegment figure in emptyMirrorPlates)
            {
                figures.Remove(figure);//because we do not need to loop twice  
            }

            if (emptyMirrorPlates.Count > 0)
            {
                // Symbols are collected after the segments leave, from the same list, so no symbol
                // outlives its segment.
                Actions.RemoveMany(drawing, emptyMirrorPlates);
                //Removing Symbols if we should?
                List<GrSymbolBase> symbols = emptyMirrorPlates.Where(e => e.GrSymbol != null).Select(e => e.GrSymbol).ToList();
                if (symbols.Count > 0)
                {
                    Actions.RemoveMany(drawing, symbols);
                }
            }

            return true;
        }

        /// <summary>
        /// Reference curves are not compared one by one. Each container is cleared, its returned
        /// pieces and the container itself are dropped from figures, the containers are removed
        /// from the drawing, and every model reference curve is plotted again.
        /// </summary>
        private static void UpdateGraphicsTrackableCurves(Drawing drawing, List<IFigure> figures, List<GraphicsTrackableCurve> refCurves, List<IGrGraphicsTrackableCurve> grRefCurves)
        {
            var drawingFigures = new List<IFigure>();
            // removing children
            //But only because they are not connected.
            foreach (IGrGraphicsTrackableCurve grCurve in grRefCurves)
            {
                var dependencies = grCurve.Clear();
                foreach (var dependency in dependencies)
                {
                    figures.Remove(dependency);
                }
                figures.Remove(grCurve);
            }

            // Only the container figures are passed to RemoveMany here. The pieces are handled
            // through Clear.
            Actions.RemoveMany(drawing, grRefCurves);


            foreach (GraphicsTrackableCurve curve in refCurves)
            {
                // New figures are appended to the caller's list, so later steps see the rebuilt
                // curves.
                figures.AddRange(Plot(curve, drawing));
            }
        }

        /// <summary>
        /// For each model segment of each panel there are three outcomes. A missing figure is
        /// queued for creation. An out-of-sync figure is queued for re-creation and left in
        /// grSegments, so it is deleted at the end. A matching figure has its node links repaired,
        /// is updated, and is taken out of grSegments to keep it. Whatever is left in grSegments
        /// afterwards is deleted. Each model segment must occur once across the panels, since
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        private static void UpdateSegments(Drawing drawing, List<IFigure> figures, List<GeneralPanel> gPanelsToUpdate, List<IGrUVSegment> grSegments, bool canAddNewSegments = true)
        {
            // Maps each segment to be created to the Selected flag its new figure should get.
            Dictionary<UVSegment, bool> segmentsToAdd = new Dictionary<UVSegment, bool>();
            // To be added

            bool partOfStandardGirder = AreWeDealingWithGirderStringerInGr(grSegments);

            foreach (GeneralPanel modelPanel in gPanelsToUpdate)
            {
                foreach (UVSegment segment in modelPanel.UVSegments)
                {
                    IGrUVSegment grSegment = grSegments.FirstOrDefault(s => s.Segment == segment);

                    if (grSegment == null)
                    {
                        if (partOfStandardGirder)
                        {
                            // For example, in a drawing with girder figures, a new girder segment
                            // starts selected if the first existing figure of the same level-2
                            // function type is selected.
                            segmentsToAdd.Add(segment, AreWeDealingWithGirderStringer(segment) && IsRelatedGrSelected(segment, grSegments));
                        }
                        else
                        {
                            segmentsToAdd.Add(segment, false);
                        }
                    }
                    else if (IsSegmentOutOfSync(grSegment, segment))
                    {
                        // The replacement inherits the old figure's selection. The old figure
                        // stays in grSegments and is removed below.
                        segmentsToAdd.Add(segment, grSegment.Selected);
                    }
                    else
                    {
                        // Node figures may have been replaced in UpdateNodes, so the segment's
                        // links are re-pointed before it updates.
                        CheckSegmentDependencies(grSegment, figures);
                        grSegment.Update();
                        // Taking it off the list marks the figure as kept.
                        grSegments.Remove(grSegment);
                    }
                }
            }

            // The non-short-circuit & gives the same result as && here, since both operands are
            // plain bools.
            if (segmentsToAdd.Count > 0 & canAddNewSegments)
            {
                // To be added
                List<IFigure> addedSegments = AddSegments(drawing, figures, segmentsToAdd);
                if (addedSegments != null)
                {
                    figures.AddRange(addedSegments);
                }
            }

            // To be removed
            List<IFigure> segmentsAndJunkToRemove = new List<IFigure>();

            // What remains are figures with no segment in the updated panels, or out-of-sync
            // figures whose replacements were just queued.
            foreach (IGrUVSegment grSegment in grSegments)
            {
                segmentsAndJunkToRemove.Add(grSegment);
                if (grSegment.GrSymbol != null)
                {
                    segmentsAndJunkToRemove.Add(grSegment.GrSymbol);
                }
                figures.Remove(grSegment);
            }

            Actions.RemoveMany(drawing, segmentsAndJunkToRemove);
        }

        /// <summary>
        /// A segment figure needs rebuilding when a Bezier's radius differs from the model's by
        /// more than the snap tolerance, when its kind no longer matches, or when its end nodes
        /// have changed. For example, a polyline figure whose start node now has a curved outgoing
        /// angle fails the second test and is recreated as a Bezier.
        /// </summary>
        private static bool IsSegmentOutOfSync(IGrUVSegment grSegment, UVSegment segment)
        {
            // Only Bezier figures carry a meaningful radius, so polylines skip this comparison.
            if (grSegment is GrUVSegmentBezier && Math.Abs(grSegment.Radius - segment.Radius.ValueInMeter) > Tolerance.Snap)
            {
                return true;
            }

            if (grSegment is GrUVSegmentPolyline && !IsPolyline(segment))
            {
                return true;
            }

            if (grSegment is GrUVSegmentBezier && IsPolyline(segment))
            {
                return true;
            }

            // Compares the model nodes behind the figure's end node figures with the segment's
            // current start and end nodes.
            if (grSegment.GetStartNode().Node != segment.StartNode.Value || grSegment.GetEndNode().Node != segment.EndNode.Value)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Visits every figure, with no early exit. An empty list gives false.
        /// </summary>
        private static bool AreWeDealingWithGirderStringerInGr(List<IGrUVSegment> segments)
        {
            return segments.Aggregate(false, (current, segment) => current | AreWeDealingWithGirderStringer(segment.Segment));
        }

        /// <summary>
        /// Takes the selection of the first figure sharing the segment's level-2 function type. If
        /// none shares it, FirstOrDefault yields false.
        /// </summary>
        private static bool IsRelatedGrSelected(UVSegment segment, List<IGrUVSegment> grSegments)
        {
            return grSegments.Where(grSegment => grSegment.Segment.FunctionTypeLevel2.Value == segment.FunctionTypeLevel2.Value)
                        .Select(grSegment => grSegment.Selected)
                        .FirstOrDefault();
        }

        /// <summary>
        /// Only the carling standard girder and carling standard stringer types count.
        /// </summary>
        private static bool AreWeDealingWithGirderStringer(UVSegment segment)
        {
            if (segment.FunctionTypeLevel2.Value == FunctionTypeLevel2.CarlingStandardGirder)
            {
                return true;
            }

            if (segment.FunctionTypeLevel2.Value == FunctionTypeLevel2.CarlingStandardStringer)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Re-points a kept segment figure at the current node figures. If no GrUVNode dependency
        /// matches the model start node, the first GrUVNode dependency is swapped in place for the
        /// matching figure from figures. The end node is handled likewise, using the last one.
        /// Bezier figures then get their control points recomputed from the model curve.
        /// </summary>
        private static void CheckSegmentDependencies(IGrUVSegment segment, List<IFigure> figures)
        {
            List<GrUVNode> grNodes = segment.Dependencies.OfType<GrUVNode>().ToList();
            UVNode segStart = segment.Segment.StartNode.Value;
            UVNode segEnd = segment.Segment.EndNode.Value;

            GrUVNode grStart = grNodes.FirstOrDefault(d => d.Node == segStart);
            GrUVNode grEnd = grNodes.FirstOrDefault(d => d.Node == segEnd);

            if (grStart == null)
            {
                GrUVNode grStart2 = figures.OfType<GrUVNode>().FirstOrDefault(d => d.Node == segStart);
                // Inserting at the same index keeps the dependency order start, control out,
                // control in, end that Bezier figures rely on.
                int removeIndex = segment.Dependencies.IndexOf(grNodes.First());
                segment.Dependencies.RemoveAt(removeIndex);
                segment.Dependencies.Insert(removeIndex, grStart2);
                grStart = grStart2;
            }

            if (grEnd == null)
            {
                GrUVNode grEnd2 = figures.OfType<GrUVNode>().FirstOrDefault(d => d.Node == segEnd);
                int removeIndex = segment.Dependencies.IndexOf(grNodes.Last());
                segment.Dependencies.RemoveAt(removeIndex);
                segment.Dependencies.Insert(removeIndex, grEnd2);
                grEnd = grEnd2;
            }

            // Polylines need only their endpoints. Beziers also need fresh control points, because
            // the nodes may have moved.
            if (segment is GrUVSegmentBezier && grStart != null && grEnd != null)
            {
                var p0 = grStart.Node;
                var p1 = grEnd.Node;

                if (p0 == null || p1 == null)
                {
                    return;
                }

                Projection2D pm = new Projection2D();
                // Unlike CreateSegment, this projection passes a Point3D with all three
                // coordinates set to the plane value.
                pm.SetProjection(segment.ParentPanel.LocationPlane, new OBBEBEX.One.Geometry.Point3D(segment.ParentPanel.LocationPlaneValue.ValueInMeter,
                                                                                                   segment.ParentPanel.LocationPlaneValue.ValueInMeter,
                                                                                                   segment.ParentPanel.LocationPlaneValue.ValueInMeter));


                // Returns four points, P0 to P3. P1 and P2 are the control points.
                BezierSegment bez = Curve.CreateBezierCurvesFromTo(pm.WorldToLocal, p0.CurvePoint.Curve, p0.CurvePoint, p1.CurvePoint);

                if (bez == null)
                {
                    return;
                }


                ((FreePoint)segment.Dependencies[1]).MoveTo(bez.P1.X, bez.P1.Y);
                ((FreePoint)segment.Dependencies[2]).MoveTo(bez.P2.X, bez.P2.Y);

                // Dependencies 1 and 2 are the hidden control points, in the layout made by
                // CreateBezierUvSegment. Once they are moved to the new P1 and P2, Recalculate
                // redraws the curve.
                segment.Recalculate();

            }

        }

        /// <summary>
        /// For every node of every panel: a missing figure is queued for creation; a figure of the
        /// wrong knuckle kind is replaced; a matching figure is updated. Matched figures leave
        /// grNodes. What stays in grNodes afterwards is deleted together with its label.
        /// </summary>
        private static void UpdateNodes(Drawing drawing, List<IFigure> figures, List<GeneralPanel> gPanelsToUpdate, List<GrUVNode> grNodes)
        {
            var l = new List<UVNode>();

            foreach (GeneralPanel modelPanel in gPanelsToUpdate)
            {
                foreach (UVNode node in modelPanel.UVNodes)
                {
                    GrUVNode grNode = grNodes.FirstOrDefault(gr => gr.Node == node);
                    if (grNode == null)
                    {
                        l.Add(node);
                    }
                    else if (ShouldCreateNewGraphicsNode(grNode))
                    {
                        // The old figure leaves the leftover list so the cleanup below does not
                        // delete it. GrUVNodeFactory.ReplaceByNew carries out the swap.
                        GrUVNodeFactory.ReplaceByNew(grNode);
                        grNodes.Remove(grNode);
                    }
                    else
                    {
                        grNode.Update();
                        grNodes.Remove(grNode);
                    }
                }
            }

            if (l.Count > 0)
            {
                // New node figures join figures, where UpdateSegments can find them as segment
                // endpoints.
                List<IFigure> newGRNodes = AddNodes(drawing, l);
                if (newGRNodes != null)
                {
                    figures.AddRange(newGRNodes);
                }
            }

            // Leftovers are figures whose node no panel in this update owns.
            if (grNodes.Count > 0) //cleaning My Drawing....
            {

                List<IFigure> nodesAndLabelsToRemove = new List<IFigure>();

                foreach (GrUVNode grNode in grNodes)
                {
                    nodesAndLabelsToRemove.Add(grNode);
                    if (grNode.NodeLabel != null)
                    {
                        nodesAndLabelsToRemove.Add(grNode.NodeLabel);
                    }
                    figures.Remove(grNode);
                }
                Actions.RemoveMany(drawing, nodesAndLabelsToRemove);
            }

        }

        /// <summary>
        /// True when the figure's knuckle kind disagrees with the node. A knuckle figure on a
        /// non-knuckle node, or a plain figure on a knuckle node, gives true. A figure without a
        /// model node gives false.
        /// </summary>
        private static bool ShouldCreateNewGraphicsNode(GrUVNode grNode)
        {
            if (grNode?.Node == null)
            {
                return false;
            }

            if (grNode is GrUVKnuckleNode)
            {
                return !grNode.Node.IsKnuckle.Value;
            }

            return grNode.Node.IsKnuckle.Value;
        }

        /// <summary>
        /// The same straight rule as in Plot and CreateSegment, applied to the segment's end nodes.
        /// </summary>
        private static bool IsPolyline(UVSegment segment)
        {
            return segment.StartNode.Value.CurvePoint.AngleOutCode == EnumAngleCode.StraightLine &&
                   segment.EndNode.Value.CurvePoint.AngleInCode == EnumAngleCode.StraightLine;
        }

        /// <summary>
        /// Endpoint figures are found by model node reference in the current figures, including
        /// nodes just added by UpdateNodes. If no figure is found, null is passed as that
        /// dependency. Each entry's value becomes the new figure's Selected flag.
        /// </summary>
        private static List<IFigure> AddSegments(Drawing drawing, List<IFigure> figures, Dictionary<UVSegment, bool> segmentsToAdd)
        {
            List<GrUVNode> grNodes = figures.OfType<GrUVNode>().ToList();
            var figuresAdded = new List<IFigure>();

            foreach (KeyValuePair<UVSegment, bool> seg in segmentsToAdd)
            {
                GrUVNode grNodeStart = grNodes.FirstOrDefault(g => g.Node == seg.Key.StartNode.Value);
                GrUVNode grNodeEnd = grNodes.FirstOrDefault(g => g.Node == seg.Key.EndNode.Value);

                CreateSegment(drawing,
                              seg.Key.StartNode.Value.CurvePoint,
                              seg.Key.EndNode.Value.CurvePoint,
                              seg.Key.StartNode.Value,
                              seg.Key.EndNode.Value,
                              grNodeStart ,
                              grNodeEnd,
                              seg.Key.ParentPanel,
                              figuresAdded,
                              seg.Value);
            }
            return figuresAdded;
        }

        /// <summary>
        /// Passes -1 as the factory index, whereas the initial plot passes each node's running
        /// position.
        /// </summary>
        private static List<IFigure> AddNodes(Drawing drawing, List<UVNode> nodes)
        {
            var newIGraphicsFigures = new List<IFigure>();
            foreach (UVNode node in nodes)
            {
                GrUVNode grNode = GrUVNodeFactory.CreateGrNode(node, drawing, -1);
                newIGraphicsFigures.Add(grNode);
            }
            return newIGraphicsFigures;
        }

        /// <summary>
        /// Control points become hidden, unlocked FreePoints, added to the drawing at once and
        /// named after their curve point with a suffix. The segment figure itself is returned
        /// without being added, because CreateSegment initializes it first. Returns null, with
        /// nothing added, when no Bezier can be built.
        /// </summary>
        private static GrUVSegmentBezier CreateBezierUvSegment(Matrix3DS pm, Drawing drawing, Curve curve, CurvePoint startNode, CurvePoint endNode, IFigure grStartNode, IFigure grEndNode)
        {
            BezierSegment bezierSegment = Curve.CreateBezierCurvesFromTo(pm, curve, startNode, endNode);
            if (bezierSegment == null)
            {
                return null;
            }

            var p1 = new FreePoint
            {
                ScriptId = startNode.Name + "CtrlOut",
                Locked = false,
                Visible = false,
				Coordinates = new Point(bezierSegment.P1.X, bezierSegment.P1.Y)
            };
            Actions.Add(drawing, p1);

            var p2 = new FreePoint
            {
                ScriptId = endNode.Name + "CtrlIn",
                Locked = false,
                Visible = false,
				Coordinates = new Point(bezierSegment.P2.X, bezierSegment.P2.Y)
            };
            Actions.Add(drawing, p2);

            return new GrUVSegmentBezier
            {
                Drawing = drawing,
                Dependencies = new List<IFigure>
                {
                    grStartNode,
                    p1,
                    p2,
                    grEndNode
                },
            };



        }

        /// <summary>
        /// Fills in the caller's Bezier, and adds its two control points and the Bezier itself to
        /// the drawing. Its endpoints are nodes[i-1] and nodes[i], so i must be at least 1. The
        /// curve comes from startNode. On failure it returns false, touches nothing, and leaves
        /// coordinates empty. On success coordinates holds P0 to P3.
        /// </summary>
        private static bool CreateBezierSegment(Bezier bez, Matrix3DS pm, Drawing drawing, int i, CurvePoint startNode, CurvePoint endNode, List<IFigure> nodes, out List<IPoint2D> coordinates)
        {
            coordinates = new List<IPoint2D>();
            Curve c = startNode.Curve;

            BezierSegment bezierSegment = Curve.CreateBezierCurvesFromTo(pm, c, startNode, endNode);
            if (bezierSegment == null)
            {
                return false;
            }

            coordinates = new List<IPoint2D> { bezierSegment.P0, bezierSegment.P1, bezierSegment.P2, bezierSegment.P3 };

            var p1 = new FreePoint
            {
                ScriptId = startNode.Name + "CtrlOut",
                Locked = false,
                Visible = false,
				Coordinates = new Point(bezierSegment.P1.X, bezierSegment.P1.Y)
            };
            Actions.Add(drawing, p1);

            var p2 = new FreePoint
            {
                ScriptId = endNode.Name + "CtrlIn",
                Locked = false,
                Visible = false,
				Coordinates = new Point(bezierSegment.P2.X, bezierSegment.P2.Y)
            };
            Actions.Add(drawing, p2);

            bez.Drawing = drawing;

            // Endpoints depend on existing node figures, and the middle two on the new control
            // points, so moving a node or control point reshapes the curve.
            bez.Dependencies = new List<IFigure>
                {
                    nodes[i - 1],
                    p1,
                    p2,
                    nodes[i]
                };

            Actions.Add(drawing, bez);
            return true;
        }

        /// <summary>
        /// Creates one GrCurvePoint per curve point and does not add them to the drawing. A null
        /// curve gives an empty list.
        /// </summary>
        private static List<IFigure> AddCurveNodesLinked(Curve curve, PointStyle pointStyle, bool nodeVisible)
        {
            var figuresAdded = new List<IFigure>();
            if (curve == null)
            {
                return figuresAdded;
            }

            //1. Adding nodes - mark those that we do not know... to be able to find them later.
            foreach (CurvePoint cp in curve.CurvePoints)
            {
                var node = new GrCurvePoint
                {
                    ScriptId = cp.Name,
                    Locked = false,
                    Visible = nodeVisible,
                    CurvePoint = cp,
                    Style = pointStyle
                };
                figuresAdded.Add(node);
            }

            return figuresAdded;
        }

        /// <summary>
        /// Virtual, so subclasses can change how node figures are made. ctr passes each node's
        /// position, 0, 1, 2 and so on, to the factory.
        /// </summary>
        protected virtual List<IFigure> AddCurveNodesLinked(List<UVNode> nodeList, Drawing drawing, PointStyle pointStyle)
        {
            var figuresAdded = new List<IFigure>();
            int ctr = 0;
            foreach (UVNode node in nodeList)
            {
                GrUVNode grNode = GrUVNodeFactory.CreateGrNode(node, drawing, ctr);
                figuresAdded.Add(grNode);
                ctr++;
            }
            return figuresAdded;
        }

        /// <summary>
        /// With a debugger attached, this throws at once and records nothing. Otherwise the message
        /// is stored and reading carries on.
        /// </summary>
        public void ReportError(string error)
        {
            if (Debugger.IsAttached)
            {
                throw new Exception(error);
            }
            errors.Add(error);
        }

        public bool IsSuccess => errors.Count == 0;


        /// <summary>
        /// Joins the messages with newline characters. With no errors the result is an empty
        /// string.
        /// </summary>
        public string GetErrorReport()
        {
            return string.Join("\n", errors.ToArray());
        }

        /// <summary>
        /// The style manager is always cleared first. Without a Styles element the defaults are
        /// loaded; otherwise each child element is read through the MEF serialization service, in
        /// document order.
        /// </summary>
        public virtual void ReadStyles(Drawing drawing, XElement element)
        {
            XElement stylesElement = element.Element("Styles");
            drawing.StyleManager.Clear();
            if (stylesElement == null)
            {
                drawing.StyleManager.AddDefaultStyles();
            }
            else
            {
                foreach (XElement styleElement in stylesElement.Elements())
                {
                    IFigureStyle style = ReadStyle(styleElement);
                    drawing.StyleManager.Add(style);
                }
            }
        }

        private IFigureStyle ReadStyle(XElement styleNode)
        {
            return MEFHost.Instance.SerializationService.Read<IFigureStyle>(styleNode);
        }

        /// <summary>
        /// Reads the content of element into the specified drawing.
        /// </summary>
        /// <param name="element">XML node</param>
        /// <param name="drawing">Drawing</param>
        public virtual void ReadFigureList(IList<IFigure> figureList, XElement element, Drawing drawing)
        {
            // Accepts either a Drawing element, stepping down to its Figures child, or a Figures
            // element directly.
            if (element.Name == "Drawing")
            {
                element = element.Element("Figures");
            }

            var figures = ReadFigures(element, drawing);

            figureList.AddRange(figures);
        }

        protected virtual IEnumerable<IFigure> ReadFigures(XElement figuresNode)
        {
            return ReadFigures(figuresNode, null);
        }

        public virtual IEnumerable<IFigure> ReadFigures(XElement figuresNode, Drawing drawing)
        {
            var figures = new Dictionary<string, IFigure>();
            return ReadFigures(figuresNode, drawing, figures);
        }

        /// <summary>
        /// Works in two passes. The first indexes child elements by ScriptID text, keeping the
        /// first element per id and ignoring elements without one. The second reads each id through
        /// ReadFigure. Names already in the figures dictionary are skipped, which lets a caller
        /// pre-seed figures that dependencies can refer to; pre-seeded figures are not returned.
        /// </summary>
        public virtual IEnumerable<IFigure> ReadFigures(XElement figuresNode, Drawing drawing, Dictionary<string, IFigure> figures)
        {
            var deserialized = new List<IFigure>();
            var nameBlacklist = new List<string>();


            var nodeMap = new Dictionary<string, XElement>();

            foreach (XElement node in figuresNode.Elements())
            {
                XElement id = node.Element("ScriptID");
                if (id != null)
                {

                    string key = id.Value;

                    string scriptId = id.Value;

                    if (!nodeMap.ContainsKey(key))
                    {
                        nodeMap.Add(scriptId, node);
                    }
                }
            }
            //Actual loading
            foreach (var figureName in nodeMap.Keys)
            {
                // Using deserialized.Add as the callback puts every figure after its dependencies.
                // If A depends on B, the list holds B and then A, whatever the XML order.
                ReadFigure(figureName, figures, nameBlacklist, nodeMap, drawing, deserialized.Add);
            }


            return deserialized;
        }



        /// <summary>
        /// Each element with a ScriptID and both y and z children becomes a locked FreePoint at
        /// (y/1000, z/1000). Elements missing either coordinate are skipped. The points are
        /// returned but not added to the drawing. Parsing uses the invariant culture and throws on
        /// text that is not numeric.
        /// </summary>
        public virtual IEnumerable<IFigure> Read_MNodes(XElement NodesNode, Drawing drawing)
        {
            var deserialized = new List<IFigure>();
            var nodeMap = new Dictionary<string, XElement>();

            foreach (var node in NodesNode.Elements())
            {
                var id = node.Element("ScriptID");
                if (id != null)
                {
                    var key = id.Value;
                    var scriptId = id.Value;

                    if (!nodeMap.ContainsKey(key))
                    {
                        var fp = new FreePoint();

                        var yNode = node.Element("y");
                        var zNode = node.Element("z");
                        if (yNode != null && zNode != null)
                        {
                            var y = double.Parse(yNode.Value, CultureInfo.InvariantCulture);
                            var z = double.Parse(zNode.Value, CultureInfo.InvariantCulture);

                            // For example, y "2500" and z "-1200" give the point (2.5, -1.2).
                            y = y / 1000.0;
                            z = z / 1000.0;

                            fp.ScriptId = scriptId;
                            fp.Locked = true;
                            fp.Coordinates = new Point(y, z);
                            deserialized.Add(fp);
                        }

                    }

                }          
                    
            }

            return deserialized;
        }


        /// <summary>
        /// Reads the Segments child of each panel element and returns every resulting segment
        /// figure as one flat list.
        /// </summary>
        public virtual IEnumerable<IFigure> Read_MPanels(XElement PanelsNode, Drawing drawing, Dictionary<string, IFigure> nodeFigures)
        {
            var deserialized = new List<IFigure>();
            foreach (var node in PanelsNode.Elements())
            {
                var SegmentsNode = node.Element("Segments");
                var readSegments = Read_MSegments(SegmentsNode, drawing, nodeFigures);
                deserialized.AddRange(readSegments);
            }
            return deserialized;

        }

        /// <summary>
        /// Builds a Segment for each element with Name, ScriptID, StartNode/ScriptId and
        /// EndNode/ScriptId. It is kept only when both node ids are keys in nodeFigures. Anything
        /// incomplete is skipped without an error.
        /// </summary>
        public virtual IEnumerable<IFigure> Read_MSegments(XElement segmentsNode, Drawing drawing, Dictionary<string, IFigure> nodeFigures)
        {
            var deserialized = new List<IFigure>();
            var nodeMap = new Dictionary<string, XElement>();
            
            

            foreach (var node in segmentsNode.Elements())
            {

                var nameNode = node.Element("Name");
                var id = node.Element("ScriptID");

                if (nameNode != null && id != null)
                {
                    var name = nameNode.Value;
                    var scriptId = id.Value;

                    if (!nodeMap.ContainsKey(name))
                    {

                        var startNodeNode = node.Element("StartNode");
                        var endNodeNode = node.Element("EndNode");
                        if (startNodeNode != null && endNodeNode != null)
                        {
                            var xStartNodeNode = startNodeNode.Element("ScriptId");
                            if (xStartNodeNode != null)
                            {
                                var startNodeScriptId = xStartNodeNode.Value;
                                var xendNodeNode = endNodeNode.Element("ScriptId");
                                if (xendNodeNode != null)
                                {
                                    var endNodeScriptId = xendNodeNode.Value;

                                    // The segment is built before the node lookup and discarded if
                                    // either endpoint is missing.
                                    var swa = new Segment { ScriptId = scriptId, Locked = false };

                                    if (nodeFigures.ContainsKey(startNodeScriptId) && nodeFigures.ContainsKey(endNodeScriptId))
                                    {
                                        swa.Dependencies.Add(nodeFigures[startNodeScriptId]);
                                        swa.Dependencies.Add(nodeFigures[endNodeScriptId]);
                                        deserialized.Add(swa);
                                    }

                                }

                            }

                        }


                    }
                }
            }
            return deserialized;
        }



        /// <summary>
        /// Figure types from all loaded assemblies
        /// </summary>
        public static Dictionary<string, Type> FigureTypes
        {
            // Built lazily on first access by scanning every MEF-hosted assembly for types
            // assignable to IFigure, keyed by simple type name. Two such types with the same Name
            // would make Add throw.
            get
            {
                if (mFigureTypes == null)
                {
                    mFigureTypes = new Dictionary<string, Type>();

                    foreach (Assembly asm in MEFHost.Instance.Assemblies)
                    {
                        foreach (var type in asm.GetTypes().Where(t => typeof(IFigure).IsAssignableFrom(t)))
                        {
                            mFigureTypes.Add(type.Name, type);
                        }
                    }
                }
                return mFigureTypes;
            }
        }
        /// <summary>
        /// Cache behind FigureTypes. It stays null until first use.
        /// </summary>
        private static Dictionary<string, Type> mFigureTypes;


        /// <summary>
        /// Maps an XML element name to a figure type. Unknown names other than MNode give null,
        /// which ReadFigure reports as an error.
        /// </summary>
        private static Type FindType(string typeName)
        {
            if (FigureTypes.ContainsKey(typeName))
            {
                return FigureTypes[typeName];
            }
            if (typeName == "MNode")
            {
                // MNode elements have no registered type of their own and are read as
                // DynamicGeometry.FreePoint.
                return Type.GetType("DynamicGeometry.FreePoint");
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// When true, figures keep the ScriptId their type assigns instead of the XML name. They
        /// may still be renamed on a clash.
        /// </summary>
        public bool GenerateNewNames { get; set; }

        /// <summary>
        /// Reads one figure depth-first. Its Dependency elements are read first, recursively, so
        /// dependencies always exist before the figure is made. A dependency whose name is not in
        /// the map makes the indexer throw. One whose type is unknown is reported and skipped,
        /// after which the lookup below throws with its name.
        /// </summary>
        public virtual void ReadFigure(string figureName, Dictionary<string, IFigure> alreadyDeserializedFigures,
            List<string> nameBlacklist, Dictionary<string, XElement> nodeMap, Drawing drawing, Action<IFigure> callbackWhenCreated)
        {
            if (alreadyDeserializedFigures.ContainsKey(figureName))
            {
                return;
            }
            // Dependency names found only in the XML, and not pre-seeded, must be in nodeMap, or
            // this lookup throws KeyNotFoundException.
            var node = nodeMap[figureName];
            var type = FindType(node.Name.LocalName);
            if (type == null)
            {
                ReportError(string.Format("Type {0} not found.", node.Name.LocalName));
                return;
            }

            string[] dependencyFigureNames = (from e in node.Elements("Dependency") select e.ReadString("ScriptId")).ToArray();

            foreach (string dependencyFigureName in dependencyFigureNames)
            {
                this.ReadFigure(dependencyFigureName, alreadyDeserializedFigures, nameBlacklist, nodeMap, drawing, callbackWhenCreated);
            }

            List<IFigure> dependencies = new List<IFigure>();
            foreach (string dependencyFigureName in dependencyFigureNames)
            {
                IFigure dependentFigure;
                if (!alreadyDeserializedFigures.TryGetValue(dependencyFigureName, out dependentFigure))
                {
                    throw new Exception(dependencyFigureName);
                }
                dependencies.Add(dependentFigure);
            }
            IFigure newFigure = this.InstantiateFigure(type, drawing, dependencies);

            if (!GenerateNewNames)
            {
                newFigure.ScriptId = figureName;
            }

            // A figure with this name already in the drawing triggers renaming. The blacklist
            // holds names handed out in this read, so renamed figures do not collide with one
            // another either.
            if (drawing.Figures[newFigure.ScriptId] != null)
            {
                newFigure.GenerateNewNameIfNecessary(drawing, nameBlacklist);
            }

            nameBlacklist.Add(newFigure.ScriptId);
            // Registered under the XML name rather than a possibly new ScriptId, so later
            // Dependency references in the same file still resolve.
            alreadyDeserializedFigures.Add(figureName, newFigure);

            // A ReadXml failure is reported, but the figure is still passed to the callback,
            // keeping whatever state was read before the failure.
            try
            {
                newFigure.ReadXml(node);
            }
            catch (Exception ex)
            {
                this.ReportError(ex.ToString());
                callbackWhenCreated(newFigure);
                return;
            }
            callbackWhenCreated(newFigure);
        }

        /// <summary>
        /// Prefers a parameterless constructor and then sets Drawing and Dependencies. Otherwise it
        /// uses a (Drawing, IList&lt;IFigure&gt;) constructor. If the type has neither, or does not
        /// implement IFigure, the result is null.
        /// </summary>
        private IFigure InstantiateFigure(Type type, Drawing drawing, IList<IFigure> dependencies)
        {
            IFigure figure = null;
            if (type.GetConstructor(Type.EmptyTypes) != null)
            {
                figure = Activator.CreateInstance(type) as IFigure;
                if (figure == null)
                {
                    return null;
                }
                figure.Drawing = drawing;
                figure.Dependencies = dependencies;
            }
            else if (type.GetConstructor(new Type[] { typeof(Drawing), typeof(IList<IFigure>) }) != null)
            {
                figure = Activator.CreateInstance(type, drawing, dependencies) as IFigure;
            }
            return figure;
        }
    }
}
