using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using Weldetec.TaskExecution;
using System.Xml.Serialization;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.ExpressionParsing;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.BRIX.TaskExecution;
using GALDALOR.Common;
using GALDALOR.ShipRules.Common.Assemblies;
using GALDALOR.ShipRules.Common.Compiler;
using GALDALOR.ShipRules.Common.Model.Revisions;
using GALDALOR.ShipRules.Common.Model;
using GALDALOR.ShipRules.Common.Model.RulebaseReport;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Serves as the Facade into the RuleService Library from which one can:
    /// 1. Compile Task Scripts
    /// 2. Execute Task Models locally or in a networked job
    /// 3. Execute Rules in Rulebases
    /// 4. Access higher level methods to debug and test Rule based Task Models
    /// </summary>
    public partial class RuleService : ITaskExecutionEvent, IRuleService
    {
        #region Members

        private static bool? _isPrecompileMode;

        //Variables
        private readonly bool _alwaysCompileTaskModel = Misc.GetBoolValueFromConfig("AlwaysCompileTaskModel", false);

        private List<AppCommand> _appCommands = new List<AppCommand>();
        private DualRuleTaskExecutionContext _context;
        private Weldetec.TaskExecution.IExecutionContext _taskExecutionContext;
        private static bool _loadFromContext;

        private TaskReference _currentTaskReference;

        private Weldetec.TaskExecution.ITask _task;
        private RuleErrorList _errorList = new RuleErrorList();
        private readonly List<Type> _activityTypes = new List<Type>();
        private string _projectName = "";
        private string _projectDirectory = "";
        private static string _newProjectName;

        private List<string> _references = new List<string>();

        private readonly List<string> _allNamespaces = new List<string>();
        private readonly CompilerStatus _compilerStatus = new CompilerStatus();
        private TestManager _testManager = new TestManager();

        private GlobalObjectClass _globalObject = new GlobalObjectClass();

        private readonly IRuleRuntimeServices _rts = new ExecutionServices();
        private bool _notifyTaskEvents;
        private readonly string _rulebaseAssemblyFile;

        private bool _stopOnNext;

        private JavaScriptExpression _jsExpression;
        private string _ruleClassNameScript;

        //for debug
        public List<TaskReference> TaskListDebugBreak = new List<TaskReference>();
        public List<TaskReference> TaskListDebugBreakCompleted = new List<TaskReference>();

        //for server running, should be true on a server
        private bool _waitForJobToComplete = true;
        private readonly AutoResetEvent _serverJobCompletedEvent = new AutoResetEvent(false);
        private TaskExecutionJob _job;
        private ITaskExecutionMonitorAndControl _proxy;
        private Process _localHub;

        private bool _checkRuleExecutions = false;
        private readonly StartUpUtility _startupUtil = new StartUpUtility();
        private string _startupUtilFile;
        private IEnumerable<Type> _taskTypes = new Type[0];

        /// <summary>
        /// Shortcut to check if we are using the the attributes defined externally 
        /// or only the ones included in the Scripting namespace 
        /// </summary>
        public bool AreInterfacesExternal => File.Exists(ExternalInterfasesAssembly);

        /// <summary>
        /// Gets the interface namespace.  This gets you the Namespace from the external assembly 
        /// otherwise returns Scripting if external is not defined
        /// </summary>
        public string InterfaceNamespace => AreInterfacesExternal ? "RuleInterfaces." + Path.GetFileNameWithoutExtension(ProjectDirectory) : "Scripting";

        /// <summary>
        /// Gets the external interfases assembly.
        /// </summary>
        public string ExternalInterfasesAssembly => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MELVENIX.ShipRules.RuleInterfaces." + Path.GetFileNameWithoutExtension(ProjectDirectory) + ".dll");

        /// <summary>
        /// Gets a value indicating whether this instance is in precompile mode for the ability to run Task Models.
        /// </summary>
        /// <value>
        /// <c>true</c> if precompile; otherwise, <c>false</c>.
        /// </value>
        public static bool IsPrecompileMode
        {
            get
            {
                // The result is computed once and cached for the process lifetime, so a later
                // change to the files or the environment variable has no effect.
                if (_isPrecompileMode == null)
                {
                    // On runtimes newer than major version 5, precompiled mode is always on. The
                    // file checks and the RendaFenerviceMode variable only matter on older
                    // runtimes.
                    if (Environment.Version.Major > 5)
                        _isPrecompileMode = true;
                    else if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Rulebase\bin\CTasks_GALRETO_Prescriptive_190001.dll")) &&
                             !File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Rulebase\bin\GALDALOR.ShipRules.AllRulebases_GALRETO_Prescriptive_Baseline.dll")))
                        _isPrecompileMode = true;
                    else
                    {
                        // Precompiled mode is on only when this variable equals "Precompiled"
                        // exactly, with the same case.
                        string mode = Environment.GetEnvironmentVariable("RendaFenerviceMode");
                        _isPrecompileMode = mode == "Precompiled";
                    }
                }
                return _isPrecompileMode.Value;
            }
        }

        #endregion

        #region App Commands & CSIS

        public static bool IsExporting { get; set; }

        /// <summary>
        /// Sets of Commands to be run by RuleServices
        /// These are not the actual SERVICES they are just the commands that are pushed in through the 
        /// StartUpXML for the base methods to always be run. No the ones that require loading further services and DLL's 
        /// </summary>
        public List<AppCommand> AppCommands { get => _appCommands; set => _appCommands = value; }

        
        /// <summary>
        /// Gets or sets a value indicating whether this instance should check the javascript expression that are generated
        /// </summary>
        /// <value>
        /// <c>true</c> if [generate javascript]; otherwise, <c>false</c>.
        /// </value>
        public bool ForceGenerateExecuteScript { get; set; } = false;

        public AppCommand AddStartupCommand(string strCommand, string strArgument)
        {
            var cmd = new AppCommand
            {
                Command = strCommand,
                Argument = strArgument
            };
            _appCommands.Add(cmd);
            return cmd;
        }

        public void AddStartupCommandsToContext()
        {
            TaskExecutionContext["StartupCommands"] = _appCommands;
        }

        #endregion

        /// <summary>
        /// Gets the task execution context.
        /// </summary>
        /// <value>The task execution context.</value>
        public Weldetec.TaskExecution.IExecutionContext TaskExecutionContext => _taskExecutionContext;

        /// <summary>
        /// Gets or sets a value indicating whether [use context].
        /// </summary>
        /// <value><c>true</c> if [use context]; otherwise, <c>false</c>.</value>
        public static bool LoadFromContext
        {
            get => _loadFromContext;
            set => _loadFromContext = value;
        }

        /// <summary>
        /// Gets or sets the vessel id. Read from Startup XML
        /// </summary>
        /// <value>The id of the vessel.</value>
        private string VesselId { get; set; }

        /// <summary>
        /// Gets or sets the X-position for image
        /// </summary>
        private string XPos { get; set; }

        /// <summary>
        /// Gets or sets the name of the calc module currently there are no support for 
        /// specifying the calculation module
        /// </summary>
        public string CalcModuleName { get; set; }

        /// <summary>
        /// Gets or sets the current task reference.
        /// </summary>
        /// <value>The current task reference.</value>
        public TaskReference CurrentTaskReference
        {
            get => _currentTaskReference;
            set => _currentTaskReference = value;
        }

        /// <summary>
        /// Gets or sets the task.
        /// </summary>
        /// <value>The task.</value>
        public Weldetec.TaskExecution.ITask Task { get => _task; set => _task = value; }

        /// <summary>
        /// Gets or sets the _list of errors that have been encountered
        /// </summary>
        /// <value>The _list of errors.</value>
        public RuleErrorList ErrorList { get => _errorList; set => _errorList = value; }

        /// <summary>
        /// Gets or sets the type of the rulebase.
        /// </summary>
        /// <value>The type of the rulebase.</value>
        public Type RulebaseType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [bind rules for production].
        /// 
        /// BRIX will not interpret the rules for production, but instead optimize the rules to a 
        /// C# assembly.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [bind rules for production]; otherwise, <c>false</c>.
        /// </value>
        public bool BindRulesForProduction { get; set; }

        /// <summary>
        /// Gets or sets the name of the project. Is used for determining the process name of the 
        /// client using <see cref="ServiceMode.Client"/>
        /// The Project Name is simply the name of
        /// the Directory that the RuleService is operating with.
        /// </summary>
        /// <value>The name of the project.</value>
        public string ProjectName
        {
            get => _projectName;
            set => _projectName = value;
        }

        /// <summary>
        /// Holds the Name of the NEW rulebases being created with RAY
        /// </summary>
        public static string NewProjectName
        {
            get => _newProjectName;
            set => _newProjectName = value;
        }

        /// <summary>
        /// Gets or sets the project directory. Every job is associated with a project directory 
        /// </summary>
        public string ProjectDirectory { get => _projectDirectory; set => _projectDirectory = value; }


        public RevisionManager RevisionManager { get; set; }

        /// <summary>
        /// Gets or sets the form references.  These are external assemblies that are needed for 
        /// the Rule Service to compile the Task Models_list of full path to form references.
        /// </summary>
        /// <value>The _list of form references.</value>
        public List<string> References { get => _references; set => _references = value; }

        #region Namespaces

        /// <summary>
        /// Adds to _list of namespaces.
        /// </summary>
        /// <param name="namespaces"><see cref="List{T}"/> of namespaces to add.</param>
        public void AddNameSpaces(List<string> namespaces)
        {
            foreach (var ns in namespaces)
            {
                AddNameSpace(ns);
            }
        }

        /// <summary>
        /// Adds the name space.
        /// </summary>
        /// <param name="nameSpace">The name space.</param>
        public void AddNameSpace(string nameSpace)
        {
            // Namespaces are kept unique and in insertion order.
            if (!_allNamespaces.Contains(nameSpace))
                _allNamespaces.Add(nameSpace);
        }

        /// <summary>
        /// Gets the namespaces.
        /// </summary>
        /// <remarks>
        /// This method has side effects (like removing namespaces). It might lead to
        /// data corruption when used in a high frequency environment (like the Web or Ray).
        /// </remarks>
        /// <returns>A <see cref="List{T}"/> of namespaces.</returns>
        public List<string> GetNamespaces()
        {
            //add the namespaces from the compileed scrips
            if (_jsExpression != null)
            {
                var namespaces = _jsExpression.GetNamespacesUsedByScript();
                foreach (var ns in namespaces)
                {
                    AddNameSpace(ns);
                }
            }

            // Remove RuleService namespace to avoid "RuleService.RuleService" conflicts
            if (_allNamespaces.Contains("GALDALOR.ShipRules.RuleService"))
                _allNamespaces.Remove("GALDALOR.ShipRules.RuleService");

            // Remove UserTaskTest namespace to avoid "UserTaskTest.UserTaskTest" conflicts
            if (_allNamespaces.Contains("GALDALOR.ShipRules.UserTaskTest"))
                _allNamespaces.Remove("GALDALOR.ShipRules.UserTaskTest");

            if (AreInterfacesExternal)
                AddNameSpace(InterfaceNamespace);

            return _allNamespaces;
        }

        /// <summary>
        /// Gets all namespaces.
        /// </summary>
        /// <returns>A <see cref="List{T}"/> of namespaces</returns>
        public List<string> GetAllNamespaces()
        {
            return GetNamespaces();
        }

        /// <summary>
        /// Adds the standard namespaces to the collection
        /// </summary>
        private void AddStandardNamespaces()
        {
            AddNameSpace("System");
            AddNameSpace("System.Collections");
            AddNameSpace("System.Collections.Generic");
            AddNameSpace("Weldetec.TaskExecution");
            AddNameSpace("Weldetec.Framework");
            AddNameSpace("GALDALOR.BRIX.Rules");
            AddNameSpace("GALDALOR.BRIX.Rules.Tasks");
            AddNameSpace("GALDALOR.BRIX.Rules.Runtime");
            AddNameSpace("GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript");
            AddNameSpace("GALDALOR.BRIX.Rules.Expressions");
            AddNameSpace("GALDALOR.BRIX.TaskExecution");
            AddNameSpace("GALDALOR.BRIX.TaskExecution.ExecutionModel");
            AddNameSpace("GALDALOR.BRIX.Rules.Tasks");
            AddNameSpace("GALDALOR.ShipRules.Common");
            AddNameSpace("GALDALOR.ShipRules.Common.Model.MetaData");
            AddNameSpace("Scripting");
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether this instance is executing synchronously.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is executing synchronously; otherwise, <c>false</c>.
        /// </value>
        public bool NotifyTaskEvents
        {
            get => _notifyTaskEvents;
            set => _notifyTaskEvents = value;
        }

        /// <summary>
        /// Gets the compiler status for the RuleService assemblies.
        /// </summary>
        /// <value>The compiler status.</value>
        public CompilerStatus CompilerStatus => _compilerStatus;

        /// <summary>
        /// Gets or sets the global object.
        /// </summary>
        /// <value>The global object.</value>
        public GlobalObjectClass GlobalObject { get => _globalObject; set => _globalObject = value; }

        /// <summary>
        /// Gets or sets the test manager.
        /// </summary>
        /// <value>The test manager.</value>
        public TestManager TestManager { get => _testManager; set => _testManager = value; }

        /// <summary>
        /// Gets or sets a value indicating whether our process should wait for a job to complete before exiting
        /// </summary>
        /// <value><c>true</c> if [wait for job to complete]; otherwise, <c>false</c>.</value>
        public bool WaitForJobToComplete { get => _waitForJobToComplete; set => _waitForJobToComplete = value; }

        /// <summary>
        /// Gets the rule reference helper.
        /// </summary>
        /// <returns>RuleReferenceHelper.</returns>
        private RuleReferenceHelper GetRuleReferenceHelper()
        {
            var helper = new RuleReferenceHelper(ProjectDirectory, ProjectName, VesselId, XPos);
            // The helper reads executed rules from the bound rulebase, so it needs "Rules" in the
            // context.
            helper.AddExecutedRules(TaskExecutionContext[RulesVariableName]);
            return helper;
        }

        /// <summary>
        /// Resets the executed rules for execution state.
        /// </summary>
        public void ResetExecutedRules()
        {
            RuleReferenceHelper.ResetExecutedRules(TaskExecutionContext[RulesVariableName]);
        }

        /// <summary>
        /// Gets the executed rules.
        /// </summary>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetExecutedRules()
        {
            return GetRuleReferenceHelper().ExecutedRulesSources;
        }

        /// <summary>
        /// Generates the executed rules report.
        /// </summary>
        /// <param name="reportDir">The report dir.</param>
        public void GenerateExecutedRulesReport(string reportDir, string vesselId, string frameNumber)
        {
            // If the current project is being executed through a TCL call RevisionManager would not be initialized
            // because it is initialized only in BuildAndLoadAssemblies (never called in TCL)
            if (RevisionManager == null)
            {
                RevisionManager = new RevisionManager();
                RevisionManager.SetCurrentProject(ProjectDirectory, ProjectName);
                RevisionManager.SetCurrentRevisionFromShipData(CurrentRuleEdition);
            }

            try
            {
                // The calc module name replaces the project name in the report when it is set.
                GetRuleReferenceHelper().GenerateExecutedReport(RevisionManager, ProjectDirectory, string.IsNullOrEmpty(CalcModuleName) ? ProjectName : CalcModuleName, vesselId, reportDir, frameNumber);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not generate rule coverage report: " + ex.ToString());
                if (reportDir != null)
                {
                    Console.WriteLine("reportDir: " + reportDir);
                }
                if (vesselId != null)
                {
                    Console.WriteLine("vesselId: " + vesselId);
                }
                if (frameNumber != null)
                {
                    Console.WriteLine("frameNumber: " + frameNumber);
                }
            }
        }

        /// <summary>
        /// Gets executed rules sources from a file specified by the ConfigurationFile setting in the startup XML
        /// </summary>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetFilteredSources()
        {
            return GetRuleReferenceHelper().GetSourcesForReport();
        }

        /// <summary>
        /// Gets or sets a value indicating whether rule executions should be checked
        /// </summary>
        /// <value><c>true</c> if rule executions are checked; otherwise, <c>false</c>.</value>
        public bool CheckRuleExecutions
        {
            get => this._checkRuleExecutions;
            set => this._checkRuleExecutions = value;
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleService"/> class.
        /// </summary>
        public RuleService()
        {
            ForceGenerateExecuteScript = false;

            // Default for BindRulesForProduction is false, if value is specified by service, it will be overwritten
            BindRulesForProduction = false;
            _context = new DualRuleTaskExecutionContext();
            _taskExecutionContext = _context;

            // Everything should work against this GlobalObject from now on. So just track the copies.
            _globalObject.Service = this;
            _globalObject.Test = TestManager;

            // Bind the ErrorList
            _taskExecutionContext["ErrorList"] = ErrorList;

            //external interface assembly is only made for task execution script, where we have a revision.
            _taskExecutionContext["InterfaceExecutionEngine"] = new RuleDataInterfaceExecutionEngine();
            _taskExecutionContext["IsX64"] = IsRunningX64();

            RunTimeService_Setup();

            AddStandardNamespaces();
        }

        /// <summary>
        /// Adds a message to the error list (e.g. for application version problems)
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="description">The description.</param>
        /// <param name="errorType">The error type.</param>
        public void AddMessage(string message, string description, MessageType errorType)
        {
            // Messages go to whatever list the current context holds under "ErrorList". If that
            // entry is missing or of another type, the message is dropped.
            var el = _context["ErrorList"] as RuleErrorList;
            if (el != null)
            {
                var newMessage = new Message(message, description, errorType, null);
                el.Add(newMessage);
            }
        }

        /// <summary>
        /// Sets a new context for this service. The context is copied for thread safty when using in Prod mode with many concurrent threads.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="bCopyToServer">if set to <c>true</c> [b copy to server].</param>
        public void SetContextCopy(Weldetec.TaskExecution.IExecutionContext context, bool bCopyToServer)
        {
            _context = CreateContextCopy(context, bCopyToServer);
            _taskExecutionContext = _context;
        }

        /// <summary>
        /// Read in the Startup XML File
        /// </summary>
        public void ComputeStartupXML(string startUpXML)
        {
            try
            {
                _startupUtilFile = startUpXML;
                _startupUtil.LoadStartupXML(_startupUtilFile);
                VesselId = _startupUtil.VesselId();
                TaskExecutionContext["ShipId"] = VesselId;
                XPos = _startupUtil.XPos;
                TaskExecutionContext["XPosition"] = XPos;
                string runServiceCommand = null;
                // This path is used when the startup file has no RulebasePath command. It is
                // combined with RuleBaseParentDir below.
                string rulebasePath = "Rulebase/MELVENIX1A1"; // Fail over path
                int numCmd = _startupUtil.CountCommands();

                // Commands are added to AppCommands in file order. A later RunService or
                // RulebasePath entry overrides an earlier one, because only the last value kept in
                // these locals is used.
                for (var i = 0; i < numCmd; i++)
                {
                    var cmd = AddStartupCommand(_startupUtil.GetComand(i), _startupUtil.GetComandArgument(i));

                    if (cmd.Command == "RunService")
                        runServiceCommand = cmd.Argument + ".jsx";

                    else if (cmd.Command == "RulebasePath")
                        rulebasePath = cmd.Argument;

                    else if (cmd.Command.StartsWith("AddContext("))
                    {
                        this.StartUpXmlCommand_AddContext(cmd);
                    }
                    else if (cmd.Command.StartsWith("SpecialVesselFolder"))
                    {
                        HullPath.SpecialVesselFolder_Add(VesselId, cmd.Argument);
                    }
                }

                // Only MELVENIX rules have versions, a lot of code relies on DNVfunctionality, so only call if we are working with MELVENIX rules
                if (!string.IsNullOrWhiteSpace(rulebasePath))
                {
                    if (rulebasePath.Contains("CSRH") || rulebasePath.Contains("GALRETO"))
                    {
                        SetDefaultRuleVersionIfNeccesary();
                    }
                }


                // Without a RunService command the startup file only fills the context and command
                // list, and no script runs.
                if (runServiceCommand != null)
                {
                    string path = Path.Combine(HullPath.RuleBaseParentDir(), rulebasePath);
                    TaskExecutionContext["RulebasePath"] = path;
                    string mainScriptName = Path.Combine(path, runServiceCommand);
                    // ProjectName is the script file name without ".jsx". It must be set before
                    // RunScriptFile, because the script run and the later assembly build both read
                    // it.
                    ProjectName = Path.GetFileNameWithoutExtension(mainScriptName);
                    RunScriptFile(mainScriptName);
                }
            }
            catch (Exception e)
            {
                // Errors are written to the console and swallowed here, so callers cannot tell a
                // failed startup from a successful one.
                Console.WriteLine("Error in: ComputeStartupXML(...)");
                Console.WriteLine(e.Message);
                Console.WriteLine("Press any key to continue");
            }
        }

        /// <summary>
        /// For MELVENIX rules, the  user wants to be able to only specify the folder and not the rule version
        /// Should also work if revision is specified. 
        /// 
        /// This works by means that if nothing is specified, the latest revision is used.
        /// </summary>
        private void SetDefaultRuleVersionIfNeccesary()
        {
            if (!TaskExecutionContext.HasVariable("rev"))
            {
                // When no "rev" is present, a fixed edition number is bound so that code reading
                // "rev" finds a value. An explicit "rev" from AddContext must therefore come
                // before this step, which the command loop above guarantees.
                int buildVersion = 209900;
                TaskExecutionContext["rev"] = buildVersion;
                Console.WriteLine("Set latest Rule revision.");
            }
        }

        /// <summary>
        /// Finds what revision number the user asked for in the commandline.
        /// If no revision number has been specified, it returns the latest revision number.
        /// </summary>
        public int CurrentRuleEdition
        {
            get
            {
                int currentRuleEdition;
                if (TaskExecutionContext.HasVariable("rev"))
                {
                    // The cast assumes "rev" holds a boxed int. A double from AddContext would
                    // throw InvalidCastException here.
                    currentRuleEdition = (int)TaskExecutionContext["rev"];
                }
                else
                {
                    // This path needs RevisionManager, which is set only by BuildAndLoadAssemblies
                    // or GenerateExecutedRulesReport. Before that, RevisionManager is null.
                    currentRuleEdition = RevisionManager.GetCurrentRevisionItem().From;
                }

                return currentRuleEdition;
            }
            set { TaskExecutionContext["rev"] = value; }
        }

        private void StartUpXmlCommand_AddContext(AppCommand cmd)
        {
            // Splitting on '(' and ')' with empty entries removed turns "AddContext(name,type)"
            // into {"AddContext", "name,type"}. The name is then split on ',' and an optional
            // second item picks the target type.
            var pars = cmd.Command.Split(new[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
            if (pars.Length == 2)
            {
                var listPars = pars[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // With no type given, the value is parsed by guessing; with two items the named
                // type is used. Three or more items only produce a console message.
                if (listPars.Length == 1)
                {
                    TaskExecutionContext[listPars[0]] = this.ParseStringToProperType(cmd.Argument);
                }
                else if (listPars.Length == 2)
                {
                    TaskExecutionContext[listPars[0]] = this.ParseStringToType(cmd.Argument, listPars[1]);
                }
                else
                {
                    Console.WriteLine("Error in StartupXML. Could not evaluate command '" + cmd.Command + "'.");
                }

            }
        }

        private object ParseStringToType(string val, string typeStr)
        {
            // A blank type string yields an empty string, and the argument value is dropped.
            if (string.IsNullOrWhiteSpace(typeStr)) return string.Empty;
            typeStr = typeStr.ToLower().Trim();


            //Input from TCL is lower caps
            if (typeStr.EndsWith("[]"))
            {
                var type = typeStr.Substring(0, typeStr.Length - 2);
                return val.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(str => ParseStringToType(str, type)).ToArray();
            }
            else if (typeStr == "string")
            {
                return val;
            }
            else if (typeStr == "double")
            {
                double d;
                if (double.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
                else
                {
                    Console.WriteLine("Warning: Input from StartupXML. Can't parse double value from '" + val + "'.");
                    // Unparseable numbers fall back to zero with only a warning, so a bad startup
                    // value still binds to the context as 0.
                    return 0d;
                }
            }
            else if (typeStr == "int")
            {
                int i;
                // Integer parsing here uses the current culture. When it fails, the value is
                // parsed as an invariant double and rounded by Convert.ToInt32, which uses
                // banker's rounding, so "2.5" gives 2 and "3.5" gives 4. Values outside the int
                // range throw OverflowException, and that is caught only in ComputeStartupXML.
                if (int.TryParse(val, out i))
                {
                    return i;
                }
                else
                {
                    double tmp;
                    if (double.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out tmp))
                    {
                        return Convert.ToInt32(tmp);
                    }

                    Console.WriteLine("Warning: Input from StartupXML. Can't parse integer from '" + val + "'.");
                    return 0;
                }
            }
            else if (typeStr == "bool")
            {
                bool b;
                if (bool.TryParse(val, out b))
                {
                    return b;
                }
                else
                {
                    // Any text other than "true" or "false" (case-insensitive) becomes false, with
                    // no warning.
                    return false;
                }
            }
            else if (typeStr == "listint")
            {
                var listInt = new Scripting.ListInt();
                // Braces and commas both act as separators, so "{1,2,3}" and "1,2,3" give the same
                // list. Items that are not integers are skipped silently.
                foreach (string number in val.Split(new[] { ',', '{', '}' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int li;
                    if (int.TryParse(number, out li))
                    {
                        listInt.Add(li);
                    }
                }

                return listInt;
            }
            else
            {
                Console.WriteLine("Warning StartupXML: Unknown type specified as second parameter of AddContext(...,'" + typeStr + ")'.");
                return this.ParseStringToProperType(val);
            }
        }

        private object ParseStringToProperType(string val)
        {
            // A ';' separated value turns into an object[] only when every part parses and all
            // parts share one type. If any part stays a string or the types differ, the raw
            // string[] of parts comes back instead. For example "1;2" gives object[] {1, 2}, while
            // "1;2.5" or "1;x" gives string[].
            if (val.Contains(';'))
            {
                var parts = val.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                var parsedArray = new object[parts.Length];
                for (var i = 0; i < parts.Length; i++)
                {
                    parsedArray[i] = this.ParseStringToProperType(parts[i]);
                    // The type check compares each element only with the one before it, so one
                    // mixed pair anywhere is enough to fall back to the string parts.
                    if (parsedArray[i] is string)
                        return parts;
                    else if (i > 0 && parsedArray[i].GetType() != parsedArray[i - 1].GetType())
                        return parts;
                }
                return parsedArray;
            }
            else
            {
                int i;
                if (int.TryParse(val, out i))
                {
                    return i;
                }

                double d;
                if (double.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }

                bool b;
                if (bool.TryParse(val, out b))
                {
                    return b;
                }

                return val;

            }
        }

        public object GetStartupCommand(string commandName)
        {
            // The first matching command wins. A missing command returns a text marker instead of
            // null.
            foreach (AppCommand cmd in _appCommands)
            {
                if (cmd.Command == commandName)
                    return cmd.Argument;
            }
            return commandName + ": not found !";
        }

        #endregion

        /// <summary>
        /// Gets or sets the task types.
        /// </summary>
        /// <value>The task types.</value>
        public IEnumerable<Type> TaskTypes { get => _taskTypes; set => _taskTypes = value; }

        /// <summary>
        /// Runs the script file.
        /// </summary>
        /// <param name="scriptPath">The script path.</param>
        public virtual void RunScriptFile(string scriptPath)
        {
            RunScriptFromFileOrExpression(scriptPath, null, true);
        }

        /// <summary>
        /// Runs the script.
        /// </summary>
        /// <param name="expression">The expression to run.</param>
        public virtual void RunScript(string expression)
        {
            RunScriptFromFileOrExpression(null, expression, false);
        }

        /// <summary>
        /// Creates a new JavaScript expression ready to use with RuleService
        /// </summary>
        /// <returns>The javascript expression.</returns>
        private JavaScriptExpression GetNewJavaScriptExpression()
        {
            return new JavaScriptExpression(GetNamespaces(), new[] { GlobalObject.GetType() }, new[] { GlobalObject }, TaskTypes);
        }

        public void RunStartupScriptFromFileInproc(string exportedTaskModelPath)
        {
            // Running inproc needs either assemblies loaded by BuildAndLoadAssemblies or
            // precompiled mode, where they are expected to come from elsewhere.
            if (!_assembliesAreLoaded && !IsPrecompileMode)
                throw new InvalidOperationException("Could not run script because assemblies are not loaded!");

            var expression = GetNewJavaScriptExpression();

            // Dirty fix to be able to run TestPilot in a Task model (as we have set the whole compiler technique in a way that you can't change when things are compiled, we just have to skip the parts that generate those damn compiled dll's
            string data = File.ReadLines(exportedTaskModelPath)
                .SkipWhile(line => !line.StartsWith("Service.CompileAndLoadsRuleAssemblies();"))
                .Skip(1)//Skip "Service.CompileAndLoadsRuleAssemblies()" line
                .Aggregate(new StringBuilder(), (builder, line) => builder.AppendLine(line)).ToString();
            expression.Parse(data);
            expression.Evaluate(_context);
        }

        /// <summary>
        /// Runs the script file.
        /// </summary>
        /// <param name="scriptPath">The script path.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="fromFile">if set to <c>true</c> [from file].</param>
        private void RunScriptFromFileOrExpression(string scriptPath, string expression, bool fromFile)
        {
            bool serviceFailed = false;
            try
            {
                // A fresh expression is created for every run, and it is kept in _jsExpression so
                // that GetNamespaces can later add the namespaces used by the last script.
                _jsExpression = GetNewJavaScriptExpression();
                if (fromFile)
                    _jsExpression.LoadScript(scriptPath);
                else
                    _jsExpression.Parse(expression);

                // References must be collected before Evaluate, because the script can call
                // CompileAndLoadsRuleAssemblies, and that compiles against _references.
                FindScriptReferences(_jsExpression.Expression, fromFile);

                // StartupCommands is bound right before evaluation so the script sees every
                // command added so far.
                AddStartupCommandsToContext();

                _jsExpression.Evaluate(_context);

            }
            catch (Exception e)
            {
                var message = "Error in: RunScriptFile(...) ";
                if (fromFile)
                    message += "when loading script from file: " + scriptPath;
                else
                    message += "when parsing expression starting with: " + expression.Trim().Substring(0, Math.Min(expression.Trim().Length, 20));

                Console.WriteLine(message);
                Console.WriteLine(e.Message);

                if (e.InnerException != null)
                {
                    Console.WriteLine(" (" + e.InnerException.Message + ")");
                }

                ErrorList.AddError("Error in RuleService.RunScript(" + scriptPath + ");", "", e);
                serviceFailed = true;
            }
            finally
            {
                // When no startup file was read, the "ResultFile" context variable is used, and a
                // new startup XML is created at that path. If creation fails, no result is
                // written.
                if (_startupUtilFile == null)
                {
                    _startupUtilFile = _taskExecutionContext["ResultFile"] as string;

                    // try create one
                    if (_startupUtilFile != null)
                    {
                        string strError = null;
                        if (!_startupUtil.CreateStartupXML(_startupUtilFile, out strError))
                        {
                            _startupUtilFile = null;
                        }
                    }
                }

                if (_startupUtilFile != null)
                {
                    // write back result xml
                    var el = _taskExecutionContext["ErrorList"] as RuleErrorList;
                    if (el != null)
                    {
                        // Any message of type Error marks the run as failed, even when the script
                        // itself finished without throwing.
                        foreach (var msg in el)
                        {
                            if (msg.Type == MessageType.Error)
                                serviceFailed = true;

                            if (string.IsNullOrWhiteSpace(msg.Description))
                                _startupUtil.AddMessage((int)msg.Type, msg.Text);
                            else
                                _startupUtil.AddMessage((int)msg.Type, msg.Text, msg.Description);

                        }
                    }

                    var pulsErrorList = _taskExecutionContext["PulsErrorList"] as List<string>;
                    if (pulsErrorList != null)
                    {
                        // Every PULS error text marks the run as failed, and each one is written
                        // with message type 2.
                        foreach (string s in pulsErrorList)
                        {
                            serviceFailed = true;
                            _startupUtil.AddMessage(2, s);
                        }
                    }

                    // Result code 4 means failure and 1 means completion. These are the only two
                    // outcomes this method writes.
                    if (serviceFailed)
                    {
                        _startupUtil.SetResult(4, "Calculation failed");
                    }
                    else
                    {
                        _startupUtil.SetResult(1, "Completed");
                    }

                    _startupUtil.SaveStartupXML();
                }
            }
        }

        /// <summary>
        /// Determines whether [is ok].
        /// </summary>
        /// <returns><c>true</c> if [is ok]; otherwise, <c>false</c>.</returns>
        public bool IsOK()
        {
            var el = _taskExecutionContext["ErrorList"] as RuleErrorList;
            if (el != null)
            {
                foreach (var msg in el)
                {
                    if (msg.Type == MessageType.Error)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the script references.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public void FindScriptReferences(string filePath)
        {
            FindScriptReferences(RuleServiceCompiler.OpenSourceFile(filePath), true);
        }

        private void FindScriptReferences(string script, bool fromFile)
        {
            // The script is split on ';' rather than on lines, so one statement spread over
            // several lines is still seen as a single piece.
            var lines = script.Split(";".ToCharArray());
            foreach (var line in lines)
            {
                if (line.Contains("LoadAssembly"))
                {
                    var pos = line.IndexOf("LoadAssembly", StringComparison.InvariantCulture);
                    // TrimStart and TrimEnd work on character sets, not prefixes. Any leading
                    // characters from "LoadAssembly(\"" and trailing '"', ')' or ';' are stripped.
                    // For example LoadAssembly("Foo.dll") gives Foo.dll, but a name that starts
                    // with one of those letters, such as "Ably.dll", also loses its leading
                    // characters.
                    var fileName =
                        line.Substring(pos).TrimStart("LoadAssembly(".ToCharArray()).TrimStart("\"".ToCharArray()).TrimEnd(
                            "\");".ToCharArray());
                    if (fileName.Length > 0 && !_references.Contains(fileName))
                    {
                        _references.Add(fileName);
                    }
                }
                else if (fromFile && line.Contains("LoadTaskScript") &&
                         line.Contains("LoadTaskScript(ProjectPath + "))
                {
                    string projectPath = TaskExecutionContext["ProjectPath"] as string;
                    if (!string.IsNullOrEmpty(projectPath))
                    {
                        string tmFile = Path.Combine(projectPath, "TaskModel.jsx");
                        if (File.Exists(tmFile))
                        {
                            string innerScript = RuleServiceCompiler.OpenSourceFile(tmFile);
                            FindScriptReferences(innerScript, false);
                        }
                    }
                }
            }
        }

        public void FindNamespaces(string fileNameAndPath)
        {
            string readinFile = RuleServiceCompiler.OpenSourceFile(fileNameAndPath);
            var lines = readinFile.Split(";".ToCharArray());
            foreach (var line1 in lines)
            {
                var lines2 = line1.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lines2)
                {
                    // Comment lines are skipped only when "//" starts the line. A Using on the
                    // same line after code is not found.
                    if (line.TrimStart().StartsWith("//"))
                    {
                        continue;
                    }
                    else if (line.TrimStart().StartsWith("Using"))
                    {
                        var pos = line.IndexOf("Using", StringComparison.InvariantCulture);
                        var nameSpace =
                            line.Substring(pos).TrimStart("Using(".ToCharArray()).TrimStart("\"".ToCharArray()).TrimEnd("\");".ToCharArray());
                        if (nameSpace.Length > 0 && !_allNamespaces.Contains(nameSpace))
                        {
                            _allNamespaces.Add(nameSpace);
                        }
                    }
                    else if (line.TrimStart().StartsWith("use namespace"))
                    {
                        var pos = line.IndexOf("use namespace", StringComparison.InvariantCulture);
                        // TrimStart with "use namespace" strips any leading letters from that set,
                        // so a namespace starting with such letters, like "System", loses them.
                        // For example "use namespace System" gives "ystem" after the space is also
                        // trimmed.
                        var nameSpace = line.Substring(pos).TrimStart("use namespace".ToCharArray()).TrimEnd(";".ToCharArray());
                        if (nameSpace.Length > 0 && !_allNamespaces.Contains(nameSpace))
                        {
                            _allNamespaces.Add(nameSpace);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the Task model synchronously
        /// </summary>
        public void Run()
        {
            RunInternal();
        }

        /// <summary>
        /// Runs the Task job internally. This is the heart of executing the RuleService.
        /// </summary>
        public void RunInternal()
        {
            try
            {
                // The task processor is started with a worker count of 2 before the job is queued.
                // When waiting, Terminate(true) blocks until the queued job has been processed.
                TaskProcessor.Count = 2;
                TaskProcessor.Start(this);

                _proxy = new TaskExecutionClient(this);
                // The job runs on a copy of the context, and that copy replaces the service
                // context, so the results land in the context that callers later read.
                _context = CreateContextCopy(_context, false);
                _taskExecutionContext = _context;
                _job = new TaskExecutionJob(this, _task, _taskExecutionContext);

                if (_notifyTaskEvents) { _job.PublishTaskStatus = true; }

                // Do our debug setup
                foreach (TaskReference r in TaskListDebugBreak)
                {
                    r.BreakAtBegin = new TaskExecutionBreakpoint(r.Task, "B");
                    _job.SetBreakpoint(r.BreakAtBegin);
                }

                foreach (TaskReference r in TaskListDebugBreakCompleted)
                {
                    r.BreakAtComplete = new TaskExecutionBreakpoint(r.Task, "E");
                    _job.SetBreakpoint(r.BreakAtComplete);
                }

                _proxy.QueueJob(_job, true);

                if (_waitForJobToComplete)
                    TaskProcessor.Terminate(true);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in: RuleService.Run(...)");
                ErrorList.AddError("Error executing Task model", "", e);
            }
            finally
            {
                // if WaitForJobToComplete is false than let the gc clean up these references when the job is finished
                if (_waitForJobToComplete)
                {
                    _job = null;
                    _proxy = null;
                }
            }
        }

        /// <summary>
        /// Starts a task job on a server machine and waits for it to complete before returning.
        /// </summary>
        /// <param name="serverName">The name of the remote server to run the task on. Pass in null or the empty string to run on the machine where the calling process is running.</param>
        public void RunServer(string serverName)
        {
            try
            {
                // The completion event is reset before sending, so a signal from an earlier job
                // cannot release this wait.
                _serverJobCompletedEvent.Reset();

                // The server copy holds only transferable variables, see CanVariableBeTransfered.
                // Tasks and other objects are not sent.
                var newContext = CreateContextCopy(_context, true);
                _taskExecutionContext = newContext;

                _job = new TaskExecutionJob(this, _task, TaskExecutionContext, 1, true);
                _job.Description = "RuleServiceJob";
                SendJobToServer(ref _proxy, ref _localHub, _job, this, serverName);

                // Without waiting, GetJob is called right away and the context returned may belong
                // to a job that has not finished.
                if (_waitForJobToComplete)
                {
                    _serverJobCompletedEvent.WaitOne();
                }

                // After completion, the server's job context replaces the local one. If it is not
                // a BasicTaskExecutionContext, the as-cast leaves the context null.
                var q = _proxy.GetJob(_job.JobId);
                _taskExecutionContext = q.JobContext as BasicTaskExecutionContext;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in: RuleService.RunServer(...)");
                ErrorList.AddError("Error executing Task model", "", e);
            }
            finally
            {
                // if WaitForJobToComplete is false than let the gc clean up these references when the job is finished
                if (_waitForJobToComplete)
                {
                    _job = null;
                    _proxy = null;
                }
            }
        }

        /// <summary>
        /// Queues the job on the job queue of serverName over TCP; with no server name the local
        /// hub process is attached to or started first and the job goes to this machine.
        /// </summary>
        static void SendJobToServer(ref ITaskExecutionMonitorAndControl proxy, ref Process localHub, TaskExecutionJob job, ITaskExecutionEvent callback, string serverName)
        {
            if (string.IsNullOrEmpty(serverName))
            {
                ProcessHelper.StartProcess("GALDALOR.BRIX.TaskExecution.BasicTaskProcessorHub", ref localHub);
                serverName = "localhost";
            }
            var binding = new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None) { MaxReceivedMessageSize = 100000000 };
            proxy = new TaskExecutionClient("net.tcp://" + serverName + ":9000/TaskExecutionService", binding, callback);
            proxy.QueueJob(job, true);
        }

        /// <summary>
        /// Terminates the local hub.
        /// </summary>
        public void TerminateLocalHub()
        {
            if (_localHub != null)
            {
                ProcessHelper.TerminateProcess(_localHub);
            }
        }

        /// <summary>
        /// Terminates the task service listening on the local machine and waits for it to shut down if wait is set to true
        /// </summary>
        public void Terminate()
        {
            if (!_waitForJobToComplete)
            {
                TaskProcessor.Terminate(true);
            }
        }

        #region Task Execution

        /// <summary>
        /// Determines whether the variable with its content can be transferred to another context. 
        /// In other words whether it is serializable, or can be transfered optimized to a remote context
        /// </summary>
        /// <param name="varValue">The value.</param>
        /// <returns><c>true</c> if [can variable be transfered] [the specified value]; otherwise, <c>false</c>.</returns>
        private bool CanVariableBeTransfered(object varValue)
        {
            // Check for tasks
            if (varValue is Weldetec.TaskExecution.ITask)
                return false;

            // Check for builtin types
            if (varValue.GetType() == typeof(double))
                return true;
            if (varValue.GetType() == typeof(float))
                return true;
            if (varValue.GetType() == typeof(int))
                return true;
            if (varValue.GetType() == typeof(long))
                return true;
            if (varValue.GetType() == typeof(short))
                return true;
            if (varValue.GetType() == typeof(string))
                return true;

            // Check for IXmlPersist
            if (varValue is IXmlPersist)
                return true;

            return false;
        }

        /// <summary>
        /// Creates a copy of the containing context in <paramref name="input"/> and copys it to a <see cref="DualRuleTaskExecutionContext"/> because a context has to be CLONEABLE
        /// </summary>
        /// <param name="input">The context.</param>
        /// <param name="bCopyToServer">if set to <c>true</c> [b copy to server].</param>
        /// <returns>DualRuleTaskExecutionContext.</returns>
        private DualRuleTaskExecutionContext CreateContextCopy(Weldetec.TaskExecution.IExecutionContext input, bool bCopyToServer)
        {
            var newContext = new DualRuleTaskExecutionContext();
            // The new context is initialised before variables are bound into it.
            newContext.New();

            //Copy namespaces to new context
            var script = input.RootContext as DualRuleTaskExecutionContext;
            // Namespaces are taken from the root context when there is one, otherwise from the
            // input itself.
            if (input.RootContext != null)
                script = input.RootContext as DualRuleTaskExecutionContext;
            else
                script = input as DualRuleTaskExecutionContext;

            if (script != null && script.UsingNamespaces != null)
                foreach (string ns in script.UsingNamespaces)
                    newContext.AddNamespace(ns);

            //Copy variables to new context
            int recursiveLevel = 1;
            CopyContextTo(input, newContext, bCopyToServer, recursiveLevel);

            return newContext;
        }

        /// <summary>
        /// Copy all variables from one level in context in <paramref name="input"/> to a new context in <paramref name="context"/>.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="context">The context.</param>
        /// <param name="bCopyToServer">if set to <c>true</c> [b copy to server].</param>
        /// <param name="recursiveLevel">The recursive level.</param>
        private void CopyContextTo(Weldetec.TaskExecution.IExecutionContext input, DualRuleTaskExecutionContext context, bool bCopyToServer, int recursiveLevel)
        {
            //To avoid StackOverFlow, copying the whole context will stop at 25 recursive levels downwards
            if (recursiveLevel > 25)
                return;

            // The innermost level is copied first. BindVariable for the same name from an outer
            // level may then replace the inner value; which one wins depends on BindVariable.
            if (input.Variables != null)
            {
                foreach (IContextVariable v in input.Variables)
                {
                    bool addVariable = true;

                    // When we are remoting, only copy serializable objects to the new context (for others attempts to create an object graph will result in a rollback of the transaction and an exception)
                    if (bCopyToServer)
                    {
                        addVariable = false;
                        if (CanVariableBeTransfered(v.Value))
                        {
                            addVariable = true;
                        }
                    }

                    // Bind variable to new context.
                    if (addVariable)
                    {
                        context.BindVariable(v.Name, v.Value);
                    }
                }
            }

            //If we are at zero level (TaskExecutionContext vs. the one we are calling CopyContextTo) than we should stop
            if (input == input.RootContext)
                return;
            recursiveLevel++; // Increment context level by one
            //Otherwise recursively copy the outercontext
            if (input.OuterContext != null)
                CopyContextTo(input.OuterContext, context, bCopyToServer, recursiveLevel);
        }

        #endregion

        /// <summary>
        /// Resumes the task job
        /// </summary>
        public void ResumeTaskJob(bool stopOnNext)
        {
            _stopOnNext = stopOnNext;
            // With no job, only the step mode is stored. It takes effect at the next rule break.
            if (_job != null)
            {
                _proxy.Resume(_job.JobId);
            }
        }

        /// <summary>
        /// Aborts the task job
        /// </summary>
        public void AbortTaskJob()
        {
            if (_job != null)
            {
                _proxy.Abort(_job.JobId);
                // Aborting also shuts down the client proxy, so this service cannot resume the job
                // afterwards.
                _proxy.Terminate();
            }
        }

        /// <summary>
        /// Resumes the rules
        /// </summary>
        /// <param name="stopOnNext">if set to <c>true</c> will stop on the next encountered breakpoint</param>
        public void ResumeRules(bool stopOnNext)
        {
            _stopOnNext = stopOnNext;
            if (stopOnNext)
                _rts.Debugging.ResumeNext();
            else
                _rts.Debugging.Resume();
        }

        /// <summary>
        /// Adds the task break at start.
        /// </summary>
        /// <param name="reference">The reference.</param>
        public void AddTaskBreakAtStart(TaskReference reference)
        {
            TaskListDebugBreak.Add(reference);
            if (_job != null)
            {
                // A breakpoint goes to a live job only while it is queued, running or suspended.
                // In other states it is just recorded for the next RunInternal.
                if (_job.State == TaskExecutionJobState.Executing ||
                    _job.State == TaskExecutionJobState.Pending ||
                    _job.State == TaskExecutionJobState.Suspended)
                {
                    reference.BreakAtBegin = new TaskExecutionBreakpoint(reference.Task, "B");
                    _job.SetBreakpoint(reference.BreakAtBegin);
                    (_job.JobContext as ITaskExecutionControl).AddBreakpoint(reference.Task.Oid.ToString(), reference.BreakAtBegin.Id);
                }
            }

        }

        /// <summary>
        /// Removes the task break at start.
        /// </summary>
        /// <param name="reference">The reference.</param>
        public void RemoveTaskBreakAtStart(TaskReference reference)
        {
            TaskListDebugBreak.Remove(reference);

            if (_job != null && reference.BreakAtBegin != null)
            {
                if (_job.State == TaskExecutionJobState.Executing ||
                    _job.State == TaskExecutionJobState.Pending ||
                    _job.State == TaskExecutionJobState.Suspended)
                {
                    (_job.JobContext as ITaskExecutionControl).RemoveBreakpoint(reference.Task.Oid.ToString(), reference.BreakAtBegin.Id);
                    reference.BreakAtBegin = null;
                }
            }
        }

        /// <summary>
        /// Adds the task break at complete.
        /// </summary>
        /// <param name="reference">The reference.</param>
        public void AddTaskBreakAtComplete(TaskReference reference)
        {
            TaskListDebugBreakCompleted.Add(reference);
            if (_job != null)
            {
                if (_job.State == TaskExecutionJobState.Executing ||
                    _job.State == TaskExecutionJobState.Pending ||
                    _job.State == TaskExecutionJobState.Suspended)
                {
                    reference.BreakAtComplete = new TaskExecutionBreakpoint(reference.Task, "E");
                    _job.SetBreakpoint(reference.BreakAtComplete);
                    (_job.JobContext as ITaskExecutionControl).AddBreakpoint(reference.Task.Oid.ToString(), reference.BreakAtComplete.Id);
                }
            }
        }

        /// <summary>
        /// Removes the task break at complete.
        /// </summary>
        /// <param name="reference">The reference.</param>
        public void RemoveTaskBreakAtComplete(TaskReference reference)
        {
            TaskListDebugBreakCompleted.Remove(reference);

            if (_job != null && reference.BreakAtComplete != null)
            {
                if (_job.State == TaskExecutionJobState.Executing ||
                    _job.State == TaskExecutionJobState.Pending ||
                    _job.State == TaskExecutionJobState.Suspended)
                {
                    (_job.JobContext as ITaskExecutionControl).RemoveBreakpoint(reference.Task.Oid.ToString(), reference.BreakAtComplete.Id);
                    reference.BreakAtComplete = null;
                }
            }
        }

        /// <summary>
        /// Adds the rule service library file so all RuleService rules will be available to 
        /// all services where they are needed.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="scriptFile">The script file.</param>
        public void AddService(string serviceName, string scriptFile) { }

        /// <summary>
        /// Gets the first Assembly that has a Name equal to the FileName (without Extension)
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>System.Reflection.Assembly.</returns>
        public Assembly GetAssembly(string filePath)
        {
            var fileName = Path.GetFileNameWithoutExtension(filePath);
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.GetName().Name == fileName);
        }

        #region Interface, Fail & Rule

        private readonly List<string> _interfaceFilesForCompile = new List<string>();
        private readonly List<string> _tablesForCompile = new List<string>();
        private readonly List<string> _rulebases = new List<string>();

        /// <summary>
        /// Loads the interface file for scripting.
        /// </summary>
        /// <param name="interfaceName">The interfaceName to load.</param>
        public void LoadInterface(string interfaceName)
        {
            _interfaceFilesForCompile.Add(interfaceName);
        }

        /// <summary>
        /// Loads a RuleAccess condition.
        /// </summary>
        /// <param name="tableName">Name of the table to load.</param>
        /// <param name="className">Not used.</param>
        public void LoadTable(string tableName, string className)
        {
            LoadTable(tableName);
        }

        /// <summary>
        /// Loads a RuleAccess condition.
        /// </summary>
        /// <param name="tableName">Name of the table to load.</param>
        public void LoadTable(string tableName)
        {
            _tablesForCompile.Add(tableName);
        }

        /// <summary>
        /// Load a RuleBase for scripting.
        /// </summary>
        /// <param name="scriptName">Name of the rulebase Directory.</param>
        /// <param name="className">The Name of the class to create during the Build Process.</param>
        public void LoadRuleScript(string scriptName, string className)
        {
            _ruleClassNameScript = className;
            this._rulebases.Add(scriptName);
        }

        public object EvaluateScript(string script)
        {
            object result = null;

            try
            {
                var expresion = GetNewJavaScriptExpression();
                expresion.Parse(script);
                result = expresion.Evaluate(_context);
            }
            catch (Exception ex)
            {
                // Script errors are printed and null is returned, so a null result can mean either
                // failure or a script that returned null.
                Console.WriteLine("Exception EvaluateScript :" + ex.Message);
            }

            return result;
        }

        public bool EvaluateCondition(string script, bool defaultValue, GALDALOR.BRIX.Rules.Expressions.IContext context)
        {
            bool result;
            try
            {
                var expresion = GetNewJavaScriptExpression();
                expresion.Parse(script);
                var conditionResult = expresion.Evaluate(context);
                // A null result counts as false. A non-bool result throws and is treated like any
                // other failure.
                result = conditionResult != null ? (bool)conditionResult : false;
            }
            catch (Exception e)
            {
                // A condition that fails to parse or evaluate takes the defaultValue and adds only
                // a warning.
                result = defaultValue;
                AddMessage("Error in Condition: " + script, e.Message, MessageType.Warning);
            }

            return result;
        }

        public void ClearRuleBases()
        {
            _rulebases.Clear();
        }

        /// <summary>
        /// Add RuleBases that already has been created before this RuleService instance has been initiated. If
        /// a RuleBase is loaded after the first instance has been initated, use <see cref="LoadRuleScript"/>
        /// </summary>
        /// <param name="rulebaseNames">RuleBase names</param>
        public void LoadRuleBases(string[] rulebaseNames)
        {
            foreach (string name in rulebaseNames)
            {
                _rulebases.Add(name);
            }
        }

        /// <summary>
        /// Loads a RuleBase to be used by BRIX
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="className">Name of the class to get from the Rulebase</param>
        public void LoadRulebase(string fileName, string className)
        {
            _rulebases.Add(fileName);
        }

        public List<string> GetRulebasesList()
        {
            return _rulebases;
        }


        public void AddRuleBreakPoint(string ruleBase, string ruleName, string executionPoint, string description, object tag)
        {
            var ruleExecutionPointId = _rts.Debugging.SetRuleBreakPoint(ruleBase, ruleName, executionPoint, description);
            Console.WriteLine("AddRuleBreakPoint: " + ruleExecutionPointId);
            foreach (var ruleExecPoint in _rts.Debugging.GetRuleBreakPoints(ruleBase, ruleName))
            {
                ruleExecPoint.Tag = tag;
            }
        }

        public void RemoveRuleBreakPoint(string ruleBase, string ruleName)
        {
            foreach (var ruleExecutionPoint in _rts.Debugging.GetRuleBreakPoints(ruleBase, ruleName))
            {
                _rts.Debugging.RemoveRuleBreakPoint(ruleBase, ruleName, ruleExecutionPoint.Id);
                Console.WriteLine("RemoveRuleBreakPoint: " + ruleExecutionPoint.Id);
            }
        }

        #endregion

        #region Rule Runtime

        /// <summary>
        /// Configures the BRIX RuntimeService so that the RuleService can get information about 
        /// the rule calls that are being created. It registers services for attaching to the debugging events.
        /// </summary>
        private void RunTimeService_Setup()
        {
            _rts.Logging.TraceFile = null;
            _rts.LogExecutionEvents = false;
            _rts.Debugging.DebugEvent += RuleDebugHandler;
            _rts.RuleExecutionPointReached += RuleExecutionPointReached;
            // The runtime factory is static, so the services of the most recently constructed
            // RuleService serve every rule runtime in the process.
            ExecutionServices.ExecutionServicesFactory = () => _rts;
            // Debug events stay off until RunTimeService_EnableDebugEvents is called.
            RunTimeService_DisableDebugEvents();
        }

        public void RunTimeService_EnableDebugEvents()
        {
            _rts.ServiceLevel = RuntimeServiceLevel.Always;
            _rts.Logging.TraceLevel = TraceLevel.Verbose;
            _rts.IsDebugging = true;
        }

        public void RunTimeService_DisableDebugEvents()
        {
            _rts.ServiceLevel = RuntimeServiceLevel.None;
            _rts.Logging.TraceLevel = TraceLevel.Warning;
            _rts.IsDebugging = false;
        }


        /// <summary>
        /// Enable rule logging
        /// </summary>
        /// <remarks>
        /// Currently not in use.
        /// </remarks>
        /// <param name="logFile">filename to log</param>
        public void EnableRuleLogging(string logFile)
        {
        }

        #endregion

        #region Load, Compile Rulebase & Tasks

        /// <summary>
        /// IS USED Loads the Script referenced by the LoadRuleScript method.
        /// </summary>
        public void CompileAndLoadsRuleAssemblies()
        {
            BuildAndLoadAssemblies();
        }

        /// <summary>
        /// Loads the task script.  This will compile and load all Rualbase and compile and execute the LoadScript method
        /// </summary>
        /// <param name="scriptName">Full Name of The script name and Task Model.</param>
        public void LoadTaskScript(string scriptName)
        {
            try
            {
                var expression = GetNewJavaScriptExpression();
                expression.LoadScript(scriptName);

                if (!BuildAndLoadAssemblies())
                    throw new FatalTaskExecutionException("Build and Load of Assemblies failed !");

                var result = expression.Evaluate(_context);

                _task = (Weldetec.TaskExecution.ITask)result;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in: RuleService.LoadTaskScript(...)");

                var inner = e;
                while (inner != null)
                {
                    Console.WriteLine(inner.Message);
                    inner = inner.InnerException;
                }

                ErrorList.AddError("Error RuleService.LoadTaskScript(" + scriptName + ");", e.Message, e);
            }
        }
        #endregion

        #region New in 10.4.704

        public void PressAnyKey()
        {
            Console.WriteLine("Press any key to exit.");
            Console.Read();
        }

        /// <summary>
        /// Gets or sets the rule interfaces assembly.
        /// </summary>
        /// <value>The rule interfaces assembly.</value>
        public IAssemblyWrapper RuleInterfacesAssembly { get; set; }

        /// <summary>
        /// Gets or sets the rules instance.
        /// </summary>
        /// <value>The rules instance.</value>
        public object RulesInstance
        {
            get
            {
                // Throws when no rulebase is bound, i.e. before BuildAndLoadAssemblies has created
                // one or before a precompiled instance was set.
                var instance = TaskExecutionContext[RulesVariableName];
                if (instance == null)
                    throw new ApplicationException("Error EvaluateRule: Variable \"" + RulesVariableName + "\" not found!");
                return instance;
            }
            set
            {
                // Setting the instance directly is allowed only in precompiled mode, where no
                // build step creates it.
                if (!IsPrecompileMode)
                    throw new ApplicationException();
                TaskExecutionContext[RulesVariableName] = value;
            }
        }

        private const string RulesVariableName = "Rules";

        private bool _assembliesAreLoaded;

        public bool BuildAndLoadAssemblies(int ruleEdition, string newProjectName = null)
        {
            // Loading happens at most once per service instance. Later calls return true even for
            // a different edition or project name.
            if (_assembliesAreLoaded)
            {
                Console.WriteLine("Assemblies for {0} are already loaded!", _projectName);
                return true;
            }

            try
            {
                // A fresh RevisionManager is created for the requested edition, and it must exist
                // before compiling, because the compiler and the assembly name lookups below read
                // the current revision.
                RevisionManager = new RevisionManager();
                RevisionManager.SetCurrentProject(ProjectDirectory, ProjectName);
                RevisionManager.SetCurrentRevisionFromShipData(ruleEdition);

                RuleServiceCompiler.LoadFromContext = LoadFromContext;
                var compiler = new RuleServiceCompiler
                {
                    BindRulesForProduction = BindRulesForProduction,
                    ProjectDirectory = ProjectDirectory,
                    RevNumberFromShipData = ruleEdition,
                    RevisionManager = RevisionManager
                };

                // Set the rulebase class name to script if passed.                    
                if (!string.IsNullOrEmpty(_ruleClassNameScript))
                {
                    compiler.RuleClassName = _ruleClassNameScript;
                }

                // Compilation must finish before the loops below, because they load the assemblies
                // it produces from GetAllReferences and the revision names.
                compiler.Compile(_projectName, newProjectName, _interfaceFilesForCompile, _tablesForCompile, _rulebases, GetAllNamespaces(), GetAllReferences());

                //Add all the rule assemblies
                foreach (var assemblyName in GetAllReferences())
                {
                    var assembly = GetAssembly(assemblyName);
                    if (assembly == null)
                    {
                        if (File.Exists(assemblyName))
                            assembly = Assembly.LoadFrom(assemblyName);
                    }

                    // References that are not loaded and not found on disk are skipped without an
                    // error.
                    if (assembly == null) continue;
                    foreach (var type in assembly.GetExportedTypes())
                    {
                        // Exported subclasses of AtomicTaskActivity or Task are collected for
                        // GetActivityType lookups. Repeated calls can add duplicates, but the load
                        // guard above prevents that.
                        if (type.IsSubclassOf(typeof(AtomicTaskActivity)) || type.IsSubclassOf(typeof(Task))
                        )
                        {
                            _activityTypes.Add(type);
                        }
                    }
                }

                //Load Interface Assembly
                Assembly interfaceAssembly;
                if (AreInterfacesExternal && File.Exists(ExternalInterfasesAssembly))
                {
                    interfaceAssembly = AssemblyHelper.LoadFromFile(ExternalInterfasesAssembly);
                }
                else
                {
                    interfaceAssembly = RuleServiceCompiler.LoadInterfaceAssembly(_projectName, RevisionManager.GetCurrentRevisionItem().RevisionDescription);
                }

                //Wrap it up to optimize invoke calls
                if (interfaceAssembly != null)
                {
                    RuleInterfacesAssembly = new AssemblyWrapper(interfaceAssembly, InterfaceNamespace);
                }

                //Load Rulebase Assembly
                Assembly rulebaseAssembly = RuleServiceCompiler.LoadRulebaseAssembly(_projectName, RevisionManager.GetCurrentRevisionItem().RevisionDescription);

                // Registered dynamic types are cleared before the new assemblies are registered,
                // so types from an earlier load are not resolved any more.
                DynamicTypeHelper.ClearTypes(null);
                DynamicTypeHelper.ForceUse(rulebaseAssembly);

                if (interfaceAssembly != null)
                    DynamicTypeHelper.ForceUse(interfaceAssembly);

                if (rulebaseAssembly != null)
                {
                    RulebaseType = new AssemblyWrapper(rulebaseAssembly, "Scripting.").GetType(compiler.RuleClassName);
                    if (RulebaseType != null)
                    {
                        // The rulebase needs a public parameterless constructor. It is bound under
                        // "Rules" and, when LoadRuleScript gave a class name, also under that
                        // name, so both resolve to the same instance.
                        var rulebase = Activator.CreateInstance(RulebaseType);
                        TaskExecutionContext[RulesVariableName] = rulebase;

                        // Set the rulebase by its name also if LoadRuleScript has been called.
                        if (!string.IsNullOrEmpty(_ruleClassNameScript))
                        {
                            TaskExecutionContext[_ruleClassNameScript] = rulebase;
                        }
                    }
                    else
                    {
                        Console.WriteLine("No Rulebase loaded for " + _projectName);
                    }
                }

                _assembliesAreLoaded = true;
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Build and load assemblies failed!");
                ErrorList.AddError("Build and load assemblies failed.", "", e);
                // The error is logged and then rethrown, so callers such as LoadTaskScript also
                // see the exception.
                throw;
            }
        }

        public bool BuildAndLoadAssemblies()
        {
            int ruleEdition = 0;
            // "rev" defaults to 0 when missing. A context name set by the script takes priority
            // over the static NewProjectName.
            if (_context["rev"] != null)
            {
                ruleEdition = (int)_context["rev"];
            }

            string newProjectName = null;
            if (_context["NewProjName"] != null)
            {
                newProjectName = (string)_context["NewProjName"];
            }
            else if (NewProjectName != null)
            {
                newProjectName = NewProjectName;
            }

            return BuildAndLoadAssemblies(ruleEdition, newProjectName);
        }

        /// <summary>
        /// Method to assemble a list of active DLL's that will be compiled into the spesific task / rulebase that we are running
        /// </summary>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetAllReferences()
        {
            var location = AppDomain.CurrentDomain.BaseDirectory;

            // Required references come first, duplicates are removed, and each name is resolved
            // against the application base directory. A name that is already an absolute path
            // stays as it is, because Path.Combine keeps a rooted second argument.
            var references = RequiredReferences
                .Concat(this.References)
                .Distinct()
                .Select(reference => new DirectoryInfo(Path.Combine(location, reference)).FullName)
                .ToList();

            if (AreInterfacesExternal)
            {
                var interfaceDll = ExternalInterfasesAssembly;
                if (!references.Contains(interfaceDll))
                {
                    references.Add(interfaceDll);
                }
            }

            return references;
        }

        private readonly Dictionary<(Type, string), MethodInfo> _ruleMethodInfoCache = new Dictionary<(Type, string), MethodInfo>();

        public void EvaluateProductionRules(object data)
        {
            var allRuleBases = "AllRuleBases";
            var rulebaseAssemblyFile = RuleServiceCompiler.GetRulebaseAssemblyName(_projectName, RevisionManager.GetCurrentRevisionItem().RevisionDescription);
            var ruleEngine = new RuleEngine();
            ruleEngine.CompileOptions.BindRulesForProduction = true;
            ruleEngine.LoadPrecompiledRulebaseAssemblyFromFile(rulebaseAssemblyFile, new[] { allRuleBases });
            ruleEngine.EvaluateProductionRules(data);
        }

        public bool EvaluateRule(string functionName, object[] args)
        {
            // The rule must return bool. Any other return type makes the cast throw.
            return (bool)GetRuleMethodInfo(functionName).Invoke(RulesInstance, args);
        }

        /// <summary>
        /// Gets the rule method information.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <returns>System.Reflection.MethodInfo.</returns>
        /// <exception cref="ApplicationException">
        /// Error EvaluateRule: Variable \"" + RulesVariableName + "\" not found!
        /// or
        /// Error EvaluateRule: No public predicate '" + functionName + "' found in the rulebase
        /// </exception>
        public MethodInfo GetRuleMethodInfo(string functionName)
        {
            var ruleType = RulesInstance.GetType();

            var key = (ruleType, functionName);
            // The cache is keyed by rulebase type and function name, so a rulebase instance of a
            // new type gets its own entries. The lock is released during reflection, so two
            // threads may both look up the method; the second write stores the same MethodInfo.
            lock (_ruleMethodInfoCache)
            {
                if (_ruleMethodInfoCache.TryGetValue(key, out var cachedRuleMethodInfo))
                {
                    return cachedRuleMethodInfo;
                }
            }

            // GetMethod by name alone throws AmbiguousMatchException when the rulebase has
            // overloads of that name.
            var methodInfo = ruleType.GetMethod(functionName);
            if (methodInfo == null)
            {
                throw new ApplicationException("Error EvaluateRule: No public predicate '" + functionName + "' found in the rulebase");
            }

            lock (_ruleMethodInfoCache)
            {
                _ruleMethodInfoCache[key] = methodInfo;
            }

            return methodInfo;
        }

        /// <summary>
        /// Invokes the rule.
        /// </summary>
        /// <param name="ruleMethod"></param>
        /// <param name="args">The arguments.</param>
        /// <returns>System.Boolean.</returns>
        /// <exception cref="ArgumentNullException">ruleMethod</exception>
        public bool InvokeRule(MethodInfo ruleMethod, object[] args)
        {
            if (ruleMethod == null)
                throw new ArgumentNullException(nameof(ruleMethod));

            return (bool)ruleMethod.Invoke(RulesInstance, args);
        }

        /// <summary>
        /// Gets the activity type names.
        /// </summary>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetActivityTypeNames()
        {
            var retVal = new List<string>();

            foreach (Type t in _activityTypes)
            {
                retVal.Add(t.Namespace + "." + t.Name);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the activity type.
        /// </summary>
        /// <param name="activityTypeName">Name of the activity type.</param>
        /// <returns>System.Type.</returns>
        public Type GetActivityType(string activityTypeName)
        {
            foreach (Type t in _activityTypes)
            {
                // This is a substring match in list order, so a short name can return the first
                // type whose full name merely contains it.
                if (t.FullName.Contains(activityTypeName))
                    return t;
            }

            return null;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Invoked when an event with an object that implements ITaskExecutionMonitor has
        /// been sent.
        /// </summary>
        /// <param name="e"></param>
        void ITaskExecutionEvent.NotifyEvent(TaskExecutionEvent e)
        {
            if (e.JobState == TaskExecutionJobState.Aborted || e.JobState == TaskExecutionJobState.Completed || e.JobHasFailed)
            {
                // Aborted, completed and failed jobs release RunServer's wait, so a caller still has
                // to check ErrorList for failure.
                _serverJobCompletedEvent.Set();

                if (e.JobHasFailed)
                {
                    var errorTexts = new StringBuilder();
                    // TaskException and TargetInvocationException wrappers are left out, so the
                    // message keeps only the underlying causes, one per line.
                    for (var exp = e.ErrorInfo.Exception; exp != null; exp = exp.InnerException)
                    {
                        if (exp is Weldetec.TaskExecution.TaskException || exp is TargetInvocationException)
                            continue;

                        errorTexts.Append(errorTexts.Length > 0 ? "\n" + exp.Message : exp.Message);
                    }
                    ErrorList.AddError("Job has failed.", errorTexts.ToString(), e.ErrorInfo.Exception);
                }


            }

            if (e.TaskStatusEvent != null || e.EventType == TaskExecutionEventType.Progress)
            {
                NotifyTaskExecutionEvent(e);
            }
        }

        /// <summary>
        /// Implements the <see cref="ITaskExecutionMonitor.ProgressFunction"/> function in a test
        /// client for debugging.
        /// </summary>
        /// <param name="progress"></param>
        public void ProgressFunction(double progress, string message)
        {
            Console.WriteLine("Progress: " + progress.ToString() + " : " + message);
        }

        public delegate void TaskEventHandler(object sender, TaskExecutionEvent e);

        public TaskEventHandler TaskExecutionEvent;

        public delegate void RuleEventHandler(object sender, RuleExecutionEvent ruleDebugEvent, RuleEventReference eventRef, RuleExecutionPoint breakPoint);
        public RuleEventHandler RuleEvent;

        public void NotifyTaskExecutionEvent(TaskExecutionEvent e)
        {
            if (TaskExecutionEvent != null)
                TaskExecutionEvent(this, e);
        }

        private void NotifyRuleEvent(RuleEventReference eventRef, RuleExecutionEvent ruleDebugEvent, RuleExecutionPoint breakPoint)
        {
            if (RuleEvent != null)
                RuleEvent(this, ruleDebugEvent, eventRef, breakPoint);
        }

        private Guid? _debugTag;

        private void RuleDebugHandler(object sender, RuleDebugEvent e)
        {
            var rts = sender as IRuleRuntimeServices;
            if (e.State == RuleExecutionState.Breaked)
            {
                RuleEventReference eventRef;
                // In normal mode, the tag of the breakpoint that was hit is remembered. In step
                // mode, that tag is put back on the current breakpoint, so every rule break
                // matches the same task.
                if (!_stopOnNext)
                {
                    _debugTag = (Guid)rts.Debugging.CurrentBreakPoint.Tag; // store current tag			
                    eventRef = new RuleEventReference(e.ExecutionEvent, EnumEventReferenceType.DebugBreakPoint);
                }
                else
                {
                    rts.Debugging.CurrentBreakPoint.Tag = _debugTag; // hack to make it stop for each rule					
                    eventRef = new RuleEventReference(e.ExecutionEvent, EnumEventReferenceType.StepInto);
                }

                // Breaks are reported only for the task whose Oid matches the stored tag. If the
                // task reference rejects the break, execution resumes right away.
                if (_debugTag.HasValue && _currentTaskReference.TaskOid == _debugTag)
                {
                    if (_currentTaskReference.SetCurrentBreakPoint(eventRef, _stopOnNext))
                    {
                        Console.WriteLine("Breakpoint hit: {0} Id: {1}", e.ExecutionEvent.ConsequentName, e.ExecutionEvent.ExecutionPoint);
                        NotifyRuleEvent(eventRef, e.ExecutionEvent, rts.Debugging.CurrentBreakPoint);
                    }
                    else
                    {
                        ResumeRules(false);
                    }
                }
            }
            else if (e.State == RuleExecutionState.Executing)
            {
                Console.WriteLine("Resumed execution");
            }
        }

        void RuleExecutionPointReached(object sender, RuleExecutionEvent e)
        {
        }

        #endregion

        #region Profiling

        /// <summary>
        /// Starts the profiling.
        /// </summary>
        public void StartProfiling()
        {
            TaskReference.DoProfiling = true;
        }

        /// <summary>
        /// Ends the profiling.
        /// </summary>
        public void EndProfiling()
        {
            TaskReference.DoProfiling = false;
        }

        #endregion

        #region References

        //Namespace static List of references that will always be added when compiling a rulebase
        private readonly string[] RequiredReferences = new[]
                {
                    "Weldetec.Core.dll",
                    "Weldetec.TaskExecution.dll",
                    "GALDALOR.BRIX.Rules.dll",
                    "GALDALOR.BRIX.Rules.Tasks.dll",
                    "GALDALOR.BRIX.TaskExecution.ExecutionModel.dll",
                    "GALDALOR.BRIX.TaskExecution.TaskProcessing.dll",
                    "GALDALOR.Nauticus.Hull.Basis.Core.dll",
                    "GALDALOR.Nauticus.Hull.Basis.ResultDB.dll",
                    "GALDALOR.ShipRules.RuleServiceLibrary.dll"
                };

        #endregion

        #region Task Code Generation

        public Assembly BuildCSharp(string sourceFile)
        {
            try
            {
                if (IsPrecompileMode)
                    return null;
                // Outside precompiled mode this always throws, and the exception is wrapped as a
                // rules compile error.
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw new Exception("Error in compiling Rules.", ex);
            }
        }

        readonly List<string> _scriptClassReferences = new List<string>();
        public Assembly BuildCSharpTasks(IEnumerable<string> csharpTaskFiles)
        {
            string[] sourceFiles = csharpTaskFiles.Select(Path.GetFullPath).ToArray();
            var references = GetAllReferences();
            references.Add("System.dll");
            references.Add("System.Xml.dll");
            references.Add("System.Data.dll");

            // include interfaces if they have been created
            var interfaceDLL = RuleServiceCompiler.GetInterfaceAssemblyName(ProjectName);
            if (File.Exists(interfaceDLL))
            {
                references.Add(interfaceDLL);
            }

            // The task assembly name depends on the revision start, while the rulebase name uses
            // the revision description, so RevisionManager must be set before this call.
            string scriptDLL = RuleServiceCompiler.GetAllTasksAssemblyName(ProjectName, RevisionManager.GetCurrentRevisionItem().From);

            var rulebaseDLL = RuleServiceCompiler.GetRulebaseAssemblyName(ProjectName, RevisionManager.GetCurrentRevisionItem().RevisionDescription);
            if (File.Exists(rulebaseDLL))
            {
                references.Add(rulebaseDLL);
            }


            // also load the references from the scripts previously compiled
            references.AddRange(_scriptClassReferences);


            // check for updated files
            bool alwaysRecompile = _alwaysCompileTaskModel;
            // A rebuild happens when it is forced by config, when the output is missing, when any
            // source file is newer than the output, or when any existing reference is newer than
            // the output.
            if (!alwaysRecompile)
            {
                if (!File.Exists(scriptDLL))
                {
                    alwaysRecompile = true;
                }
                else
                {
                    foreach (var source in sourceFiles)
                    {
                        if (File.GetLastWriteTime(scriptDLL) < File.GetLastWriteTime(source))
                        {
                            alwaysRecompile = true;
                            break;
                        }
                    }
                }

                // check for the case when a sourcefile has not changed but a .dll has
                if (!alwaysRecompile)
                {
                    foreach (var reference in references)
                    {
                        if (File.Exists(reference) && File.GetLastWriteTime(reference) > File.GetLastWriteTime(scriptDLL))
                        {
                            alwaysRecompile = true;
                            break;
                        }
                    }
                }
            }

            if (alwaysRecompile)
            {
                Mutex mutex = null;
                bool creatingNew;

                string mutexName = Path.GetFileName(scriptDLL);
                // The global mutex named after the output file lets only one process compile it.
                // The others wait for the owner and then load the file it produced.
                mutex = new Mutex(true, "Global\\" + mutexName, out creatingNew);

                try
                {
                    if (!creatingNew)
                    {
                        Console.WriteLine("Waiting for other process to compile tasks " + mutexName);
                        mutex.WaitOne();
                        // Waiters pause one more second after getting the mutex before loading the
                        // assembly.
                        Thread.Sleep(1000);
                        Console.WriteLine("Done waiting for other process to compile tasks " + mutexName);
                    }
                    else
                    {
                        // NOTE: "Roslyn" compiler can not handle referenced generic assemblies (Breaks at compile time).
                        CodeDomCompiler.CompileAssembly(sourceFiles, scriptDLL, EnumCodeDomCompiler.CSharp, references.ToArray());
                    }
                }
                finally
                {
                    // Each process releases the mutex only once it owns it, either from creating
                    // it or after WaitOne.
                    mutex.ReleaseMutex();
                    mutex.Dispose();
                }
            }

            var assembly = AssemblyHelper.LoadFromFile(scriptDLL);
            // Each compiled task assembly is recorded so that later builds in this instance
            // reference it.
            _scriptClassReferences.Add(scriptDLL);
            foreach (var type in assembly.GetExportedTypes())
            {
                // Any exported type with a static "Rules" property receives the current rulebase
                // instance. A non-static property makes SetValue with a null target throw.
                PropertyInfo info = type.GetProperty(RulesVariableName);
                if (info != null)
                {
                    var rulebase = this.TaskExecutionContext[RulesVariableName];
                    info.SetValue(null, rulebase, null);
                }
            }
            TaskDiagramBase.GlobalService = this;
            TaskDiagramBase.Test = TestManager;
            Console.WriteLine("Task models loaded. " + Path.GetFileName(scriptDLL));
            return assembly;
        }

        #region x64 support

        public static bool Isx64 { get; set; } = false;

        /// <summary>
        /// Function for checking if a executing .NET is running x64 os
        /// </summary>
        /// <returns></returns>
        public bool IsRunningX64()
        {
            return true;
        }

        #endregion

        #endregion

        #region License check
        public static void CheckOut(string featureName)
        {
            string reason;
            MELVENIX.Nauticus.Hull.Entitlement.EntitlementCheck.CheckLicense(featureName, out reason, false);
        }

        public static void CheckIn()
        {
            MELVENIX.Nauticus.Hull.Entitlement.EntitlementCheck.CheckInLicense();
        }
        #endregion
    }
}
