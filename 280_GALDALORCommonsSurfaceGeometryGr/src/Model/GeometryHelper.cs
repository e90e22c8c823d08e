/*
 * Builds and keeps up the 3D display models for surface geometry: points, curves, surfaces,
 * compartments, error curves and face meshes. Each builder wraps every domain object in its own
 * graphics primitive, adds it to a composite and generates it for the supplied view cases. The
 * Update* methods reconcile an existing composite against the current domain lists, adding
 * wrappers for objects that have none and unregistering and removing wrappers whose objects have
 * left the model. The face-mesh helpers turn a face's mesh into triangle geometry, give it a
 * view-case material, and draw contour lines into the parent primitive. Static display switches
 * held here shape this output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;
using Color = OBBEBEX.One.Graphics.Color;
using Geometry = OBBEBEX.One.Graphics.Geometry;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Model
{
    using Model = OBBEBEX.One.Graphics.Model;

    /// <summary>
    /// Stateless apart from its static display settings, which apply to every caller in the process
    /// at once.
    /// </summary>
    public class GeometryHelper
    {
        /// <summary>
        /// Backing store for DefaultColor and the starting value of GetDefaultColor; because it is
        /// a public field, writing it directly and writing DefaultColor have the same effect.
        /// </summary>
        public static Color _defaultColor = Colors.SteelBlue;

        public static bool DoPlotTransparent { get; set; } = false;

        /// <summary>
        /// Reads and writes the shared _defaultColor, so a change shows up in every later
        /// GetDefaultColor call that keeps the default.
        /// </summary>
        public static Color DefaultColor
        {
            get => _defaultColor;
            set => _defaultColor = value;
        }

        /// <summary>
        /// Read by the RefFace overload of CreateFaceMesh, where it selects both whether mesh
        /// vertices are pulled toward the bounding-box centre and how far the boundary edge lines
        /// are offset.
        /// </summary>
        public static bool DoShrinkFaces { get; set; }

         
        /// <summary>
        /// Picks a display colour in two passes: the level-2 type sets a first colour, then the
        /// function type overwrites it for every function type listed in the second switch. For
        /// example, Girder with TypeIII first gets (130, 200, 255) and then (180, 230, 255), which
        /// is returned. A function type that is not listed keeps the level-2 result, and TypeI with
        /// such a function type keeps _defaultColor.
        /// </summary>
        public static Color GetDefaultColor(EnumSurfaceFunctionType functionType, EnumSurfaceFunctionTypeLevel2 functionTypeLvl2)
        {
            var color = _defaultColor;
            // Runs before the function type is looked at, so an unrecognised level-2 value throws
            // even when the function type would have replaced the colour.
            switch (functionTypeLvl2)
            {
                case EnumSurfaceFunctionTypeLevel2.TypeIII:
                    color = Color.FromRgb(130, 200, 255);
                    break;
                case EnumSurfaceFunctionTypeLevel2.TypeII:
                case EnumSurfaceFunctionTypeLevel2.TypeIV:
                case EnumSurfaceFunctionTypeLevel2.TypeV:
                case EnumSurfaceFunctionTypeLevel2.TypeVI:
                case EnumSurfaceFunctionTypeLevel2.TypeVII:
                case EnumSurfaceFunctionTypeLevel2.TypeVIII:
                case EnumSurfaceFunctionTypeLevel2.TypeIX:
                case EnumSurfaceFunctionTypeLevel2.TypeX:
                case EnumSurfaceFunctionTypeLevel2.TypeXI:
                case EnumSurfaceFunctionTypeLevel2.TypeXII:
                    color = DisplayOptions.SurfaceColor;
                    break;
                case EnumSurfaceFunctionTypeLevel2.UNDEFINED:
                    color = DisplayOptions.SurfaceColor;
                    break;
                // TypeI leaves the colour at _defaultColor, unless a listed function type
                // overwrites it below.
                case EnumSurfaceFunctionTypeLevel2.TypeI:
                    break;
                // Any level-2 value outside the listed cases is rejected here with
                // ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException(nameof(functionTypeLvl2), functionTypeLvl2, null);
            }
            // This switch has no default branch, so function types that are not listed here fall
            // through and keep the colour chosen from the level-2 type.
            switch (functionType)
            {
                case EnumSurfaceFunctionType.StringCourse:
                case EnumSurfaceFunctionType.Stringer:
                    color = DisplayOptions.SurfaceColor;
                    break;
                case EnumSurfaceFunctionType.Girder:
                case EnumSurfaceFunctionType.Pillar:
                case EnumSurfaceFunctionType.Bulkhead:
                    color = Color.FromRgb(180, 230, 255);
                    break;
                case EnumSurfaceFunctionType.Bulwark:
                case EnumSurfaceFunctionType.Ramp:
                    color = Color.FromRgb(130, 200, 255);
                    break;
                case EnumSurfaceFunctionType.Expansion:
                case EnumSurfaceFunctionType.DeckGeneral:
                case EnumSurfaceFunctionType.Tank:
                case EnumSurfaceFunctionType.LoadingPlatformContainer:
                case EnumSurfaceFunctionType.FrameNesting:
                case EnumSurfaceFunctionType.LongitudinalNesting:
                case EnumSurfaceFunctionType.TransomFrame:
                case EnumSurfaceFunctionType.StiffenedPanel:
                case EnumSurfaceFunctionType.MovableBallastTank:
                    color = Color.FromRgb(200, 230, 240);
                    break;
                case EnumSurfaceFunctionType.UNDEFINED:
                case EnumSurfaceFunctionType.WebFrame:
                case EnumSurfaceFunctionType.Frame:
                case EnumSurfaceFunctionType.HalfFrame:
                case EnumSurfaceFunctionType.CentreGirder:
                case EnumSurfaceFunctionType.SternFrame:
                case EnumSurfaceFunctionType.Floor:
                case EnumSurfaceFunctionType.Bracket:
                    color = DisplayOptions.SurfaceColor;
                    break;
            }
            return color;
        }

          
        /// <summary>
        /// Convenience overload that passes Colors.Undefined, leaving the colour choice to GCurve;
        /// unlike the error and boundary builders below, no fallback colour is put in.
        /// </summary>
        public static Model CreateCurveGraphics(IDataFlowTarget target, IGraphicsFactory factory, GeometryPart part, ICollection<IViewCase> viewCases)
        {
            return CreateCurveGraphics(target, factory, part, viewCases, Colors.Undefined);
        }

        /// <summary>
        /// Wraps the drawable curves of a GeometryPart in GCurve primitives under a fresh
        /// composite. If any curve throws, the message goes to the console only and the composite
        /// is returned with the curves built before the failure.
        /// </summary>
        public static Model CreateCurveGraphics(IDataFlowTarget target, IGraphicsFactory factory, GeometryPart part, ICollection<IViewCase> viewCases, Color color)
        {
            var gRep = new CompositeModel(factory);

            try
            {
                // Indexes into part.Curves and checks each entry, so null slots are allowed and
                // simply skipped.
                for (int i = 0; i < part.Curves.Count; i++)
                {
                    var curve = part.Curves[i];

                    // Curves with IncludeInGraphics false get no wrapper at all, so later lookups
                    // by wrapper will not find them.
                    if (curve != null && curve.IncludeInGraphics)
                    {
                        // Keeps the target, so this primitive is tied to the data-flow target,
                        // unlike the error and boundary curves below, which are built with a null
                        // target.
                        var gc = new GCurve(target, factory, curve)
                        {
                            Color = color
                        };
                        gRep.Add(gc);
                        gc.Generate(viewCases);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is written out; the stack trace is dropped and nothing reaches
                // LogService, so failures here leave no trace in the log.
                Console.WriteLine(e.Message + " createcurvegraphics error");
            }
            return gRep;
        }

         
        /// <summary>
        /// Draws both the part's own surfaces and every surface bounding one of its rooms. A
        /// surface found in part.Surfaces and in a room limit, or in two rooms, gets a separate
        /// wrapper each time, because no de-duplication is done.
        /// </summary>
        [Obsolete]
        public static Model CreateSurfaceGraphics(IDataFlowTarget target, IGraphicsFactory factory, GeometryPart part, ICollection<IViewCase> viewCases)
        {
            var gRep = new CompositeModel(factory);
            try
            {
                foreach (var surface in part.Surfaces)
                {
                    if (surface.IncludeInGraphics)
                    {
                        // The cast to ISurfaceConcept picks the GSurface constructor that takes a
                        // concept, and passes none.
                        var gs = new GSurface(target, factory, surface, (ISurfaceConcept)null);
                        gRep.Add(gs);
                        gs.Generate(viewCases);
                    }
                }
                foreach (var room in part.Rooms)
                {
                    // Each element of room.Limits is cast to SurfaceLimit by the foreach, so an
                    // element of another type makes the cast fail and stops the loop.
                    foreach (SurfaceLimit limit in room.Limits)
                    {
                        var surface = limit.Surface;
                        if (surface.IncludeInGraphics)
                        {
                            var gs = new GSurface(target, factory, surface, (ISurfaceConcept)null);
                            gRep.Add(gs);
                            gs.Generate(viewCases);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Unlike the curve builders, failures are also sent to LogService along with the
                // console.
                Console.WriteLine(e.Message + " createsurfacegraphics error");
                LogService.Error(e);
            }
            return gRep;
        }
        /// <summary>
        /// Create graphics for a list of points.
        /// </summary>
        /// <param name="points">List of <see cref="IPointConcept"/> to create the graphics for.</param>
        /// <param name="target">Dataflow Target.</param>
        /// <param name="factory">Graphics factory.</param>
        /// <param name="part">Geometry part geometry for part.</param>
        /// <param name="viewCases">Viewcases.</param>
        /// <returns>Composite model containing the graphics</returns>
        public static CompositeModel CreatePointGraphics(List<IPointConcept> points,
            IDataFlowTarget target,
            IGraphicsFactory factory,
            IGeometryPartConcept part,
            ICollection<IViewCase> viewCases)
        {
            // Passes Colors.Undefined as the colour, so the wrappers get no highlight colour of
            // their own.
            return CreatePointGraphics(points,target,factory,part,viewCases,Colors.Undefined);
        }

        /// <summary>
        /// Create graphics for a list of <see cref="IPointConcept"/>.
        /// </summary>
        /// <param name="points">List of <see cref="IPointConcept"/> to create the graphics for.</param>
        /// <param name="target">Dataflow Target.</param>
        /// <param name="factory">Graphics factory.</param>
        /// <param name="part">Geometry part geometry for part.</param>
        /// <param name="viewCases">Viewcases.</param>
        /// <param name="color">Select/highlight color of the object to colorize the object.</param>
        /// <returns>Composite graphics model containing all of the graphics.</returns>
        public static CompositeModel CreatePointGraphics(List<IPointConcept> points, 
            IDataFlowTarget target, 
            IGraphicsFactory factory, 
            IGeometryPartConcept part, 
            ICollection<IViewCase> viewCases,
            Color color)
        {
            // Builds every point in the list with no IncludeInGraphics filter. A failure part-way
            // is reported to the console and the wrappers built so far are still returned.
            var gRep = new CompositeModel(factory);
            try
            {
                foreach (var point in points)
                {
                    // The colour is set before Generate, so the primitive is built with the
                    // requested colour.
                    var gp = new GPoint(target, factory, point) { Color = color };
                    gRep.Add(gp);
                    gp.Generate(viewCases);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createpointgraphics error");
            }
            return gRep;
        }

        /// <summary>
        /// Reconciles an existing point composite with the domain list in two passes: points whose
        /// TagForGraphicsModel is null get a new GPoint, which goes into both model and newModels,
        /// and GPoint children whose concept has no parent are unregistered and removed. Returns
        /// true when either pass changed the model, so the result means changed, not only added.
        /// </summary>
        public static bool UpdatePointGraphics(CompositeModel model,
            List<IPointConcept> points,
            IDataFlowTarget target,
            IGraphicsFactory factory,
            IGeometryPartConcept part,
            ICollection<IViewCase> viewCases,
            List<Model> newModels)
        {
            var hasAddedPoints = false;
            try
            {
                // A null TagForGraphicsModel is how a point without graphics is recognised; that
                // tag is not set here, so it must be filled by the new GPoint or elsewhere, or the
                // point is wrapped again on every call.
                foreach (var point in points.Where(c => c.TagForGraphicsModel == null))
                {
                    var graphics = new GPoint(target, factory, point) { Color = Colors.Undefined };
                    model.Add(graphics);
                    graphics.Generate(viewCases);
                    hasAddedPoints = true;
                    // newModels lets the caller act only on the primitives created in this call;
                    // removed primitives are not reported through it.
                    newModels.Add(graphics);
                }

                // The orphaned wrappers are collected into their own list first, so that
                // model.Remove does not change Children while it is still being enumerated.
                var pointsToRemove = new List<GPoint>();
                // A GPoint with a null PointConcept is kept; only wrappers whose concept is
                // present but detached from its parent are removed.
                pointsToRemove.AddRange(model.Children.OfType<GPoint>().Where(gp =>
                    gp.PointConcept != null && gp.PointConcept.GetParent() == null));
                foreach (var gp in pointsToRemove)
                {
                    // Unregisters from data flow before removal, so no data-flow updates still
                    // reach a primitive that is no longer displayed.
                    UnRegisterPrimitivesFromDataFlow(gp);
                    model.Remove(gp);
                    hasAddedPoints = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createpointgraphics error");
            }
            // When an exception stops the loop, the flag still reports any changes made before it.
            return hasAddedPoints;
        }

        /// <summary>
        /// Create the graphics for a list of <see cref="ICurveConcept"/>.
        /// </summary>
        /// <param name="curves">List of <see cref="ICurveConcept"/> to create the graphics for.</param>
        /// <param name="target">Dataflow Target.</param>
        /// <param name="factory">Graphics factory.</param>
        /// <param name="part">Geometry part geometry for part.</param>
        /// <param name="viewCases">Viewcases.</param>
        /// <returns>Composite graphics model containing all of the graphics.</returns>
        public static CompositeModel CreateCurveGraphics(List<ICurveConcept> curves, IDataFlowTarget target, IGraphicsFactory factory, IGeometryPartConcept part, ICollection<IViewCase> viewCases)
        {
            // Defaults the colour to Colors.Undefined; the colour handling itself is in the
            // six-argument overload.
            return CreateCurveGraphics(curves, target, factory, part, viewCases, Colors.Undefined);
        }

        /// <summary>
        /// Create the graphics for a list of <see cref="ICurveConcept"/>.
        /// </summary>
        /// <param name="curves">List of <see cref="ICurveConcept"/> to create the graphics for.</param>
        /// <param name="target">Dataflow Target.</param>
        /// <param name="factory">Graphics factory.</param>
        /// <param name="part">Geometry part geometry for part.</param>
        /// <param name="viewCases">Viewcases.</param>
        /// <param name="color">Select/highlight color of the object to colorize the model.</param>
        /// <returns>Composite graphics model containing all of the graphics.</returns>
        public static CompositeModel CreateCurveGraphics(List<ICurveConcept> curves,
                                                         IDataFlowTarget target,
                                                         IGraphicsFactory factory,
                                                         IGeometryPartConcept part,
                                                         ICollection<IViewCase> viewCases,
                                                         Color color)
        {
            // Every curve in the list is wrapped: there is no null check and no IncludeInGraphics
            // filter, unlike the GeometryPart overload above.
            var gRep = new CompositeModel(factory);
            try
            {
                foreach (var curve in curves)
                {
                    var gc = new GCurve(target, factory, curve) { Color = color };
                    gRep.Add(gc);
                    gc.Generate(viewCases);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createcurvegraphics error");
            }
            return gRep;
        }
        /// <summary>
        /// Draws the curves of a surface error as highlighted, non-selectable GCurves tied to the
        /// surface, each with an orange marker at every intersection reference. Everything is added
        /// to the given gRep, and any failure stops the remaining curves and goes only to the
        /// console.
        /// </summary>
        public static void CreateSurfaceErrorCurvesGraphics(CompositeModel gRep, ErrorInfo errorInfo, List<ICurve> curves, IGraphicsFactory factory, ICollection<IViewCase> viewCases, Color color,  ISurfaceConcept surface)
        {
            try
            {
                foreach (var curveBase in curves)
                {
                    // Only entries whose runtime type is Curve are drawn; any other ICurve in the
                    // list is skipped without notice.
                    var curve = curveBase as Curve;
                    if (curve != null)
                    {
                        // Built with a null data-flow target, so the error curve is not connected
                        // to data-flow updates. An undefined colour becomes the boundary-curve
                        // colour from DisplayOptions.
                        var gc = new GCurve(null, factory, curve, surface)
                        {
                            Color = color == Colors.Undefined ? DisplayOptions.BoundaryCurveLineColor : color,
                            LineThickness = DisplayOptions.BoundaryCurveLineThickness,
                            RegenOnViewcaseChanged = true,
                            IsErrorResult = true
                        };
                        // Made visible for now, so the error shows even where normal visibility
                        // rules would hide it.
                        gc.SetTemporaryVisible(true);
                        gRep.Add(gc);
                        gc.Generate(viewCases);
                        // Turned non-selectable only after Generate, so the setting applies to the
                        // graphics Generate produced.
                        gc.SetSelectability(false);
                        // Each element of IntersectionReferences is cast to CurvePoint by the
                        // foreach, so an element of another type makes the cast fail.
                        foreach (CurvePoint p in curve.IntersectionReferences)
                        {
                            // Markers are children of the curve wrapper, not of gRep, so they go
                            // with the curve when it is removed or unregistered.
                            var gp = new GPointErrorInfo(gc, factory, errorInfo, p.Point3D, Colors.Orange, 6);
                            gp.Generate(viewCases);
                            gp.SetSelectability(false);
                            gc.Add(gp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createcurvegraphics error");
            }
        }

        /// <summary>
        /// Like CreateSurfaceErrorCurvesGraphics, but the curve is tied to an id rather than a
        /// surface. When the error info names a graphic parent the error-aware generation path is
        /// used, and the curve stays selectable so the user can pick it.
        /// </summary>
        public static void CreateErrorCurvesGraphics(CompositeModel gRep, ErrorInfo errorInfo, List<ICurve> curves, IGraphicsFactory factory, ICollection<IViewCase> viewCases, Color color, Guid id)
        {
            try
            {
                foreach (var curveBase in curves)
                {
                    var curve = curveBase as Curve;
                    if (curve != null)
                    {
                        // The Guid id is passed to the GCurve in place of a surface concept.
                        var gc = new GCurve(null, factory, curve, id)
                        {
                            Color = color == Colors.Undefined ? DisplayOptions.BoundaryCurveLineColor : color,
                            LineThickness = DisplayOptions.BoundaryCurveLineThickness,
                            RegenOnViewcaseChanged = true,
                            IsErrorResult = true
                        };
                        gc.SetTemporaryVisible(true);
                        gRep.Add(gc);
                        // When GraphicParent is set, GenerateWithErrorInfo is used in place of
                        // plain Generate, so errorInfo takes part in building the curve.
                        if (errorInfo.GraphicParent != null)
                        {
                            gc.GenerateWithErrorInfo(viewCases, errorInfo);
                        }
                        else
                        {
                            gc.Generate(viewCases);
                        }
                        // Unlike the surface variant, the curve stays selectable while its
                        // intersection markers do not.
                        gc.SetSelectability(true);
                        foreach (CurvePoint p in curve.IntersectionReferences)
                        {
                            var gp = new GPointErrorInfo(gc, factory, errorInfo, p.Point3D, Colors.Orange, 6);
                            gp.Generate(viewCases);
                            gp.SetSelectability(false);
                            gc.Add(gp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createcurvegraphics error");
            }
        }

        /// <summary>
        /// Draws the NURBS boundary curves of every listed surface into one composite. The try
        /// wraps the whole loop, so a failure on one surface skips all surfaces after it, while
        /// curves already added stay.
        /// </summary>
        public static void CreateNurbsSurfaceCurveGraphics(CompositeModel curvesGraphicsModel, List<ISurfaceConcept> nurbsSurfaces, IGraphicsFactory factory, ICollection<IViewCase> viewCases)
        {
            try
            {
                // Each surface is passed on with Colors.Undefined, which is set on the curves as
                // it is, without the boundary-colour fallback.
                foreach (var surface in nurbsSurfaces)
                {
                    CreateNurbsCurvesGraphics(curvesGraphicsModel, factory, viewCases, Colors.Undefined, surface);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createnurbscurvegraphics error");
            }
        }

        /// <summary>
        /// Adds one GCurve per NURBS boundary curve of the surface, tied to the surface concept but
        /// not to a data-flow target. It has no try of its own, so exceptions reach the public
        /// caller's handler.
        /// </summary>
        private static void CreateNurbsCurvesGraphics(CompositeModel gRep, IGraphicsFactory factory, ICollection<IViewCase> viewCases, Color color, ISurfaceConcept surface)
        {
            // Only curveRef.Curve is drawn.
            foreach (var curveRef in surface.Surface.GetNurbsBoundaryCurves())
            {
                var gc = new GCurve(null, factory, curveRef.Curve, surface)
                {
                    Color = color
                };
                gRep.Add(gc);
                gc.Generate(viewCases);
            }
        }

        /// <summary>
        /// Incremental form of CreateNurbsSurfaceCurveGraphics: it only draws surfaces whose
        /// GraphicModel is null and never removes curves, so cleaning up stale curves is up to the
        /// caller.
        /// </summary>
        public static void UpdateNurbsSurfaceCurveGraphics(CompositeModel curvesGraphicsModel, List<ISurfaceConcept> nurbsSurfaces, IGraphicsFactory factory, ICollection<IViewCase> viewCases)
        {
            try
            {
                // GraphicModel is not set here, so a surface still lacking one is drawn again on
                // each call unless another step assigns it.
                foreach (var surface in nurbsSurfaces.Where(s => s.GraphicModel == null))
                {
                    CreateNurbsCurvesGraphics(curvesGraphicsModel, factory, viewCases, Colors.Undefined, surface);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createnurbscurvegraphics error");
            }
        }

        /// <summary>
        /// Draws a surface's boundary as non-selectable curves and edges, in the boundary colour
        /// unless a colour is given. With no try here, a failing GetBoundary or Generate reaches
        /// the caller and leaves gRep holding whatever was added before it.
        /// </summary>
        public static void CreateSurfaceBoundaryCurvesGraphics(CompositeModel gRep, IGraphicsFactory factory, ICollection<IViewCase> viewCases, Color color, ISurfaceConcept surface, bool isScantlingsBoundary = false)
        { 
            // GetBoundary returns two separate lists: whole boundary curves, drawn with GCurve,
            // and edges, drawn with GEdge. Both are drawn, curves first.
            surface.Surface.GetBoundary(out List<Curve> curves, out List<Edge> edges);
            foreach (var curve in curves)
            {
                var gc = new GCurve(null, factory, curve, surface)
                {
                    Color = color == Colors.Undefined ? DisplayOptions.BoundaryCurveLineColor : color,
                    LineThickness = DisplayOptions.BoundaryCurveLineThickness,
                    IsScantlingsCurve = isScantlingsBoundary
                };
                // Here selectability is set before the primitive is added and generated, the
                // reverse of the error builders.
                gc.SetSelectability(false);
                gRep.Add(gc);
                gc.Generate(viewCases);
            }
            // Edges get the same colour fallback, thickness and scantlings flag as curves, so both
            // parts of one boundary look the same.
            foreach (var edge in edges)
            {
                var ge = new GEdge(edge, factory)
                {
                    Color = color == Colors.Undefined ? DisplayOptions.BoundaryCurveLineColor : color,
                    LineThickness = DisplayOptions.BoundaryCurveLineThickness,
                    IsScantlingsEdge = isScantlingsBoundary
                };
                ge.SetSelectability(false);
                gRep.Add(ge);
                ge.Generate(viewCases);
            }
        }

        /// <summary>
        /// Update the graphics for a list of <see cref="ICurveConcept"/>.
        /// </summary>
        /// <param name="model">Composite graphics model to update.</param>
        /// <param name="curves">List of <see cref="ICurveConcept"/> to create the graphics for.</param> 
        /// <param name="target">Dataflow Target.</param>
        /// <param name="factory">Graphics factory.</param>
        /// <param name="part">Geometry part geometry for part.</param>
        /// <param name="viewCases">Viewcases.</param>
        /// <returns>True if updating the model has been made graphical changes.</returns>
        public static bool UpdateCurveGraphics(CompositeModel model,
                                               List<ICurveConcept> curves,
                                               IDataFlowTarget target,
                                               IGraphicsFactory factory,
                                               IGeometryPartConcept part, 
                                               ICollection<IViewCase> viewCases, List<Model> newModels)
        {
            // With a null model the method returns false right away and newModels is left
            // untouched.
            if (model == null)
            {
                return false;
            }
            var hasAddedCurves = false;
            try
            {
                // Adds a wrapper for each curve whose TagForGraphicsModel is null and reports it
                // through newModels, so the caller can act only on the new primitives.
                foreach (var curve in curves.Where(c => c.TagForGraphicsModel == null))
                {
                    var gc = new GCurve(target, factory, curve) { Color = Colors.Undefined };
                    model.Add(gc);
                    gc.Generate(viewCases);
                    hasAddedCurves = true;
                    newModels.Add(gc);
                }

                // check if any curve is no more included in the model
                var curvesToRemove = new List<GCurve>();
                // Since && binds tighter than ||, a wrapper is removed when its curve concept is
                // present but has no parent, or when its surface concept is present but has no
                // parent. For example, a boundary curve with a null CurveConcept but an orphaned
                // SurfaceConcept is removed; one with both concepts null is kept.
                curvesToRemove.AddRange(model.Children.OfType<GCurve>().Where(
                    gs => gs.CurveConcept != null && gs.CurveConcept.GetParent() == null || gs.SurfaceConcept != null && gs.SurfaceConcept.GetParent() == null));
                foreach (var gs in curvesToRemove)
                {
                    UnRegisterPrimitivesFromDataFlow(gs);
                    model.Remove(gs);
                    // Removals set the same flag as additions, so the return value means the model
                    // changed in either direction.
                    hasAddedCurves = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createcurvegraphics error");
            }
            return hasAddedCurves;
        }

        /// <summary>
        /// Creates the graphics for a list of <see cref="SurfaceConcept"/>.
        /// </summary>
        /// <param name="surfaces">List of <see cref="SurfaceConcept"/> to generate graphics for.</param>
        /// <param name="target">Dataflow Target.</param>
        /// <param name="factory">Graphics factory.</param>
        /// <param name="part">Geometry part geometry for part.</param>
        /// <param name="viewCases">Viewcases.</param>
        /// <returns>Composite graphics model containing all of the graphics.</returns>
        public static CompositeModel CreateSurfaceGraphics(List<ISurfaceConcept> surfaces, IDataFlowTarget target, IGraphicsFactory factory, IGeometryPartConcept part, ICollection<IViewCase> viewCases)
        {
            // Uses GSuperSurface for each surface, unlike the obsolete overload, and applies no
            // IncludeInGraphics filter. Failures are sent to both the console and LogService, and
            // the wrappers built so far are returned.
            var gRep = new CompositeModel(factory);
            try
            {
                foreach (var surface in surfaces)
                {
                    var gs = new GSuperSurface(target, factory, surface);
                    gRep.Add(gs);
                    gs.Generate(viewCases);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createsurfacegraphics error");
                LogService.Error(e);
            }
            return gRep;
        }

        /// <summary>
        /// Creates the graphics for a list of <see cref="SurfaceConcept"/>.
        /// </summary>
        /// <param name="surfaces">List of <see cref="SurfaceConcept"/> to generate graphics for.</param>
        /// <param name="surfaceLimits">List of <see cref="SurfaceLimit"/> to generate graphics for.</param>
        /// <param name="target">Dataflow Target.</param>
        /// <param name="factory">Graphics factory.</param>
        /// <param name="part">Geometry part geometry for part.</param>
        /// <param name="viewCases">Viewcases.</param>
        /// <returns>Composite graphics model containing all of the graphics.</returns>
        public static CompositeModel CreateGraphicsFromLimitSurfaces(List<ISurfaceConcept> surfaces, List<ISurfaceLimitConcept> surfaceLimits, IDataFlowTarget target, IGraphicsFactory factory, IGeometryPartConcept part, ICollection<IViewCase> viewCases)
        {
            // Draws the given surfaces first, then adds a plain GSurface for each limit whose
            // error limit carries its own surface. Limits without one are skipped.
            var gRep = new CompositeModel(factory);
            try
            {
                foreach (var surface in surfaces)
                {
                    var gs = new GSuperSurface(target, factory, surface);
                    gRep.Add(gs);
                    gs.Generate(viewCases);
                }
                foreach (var limit in surfaceLimits)
                {
                    Surface limitSurface;
                    // GetErrorLimit is called twice: once to rule out null, then to pull the
                    // surface out through HasSurface. The out variable is used only when
                    // HasSurface returns true.
                    if (limit.GetErrorLimit() != null && limit.GetErrorLimit().HasSurface(out limitSurface))
                    {
                        // The limit concept, not a surface concept, is passed as the owner, so
                        // picking this graphic leads back to the limit.
                        var gs = new GSurface(target, factory, limitSurface, limit);
                        gRep.Add(gs);
                        gs.Generate(viewCases);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " creategraphicsfromlimitsurfaces error");
                LogService.Error(e);
            }
            return gRep;
        }

        /// <summary>
        /// Update the graphics for all of the <see cref="ISurfaceConcept"/>.
        /// </summary>
        /// <param name="model">Composite model to update</param>
        /// <param name="surfaces">List of <see cref="ISurfaceConcept"/> to check for graphics update.</param>
        /// <param name="target">Dataflow Target.</param>
        /// <param name="factory">Graphics factory.</param>
        /// <param name="part">Geometry part geometry for part.</param>
        /// <param name="viewCases">Viewcases.</param>
        /// <param name="viewCaseValue">The current viewcase of the model.</param>
        /// <returns>True if updating the model has made graphical changes.</returns>
        public static bool UpdateSurfaceGraphics(CompositeModel model, List<ISurfaceConcept> surfaces, IDataFlowTarget target, IGraphicsFactory factory, IGeometryPartConcept part, ICollection<IViewCase> viewCases, int viewCaseValue, List<Model> newModels)
        {
            // A null model returns false right away and leaves newModels untouched.
            if (model == null)
            {
                return false;
            }
            var hasAddedSurface = false;
            try
            {
                // Surfaces with a null GraphicModel count as not yet drawn and get a new
                // GSuperSurface, which is also reported through newModels.
                foreach (var surface in surfaces.Where(s => s.GraphicModel == null))
                {
                    var gs = new GSuperSurface(target, factory, surface);
                    model.Add(gs);
                    gs.Generate(viewCases);
                    hasAddedSurface = true;
                    newModels.Add(gs);
                }

                // check if any surface is no more included in the model
                foreach (var gs in model.Children.OfType<GSuperSurface>().ToList())
                {
                    // A wrapper is dropped when its surface is hidden or no longer has an
                    // IGeometryPartConcept ancestor. The loop runs over a ToList snapshot, so
                    // removal does not disturb the enumeration, and wrappers created just above
                    // are in the snapshot too.
                    if (!gs.SurfaceConcept.IncludeInGraphics || gs.SurfaceConcept.GetAncestor<IGeometryPartConcept>() == null)
                    {
                        UnRegisterPrimitivesFromDataFlow(gs);
                        model.Remove(gs);
                        // Clearing GraphicModel lets the first loop of a later call create a fresh
                        // wrapper if the surface becomes visible or attached again.
                        gs.SurfaceConcept.GraphicModel = null;
                        hasAddedSurface = true;
                    }
                    else if (!gs.IsInSyncWithModel)
                    {
                        // A wrapper that is still wanted but out of sync is regenerated in place,
                        // then given the current view case's material and labels so it matches the
                        // rest of the scene.
                        gs.Generate(viewCases);
                        gs.AssignViewCaseMaterial(viewCaseValue);
                        gs.UpdateLabels(viewCaseValue);
                        hasAddedSurface = true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createsurfacegraphics error");
                LogService.Error(e);
            }
            return hasAddedSurface;
        }

        /// <summary>
        /// Builds the compartment display for a part: makes sure compartment faces have triangle
        /// meshes, generates the compartments parent, and adds a cell-topology overlay when
        /// ShowTopology is on. Generation failures go to the console and the log, and the parent is
        /// returned in whatever state it reached.
        /// </summary>
        public static CompositeModel CreateCompartmentGraphics(IGraphicsFactory factory, IGeometryPartConcept part, ICollection<IViewCase> viewCases)
        {
            // Works on the part's compartment geometry part rather than the concept itself; the
            // room arrangement and face meshes are read from there.
            var geometryPart = part.GetCompartmentGeometryPart();
            // Runs before the parent is built and generated, so faces that had no triangles get
            // them before their graphics are created. It catches its own errors, so it sits
            // outside the try below.
            EnsureCompartmentFaceMeshes(geometryPart);
            var gRep = new GrCompartmentsParent(factory, geometryPart);
            try
            {
                gRep.Generate(viewCases);
                var topology = geometryPart.GetRoomArrangement() as RefCellTopology;
                // The overlay is only added when the room arrangement is a RefCellTopology; any
                // other arrangement type gives no overlay even when ShowTopology is on.
                if (DisplayOptions.ShowTopology && topology != null)
                {
                    var gt = new GrCellTopology(factory, topology);
                    gRep.Add(gt);
                    gt.Generate(viewCases);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " createsurfacegraphics error");
                LogService.Error(e);
            }
            return gRep;
        }

        /// <summary>
        /// Finds topology faces whose plane or trimmed patch has no usable triangle mesh and asks
        /// the geometry service to mesh all of them in one batched call. It does nothing when the
        /// part, topology or service is missing, and failures are logged without being rethrown.
        /// </summary>
        private static void EnsureCompartmentFaceMeshes(GeometryPart geometryPart)
        {
            try
            {
                // The null-conditional lets a null geometry part reach the early return below
                // instead of throwing.
                var topology = geometryPart?.GetRoomArrangement() as RefCellTopology;
                if (topology == null)
                {
                    return;
                }

                var geometryService = GeometryAsyncService.Service;
                if (geometryService == null)
                {
                    return;
                }

                // Missing meshes are gathered first, so the service gets a single call for all
                // faces rather than one per face.
                var surfacesWithoutMesh = new List<SurfacePatch>();
                foreach (var refFace in topology.Faces)
                {
                    // Only SurfacePlanePatch and SurfaceTrimmedPatch faces take part; any other
                    // face geometry maps to null and is skipped.
                    SurfacePatch surfacePatch = refFace.Geometry switch
                    {
                        SurfacePlanePatch plane => plane,
                        SurfaceTrimmedPatch trimmed => trimmed,
                        _ => null
                    };

                    if (surfacePatch == null)
                    {
                        continue;
                    }

                    // A mesh that is absent, of another mesh type, or has no triangles all count
                    // as missing, so a patch meshed some other way is also sent for triangle
                    // meshing.
                    var meshTriangles = surfacePatch.Mesh as MeshTriangles;
                    if (meshTriangles == null || meshTriangles.Triangles.Count <= 0)
                    {
                        surfacesWithoutMesh.Add(surfacePatch);
                    }
                }

                if (surfacesWithoutMesh.Count == 0)
                {
                    return;
                }

                // The service works on the patches in place; nothing is returned or stored here.
                geometryService.CreateGraphicsMesh(surfacesWithoutMesh);
            }
            catch (Exception e)
            {
                // The message and exception go to LogService only, so the caller goes on building
                // compartments with whatever meshes exist.
                LogService.Error(
                    "Failed to create missing compartment face meshes. " + e.Message,
                    e
                    );
            }
        }

        /// <summary>
        /// Samples the segment into points, stores them as the positions of the given vertex
        /// collection, and returns how many there are. CreateCurveLineGeometries uses that count to
        /// build its line index pairs.
        /// </summary>
        public static int GetPointList3D(CurveSegment segment, OBBEBEX.One.Graphics.VertexCollection vertexCollection)
        {
            var pointList = segment.GetPointList3D(50, false);

            // Positions gets its own List built from the sampled points.
            vertexCollection.Positions = pointList.ToList();
            List<Point3D> list = pointList.ToList();
            var maxx = list.Max(p => p.X);
            return pointList.Count;
        }

        /// <summary>
        /// Walks a model tree depth-first and unregisters every node that is a data-flow object,
        /// the node itself before its children. Nothing happens when no data-flow service exists; a
        /// null model matches neither cast and is ignored.
        /// </summary>
        public static void UnRegisterPrimitivesFromDataFlow(Model model)
        {
            var flowService = DataFlowService.Service;
            if (flowService == null)
            {
                return;
            }
            // One model can be both a data-flow object and a composite; then it is unregistered
            // and its children are still visited.
            var flowObject = model as IDataFlowObject;
            if (flowObject != null)
            {
                flowService.UnRegister(flowObject);
            }
            var compositeModel = model as CompositeModel;
            if (compositeModel != null)
            {
                foreach (var child in compositeModel.Children)
                {
                    UnRegisterPrimitivesFromDataFlow(child);
                }
            }
        }
        
        /// <summary>
        /// Create a <see cref="MeshGeometryModel"/> of a graphical surface.
        /// </summary>
        /// <param name="parent">The graphical primitive.</param>
        /// <param name="face">The <see cref="Face"/> to create model from.</param>
        /// <param name="tag">A <see cref="GraphicTag"/> instance.</param>
        /// <param name="factory">The Graphics Factory.</param>
        /// <returns>A <see cref="MeshGeometryModel"/> instance.</returns>
        public static MeshGeometryModel CreateFaceMesh(Primitive3D parent, Face face, GraphicTag tag, ViewCaseValue[] viewCaseValues, ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            // The normals list is filled by the core overload as part of building the mesh and is
            // not returned to the caller.
            var normals = new List<Vector3D>();
            var surfaceModel = CreateFaceMesh(parent, face, viewCaseValues, viewCases, factory, normals);
            // When the face or its geometry is missing the core call has already returned null,
            // and this check returns null before the mesh or tag is touched.
            if (face?.Geometry == null)
            {
                return null;
            }
            // Contour lines are only drawn for triangle meshes; other mesh types get the surface
            // model with no boundary lines.
            var mesh = face.Geometry.Mesh as MeshTriangles;
            if (mesh != null)
            {
                foreach (MeshContour contour in mesh.Contours)
                {
                    CreateLinesBoundaryEdges(factory, parent, contour.LineVertexList, contour.LineVertexIndexes);
                }
            }
            // The tag is set last, on the model built by the core overload, so picking the surface
            // gives this GraphicTag back.
            surfaceModel.Tag = tag;
            return surfaceModel;
        }

        /// <summary>
        /// Create a <see cref="MeshGeometryModel"/> from a refFace
        /// </summary>
        /// <param name="parent">The graphical primitive.</param>
        /// <param name="refFace">The <see cref="RefFace"/> instance to create graphics for.</param>
        /// <param name="factory">The Graphics Factory.</param>
        /// <returns>A <see cref="MeshGeometryModel"/> instance.</returns>
        public static MeshGeometryModel CreateFaceMesh(Primitive3D parent, RefFace refFace, ViewCaseValue[] viewCaseValues, ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            var normals = new List<Vector3D>();
            // Only the first face of the RefFace is meshed, and DoShrinkFaces decides whether its
            // vertices are pulled toward the face's bounding-box centre.
            var meshGeometryModel = CreateFaceMesh(parent, refFace.Faces[0], viewCaseValues, viewCases, factory, normals, doShrink: DoShrinkFaces);

            var refL = new List<RefFace> { refFace };
            // Boundary edges are drawn whether or not the mesh was built. With DoShrinkFaces off,
            // moveFractionTowardsBbCentre is set to 0 so the edges stay on the unshrunk outline;
            // with it on, the method's own default offset is used.
            if (DoShrinkFaces)
            {
                Primitive3D.CreateLinesBoundaryEdgesColorFromParentCount(factory, parent, refL);
            }
            else
            {
                Primitive3D.CreateLinesBoundaryEdgesColorFromParentCount(factory, parent, refL, moveFractionTowardsBbCentre: 0);
            }

            // The core overload returns null for a face without geometry, so the tag is only set
            // on a real model.
            if (meshGeometryModel != null)
            {
                // The tag wraps the first face, the same one that was meshed.
                meshGeometryModel.Tag = new SurfaceTag(refFace.Faces[0]);
            }

            return meshGeometryModel;
        }

        /// <summary>
        /// Create a <see cref="MeshGeometryModel"/> from a <see cref="SurfaceTag"/>.
        /// </summary>
        /// <param name="parent">The graphical primitive.</param>
        /// <param name="tag">the <see cref="SurfaceTag"/> instance to create graphics for.</param>
        /// <param name="factory">The Graphics Factory.</param>
        /// <returns>A <see cref="MeshGeometryModel"/> instance.</returns>
        public static MeshGeometryModel CreateFaceMesh(Primitive3D parent, SurfaceTag tag, ViewCaseValue[] viewCaseValues, ICollection<IViewCase> viewCases, IGraphicsFactory factory, List<Vector3D> normals, IViewCase defaultViewCase = null)
        {
            // tag.Owner is meshed through the core overload, which gets no default view case and
            // so looks up the view case named Geometry itself.
            var surfaceModel = CreateFaceMesh(parent, tag.Owner, viewCaseValues, viewCases, factory, normals);
            // A missing owner or geometry returns null, matching what the core overload has
            // already returned in that case.
            if (tag.Owner?.Geometry == null)
            {
                return null;
            }
            var mesh = tag.Owner?.Geometry.Mesh as MeshTriangles;
            if (mesh != null)
            {
                foreach (MeshContour contour in mesh.Contours)
                {
                    CreateLinesBoundaryEdges(factory, parent, contour.LineVertexList, contour.LineVertexIndexes);
                }
            }
            surfaceModel.Tag = tag;
            return surfaceModel;
        }

        /// <summary>
        /// CreateFaceMesh given a surface limit error.
        /// </summary>
        /// <param name="parent">The graphical primitive.</param>
        /// <param name="tag">The <see cref="LimitSurfaceTag"/> instance.</param>
        /// <param name="viewCaseValues">The viewcase values.</param>
        /// <param name="viewCases">The view cases.</param>
        /// <param name="factory">The Graphics Factory.</param>
        /// <param name="normals">The normals.</param>
        /// <param name="defaultViewCase">The default view case.</param>
        /// <returns>A <see cref="MeshGeometryModel"/> instance.</returns>
        public static MeshGeometryModel CreateFaceMesh(Primitive3D parent, LimitSurfaceTag tag, ViewCaseValue[] viewCaseValues, ICollection<IViewCase> viewCases, IGraphicsFactory factory, List<Vector3D> normals, IViewCase defaultViewCase = null)
        {
            // Same steps as the SurfaceTag overload, with a LimitSurfaceTag as the tag; null is
            // passed on, so the core overload finds the Geometry view case itself.
            var surfaceModel = CreateFaceMesh(parent, tag.Owner, viewCaseValues, viewCases, factory, normals, null);
            if (tag.Owner?.Geometry == null)
            {
                return null;
            }
            var mesh = tag.Owner?.Geometry.Mesh as MeshTriangles;
            if (mesh != null)
            {
                foreach (MeshContour contour in mesh.Contours)
                {
                    CreateLinesBoundaryEdges(factory, parent, contour.LineVertexList, contour.LineVertexIndexes);
                }
            }
            surfaceModel.Tag = tag;
            return surfaceModel;
        }

        /// <summary>
        /// Create a <see cref="MeshGeometryModel"/> from an <see cref="ErrorFaceTag"/>.
        /// </summary>
        /// <param name="parent">The graphical primitive.</param>
        /// <param name="tag">The <see cref="ErrorFaceTag"/> to create graphics for.</param>
        /// <param name="factory">Graphics Factory</param>
        /// <param name="defaultViewCase">The <see cref="IViewCase"/> instance.</param>
        /// <returns>A <see cref="MeshGeometryModel"/> instance.</returns>
        public static MeshGeometryModel CreateFaceMesh(Primitive3D parent, ErrorFaceTag tag, ViewCaseValue[] viewCaseValues, ICollection<IViewCase> viewCases, IGraphicsFactory factory, List<Vector3D> normals, IViewCase defaultViewCase = null)
        {
            // Same steps again for an ErrorFaceTag: mesh the owner, draw its triangle-mesh
            // contours into the parent, and set the tag on the result.
            var surfaceModel = CreateFaceMesh(parent, tag.Owner, viewCaseValues, viewCases, factory, normals, null);
            if (tag.Owner?.Geometry == null)
            {
                return null;
            }
            var mesh = tag.Owner?.Geometry.Mesh as MeshTriangles;
            if (mesh != null)
            {
                foreach (MeshContour contour in mesh.Contours)
                {
                    CreateLinesBoundaryEdges(factory, parent, contour.LineVertexList, contour.LineVertexIndexes);
                }
            }
            surfaceModel.Tag = tag;
            return surfaceModel;
        }

        /// <summary>
        /// Create <see cref="MeshGeometryModel"/> of <see cref="Face"/>.
        /// </summary>
        /// <param name="parent">The parent Graphical Primitive.</param>
        /// <param name="face">The <see cref="Face"/> to create graphics for.</param>
        /// <param name="viewCaseValues">The ViewCaseValues for the model.</param>
        /// <param name="factory">The Graphics Factory for the model.</param>
        /// <param name="normals">List of normals.</param>
        /// <param name="doShrink">if true the faces will be limited its original size.</param>
        /// <param name="defaultViewCase">Default <see cref="IViewCase"/>.</param>
        /// <returns>A <see cref="MeshGeometryModel"/> representing the given <see cref="face"/>.</returns>
        public static MeshGeometryModel CreateFaceMesh(Primitive3D parent, Face face, ViewCaseValue[] viewCaseValues, ICollection<IViewCase> viewCases, IGraphicsFactory factory, List<Vector3D> normals, IViewCase defaultViewCase = null, bool doShrink = false)
        {
            // This is where the other CreateFaceMesh overloads do their meshing. A null face or
            // geometry gives null, which the wrapping overloads then pass on.
            if (face?.Geometry == null)
            {
                return null;
            }
            // The mesh from the face geometry is used in two places: to build the triangle
            // geometry, and, when ShowGraphicsMeshLines is on, to draw wire lines.
            var mesh = face.Geometry.Mesh;
            var meshGeometryModel = new MeshGeometryModel(factory) { Name = face.Name };
            var meshGeometry = new MeshGeometry(factory);
            var vertexList = new List<Point3D>();
            List<Point3D> vertexListFiltered;
            var indices = new List<int>();
  
            // Fills three lists from the mesh: vertex positions, normals (into the list the caller
            // passed), and triangle indices in groups of three.
            GeometryMeshHelper.CreateMeshVertexAndIndices(mesh, vertexList, normals, indices);

            OBBEBEX.One.Graphics.VertexCollection vertexCollection;
            IndexCollection indexCollection;

            // With doShrink set, a new list of vertices pulled toward the face's bounding-box
            // centre is used for display. The unshrunk vertexList is kept for the mesh lines
            // below.
            if (doShrink)
            {
                var bb = face.GetBoundingBox();
                vertexListFiltered = Primitive3D.OffsetPointsTowardsCentreBB(vertexList, bb, 0.03);
            }
            else
            {
                vertexListFiltered = vertexList;
            }
            // Texture coordinates are set to null, so the mesh is drawn with materials only.
            vertexCollection = new OBBEBEX.One.Graphics.VertexCollection(factory)
            {
                Positions = vertexListFiltered,
                Normals = normals,
                TextureCoordinates = null
            };

            meshGeometry.Vertices = vertexCollection;

            indexCollection = new IndexCollection(factory)
            {
                Indices = indices
            };
            meshGeometry.TriangleIndices = indexCollection;

            meshGeometryModel.Geometry = meshGeometry;
            // When no default view case is given, the view case named Geometry is looked up among
            // viewCases.
            if (defaultViewCase == null)
            {
                defaultViewCase = ViewCaseHelper.GetDefaultViewCase(viewCases, "Geometry");
            }
            // If no default view case is found, Material and BackMaterial stay unset.
            // viewCaseValues must have an entry at the view case's Index, or the lookup throws.
            if (defaultViewCase != null)
            {
                meshGeometryModel.Material = viewCaseValues[defaultViewCase.Index].Material;
                meshGeometryModel.BackMaterial = viewCaseValues[defaultViewCase.Index].BackMaterial;
            }
            // Debug wireframe: the lines go into the parent primitive, not into the returned mesh
            // model.
            if (DisplayOptions.ShowGraphicsMeshLines)
            {
                CreateMeshLines(factory, parent, mesh, vertexList, indices);
            }
            return meshGeometryModel;
        }

        /// <summary>
        /// Draws a mesh's structure as line models in the given composite. A UV mesh gives
        /// U-direction lines in tan and V-direction lines in indian red. A triangle mesh gives a
        /// point marker at each vertex and an outline for each triangle. Other mesh types draw
        /// nothing.
        /// </summary>
        private static void CreateMeshLines(IGraphicsFactory factory, CompositeModel model, MeshBase mesh, List<Point3D> vertexListInp, List<int> indicesInp)
        {
            if (mesh is MeshUV meshUV)
            {
                foreach (MeshLine meshLine in meshUV.MeshLinesUDir)
                {
                    var pList = new List<Point3D>();
                    for (int i = 0; i < meshLine.Points.Count; i++)
                    {
                        pList.Add(meshLine.Points[i].Point);
                    }
                  
                    // The empty index collection set here is replaced below once the index pairs
                    // are known.
                    var lg = new LineGeometry(factory) { Vertices = new OBBEBEX.One.Graphics.VertexCollection(factory), LineIndices = new IndexCollection(factory) };
                    lg.Vertices.Positions = pList;

                    var vCount = meshLine.Points.Count;
                    var vIndices = new List<int>();
                    // Links neighbouring points into segments: 4 points give the indices
                    // 0,1,1,2,2,3, which is three segments. A line with fewer than two points gets
                    // no indices.
                    for (int i = 1; i < vCount; i++)
                    {
                        vIndices.Add(i - 1);
                        vIndices.Add(i);
                    }

                    var ic = new IndexCollection(factory) { Indices = vIndices };
                    lg.LineIndices = ic;

                    // Each U line is a non-selectable model tagged with its MeshLine, so a hit
                    // leads back to that line.
                    var lm = CreateLineModel(factory, lg, false, meshLine, string.Empty, Colors.Tan, 1.5);
                    model.Add(lm);
                }

                // Built the same way as the U-direction loop, with a different colour to tell the
                // two directions apart.
                foreach (MeshLine meshLine in meshUV.MeshLinesVDir)
                {
                    var pList = new List<Point3D>();
                    for (int i = 0; i < meshLine.Points.Count; i++)
                    {
                        pList.Add(meshLine.Points[i].Point);
                    }
                 
                    var lg = new LineGeometry(factory) { Vertices = new OBBEBEX.One.Graphics.VertexCollection(factory), LineIndices = new IndexCollection(factory) };
                    lg.Vertices.Positions = pList;

                    var vCount = meshLine.Points.Count;
                    var vIndices = new List<int>();
                    for (int i = 1; i < vCount; i++)
                    {
                        vIndices.Add(i - 1);
                        vIndices.Add(i);
                    }

                    var ic = new IndexCollection(factory) { Indices = vIndices };
                    lg.LineIndices = ic;

                    var lm = CreateLineModel(factory, lg, false, meshLine, string.Empty, Colors.IndianRed, 1.5);
                    model.Add(lm);
                }
            }
            else if (mesh is MeshTriangles)
            {
                // One marker per mesh vertex, read from the mesh's own VertexList and not from the
                // vertexListInp passed in.
                foreach (Point3DS point3DS in (mesh as MeshTriangles).VertexList)
                {
                    var gp = GPoint.CreatePointModel(point3DS, factory, Colors.IndianRed, 4.0);
                    model.Add(gp);
                }

                // Reads the indices three at a time; the bound Count - 3 stops at the last
                // complete triangle. With 7 indices, i takes the values 0 and 3 and the extra
                // index is ignored.
                for (int i = 0; i <= indicesInp.Count - 3; i += 3)
                {
                    var index1 = indicesInp[i];
                    var index2 = indicesInp[i + 1];
                    var index3 = indicesInp[i + 2];
                    var p1 = vertexListInp[index1];
                    var p2 = vertexListInp[index2];
                    var p3 = vertexListInp[index3];
                    var xx = (p1.X + p2.X + p3.X) / 3;
                    var yy = (p1.Y + p2.Y + p3.Y) / 3;
                    var zz = (p1.Z + p2.Z + p3.Z) / 3;
                    new Point3D(xx, yy, zz);

                    var pList = new List<Point3D> { p1, p2, p3 };

                    var lineGeometry = new LineGeometry(factory) { Vertices = new OBBEBEX.One.Graphics.VertexCollection(factory), LineIndices = new IndexCollection(factory) };
                    lineGeometry.Vertices.Positions = pList;

                    // Three segments, 0-1, 1-2 and 2-0, close the outline of each triangle.
                    var lineIndices = new List<int> { 0, 1, 1, 2, 2, 0 };

                    var ic = new IndexCollection(factory) { Indices = lineIndices };
                    lineGeometry.LineIndices = ic;

                    // The tag is the triangle's starting index i, which tells the outlines apart.
                    var lm = CreateLineModel(factory, lineGeometry, false, i, string.Empty, Colors.IndianRed, 1.5);
                    model.Add(lm);
                }
            }
        }

        /// <summary>
        /// Draws one steel-blue, non-selectable line model from a contour's vertices and line
        /// indices. Nothing is drawn when the indices are null or empty, and a failure is logged
        /// without stopping the caller.
        /// </summary>
        private static void CreateLinesBoundaryEdges(IGraphicsFactory factory, CompositeModel model, List<Point3DS> vertexList,
                                                     List<int> lineIndices)
        {
            // For a null list, lineIndices?.Count is null and the comparison is false, so null and
            // empty lists are both skipped.
            if (lineIndices?.Count > 0)
            {
                try
                {
                    var indexCollection = new IndexCollection(factory) { Indices = lineIndices };

                    var lineGeometry = new LineGeometry(factory) { Vertices = new OBBEBEX.One.Graphics.VertexCollection(factory), LineIndices = new IndexCollection(factory) };

                    lineGeometry.LineIndices = indexCollection;
                    // Each Point3DS vertex is turned into a Point3D by explicit cast so it fits
                    // the graphics vertex collection.
                    lineGeometry.Vertices.Positions = vertexList.Select(p => (Point3D) p).ToList();

                    var lm = CreateLineModel(factory, lineGeometry, false, "line", string.Empty,
                                             Colors.SteelBlue, 1);
                    model.Add(lm);
                }
                catch (Exception e)
                {
                    LogService.Error(e);
                }
            }
        }

        /// <summary>
        /// Builds a line model around existing geometry. A null colour or thickness falls back to
        /// the boundary-curve defaults in DisplayOptions, so callers can pass null for the standard
        /// look.
        /// </summary>
        public static LineModel CreateLineModel(IGraphicsFactory factory, LineGeometry geometry, bool isSelectable, object tag,string name, Color? defaultColor, double? lineThickness)
        {
            var lm = new LineModel(factory) { Color = defaultColor ?? DisplayOptions.BoundaryCurveLineColor, Thickness = lineThickness ?? DisplayOptions.BoundaryCurveLineThickness };
            lm.Geometry = geometry;
            lm.IsSelectable = isSelectable;
            lm.Tag = tag;
            lm.Name = name;
            return lm;
        }

        /// <summary>
        /// Wraps the given positions and indices in new vertex and index collections for the
        /// factory.
        /// </summary>
        public static LineGeometry CreateLineGeometry(IGraphicsFactory factory, IList<Point3D> positions, IList<int> indices)
        {
            var lg = new LineGeometry(factory);
            lg.Vertices = new OBBEBEX.One.Graphics.VertexCollection(factory) { Positions = positions };
            lg.LineIndices = new IndexCollection(factory) {Indices = indices};
            return lg;
        }

        /// <summary>
        /// Builds one LineGeometry per curve segment, in segment order, with the point sampling
        /// done in parallel.
        /// </summary>
        public static List<LineGeometry> CreateCurveLineGeometries(IGraphicsFactory factory, Curve curve)
        {
            var lineGeometries=new List<LineGeometry>();
            // All geometries are created and added one after another before the parallel step, so
            // the list is not changed by several threads and index i always matches segment i.
            for (int ii = 0; ii < curve.Segments.Count; ii++)
            {
                var lineGeometry = new LineGeometry(factory) { Vertices = new OBBEBEX.One.Graphics.VertexCollection(factory), LineIndices = new IndexCollection(factory)};
                lineGeometries.Add(lineGeometry);
            }
           // Each iteration writes only to its own geometry, lineGeometries[i], so the workers
           // share no state they write to.
           Parallel.For(0, curve.Segments.Count, new SurfaceGeometryParallelOptions() ,i =>
            {
                var lineGeometry = lineGeometries[i];
                var pointCount = GetPointList3D(curve.Segments[i], lineGeometry.Vertices);
                var lineIndices = new List<int>();
                // A segment sampled to 3 points gives the indices 0,1,1,2, which is two line
                // pieces; 0 or 1 points give an empty index list.
                for (int j = 1; j < pointCount; j++)
                {
                    lineIndices.Add(j - 1);
                    lineIndices.Add(j);
                }
                lineGeometry.LineIndices = new IndexCollection(factory) { Indices = lineIndices };
            });
            return lineGeometries;
        }

    }
}
