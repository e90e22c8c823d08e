using System;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Runs a script typed by the user against the current workspace.
    /// </summary>
    public static class WorkspaceServiceScriptExtensions
    {
        /// <summary>
        /// Executes the commands with the scripting service of the current workspace and returns the result; with
        /// <see cref="ScriptExecutionOptions.SupportUndo"/> the commands form one undoable step.
        /// </summary>
        public static object ExecuteScript(this IWorkspaceService workspaceService, string commands, ScriptExecutionOptions options)
        {
            var workspace = workspaceService.GetCurrentWorkspace() as IScriptableObject;
            if (workspace == null)
            {
                throw new InvalidOperationException("No workspace is open.");
            }

            using (var transaction = new UndoTransactionScope(options.SupportUndo ? workspaceService.GetCurrentWorkspace().GetUndoRedoService() : null))
            {
                try
                {
                    var result = workspace.GetScriptingService().Execute(commands);
                    transaction.Complete();
                    return result;
                }
                catch (ScriptException)
                {
                    // The statements run before the failing one stay when the options say so.
                    if (options.CompleteTransactionOnException)
                    {
                        transaction.Complete();
                    }

                    throw;
                }
            }
        }
    }
}
