using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class DeleteStiffenerHelper
    {
        /// <summary>
        /// Deletes a stiffener if it has no reference to either its Start nor End.
        /// A <see cref="ResultItem"/> containing a Completed status if done Successfully.
        /// A <see cref="ResultItem"/> containing an Error status otherwise along with
        ///  reason for not deleting in its Message property.
        /// </summary>
        public static ResultItem DeleteStiffener(Stiffener stiffener)
        {
            return DeleteStiffeners(new List<Stiffener> { stiffener });
        }
        
        /// <summary>
        /// Gets the distance in millimeters from the panel start to the given position.
        /// </summary>
        public static double GetPositionDistInMm(Panel panel, Position position)
        {
            // Zero is the fallback for every position that cannot be resolved, so zero also means
            // "unknown".
            if (position.ParentStiffener == null)
                return 0;
            // Positions on main stiffeners carry their own distance, and any structure reference
            // is ignored for them.
            if (position.ParentStiffener.Type == StiffenerType.Longitudinal)
                return position.DistanceFromPanelStartInMillimeter;
            if (position.StructureReference.ReferenceType == StructureReferenceType.Stiffener)
            {
                // Matching is by name. If the referenced stiffener is missing or has no
                // position-based path, zero is returned.
                var stiff = panel.GetAllStiffeners().FirstOrDefault(s => s.Name.Equals(position.StructureReference.PanelObjectName))
                    ?.Path as PathPositions;
                if (stiff == null)
                    return 0;
                
                // The referencing position takes the start distance of the referenced stiffener,
                // not an offset from it.
                return stiff.StartPosition.DistanceFromPanelStartInMillimeter;
            }
            if (position.StructureReference.ReferenceType == StructureReferenceType.Node)
            {
                // The curve length is in meters and is scaled to millimeters. For example, 2.5
                // becomes 2500.
                return position.StructureReference.ReferenceNode.Value.CurveLength * 1000;
            }
            if (position.StructureReference.ReferenceType == StructureReferenceType.Surface)
            {
                var curve = IntersectionHelper.FindCurveWithSeamName(panel.StiffenerTopology,
                    position.StructureReference.ReferenceSurface.Value?.ScriptableName);
                if (curve == null)
                {
                    return 0;
                }
                
                // The distance is the arc length along the panel start curve up to where it meets
                // the seam, in meters times 1000.
                var panelStartCurve = IntersectionHelper.GetPanelStartCurve(panel, panel.StiffenerTopology);
                if(panelStartCurve?.Curve == null)
                    return 0;
                var curvePoint = panelStartCurve.FindPointAtIntersectingCurve(position.StructureReference.ReferenceSurface.Value?.ScriptableName);
                if (curvePoint != null)
                    return panelStartCurve.Curve.GetArcLengthAtPoint(curvePoint.Point3D) * 1000;
            }

            return 0;
        }
        
        /// <summary>
        /// Deletes a single stiffener from its group if no other stiffener references it.
        /// A <see cref="ResultItem"/> containing a Completed status if done Successfully.
        /// A <see cref="ResultItem"/> containing an Error status otherwise along with
        ///  reason for not deleting in its Message property.
        ///
        /// <param name="forceDelete">Deletes the stiffener without any references check. Use at your own risk.</param>
        /// </summary>
        internal static ResultItem DeleteOneStiffener(Panel panel, Stiffener stiffener, bool forceDelete)
        {
            // Passing null as the removal set means any referencing stiffener blocks the delete,
            // even one that is also being deleted.
            var result = forceDelete ? new ResultItem {Status = ResultStatus.Completed} : ValidateAndClean(panel, stiffener, null);
            if (result.Status != ResultStatus.Completed)
            {
                return result;
            }

            // Only the group list is touched. The stiffener keeps its ParentGroup link, so a later
            // insert can use it.
            stiffener.ParentGroup.Stiffeners.Remove(stiffener);

            return new ResultItem {Status = ResultStatus.Completed};
        }
        
        /// <summary>
        /// Inserts the stiffener into its parent group at the desired index.
        /// </summary>
        internal static void InsertOneStiffener(Panel panel, Stiffener stiffener, int index)
        {
            // The index must lie between 0 and the group's current count. Undo relies on the index
            // recorded before deletion.
            stiffener.ParentGroup.Stiffeners.Insert(index, stiffener);
        }
        
        /// <summary>
        /// Deletes a stiffener group from the panel if none of its stiffeners are referenced by other stiffeners.
        /// A <see cref="ResultItem"/> containing a Completed status if done Successfully.
        /// A <see cref="ResultItem"/> containing an Error status otherwise along with
        ///  reason for not deleting in its Message property.
        ///
        /// <param name="forceDelete">Deletes the group without any references check. Use at your own risk.</param>
        /// </summary>
        internal static ResultItem DeleteGroup(Panel panel, StiffenerGroup group, bool forceDelete = false)
        {
            // An empty group is reported as an error rather than removed.
            if (group.Stiffeners.Count == 0)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Group of Stiffener '" + group.Name + "' has no items"
                };
            }

            // Every stiffener is checked before anything is removed, so a single blocked stiffener
            // leaves the group untouched.
            foreach (var stiff in group.Stiffeners)
            {
                var res = forceDelete ? new ResultItem {Status = ResultStatus.Completed} : ValidateAndClean(panel, stiff, null);
                if (res.Status != ResultStatus.Completed)
                {
                    return res;
                }
            }

            if (panel?.StiffenerGroups == null)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Panel and/or Stiffener-Group is not available for deletion"
                };
            }

            // Remove returns false when the group is not in this panel's list, and that is
            // reported as an error.
            var removed = panel.StiffenerGroups.Remove(group);

            var result = new ResultItem {Status = removed ? ResultStatus.Completed : ResultStatus.Error};
            if (!removed)
            {
                result.Message = "Unable to remove stiffener group '" + group.Name + "' from panel '" + panel.Name + "'";
            }

            return result;
        }
        
        /// <summary>
        /// Inserts the stiffener group into the panel at the desired index.
        /// </summary>
        internal static void InsertGroup(Panel panel, StiffenerGroup group, int index)
        {
            panel.StiffenerGroups.Insert(index, group);
        }
        
        /// <summary>
        /// Deletes multiple stiffeners which have no references to either their Starts nor Ends.
        /// A <see cref="ResultItem"/> containing a Completed status if done Successfully.
        /// A <see cref="ResultItem"/> containing an Error status otherwise along with
        ///  reason for not deleting in its Message property.
        ///
        /// <param name="stiffeners">List of stiffeners to be deleted. Must be in the same panel.</param>
        /// <param name="forceDeleteAll">Deletes all given stiffeners without any references check. Use at your own risk.</param>
        /// </summary>
        public static ResultItem DeleteStiffeners(List<Stiffener> stiffeners, bool forceDeleteAll = false)
        {
            // An empty input gives the merged result of no items. No undo scope is opened.
            if(!stiffeners.Any())
                return ResultItem.MergeResults(new List<ResultItem>());
            
            // Null stiffeners and stiffeners without a panel are dropped here. If nothing is left,
            // an empty merged result is returned and nothing is touched.
            var panels = new HashSet<Panel>(stiffeners.Select(s => s?.Panel).Where(p => p != null));
            
            if (panels.Count <= 0)
                return ResultItem.MergeResults(new List<ResultItem>());
            
            // The structural part and undo scope come from the first panel only. Callers are
            // expected to pass stiffeners from a single panel.
            var structPart = panels.First().StructuralPart;
            var affectedPanels = new List<Panel>();
            {
                using (var compositeAction = panels.First().BeginUndoScope())
                {
                    try
                    {
                        //Add all additional affecting panels (panels that have stiffeners referencing the to-be deleted stiffeners)
                        foreach (var panel in structPart.GetPanels())
                        {
                            if (panels.Contains(panel))
                                continue;
                            var anyReferenced = false;
                            foreach (var stiff in panel.GetAllStiffeners())
                            {
                                if (stiff.HasStiffenerReference(stiffeners, true))
                                    anyReferenced = true;
                            }
                            if (anyReferenced)
                                affectedPanels.Add(panel);
                        }
                        
                        
                        //Collect groups of successfully removed stiffeners for the undoRedo lambda
                        List<ResultItem> results = new List<ResultItem>();
                        Dictionary<StiffenerGroup, HashSet<Stiffener>> groupsTargeted = new Dictionary<StiffenerGroup, HashSet<Stiffener>>();
                        foreach (var stiff in stiffeners)
                        {
                            // Targets are bucketed by parent group. A stiffener listed twice lands
                            // once in its set, but the group's count comparison below relies on
                            // the sets holding only distinct stiffeners.
                            if (groupsTargeted.TryGetValue(stiff.ParentGroup, out var remainingStiffs))
                            {
                                remainingStiffs.Add(stiff);
                            }
                            else
                            {
                                groupsTargeted.Add(stiff.ParentGroup, new HashSet<Stiffener> { stiff });
                            }
                        }

                        // Hidden stiffeners of the first stiffener's panel are added to the
                        // targets of groups whose visible stiffeners are all selected. Such a
                        // group then counts as fully targeted and is removed as a group.
                        foreach (var stiff in stiffeners.First().ParentGroup.ParentPanel.GetAllStiffeners().Where(s => s.Validity == EnumValidation.Error
                                     && groupsTargeted.TryGetValue(s.ParentGroup, out var targeted) && s.ParentGroup.Stiffeners.All(g => g.Validity == EnumValidation.Error || targeted.Contains(g))))
                        {
                            if (groupsTargeted.TryGetValue(stiff.ParentGroup, out var remainingStiffs))
                            {
                                remainingStiffs.Add(stiff);
                            }
                            else
                            {
                                groupsTargeted.Add(stiff.ParentGroup, new HashSet<Stiffener> { stiff });
                            }
                        }
                        
                        Dictionary<StiffenerGroup, int> removedGroups = new Dictionary<StiffenerGroup, int>();
                        Dictionary<FacePlateGroup, List<FacePlate>> removedFacePlates = new Dictionary<FacePlateGroup, List<FacePlate>>();
                        
                        Dictionary<Stiffener, Tuple<int,
                            RelationalList<Stiffener>>> removedStiffs =
                            new Dictionary<Stiffener, Tuple<int, RelationalList<Stiffener>>>();
                        foreach (var groups in groupsTargeted)
                        {
                            // A group is removed whole only when every one of its stiffeners is
                            // targeted. Otherwise each targeted stiffener is removed singly and
                            // its index is recorded, so undo can put it back at that position in
                            // the same list.
                            if (groups.Value.Count == groups.Key.Stiffeners.Count)
                            {
                                // The group's index in its panel is stored before removal so undo
                                // can reinsert it at the same place.
                                removedGroups.Add(groups.Key, groups.Key.ParentPanel.StiffenerGroups.IndexOf(groups.Key));
                                //Store a facePlateGroup with FacePlates if stiffenerGroup is np longer a concept
                                var facePlate = groups.Key.GetParent() as FacePlate;
                                var facePlateGrp = facePlate?.ParentGroup;
                                if (facePlate != null && facePlateGrp != null && removedFacePlates.TryGetValue(facePlateGrp, out var facePlatesList))
                                {
                                    facePlatesList.Add(facePlate);
                                }
                                else if(facePlate != null && facePlateGrp != null)
                                {
                                    removedFacePlates.Add(facePlateGrp, new List<FacePlate>{facePlate});
                                }
                            }
                            else
                            {
                                foreach (var stiff in groups.Value)
                                {
                                    // The stored index is taken before any deletion. Undo
                                    // reinserts into this exact list object.
                                    removedStiffs.Add(stiff, new Tuple<int, RelationalList<Stiffener>>(groups.Key.Stiffeners.IndexOf(stiff), groups.Key.Stiffeners));
                                }
                            }
                        }
                        Dictionary<Stiffener, string> stiffNames = new Dictionary<Stiffener, string>();
                        
                        Dictionary<Stiffener, Tuple<int, RelationalList<Stiffener>>> splits =
                            new Dictionary<Stiffener, Tuple<int, RelationalList<Stiffener>>>();
                        
                        Dictionary<StiffenerGroup, int> groupSplits = new Dictionary<StiffenerGroup, int>();

                        // All removals run inside one initialization scope, so the model sees them
                        // as a batch rather than one by one.
                        using (new InitializationScope(false, false))
                        {
                            //Delete Stiffener one by one and add removedStiffs to list of results only if their delete was successful
                            foreach (var stiff in removedStiffs.Keys.Reverse())
                            {
                                //Set names as they're going to be removed for use in command.
                                stiffNames.Add(stiff, stiff.ScriptableName);
                                // Each stiffener is validated against its own panel. A failure
                                // leaves that stiffener in place and adds an Error to the merged
                                // results, while the rest still proceed.
                                var res = DeleteOneStiffener(stiff.Panel, stiff, forceDeleteAll);
                                results.Add(res);
                                if (res.Status == ResultStatus.Completed)
                                {
                                    splits.Add(stiff, removedStiffs[stiff]);
                                }
                            }
                            //Delete StiffenerGroup one by one and add removedGroups to list of results only if their delete was successful
                            foreach (var stiffgrp in removedGroups.Keys.Reverse())
                            {
                                //Set names as they're going to be removed for use in command.
                                foreach (var stiff in stiffgrp.Stiffeners)
                                {
                                    stiffNames.Add(stiff, stiff.ScriptableName);
                                }
                                var res = DeleteGroup(stiffgrp.ParentPanel, stiffgrp, forceDeleteAll);
                                results.Add(res);
                                if (res.Status == ResultStatus.Completed)
                                {
                                    groupSplits.Add(stiffgrp, removedGroups[stiffgrp]);
                                }
                            }
                        }
                        
                        // An undo action is only recorded when at least one removal succeeded.
                        if (splits.Any() || groupSplits.Any())
                        {
                            var cmd = "";
                            // This index list is assembled but not used in the command that
                            // follows.
                            var subs = removedStiffs.Values.ToList();
                            if (removedStiffs.Count > 0)
                            {
                                cmd = subs[0].Item1.ToString(CultureInfo.InvariantCulture);
                            }
                            for (int i = 1; i < subs.Count; i++)
                            {
                                cmd += ", " + subs[i].Item1;
                            }

                            var command = new StringBuilder();
                            var first = true;
                            // Lines are joined with line breaks, with no trailing break. For
                            // example, two stiffeners named A and B give "Delete(A);" on one line
                            // and "Delete(B);" on the next.
                            foreach (var removedStiff in splits.Keys.Concat(groupSplits.Keys.SelectMany(g => g.Stiffeners)))
                            {
                                if (first)
                                {
                                    first = false;
                                }
                                else
                                {
                                    command.AppendLine();
                                }
                                command.Append("Delete(" + stiffNames[removedStiff] + ");");
                            }
                            
                            
                            StiffenerUndoRedoActions.CreateCompositeStiffenersCollectionChangedUndoRedoAction(command.ToString(), "Delete stiffeners", null, splits, null, groupSplits);
                        }
                        return ResultItem.MergeResults(results);
                    }
                    catch (Exception e)
                    {
                        return new ResultItem
                        {
                            Status = ResultStatus.Error,
                            Message = e.Message,
                        };
                    }
                    finally
                    {
                        // The undo scope is completed even after an error or an early return, so
                        // partial removals stay grouped as one undoable step.
                        compositeAction.Complete();
                        // Affected panels are refreshed after the scope closes, on success or
                        // failure.
                        affectedPanels.UpdateTopologies(false, false, false, false, true);
                    }
                }
            }
        }
        
        public static string GetDeleteCommand<T>(IReadOnlyList<T> concepts) where T : Concept
        {
            // A null or empty list gives an empty command.
            if (concepts == null || concepts.Count <= 0)
            {
                return "";
            }
            var id = new StringBuilder();
            for (var i = 0; i < concepts.Count; i++)
            {
                var concept = concepts[i];
                id.Append("Delete(");
                id.Append(concept.ScriptableName);
                id.Append(");");
                if (i < concepts.Count - 1)
                {
                    id.AppendLine();
                }
            }
            return id.ToString();
        }
        
        /// <summary>
        /// Checks the panel for other stiffeners referencing the given stiffener at their start or end,
        /// ignoring those that are about to be removed as well.
        /// 
        /// <param name="panel">Panel that contains the stiffener</param>
        /// The panel that contains the stiffeners
        ///
        /// <param name="stiffener">The stiffener to delete</param>
        ///
        /// <param name="toBeRemoved">The stiffeners to be deleted, or null</param>
        ///
        /// <returns>A Completed result if no references to the stiffener were found, an Error result otherwise</returns>
        /// </summary>
        private static ResultItem ValidateAndClean(Panel panel, Stiffener stiffener, List<Stiffener> toBeRemoved)
        {
            FindReferencingStiffeners(panel, stiffener, out var stiffenersWithStartReference, out var stiffenersWithEndReference);

            // References held by stiffeners in the removal set are ignored, so stiffeners that
            // point at each other can be deleted together.
            if (stiffenersWithStartReference.Count > 0 || stiffenersWithEndReference.Count > 0)
            {
                if (toBeRemoved != null)
                {
                    //Remove all stiffeners to be deleted from the stiffenersWithStartReference and stiffenersWithEndReference collections.
                    var newStartRef = stiffenersWithStartReference.Where(stiff => !toBeRemoved.Contains(stiff)).ToList();
                    var newEndRef   = stiffenersWithEndReference.Where(stiff => !toBeRemoved.Contains(stiff)).ToList();
                    if (newStartRef.Count > 0 || newEndRef.Count > 0)
                        return new ResultItem
                        {
                            Status  = ResultStatus.Error,
                            Message = CreateErrorMessage(newStartRef, newEndRef)
                        };
                }
                else
                    return new ResultItem
                    {
                        Status  = ResultStatus.Error,
                        Message = CreateErrorMessage(stiffenersWithStartReference, stiffenersWithEndReference)
                    };
            }
            return new ResultItem {Status = ResultStatus.Completed};
        }

        /// <summary>
        /// Check for other stiffeners in the panel that use this stiffener as GeometricSupportingItem to affect its position.
        /// E.g.
        /// StiffA is positioned at certain distance from StiffB, so StiffA has StiffB as its GeometricSupportingItem.
        /// In this case StiffA is in stiffenersWithStartReference or stiffenersWithEndReference
        ///   
        /// <param name="panel">Panel that contains the stiffener</param>
        /// The panel that contains the stiffeners
        /// 
        /// <param name="stiffenersWithStartReference">Collection to be filled with stiffeners referencing the given stiffener at the stiffener start.</param>
        /// Will be filled with all found references, or empty if none were found
        ///
        /// <param name="stiffenersWithEndReference">Collection to be filled with stiffeners referencing the given stiffener at the stiffener end.</param>
        /// Will be filled with all found references, or empty if none were found
        ///</summary>
        private static void FindReferencingStiffeners(Panel panel, Stiffener stiffener, out List<Stiffener> stiffenersWithStartReference, out List<Stiffener> stiffenersWithEndReference)
        {
            stiffenersWithStartReference = new List<Stiffener>();
            stiffenersWithEndReference = new List<Stiffener>();
            var panelStiffeners = panel.GetAllStiffeners();
            foreach (var stiffenerInPanel in panelStiffeners)
            {
                // Only stiffeners with position-based paths can reference another stiffener.
                // Stiffeners with other path types are skipped.
                if (!(stiffenerInPanel.Path is PathPositions stiffPath))
                    continue;
                // Matching is by name, so any stiffener with the same name in this panel counts. A
                // null object name never matches.
                if (stiffPath.StartPosition.StructureReference != null
                    && stiffPath.StartPosition.StructureReference.ReferenceType == StructureReferenceType.Stiffener
                    && (stiffPath.StartPosition.StructureReference.PanelObjectName?.Equals(stiffener.Name) ?? false))
                {
                    stiffenersWithStartReference.Add(stiffenerInPanel);
                }
                if (stiffPath.EndPosition.StructureReference != null
                    && stiffPath.EndPosition.StructureReference.ReferenceType == StructureReferenceType.Stiffener
                    && (stiffPath.EndPosition.StructureReference.PanelObjectName?.Equals(stiffener.Name) ?? false))
                {
                    stiffenersWithEndReference.Add(stiffenerInPanel);
                }
            }
        }
        
        /// <summary>
        /// Deletes a FacePlate if no referencing stiffeners.
        /// A <see cref="ResultItem"/> containing a Completed status if done Successfully.
        /// A <see cref="ResultItem"/> containing an Error status otherwise along with
        ///  reason for not deleting in its Message property.
        /// </summary>
        internal static ResultItem DeleteFacePlate(Panel panel, FacePlate facePlate, bool forceDelete = false)
        {
            var group = facePlate.StiffenerGroup;
            // A face plate with no stiffener group, or an empty one, is reported as an error. The
            // name appears blank when the group is null.
            if (group == null || group.Stiffeners.Count == 0)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Group of Stiffener '" + group?.Name + "' has no items"
                };
            }
            foreach (var stiff in group.Stiffeners)
            {
                var res = forceDelete ? new ResultItem {Status = ResultStatus.Completed} : ValidateAndClean(panel, stiff, null);
                if (res.Status != ResultStatus.Completed)
                {
                    return res;
                }
            }
            // The group is looked up in the panel by name and owning panel rather than by
            // identity. If no match is found, the face plate delete fails.
            var grpToBeRemoved = panel.StiffenerGroups.FirstOrDefault(stiffGrp => stiffGrp.Name == group.Name && stiffGrp.ParentPanel == group.ParentPanel);
            var removed = grpToBeRemoved != null && panel.StiffenerGroups.Remove(grpToBeRemoved);
            var result = new ResultItem {Status = removed ? ResultStatus.Completed : ResultStatus.Error};
            if (!removed)
            {
                result.Message = "Unable to remove stiffener group '" + group.Name + "' from panel '" + panel.Name + "'";
            }
            return result;
        }

        /// <summary>
        /// Creates error message containing IDs of other stiffeners referencing our target stiffener
        /// </summary>
        private static string CreateErrorMessage(IReadOnlyCollection<Stiffener> startReferences,
            IReadOnlyCollection<Stiffener> endReferences)
        {
            var message = new StringBuilder();
            message.AppendLine("Could not remove stiffener.");
            if (startReferences.Count > 0)
            {
                message.AppendLine($"{startReferences.Count} stiffener(s) are referencing current stiffener as start reference: ");
                foreach (var stiff in startReferences)
                {
                    message.AppendLine(stiff.Name);
                }
            }
            if (endReferences.Count > 0)
            {
                message.AppendLine($"{endReferences.Count} stiffener(s) are referencing current stiffener as end reference: ");
                foreach (var stiff in endReferences)
                {
                    message.AppendLine(stiff.Name);
                }
            }
            message.AppendLine("Remove them before the current one.");
            return message.ToString();
        }
    }
}
