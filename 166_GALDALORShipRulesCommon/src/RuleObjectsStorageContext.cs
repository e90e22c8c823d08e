/*
 * Static helpers that read the HDF5 path and group from the execution context, wrap context
 * variables as collections for the reading tasks, and write results to the root context. GetPath,
 * GetGroupPath and GetRuleObjectsContainer throw a MelvenixException when the value they need is
 * missing.
 */
namespace GALDALOR.ShipRules.Common
{
    using Weldetec.TaskExecution;
    using System.Collections;
    using System.Collections.Generic;

    internal static class RuleObjectsStorageContext
    {
        #region Static Methods

        /// <summary>
        /// The argument is a group name or the name of a context variable holding one. If empty,
        /// the HDF5Group variable is used; if a variable by that name exists, its string value is
        /// used; otherwise the text itself is the group name. Example: "Plates" with no such
        /// variable returns "Plates", while a non-string variable gives null and throws.
        /// </summary>
        internal static string GetGroupPath(IExecutionContext context, string groupNameOrVariableName)
        {
            string groupName = groupNameOrVariableName;
            if (groupNameOrVariableName == null || groupNameOrVariableName.Length <= 0)
            {
                groupName = context["HDF5Group"] as string;
            }
            else if (context.HasVariable(groupNameOrVariableName))
            {
                groupName = context[groupNameOrVariableName] as string;
            }
            if( groupName == null )
            {
                throw new GALDALOR.Common.MelvenixException("Rule Objects Storage: Group path is not set on context!");
            }
            return groupName;


        }
        internal static ObjectEnumerator GetObjectEnumerator(IExecutionContext context, string collectionVariableName)
        {
            ObjectEnumerator objectEnum = new ObjectEnumerator(context[collectionVariableName]);
            if (objectEnum == null)
            {
                throw new GALDALOR.Common.MelvenixException("Rule Objects Storage: " + collectionVariableName + " collection is not set on context!");
            }
            return objectEnum;
        }

        /// <summary>
        /// The variable must hold an IList, which the returned container wraps.
        /// </summary>
        internal static RuleObjectsContainer GetRuleObjectsContainer(IExecutionContext context, string listVariableName)
        {
            IList items = context[listVariableName] as IList;

            if (items == null)
            {
                throw new GALDALOR.Common.MelvenixException("Rule Objects Storage: " + listVariableName + " IList instance is not set on context!");
            }
            return new RuleObjectsContainer(items);
        }

        /// <summary>
        /// Uses the root context when present, so the value is visible beyond the current scope.
        /// </summary>
        public static void SetToRootContext(Weldetec.TaskExecution.IExecutionContext context, string name, object value)
        {
            if (context.RootContext != null)
            {
                context.RootContext[name] = value;
            }
            else
            {
                context[name] = value;
            }
        }
        public static string GetPath(Weldetec.TaskExecution.IExecutionContext context)
        {
            string path = context["HDF5Path"] as string;
            // Whitespace-only counts as unset.
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new GALDALOR.Common.MelvenixException("HDF5Path not set!");
            }
            return path;
        }
        #endregion Static Methods
    }
}
