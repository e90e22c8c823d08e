/*
 * Offers a check that, for a parametric workspace item whose referenced parameters have changed,
 * asks the user through a modal warning whether to update the model from the new values or drop
 * all parameter references. Items that are not parametric, or that are already in sync, are left
 * untouched.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;

namespace GALDALOR.Commons.Plugin.Model
{
	public static class IWorkspaceItemParameterDependencyCheck
	{
		public static void CheckParameterDependencies(this IWorkspaceItem workspaceItem)
		{
			IParametricWorkspaceItem parametricWorkspaceItem = workspaceItem as IParametricWorkspaceItem;
			if (parametricWorkspaceItem == null)
			{
				return;
			}

			if (!parametricWorkspaceItem.IsInSyncWithParameterValues())
			{
				string name = GetName(workspaceItem);

				if (MessageBox.Show("One or more objects in '" + name + "' are referring to vessel parameters or yz grid positions that have been modified since the model was last accessed.\r\n\r\n" +
					"Update model according to these changes and keep references?\r\n\r\n" +
					"Answering 'no' will remove all references and keep the model unchanged.", name + ": References are modified", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
				{
					parametricWorkspaceItem.UpdateFromParameters();
				}
				else
				{
					parametricWorkspaceItem.DeParameterize();
				}
			}
		}

		/// <summary>
		/// The prompt uses Name, falling back to ScriptableName when Name is null or empty.
		/// </summary>
		private static string GetName(IWorkspaceItem workspaceItem)
		{
			if (!string.IsNullOrEmpty(workspaceItem.Name))
			{
				return workspaceItem.Name;
			}

			return workspaceItem.ScriptableName;
		}
	}
}
