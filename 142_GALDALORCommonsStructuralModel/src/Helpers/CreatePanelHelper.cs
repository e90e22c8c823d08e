/*
 * Creates and updates Panel objects inside a StructuralObject from surfaces. It registers the
 * panels' x positions on the structure and adds a 2D projection for each position. The public
 * CreatePanel overloads all end in a private step that creates a named panel and in
 * InitializePanel, which attaches the surface, sets the strake direction and efficiencies, and
 * builds topology and mesh. Positions are always added to structure.Positions before
 * SetProjections runs, because SetProjections only walks the positions that already exist.
 * UpdateAllPanels reconciles the panels with a new surface list and then rebuilds the structure's
 * topology.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class CreatePanelHelper
    {
        #region CreatePanel Operations

        /// <summary>
        /// The panel is created under a key of the surface's Name plus "_Panel", while its visible
        /// Name is the surface's DisplayName, so two surfaces sharing a DisplayName still get
        /// distinct keys.
        /// </summary>
        private static Panel CreatePanel(StructuralObject structure, Surface surface)
        {
            Panel panel = structure.CreatePanel(surface.Name + "_Panel");
            panel.Name = surface.DisplayName;
            return panel;
        }

        /// <summary>
        /// Returns null for a null surface and leaves the structure untouched. Otherwise it
        /// initializes the panel with the start and end expressions, registers positions that match
        /// the panel's coordinates, and refreshes the projections.
        /// </summary>
        public static Panel CreatePanel(StructuralObject structure, Surface surface, string xStart, string xEnd,
            EnumStrakeDirection strakeDirection)
        {
            using var suspendScope = new SuspendDataFlowServiceScope(false, false);
            if (surface == null)
            {
                return null;
            }

            Panel newPanel = CreatePanel(structure, surface);
            InitializePanel(newPanel, surface, strakeDirection, xStart, xEnd);

            // This runs after InitializePanel has set the panel's start and end expressions,
            // because AddStartEndPositions compares the new parameters against
            // panel.StartCoordinate and panel.EndCoordinate.
            AddStartEndPositions(structure, newPanel, new LengthParameter(xStart), new LengthParameter(xEnd));
            SetProjections(structure);
            return newPanel;
        }

        /// <summary>
        /// Connects the panel to the surface concept only when a panel was created. A null
        /// surfaceConcept.Surface therefore yields null with no connection.
        /// </summary>
        public static Panel CreatePanel(StructuralPartModel part, StructuralObject structure,
            SurfaceConceptBase surface, string xStart, string xEnd, EnumStrakeDirection strakeDirection)
        {
            using var suspendScope = new SuspendDataFlowServiceScope(false, false);
            var panel = CreatePanel(structure, surface.Surface, xStart, xEnd, strakeDirection);
            panel?.ConnectToSurfaceConcept(surface);
            return panel;
        }

        /// <summary>
        /// The start position is always offered. The end position is offered only when the panel's
        /// end coordinate exceeds its start by more than 0.1. For example, start 10.0 and end 10.05
        /// differ by 0.05, so the method returns after adding at most the start.
        /// </summary>
        public static void AddStartEndPositions(StructuralObject structure, Panel panel, LengthParameter startPosition,
            LengthParameter endPosition)
        {
            using var suspendScope = new SuspendDataFlowServiceScope(false, false);
            // Add panel positions to structure
            AddNewPositionIfValidAndNotExist(structure, panel.StartCoordinate, panel.EndCoordinate,
                new LengthParameter(startPosition.Expression));

            if (Math.Abs(panel.StartCoordinate - panel.EndCoordinate) <= 0.1 || !(panel.EndCoordinate > panel.StartCoordinate)) return;
            AddNewPositionIfValidAndNotExist(structure, panel.StartCoordinate, panel.EndCoordinate,
                new LengthParameter(endPosition.Expression));
        }

        /// <summary>
        /// Adds the parameter only if its metre value lies within Tolerance.Snap of the panel's
        /// start or end coordinate. It is also skipped if an existing position's millimetre value
        /// is within Tolerance.Snap of the parameter's millimetre value.
        /// </summary>
        private static void AddNewPositionIfValidAndNotExist(StructuralObject structure, double panelStartCoordinate,
            double panelEndCoordinate, LengthParameter newParameter)
        {
            if (!(Math.Abs(newParameter.ValueInMeter - panelStartCoordinate) < Tolerance.Snap ||
                  Math.Abs(newParameter.ValueInMeter - panelEndCoordinate) < Tolerance.Snap)) return;
            if (structure.Positions.FirstOrDefault(p =>
                    Math.Abs(p.ValueInMillimeter - newParameter.ValueInMillimeter) < Tolerance.Snap) is not null ) return;
            structure.Positions.Add(newParameter);
        }

        /// <summary>
        /// Forwards only the expressions, so the string overload rebuilds fresh LengthParameter
        /// instances from them.
        /// </summary>
        public static Panel CreatePanel(StructuralObject structure, Surface surface, LengthParameter xStart,
            LengthParameter xEnd, EnumStrakeDirection strakeDirection)
        {
            return CreatePanel(structure, surface, xStart.Expression, xEnd.Expression, strakeDirection);
        }

        /// <summary>
        /// Unlike AddStartEndPositions, this adds xStart with no duplicate check. Projections are
        /// set before any panel exists, and the created panels are not returned.
        /// </summary>
        public static void CreatePanel(StructuralPartModel part, StructuralObject structure, List<Surface> surfaces,
            LengthParameter xStart, LengthParameter xEnd, EnumStrakeDirection strakeDirection)
        {
            using var suspendScope = new SuspendDataFlowServiceScope(false, false);
            // Add panel positions to structure
            structure.Positions.Add(new LengthParameter(xStart.Expression));

            // xEnd is added only when it is greater than xStart and differs by more than 0.1 m.
            // For example, xStart 5.0 and xEnd 5.05 add only the start.
            if (Math.Abs(xStart.ValueInMeter - xEnd.ValueInMeter) > 0.1 && xEnd > xStart)
            {
                structure.Positions.Add(new LengthParameter(xEnd.Expression));
            }
            SetProjections(structure);

            //Create panels
            foreach (Surface surface in surfaces)
            {
                var newPanel = CreatePanel(structure, surface);
                InitializePanel(newPanel, surface, strakeDirection, xStart.Expression, xEnd.Expression);
            }
        }

        /// <summary>
        /// Forwards with no UV transformation and with useAcisIfPossible set to true.
        /// </summary>
        public static void CreatePanel(StructuralPartModel part, StructuralObject structure, List<Surface> surfaces,
            List<LengthParameter> positions, EnumStrakeDirection strakeDirection)
        {
            CreatePanel(structure, surfaces, positions, strakeDirection, null, true);
        }

        /// <summary>
        /// Uses a fixed Longitudinal strake direction with the given UV transformation.
        /// </summary>
        public static void CreatePanel(StructuralObject structure, List<Surface> surfaces, List<LengthParameter> positions, TransformFunctionUv3D uvTransformation)

        {
            CreatePanel(structure, surfaces, positions, EnumStrakeDirection.Longitudinal, uvTransformation, true);
        }

        /// <summary>
        /// Returns null for an empty surface list before any scope is opened or any position is
        /// added. Otherwise it returns one panel per surface, in list order.
        /// </summary>
        private static List<Panel> CreatePanel(StructuralObject structure, List<Surface> surfaces, List<LengthParameter> positions, EnumStrakeDirection strakeDirection, TransformFunctionUv3D uvTransformation, bool useAcisIfPossible)
        {
            if (surfaces.Count == 0)
            {
                return null;
            }

            using var suspendScope = new SuspendDataFlowServiceScope(false, false);
            if (positions != null)
            {
                foreach (var position in positions)
                {
                    // Positions are appended without a duplicate check. SetProjections still skips
                    // a position whose projection already exists.
                    structure.Positions.Add(position);
                }
            }
            SetProjections(structure);

            var returnList = new List<Panel>();
            //Create panels
            foreach (Surface surface in surfaces)
            {
                var newPanel = CreatePanel(structure, surface);
                newPanel.UseAcisIfPossible = useAcisIfPossible;
                InitializePanel(newPanel, surface, strakeDirection, uvTransformation);
                returnList.Add(newPanel);
            }

            return returnList;
        }

        /// <summary>
        /// Positions are added and projections refreshed here only when positions is non-null. The
        /// single-element surface list means the inner call returns a one-item list, so
        /// FirstOrDefault yields that panel.
        /// </summary>
        public static Panel CreatePanel(StructuralPartModel part, StructuralObject structure,
            SurfaceConceptBase surfaceConcept, List<LengthParameter> positions, EnumStrakeDirection strakeDirection,
            TransformFunctionUv3D uvTransformation, bool useAcisIfPossible)
        {
            using var suspendScope = new SuspendDataFlowServiceScope(false, false);
            if (positions != null)
            {
                foreach (var position in positions)
                {
                    structure.Positions.Add(position);
                }
                SetProjections(structure);
            }
            List<Surface> surfaces = new List<Surface> { surfaceConcept.Surface };
            // The positions were already added above, so the call below is given none to add.
            Panel panel = CreatePanel(structure, surfaces, null, strakeDirection, uvTransformation, useAcisIfPossible).FirstOrDefault();
            panel?.ConnectToSurfaceConcept(surfaceConcept);
            return panel;
        }

        /// <summary>
        /// Returns null for a null surface. Otherwise it returns the last entry of
        /// structure.Panels, which is the new panel only if structure.CreatePanel appends to that
        /// list.
        /// </summary>
        public static Panel CreatePanel(StructuralPartModel part, StructuralObject structure, Surface surface, List<LengthParameter> positions, EnumStrakeDirection strakeDirection)
        {
            if (surface == null)
            {
                return null;
            }

            CreatePanel(part, structure, new List<Surface>(1) { surface }, positions, strakeDirection);
            return structure.Panels.LastOrDefault();
        }

        /// <summary>
        /// Each iteration makes one mirrored copy, named from the current panel count plus one and
        /// the surface's DisplayName, and passes the whole surfaces list. An exception for one
        /// surface becomes an Error item and does not stop the loop; all items are merged into one
        /// result.
        /// </summary>
        public static ResultItem CreateMirroredPanel(Panel originalPanel, List<Surface> surfaces)
        {
            using var suspendScope = new SuspendDataFlowServiceScope(false, false);
            var returnList = new List<ResultItem>();
            foreach (var surface in surfaces)
            {
                try
                {
                    var mirroredPanel = originalPanel.CreateMirroredCopy($"Panel{originalPanel.StructuralObject.Panels.Count + 1} - {surface.DisplayName}", surfaces);
                    returnList.Add(new ResultItem() { Status = ResultStatus.Completed, ObjectCreated = mirroredPanel });
                }
                catch (Exception ex)
                {
                    returnList.Add(new ResultItem() { Status = ResultStatus.Error, Message = ex.Message });
                }
            }
            return ResultItem.MergeResults(returnList);
        }

        #endregion

        #region UpdateOperations

        /// <summary>
        /// An empty surface list returns before positions or panels change. The order is: update
        /// positions and projections, remove panels whose surfaces are gone, create or update
        /// panels, then rebuild topology.
        /// </summary>
        public static void UpdateAllPanels(StructuralPartModel part, StructuralObject structure, List<Surface> surfaces,
            double xStart, double xEnd, EnumStrakeDirection strakeDirection)
        {
            using var suspendScope = new SuspendDataFlowServiceScope(false, false);
            if (surfaces.Count <= 0)
            {
                return;
            }

            structure.UpdatePositionsAndProjectionList(xStart,xEnd);
            // The panel list is copied with ToList so that removals do not alter the collection
            // being enumerated. The Contains check skips a panel that is no longer in the list.
            foreach (Panel panelToDelete in Utilities.FindPanelsWithoutSurfaceReference(structure.Panels.ToList(), surfaces))
            {
                if (structure.Panels.Contains(panelToDelete))
                {
                    RemovePanel(structure, panelToDelete);
                }
            }

            foreach (Surface surface in surfaces)
            {
                Panel panel = FindPanelForSurface(structure.Panels, surface);
                if (panel == null)
                {
                    // New panels receive numeric metre values through the double overload of
                    // InitializePanel. Existing panels keep their surface link and only have their
                    // topology base updated.
                    InitializePanel(CreatePanel(structure, surface), surface, strakeDirection, xStart, xEnd);
                }
                else
                {
                    panel.UpdateTopologyBase(xStart, xEnd);
                }
            }

            // The rebuild renumbers objects and deletes objects whose topology fails, so panels
            // created above may not survive.
            structure.BuildTopology(new() { UpdateNumbering = true, DeleteFailingObjects = true });
        }

        private static Panel FindPanelForSurface(RelationalList<Panel> panels, Surface surface)
        {
            // Matches the surface's Name against any reference surface's SurfaceName. The first
            // matching panel wins.
            return panels.FirstOrDefault(panel => panel.RefSurfaces.Any(refs => refs.SurfaceName == surface.Name));
        }

        private static void RemovePanel(StructuralObject strObj, Panel panel)
        {
            strObj.Panels.Remove(panel);
        }

        /// <summary>
        /// Writes metre values directly, where the string overload below writes expressions
        /// instead.
        /// </summary>
        private static void InitializePanel(Panel panel, Surface surface,
            EnumStrakeDirection strakeDirection, double xStart, double xEnd)
        {
            panel.StartXPosition.ValueInMeter = xStart;
            panel.EndXPosition.ValueInMeter = xEnd;
            InitializePanel(panel, surface, strakeDirection);
        }

        private static void InitializePanel(Panel panel, Surface surface,
            EnumStrakeDirection strakeDirection, string xStart, string xEnd)
        {
            panel.StartXPosition.Expression = xStart;
            panel.EndXPosition.Expression = xEnd;
            InitializePanel(panel, surface, strakeDirection);

        }

        /// <summary>
        /// A null surface skips the reference surface but still sets the direction, efficiencies,
        /// topology and mesh.
        /// </summary>
        private static void InitializePanel(Panel panel, Surface surface,
            EnumStrakeDirection strakeDirection, TransformFunctionUv3D uvTransformation = null)
        {
            if (surface != null)
            {
                panel.AddRefSurface(new RefSurface(surface.Name, surface));
            }

            panel.PlateStrakeDirection = strakeDirection;
            // The characteristic length is 0 only when the bounding box is valid and its X extent
            // is below Tolerance.Snap, for example when MinPoint.X and MaxPoint.X are both 12.0;
            // otherwise it is 100. The same value is used for both bending and shear efficiency.
            var charLength = Math.Abs(panel.BoundingBox.MaxPoint.X - panel.BoundingBox.MinPoint.X) < Tolerance.Snap && panel.BoundingBox.IsValid ? 0 : 100;
            SetDefaultCalculationsValues(panel, charLength, charLength);
            // Topology must be initialized first, because the patch mesh is generated from
            // panel.PlateTopology. The final notification signals the change without triggering
            // another topology build.
            panel.InitializeTopology(uvTransformation);
            Utilities.GeneratePatchMesh(panel, panel.PlateTopology);
            panel.NotifyUpdatedWithoutBuildingTopology();
        }



        /// <summary>
        /// The assignments run inside an InitializationScope and set both efficiencies to the
        /// values passed in.
        /// </summary>
        private static void SetDefaultCalculationsValues(Panel panel, double bendEff, double shearEff)
        {
            using var initializeScope = new InitializationScope(false, false);
            panel.BendingEfficiency = bendEff;
            panel.ShearEfficiency = shearEff;
        }

        /// <summary>
        /// Nothing is added when the structure type maps to EnumProjection.Undefined. Otherwise
        /// each position without a matching projection gets a new Projection2D.
        /// </summary>
        public static void SetProjections(StructuralObject structure)
        {
            using var suspendScope = new SuspendDataFlowServiceScope(false, false);
            EnumProjection projection = Utilities.ConvertStructuralTypeToEnumProjection(structure.Type);
            if (projection == EnumProjection.Undefined)
            {
                return;
            }

            foreach (LengthParameter lp in structure.Positions)
            {
                double coordinate = lp.ValueInMeter;
                if (ProjectionExists(structure, projection, coordinate))
                {
                    continue;
                }

                var proj = new Projection2D();
                // All three coordinates are set to the position value, so whichever axis
                // DoesPositionEqual reads for this plane holds the coordinate. For example, 7.5
                // gives Point3D(7.5, 7.5, 7.5).
                proj.SetProjection(projection,
                    new Point3D(coordinate, coordinate, coordinate));
                structure.ProjectionList.Add(proj);
            }
        }

        /// <summary>
        /// An entry counts as a match only if it is a Projection2D, lies on the same coordinate
        /// plane per ToEnumCoordinate, and sits at the given position. Other IProjection2D
        /// implementations are skipped.
        /// </summary>
        private static bool ProjectionExists(StructuralObject structure, EnumProjection projectionPlane, double position)
        {
            if (structure.ProjectionList.Count == 0)
            {
                return false;
            }

            foreach (IProjection2D projection2D in structure.ProjectionList)
            {
                if (projection2D is not Projection2D projection2d ||
                    projection2d.Projection.ToEnumCoordinate() != projectionPlane.ToEnumCoordinate())
                {
                    continue;
                }

                if (!DoesPositionEqual((projection2D as Projection2D), projectionPlane, position))
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The plane picks the compared axis: YZ, Undefined and Plane use P1.X; XZ and ZX use P1.Y;
        /// XY and YX use P1.Z. Any other plane returns false. For example, plane XY with P1.Z 3.0
        /// matches position 3.0 within Tolerance.Snap.
        /// </summary>
        private static bool DoesPositionEqual(Projection2D proj, EnumProjection projPlane, double position)
        {
            if (projPlane is EnumProjection.YZ or EnumProjection.Undefined or EnumProjection.Plane)
            {
                if (Math.Abs(proj.P1.X - position) < Tolerance.Snap)
                {
                    return true;
                }
            }
            else if (projPlane is EnumProjection.XZ or EnumProjection.ZX)
            {
                if (Math.Abs(proj.P1.Y - position) < Tolerance.Snap)
                {
                    return true;
                }
            }
            else if (projPlane is EnumProjection.XY or EnumProjection.YX)
            {
                if (Math.Abs(proj.P1.Z - position) < Tolerance.Snap)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

    }
}
