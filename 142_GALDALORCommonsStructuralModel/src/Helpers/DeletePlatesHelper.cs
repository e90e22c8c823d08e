/*
 * Deletes plate groups and plates from a structural panel model and records each deletion as an
 * undoable action with a script line describing it. Public entry points check for null input and
 * dispatch on the concrete type. Whole strakes go through DeleteGroups, strake plates are bucketed
 * per parent strake by DeletePlateStrakePlates, and all other plates go through
 * DeleteGeneralPlates. Model changes run inside an InitializationScope or an undo transaction
 * scope. Undo records are built from indices captured before anything is removed. The strake paths
 * catch exceptions and return them as Error results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.UndoRedo;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class DeletePlatesHelper
    {
        /// <summary>
        /// Only PlateStrake groups can be deleted. A null group gets the same "Strake is null"
        /// message as DeleteStrake, and any other PlateGroup subtype returns an Error without
        /// touching the panel.
        /// </summary>
        public static ResultItem DeleteGroup(Panel panel, PlateGroup group)
		{
            if (group == null)
			{
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Strake is null"
                };
            }
            PlateStrake plateStrake;
            if ((plateStrake = (group as PlateStrake)) != null)
            {
                return DeleteStrakes<PlateStrake>(panel, new List<PlateStrake>() {plateStrake});
            }
            return new ResultItem
            {
                Status = ResultStatus.Error,
                Message = "Delete general plate group not implemented."
            };
        }

        public static ResultItem DeleteStrake(Panel panel, PlateStrake strake)
        {
            if (strake == null)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Strake is null"
                };
            }

            return DeleteStrakes(panel, new List<PlateStrake> { strake });
        }

        /// <summary>
        /// Any exception from DeleteGroups becomes an Error result carrying the exception text.
        /// This includes a group listed twice, which makes Dictionary.Add throw. Otherwise the
        /// result is Completed.
        /// </summary>
        public static ResultItem DeleteStrakes<T>(Panel panel, List<T> strakes) where T : PlateStrake
        {
            try
            {
                DeleteGroups(panel, strakes);
            }
            catch (Exception ex)
            {
                return new ResultItem { Status = ResultStatus.Error, Message = ex.Message };
            }
            return new ResultItem { Status = ResultStatus.Completed };
        }

        public static ResultItem DeleteAllPlateGroups(Panel panel)
        {
            try
            {
                // ToList takes a snapshot because DeleteGroups removes from panel.PlateGroups
                // while iterating over the list it receives.
                DeleteGroups(panel, panel.PlateGroups.ToList());
            }
            catch (Exception ex)
            {
                return new ResultItem { Status = ResultStatus.Error, Message = ex.Message };
            }

            return new ResultItem { Status = ResultStatus.Completed };
        }

        /// <summary>
        /// Removes the given groups, plus any panel groups whose validity is already Error, and
        /// then records one composite undo action. removedGroups maps each group's index in
        /// panel.PlateGroups, read before any removal, to the group. For example, deleting B from
        /// [A, B, C] stores {1: B} and the script "Panel.RemoveStrake(B);" using the scriptable
        /// names.
        /// </summary>
        private static void DeleteGroups<T>(Panel panel, List<T> groups) where T : PlateGroup
        {
            var removedGroups = new Dictionary<int, PlateGroup>();

            var sb = new StringBuilder();

            // Removals and the seam-name update happen inside this scope, and the undo action is
            // created only after the scope is disposed.
            using (new InitializationScope(false, false))
            {
                bool first = true;
                foreach (var group in groups)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append("\r\n");
                    }
                    // A group listed twice yields the same index, so Dictionary.Add throws here
                    // before anything has been removed.
                    removedGroups.Add(panel.PlateGroups.IndexOf(group), group);
                    sb.Append(panel.ScriptableName + ".RemoveStrake(" + group.ScriptableName + ");");
                }

                // Validity is read here, before any removal, so this picks up groups already
                // marked Error. Those not in the requested list are added to the record and the
                // script below.
                var removedConnectedGroup = panel.PlateGroups.Where(g => g.Validity == EnumValidation.Error).ToList();
                first = true;
                foreach (var group in removedConnectedGroup)
                {
                    if (!removedGroups.ContainsKey(panel.PlateGroups.IndexOf(group)))
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            sb.Append("\r\n");
                        }
                        removedGroups.Add(panel.PlateGroups.IndexOf(group), group);
                        sb.Append(panel.ScriptableName + ".RemoveStrake(" + group.ScriptableName + ");");
                    }
                }

                // Removal starts only after every index is recorded, because removing earlier
                // would shift the positions of later groups.
                foreach (var group in groups)
                {
                    panel.PlateGroups.Remove(group);
                }

                foreach (var group in removedConnectedGroup)
                {
                    panel.PlateGroups.Remove(group);
                }

                // Seam names are recalculated once, after all removals.
                panel.UpdatePlateStrakeSeamNames();
            }

            panel.CreateCompositePlateGroupsCollectionChangedUndoRedoAction(sb.ToString(), null, removedGroups);
        }

        /// <summary>
        /// Dispatches on the runtime type, checking strake plates first, then general plates, then
        /// indexed faces. The first matching check decides the path, and any other Plate subtype
        /// returns an Error.
        /// </summary>
        public static ResultItem DeletePlate(Plate plate)
        {
            if (plate == null)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Plate is null"
                };
            }

            if (plate is PlateStrakePlate)
            {
                return DeletePlateStrakePlate(plate as PlateStrakePlate);
            }
            if (plate is GeneralPlate)
            {
                return DeleteGeneralPlate(plate as GeneralPlate);
            }

            if (plate is PlateIndexedFace)
            {
                return DeletePlateIndexedFace(plate as PlateIndexedFace);
            }

            return new ResultItem
            {
                Status = ResultStatus.Error,
                Message = "Delete not implemented for indexed plates."
            };
        }

        /// <summary>
        /// Splits plates into strake plates and all others and deletes each set with its own
        /// worker. panelsToUpdate holds the distinct non-null Panel ancestors.
        /// needFullTopologyUpdate is set only when at least one strake plate is present. An empty
        /// list returns status Undefined with nothing deleted.
        /// </summary>
        public static ResultItem DeletePlates(List<Plate> plates, out List<Panel> panelsToUpdate, out bool needFullTopologyUpdate)
        {
            needFullTopologyUpdate = false;
            var result = new ResultItem { Status = ResultStatus.Undefined };

            panelsToUpdate = plates.Select(p => p.GetAncestor<Panel>()).ToList();
            panelsToUpdate = panelsToUpdate.Where(p => p != null).Distinct().ToList();
            var plateStrakePlates = plates.OfType<PlateStrakePlate>().ToList();
            if (plateStrakePlates.Count > 0)
            {
                needFullTopologyUpdate = true;
                result = DeletePlateStrakePlates(plateStrakePlates);
            }

            // Everything that is not a strake plate, including indexed faces, takes the general
            // path, and it runs even when the strake deletion above failed.
            var generalPlates = plates.Where(p => !(p is PlateStrakePlate)).ToList();
            if (generalPlates.Count > 0)
            {
                DeleteGeneralPlates(generalPlates);
                // When general plates were deleted and the strake step did not fail, the result is
                // forced to Completed. With only strake plates, the status from
                // DeletePlateStrakePlates stands.
                if (result.Status != ResultStatus.Error)
                {
                    result.Status = ResultStatus.Completed;
                    return result;
                }
            }

            // On failure, callers get an empty panel list and the message is written to the
            // console.
            if (result.Status == ResultStatus.Error)
            {
                panelsToUpdate = new List<Panel>();
                Console.WriteLine(result.Message);
            }

            return result;
        }

        private static ResultItem DeletePlateStrakePlate(PlateStrakePlate plate)
        {
            if (plate == null)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Plate is null"
                };
            }

            // A plate with no SeamEnd is accepted only when its parent group has exactly one plate
            // with Valid validity. If that plate is the strake's only plate, the worker finds the
            // counts equal and deletes the whole strake.
            if (plate.SeamEnd == null)
            {
                if (plate.ParentGroup.Plates.Count((p) => p.Validity == EnumValidation.Valid) != 1)
                    return new ResultItem
                    {
                        Status = ResultStatus.Error,
                        Message = "Cannot delete the last plate, unless it's the only plate"
                    };
            }

            return DeletePlateStrakePlates(new List<PlateStrakePlate> { plate });
        }

        private static ResultItem DeleteGeneralPlate(Plate plate)
        {
            if (plate == null)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Plate is null"
                };
            }
            DeleteGeneralPlates(new List<Plate> { plate });
            return new ResultItem { Status = ResultStatus.Completed };
        }

        /// <summary>
        /// Null or empty input returns without opening an undo scope. The transaction covers the
        /// distinct non-null panels of the plates and records one script built from all of them.
        /// </summary>
        private static void DeleteGeneralPlates(IEnumerable<Plate> plates)
        {
            if (plates == null)
            {
                return;
            }
            var plateList = plates.ToList();
            if(plateList.Count <= 0)
            {
                return;
            }
            var command = GetDeleteCommand(plateList);

            using (var scope = new ScantlingsUndoTransactionScope(new HashSet<Panel>(plateList.Select(p => p.Panel).Where(pan => pan!=null)),
                command, ScantlingsChange.PlatesOnly, PanelUpdateTypeInUndoTransaction.SetLastModified))
            {
                foreach (var plate in plateList)
                {
                    // Plates whose parent is not a PlateGroup stay in place, but they still appear
                    // in the delete command.
                    var group = plate.GetParent() as PlateGroup;
                    if (group != null)
                    {
                        group.Plates.Remove(plate);
                        // The group decides whether it must also go once the plate is removed.
                        // When it has no parent panel, the null-conditional skips removing the
                        // group.
                        if (group.DeleteGroupAfterPlateDeleted())
                        {
                            group.ParentPanel?.PlateGroups.Remove(group);
                        }
                    }
                }
                
                // Complete is reached only when every removal finished without throwing.
                scope.Complete();
            }
        }

        private static ResultItem DeletePlateIndexedFace(PlateIndexedFace plate)
        {
            if (plate == null)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Plate is null"
                };
            }

            DeleteGeneralPlates(new List<Plate>() { plate });
            return new ResultItem { Status = ResultStatus.Completed };
        }

        /// <summary>
        /// If the list holds as many plates as the strake, the whole strake is deleted through
        /// DeleteStrake. An Error from that call is rethrown as InvalidOperationException for
        /// DeletePlateStrakePlates to catch.
        /// </summary>
        private static void DeletePlates(PlateStrake group, List<PlateStrakePlate> plates)
        {
            if(plates.Count == group.Plates.Count)
            {
                var strakeResult = DeleteStrake(group.ParentPanel, group);
                if (strakeResult.Status == ResultStatus.Error)
                {
                    throw new InvalidOperationException(strakeResult.Message);
                }
                return;
            }

            var removedPlates = new Dictionary<int, Plate>();
            using (new InitializationScope(false, false))
            {
                // Only plates with a SeamEnd are recorded and removed; one without is kept in this
                // partial path. Every index is captured before the next loop removes anything, so
                // the indices refer to the original order.
                foreach (var plate in plates)
                {
                    if (plate.SeamEnd != null)
                    {
                        removedPlates.Add(group.Plates.IndexOf(plate), plate);
                    }
                }

                foreach (PlateStrakePlate plate in plates)
                {
                    if (plate.SeamEnd != null)
                    {
                        group.Plates.Remove(plate);
                    }
                }
            }

            group.UpdatePlateSeamNames();
            // The script lists the recorded indices, comma-separated, in dictionary order.
            // Removing plates at 2 and 5 gives "Strake.DeletePlates(2, 5);". With nothing recorded
            // it becomes "Strake.DeletePlates();" and an undo action is still created.
            string indexes = "";
            var keys = removedPlates.Keys.ToList();
            if (removedPlates.Count > 0) indexes = keys[0].ToString(CultureInfo.InvariantCulture);
            for (int index = 1; index < keys.Count; index++)
            {
                indexes += ", " + keys[index];
            }

            group.CreateCompositePlatesCollectionChangedUndoRedoAction(group.ScriptableName + ".DeletePlates(" + indexes + ");", null, removedPlates);
        }

        /// <summary>
        /// Buckets plates by their parent PlateStrake so each strake is processed once. Plates
        /// whose parent is not a PlateStrake are dropped without error.
        /// </summary>
        private static ResultItem DeletePlateStrakePlates(List<PlateStrakePlate> plates)
        {
            try
            {
                var dict = new Dictionary<PlateStrake, List<PlateStrakePlate>>();
                foreach (PlateStrakePlate plate in plates)
                {
                    if (plate.ParentGroup is PlateStrake)
                    {
                        if (dict.ContainsKey((plate.ParentGroup as PlateStrake)))
                        {
                            dict[(plate.ParentGroup as PlateStrake)].Add(plate);
                        }
                        else
                        {
                            dict.Add((plate.ParentGroup as PlateStrake), new List<PlateStrakePlate>() { plate });
                        }
                    }
                }

                var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>() as IUndoRedoService;
                // All per-strake undo actions are created inside this one transaction. The finally
                // ends the transaction even when a strake throws, and the outer catch then turns
                // the exception into an Error result. Strakes processed before the failure are not
                // restored by this method.
                undoRedoService.BeginUndoTransaction(String.Empty, null);
                try
                {
                    foreach (var keyPair in dict)
                    {
                        DeletePlates(keyPair.Key, keyPair.Value);
                    }
                }
                finally
                {
                    undoRedoService.EndUndoTransaction();
                }
            }
            catch (Exception ex)
            {
                return new ResultItem { Status = ResultStatus.Error, Message = ex.Message };
            }
            return new ResultItem { Status = ResultStatus.Completed };
        }

        /// <summary>
        /// Builds one "Delete(name);" statement per concept, separated by Environment.NewLine with
        /// none after the last. For example, P1 and P2 give "Delete(P1);" and "Delete(P2);" on two
        /// lines. Null or empty input yields an empty string.
        /// </summary>
        public static string GetDeleteCommand<T>(IReadOnlyList<T> concepts) where T : Concept
        {
            if (concepts == null || concepts.Count <= 0)
            {
                return "";
            }
            var deleteCommand = new StringBuilder();
            for (int i = 0; i < concepts.Count; i++)
            {
                var concept = concepts[i];
                deleteCommand.Append("Delete(");
                deleteCommand.Append(concept.ScriptableName);
                deleteCommand.Append(");");
                if (i < concepts.Count - 1)
                {
                    deleteCommand.AppendLine();
                }
            }

            return deleteCommand.ToString();
        }

        /// <summary>
        /// Builds "RemoveStrake" statements separated by "\r\n", naming the first distinct non-null
        /// Panel ancestor on every line. First throws if no plate has a Panel ancestor. Strakes are
        /// not deduplicated, so two plates of strake S produce two identical lines.
        /// </summary>
        public static string GetDeletePlateStrakeCommand(List<PlateStrakePlate> plateStrakePlateList)
        {
            if (plateStrakePlateList == null || plateStrakePlateList.Count <= 0)
            {
                return ""; 
            }
            var panels = plateStrakePlateList.Select(b => b.GetAncestor<Panel>()).ToList().Where(b => b != null).Distinct().ToList();
            var panel = panels.First();

            var plateStrakes = plateStrakePlateList
                .Where(b => b.ParentGroup is PlateStrake)
                .Select(b => b.ParentGroup as PlateStrake).ToList();
            var first = true;
            var sb = new StringBuilder();
            foreach (var strake in plateStrakes)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append("\r\n");
                }

                sb.Append(panel.ScriptableName + ".RemoveStrake(" + strake.ScriptableName + ");");
            }
            return sb.ToString();
        }
    }
}
