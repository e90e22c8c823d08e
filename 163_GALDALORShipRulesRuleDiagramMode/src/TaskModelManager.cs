/*
 * Keeps the in-memory list of loaded task diagram models and creates, loads, looks up and unloads
 * them. A file name given without an extension gets the diagram extension before it is stored or
 * compared. A lookup first searches the loaded list by resolved absolute path and only then
 * deserializes the model from XML. A loaded model has its view back-reference, parent/child
 * relations and revision state set up before it joins the list. The same list feeds the flattened
 * revision listing and the pass that refreshes links on every root view and revision view.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.ShipRules.Common.Model.Revisions;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    [XmlInclude(typeof(TaskItem))]
    [XmlInclude(typeof(TaskItemType))]
    [XmlInclude(typeof(RuleItem))]
    [XmlInclude(typeof(ModelViewItem))]
    [XmlInclude(typeof(ModelView))]
    [XmlInclude(typeof(TaskDiagramModel))]
    public class TaskModelManager
    {
        public RevisionManager RevisionManager { get; set; }

        public TaskModelManager()
        {
        }

        // List of TaskModels
        public List<TaskDiagramModel> DiagramModels { get; set; } = new List<TaskDiagramModel>();

        /// <summary>
        /// Returns null for a null name. Otherwise it registers an empty model with a medium root
        /// view, without touching the disk or checking whether a model with that path is already
        /// loaded.
        /// </summary>
        public TaskDiagramModel CreateTaskModel(string filename)
        {
            if (filename == null)
            {
                return null;
            }

            filename = CheckExtension(filename);

            TaskDiagramModel model = new TaskDiagramModel { FilePath = filename };
            model.RootModelView = new ModelView(model, ModelView.EnumModelViewSize.M);
            DiagramModels.Add(model);
            return model;
        }

        /// <summary>
        /// The extension is appended only when Path.GetExtension finds none: "hull" becomes "hull."
        /// plus the extension, "hull." just gets the extension, and "hull.xml" comes back
        /// unchanged.
        /// </summary>
        private static string CheckExtension(string filename)
        {
            string strExtension = Path.GetExtension(filename);
            if (String.IsNullOrEmpty(strExtension))
            {
                if (!filename.EndsWith("."))
                    filename = filename + ".";
                filename = filename + TaskDiagramModel.FileExtension;
            }
            return filename;
        }

        public TaskDiagramModel GetTaskModelFromFilename(string directoryName, string filename, ref string message)
        {
            if (filename == null)
                return null;

            TaskDiagramModel diagram = null;

            foreach (var model in DiagramModels)
            {
                // Both paths are resolved against the same directory and compared ignoring case,
                // so a stored relative path still matches a given name that lacks its extension.
                if (String.Compare(RuleProjectManager.AbsolutePath(directoryName, model.FilePath),
                                RuleProjectManager.AbsolutePath(directoryName, CheckExtension(filename)), true) == 0)
                {
                    diagram = model;
                    break;
                }
            }

            if (diagram == null)
            {
                // On a load failure the exception text goes to message and null is returned. When
                // the model is found or loaded, message is left as passed in.
                try
                {
                    diagram = LoadFromFile(directoryName, filename);
                }
                catch (Exception e)
                {
                    message = "An error occured while loading task diagram : " + e.Message;
                }
            }

            return diagram;
        }

        public TaskDiagramModel LoadFromFile(string projectDirectory, string filenameParam)
        {
            string filenameWithExtension = CheckExtension(filenameParam);

            // XmlSerializer Deserialize
            string FilePath = RuleProjectManager.AbsolutePath(projectDirectory, filenameWithExtension);
            XmlSerializer serializer = new XmlSerializer(typeof(TaskDiagramModel));

            FileStream fs;
            TaskDiagramModel model = null;
            FileInfo fileTemp;
            // The file is copied to a fresh temp file with read-only cleared, and the serializer
            // reads that copy rather than the project file.
            FileInfo fileOriginal = new FileInfo(FilePath);
            if (fileOriginal.Exists)
            {
                fileTemp = fileOriginal.CopyTo(Path.GetTempFileName(), true);
                fileTemp.IsReadOnly = false;
                fs = new FileStream(fileTemp.FullName, FileMode.Open);
            }
            else
            {
                throw new FileNotFoundException($"File not found. {FilePath}", FilePath);
            }
            // call CreateTaskModel(filename) instead to create a model
            try
            {
                model = (TaskDiagramModel)serializer.Deserialize(fs);
                // FilePath keeps the relative name with its extension, which is how lookups later
                // resolve it against a directory.
                model.FilePath = filenameWithExtension;
                fs.Close();
                fileTemp.Delete();
            }
            finally
            {
                // Set-up runs only for a model that deserialized; if Deserialize throws, model
                // stays null and the exception propagates past this block.
                if (model != null)
                {
                    model.RootModelView.Model = model;
                    // Call UpdateRelations to set up Parent/Children relationships
                    model.RootModelView.UpdateRelations();
                    DiagramModels.Add(model);
                    model.InitializeRevision();
                }
            }

            return model;
        }

        public void RemoveSessionByFileName(string taskFileName, string scriptFileName)
        {
            // Requires a loaded model whose path contains taskFileName, because a null lookup
            // result would make the next call throw.
            var taskModel = FindModelByFileName(taskFileName);
            taskModel.RemoveSessionByFileName(scriptFileName);
        }

        public TaskDiagramModel FindModelByFileName(string taskFileName)
        {
            // Matches by substring on FilePath and returns the first model in load order, so
            // "deck.task" would also match "subdeck.task".
            return DiagramModels.FirstOrDefault(model =>
            {
                return model.FilePath.Contains(taskFileName);
            });
        }

        public void ExportScripts(string session, string path, string startupFileName)
        {
            return;
        }

        public void UnloadAllTaskModels()
        {
            DiagramModels.Clear();
        }

        public List<TaskModelRevision> GetTaskModelsRevisions()
        {
            List<TaskModelRevision> taskModelRevisions = new List<TaskModelRevision>();
            // Adds one entry for each model's baseline and one for each stored revision, all
            // tagged with the model name. Two models, one of them with three revisions, give 1 + 3
            // + 1 = 5 entries.
            foreach (var diagram in DiagramModels)
            {
                TaskModelRevision taskModelRevision = new TaskModelRevision
                {
                    RevisionDescription = diagram.BaselineRevisionDescription,
                    RevisionId = diagram.BaselineRevisionId,
                    TaskModelName = diagram.TaskDiagramModelName
                };
                taskModelRevisions.Add(taskModelRevision);
                // add all the revisions of the model
                if (diagram.RevisionModels != null)
                {
                    taskModelRevisions.AddRange(diagram.RevisionModels.Select(rev =>
                        new TaskModelRevision
                        {
                            RevisionDescription = rev.RevisionDescription,
                            RevisionId = rev.RevisionId,
                            TaskModelName = diagram.TaskDiagramModelName
                        }));
                }
            }
            return taskModelRevisions;
        }

        public void UpdateTaskModelRevisions(string projectDirectory)
        {
            // Handle the unlikely situation that the application has loaded somewhere else and the tasks are unloaded from the UI
            // and a few moments later new tasks are automatically loaded. If this situation occurs waiting a few moments should solve the 
            // problem - otherwise this probably should be taken into account.
            int nCount = 0;
            while (true)
            {
                // The first model's root view is refreshed here once and then again as the first
                // item of the loop.
                if (DiagramModels.Any())
                    DiagramModels[0].RootModelView.UpdateLinks(this, RevisionManager, projectDirectory);
                long beginCount = DiagramModels.LongCount();
                // Any exception restarts the whole pass from the first model, so earlier models
                // are refreshed again. The log line reports the list count before and after,
                // whatever caused the exception.
                try
                {
                    foreach (var diagram in DiagramModels)
                    {
                        diagram.RootModelView.UpdateLinks(this, RevisionManager, projectDirectory);
                        // Like the revision listing, this loop skips a RevisionModels that is
                        // null.
                        if (diagram.RevisionModels != null)
                        {
                            foreach (var revision in diagram.RevisionModels)
                            {
                                revision.RevisionRootModelView.UpdateLinks(this, RevisionManager, projectDirectory);
                            }
                        }
                    }
                }
                catch 
                {
                    long endCount = DiagramModels.LongCount();
                    Console.WriteLine($"Error in UpdateTaskModelRevisions: number of models within DiagramModels have been increased from {beginCount} to {endCount} within a foreach loop!");
                    nCount++;
                    // At most five passes run: the fifth failure reaches break with nCount at 5,
                    // and any pass that completes breaks at once.
                    if (nCount < 5)
                    {
                        continue;
                    }
                }
                break;
            }
        }

    }

    /// <summary>
    /// One row of the revision listing; a model's baseline and its revisions share TaskModelName
    /// and differ by RevisionId.
    /// </summary>
    public class TaskModelRevision
    {
        public int RevisionId { get; set; }
        public string RevisionDescription { get; set; }
        public string TaskModelName { get; set; }
    }
}
