/*
 * Static command entry points that build and edit a structural model: they create structural
 * parts, stiffeners, plate seams, plates, strakes and general plates, split plate groups, and copy
 * panels with their scantlings along an axis, along a vector or between planes. Most commands hand
 * the geometry work to helper classes. They then switch the 2D view to scantlings mode, regenerate
 * strakes and cut-out faces where plates changed, and publish a structure model-changed message
 * for the part. The workspace is resolved from the service container on every use, so each command
 * acts on the item that is current when it is called. Helper results are merged, and any message
 * they carry is logged as a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Helpers.MouldedLine;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using DynamicGeometry;

namespace GALDALOR.Commons.StructuralModelConcept.Commands
{
    public static class StructuralModelCommands
    {
        /// <summary>
        /// Resolved again on each access rather than cached, so it follows workspace switches; it
        /// is null when the current workspace is not a PluginWorkspace. Callers below dereference
        /// it without a null check.
        /// </summary>
        private static PluginWorkspace Workspace =>
            ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

        /// <summary>
        /// Returns the workspace's existing 3D model if there is one. Otherwise it creates a new
        /// part named "GlobalModel" holding one structural object of type GlobalModel. Null is
        /// returned when there is no plugin workspace, and also when the existing 3D model is not a
        /// StructuralPart.
        /// </summary>
        public static StructuralPart Create3DModelPart()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var workspace = workspaceService?.CurrentWorkspace as PluginWorkspace;
            if (workspace == null)
            {
                return null;
            }

            if (workspace.Current3DModel != null)
            {
                // The "as" cast yields null rather than throwing when the current 3D model is some
                // other concept type.
                return workspace.Current3DModel as StructuralPart;
            }

            // The suggested name is computed before the concept is created, and the ".Structure"
            // extension is appended to it below.
            var defaultFileName = workspace.SuggestFileName("GlobalModel");

            // The null-forgiving operator is fine here: a null workspaceService would have left
            // workspace null, and the method would already have returned.
            var structuralModelPart = workspaceService!.CreateConcept<StructuralPart>(workspace, "GlobalModel");
            structuralModelPart.FileName = defaultFileName + ".Structure";

            // The new part becomes the current item before its structural object is added, so any
            // code keyed on the current item sees the new part.
            workspace.CurrentItem = structuralModelPart;
            var structure = structuralModelPart.CreateStructuralObject("Structure");
            structure.Type = StructuralType.GlobalModel;
            // A new model is stamped with the newest XML version for both its content and its
            // compartments. The geometry timestamp is set to the local time of creation.
            structuralModelPart.CurrentXmlVersion = ModelVersion.NewestXmlVersion;
            structuralModelPart.CurrentCompartmentsVersion = ModelVersion.NewestXmlVersion;
            structuralModelPart.ModelState.GeometryModified = DateTime.Now;


            return structuralModelPart;
        }

        /// <summary>
        /// Creates a plain structural part with a file name derived from partName and makes it the
        /// current item. Unlike Create3DModelPart, it adds no structural object and sets no version
        /// fields. It returns null when there is no plugin workspace.
        /// </summary>
        public static StructuralPart CreateStructuralPart(string partName)
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var workspace = workspaceService?.CurrentWorkspace as PluginWorkspace;
            if (workspace == null)
            {
                return null;
            }

            var defaultFileName = workspace.SuggestFileName(partName);
            var structuralPart = workspaceService.CreateConcept<StructuralPart>(workspace, partName);
            structuralPart.FileName = defaultFileName + ".Structure";
            workspace.CurrentItem = structuralPart;

            return structuralPart;
        }

        /// <summary>
        /// A new structural part (subdivision) spanning the longitudinal positions <paramref name="xStart"/> to <paramref name="xEnd"/>.
        /// </summary>
        public static StructuralPart NewSubdivision(string partName, double xStart, double xEnd)
        {
            // The null-conditional calls carry a null from CreateStructuralPart through to the
            // caller. On success the part's Positions gain exactly two entries, start then end, in
            // that order.
            var part = CreateStructuralPart(partName);
            part?.Positions.Add(new LengthParameter(xStart));
            part?.Positions.Add(new LengthParameter(xEnd));
            return part;
        }

        /// <summary>
        /// Creates surface objects in the 3D model.
        /// </summary>
        public static void CreateSurfaceObjectsIn3DModel(Global3DModelSurfaceWizardInput input)
        {
            CreateSurfaceObjectsIn3DModel(input, out _, out _, out _);
        }

        /// <summary>
        /// Creates surface objects in the 3D model.
        /// </summary>
        /// <param name="input">Input for creating surface objects.</param>
        /// <param name="combinedSurfacePort">A combined surface created for port side - or the one split surface on centerline if in single side mode.</param>
        /// <param name="combinedSurfaceSB">A combined surface created for starboard side.</param>
        /// <param name="independentSplitSurfaces">Independent split surfaces.</param>
        public static void CreateSurfaceObjectsIn3DModel(Global3DModelSurfaceWizardInput input, out SurfaceConcept combinedSurfacePort, out SurfaceConcept combinedSurfaceSB, out List<SurfaceConceptBase> independentSplitSurfaces)
        {
            // Pure delegation; the out parameters are filled by the command class.
            CreateSurfaceObjectsIn3DModelCommand.Create(input, out combinedSurfacePort, out combinedSurfaceSB, out independentSplitSurfaces);
        }

        /// <summary>
        /// Create a stiffener with a concept made of a generalUVPath.
        /// </summary>
        public static Stiffener InitializeStiffenerConceptWithUVPath(Projection2D projection,
            Stiffener input, out GeneralUVPath path, IEnumerable<Panel> availablePanels = null)
        {
            // Uses the first feasible panel for the projection, optionally limited to
            // availablePanels. It throws when the current item is not a StructuralPartModel or
            // when no panel qualifies.
            var model = PluginWorkspace.CurrentInstance().CurrentItem as StructuralPartModel;
            var panel = model?.GetFeasiblePanelsForUVSpace(projection, availablePanels).FirstOrDefault();
            if (panel == null)
            {
                throw new Exception("Cannot add stiffener. No suitable panel available.");
            }

            // The view is switched before the stiffener is created; if the switch fails it is only
            // logged, and creation continues.
            SetScantlingsMode();
            
            return InitializeStiffenerConceptWithUVPath(panel, input, out path);
        }

        /// <summary>
        /// Create a stiffener with a concept made of a generalUVPath.
        /// </summary>
        public static Stiffener InitializeStiffenerConceptWithUVPath(Panel panel, Stiffener input, 
            out GeneralUVPath path)
        {
            // The type is reset to Undefined in its own initialization scope, before the undo
            // scope for the creation is opened.
            using (new InitializationScope(true))
            {
                input.Type = StiffenerType.Undefined;
            }

            // The unique name is assigned before the undo scope opens, so it is already set when
            // CreateStiffenerConcept copies the input onto the panel.
            input.Name = Utilities.GetUniqueName(input, panel);
            using (var undoScope = panel.BeginUndoScope($"{panel.ScriptableName}.CreateStiffener();"))
            {
                var stiffener = CreateStiffenerHelper.CreateStiffenerConcept(panel, input);
                // The undo scope is completed right after the concept is created. The path is then
                // built in a separate InitializationScope while the undo scope is still open, and
                // the stiffener is returned with that path in the out parameter.
                undoScope.Complete();

                using (new InitializationScope())
                {
                    path = stiffener.CreatePath<GeneralUVPath>();
                }
                return stiffener;
            }
        }

        /// <summary>
        /// Builds a detached stiffener holding one profile entry for a 100 x 10 mm flat bar with no
        /// flange, positioned at the end of a default container path. Flange orientation is set to
        /// Right, web orientation to Normal, and the panel side to both sides.
        /// </summary>
        public static Stiffener CreateDefaultStiffener()
        {
            using (new InitializationScope(true))
            {
                var stiffener = new Stiffener();
                // The path must exist before the profile entry, because the entry is positioned at
                // the path's EndPosition.
                var pathPositions = CreateDefaultPathPositions(stiffener);
                var entry = new ProfilePropertiesEntry();
                entry.SetPosition(pathPositions.EndPosition);
                stiffener.ProfilePropertyEntries.Add(entry);
                // The entry was just added at index 0, so index 0 is that entry.
                stiffener.ProfilePropertyEntries[0].Properties.WebHeight.Expression = "100mm";
                stiffener.ProfilePropertyEntries[0].Properties.WebThickness.Expression = "10mm";
                stiffener.ProfilePropertyEntries[0].Properties.FlangeBreadth.Expression = "0mm";
                stiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.Expression = "0mm";
                stiffener.ProfilePropertyEntries[0].Properties.ProfileName = "FlatBar 100 x 10";
                stiffener.FlangeOrientationValue = FlangeOrientations.Right;
                stiffener.WebOrientationValue = WebOrientations.Normal;
                stiffener.PanelSideValue = PanelSides.BothSides;
                return stiffener;
            }
        }

        /// <summary>
        /// Same as CreateDefaultStiffener, except the profile comes from nameAndDimension. The
        /// array must have at least five items in this order: profile name, web height, web
        /// thickness, flange breadth, flange thickness. The four dimensions are stored as
        /// expressions, for example "250mm". A shorter array throws IndexOutOfRangeException.
        /// </summary>
        public static Stiffener CreateSpecifiedStiffener(string[] nameAndDimension)
        {
            using (new InitializationScope(true))
            {
                var stiffener = new Stiffener();
                var pathPositions = CreateDefaultPathPositions(stiffener);
                var entry = new ProfilePropertiesEntry();
                entry.SetPosition(pathPositions.EndPosition);
                stiffener.ProfilePropertyEntries.Add(entry);
                stiffener.ProfilePropertyEntries[0].Properties.ProfileName = nameAndDimension[0];
                stiffener.ProfilePropertyEntries[0].Properties.WebHeight.Expression = nameAndDimension[1];
                stiffener.ProfilePropertyEntries[0].Properties.WebThickness.Expression = nameAndDimension[2];
                stiffener.ProfilePropertyEntries[0].Properties.FlangeBreadth.Expression = nameAndDimension[3];
                stiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.Expression = nameAndDimension[4];
                stiffener.FlangeOrientationValue = FlangeOrientations.Right;
                stiffener.WebOrientationValue = WebOrientations.Normal;
                stiffener.PanelSideValue = PanelSides.BothSides;
                return stiffener;
            }
        }

        /// <summary>
        ///     Set floor profile properties.
        /// </summary>
        /// <param name="stiffener"> Stiffener.</param>
        public static void SetFloorProfileProperties(Stiffener stiffener)
        {
            // Changes only the first profile entry, which must already exist; a stiffener with no
            // entries throws ArgumentOutOfRangeException. The fixed dimensions give a 250 x 10 mm
            // web with no flange.
            using (new InitializationScope(true))
            {
                stiffener.ProfilePropertyEntries[0].Properties.WebHeight.Expression = "250mm";
                stiffener.ProfilePropertyEntries[0].Properties.WebThickness.Expression = "10mm";
                stiffener.ProfilePropertyEntries[0].Properties.FlangeBreadth.Expression = "0mm";
                stiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.Expression = "0mm";
                stiffener.ProfilePropertyEntries[0].Properties.ProfileName = "";
            }
        }

        /// <summary>
        ///     Create default stiffener path positions (with creating only container path, start& end points).
        /// </summary>
        /// <param name="stiffener"> Stiffener.</param>
        /// <returns>PathPositions object.</returns>
        public static PathPositions CreateDefaultPathPositions(Stiffener stiffener)
        {
            using (new InitializationScope(true))
            {
                var pathPositions = new PathPositions();
                stiffener.Path = pathPositions;
                stiffener.Path.Name = "container";
                var pathPositionStart = new Position { Name = "StartPosition" };
                pathPositionStart.StructureReference.ReferenceType = StructureReferenceType.Position;
                pathPositions.Positions.Add(pathPositionStart);
                var pathPositionEnd = new Position { Name = "EndPosition" };
                pathPositionEnd.StructureReference.ReferenceType = StructureReferenceType.EndPanel;
                pathPositions.Positions.Add(pathPositionEnd);
                return pathPositions;
            }
        }

        /// <summary>
        ///     Set up a general plate seam via after a click in the gui
        /// </summary>
        public static PlateSeam InitializeGeneralPlateSeamCommand(Projection2D projection,
            IEnumerable<Panel> availablePanels = null)
        {
            // Chooses the panel the same way as InitializeStiffenerConceptWithUVPath: the first
            // feasible panel for the projection, optionally limited to availablePanels. It throws
            // when none is found.
            var model = PluginWorkspace.CurrentInstance().CurrentItem as StructuralPartModel;
            var panel = model?.GetFeasiblePanelsForUVSpace(projection, availablePanels).FirstOrDefault();

            if (panel == null)
            {
                throw new Exception("Cannot add stiffener. No suitable panel available.");
            }

            SetScantlingsMode();
            return InitializeGeneralPlateSeamCommand(panel);
        }

        /// <summary>
        /// Set up a general plate seam via after a click in the gui
        /// </summary>
        public static PlateSeam InitializeGeneralPlateSeamCommand(Panel panel)
        {
            if (panel == null)
            {
                return null;
            }

            SetScantlingsMode();
            return CreateGeneralPlateGroupHelper.InitializeGeneralPlateSeam(panel);
        }

        /// <summary>
        ///     General plate du command for adding a point to the specified path
        /// </summary>
        public static void AddPointToGeneralUVPath(GeneralUVPath path, UVNodeInputData inputData)
        {
            var part = path.GetAncestor<StructuralPartModel>(false);

            if (part == null)
            {
                return;
            }

            var panel = path.GetAncestor<Panel>(false);
            if (panel == null)
            {
                // There should exist a general plate command or stiffener command here - not a plate seam.
                return;
            }

            PrintResultsToConsole(CreateGeneralPlateGroupHelper.AddPointToGeneralUVPath(path, inputData));
        }

        /// <summary>
        ///     General plate du command for adding a point to the specified path
        /// </summary>
        public static void AddPointToGeneralUVPath(GeneralUVPath path, string u, string v,
            IObjectSnappableTo snapObjectU = null, IObjectSnappableTo snapObjectV = null)
        {
            if (snapObjectU == null && snapObjectV == null)
            {
                AddPointToGeneralUVPath(path, new UVNodeCoordinateInputData(u, v));
            }
            else
            {
                AddPointToGeneralUVPath(path, new UVNodeSnapData(u, v, snapObjectU, snapObjectV));
            }
        }

        /// <summary>
        ///     Print rusults to console.
        ///     Merging results and printing it within a single Output Window message.
        /// </summary>
        /// <param name="results">List of results.</param>
        private static void PrintResultsToConsole(List<ResultItem> results)
        {
            var result = ResultItem.MergeResults(results);
            if (!string.IsNullOrEmpty(result.Message))
            {
                // Show message box and warning in output window.
                LogService.Warning(Plugin.Service.Model.Constants.LogServiceModellingCategory, result.Message);
            }
        }

        /// <summary>
        /// Switches the 2D panel view to scantlings mode. Any exception is logged with the
        /// modelling category and swallowed, so a failed view change never aborts the command that
        /// called this.
        /// </summary>
        private static void SetScantlingsMode()
        {
            try
            {
                GlobalCommands.PerformSetViewCase2D(PanelViewModeEnum.Scantlings);
            }
            catch (Exception e)
            {
                LogService.Error(Plugin.Service.Model.Constants.LogServiceModellingCategory,
                    "Failed to set the correct view mode when adding scantlings.", e, true, true);
            }
        }

        #region Cut Outs

        #region GeneralCutOuts

        /// <summary>
        /// Create general cut out command.
        /// </summary>
        public static ResultItem AddGeneralPlateCommand(ClickPointUV clickPoint,
            GeneralPlateInputData input, out GeneralPlate plate, IEnumerable<Panel> availablePanels = null)
        {
            return AddGeneralPlateCommand_Internal(clickPoint, input, out plate, true, availablePanels);
        }

        private static ResultItem AddGeneralPlateCommand_Internal(ClickPointUV clickPoint,
            GeneralPlateInputData input, out GeneralPlate plate, bool updateGui,
            IEnumerable<Panel> availablePanels)
        {
            var result = CreateGeneralPlatesHelper.AddGeneralPlateCommand(clickPoint, input, out plate, availablePanels);
            OnAddPlateModelActionComplete(plate, updateGui, result);
            return result;
        }

        private static void OnAddPlateModelActionComplete(GeneralPlate plate, bool updateGui, ResultItem result)
        {
            // The view switch and model-changed message happen only when all three hold: the
            // result is Completed, updateGui is true, and the plate's parent part is a
            // StructuralPartModel. A null plate fails the pattern match and skips both.
            if (result.Status == ResultStatus.Completed && updateGui && plate?.ParentPart is StructuralPartModel part)
            {
                SetScantlingsMode();
                PublishUpdateEvent(part);
            }
        }

        /// <summary>
        /// Create general cut out command.
        /// </summary>
        public static ResultItem AddGeneralPlateCommand(Face face, GeneralPlateInputData input, Panel panel,
             out GeneralPlate plate)
        {
            var result = CreateGeneralPlatesHelper.AddGeneralPlateCommand(face, input, panel, out plate);
            OnAddPlateModelActionComplete(plate, true, result);
            return result;
        }

        /// <summary>
        /// Create general cut out command.
        /// </summary>
        public static ResultItem AddGeneralPlate(GeneralPlateInputData input, out GeneralPlate plate)
        {
            return CreateGeneralPlatesHelper.AddGeneralPlate(input, out plate);
        }

        #endregion

        #region Plates

        /// <summary>
        /// Add plate strake based on dist value.
        /// </summary>
        /// <param name="panel">Panel to add strakes to.</param>
        /// <param name="distRef">Dist ref.</param>
        /// <param name="distVal">Dist value.</param>
        /// <param name="thickness">Thickness value.</param>
        /// <param name="materialSide">Material side.</param>
        /// <param name="material">Material (id).</param>
        /// <param name="numberOfPlates">The number of plates.</param>
        public static void AddPlateStrakeCommand(Panel panel, EnumDistRef distRef, LengthParameter distVal,
            LengthParameter thickness, EnumMaterialSides2D materialSide2D, int material, int numberOfPlates)
        {
            if (panel == null)
            {
                return;
            }

            // Ship data and frame table may each be null when absent from the workspace; both are
            // passed on to the material assignment as they are.
            var shipData = Workspace.Children.OfType<ShipData>().FirstOrDefault();
            var frameTable = Workspace.Children.OfType<FrameTable>().FirstOrDefault();
            try
            {
                // All the work runs inside a data-flow suspension scope, including the early
                // returns.
                using (new SuspendDataFlowServiceScope(true))
                {
                    // Resolved before the current-item check, so a panel without an X-projection
                    // intersection throws here. That exception is caught by the handler below, and
                    // a non-centre side needs such an intersection.
                    var materialSide = GetMaterialSideFromCrossSection(materialSide2D, panel);

                    if (!(Workspace.CurrentItem is StructuralPartModel))
                    {
                        return;
                    }

                    var structuralPartModel = panel.StructuralPart;
                    if (structuralPartModel == null)
                    {
                        return;
                    }

                    SetScantlingsMode();

                    // Thickness goes to the helper in millimetres, while distVal is passed as the
                    // whole LengthParameter.
                    var results = CreatePlatesHelper.AddPlateStrake(panel, distRef,
                        distVal, thickness.ValueInMillimeter, materialSide, numberOfPlates);
                    // Strakes and cut-out faces are regenerated once, and only when at least one
                    // result completed. This happens before materials are set.
                    if (results.Any(r => r.Status == ResultStatus.Completed))
                    {
                        CreatePlatesHelper.RegenStrakes(panel);
                        CreateCutOutHelper.RegenCutoutFaces(panel);
                    }

                    using (new InitializationScope())
                    {
                        foreach (var r in results)
                        {
                            if (r.Status == ResultStatus.Completed)
                            {
                                // Material is set on every plate of a newly created strake, not
                                // only on the first one. Results that did not complete, or whose
                                // created object is not a PlateStrake, are skipped.
                                if (r.ObjectCreated is PlateStrake strake)
                                {
                                    foreach (var plate in strake.Plates)
                                    {
                                        MaterialUtilities.SetPlateMaterial(plate, shipData, structuralPartModel,
                                            frameTable, material);
                                    }
                                }
                            }
                        }
                    }

                    // The model-changed message and the result log run even when no strake was
                    // created.
                    PublishUpdateEvent(structuralPartModel);
                    PrintResultsToConsole(results);
                }
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), e);
                LogService.Warning("Modelling",
                    "Failed to add plate.", e);

            }
        }

        /// <summary>
        /// Adds the specified number of plates to an existing plate strake.
        /// </summary>
        /// <param name="plateStrake">The plate strake to add plates to.</param>
        /// <param name="distRef">The method of how plates will be created.
        /// (Distance or Number)</param>
        /// <param name="distVal">Dist value.</param>
        /// <param name="thickness">Thickness value.</param>
        /// <param name="materialSide">Materail side (default on / default off).</param>
        /// <param name="material">Material (id) of the new plate.</param>
        /// <param name="numberOfPlates">The number of plates.</param>
        public static void AddPlateCommand(PlateStrake plateStrake, EnumDistRef distRef,
            LengthParameter distVal, LengthParameter thickness, EnumMaterialSides2D materialSide2D, int material,
            int numberOfPlates)
        {
            if (plateStrake == null)
            {
                return;
            }

            // A strake already removed from its panel is ignored, so no plates are added to an
            // orphaned group.
            if (!plateStrake.ParentPanel.PlateGroups.Contains(plateStrake))
            {
                return;
            }

            var shipData = Workspace.Children.OfType<ShipData>().FirstOrDefault();
            var frameTable = Workspace.Children.OfType<FrameTable>().FirstOrDefault();
            try
            {
                using (new SuspendDataFlowServiceScope(true))
                {
                    var materialSide = GetMaterialSideFromCrossSection(materialSide2D, plateStrake.ParentPanel);

                    if (!(Workspace.CurrentItem is StructuralPartModel))
                    {
                        return;
                    }

                    var structuralPartModel = plateStrake.ParentPanel?.StructuralPart;
                    if (structuralPartModel == null)
                    {
                        return;
                    }

                    SetScantlingsMode();

                    var results = CreatePlatesHelper.AddPlate(plateStrake, distRef, distVal.ValueInMeter,
                        thickness.ValueInMillimeter, materialSide, numberOfPlates);

                    // Unlike AddPlateStrakeCommand, materials are applied here before the strakes
                    // are regenerated. Each completed result's created object is passed as a
                    // Plate.
                    using (new InitializationScope())
                    {
                        foreach (var r in results)
                        {
                            if (r.Status == ResultStatus.Completed)
                            {
                                MaterialUtilities.SetPlateMaterial(r.ObjectCreated as Plate, shipData,
                                    structuralPartModel, frameTable, material);
                            }
                        }
                    }

                    // Regeneration and the model-changed message happen only when at least one
                    // plate was added. The result log runs in every case.
                    if (results.Any(r => r.Status == ResultStatus.Completed))
                    {
                        CreatePlatesHelper.RegenStrakes(plateStrake.ParentPanel);
                        CreateCutOutHelper.RegenCutoutFaces(plateStrake.ParentPanel);
                        PublishUpdateEvent(structuralPartModel);
                    }

                    PrintResultsToConsole(results);
                }
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), e);
                LogService.Warning("Modelling",
                    "Failed to add plate.", e);

            }
        }

        /// <summary>
        /// Splits a plate group at its midpoint
        /// </summary>
        /// <param name="group">The plate group to split.</param>
        public static ResultItem SplitPlateGroup(PlateGroup group)
        {
            var structuralPartModel = group.ParentPart;
            var result = CreatePlatesHelper.SplitPlateGroupAtMidPoint(group);
            OnPlateGroupSplit(structuralPartModel);
            return result;
        }

        /// <summary>
        /// Splits a plate group at specified y distance.
        /// </summary>
        /// <param name="group">The plate group to split.</param>
        public static ResultItem SplitPlateGroupAtY(PlateGroup group, LengthParameter y)
        {
            var structuralPartModel = group.ParentPart;
            var result = CreatePlatesHelper.SplitPlateGroupAtY(group, y);
            OnPlateGroupSplit(structuralPartModel);

            return result;
        }


        /// <summary>
        /// Splits a plate group at specified z distance.
        /// </summary>
        /// <param name="group">The plate group to split.</param>
        public static ResultItem SplitPlateGroupAtZ(PlateGroup group, LengthParameter z)
        {
            var structuralPartModel = group.ParentPart;
            var result = CreatePlatesHelper.SplitPlateGroupAtZ(group, z);
            OnPlateGroupSplit(structuralPartModel);

            return result;
        }

        /// <summary>
        /// Splits a plate group at specified curve distance.
        /// </summary>
        /// <param name="group">The plate group to split.</param>
        public static ResultItem SplitPlateGroupAtCurveDist(PlateGroup group, LengthParameter y)
        {
            var structuralPartModel = group.ParentPart;
            var result = CreatePlatesHelper.SplitPlateGroupAtCurveDist(group, y);
            OnPlateGroupSplit(structuralPartModel);

            return result;
        }

        /// <summary>
        /// Used by NewClickStrake when a click lands on an existing strake. It publishes the model
        /// change but, unlike the public split methods, does not change the selection.
        /// </summary>
        private static ResultItem SplitPlateGroupAtClickPoint(PlateGroup group, ClickData data,
            ClickPoint point)
        {
            var structuralPartModel = group.ParentPart;
            var result = CreatePlatesHelper.SplitPlateGroupAtClickPoint(group, data, point);

            PublishUpdateEvent(structuralPartModel);

            return result;
        }

        /// <summary>
        /// Publishes the structure change, selects the part in its workspace's selection context,
        /// and then broadcasts a SelectionChanged message naming the part as both item and
        /// selection. The workspace is null-checked here, but part itself is not.
        /// </summary>
        private static void OnPlateGroupSplit(StructuralPartModel part)
        {
            PublishUpdateEvent(part);

            part.GetWorkspace()?.SelectionContext.SetSelected(part);
            ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new SelectionChanged
            {
                Item = part as IWorkspaceItem,
                Selected = part,
                Sender = new object()
            });
        }

        private static void PublishUpdateEvent(StructuralPartModel part)
        {
            PluginWorkspace.PublishModelChangedMessage(part, ModelChangeMode.Structure);
        }

        /// <summary>
        /// Create new plate strake at click point based on dist reference
        /// </summary>
        /// <param name="panel">Panel to insert strake into.</param>
        /// <param name="clickData">Data recorded from click location</param>
        /// <param name="uValue">The U value, in millimeters. Values can be plus/minus INF.</param>
        /// <param name="vValue">The V value, in millimeters. Values can be plus/minus INF.</param>
        /// <param name="thickness">Plate thickness value.</param>
        /// <param name="materialSide">Material side (Default Off/Default On).</param>
        /// <param name="material">Material id.</param>
        public static ResultItem NewClickStrake(Panel panel, ClickData clickData,
            string uValue, string vValue,
            LengthParameter thickness, EnumMaterialSides2D materialSide2D, int material)
        {
            var clickPoint = new ClickPoint { X = { ValueInMeter = clickData.X } };
            clickPoint.Y.Expression = uValue;
            clickPoint.Z.Expression = vValue;

            var structuralPartModel = panel.StructuralPart;
            if (structuralPartModel == null)
            {
                return new ResultItem { Message = "Selected panel not attached to the workspace", Status = ResultStatus.Error };
            }

            // When the click falls inside an existing strake, that strake is split at the click
            // point. In that case no new strake is added and no material is set.
            var strake = GetStrakeAtClickPoint(clickData, clickPoint, panel);

            if (strake != null)
            {
                return SplitPlateGroupAtClickPoint(strake, clickData, clickPoint);
            }

            var materialSide = GetMaterialSideFromCrossSection(materialSide2D, panel);

            var result = CreatePlatesHelper.AddPlateStrake(panel, clickData, clickPoint,
                thickness.ValueInMillimeter, materialSide);

            if (result.Status == ResultStatus.Completed)
            {
                SetScantlingsMode();
                CreatePlatesHelper.RegenStrakes(panel);
                CreateCutOutHelper.RegenCutoutFaces(panel);

                var shipData = Workspace.Children.OfType<ShipData>().FirstOrDefault();
                var frameTable = Workspace.Children.OfType<FrameTable>().FirstOrDefault();

                // Only the first plate of the new strake receives the material.
                if (result.ObjectCreated is PlateStrake strake1)
                {
                    using (new InitializationScope())
                    {
                        MaterialUtilities.SetPlateMaterial(strake1.Plates[0], shipData, structuralPartModel,
                            frameTable, material);
                    }
                }

                PublishUpdateEvent(structuralPartModel);
            }

            // The single result is logged through the same merge-and-warn path as the batch
            // commands, whether or not it completed.
            PrintResultsToConsole(new List<ResultItem> { result });
            return result;
        }

        /// <summary>
        /// Gets the plate strake at the current 3D click point.
        /// </summary>
        /// <param name="data">The click data.</param>
        /// <param name="point">The click point.</param>
        /// <param name="panel">The panel.</param>
        /// <returns>The plate strake.</returns>
        private static PlateStrake GetStrakeAtClickPoint(ClickData data, ClickPoint point, Panel panel)
        {
            if (panel == null)
            {
                return null;
            }

            var allStrakes = panel.GetAllPlateStrakes();
            if (allStrakes.Count <= 0)
            {
                return null;
            }
            var x = point.X.ValueInMeter;
            CurveReference curve;
            EnumIntersectPlane plane;
            EnumSortCriterion sortDirection;
            LengthParameter distance;
            var pt = panel.BoundingBox.MinPoint;
            if (Math.Abs(x - pt.X) < Tolerance.Snap1D)
            {
                // A click at the panel's minimum X measures along the start curve, which also
                // yields the intersection plane and the sort direction used below.
                curve = IntersectionHelper.GetPanelStartCurve(panel, panel.PlateTopology, out plane, out sortDirection);
            }
            else
            {
                var y = point.X.ValueInMeter;
                var pt1 = panel.BoundingBox.MaxPoint;
                if (Math.Abs(y - pt1.X) < Tolerance.Snap1D)
                {
                    curve = IntersectionHelper.GetPanelEndCurve(panel, panel.PlateTopology, out plane,
                        out sortDirection);
                }
                else
                {
                    return null;
                }
            }

            // The distance along the curve comes from the click's Z, unless distances are
            // referenced to global Z, in which case Y is used.
            distance = (data.DistRef != EnumDistRef.GLOBALZ) ? point.Z : point.Y;
            if (!(IntersectionHelper.GetPointOnCurve(panel.PlateTopology, curve.Curve, 0.0, sortDirection,
                data.DistRef, EnumDistRefDirection.Forward, distance.ValueInMeter, false, true, true, out var pointData,
                point) == IntersectionResult.Success))
            {
                return null;
            }

            var lengthInMillimeter = IntersectionHelper.GetLengthAtPointInModellingDirection(pointData.Point,
                sortDirection, EnumDistRefDirection.Forward, curve.Curve);
            // The helper's length is multiplied by 1000 so it is in the same millimetre unit as
            // DistanceFromPanelStartInMillimeter.
            lengthInMillimeter *= 1000;
            foreach (var item in allStrakes)
            {
                double? distanceFromPanelStartInMillimeter = (item.SeamEnd as PathPositions)?.StartPosition.DistanceFromPanelStartInMillimeter;
                var length = lengthInMillimeter;
                // Strakes whose seam end is not a PathPositions have no distance and are skipped.
                // Example: for seam-end starts listed as 2000 and 4000 mm and a click at 2500 mm,
                // the 2000 strake fails and the 4000 strake is returned.
                if (distanceFromPanelStartInMillimeter.GetValueOrDefault() > length & distanceFromPanelStartInMillimeter.HasValue)
                {
                    return item;
                }
            }

            return null;
        }

        #endregion

        #endregion

        #region Stiffener

        /// <summary>
        /// Add stiffener to panel based on selection type u,v or click
        /// </summary>
        public static List<ResultItem> NewClickStiffener(Panel panel, ClickData data,
            string uValue, string vValue, Stiffener previous, int startId,
            bool includeGirdersInNumbering, bool increasingIds, bool canAdjustIdNo)
        {
            try
            {
                if (panel == null)
                {
                    return new List<ResultItem>
                    {
                        new ResultItem
                        {
                            Status = ResultStatus.Error,
                            Message = "@Select panel to add stiffener in click mode."
                        }
                    };
                }

                Stiffener stiffener;
                using (new InitializationScope(true))
                {
                    stiffener = new Stiffener(); 
                    stiffener.CopyFrom(previous, null, null, true, true);
                    
                    if (stiffener.Path is PathPositions positions)
                    {
                        foreach (var pathPositions in positions.Positions)
                        {
                            // Every position in a PathPositions path takes the click's distance
                            // reference. Other path types keep the references they were copied
                            // with.
                            pathPositions.DistanceReference.Value = data.DistRef;
                        }
                    }
                }

                var clickPoint = new ClickPoint { X = { ValueInMeter = data.X } };
                clickPoint.Y.Expression = uValue;
                clickPoint.Z.Expression = vValue;

                var results = CreateStiffenerHelper.AddStiffener(panel, data.PanelReferenceName, stiffener,
                    clickPoint, startId, increasingIds, includeGirdersInNumbering, canAdjustIdNo);

                return results;
            }
            catch (Exception e)
            {
                return new List<ResultItem>
                {
                    new ResultItem { Status = ResultStatus.Error, Message = e.Message }
                };
            }
        }

        #region Copy/Translate

        /// <summary>
        ///     Copies Panels (and scantlings) going in the direction of the globalAxis.
        /// </summary>
        public static CopyTranslateResult CopyTranslate(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects, CopyTranslateUVInput input)
        {
            var result = CopyTranslateHelper.CopyTranslate(scantlingsObjects, input);

            PublishUpdateEvent(PluginWorkspace.CurrentInstance().CurrentItem as StructuralPartModel);
            return result;
        }


        /// <summary>
        ///     Copy translate command
        /// </summary>
        /// <param name="platesToCopy">List of plates on the panel.</param>
        private static CopyTranslateResult CopyTranslate(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects, IEnumerable<Plate> platesToCopy, CopyTranslate3DInput input, IEnumerable<Panel> panels)
        {
            // The true flag and the explicit plates and panels are passed only by this 3D route.
            // It is used by the panel-list and plane-to-plane overloads.
            var result = CopyTranslateHelper.CopyTranslate(scantlingsObjects, input, true, platesToCopy, panels);

            PublishUpdateEvent(PluginWorkspace.CurrentInstance().CurrentItem as StructuralPartModel);
            return result;
        }



        /// <summary>
        /// Copy translate command
        /// </summary>
        public static CopyTranslateResult CopyTranslate(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects, CopyTranslate3DInput input)
        {
            var result = CopyTranslateHelper.CopyTranslate(scantlingsObjects, input);

            PublishUpdateEvent(PluginWorkspace.CurrentInstance().CurrentItem as StructuralPartModel);
            return result;
        }

        /// <summary>
        ///     Copy translate command
        /// </summary>
        /// <param name="axis">Axis parallell to axis or plane the panel is in</param>
        public static CopyTranslateResult CopyTranslate(Panel panel, EnumCoordinate axis, IEnumerable<LengthParameter> toValues,
            bool copyGeometry = false)
        {
            return CopyTranslate(new List<Panel> { panel }, axis, toValues, null, null, copyGeometry);
        }


        /// <summary>
        ///     Copy + translate function for copying and moving a panel and all of its subcomponents
        /// </summary>
        /// <param name="axis">Axis parallell to axis or plane the panel is in</param>
        public static CopyTranslateResult CopyTranslate(List<Panel> panels, EnumCoordinate axis, IEnumerable<LengthParameter> toValues, LengthParameter deltaU, LengthParameter deltaV,
            bool copyGeometry = false)
        {
            // The scantlings and plates of all given panels are gathered into one copy request
            // together with the panel list.
            GetScantlingsFromPanels(panels, out var scantlingsObjects, out var platesObjects);

            var input = new CopyPanelToPlane3DInput(panels, axis, toValues, deltaU, deltaV) { CopyGeometry = copyGeometry };

            return CopyTranslate(scantlingsObjects, platesObjects, input, panels);
        }

        /// <summary>
        ///     Copies scantlings going along a vector.
        /// </summary>
        public static bool CopyTranslate(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects, CopyTranslateAlongVectorInput copyTranslateAlongVectorInput)
        {
            CopyTranslateCommands.CopyTranslateHandleResult(
                CopyTranslateHelper.CopyTranslate(scantlingsObjects, copyTranslateAlongVectorInput, true));

            PublishUpdateEvent(PluginWorkspace.CurrentInstance().CurrentItem as StructuralPartModel);
            return true;
        }

        /// <summary>
        ///     Get scantlings from panels.
        /// </summary>
        /// <param name="panels">Panels to get scantlings from.</param>
        /// <param name="scantlingsList">List of IScantlingObjectWithPathDefinition.</param>
        /// <param name="platesList">List of plates.</param>
        private static void GetScantlingsFromPanels(ICollection<Panel> panels, out List<IScantlingsObjectWithPathDefinition> scantlingsList, out List<Plate> platesList)
        {
            scantlingsList = new List<IScantlingsObjectWithPathDefinition>();
            platesList = new List<Plate>();

            scantlingsList.AddRange(panels.SelectMany(p => p.GetAllPlateSeams()));
            scantlingsList.AddRange(panels.SelectMany(p => p.GetAllStiffeners()));
            scantlingsList.AddRange(panels.SelectMany(p => p.GetAllValidCutouts().OfType<GeneralCutOut>()));
            platesList.AddRange(panels.SelectMany(p => p.GetAllValidPlates().ToList()));
        }

        #endregion

        #region Private Helper functions

        /// <summary>
        ///     Copies Panels (and scantlings) going in the direction of the globalAxis.
        /// </summary>
        public static CopyTranslateResult CopyTranslate(ICollection<Panel> panels, EnumCoordinate axis, double delta, int copies,
            bool copyGeometry = false)
        {
            var panelsGroupList = GroupPanelsByPlaneAndDependency(panels);

            var inputs = new List<ICopyTranslate2DInput>();
            var scantlingsGroups = new List<CopyScantlingsInputGroup>();

            // Groups with no panels are skipped here; the girder-only group from
            // GroupPanelsByPlaneAndDependency has Panels null and is handled further down.
            foreach (var panelGroup in panelsGroupList.Where(g => g.Panels?.Any() == true))
            {
                // Panels lying in a plane normal to the copy axis get new plane positions.
                // Example: a group at 10 with delta 2.5 and copies 3 gets targets 12.5, 15 and
                // 17.5.
                if (panelGroup.Axis == axis)
                {
                    var lengthValues = new List<LengthParameter>();
                    for (var i = 1; i <= copies; i++)
                    {
                        lengthValues.Add(
                            new LengthParameter(
                                SurfaceGeometryConceptsCommands.GetStringFromDouble(panelGroup.Delta + delta * i, axis)));
                    }

                    var input = new CopyPanelToPlane3DInput(panelGroup.Panels, panelGroup.Axis, lengthValues) { CopyGeometry = copyGeometry };
                    inputs.Add(input);

                    GetScantlingsFromPanels(panelGroup.Panels, out var scantlingsList, out var platesList);
                    scantlingsGroups.Add((new CopyScantlingsInputGroup
                    {
                        CopyInput = inputs.Last(),
                        ScantlingsObjects = scantlingsList,
                        PlatesToCopy = platesList,
                        Panels = panelGroup.Panels
                    }));
                }
                else
                {
                    // Panels in another plane are instead translated inside their own UV space.
                    // Copying along X or Z moves U or V respectively. Copying along Y moves U for
                    // panels in an X plane and V for all others.
                    Vector2D translationVector;
                    switch (axis)
                    {
                        case EnumCoordinate.X:
                            translationVector = new Vector2D(delta, 0);
                            break;
                        case EnumCoordinate.Y:
                            if (panelGroup.Axis == EnumCoordinate.X)
                            {
                                translationVector = new Vector2D(delta, 0);
                            }
                            else
                            {
                                translationVector = new Vector2D(0, delta);
                            }

                            break;
                        case EnumCoordinate.Z:
                            translationVector = new Vector2D(0, delta);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
                    }

                    inputs.Add(new CopyTranslateUVInput()
                    {
                        Copy = true,
                        NumberOfCopies = copies,
                        TranslationVector = translationVector,
                        CopyGeometry = copyGeometry,
                    });

                    GetScantlingsFromPanels(panelGroup.Panels, out var scantlingsList, out var platesList);
                    scantlingsGroups.Add(new CopyScantlingsInputGroup
                    {
                        CopyInput = inputs.Last(),
                        ScantlingsObjects = scantlingsList,
                        PlatesToCopy = platesList,
                        Panels = panelGroup.Panels
                    });
                }
            }

            // Only the first surface concept of each panel is passed to the geometry script
            // command; panels with none are left out.
            var surfaceConcepts = panels.Select(p => p.GetSurfaceConceptsOnPanel().FirstOrDefault()).Where(s => s != null).ToArray();

            var geometryCommand = GeometryScriptCommandsBase.GetScriptCommand("CopyPanelsAlongAxis", null, surfaceConcepts, axis, new LengthParameter(delta), copies, copyGeometry);

            var panel = panels.First();
            var resultList = new List<CopyTranslateResult>();
            // The recorded geometry command travels with the undo transaction, and the topology is
            // rebuilt when the transaction completes.
            using (var undoScope = new ScantlingsUndoTransactionScope(panel, geometryCommand, ScantlingsChange.Undefined, PanelUpdateTypeInUndoTransaction.BuildTopology))
            {
                var panelsToRegenerate = new HashSet<Panel>();
                // A single CopyMapping instance is passed to every group copy and to every girder
                // copy in this transaction.
                var matchingDictionary = new CopyMapping();
                foreach (var scantlingsGroup in scantlingsGroups)
                {
                    // False is passed where the single-call overloads pass true, since publishing
                    // and regeneration are handled once at the end of this method.
                    var result = CopyTranslateHelper.CopyTranslate(
                        scantlingsGroup.ScantlingsObjects, scantlingsGroup.CopyInput, false,
                        scantlingsGroup.PlatesToCopy, scantlingsGroup.Panels, matchingDictionary);
                    panelsToRegenerate.UnionWith(scantlingsGroup.Panels);
                    resultList.Add(result);
                }

                var girdersInGroups = panelsGroupList.Where(g => g.Girders?.Any() == true).ToArray();

                if (girdersInGroups.Any())
                {

                    // Girder copies go through the parent part of the first surface concept; if
                    // there is none, the null-conditional call skips every girder copy.
                    var part = surfaceConcepts.FirstOrDefault()?.ParentPart;
                    var copyInput = CreateInput(axis, delta);
                    foreach (var panelGroup in girdersInGroups)
                    {
                        foreach (var girderToCopy in panelGroup.Girders)
                        {
                            var parentConcepts = girderToCopy.Panels.SelectMany(p => p.GetSurfaceConceptsOnPanel()).ToList();
                            panelsToRegenerate.UnionWith(girderToCopy.Panels);
                            part?.CreateGirderCopy(girderToCopy.Girder, parentConcepts, copyInput, matchingDictionary, true);
                        }
                    }
                }

                // All panels touched by scantlings or girder copies are handed to the undo scope
                // for regeneration in one go.
                undoScope.Complete(panelsToRegenerate);
            }


            PublishUpdateEvent(PluginWorkspace.CurrentInstance().CurrentItem as StructuralPartModel);
            return new CopyTranslateResult(resultList);
        }

        private static CopyTranslateGeometryInput CreateInput(EnumCoordinate axis, double delta)
        {
            return new CopyTranslateGeometryAlongVectorInput(axis, delta);
        }

        /// <summary>
        /// One copy unit: either a set of panels sharing a coordinate plane (axis plus position
        /// Delta) or, with Panels unset, the girders to copy.
        /// </summary>
        private class PanelGroup
        {
            internal EnumCoordinate Axis { get; set; }

            internal double Delta { get; set; }

            internal List<Panel> Panels { get; set; }

            internal List<GirderToCopy> Girders { get; set; }
        }

        /// <summary>
        /// Pairs one copy input with the scantlings, plates and panels it applies to, so each group
        /// is copied with its own input.
        /// </summary>
        private class CopyScantlingsInputGroup
        {
            internal ICopyTranslate2DInput CopyInput { get; set; }

            internal List<IScantlingsObjectWithPathDefinition> ScantlingsObjects { get; set; }

            internal List<Plate> PlatesToCopy { get; set; }

            internal List<Panel> Panels { get; set; }
        }

        /// <summary>
        /// Separates girders on the outer shell from the other panels. The girders form one leading
        /// group. The rest are bucketed per dependency level into groups with the same plane axis
        /// and a position within Tolerance.Snap1D. Groups never merge across levels, and a panel
        /// whose default projection is not a coordinate plane is dropped.
        /// </summary>
        private static List<PanelGroup> GroupPanelsByPlaneAndDependency(IEnumerable<Panel> panels)
        {
            CopyTranslateHelper.SplitListIntoGirdersOnOuterShellAndOtherPanels(panels, out var panelsToTranslate, out var girderToCopyList);


            var resultList = new List<PanelGroup>();
            if (girderToCopyList.Any())
            {
                resultList.Add(new PanelGroup() { Girders = girderToCopyList });
            }


            foreach (var townPanelGroup in panelsToTranslate.ToLeveledListSortedByDependency())
            {

                var panelGroup = new List<PanelGroup>();
                foreach (var panel in townPanelGroup)
                {
                    if (panel.TryGetDefaultProjection(out var projection) && projection.IsCoordinatePlane(out var axis, out var val))
                    {
                        // Example: panels at X = 5.0 and X = 5.0 plus a difference smaller than
                        // Snap1D share one group, while a panel at Y = 5.0 starts a new one.
                        var group = panelGroup.FirstOrDefault(g => g.Axis == axis && Math.Abs(g.Delta - val) < Tolerance.Snap1D);
                        if (group == null)
                        {
                            panelGroup.Add(new PanelGroup()
                            {
                                Axis = axis,
                                Delta = val,
                                Panels = new List<Panel>() { panel }
                            });
                        }
                        else
                        {
                            group.Panels.Add(panel);
                        }
                    }
                }
                resultList.AddRange(panelGroup);
            }

            return resultList;
        }

        /// <summary>
        ///     Copies Panels (and scantlings) going in the direction of the globalAxis.
        /// </summary>
        public static CopyTranslateResult CopyTranslate(EnumCoordinate axis, LengthParameter fromValue, IEnumerable<LengthParameter> toValues,
            bool copyGeometry = false)
        {

            if (!(PluginWorkspace.CurrentInstance()?.Current3DModel is StructuralPartModel partModel))
            {
                throw new Exception(@"No 3D model found");
            }

            var panels = partModel.GetPanelsInPlane(axis, fromValue.ValueInMeter);

            var platesToCopy = panels.SelectMany(p => p.GetAllValidPlates()).ToList();

            var scantlingsObjects = new List<IScantlingsObjectWithPathDefinition>();
            scantlingsObjects.AddRange(panels.SelectMany(p => p.GetAllPlateSeams()));
            scantlingsObjects.AddRange(panels.SelectMany(p => p.GetAllStiffeners()));
            scantlingsObjects.AddRange(panels.SelectMany(p => p.GetAllValidCutouts().OfType<GeneralCutOut>()));


            var input = new CopyFromPlaneToPlane3DInput(axis, fromValue, toValues) { CopyGeometry = copyGeometry };

            return CopyTranslate(scantlingsObjects, platesToCopy, input, panels);
        }

        /// <summary>
        ///     Copy + translate function for copying and moving a panel and all of its subcomponents from value to value
        /// </summary>
        public static CopyTranslateResult CopyTranslate(EnumCoordinate axis, LengthParameter fromValue, LengthParameter toValue)
        {
            return CopyTranslate(axis, fromValue, new[] { toValue }, false);
        }



        #endregion

        #endregion

        /// <summary>
        /// Converts a cross-section material side to a 3D one. Centre maps directly to Center. Any
        /// other side is resolved against the panel's first intersection whose projection is along
        /// X, and a panel without one throws.
        /// </summary>
        private static EnumMaterialSides GetMaterialSideFromCrossSection(EnumMaterialSides2D materialSideCrossSection,
            Panel panel)
        {

            if (materialSideCrossSection == EnumMaterialSides2D.Centre)
            {
                return EnumMaterialSides.Center;
            }

            var crossIntersection = panel.PanelIntersectionList.FirstOrDefault(pi =>
                pi.Projection2D.Projection.ToEnumCoordinate() == EnumCoordinate.X);
            if (crossIntersection == null)
            {
                throw new Exception($"Cannot set material side on {panel.Name} - no cross intersection of the panel found.");
            }

            return MaterialSideConverter.MaterialSide2DTo3D(materialSideCrossSection, crossIntersection);
        }
    }
}
