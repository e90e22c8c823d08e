/*
 * Creates a new geometry part in the current workspace under the given name, with a file name
 * suggested by the plugin workspace plus a ".geometry" extension. It then records a script line
 * for undo/redo and selects the part. The current workspace must be a CompositeConcept or the cast
 * throws. When it is not a PluginWorkspace, the null suggestion leaves the file name as just
 * ".geometry".
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public class CreateGeometryPartCommand
    {
        public static GeometryPartConcept Create(string name)
        {
            GeometryPartConcept result;
            using (_ = new InitializationScope())
            {
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                var pluginWorkspace = workspaceService.CurrentWorkspace as PluginWorkspace;

                result = workspaceService.CreateConcept<GeometryPartConcept>(
                    (CompositeConcept)workspaceService.CurrentWorkspace,
                    name);
                result.Name = name;
                result.FileName = pluginWorkspace?.SuggestFileName(name) + ".geometry";
                result.Name = name;
            }
            result.CreateNewInstanceUndoRedoAction($"{result.ScriptableName} = CreateGeometryPart(\"{result.Name}\");");
            result.SetObjectAsSelected();

            return result;
        }
    }
}
