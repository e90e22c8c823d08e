/*
 * Builds and refreshes the 3D graphics of one structural panel as a tree of child primitives. The
 * children are the panel surface geometry, plates, stiffeners with their connections, face plates,
 * openings and frames, plate or cutout seams, EPP plate intersections and optional imported OCX
 * helper curves. Generate clears the node, rebuilds everything from the Panel and records a
 * property snapshot that IsInSyncWithModel compares against. Update works incrementally instead:
 * for each kind it drops child graphics that no longer match the model, clears the model object's
 * graphic tag, builds graphics for objects whose tag is null and appends the new ones to the
 * caller's list. Tooltips, hover style, picking and view filters are passed on to the children
 * that handle them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
    using Model = OBBEBEX.One.Graphics.Model;

    public class GrPanelPlate : Primitive3D
    {
        /// <summary>
        /// View cases given at construction. Plate, stiffener, opening, connection, plate seam and
        /// EPP graphics are always built with this collection, while the panel geometry, cutout
        /// seam curves and OCX curves use the one passed to Generate.
        /// </summary>
        private readonly ICollection<IViewCase> _viewCases;

        /// <summary>
        /// Snapshot of the panel's properties taken in Generate. It is null until the first
        /// Generate, which makes IsInSyncWithModel false, and Update never refreshes it.
        /// </summary>
        private PanelModelProperties _panelProperties;

        /// <summary>
        /// Child that draws the panel surface itself. It is created once in the constructor and
        /// reused: it is regenerated in Generate, recreated by Update when plates changed, and gets
        /// the first chance in ApplyViewFilter.
        /// </summary>
        private readonly GrPanelGeometry _grPanelGeometry;

        public GrPanelPlate(IDataFlowTarget target, IGraphicsFactory factory, Panel panel, int id, ICollection<IViewCase> viewCases)
            : base(target, "GrPanel_" + id.ToString(CultureInfo.InvariantCulture), factory)
        {
            this.Panel = panel;
            _factory = factory;
            _viewCases = viewCases;

            AddReference(this.Panel.GraphicsContainer);

            // Created with a null data-flow target and the same id and view cases. It is not added
            // as a child here but in Generate, after Clear.
            _grPanelGeometry = new GrPanelGeometry(target: null, factory: factory, panel: Panel, id: id, viewCases: viewCases);
        }


        public Panel Panel { get; }

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            // Clear removes all children first, so a repeated Generate rebuilds the whole tree
            // instead of adding duplicates. _grPanelGeometry is added again below.
            Clear();

            CreateViewCaseValues(viewCases, _factory);

            // The snapshot is taken before the children are built, and IsInSyncWithModel later
            // compares against it.
            _panelProperties = new PanelModelProperties(Panel);

            _grPanelGeometry.Generate(viewCases);
            Add(_grPanelGeometry);

            // Every plate of each valid plate group is drawn, and plate ids restart at 0 for each
            // group.
            foreach (var plateGroup in Panel.GetAllValidPlateGroups())
            {
                foreach (var grPlate in InitializePlateGroupGraphics(_factory, plateGroup, _viewCases))
                {
                    Add(grPlate);
                }
            }

            // Each stiffener graphic is added before PrepareConnection runs, and its connection
            // graphics are added as siblings under this panel node, not under the stiffener.
            foreach (var stiffener in Panel.GetAllValidStiffeners())
            {
                var grStiff = GenerateStiffenerGraphic(_factory, stiffener, _viewCases);
                Add(grStiff);
                PrepareConnection(grStiff, _viewCases);
            }

            // Gives each stiffener of a transverse group the union of the group's graphic tags. It
            // runs after the stiffener loop and only changes groups whose stiffeners already carry
            // tags.
            SetTransverseStiffenerGraphicsTags(Panel.TransverseStiffenersGrouped.Select(g => g.Key));

            // Face plate stiffeners get a stiffener graphic but no connection graphics.
            foreach (var stiffener in Panel.GetAllValidFacePlateStiffeners())
            {
                var grStiff = GenerateStiffenerGraphic(_factory, stiffener, _viewCases);
                Add(grStiff);
            }

            foreach (var cutout in Panel.GetAllValidCutouts())
            {
                // Each valid cutout yields two children, an opening and its frame.
                CreateNewOpeningGraphic(_factory, cutout, _viewCases);
            }

            // Plate seams are drawn only when the panel has a general plate group, and cutout seam
            // curves only when it has none, so at most one of these two calls draws anything.
            CreatePlateSeamGraphics(viewCases);
            CreateCutoutSeamGraphics(viewCases);

            // The EPP id runs across all EPPs of the panel. For two EPPs with two matching
            // intersections each, the graphics get ids 0 to 3.
            var id = 0;
            foreach (var epp in Panel.Epps)
            {
                foreach (var eppPlateIntersection in epp.Plates.SelectMany(c => c.EppPlateIntersections))
                {
                    // Intersections are collected through the EPP's plates, but only those whose
                    // Epp is the current EPP are drawn. An intersection reached through a plate
                    // while visiting another EPP is not drawn in that pass.
                    if (eppPlateIntersection.Epp == epp)
                    {
                        var grEpp = GenerateEppGraphic(_factory, eppPlateIntersection, id, _viewCases);
                        Add(grEpp);
                        id++;
                    }
                }
            }

            // Imported OCX helper geometry is drawn only when the panel has a geometry container,
            // and each kind is switched on separately by its ImportOptions flag. With all flags
            // off nothing is drawn here, and CreateViewCaseValues also keeps the Geometry view
            // cases hidden.
            var ocxGeometryContainer = Panel.OcxGeometryContainer;
            if (ocxGeometryContainer != null)
            {
                if (ImportOptions.DisplayFaceEdges)
                {
                    foreach (var faceEdge in ocxGeometryContainer.FaceEdges.Select(x => new GCurve(null, _factory, x)
                             {
                                 Color = Colors.DarkOrange,
                                 IsSelectable = true,
                                 LineThickness = 2
                             }))
                    {
                        Add(faceEdge);
                        faceEdge.Generate(viewCases);
                    }
                }

                if (ImportOptions.DisplayLimits)
                {
                    // Limit surfaces are the structural part's surfaces whose names appear in
                    // LimitSurfaceNames. A null name list skips only the surfaces; the free edge
                    // curves below are still drawn.
                    if (Panel.OcxGeometryContainer.LimitSurfaceNames != null)
                    {
                        foreach (var limitSurface in Panel.StructuralPart.Surfaces.Where(x => Panel.OcxGeometryContainer.LimitSurfaceNames.Contains(x.Name)))
                        {
                            var grLimitSurface = new GSurface(null, _factory, limitSurface.Surface, limitSurface)
                            {
                                IsSelectable = true
                            };
                            grLimitSurface.Generate(viewCases);
                            Add(grLimitSurface);
                        }
                    }

                    foreach (var freeEdge in ocxGeometryContainer.FreeEdgeCurves.Select(x => new GCurve(null, _factory, x)
                             {
                                 Color = Colors.Blue,
                                 IsSelectable = true,
                                 LineThickness = 2
                             }))
                    {
                        Add(freeEdge);
                        freeEdge.Generate(viewCases);
                    }
                }

                if (ImportOptions.DisplayFaceBoundaryCurves)
                {
                    foreach (var boundaryCurve in ocxGeometryContainer.FaceBoundaryCurves.Select(seam => new GCurve(null, _factory, seam)
                             {
                                 Color = Colors.DarkMagenta,
                                 IsSelectable = true,
                                 LineThickness = 2
                             }))
                    {
                        Add(boundaryCurve);
                        boundaryCurve.Generate(viewCases);
                    }
                }

                if (ImportOptions.DisplaySeams)
                {
                    foreach (var seamCurve in ocxGeometryContainer.Seams.Select(seam => new GCurve(null, _factory, seam)
                             {
                                 Color = Colors.Red,
                                 IsSelectable = true,
                                 LineThickness = 2
                             }))
                    {
                        Add(seamCurve);
                        seamCurve.Generate(viewCases);
                    }
                }

                if (ImportOptions.DisplayOuterContours)
                {
                    foreach (var contourCurve in ocxGeometryContainer.OuterContour.Select(seam => new GCurve(null, _factory, seam)
                             {
                                 Color = Colors.DarkOrange,
                                 IsSelectable = true,
                                 LineThickness = 2
                             }))
                    {
                        Add(contourCurve);
                        contourCurve.Generate(viewCases);
                    }
                }
            }

            // Tags the panel with a list holding the panel itself. Update sets the same tag again
            // after recreating plates.
            this.Panel.TagForGraphicModel = new List<object> { this.Panel };
        }

        /// <summary>
        /// Adds the opening graphic and its frame as children, and generates each one after it has
        /// been added.
        /// </summary>
        private void CreateNewOpeningGraphic(IGraphicsFactory factory, CutOut cutout, ICollection<IViewCase> viewCases)
        {
            var grCutout = new GrOpening(null, _factory, cutout);
            Add(grCutout);
            grCutout.Generate(viewCases);

            var grCutoutFrame = new GrOpeningFrame(null, _factory, cutout);
            Add(grCutoutFrame);
            grCutoutFrame.Generate(viewCases);
        }
        /// <summary>
        /// Draws connection graphics for one stiffener graphic in one of two modes. If the
        /// stiffener has any connection configurations, only its imported OCX, non-hidden
        /// connection concepts are drawn. Otherwise connections are derived from its spans, but
        /// only when the panel allows 3D connection graphics and the stiffener can show them.
        /// </summary>
        private void PrepareConnection(GrStiffener stiffenerGm, ICollection<IViewCase> _viewCases)
        {
            if (stiffenerGm.Stiffener.ConnectionConfigurations.Any())
            {
                foreach (var stiffenerConnectionConcept in stiffenerGm.Stiffener.StiffenerConnectionConcepts)
                {
                    if (stiffenerConnectionConcept.IsImportedOcx && !stiffenerConnectionConcept.IsHidden)
                    {
                        GrConnectionPrimitive3D gmConn = new GrConnectionPrimitive3D(null, "", _factory, stiffenerConnectionConcept, null, stiffenerGm.Stiffener);
                        gmConn.Generate(_viewCases);
                        Add(gmConn);
                    }
                }
                // Returning here keeps configured stiffeners off the span path below, even when
                // the panel allows 3D connections.
                return;
            }

            // A null Panel leaves the flag false, so no span connections are drawn.
            var canCreateConnections3D = false;
            if (Panel != null)
            {
                canCreateConnections3D = Panel.ShouldCreateConnections3DGraphics;
            }

            if (!canCreateConnections3D)
            {
                return;
            }

            if (stiffenerGm.Stiffener.Spans.Count > 0 && stiffenerGm.Stiffener.CanShowConnectionsIn3DGraphics)
            {
                // Tracks connections already drawn, so a connection referred to by two spans is
                // drawn once. For spans A and B that share connection C, C is drawn at most once
                // even though both spans point to it.
                List<StiffenerConnectionConcept> createdConnections = new List<StiffenerConnectionConcept>();
                foreach (var span in stiffenerGm.Stiffener.Spans)
                {
                    var conn = span.Start_StiffenerConnection;
                    if (conn != null && !createdConnections.Contains(conn))
                    {
                        // A start connection is drawn only if it is not terminated and
                        // GrStiffener.IsSpanKillerAConnection accepts the object that ends the
                        // span on that side.
                        if (!conn.IsTerminated && GrStiffener.IsSpanKillerAConnection(stiffenerGm.Stiffener, span.StartConnectedObject))
                        {
                            GrConnectionPrimitive3D gmConn = new GrConnectionPrimitive3D(null, "", _factory, conn, span, stiffenerGm.Stiffener);
                            gmConn.Generate(_viewCases);
                            Add(gmConn);
                            createdConnections.Add(conn);
                        }
                    }
                    conn = span.End_StiffenerConnection;
                    if (conn != null && !createdConnections.Contains(conn))
                    {
                        if (!conn.IsTerminated)
                        {
                            // The end side applies the same two checks. Failing the connection
                            // check moves on to the next span.
                            if (!GrStiffener.IsSpanKillerAConnection(stiffenerGm.Stiffener, span.EndConnectedObject))
                            {
                                continue;
                            }
                            GrConnectionPrimitive3D gmConn = new GrConnectionPrimitive3D(null, "", _factory, conn, span, stiffenerGm.Stiffener);
                            gmConn.Generate(_viewCases);
                            Add(gmConn);
                            createdConnections.Add(conn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws every valid plate seam, but only for panels with a general plate group. Seam ids
        /// count only the valid seams, so invalid seams leave no gaps. The graphics are added as
        /// children and also returned.
        /// </summary>
        private IEnumerable<Model> CreatePlateSeamGraphics(ICollection<IViewCase> viewCases)
        {
            var plateSeamGraphics = new List<Model>();
            if (Panel.PlateGroups.Any(c => c is GeneralPlateGroup))
            {
                var id = 0;
                foreach (var plateSeam in Panel.GetAllPlateSeams())
                {
                    if (plateSeam.Validity == EnumValidation.Valid)
                    {
                        var grPlateSeam = InitializePlateSeamGraphics(_factory, plateSeam, id, _viewCases);
                        Add(grPlateSeam);
                        plateSeamGraphics.Add(grPlateSeam);
                        id++;
                    }
                }
            }
            return plateSeamGraphics;
        }

        private static GrPlateSeam InitializePlateSeamGraphics(IGraphicsFactory factory, PlateSeam plateSeam, int id, ICollection<IViewCase> viewCases)
        {
            // The seam graphic is named by its id in the invariant culture and generated before it
            // is returned, so callers only need to add it.
            var grPlate = new GrPlateSeam(null, factory, plateSeam, id.ToString(CultureInfo.InvariantCulture));
            grPlate.Generate(viewCases);
            return grPlate;
        }

        /// <summary>
        /// Each step removes stale graphics of one kind and appends the graphics it creates to
        /// newModels, which is only ever appended to. Plates and the panel geometry are rebuilt
        /// together, and only when HasPlatesChanged finds a difference; EPPs and cutouts are
        /// refreshed after that.
        /// </summary>
        public void Update(List<Model> newModels)
        {
            newModels.AddRange(UpdateStiffeners());
            newModels.AddRange(UpdateFacePlates());
            newModels.AddRange(UpdatePlateSeams());

            if (HasPlatesChanged())
            {
                newModels.AddRange(RecreatePlates());
                _grPanelGeometry.Recreate();
                // The panel geometry object is reused, so after Recreate the same instance is
                // reported again in newModels.
                newModels.Add(_grPanelGeometry);

                this.Panel.TagForGraphicModel = new List<object> { this.Panel };
            }

            newModels.AddRange(UpdateEpps());
            newModels.AddRange(UpdateCutOuts());
        }

        private IEnumerable<Model> UpdatePlateSeams()
        {
            var removedGrPlateSeams = new List<GrPlateSeam>();
            // Only seam graphics bound to a plate seam are considered. They are copied into a list
            // first because Remove changes Children during the loop.
            removedGrPlateSeams.AddRange(Children.OfType<GrPlateSeam>().Where(gc => gc.PlateSeam != null));

            foreach (var grPlateSeam in removedGrPlateSeams)
            {
                if (RemovePlateSeamGraphics(grPlateSeam))
                {
                    GeometryHelper.UnRegisterPrimitivesFromDataFlow(grPlateSeam);
                    Remove(grPlateSeam);
                    // Clearing the tag lets the loop below create a new graphic for the seam if it
                    // is still valid and still in the panel.
                    grPlateSeam.PlateSeam.TagForGraphicModel = null;
                }
            }
            
            var plateSeamGraphics = new List<Model>();
            if (Panel.PlateGroups.Any(c => c is GeneralPlateGroup))
            {
                var id = 0;
                // Seams without a graphic tag are drawn anew. Ids restart at 0 on each update and
                // count only the seams created in it.
                foreach (var plateSeam in Panel.GetAllPlateSeams().Where(s => s.TagForGraphicModel == null && s.Validity == EnumValidation.Valid))
                {
                    var grPlateSeam = InitializePlateSeamGraphics(_factory, plateSeam, id, _viewCases);
                    Add(grPlateSeam);
                    plateSeamGraphics.Add(grPlateSeam);
                    id++;
                }
            }

            return plateSeamGraphics;
        }

        /// <summary>
        /// A seam graphic must go when its seam has no grandparent, or when the graphic no longer
        /// matches the seam model.
        /// </summary>
        private static bool RemovePlateSeamGraphics(GrPlateSeam grPlateSeam)
        {
            if (grPlateSeam.PlateSeam.GetParent()?.GetParent() == null)
            {
                return true;
            }

            if (!grPlateSeam.IsInSyncWithPlateSeamModel())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Draws the panel's seam curves that its cutouts do not fully account for, only for panels
        /// without a general plate group. A curve with seam names S1 and S2, where only S1 is a
        /// valid cutout's seam name, is drawn; if both names belong to cutouts, it is skipped.
        /// </summary>
        private IEnumerable<Model> CreateCutoutSeamGraphics(ICollection<IViewCase> viewCases)
        {
            var cutoutSeamGraphics = new List<Model>();

            if (!Panel.PlateGroups.Any(c => c is GeneralPlateGroup))
            {
                // Seam names of all valid cutouts, kept in a set for constant-time lookups in the
                // All check below.
                HashSet<string> allCutoutSeamNamesInModel = new HashSet<string>(Panel.GetAllValidCutouts().Select(c => c.GetSeamName()));
                var seams = Panel.PlateTopology.CurveReferences.Where(cr => cr.Curve.SeamNames.Count > 0);
                foreach (CurveReference cr in seams)
                {
                    if (!cr.Curve.SeamNames.All(allCutoutSeamNamesInModel.Contains))
                    {
                        var cutoutSeamGraphic = new GCurve(null, _factory, cr.Curve, null)
                        {
                            Color = Colors.Brown,
                            LineThickness = 3,
                            IsScantlingsCurve = true
                        };

                        Add(cutoutSeamGraphic);
                        cutoutSeamGraphic.Generate(viewCases);
                        cutoutSeamGraphics.Add(cutoutSeamGraphic);
                    }
                }
            }


            return cutoutSeamGraphics;

        }

        /// <summary>
        /// Drops opening graphics that are detached or out of sync, then draws openings for valid
        /// cutouts whose TagForGraphicModel is null. The new graphics are added as children only,
        /// so the returned list is always empty.
        /// </summary>
        private IEnumerable<Model> UpdateCutOuts()
        {
            var newModels = new List<Model>();

            var removedGrCutout = new List<GrOpeningBase>();
            // Copied into a list because Remove changes Children during the loop.
            removedGrCutout.AddRange(Children.OfType<GrOpeningBase>());

            foreach (var grCutout in removedGrCutout)
            {
                if (RemoveOpeningGraphics(grCutout))
                {
                    GeometryHelper.UnRegisterPrimitivesFromDataFlow(grCutout);
                    Remove(grCutout);
                    grCutout.Tag = null;
                }
            }

            foreach (var cutout in Panel.GetAllValidCutouts().Where(s => s.TagForGraphicModel == null))
            {
                CreateNewOpeningGraphic(_factory, cutout, _viewCases);

            }

            return newModels;
        }

        /// <summary>
        /// An opening graphic must go when it has no parent or no longer matches its cutout model.
        /// </summary>
        private static bool RemoveOpeningGraphics(GrOpeningBase grOpening)
        {
            if (grOpening.Parent == null)
            {
                return true;
            }

            if (!grOpening.IsInSyncWithCutOutModel())
            {
                return true;
            }
            return false;
        }

        private IEnumerable<Model> UpdateStiffeners()
        {
            // Returns only the new stiffener graphics. Connection graphics created by
            // PrepareConnection are added as children but are not returned.
            var newModels = new List<Model>();

            // All Stiffeners are removed, except the ones that is still in the IfcModel.
            var removedGrStiffeners = new List<GrStiffener>();
            removedGrStiffeners.AddRange(Children.OfType<GrStiffener>());
            var removedConnections = new List<GrConnectionPrimitive3D>();
            // All connection graphics are captured up front, so connections of removed stiffeners
            // can still be found and removed while Children changes.
            removedConnections.AddRange(Children.OfType<GrConnectionPrimitive3D>());

            foreach (var grStiff in removedGrStiffeners)
            {
                // Stiffeners that can show connections are rebuilt on each update, so their old
                // graphics and connections go first.
                if (RemoveStiffenerGraphics(grStiff) || grStiff.Stiffener.CanShowConnectionsIn3DGraphics)
                {
                    GeometryHelper.UnRegisterPrimitivesFromDataFlow(grStiff);
                    Remove(grStiff);
                    grStiff.Stiffener.TagForGraphicModel = null;

                    //Remove connections associated with this stiffener
                    foreach (GrConnectionPrimitive3D gConn in removedConnections)
                    {
                        if (gConn.Stiffener == grStiff.Stiffener)
                        {
                            GeometryHelper.UnRegisterPrimitivesFromDataFlow(gConn);
                            Remove(gConn);
                            // Clearing the concept's tag marks that connection as no longer drawn.
                            gConn.StiffenerConnectionConcept.TagForGraphicModel = null;
                        }
                    }
                }
            }

            //Create new stiffener graphics for all new stiffeners
            var updatedTransverseGroups = new HashSet<StiffenerGroup>();

            // This includes stiffeners whose graphics were just removed above, because their tags
            // were cleared. Those stiffeners are rebuilt here with fresh connections.
            var stiffenersMissingGraphics = Panel.GetAllValidStiffeners().Where(
                s => s.TagForGraphicModel == null
                );

            foreach (var stiffener in stiffenersMissingGraphics)
            {
                var grStiff = GenerateStiffenerGraphic(_factory, stiffener, _viewCases);
                Add(grStiff);
                newModels.Add(grStiff);

                // Only the groups of transverse stiffeners are collected. A null ParentGroup can
                // be added but is skipped by SetTransverseStiffenerGraphicsTags.
                if (stiffener.Type == StiffenerType.Transverse)
                {
                    updatedTransverseGroups.Add(stiffener.ParentGroup);
                }
                PrepareConnection(grStiff, _viewCases);
            }

            // Make sure all stiffeners in the a group have the same TagForGraphicModel.
            SetTransverseStiffenerGraphicsTags(updatedTransverseGroups);

            return newModels;
        }

        private static bool RemoveStiffenerGraphics(GrStiffener grStiff)
        {
            // If the stiffener has been removed from the 3Dmodel we need to remove the graphical presentation as well
            if (grStiff.Stiffener.GetParent()?.GetParent() == null)
            {
                return true;
            }

            // A graphic that no longer matches its stiffener model is dropped and rebuilt, not
            // patched.
            if (!grStiff.IsInSyncWithStiffenerModel())
            {
                return true;
            }

            // Stiffeners with spans are also removed when the panel should not show 3D connections.
            if (grStiff.Stiffener.GetParent()?.GetParent() is Panel panel
                && panel.ShouldCreateConnections3DGraphics == false
                && grStiff.Stiffener.Spans.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives every stiffener of each group the union of the group's graphic tags. For
        /// stiffeners s1 tagged [g1] and s2 tagged [g2], both end up with [g1, g2], each in its own
        /// array. Null groups are skipped, and a group whose stiffeners have no tags is left as it
        /// is. A stiffener with a null tag in a group that has tags also receives the union.
        /// </summary>
        private static void SetTransverseStiffenerGraphicsTags(IEnumerable<StiffenerGroup> updatedTransverseGroups)
        {
            foreach (var group in updatedTransverseGroups)
            {
                if (group != null)
                {
                    var tags = new HashSet<object>();
                    foreach (var stiffener in group.Stiffeners)
                    {
                        if (stiffener.TagForGraphicModel != null)
                        {
                            foreach (var stiffenerGraphicsModel in stiffener.TagForGraphicModel)
                            {
                                tags.Add(stiffenerGraphicsModel);
                            }
                        }
                    }
                    if (tags.Any())
                    {
                        foreach (var stiffener in group.Stiffeners)
                        {
                            stiffener.TagForGraphicModel = tags.ToArray();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after UpdateStiffeners, whose removal pass covers every GrStiffener child. Face
        /// plate graphics removed there have a null tag again and are rebuilt here, without
        /// connections.
        /// </summary>
        private IEnumerable<Model> UpdateFacePlates()
        {
            var newModels = new List<Model>();

            foreach (var stiffener in Panel.GetAllValidFacePlateStiffeners())
            {
                if (stiffener.TagForGraphicModel == null)
                {
                    var grStiff = GenerateStiffenerGraphic(_factory, stiffener, _viewCases);
                    Add(grStiff);
                    newModels.Add(grStiff);
                }
            }

            return newModels;
        }

        /// <summary>
        /// Reports a change on the first of these that holds: the panel geometry changed; a plate
        /// graphic's plate is no longer in a plate group that has a parent; a plate graphic or face
        /// child is out of sync; or a valid plate group has a plate without a graphic tag.
        /// </summary>
        private bool HasPlatesChanged()
        {
            if (_grPanelGeometry.HasChanged())
            {
                return true;
            }

            var removedGrPlates = new List<GrPlate>();
            removedGrPlates.AddRange(Children.OfType<GrPlate>());

            foreach (var grPlate in removedGrPlates)
            {
                // The as-cast gives null when the plate's parent is not a PlateGroup, and that
                // also counts as a change.
                if ((grPlate.Plate.GetParent() as PlateGroup)?.GetParent() == null)
                {
                    return true;
                }

                if (!grPlate.IsInSyncWithPlateModel())
                {
                    return true;
                }
            }

            var removedGeometries = new List<GFace>();
            removedGeometries.AddRange(Children.OfType<GFace>());
            foreach (var geometry in removedGeometries)
            {
                if (!geometry.IsGFaceInSyncWithModel())
                {
                    return true;
                }
            }

            foreach (var plateGroup in Panel.GetAllValidPlateGroups())
            {
                if (IsPlateGroupGraphicsUpdateNeeded(plateGroup))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Called only when HasPlatesChanged is true. Every plate graphic is rebuilt, not just the
        /// changed ones.
        /// </summary>
        private IEnumerable<Model> RecreatePlates()
        {
            // Remove all existing plates in the GrPanel (since number of plates can change, their geometry can be
            // changed, etc.).
            var removedGrPlates = new List<GrPlate>();
            removedGrPlates.AddRange(Children.OfType<GrPlate>());
            foreach (var grPlate in removedGrPlates)
            {
                GeometryHelper.UnRegisterPrimitivesFromDataFlow(grPlate);
                Remove(grPlate);
            }

            var newModels = new List<Model>();
            // All plate groups are visited here, not only the valid ones as in Generate, but only
            // their valid plates are drawn.
            foreach (var plateGroup in Panel.GetAllPlateGroups())
            {
                // Ids start at the group's plate count and rise for each valid plate. A group of 3
                // plates with 2 valid ones gets ids 3 and 4.
                var id = plateGroup.Plates.Count;
                foreach (var plate in plateGroup.GetValidPlates())
                {
                    var grPlate = InitializePlateGraphics(_factory, plate, id, _viewCases);
                    Add(grPlate);
                    newModels.Add(grPlate);
                    id++;
                }
            }
            return newModels;
        }

        /// <summary>
        /// Sets one visibility per view case, by its position in the collection. In category
        /// Scantlings, the cases named Scantlings, SurfaceNormals, AnalysisResults and
        /// ImportDiagnostics are visible. A case in category Geometry is visible only while some
        /// OCX helper display option is on, and every other case is hidden, including a Scantlings
        /// case with any other name.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            // Resizing first makes one slot for each view case, so indices 0 to Count-1 are
            // available to SetViewCaseVisible.
            ResizeViewCaseValues(viewCases.Count);

            var index = 0;
            foreach (var viewCase in viewCases)
            {
                if (viewCase.Category == "Scantlings")
                {
                    // The is no support in windows commands to select several groups at the same time. Therefore we have
                    // to make different view cases mutually exclusive, and show the Scantlings view case by default.
                    if (viewCase.Name == "Scantlings" || viewCase.Name == "SurfaceNormals" || viewCase.Name == "AnalysisResults" || viewCase.Name == "ImportDiagnostics")
                    {
                        SetViewCaseVisible(index, true);
                        // The index must advance before continue, or every later case would be set
                        // at the wrong position.
                        index++;
                        continue;
                    }
                }

                if (IsOcxHelperGeometryDisplayed() && viewCase.Category == "Geometry")
                {
                    SetViewCaseVisible(index, true);
                }
                else
                {
                    SetViewCaseVisible(index, false);
                }

                index++;
            }
        }

        /// <summary>
        /// True when any of the OCX helper geometry kinds drawn in Generate is switched on.
        /// </summary>
        private static bool IsOcxHelperGeometryDisplayed()
        {
            return ImportOptions.DisplayLimits
                   || ImportOptions.DisplaySeams
                   || ImportOptions.DisplayOuterContours
                   || ImportOptions.DisplayFaceBoundaryCurves
                   || ImportOptions.DisplayFaceEdges;
        }

        /// <summary>
        /// Builds graphics for every plate in the group, valid or not, with ids 0, 1, 2 and so on
        /// in list order. The caller adds them as children.
        /// </summary>
        private static List<GrPlate> InitializePlateGroupGraphics(IGraphicsFactory factory, PlateGroup plateGroup, ICollection<IViewCase> viewCases)
        {
            var grPlates = new List<GrPlate>();

            // Create plates 
            var id = 0;
            foreach (var item in plateGroup.Plates)
            {
                var grPlate = InitializePlateGraphics(factory, item, id, viewCases);
                grPlates.Add(grPlate);
                id++;
            }

            return grPlates;
        }

        private static bool IsPlateGroupGraphicsUpdateNeeded(PlateGroup plateGroup)
        {
            // True when any plate of the group lacks a graphic tag. An empty group gives false.
            return plateGroup.Plates.Any(plate => plate.TagForGraphicModel == null);
        }

        private static GrPlate InitializePlateGraphics(IGraphicsFactory factory, Plate plate, int id, ICollection<IViewCase> viewCases)
        {
            GrPlate grPlate = new GrPlate(null, factory, plate, id.ToString(CultureInfo.InvariantCulture));
            grPlate.Generate(viewCases);
            return grPlate;
        }

        /// <summary>
        /// Each graphic is generated before it is returned, so callers only add it.
        /// </summary>
        private static GrStiffener GenerateStiffenerGraphic(IGraphicsFactory factory, Stiffener stiffener, ICollection<IViewCase> viewCases)
        {
            GrStiffener grStiffener = new GrStiffener(null, factory, stiffener);
            grStiffener.Generate(viewCases);
            return grStiffener;
        }

        /// <summary>
        /// False before the first Generate. After that it compares the snapshot from Generate with
        /// a fresh one built from the current panel, using PanelModelProperties.Equals.
        /// </summary>
        public bool IsInSyncWithModel
        {
            get
            {
                if (_panelProperties is null)
                {
                    return false;
                }
                return _panelProperties.Equals(new PanelModelProperties(this.Panel));
            }
        }

        /// <summary>
        /// RemoveEppGraphics always returns false, so the removal pass keeps every EPP graphic.
        /// Only intersections whose GraphicModel is null get new graphics.
        /// </summary>
        private IEnumerable<Model> UpdateEpps()
        {
            var newModels = new List<Model>();

            // All EPPs are removed, except in case where the IfcModel still contain those EPPs.
            var removedGrEppPlateIntersections = new List<GrEppPlateIntersection>();
            removedGrEppPlateIntersections.AddRange(Children.OfType<GrEppPlateIntersection>());

            foreach (var grEpp in removedGrEppPlateIntersections)
            {
                if (RemoveEppGraphics(grEpp))
                {
                    GeometryHelper.UnRegisterPrimitivesFromDataFlow(grEpp);
                    Remove(grEpp);
                    grEpp.EppPlateIntersection.GraphicModel = null;
                }
            }

            //Create new Epp graphics for all new Epps
            var id = 0;
            foreach (var epp in Panel.Epps)
            {
                foreach (var eppPlateIntersection in epp.Plates.SelectMany(c => c.EppPlateIntersections))
                {
                    // As in Generate, an intersection is drawn only while visiting its own EPP.
                    // Ids count only the graphics created in this update.
                    if (eppPlateIntersection.Epp == epp && eppPlateIntersection.GraphicModel == null)
                    {
                        var grEpp = GenerateEppGraphic(_factory, eppPlateIntersection, id, _viewCases);
                        Add(grEpp);
                        newModels.Add(grEpp);
                        id++;
                    }
                }
            }
            return newModels;
        }

        private static bool RemoveEppGraphics(GrEppPlateIntersection grEpp)
        {
            return false; //Epps cannot be removed
        }

        private static GrEppPlateIntersection GenerateEppGraphic(IGraphicsFactory factory, EppPlateIntersection eppPlateIntersection, int id, ICollection<IViewCase> viewCases)
        {
            // The id becomes the graphic's name string, and the graphic is generated before it is
            // returned.
            GrEppPlateIntersection grEppPlateIntersection = new GrEppPlateIntersection(null, factory, eppPlateIntersection, id.ToString());
            grEppPlateIntersection.Generate(viewCases);

            return grEppPlateIntersection;
        }

        /// <summary>
        /// Uses the first surface concept on the panel when there is one, giving its tooltip name
        /// and the surface bounding box on a second line. Otherwise it falls back to the panel name
        /// and the panel's own bounding box.
        /// </summary>
        public static string GetPanelTooltipText(Panel panel)
        {
            var refSurface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
            if (!(refSurface is null))
            {
                return GSuperSurface.GetTooltipName(refSurface) + "\n" + GetBoundingBoxTooltip(refSurface.Surface.BoundingBox);
            }
            return panel.Name + "\n" + GetBoundingBoxTooltip(panel.BoundingBox);
        }

        public override string GetTooltipText()
        {
            return GetPanelTooltipText(Panel);
        }

        /// <summary>
        /// Obtains a tool tip for a picked face child.
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        public override string GetTooltipText(Primitive3D child)
        {
            // Only face children of a panel that has a surface concept get a tooltip. Any other
            // child, or a null panel, gives an empty string.
            var panel = Panel;
            if (panel != null)
            {
                var refSurface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
                if (!(refSurface is null))
                {
                    if (child is GFace gFace)
                    {
                        return refSurface.GetTooltipContent4Face(panel, gFace.GetFace()) + "\n" + GetBoundingBoxTooltip(refSurface.Surface.BoundingBox);
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Only the panel geometry and opening children take the hover style; all other children
        /// keep theirs.
        /// </summary>
        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            foreach (Model m in Children)
            {
                if (m is GrPanelGeometry grGeo)
                {
                    grGeo.AssignHoverStyle(isMouseOver, isSelected);
                    continue;
                }

                if (m is GrOpening grOpening)
                {
                    grOpening.AssignHoverStyle(isMouseOver, isSelected);
                    continue;
                }
            }
        }

        /// <summary>
        /// Passes the flag to every Primitive3D child and skips any other kind of child.
        /// </summary>
        public override void EnableAdditionalPickableModels(bool enable)
        {
            foreach (Model m in Children)
            {
                if (m is Primitive3D prim)
                {
                    prim.EnableAdditionalPickableModels(enable);
                }
            }
        }

        /// <summary>
        /// The panel geometry gets the filter first. If it reports a match, the base class filter
        /// is not applied.
        /// </summary>
        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            if (_grPanelGeometry.ApplyViewFilter(viewFilterEntry))
            {
                return true;
            }

            return base.ApplyViewFilter(viewFilterEntry);
        }
    }

}
