/*
 * Edits the group tree of one DesignParameters root on behalf of grid entries. It finds groups by
 * exact culture-sensitive name, creates them on demand, rejects a parameter whose name another
 * parameter in the same group already has, and detaches groups left empty after a removal.
 * MoveParameterToGroup runs in one undo scope and either renames a group holding a single
 * parameter, or removes the parameter from its old group and re-adds it under the entry's current
 * group.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;
using GALDALOR.Nauticus.DesignParameters.Plugin.Properties;
using GALDALOR.Nauticus.DesignParameters.Plugin.ViewModels;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Model
{
    public class DesignParameterGroupFacade
    {
        private readonly DesignParameters _designParameterRoot;

        public DesignParameterGroupFacade(DesignParameters designParameters)
        {
            _designParameterRoot = designParameters;
        }

        /// <summary>
        /// Finds or creates the entry's group, then validates the name. A new DesignParameter is
        /// built only when the entry is not yet linked to one.
        /// </summary>
        public void AddParameterToGroupOrCreate(ParameterGridEntry parameterGridEntry)
        {
            var group = FindGroup(parameterGridEntry.GroupName);
            if (group == null)
            {
                group = AddNewGroup(parameterGridEntry.GroupName);
            }

            ValidateParameter(parameterGridEntry, group);
            
            if (parameterGridEntry.DesignParameter == null)
            {
                CreateDesignParameter(parameterGridEntry, group);
            }
        }

        private static void ValidateParameter(ParameterGridEntry newEntry, DesignParameterGroup parameterGroup)
        {
            var parameterName = newEntry.ParameterName;
            var groupName = parameterGroup.Name;

            // The entry's own parameter is excluded, so validating an entry that already exists
            // does not clash with itself. Names are compared ordinally and case-sensitively.
            if (parameterGroup.Children.Any(x =>
                string.Equals(x.DynamicName, parameterName) && !x.Equals(newEntry.DesignParameter)))
            {
                throw new ArgumentException($"This parameter already exists {parameterName} in group {groupName}");
            }
        }
        private static void CreateDesignParameter(ParameterGridEntry newEntry, DesignParameterGroup designParameterGroup)
        {
            ValidateParameter(newEntry, designParameterGroup);
            var designParameter = new DesignParameter(newEntry.ParameterName, newEntry.Expression);
            designParameterGroup.Children.Add(designParameter);
            // Linking the entry to the new parameter makes later calls to
            // AddParameterToGroupOrCreate skip creation for it.
            newEntry.DesignParameter = designParameter;
        }

        /// <summary>
        /// Removes every parameter with that name (ordinal compare) from the group and then
        /// detaches all empty groups in the root. An unknown group is ignored.
        /// </summary>
        public void RemoveParameter([NotNull] string groupName, string parameterName)
        {
            if (groupName == null) throw new ArgumentNullException("groupName");

            var group = FindGroup(groupName);

            if (group == null)
            {
                return;
            }

            // ToList takes a snapshot because the loop removes from the list it matches against.
            foreach (var parameter in group.Children.Where(x => string.Equals(x.DynamicName, parameterName)).ToList())
            {
                group.Children.Remove(parameter);
            }

            RemoveEmptyGroups();
        }

        private DesignParameterGroup FindGroup(string groupName)
        {
            var group =
            _designParameterRoot.Children.FirstOrDefault(
                x =>
                    string.Equals(x.Name, groupName, StringComparison.InvariantCulture));

            return group;
        }

        public DesignParameterGroup AddNewGroup(string groupName)
        {
            var group = new DesignParameterGroup(_designParameterRoot, groupName);
            return group;
        }

        /// <summary>
        /// destinationGroup is the group the parameter is taken out of, while
        /// parameterToMove.GroupName names the group it ends up in.
        /// </summary>
        public void MoveParameterToGroup(ParameterGridEntry parameterToMove, string destinationGroup)
        {
            using (var undoScope = _designParameterRoot.BeginUndoScope())
            {
                var destGroupCount =
                    _designParameterRoot.Children.Count(
                        x => string.Equals(x.Name, destinationGroup, StringComparison.InvariantCulture));
                
                // When the single group named destinationGroup holds only this parameter and no
                // group has the new name, the group is renamed instead of moving the parameter.
                if (destGroupCount == 1 && FindGroup(destinationGroup).Children.Count == 1 &&
                    FindGroup(parameterToMove.GroupName) == null)
                {
                    // only one, rename this group!
                    var group = FindGroup(destinationGroup);
                    // For example, if group "A" holds only "x" and the entry now names "B", group
                    // "A" is renamed "B", which also moves its script variable to "DP_B".
                    group.Name = parameterToMove.GroupName;
                }
                else
                {
                    // Otherwise the parameter is removed from the old group by name and the link
                    // is cleared. The entry's name and expression then become a fresh
                    // DesignParameter under the entry's group.
                    RemoveParameter(destinationGroup, parameterToMove.ParameterName);
                    RemoveEmptyGroups();
                    parameterToMove.DesignParameter = null;
                    AddParameterToGroupOrCreate(parameterToMove);
                }
                // Completed only after either branch has finished, so the rename or the
                // remove-and-add is recorded as one step.
                undoScope.Complete();
            }
        }

        private void RemoveEmptyGroups()
        {
            // Iterates a snapshot because groups are removed inside the loop. SetParent(null) is
            // called only on the groups that are removed.
            foreach (var group in _designParameterRoot.Children.ToList())
            {
                if (group.Children.Count == 0)
                {
                    group.SetParent(null);
                    _designParameterRoot.Children.Remove(group);
                }
            }
        }
    }
}
