using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Model
{
    public static class IWorkspaceItemParameterDependencyCheck
    {
        /// <summary>
        /// Check whether any object in the workspace object has parameter dependencies on shared vessel parameters,
        /// and if so, check if these dependencies are in sync, ie. the object values are in sync with the shared vessel
        /// parameter values. If they are not in sync, the user is asked if they want the objects to sync according
        /// to the current shared vessel parameter values. If the user selects yes, the objects are updated to be in
        /// sync with vessel parameters, and all references are kept. Otherwise, all vessel parameter references are
        /// removed from the model and the model objects remain unchanged.
        /// </summary>
        /// <param name="workspaceItem"></param>
        public static void CheckParameterDependencies(this IWorkspaceItem workspaceItem)
        {
            // Items that do not implement IParametricWorkspaceItem are left as they are, and no
            // prompt appears.
            var parameterSwitch = workspaceItem as IParametricWorkspaceItem;
            if (parameterSwitch == null) //for model not complying wit new switch interface
                return;

            // The prompt appears only when the item reports being out of sync. The message box
            // blocks until the user answers.
            if (!parameterSwitch.IsInSyncWithParameterValues())
            {
                string name = GetName(workspaceItem);
                var updateInSync =
                    MessageBox.Show(
                        "One or more objects in '" + name + "' are referring to vessel parameters or yz grid positions that have " +
                        "been modified since the model was last accessed.\r\n\r\n" +
                        "Update model according to these changes and keep references?\r\n\r\n" +
                        "Answering 'no' will remove all references and keep the model unchanged.",
                        name + ": References are modified", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                // Yes keeps the references and updates values from the parameters. No, the only
                // other button, removes the references and leaves the values unchanged.
                if (updateInSync == MessageBoxResult.Yes)
                {
                    parameterSwitch.UpdateFromParameters();
                }
                else
                {
                    parameterSwitch.DeParameterize();
                }
            }
        }

        /// <summary>
        /// Support to access items based on scriptable name. Needed for dependency check.
        /// If name is empty, use scriptable name.
        /// </summary>
        /// <param name="workspaceItem"></param>
        /// <returns></returns>
        private static string GetName(IWorkspaceItem workspaceItem)
        {
            // Name takes precedence, and ScriptableName is used when Name is null or empty.
            return string.IsNullOrEmpty(workspaceItem.Name) ? workspaceItem.ScriptableName : workspaceItem.Name;
        }
    }
}
