/*
 * Builds and maintains the longitudinal stiffener connection layout for a cross-section: four
 * cross-section connection concepts and three spans per stiffener, whose X positions callers can
 * change by expression. Each X change runs inside an undo scope recorded as a replayable script
 * command. The part also builds and updates its 3D scantlings graphics, computes bounding boxes
 * and looks up surface concepts. GraphicModel is shared state: Get3DGraphics sets it,
 * Update3DGraphics returns an empty list until it is set, and DestroyGraphicModel clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    using OBBEBEX.One.Geometry;
    using OBBEBEX.One.Graphics;

    using GALDALOR.Commons.DataFlow;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.RefGeometry;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.StructuralModel.Model;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
    using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
    using GALDALOR.Commons.StructuralModel.Graphics.Model;
    using GALDALOR.Commons.StructuralModelConcept;
    using GALDALOR.Nauticus.FrameTable.Plugin.Utils;

    using Model = OBBEBEX.One.Graphics.Model;
    using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;
    using Plate = GALDALOR.Commons.StructuralModel.Model.Plate;
    using Point3D = OBBEBEX.One.Geometry.Point3D;
    using Stiffener = GALDALOR.Commons.StructuralModel.Model.Stiffener;

    public partial class CrossSectionPart : StructuralPartModel, IParametricWorkspaceItem, ICrossSectionPart, IGeometryPart, ISupportLocalCacheJson, IHasUserNotes
    {
        #region Public Properties

        /// <summary>
        /// Does nothing unless Gen2 connections are enabled and the panel is a concrete Panel. For
        /// each longitudinal stiffener it ensures the concept order second aft, aft, fwd, second
        /// fwd at indices 0 to 3, places them, then chains three spans through them.
        /// </summary>
        public virtual void SetDefaultLongitudinalStiffenerConnectionsAndSpans(IPanel iPanel)
        {
            if(!UseGen2ConnectionsOnLongitudinalStiffeners || iPanel is not Panel panel)
            {
                return;
            }
            foreach (Stiffener stiffener in panel.LongitudinalStiffeners)
            {
                // A partial set of one to three concepts is discarded so that four fresh ones can
                // be created below; a list of four or more is kept as it is.
                if (stiffener.StiffenerConnectionConcepts.Count > 0 && stiffener.StiffenerConnectionConcepts.Count < 4)
                {
                    stiffener.StiffenerConnectionConcepts.Clear();
                }

                // One or two spans are discarded; three or more are kept, and only the first three
                // are rewritten below.
                if (stiffener.Spans.Count > 0 && stiffener.Spans.Count < 3)
                {
                    stiffener.Spans.Clear();
                }

                Point3D start = stiffener.Path.StartPoint;
                Point3D end = stiffener.Path.EndPoint;

                // The outer connections take X from the section's second limits but Y and Z from
                // the nearer path end, e.g. start (10, 2, 3) with SecondXStart 8 gives (8, 2, 3).
                Point3D secondXStart = new Point3D(SecondXStart.ValueInMeter, start.Y, start.Z);
                Point3D secondXEnd = new Point3D(SecondXEnd.ValueInMeter, end.Y, end.Z);

                // True only when the list is empty after the clearing above, meaning the four
                // concepts are created in this call.
                bool addedConcepts = stiffener.StiffenerConnectionConcepts.Count <= 0;

                if (addedConcepts)
                {
                    CreateStiffenerConnectionConcept(stiffener);
                    CreateStiffenerConnectionConcept(stiffener);
                    CreateStiffenerConnectionConcept(stiffener);
                    CreateStiffenerConnectionConcept(stiffener);
                }

                // Only concepts of the cross-section type count; if other concept types are mixed
                // in, or there are more than four, this stiffener is skipped and the loop moves on
                // to the next one.
                var connectionsOnCrossSection = stiffener.StiffenerConnectionConcepts.OfType<StiffenerConnectionConcept_LongitudinalOnCrossSection>().ToList();
                if (connectionsOnCrossSection.Count != 4)
                {
                    continue;
                }
                var secondAftConcept = stiffener.StiffenerConnectionConcepts[0];
                var aftConcept = stiffener.StiffenerConnectionConcepts[1];
                var fwdConcept = stiffener.StiffenerConnectionConcepts[2];
                var secondFwdConcept = stiffener.StiffenerConnectionConcepts[3];
                // Concepts still at the origin have never been placed, so they are treated like
                // newly created ones.
                var onlyDefaultPositionsUsed = stiffener.StiffenerConnectionConcepts.All(c => c.LogicalPosition == Point3D.Origin);

                // Fresh or unplaced concepts get all coordinates; otherwise only Y and Z follow
                // the stiffener path, so X values set by the user survive a path change.
                if (addedConcepts || onlyDefaultPositionsUsed)
                {
                    secondAftConcept.LogicalPosition = secondXStart;
                    aftConcept.LogicalPosition = start;
                    fwdConcept.LogicalPosition = end;
                    secondFwdConcept.LogicalPosition = secondXEnd;
                }
                else
                {
                    // preserve set X values of the connections
                    SetYZ(secondAftConcept, start.Y, start.Z);
                    SetYZ(aftConcept, start.Y, start.Z);
                    SetYZ(fwdConcept, end.Y, end.Z);
                    SetYZ(secondFwdConcept, end.Y, end.Z);
                }

                // New spans are made only when none exist, so an existing set of three keeps its
                // span objects.
                if (stiffener.Spans.Count == 0)
                {
                    stiffener.CreateSpan();
                    stiffener.CreateSpan();
                    stiffener.CreateSpan();
                }

                // The spans chain the four positions in order, so the middle span (index 1) runs
                // from aft to fwd; AreSpansValid depends on this layout.
                var firstSpan = stiffener.Spans[0];
                firstSpan.StartPoint = secondAftConcept.LogicalPosition;
                firstSpan.EndPoint = aftConcept.LogicalPosition;

                var secondSpan = stiffener.Spans[1];
                secondSpan.StartPoint = aftConcept.LogicalPosition;
                secondSpan.EndPoint = fwdConcept.LogicalPosition;

                var thirdSpan = stiffener.Spans[2];
                thirdSpan.StartPoint = fwdConcept.LogicalPosition;
                thirdSpan.EndPoint = secondFwdConcept.LogicalPosition;
            }
        }

        /// <summary>
        /// Creates a new longitudinal connection concept and adds it to the stiffener.
        /// </summary>
        /// <param name="stiffener"></param>
        /// <returns>The created connection concept</returns>
        public  StiffenerConnectionConcept_LongitudinalOnCrossSection CreateStiffenerConnectionConcept(Stiffener stiffener)
        {
            StiffenerConnectionConcept_LongitudinalOnCrossSection c = new StiffenerConnectionConcept_LongitudinalOnCrossSection();
            stiffener.StiffenerConnectionConcepts.Add(c);

            return c;
        }

        /// <summary>
        /// Replaces only Y and Z and keeps the concept's current X.
        /// </summary>
        private static void SetYZ(StiffenerConnectionConcept concept, double y, double z)
        {
            Point3D position = concept.LogicalPosition;
            concept.LogicalPosition = new Point3D(position.X, y, z);
        }

        /// <summary>
        /// Each of the four wrappers fixes one connection index, and its name is written into the
        /// undo command so that replaying the script calls the same wrapper.
        /// </summary>
        public void SetSecondAftUserValue(Stiffener stiffener, string expression)
        {
            SetConnectionXPosition(stiffener, 0, expression);
        }

        public void SetAftUserValue(Stiffener stiffener, string expression)
        {
            SetConnectionXPosition(stiffener, 1, expression);
        }

        public void SetFwdUserValue(Stiffener stiffener, string expression)
        {
            SetConnectionXPosition(stiffener, 2, expression);
        }

        public void SetSecondFwdUserValue(Stiffener stiffener, string expression)
        {
            SetConnectionXPosition(stiffener, 3, expression);
        }

        /// <summary>
        /// Resolves an X expression to meters and moves the chosen connection, either back to its
        /// default or to a user-defined position. The whole change is one undo step.
        /// </summary>
        public void SetConnectionXPosition(Stiffener stiffener, int connectionIndex, string xExpression)
        {
            var connectionsOnCrossSection = stiffener.StiffenerConnectionConcepts.OfType<StiffenerConnectionConcept_LongitudinalOnCrossSection>().ToList();
            // Returns silently unless exactly four cross-section concepts exist; a negative index
            // falls to the default branch below.
            if (connectionsOnCrossSection.Count != 4 || connectionIndex > 3)
            {
                return;
            }

            string userFunction ;
            double defaultValue;

            // Aft and fwd default to XStart and XEnd, and the outer two default to SecondXStart
            // and SecondXEnd.
            switch (connectionIndex)
            {
                default:
                    return;
                case 0:
                    userFunction = nameof(SetSecondAftUserValue);
                    defaultValue = SecondXStart.ValueInMeter;
                    break;
                case 1:
                    userFunction = nameof(SetAftUserValue);
                    defaultValue = XStart.ValueInMeter;
                    break;
                case 2:
                    userFunction = nameof(SetFwdUserValue);
                    defaultValue = XEnd.ValueInMeter;
                    break;
                case 3:
                    userFunction = nameof(SetSecondFwdUserValue);
                    defaultValue = SecondXEnd.ValueInMeter;
                    break;
            }

            var concept = connectionsOnCrossSection[connectionIndex];
            double xPosition;
            // A null or empty expression means the default X for that index.
            if (string.IsNullOrEmpty(xExpression))
            {
                xPosition = defaultValue;
            }
            else
            {
                // A frame-based expression is converted to a frame expression and then evaluated
                // as a length in meters.
                xExpression = FrameUtils.FrameToFrameExpression(xExpression);
                LengthParameter lpConnectFwd = new LengthParameter(xExpression);
                xPosition = lpConnectFwd.ValueInMeter;
            }

            // Within Snap1D of the current X, no undo scope is opened and nothing is recorded.
            if (Math.Abs(concept.LogicalPosition.X - xPosition) < Tolerance.Snap1D)
            {
                // No changes.
                return;
            }

            // Reverting applies when the expression is null or when it evaluates to the default
            // within tolerance, so typing the default value marks the connection as default rather
            // than user-defined.
            var revert = (xExpression == null) || (Math.Abs(xPosition - defaultValue) < Tolerance.Snap1D);
            Point3D value = new Point3D(xPosition, concept.LogicalPosition.Y, concept.LogicalPosition.Z);
            // Backslashes are escaped before quotes so the expression stays a valid quoted string
            // in the command, e.g. a"b becomes a\"b; a null expression becomes an empty string in
            // the command.
            string escapedExpression = xExpression?.Replace("\\", "\\\\").Replace("\"", "\\\"");
            string command = $"{ScriptableName}.{userFunction}({stiffener.ScriptableName}, \"{escapedExpression}\");";
            // Complete is reached only if the position change does not throw.
            using (UndoTransactionScope scope = BeginUndoScope(command, null))
            {
                if (revert)
                {
                    concept.ResetToDefaultPosition_WithoutUndoScope(value);
                }
                else
                {
                    concept.SetUserDefinedPosition_WithoutUndoScope(value);
                }
                scope.Complete();
            }
        }

        /// <summary>
        /// Returns true when Gen2 connections are off or the stiffener is not a Gen2 web stiffener.
        /// Otherwise the section's Position must fall in the middle of exactly three spans.
        /// </summary>
        public bool AreSpansValid(Stiffener stiffener)
        {
            if (!UseGen2ConnectionsOnLongitudinalStiffeners)
            {
                return true;
            }

            if (!stiffener.IsGeneration2 || stiffener.Type != StiffenerType.Web)
            {
                return true;
            }

            StiffenerSpan span = stiffener.GetSpanAtX(Position.ValueInMeter);
            if (span == null)
            {
                return false;
            }
            return stiffener.Spans.Count == 3 && stiffener.Spans.IndexOf(span) == 1;
        }

        public string UserNotes { get; set; }

        [XmlIgnore]
        public Model GraphicModel { get; private set; }

        public override void DestroyGraphicModel()
        {
            // Primitives are unregistered from the data flow before the reference is dropped.
            GeometryHelper.UnRegisterPrimitivesFromDataFlow(GraphicModel);
            GraphicModel = null;
        }

        public void AddViewCases(ICollection<IViewCase> viewCases)
        {
            GeometryViewCaseHelper.AddGeometryViewCasesIfNotExisting(viewCases);

            GraphicsHelper.AddScantlingsViewCases(viewCases);

            GeometryViewCaseHelper.AddCompartmentViewCasesIfNotExisting(viewCases);

            // Result view cases are offered only when results are available.
            if (AreResultsAvailable())
            {
                GraphicsHelper.AddResultViewCases(viewCases);
            }
        }

        public void CreateContextMenu(object? contextMenu)
        {
        }

        /// <summary>
        /// Assigning the static default colour keeps that colour in effect after this call returns.
        /// The geometry graphics are built first, then the scantlings are added and a colour-code
        /// handler is attached.
        /// </summary>
        public virtual Model Get3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases)
        {
            GScantlingsPart gs = new GScantlingsPart(factory);

            // Override default colour code of GeometryHelper
            GeometryHelper.DefaultColor = Colors.LightSteelBlue;

            Get3DGraphicsGeometry(gs, target, factory, viewCases);
            gs.AddScantlings(GraphicsHelper.CreateStructuralGraphics(target, factory, this, viewCases));
            gs.ColorCodeHandler = GraphicsHelper.CreateStructuralGraphicsColorCodeHandler(gs);

            GraphicModel = gs;
            return GraphicModel;
        }

        public override List<Model> Update3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases, int viewCaseValue)
        {
            // Returns an empty list when no graphics were built or the model is not a scantlings
            // part. Otherwise the updated geometry and scantlings models are collected in the
            // dirty list.
            var sp = GraphicModel as GScantlingsPart;
            if (sp == null)
            {
                return new List<Model>();
            }
            List<Model> dirty = new List<Model>();
            Update3DGraphicsGeometry((GGeometryPart)GraphicModel, target, factory, viewCases, viewCaseValue, dirty);
            GraphicsHelper.UpdateStructuralGraphics(sp.ScantlingsModel, target, factory, this, viewCases, dirty);
            return dirty;
        }

        public IBoundingBox GetBoundingBox()
        {
            var bb = new BoundingBox();
            // Reset comes before the loop so that the first surface alone defines the box; with no
            // surfaces the reset box is returned.
            bb.Reset();
            foreach (var surface in Surfaces)
            {
                bb.Update(surface.Surface.GetBoundingBox());
            }
            return bb;
        }

        public BoundingBox GetBoundingBox(EnumSurfaceFunctionType type)
        {
            var bb = new BoundingBox();
            bb.Reset();
            foreach (SurfaceConceptBase surface in Surfaces)
            {
                bb.Update(surface.GetBoundingBox(type));
            }
            // For the reference hull, bottom and side references widen the box, which is then
            // clamped to the section's X range.
            if (type == EnumSurfaceFunctionType.RefHull)
            {
                GetBoundingBoxRefHull(bb);
            }
            return bb;
        }

        private void GetBoundingBoxRefHull(BoundingBox bb)
        {
            // Example of the clamp below: a box from X 5 to 40 with XStart 10 and XEnd 30 ends up
            // from 10 to 30.
            foreach (Reference<SurfaceConceptBase> refbottomSideSurface in BottomSideReferences)
            {
                bb.Update(refbottomSideSurface.Value.GetBoundingBox(EnumSurfaceFunctionType.RefHull));
            }
            // Limit hull surface to section limits
            if (bb.MinPoint.X < XStart.ValueInMeter)
            {
                bb.MinPoint = new Point3D(XStart.ValueInMeter, bb.MinPoint.Y, bb.MinPoint.Z);
            }
            if (bb.MaxPoint.X > XEnd.ValueInMeter)
            {
                bb.MaxPoint = new Point3D(XEnd.ValueInMeter, bb.MaxPoint.Y, bb.MaxPoint.Z);
            }
        }

        public ICollection<IGeometryPart> GetGeometryParts()
        {
            // Created on first call and cached, so later calls return the same single-element list
            // containing this part.
            if (geometryParts == null)
            {
                geometryParts = new List<IGeometryPart> {this};
            }

            return geometryParts;
        }

        public ICollection<IStructuralPart> GetStructuralParts()
        {
            return new List<IStructuralPart> { this };
        }

        public SurfaceConceptBase? FindSurfaceConceptFromPanel(Panel scantlingsPanel)
        {
            // Returns the first descendant panel whose surface is among the scantlings panel's
            // reference surfaces, or null if none matches.
            List<GeneralPanel3DBase> panels = GetDescendantsOfTypeGeneralPanel3DBase();
            List<Surface> surfList = scantlingsPanel.RefSurfaces.Select(rs => rs.Surface).ToList();
            return panels.FirstOrDefault(p => surfList.Contains(p.Surface));
        }

        public override ISurfaceConcept? FindSurfaceConcept(
            EnumSurfaceFunctionType type,
            EnumSurfaceFunctionTypeLevel2 type2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED)
        {
            // When the base lookup finds nothing, deck lookups fall back to the first deck
            // reference and reference-hull lookups fall back to the first bottom or side
            // reference.
            ISurfaceConcept result = base.FindSurfaceConcept(type, type2);
            if (result == null && type == EnumSurfaceFunctionType.DeckGeneral)
            {
                result = DeckReferences.Select(sRef => sRef.Value).ToList().FirstOrDefault();
            }

            if (result == null && type == EnumSurfaceFunctionType.RefHull)
            {
                result = BottomSideReferences.Select(sRef => sRef.Value).ToList().FirstOrDefault();
            }

            return result;
        }

        #endregion
    }
}
