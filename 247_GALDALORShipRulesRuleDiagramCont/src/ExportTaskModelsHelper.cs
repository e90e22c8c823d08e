/*
 * Exports a task model's scripts and the registry's rulebases, then records the export in the
 * ExportedTaskLibrary. ExportCurrent finds the model that owns a named task script and runs its
 * first session through start, script export and end, in that order. It then exports rulebases and
 * adds a library entry unless an equal one is already present. ExportCurrentAsync runs the same
 * work on a thread-pool thread. LoadProject and BindData open a project and load its rulebases,
 * interfaces, user data and task models into the registry.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using GALDALOR.ShipRules.RuleDiagram.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.RuleDiagram.Controls;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class ExportTaskModelsHelper
    {
        public static async Task ExportCurrentAsync(Registry registry,
                                                    string taskModelFileName,
                                                    string fileNameAndPath,
                                                    bool includeTestScript,
                                                    int revId,
                                                    Session session=null)
        {
            // The returned task completes when ExportCurrent finishes, and its exceptions surface
            // when the task is awaited. These include the FileNotFoundException thrown by the
            // model lookup.
            await Task.Run(() =>
            {
                ExportCurrent(registry, taskModelFileName, fileNameAndPath, includeTestScript, revId, session);
            });
        }

        public static void ExportCurrent(Registry registry, 
                                         string taskModelFileName,
                                         string fileNameAndPath,
                                         bool includeTestScript,
                                         int revId,
                                         Session session=null)
        {
            string fileDir = Path.GetDirectoryName(fileNameAndPath);
            string exportFileName = Path.GetFileNameWithoutExtension(fileNameAndPath);
            string exportFileNameExt = Path.GetExtension(fileNameAndPath).ToLower();
            string projectDir = registry.RuleProjectManager.CurrentProject.ProjectDirectory;

            TaskDiagramModel model = FindTaskModelFromTaskInputName(registry, taskModelFileName);
            // A model without sessions exports nothing.
            if (model == null || model.TaskSessions.Count == 0)
            {
                return;
            }

            // The first session becomes the model's current session, whichever session's script
            // matched taskModelFileName.
            TaskSession nonTestSession = model.TaskSessions[0];
            model.SelectSessionByFileName(nonTestSession.ScriptFile);

            // Without a caller session, a new one is built from the model with DoClearRulebases
            // set to false. A caller session is reused instead, after the dynamic types of all its
            // service namespaces are cleared.
            if (session == null)
            {
                session = new Session();
                session.DoClearRulebases = false;
                session.TaskSession = model.CurrentSession; //task session needed to setup test script
                session.Model = model;
                session.Registry = registry;
            }
            else
            {
                DynamicTypeHelper.ClearTypes(session.RuleServiceClient.GetAllNamespaces());
            }

            // Start, script export and end run in this order on the same session, before the
            // rulebases are exported.
            session.StartSession(true, revId);
            session.ExportScripts(model, projectDir, fileDir, exportFileName, false, revId);
            session.EndSession();

            registry.ExportRulebases();

            ExportedTask newTask = new ExportedTask()
            {
                ProjectName = registry.RuleProjectManager.CurrentProject.Name,
                TaskTest = taskModelFileName,
                TaskXml = model.FilePath,
                ExportedName = Path.GetFileNameWithoutExtension(fileNameAndPath),
                NewProjName = RuleService.NewProjectName
            };
            
            ExportedTaskLibrary library = ExportedTaskLibrary.Load();

            // Contains keeps duplicate entries out, and Save runs only when an entry was added.
            if(!library.Contains(newTask))
            {
                library.Add(newTask);
                library.Save();
            }
        }

        /// <summary>
        /// Loads each task model in the current project and returns the first one with a session
        /// whose script file name, without directory or extension, equals taskFileName exactly. For
        /// example, Scripts/Load.tst matches Load. When none matches, it logs the name and throws
        /// FileNotFoundException rather than returning null.
        /// </summary>
        public static TaskDiagramModel FindTaskModelFromTaskInputName(Registry registry, string taskFileName)
        {
            foreach (string filePath in registry.RuleProjectManager.CurrentProject.GetTaskModelPaths())
            {
                string projDir = "";
                TaskDiagramModel model = registry.TaskModelManager.GetTaskModelFromFilename(registry.RuleProjectManager.CurrentProject.ProjectDirectory, filePath, ref projDir);
                if (model.TaskSessions.Exists(delegate(TaskSession taskSession) { return Path.GetFileNameWithoutExtension(taskSession.ScriptFile) == taskFileName; }))
                {
                    return model;
                }
            }
            Console.WriteLine("Could not find task model for task file name: " + taskFileName);
            throw new FileNotFoundException("File not found", taskFileName);
        }

        public static void LoadProject(Registry registry, string path)
        {
            registry.RuleProjectManager.OpenProject(path);
            registry.LoadAllRulebasesTablesAndInterfaces();
            registry.LoadUserLocalData();
        }

        /// <summary>
        /// Loads every task model path through the registry; the returned models are not kept here.
        /// </summary>
        public static void BindData(Registry registry)
        {
            foreach (string filePath in registry.RuleProjectManager.CurrentProject.GetTaskModelPaths())
            {
                registry.GetTaskModelFromFilename(filePath);
            }
        }
    }
}
