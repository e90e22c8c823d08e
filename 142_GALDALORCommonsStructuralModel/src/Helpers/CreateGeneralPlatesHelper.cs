/*
 * Creates general plates on structural-model panels and copies existing plates onto a translated
 * panel. A new plate starts either from a click point or from a face. The matching overload finds
 * seams and limits, writes them into the caller's GeneralPlateInputData, and passes it to a shared
 * internal routine. That routine rejects covered panels and wraps the actual creation in exception
 * handling. Creation runs inside a data-flow suspension scope and a scantlings undo scope: it
 * reuses or creates a plate group, maps topology faces to the new plate, regenerates cutouts and
 * assigns material. For copying, TryMapPlateToPlateTopologyOfPanel fills a list of (source plate,
 * panel, face) tuples, and CreatePlatesForMappedFaces then feeds each tuple to the face-based
 * overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

using ModelPanel = GALDALOR.Commons.StructuralModel.Model.Panel;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class CreateGeneralPlatesHelper
    {
        /// <summary>
        /// Prefers the workspace's current item when it is a StructuralPartModel and otherwise
        /// falls back to Current3DModel. Returns null when there is no workspace or neither is a
        /// StructuralPartModel.
        /// </summary>
        private static StructuralPartModel GetCurrentModel()
        {
            var workspace = PluginWorkspace.CurrentInstance();
            if (workspace == null)
                return null;

            if (workspace.CurrentItem is StructuralPartModel)
                return (StructuralPartModel) workspace.CurrentItem;

            return workspace.Current3DModel as StructuralPartModel;
        }

        /// <summary>
        /// Adds the specified GeneralPlate to the global model
        /// </summary>
        /// <param name="input">GeneralPlate data</param>
        /// <param name="plate">The created GeneralPlate</param>
        public static ResultItem AddGeneralPlateCommand(ClickPointUV clickPoint, GeneralPlateInputData input, out GeneralPlate plate, IEnumerable<ModelPanel> availablePanels)
        {
            // Assigned first so that every early error return leaves the out parameter null.
            plate = null;
            var model = GetCurrentModel();
            if (model == null)
            {
                return new ResultItem
                {
                    Message = "Cannot add plate. No suitable workspace item found.",
                    Status = ResultStatus.Error
                };
            }

            // GetLimits resolves the panel, seams and limits for the click, and on failure its msg
            // becomes the error message returned to the caller.
            if (!clickPoint.GetLimits(model, out var panel, out var seams, out var limits, out var msg, availablePanels))
            {
                return new ResultItem
                {
                    Message = msg,
                    Status = ResultStatus.Error
                };
            }

            // The caller's input object is changed in place, so after this call it carries the
            // resolved panel, seams and limits.
            input.Seams = seams;
            input.Limits = limits;
            input.Panel = panel;
            return AddGeneralPlateCommand_Internal(input, out plate);
        }

        /// <summary>
        /// Adds the specified GeneralPlate to the global model
        /// </summary>
        /// <param name="input">GeneralPlate data</param>
        /// <param name="plate">The created GeneralPlate</param>
        public static ResultItem AddGeneralPlateCommand(Face face, GeneralPlateInputData input, ModelPanel panel, out GeneralPlate plate)
        {
            plate = null;
            var model = GetCurrentModel();
            if (model == null)
            {
                return new ResultItem
                {
                    Message = "Cannot add plate. No suitable workspace item found.",
                    Status = ResultStatus.Error
                };
            }

            // These stay empty if no seams and limits can be read from the face, and the internal
            // call then proceeds with empty lists.
            var seams = new List<PlateSeamLimit>();
            var limit = new List<SurfaceObjectLimitData>();

            // Built without plate topology or renamed limits because it is only used here to read
            // seams and limits from the face.
            var cr = new CreateGeneralPlateGroupHelper(panel, false, null, null);
            if (cr.TryGetSeamsAndLimitsFromFace(face, out var plateSeamLimits, out var curveLimitNames, out var isOverlapping))
            {
                // Rejects the face when it overlaps an existing plate, or when the panel is
                // already fully covered by plates.
                if (isOverlapping || panel.IsCoveredByPlates())
                {
                    return new ResultItem
                    {
                        Message = "A plate already exists on this location",
                        Status = ResultStatus.Error
                    };
                }

                var errorMessage = "";
                // OnPanelFoundForNewPlate overwrites seams and limit through its out parameters,
                // and its error message is not read afterwards.
                CreateGeneralPlateGroupHelper.OnPanelFoundForNewPlate(panel, out seams, out limit, out errorMessage, plateSeamLimits, curveLimitNames);
            }


            input.Seams = seams;
            input.Limits = limit;
            input.Panel = panel;
            return AddGeneralPlateCommand_Internal(input, out plate);
        }

        private static ResultItem AddGeneralPlateCommand_Internal(GeneralPlateInputData input, out GeneralPlate plate)
        {
            // The target model is taken from the panel's own structural part, not from the
            // workspace, so the plate lands in whichever model owns the panel.
            var model = input.Panel?.StructuralPart;
            plate = null;
            if (model == null)
            {
                return new ResultItem
                {
                    Message = "Cannot add plate. No panel selected.",
                    Status = ResultStatus.Error
                };
            }

            // The click-point path reaches this without any coverage check, so the check here
            // applies to both public overloads.
            if (input.Panel.IsCoveredByPlates())
            {
                return new ResultItem
                {
                    Message = "Cannot add plate. Panel already covered by plates.",
                    Status = ResultStatus.Error
                };
            }

            // Any exception during creation is logged and turned into an error result. Because out
            // parameters alias the caller's variable, plate then holds whatever AddGeneralPlate
            // had assigned before the throw.
            try
            {
                return AddGeneralPlate(input, out plate);
            }
            catch (Exception exception)
            {
                LogService.Error("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), exception);
                return new ResultItem
                {
                    Message = "Cannot add plate. An unexpected error occured. Model is possibly corrupted.",
                    Status = ResultStatus.Error
                };
            }
        }

        public static ResultItem AddGeneralPlate(GeneralPlateInputData input, out GeneralPlate plate)
        {
            // Looked up before any scope opens. Either value can be null when the workspace has no
            // such child, and it is passed on unchanged to SetPlateMaterial.
            var shipData = Workspace.Children.OfType<ShipData>().FirstOrDefault();
            var frameTable = Workspace.Children.OfType<FrameTable>().FirstOrDefault();

            // The using block disposes the suspension scope on every return path, including the
            // early error returns inside it.
            using (new SuspendDataFlowServiceScope(true, false))
            {
                var panel = input.Panel;
                plate = null;
                var model = panel?.StructuralPart;
                if (model == null)
                {
                    return new ResultItem
                    {
                        Message = "Cannot add plate. No panel selected.",
                        Status = ResultStatus.Error
                    };
                }

                // The script string records the add as an "AddPlate" command. Complete is called
                // only on the success path, so a failed face mapping leaves this scope without
                // completing it.
                using (var undoTransaction = panel.BeginScantlingsUndoScope(GetAddPlateScriptString(input),
                           ScantlingsChange.PlatesOnly, PanelUpdateTypeInUndoTransaction.SetLastModified))
                {
                    // Plates always go into the last existing general plate group, and a group
                    // named "GeneralPlateGroup" is created only when the panel has none.
                    var plateGroup = panel.GetAllGeneralPlateGroups().LastOrDefault() ?? panel.CreateGeneralPlateGroup("GeneralPlateGroup");
                    // Faceless plates are removed before the count is taken, so numbering
                    // continues from the plates that remain. For example, if the group holds PL1
                    // and a faceless PL2, PL2 is removed, the count becomes 1, and the new plate
                    // is named "PL2".
                    ModelPanel.RemovePlates(plateGroup.Plates.Where(p=> p.Faces.Count <= 0).ToList());
                    plate = plateGroup.CreateGeneralPlate("PL" + (plateGroup.Plates.Count + 1));
                    // In the global model the plate keeps its scriptable name, while elsewhere it
                    // gets a name made unique within the panel.
                    plate.Name = model.IsGlobalModel ? plate.ScriptableName : Utilities.GetUniqueName(plate, panel);
                    ResultItem result;
                    // do not sync limits until we manually copy limit names from limits
                    using (new InitializationScope(false, false))
                    {
                        // A failed mapping returns at once and skips cutout regeneration, material
                        // assignment and the undo Complete call.
                        result = CreateGeneralPlateFromSeamsAndLimits(input, panel, plate, plateGroup);
                        if (result.Status != ResultStatus.Completed)
                        {
                            return result;
                        }

                        // Cutout faces are regenerated only after the new plate's faces have been
                        // mapped, so they see the updated plate layout.
                        CreateCutOutHelper.RegenCutoutFaces(panel);
                        MaterialUtilities.SetPlateMaterial(plate, shipData, model, frameTable, input.Material);
                    }
                    undoTransaction.Complete();
                    return result;
                }
            }
        }

        private static ResultItem CreateGeneralPlateFromSeamsAndLimits(GeneralPlateInputData input, ModelPanel panel, GeneralPlate plate, PlateGroup plateGroup)
        {
            var limits = Utilities.GetLimitNames(input.Limits, panel, out var limitsWithNamesChanged); // limitsWithNamesChanged will include the same limit subject to name change with refPoint. Now refPoint will be stored in the name
            // Limit names come from GetLimitNames, while seams are copied straight from the input.
            plate.LimitNames.AddRange(limits);
            plate.SeamNames.AddRange(input.Seams);
            // Copies the thickness expression rather than an evaluated value, so the plate's
            // thickness stays parametric.
            plate.T.Expression = input.Thickness.Expression;
            plate.MaterialSide = input.MaterialSide;

            // Unlike the seam-reading helpers, this one gets the panel's plate topology and the
            // renamed limits, which the face mapping and cleanup rely on.
            var cr = new CreateGeneralPlateGroupHelper(panel, false, panel.PlateTopology, limitsWithNamesChanged);
            cr.MapFacesToPlates();
            cr.LimitNamesCleanupForCombinedSurfaces(plate);
            // An empty face list after mapping means the limits enclose no topology face. The
            // plate is taken out of the group, faces are remapped without it, and it is then put
            // back. It is still in the group when the result returns, with ObjectToBeRemoved set.
            if (plate.Faces.Count <= 0)
            {
                var result = new ResultItem();
                result.Message = "Not able to map faces to plate. Check plate limits.";
                result.ObjectCreated = plate;
                result.ObjectToBeRemoved = true;
                result.Status = ResultStatus.Error;
                plateGroup.Plates.Remove(plate);
                new CreateGeneralPlateGroupHelper(panel, false, null, null).MapFacesToPlates();
                plateGroup.Plates.Add(plate);
                return result;
            }

            return new ResultItem
            {
                Status = ResultStatus.Completed,
                ObjectCreated = plate
            };
        }

        /// <summary>
        /// Builds the undo and script text for the add from the suggested scriptable name for the
        /// panel and the argument list below.
        /// </summary>
        private static string GetAddPlateScriptString(GeneralPlateInputData input)
        {
            var inputStrings = GetAddPlateScriptParametersString(input);
            var name = Utilities.GetSuggestedPlateScriptableName(input.Panel, null);
            var result = GeometryScriptCommandsBase.GetScriptCommand("AddPlate", name, inputStrings.ToArray());
            return result;
        }

        /// <summary>
        /// Arguments keep a fixed order: panel object, seams array, limits array, thickness,
        /// material side, material. Seams and Limits must be non-null, because their Count is read
        /// directly.
        /// </summary>
        private static List<object> GetAddPlateScriptParametersString(GeneralPlateInputData input)
        {
            var inputs = new List<object>();

            inputs.Add(Utilities.GetPanelObjectForScriptCommandInput(input.Panel));
            // Seams and limits are copied into object arrays so that each goes in as one array
            // argument rather than as loose items.
            var seams = new object[input.Seams.Count];
            for (var i = 0; i < input.Seams.Count; i++)
            {
                seams[i] = input.Seams[i];
            }

            var limits = new object[input.Limits.Count];
            for (var i = 0; i < input.Limits.Count; i++)
            {
                limits[i] = input.Limits[i];
            }

            inputs.Add(seams);
            inputs.Add(limits);
            inputs.Add(input.Thickness);
            inputs.Add(input.MaterialSide);
            inputs.Add(input.Material);
            return inputs;
        }

        /// <summary>
        /// Resolved from the service container on every access. The result is null when the current
        /// workspace is not a PluginWorkspace.
        /// </summary>
        private static PluginWorkspace Workspace
        {
            get { return ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace; }
        }

        /// <summary>
        /// Tuples without a panel or a face are skipped. Each remaining tuple creates a plate on
        /// its panel that copies the source plate's material, material side and thickness
        /// expression. Only panels where creation completed are added to affectedPanels.
        /// </summary>
        public static void CreatePlatesForMappedFaces(List<Tuple<Plate, ModelPanel, Face>> platesPanelsAndFace,
            HashSet<ModelPanel> affectedPanels)
        {
            foreach (var tuple in platesPanelsAndFace)
            {
                if (!(tuple.Item2 is null) && !(tuple.Item3 is null))
                {
                    var input = new GeneralPlateInputData
                    {
                        Material = tuple.Item1.MaterialId,
                        MaterialSide = tuple.Item1.MaterialSide,
                        Thickness = new LengthParameter(tuple.Item1.T.Expression),
                    };

                    var result = AddGeneralPlateCommand(tuple.Item3, input, tuple.Item2, out var plate);
                    if (result.Status == ResultStatus.Completed)
                    {
                        affectedPanels.Add(tuple.Item2);
                        // The effectiveness overrides are copied only when the created object is a
                        // Plate, after creation has already completed.
                        if (result.ObjectCreated is Plate createdPlate)
                        {
                            createdPlate.BendingEffectivenessOverride = tuple.Item1.BendingEffectivenessOverride;
                            createdPlate.ShearEffectivenessOverride = tuple.Item1.ShearEffectivenessOverride;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each source plate to a face of the panel's plate topology in two passes. The first
        /// pass moves a point of each face group back by the UV vector and tests it against the
        /// source plates. The second pass handles plates still unmapped by moving their face
        /// centres forward and testing them against the face groups that stayed unmatched.
        /// </summary>
        public static void TryMapPlateToPlateTopologyOfPanel(ModelPanel panel, List<Plate> plates, EnumCoordinate axis, Vector2D uvTranslationVector, List<Tuple<Plate, ModelPanel, Face>> platesPanelsAndFace)
        {
            // Waits for any pending patch meshing before face geometry is queried, and does
            // nothing when no geometry service is available.
            GeometryAsyncService.Service?.WaitForPatchMeshingToFinish();

            // x and y shift the two coordinates other than the chosen axis, in order. For example,
            // with axis Y, x shifts X and y shifts Z.
            var x = uvTranslationVector.X;
            var y = uvTranslationVector.Y;

            var faceGroupsForRefFaces = GetFaceGroupsHelper.GetFaceGroups(panel.PlateTopology.Faces);
            var mostProbablyOriginPlatesFaceGroups = new List<List<RefFace>>();
            var mappedPlates = new List<Plate>();
            var point = default(Point3D);

            foreach (var faceGroup in faceGroupsForRefFaces)
            {
                var anyFaceInFaceGroup = false;
                foreach (var refFace in faceGroup)
                {
                    // Only the first face of each RefFace is used, and RefFaces without a face are
                    // skipped.
                    var face = refFace.Faces.FirstOrDefault();

                    if (face is null)
                    {
                        continue;
                    }
                    
                    // Falls back to the RefFace's bounding-box centre when no interior point is
                    // found.
                    if (!face.TryGetAnyInteriorPoint(out point))
                    {
                        point = refFace.GetBoundingBox().GetCentre();
                    }

                    foreach (var referencePlate in plates)
                    {
                        var testPlatePoint = point;
                        var plateBoundingBox = referencePlate.GetBoundingBox();

                        switch (axis)
                        {
                            case EnumCoordinate.X:
                                // The test point is placed on the plate's mid-plane along the
                                // axis. Example: axis X, plate X range 10 to 14, point (5, 3, 8)
                                // and vector (1, 2) give the test point (12, 2, 6).
                                var avgPlateX = (plateBoundingBox.MinPoint.X + plateBoundingBox.MaxPoint.X) / 2;
                                testPlatePoint = new Point3D(avgPlateX, point.Y - x, point.Z - y);
                                break;
                            case EnumCoordinate.Y:
                                var avgPlateY = (plateBoundingBox.MinPoint.Y + plateBoundingBox.MaxPoint.Y) / 2;
                                testPlatePoint = new Point3D(point.X - x, avgPlateY, point.Z - y);
                                break;
                            case EnumCoordinate.Z:
                                var avgPlateZ = (plateBoundingBox.MinPoint.Z + plateBoundingBox.MaxPoint.Z) / 2;
                                testPlatePoint = new Point3D(point.X - x, point.Y - y, avgPlateZ);
                                break;
                            // With Undefined the point is tested untranslated.
                            case EnumCoordinate.Undefined:
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
                        }

                        // The first plate containing the point wins. Plates already mapped are
                        // still tried, so one plate can be matched by several groups, which is why
                        // the later check uses Distinct.
                        if (!referencePlate.Faces.IsPointInFaceGroup(testPlatePoint))
                        {
                            continue;
                        }

                        // Records the same first face whose point was tested.
                        platesPanelsAndFace.Add(new Tuple<Plate, ModelPanel, Face>(referencePlate, panel,
                            refFace.Faces.FirstOrDefault()));
                        anyFaceInFaceGroup = true;
                        mappedPlates.Add(referencePlate);
                        break;
                    }

                    // Once one face of the group matches, the rest of the group is skipped, so
                    // each group yields at most one tuple in this pass.
                    if (anyFaceInFaceGroup)
                    {
                        break;
                    }
                }

                // Groups with no match are kept for the reverse search below.
                if (!anyFaceInFaceGroup)
                {
                    mostProbablyOriginPlatesFaceGroups.Add(faceGroup);
                }
            }

            // We did not get a hit trying to get a point on the current face.
            // We may end up in situation where the point we test in the plate, is translated outside a current plates
            // because of approximations and we translated it a bit too much
            // Because of this ... to get right plate, I trying to do other way around where I
            // Get one face from current face group of a face and get a point inside...
            // Find the centroid of plate that we do not already mapped
            // And see if translated centroid is inside current face group of face
            // The last case happens for example in cylindrical hull, where tank top has only two faces
            // one has for example 14 compartments divied (so 15 seams)
            // And the translated face has only two seams
            if (mostProbablyOriginPlatesFaceGroups.Any() &&
                !(mappedPlates.Distinct().Count() == plates.Count))
            {
                // Only plates with no match in the first pass are tried here.
                foreach (var plate in plates)
                {
                    if (!mappedPlates.Contains(plate))
                    {
                        foreach (var face in plate.Faces)
                        {
                            var anyFaceInFaceGroup = false;
                            // Each face of the plate is tested by its bounding-box centre, moved
                            // by +x and +y, the opposite sign to the first pass.
                            var boundingBox = face.GetBoundingBox();
                            var boundingBoxFaceCentre = boundingBox.GetCentre();
                            foreach (var faceGroup in mostProbablyOriginPlatesFaceGroups)
                            {
                                var testPoint = boundingBoxFaceCentre;
                                // The axis coordinate is taken from the mid-plane of the candidate
                                // face group's bounding box, not from the plate.
                                var plateBoundingBox = faceGroup.GetBoundingBox();

                                switch (axis)
                                {
                                    case EnumCoordinate.X:
                                        var avgPlateX = (plateBoundingBox.MinPoint.X + plateBoundingBox.MaxPoint.X) / 2;
                                        testPoint = new Point3D(avgPlateX, boundingBoxFaceCentre.Y + x, boundingBoxFaceCentre.Z + y);
                                        break;
                                    case EnumCoordinate.Y:
                                        var avgPlateY = (plateBoundingBox.MinPoint.Y + plateBoundingBox.MaxPoint.Y) / 2;
                                        testPoint = new Point3D(boundingBoxFaceCentre.X + x, avgPlateY, boundingBoxFaceCentre.Z + y);
                                        break;
                                    case EnumCoordinate.Z:
                                        var avgPlateZ = (plateBoundingBox.MinPoint.Z + plateBoundingBox.MaxPoint.Z) / 2;
                                        testPoint = new Point3D(boundingBoxFaceCentre.X + x, boundingBoxFaceCentre.Y + y, avgPlateZ);
                                        break;
                                    case EnumCoordinate.Undefined:
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
                                }

                                // Matched groups are not removed from the candidate list, so a
                                // later plate can map to the same group.
                                if (!faceGroup.IsPointInFaceGroup(testPoint))
                                {
                                    continue;
                                }

                                platesPanelsAndFace.Add(new Tuple<Plate, ModelPanel, Face>(plate, panel,
                                    faceGroup.FirstOrDefault()?.Faces.FirstOrDefault()));
                                anyFaceInFaceGroup = true;
                                mappedPlates.Add(plate);
                                break;
                            }

                            // After one face of the plate matches, its remaining faces are
                            // skipped, so each plate gets at most one tuple in this pass.
                            if (anyFaceInFaceGroup)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
