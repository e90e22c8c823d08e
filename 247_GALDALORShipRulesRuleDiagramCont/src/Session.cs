/*
 * Runs one rule-engine session for a task diagram model. It creates a RuleServiceClient, either in
 * its own AppDomain or in process when exporting, then loads references, interfaces, tables and
 * rulebases and builds the assemblies. RunTaskModel and the export methods then work through that
 * client. StartSession must therefore run before they are called. Errors and progress go into an
 * observable message list, and adds and clears on it are marshalled to the UI dispatcher. The
 * export methods change the revision manager's current revision, which the rest of the application
 * shares.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Compiler;
using GALDALOR.ShipRules.Common.Model.Revisions;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class Session
    {
        // for running the rule engine..
        private AppDomain _ruleServiceDomain = null;
        /// <summary>
        /// Replaced each time NewRuleServiceClient runs; the public property is read-only and
        /// always returns the newest client.
        /// </summary>
        private RuleServiceClient _ruleServiceClient = null;
        private RuleServiceClientCallbacks _ruleServiceClientCallbacks = null;
        /// <summary>
        /// When true, BuildAndLoadAssemblies clears the client's rulebases again once the
        /// assemblies are built.
        /// </summary>
        private bool _doClearRulebases = true;
        /// <summary>
        /// Only read in NewRuleServiceClient, so a change takes effect with the next client that is
        /// created.
        /// </summary>
        private bool _setForceGenerateExecuteScript = false;
        private TaskDiagramModel _model = null;

        public TaskSession TaskSession{ get; set; }
        public AppDomain RuleServiceDomain { get { return _ruleServiceDomain; } set { _ruleServiceDomain = value; } }
        public RuleServiceClient RuleServiceClient { get { return _ruleServiceClient; } }
        public RuleServiceClientCallbacks RuleServiceClientCallbacks { get { return _ruleServiceClientCallbacks; } set { _ruleServiceClientCallbacks = value; } }
        public bool DoClearRulebases { get { return _doClearRulebases; } set { _doClearRulebases = value; } }
        public bool SetForceGenerateExecuteScript { get { return _setForceGenerateExecuteScript; } set { _setForceGenerateExecuteScript = value; } }
        public GALDALOR.Nauticus.Hull.Basis.IProgress ProgressReporter { get; set; }
        /// <summary>
        /// Receives the console output of each client this session creates, including the one built
        /// in ExportScripts.
        /// </summary>
        private ClientTextBufferFlowDoc _serviceOutput = new ClientTextBufferFlowDoc();
        public ClientTextBufferFlowDoc ServiceOutput { get { return _serviceOutput; } set { _serviceOutput = value; } }
        /// <summary>
        /// Linked to _editorOutput in the constructor. Assigning EditorOutput later does not change
        /// the writer's ClientBuffer.
        /// </summary>
        private ServerStringWriter _editorStringWriter = new ServerStringWriter();
        public ServerStringWriter EditorStringWriter { get { return _editorStringWriter; } set { _editorStringWriter = value; } }
        private ClientTextBufferFlowDoc _editorOutput = new ClientTextBufferFlowDoc();
        public ClientTextBufferFlowDoc EditorOutput { get { return _editorOutput; } set { _editorOutput = value; } }
        // message list
        private ObservableCollection<GALDALOR.Common.Message> _messageList = new ObservableCollection<GALDALOR.Common.Message>();

        /// <summary>
        /// The collection may be bound to UI, so changes off the UI thread go through
        /// Dispatcher.Invoke, which blocks until the item is added. With no Application, the
        /// null-conditional check yields null, and null == false is false, so the item is added
        /// directly.
        /// </summary>
        private void MessageAdd(GALDALOR.Common.Message msg)
        {
            if (Application.Current?.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(() => _messageList.Add(msg));
            }
            else
            {
                _messageList.Add(msg);
            }
        }

        /// <summary>
        /// Uses the same dispatcher rule as MessageAdd, so clears and adds reach the list in call
        /// order.
        /// </summary>
        private void MessageClear()
        {
            if (Application.Current?.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(() => _messageList.Clear());
            }
            else
            {
                _messageList.Clear();
            }
        }

        public ObservableCollection<GALDALOR.Common.Message> MessageList { get{ return _messageList; } set { _messageList = value; } }

        /// <summary>
        /// Always returns the shared singleton; the setter ignores any value it is given.
        /// </summary>
        public Registry Registry { get { return Controls.Registry.GetInstance(); } set { } }

        public TaskDiagramModel Model 
        { 
            get 
            { 
                return _model; 
            } 
            set 
            { 
                _model = value;
            } 
        }
        /// <summary>
        /// Passes through to the model. Without a model the getter returns an empty string and the
        /// setter drops the value.
        /// </summary>
        public string DebugCondition
        {
            get
            {
                if (_model != null)
                    return _model.DebugCondition;
                return "";
            }
            set
            {
                if (_model != null)
                    _model.DebugCondition = value;
            }
        }

        public Session()
        {

            _editorStringWriter.ClientBuffer = _editorOutput;
        }

        /// <summary>
        /// The order matters. Dynamic types and compiler status are reset first. References and
        /// namespaces come before the interfaces and tables that compile against them. Rulebases
        /// are cleared before loading so earlier ones do not pile up. Without a model nothing is
        /// loaded.
        /// </summary>
        private void BuildAndLoadAssemblies(RuleServiceClient client)
        {
            if (_model == null)
                return;
            DynamicTypeHelper.ClearTypes();
            client.CompilerStatus.Reset();
            //Load references - Rules, Services etc..
            client.AddReferences(_model.GetReferences());
            client.AddNamespaces(_model.GetNamespaces());
            //Load Interfaces - Rules, Services etc..
            LoadAllInterfaces(client, Registry, _model);
            LoadAllTables(client, Registry, _model);

            //Load RuleBases
            client.ClearRuleBases();
            LoadAllRulebases(client, Registry, _model);
            client.BuildAndLoadAssemblies();

            if (_doClearRulebases)
                client.ClearRuleBases();
        }

        /// <summary>
        /// Clears the message list, creates a fresh client (ending any earlier domain), sets the
        /// revision context when revId is 0 or more, then builds. Any exception is recorded as an
        /// Error message and is rethrown only when throwExceptionOnFail is true.
        /// </summary>
        public void StartSession(bool throwExceptionOnFail = false, int revId = -1)
        {
            try
            {
                MessageClear();
                MessageAdd(new GALDALOR.Common.Message($"Session Started {DateTime.Now.ToLongTimeString()}", "", GALDALOR.Common.MessageType.Information));
                if (RuleService.IsPrecompileMode)
                    Console.WriteLine("Start precompile mode session ...");
                else
                    Console.WriteLine("Start Session ...");
                ProgressReporter?.ReportProgress(10 ,"Start session. Make interfaces, tables and rules.");
                NewRuleServiceClient(ProjectName(Registry));

                // When TaskSession is null, a client is still created, but nothing is loaded or
                // built.
                if (RuleServiceClient != null && TaskSession != null)
                {
                    if (revId >= 0)
                    {
                        var revMan = Registry.RevisionManager;
                        revMan.SetCurrentProject(Registry.RuleProjectManager.CurrentProject.ProjectDirectory,
                            Registry.RuleProjectManager.CurrentProject.Name);
                        // An id greater than 190001 is first resolved through ship data. If that
                        // succeeds, revId becomes the manager's current revision id. For example,
                        // 200105 is replaced by CurrentRevisionId; a failed lookup keeps 200105.
                        if (revId > 190001)
                        {
                            var revisionItem2 = revMan.SetCurrentRevisionFromShipData(revId);
                            if (revisionItem2)
                                revId = revMan.CurrentRevisionId;
                        }

                        // Only a non-negative result is added to the context, so a revision that
                        // cannot be resolved leaves no rev variable.
                        var revNameYearMm = revMan.GetGlobalRevisionFrom(revId);
                        if (revNameYearMm >= 0)
                        {
                            AddRevToContext(revNameYearMm, _ruleServiceClient);
                        }
                    }

                    // The script file name in TaskSession is relative to the project directory;
                    // its namespaces are found before building.
                    string scriptPath = Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, TaskSession.ScriptFile);
                    RuleServiceClient.FindNamespaces(scriptPath);
                    BuildAndLoadAssemblies(_ruleServiceClient);
                }
            }
            catch (Exception e)
            {
                MessageAdd(new GALDALOR.Common.Message("StartSession failed", e.Message, GALDALOR.Common.MessageType.Error, e));
                if (throwExceptionOnFail)
                    throw;
            }
        }


        /// <summary>
        /// Adds the revision as a rule variable named rev. The type name comes from the int
        /// ("System.Int32") and the value is written with the invariant culture, so 201501 becomes
        /// "201501". Failures are only written to the console, and the session goes on without rev.
        /// </summary>
        private static void AddRevToContext(int revNameYearMm, RuleServiceClient client)
        {
            try
            {
                client.AddRuleVariableToContext(revNameYearMm.GetType().ToString(), "rev",
                    revNameYearMm.ToString(CultureInfo.InvariantCulture), 1);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }



        public void EndSession()
        {
            MessageAdd(new GALDALOR.Common.Message($"Session Ended {DateTime.Now.ToLongTimeString()}", "", GALDALOR.Common.MessageType.Information));
            Console.WriteLine("End Session ...");
            EndSessionSilent();
        }

        /// <summary>
        /// The finally block sets the domain field to null even when Unload throws, so
        /// IsSessionStarted turns false while the exception still goes to the caller. The client
        /// fields are left as they are.
        /// </summary>
        public void EndSessionSilent()
        {
            try
            {
                if (_ruleServiceDomain != null)
                {
                    AppDomain.Unload(_ruleServiceDomain);
                }
            }
            finally
            {
                _ruleServiceDomain = null;
            }
        }

        /// <summary>
        /// Depends only on the AppDomain. In export mode the client runs without a domain, so this
        /// stays false after StartSession.
        /// </summary>
        public bool IsSessionStarted
        {
            get
            {
                return _ruleServiceDomain != null;
            }
        }


        /// <summary>
        /// Flushes the pending service output before the old session ends, then starts again with
        /// the same options.
        /// </summary>
        public void ResetSession(bool throwExceptionOnFail = false, int revId = -1)
        {
            ServiceOutput.Flush();
            EndSession();
            StartSession(throwExceptionOnFail, revId);
        }

        /// <summary>
        /// Export mode is detected from "/export" anywhere in the lower-cased command line, or from
        /// RuleService.IsExporting, and creates the client in process. Otherwise a new domain is
        /// created and stored in _ruleServiceDomain through ref. Each client gets the session's
        /// output buffer and project settings.
        /// </summary>
        public void NewRuleServiceClient(string projectName)
        {
            if(_ruleServiceDomain != null)
                EndSession();
            
            
            if (Environment.CommandLine.ToLower().Contains("/export") || RuleService.IsExporting)
            {
                _ruleServiceClient = RuleServiceClient.NewClient(out _ruleServiceClientCallbacks);
            }
            else
            {
                _ruleServiceClient = RuleServiceClient.NewClientInAppDomain("RuleServiceDomain", ref _ruleServiceDomain, out _ruleServiceClientCallbacks);
            }
            _ruleServiceClient.SetConsoleOut(_serviceOutput);
            _ruleServiceClient.SetProjectName(projectName);
            _ruleServiceClient.SetProjectDirectory(ProjectDirectory(this.Registry));
            _ruleServiceClient.SetForceGenerateExecuteScript(SetForceGenerateExecuteScript);
        }

        /// <summary>
        /// Turns each project-relative rulebase path into an absolute path in place in the returned
        /// array, then loads all of them in one call.
        /// </summary>
        public void LoadAllRulebases(RuleServiceClient client, Registry registry, TaskDiagramModel model)
        {
            Console.WriteLine("Load All Rulebases");
            var rbs = registry.RuleProjectManager.CurrentProject.GetRulebasePaths();
            for (int i = 0; i < rbs.Length; i++)
            {
                var rbPath = rbs[i];
                rbs[i] = GALDALOR.BRIX.Rules.Design.RuleProjectManager.AbsolutePath(
                         registry.RuleProjectManager.CurrentProject.ProjectDirectory, rbPath);
            }
            client.LoadRuleBases(rbs);
        }

        /// <summary>
        /// Resolves interface paths against the project directory in the same way as rulebases,
        /// then loads them together.
        /// </summary>
        public void LoadAllInterfaces(RuleServiceClient client, Registry registry, TaskDiagramModel model)
        {
            Console.WriteLine("Load All Interfaces");
            var interfaces = registry.RuleProjectManager.CurrentProject.GetInterfacePaths();
            for (int i = 0; i < interfaces.Length; i++)
            {
                var interfacePath = interfaces[i];
                interfaces[i] = GALDALOR.BRIX.Rules.Design.RuleProjectManager.AbsolutePath(
                         registry.RuleProjectManager.CurrentProject.ProjectDirectory, interfacePath);
            }            
            client.LoadInterfaces(interfaces);
            Console.WriteLine("All Interfaces loaded");
        }

        /// <summary>
        /// Resolves table paths against the project directory, then loads them in one call.
        /// </summary>
        public void LoadAllTables(RuleServiceClient client, Registry registry, TaskDiagramModel model)
        {
            Console.WriteLine("Load All Tables");
            var tables = registry.RuleProjectManager.CurrentProject.GetTablePaths();
            for (int i = 0; i < tables.Length; i++)
            {
                var tablePath = tables[i];
                tables[i] = GALDALOR.BRIX.Rules.Design.RuleProjectManager.AbsolutePath(
                         registry.RuleProjectManager.CurrentProject.ProjectDirectory, tablePath);
            }
            client.LoadTables(tables);
        }


        private string ProjectName(Registry registry)
        {
            return registry.RuleProjectManager.CurrentProject.Name;
        }

        private string ProjectDirectory(Registry registry)
        {
            return registry.RuleProjectManager.CurrentProject.ProjectDirectory;
        }
        private bool _enableProfiling;

        public bool EnableProfiling
        {
            get
            {
                return _enableProfiling;
            }
            set
            {
                _enableProfiling = value;
            }
        }

        /// <summary>
        /// Uses whatever revision is current in the revision manager; callers set it first. Old
        /// task references in the root view are cleared so the new tree replaces them. Output goes
        /// under the model's FilePath inside the project directory. Returns the model's success
        /// flag.
        /// </summary>
        public bool GenerateTaskModel(RuleServiceClient client, TaskDiagramModel model, string testScript)
        {
            Console.WriteLine($"Generate task model {model.TaskDiagramModelName} for rev. {Registry.RevisionManager.GetCurrentRevisionItem().From}");
            bool result;
            var rootTask = client.RootTask;
            model.RootModelView.ClearAllTaskReferences();

            client.SetRulebasePath(Registry.RuleProjectManager.CurrentProject.ProjectDirectory);
            var directory = new DirectoryInfo(Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, model.FilePath));

            result = model.CreateTaskModelFromModelView(client, model.RootModelView, rootTask, rootTask, testScript,
                directory.FullName, false, Registry.RevisionManager);
            return result;
        }

        /// <summary>
        /// Sets up the revision manager for the current project if needed. It then reloads the
        /// model at the newest task-model revision assigned to the current revision item under this
        /// model's name, or at the model's baseline revision when there is none. Links are
        /// refreshed afterwards.
        /// </summary>
        private void FindRevisionModel(TaskDiagramModel model)
        {
            // find the best model
            if (!Registry.RevisionManager.IsConfigured())
            {
                Registry.RevisionManager.SetCurrentProject(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, Registry.RuleProjectManager.CurrentProject.Name);
            }

            var revItem = Registry.RevisionManager.GetCurrentRevisionItem();
            var revision = revItem.GetNewestFromAssignedTaskModelRevision(model.TaskDiagramModelName);
            var revisionId = revision?.RevisionId ?? model.BaselineRevisionId;
            model.ReloadRevision(revisionId);
            model.RootModelView.UpdateLinks(Registry.TaskModelManager, Registry.RevisionManager, Registry.RuleProjectManager.CurrentProject.ProjectDirectory);
        }

        /// <summary>
        /// Steps run in order. First the session script runs and its context is copied. Then the
        /// revision model is chosen, diagram classes are cleared and the task model is generated.
        /// Testing, profiling and the engine run happen only after a successful generation.
        /// beforeFail names the stage for error text; a failure in DiagramClassAddToRoot logs
        /// "Adding classes to Root: &lt;message&gt;". Errors are logged, never rethrown.
        /// </summary>
        public void RunTaskModel(TaskDiagramModel model, string inputScript)
        {
            string beforeFail = "";
            Console.WriteLine("Run Task model");
            try
            {
                string path = Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, TaskSession.ScriptFile);
                RuleServiceClient.RunScript(path);
                RuleServiceClientCallbacks.CopyContext();
                // Errors from the script run and context copy get an empty prefix, because the
                // stage name is set only here.
                beforeFail = "GenerateTaskModel: ";
                FindRevisionModel(model);
                RuleServiceClient.DiagramClassClear();
                if (GenerateTaskModel(RuleServiceClient, model, inputScript))
                {
                    beforeFail = "Test script: ";
                    // A test script that is empty or only "\r\n" is skipped.
                    if (!string.IsNullOrEmpty(TaskSession.TestScript) && TaskSession.TestScript != "\r\n")
                        RuleServiceClient.TestInit(TaskSession.TestScript);
                    beforeFail = "Starting Profiling: ";
                    if (EnableProfiling)
                        RuleServiceClient.StartProfiling();
                    beforeFail = "Adding classes to Root: ";
                    RuleServiceClient.DiagramClassAddToRoot();
                    beforeFail = "Running Rule Service: ";
                    RuleServiceClient.RunRuleService(true, false, null);
                }
                else
                {
                    MessageAdd(new GALDALOR.Common.Message("Generate task model failed", "", GALDALOR.Common.MessageType.Error));
                    Console.WriteLine("Generate task model failed");
                }

                // The model's messages are printed whether or not generation succeeded.
                foreach (var msg in model.Messages)
                {
                    Console.WriteLine(msg);
                }
            }            
            catch (Exception e)
            {
                Console.WriteLine(beforeFail + e.Message);
                if (e.InnerException != null)
                {
                    Console.WriteLine(e.InnerException.Message);
                }
                MessageAdd(new GALDALOR.Common.Message("Error RunTaskModel:", beforeFail + e.Message, GALDALOR.Common.MessageType.Error, e));
            }
            
        }


        /// <summary>
        /// A null reference is returned as null. Otherwise the task is looked up again by TaskOid
        /// in the current client, so the result may be a different object, or whatever
        /// FindTaskReference gives when the task is gone.
        /// </summary>
        public TaskReference UpdateTaskReference(TaskReference old)
        {
            if (old == null)
                return null;
            return RuleServiceClient.FindTaskReference(old.TaskOid); // Try to update this with a new parse
        }

        /// <summary>
        /// Reads the test script from the model's session script file. It generates C# for the
        /// requested revision, or for all of them when revisionId is negative, and writes the
        /// startup and task-model scripts only if that succeeds. With fileName "Ship", the outputs
        /// are Ship.jsx, Ship_Startup.jsx, Ship_TaskModel.jsx and Ship.log. Exceptions from
        /// generation reach the caller.
        /// </summary>
        public void ExportScripts(TaskDiagramModel model, string projectDirectory, string pathExport, string fileName, bool bExportTestData, int revisionId)
        {
            Registry registry = Controls.Registry.GetInstance();
            RuleServiceClient client = new RuleServiceClient();
            client.SetConsoleOut(_serviceOutput);
            client.SetProjectName(ProjectName(registry));
            client.SetProjectDirectory(projectDirectory);
            string pathExportJsx = fileName + ".jsx";
            string testScript = TaskViewControl.OpenTextFileStatic(Path.Combine(projectDirectory, model.CurrentSession.ScriptFile));

            RuleServiceClient.DiagramClassClear();

            DateTime startTime = DateTime.Now;
            var projectName = ProjectName(registry);
            // A non-empty RuleService.NewProjectName replaces the project name used for generated
            // code and scripts.
            if (!string.IsNullOrEmpty(RuleService.NewProjectName))
                projectName = RuleService.NewProjectName;
            if (MakeCSFromTaskModel(model, revisionId, testScript, projectName))
            {
                string pathStartupJsx = fileName + "_Startup.jsx";
                string pathTaskJsx = fileName + "_TaskModel.jsx";
                string pathLog = fileName + ".log";
                string[] interfacePaths = registry.RuleProjectManager.CurrentProject.GetInterfacePaths();
                string[] ruleBasePaths = registry.RuleProjectManager.CurrentProject.GetRulebasePaths();
                string[] tablesPaths = registry.RuleProjectManager.CurrentProject.GetTablePaths();
                string taskModelsPath = projectDirectory;
                string projectFolderName = Path.GetFileName(registry.RuleProjectManager.CurrentProject.ProjectDirectory);
                // In precompile mode without "/export", task models are looked up under the
                // application's Rulebase folder, in a subfolder named after the project folder,
                // instead of the project directory.
                if (RuleService.IsPrecompileMode && !Environment.CommandLine.ToLower().Contains("/export"))
                {
                    taskModelsPath = Path.Combine(AppContext.BaseDirectory, "Rulebase", projectFolderName);
                }
                // Built from the registry's project name even when NewProjectName has replaced
                // projectName.
                string filePathForAllRulebases = "AllRuleBases_" + ProjectName(registry);

                RuleServiceClient.WriteStartupScript(projectName, taskModelsPath, pathExport, pathStartupJsx, pathTaskJsx, pathExportJsx, pathLog, interfacePaths, ruleBasePaths, tablesPaths, filePathForAllRulebases, bExportTestData, projectFolderName);

                RuleServiceClient.WriteTaskModelScript(projectName, pathExport, pathTaskJsx);
            }
            TimeSpan duration = DateTime.Now - startTime;
            Console.WriteLine("Export completed in " + duration.TotalSeconds + " seconds.");
        }

        /// <summary>
        /// Generates C# once at the first global revision, then copies that code into each
        /// revision's source folder and builds all the revisions in parallel. Returns true or
        /// throws. Old *.cs files in the model folder are deleted first, so only this run's output
        /// is copied. The current revision ends at the last global revision.
        /// </summary>
        public bool MakeCSFromTaskModel_OptimizedForPrecompiledMode(TaskDiagramModel model, int revisionId, string testScript, string projectName = null)
        {
            projectName ??= ProjectName(Controls.Registry.GetInstance());
            bool result = true;
            Console.WriteLine("MakeCSFromTaskModel " + model.TaskDiagramModelName);
            DirectoryInfo directory = new DirectoryInfo(Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, Path.GetDirectoryName(model.FilePath)));
            directory.GetFiles("*.cs").ToList().ForEach(file => file.Delete());

            var firstRevision = Registry.RevisionManager.GlobalRevisions.First();
            Registry.RevisionManager.CurrentRevisionId = firstRevision.RevisionId;

            Registry.TaskModelManager.UpdateTaskModelRevisions(Registry.RuleProjectManager.CurrentProject.ProjectDirectory);
            ProgressReporter?.ReportProgress(15, "Make C# code of task models");
            if (!GenerateTaskModel(RuleServiceClient, model, testScript))
            {
                throw new Exception($"Fail to generate C# from task model {model.TaskDiagramModelName}");
            }
            RuleServiceClient.CacheRootTask();

            var rootname = "_";
            // Name of the root file generated under the first revision; it is renamed for each
            // target revision below.
            var rootfilename = rootname + Registry.RevisionManager.GetCurrentRevisionItem().From + ".cs";
            var references = RuleServiceClient.GetAllReferences();
            // Adds the interface assembly when no reference path contains "RuleInterfaces", so the
            // task projects can compile against it.
            if (!references.Any(r => r.Contains("RuleInterfaces")))
            {
                string interfaceAssemblyFile = RuleServiceCompiler.GetInterfaceAssemblyName(RuleServiceClient.GetProjectName());
                references.Add(interfaceAssemblyFile);
            }
            var projectPathAssemblyPairs = new List<(string Path, string Assembly)>();
            foreach (var revision in Registry.RevisionManager.GlobalRevisions)
            {
                // change the revision before doing anything
                Registry.RevisionManager.CurrentRevisionId = revision.RevisionId;
                var from = Registry.RevisionManager.GetCurrentRevisionItem().From;
                string fromStr = from.ToString();
                string newFilename = $"_{fromStr}.cs";

                string projectSourcePath = RuleServiceCompiler.GetSourcePath(projectName, fromStr);
                // Clears earlier generated files matching C*.cs so none are left from a previous
                // run. The source folder must already exist for Directory.GetFiles.
                foreach (var file in Directory.GetFiles(projectSourcePath, "C*.cs")) //To catch all C_TASK.cs, C_TOR.CS, C_SUB.CS files
                    File.Delete(file);

                foreach (var f in directory.GetFiles("*.cs"))
                {
                    // Replace works on any matching part of the name. If the first revision's From
                    // is 2015 and this one's is 2018, "_2015.cs" becomes "_2018.cs".
                    var str = Path.Combine(projectSourcePath, f.Name.Replace(rootfilename, newFilename));
                    f.CopyTo(str, true);
                }

                string projectPath = RuleServiceCompiler.GetVSProjectPath(projectName, fromStr);
                string assemblyPath = RuleServiceCompiler.GetAllTasksAssemblyName(projectName, revision.From);

                string fsprojPath = RuleServiceCompiler.CreateProjectFile(assemblyPath, references, projectPath);

                // Matching is case-sensitive here. With /SkipCompileTask the project files are
                // still written, but nothing is compiled.
                if (!Environment.CommandLine.Contains("/SkipCompileTask"))
                {
                    projectPathAssemblyPairs.Add(new (fsprojPath, assemblyPath));
                }
            }

            if (projectPathAssemblyPairs.Count > 0)
            {
                ProgressReporter?.ReportProgress(15, $"Compiling {projectPathAssemblyPairs.Count} revision(s) in parallel");
                int compiled = 0;
                int totalCount = projectPathAssemblyPairs.Count;
                Exception firstException = null;
                using var cts = new System.Threading.CancellationTokenSource();
                var options = new System.Threading.Tasks.ParallelOptions() { CancellationToken = cts.Token };
                try
                {
                    System.Threading.Tasks.Parallel.ForEach(projectPathAssemblyPairs, options, item =>
                    {
                        // Builds that have not started yet are skipped once any build has failed.
                        options.CancellationToken.ThrowIfCancellationRequested();
                        try
                        {
                            Console.WriteLine("dotnet build " + Path.GetFileName(item.Assembly));
                            DotnetCompiler.Build(item.Path, cts.Token);
                            int newValue = System.Threading.Interlocked.Increment(ref compiled);
                            // Progress runs from 15 upward by build count; with 3 builds, the
                            // second finished gives 15 + 90 * 2 / 3 = 75.
                            ProgressReporter?.ReportProgress((int)(15 + 90.0 * newValue / totalCount), "Compiled " + Path.GetFileName(item.Assembly));
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                            // Cancelling stops the other builds, which share the token, and keeps
                            // any more from starting.
                            cts.Cancel();
                            throw;
                        }
                    });
                }
                catch (OperationCanceledException)
                {
                }
                catch (AggregateException ae)
                {
                    // The cancellations set off by the first failure arrive in the same
                    // AggregateException, so they are filtered out. If only cancellations remain,
                    // nothing is thrown and the method returns true.
                    firstException = ae.Flatten().InnerExceptions.FirstOrDefault(e => !(e is OperationCanceledException)); // Throw the first exception after all builds have ended
                }
                if (firstException != null)
                {
                    throw firstException;
                }
            }
            return result;
        }

        /// <summary>
        /// Precompile mode goes to the parallel variant. Otherwise every global revision is
        /// processed, or only the one matching a non-negative revisionId. The return value is true
        /// only when each processed revision generated successfully; when no revision matches, the
        /// result is true.
        /// </summary>
        public bool MakeCSFromTaskModel(TaskDiagramModel model, int revisionId, string testScript, string projectName = null)
        {
            if (RuleService.IsPrecompileMode)
            {
                return MakeCSFromTaskModel_OptimizedForPrecompiledMode(model, revisionId, testScript, projectName);
            }

            projectName ??= ProjectName(Controls.Registry.GetInstance());
            bool result = true;
            bool result2 = true;
            Console.WriteLine("MakeCSFromTaskModel");
            foreach (RevisionItem rev in Registry.RevisionManager.GlobalRevisions)
            {
                if (revisionId >= 0 && rev.RevisionId != revisionId)
                {
                    // skip
                    continue;
                }
                Registry.RevisionManager.CurrentRevisionId = rev.RevisionId;

                var from = Registry.RevisionManager.GetCurrentRevisionItem().From.ToString();

                string sourcePath = RuleServiceCompiler.GetSourcePath(projectName, from);
                // Generated files are written to disk only for a specific revision. A null
                // SourceFilesPath leaves compilation to run time.
                if (revisionId >= 0 || RuleService.IsPrecompileMode)
                    RuleServiceCompiler.SourceFilesPath = sourcePath;
                else
                    RuleServiceCompiler.SourceFilesPath = null; // no use for it, compile it at runtime
                Registry.TaskModelManager.UpdateTaskModelRevisions(Registry.RuleProjectManager.CurrentProject.ProjectDirectory);
                
                result2 &= GenerateTaskModel(RuleServiceClient, model, testScript);
                if (revisionId >= 0 || RuleService.IsPrecompileMode)
                {
                    string projectPath = RuleServiceCompiler.GetVSProjectPath(projectName, from);
                    string assemblyPath = RuleServiceCompiler.GetAllTasksAssemblyName(projectName, rev.From);
                    List<string> references = RuleServiceClient.GetAllReferences();
                    if (!references.Any(r => r.Contains("RuleInterfaces")))
                    {
                        string interfaceAssemblyFile = RuleServiceCompiler.GetInterfaceAssemblyName(RuleServiceClient.GetProjectName());
                        references.Add(interfaceAssemblyFile);
                    }

                    // Without /SkipCompileTask the project is also built in process; with it, only
                    // the project file is written.
                    if (!Environment.CommandLine.Contains("/SkipCompileTask"))
                    {
                        Console.WriteLine("Make and build task project " + Path.GetFileName(assemblyPath));
                        var result3 = RuleServiceCompiler.CreateProjectFile(assemblyPath, references, projectPath);
                        DotnetCompiler.Build(result3);
                    }
                    else
                    {
                        RuleServiceCompiler.CreateProjectFile(assemblyPath, references, projectPath);
                    }
                }
                // Caches the root task after the first revision for which generation has succeeded
                // so far, then sets result to false so it is cached only once. If the first
                // revision fails, result2 stays false and nothing is cached.
                if (result2 & result)
                {
                    RuleServiceClient.CacheRootTask();
                    result = false;
                }
            }
            return result2;
        }
    }
}
