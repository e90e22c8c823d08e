/*
 * Drives rule-project tests from unit tests by pointing the hull library at a test vessel folder
 * and then running one of three things: a startup script in a separate AppDomain, a task diagram
 * through a Session and Registry, or, in precompile mode, an exported task from a precompiled
 * assembly. TestSetUp should run first and TestTearDown last, because setup records the vessel
 * directories that teardown restores. Context variables and startup commands are queued on the
 * instance and applied by the next RunTestScript. Asynchronous runs signal completion through the
 * shared _jobCompleted event via Job_Completed. Each diagram run leaves its pass or fail verdict
 * in _testResultsOk for TestResultsOK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Compiler;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Each instance keeps its own queued variables, commands, session and verdict; only
    /// TaskLibrary and IsPrecompileMode are static.
    /// </summary>
    public class UnitTestHelper
    {
        /// <summary>
        /// Manual-reset event, created unsignalled; each run resets it before starting and waits on
        /// it, and Job_Completed sets it when the rule service reports a finished job.
        /// </summary>
        private readonly ManualResetEvent _jobCompleted = new ManualResetEvent(false);

        /// <summary>
        /// Vessel folder chosen by SetVesselFolder, stored with a trailing backslash and later
        /// handed to scripts as the SpecialVesselFolder context variable; it stays empty until
        /// SetVesselFolder is called.
        /// </summary>
        private string _newVesselDir = string.Empty;
        private string _oldVesselDir = string.Empty;
        /// <summary>
        /// Local vessel directory saved at setup; it is blanked when it equals the main one, so
        /// teardown restores only the main directory.
        /// </summary>
        private string _oldLocalVesselDir = string.Empty;
        private string _testFolderPath = string.Empty;

        /// <summary>
        /// Startup commands accumulate for the life of this helper and are replayed into every
        /// RunTestScript client; nothing here clears them.
        /// </summary>
        private readonly List<StartUpCommand> _startUpCommandList = new List<StartUpCommand>();

        /// <summary>
        /// String variables queued by AddVariableToContext, pushed into the client context on each
        /// RunTestScript until ClearContextVariables empties the list.
        /// </summary>
        private readonly List<DataObjectReference> _contextVariables = new List<DataObjectReference>();

        private bool _testResultsOk;
        /// <summary>
        /// Session reused across calls until RunTaskDiagramTest ends it and sets this field to
        /// null.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Callbacks of the last RunTestScript client; GetReference reads their context copy, so it
        /// needs a prior RunTestScript.
        /// </summary>
        private RuleServiceClientCallbacks _clientCallbacks;

        /// <summary>
        /// Messages from the last run, copied from the callbacks by RunTestScript or from the
        /// session by WriteMessageListToConsole.
        /// </summary>
        public List<Message> MessageList { get; set; }

        /// <summary>Library of exported tasks</summary>
        public static ExportedTaskLibrary TaskLibrary { get; } = ExportedTaskLibrary.Load();

        public void TestSetUp()
        {
            // Makes relative paths resolve against the test assembly's folder rather than the
            // runner's working directory.
            Environment.CurrentDirectory = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
          
            Misc.ProjectRunningType = EnumMiscProjectRunningType.InMelvenixUnitTest;

            _oldVesselDir = HullPath.ShipDir();
            _oldLocalVesselDir = HullPath.ShipDirLocal();

            // When the local and main directories are the same, clearing the saved local one keeps
            // teardown from setting it separately.
            if( _oldVesselDir == _oldLocalVesselDir )
            {
                _oldLocalVesselDir = "";
            }
        }

        public void TestTearDown()
        {
            // An empty value means nothing was recorded at setup, so that hull path is left
            // untouched.
            if( !string.IsNullOrEmpty( _oldVesselDir ) )
            {
                GALDALOR.Nauticus.Hull.Basis.HullPath.SetShipDir( _oldVesselDir );
                Console.WriteLine( "Reset vessel directory to '" + _oldVesselDir + "'" );
            }

            if( !string.IsNullOrEmpty( _oldLocalVesselDir ) )
            {
                GALDALOR.Nauticus.Hull.Basis.HullPath.SetShipDirLocal( _oldLocalVesselDir );
                Console.WriteLine( "Reset local vessel directory to '" + _oldLocalVesselDir + "'" );
            }
        }

        public void SetVesselFolder( string shipDirName )
        {
            // A missing folder throws instead of being created, unlike in SetTestFolder; the local
            // vessel directory is then reset to empty so only the given folder is used.
            DirectoryInfo diShipDir = new DirectoryInfo( shipDirName );
            if( !diShipDir.Exists )
                throw new Exception( "VesselFolder does not exist: " + diShipDir.FullName );

            GALDALOR.Nauticus.Hull.Basis.Misc.ProjectRunningType = GALDALOR.Nauticus.Hull.Basis.EnumMiscProjectRunningType.InMelvenixUnitTest;

            GALDALOR.Nauticus.Hull.Basis.HullPath.SetShipDir( diShipDir.FullName );
            GALDALOR.Nauticus.Hull.Basis.HullPath.SetShipDirLocal( "" );

            Console.WriteLine( "Set vessel directory to '" + diShipDir.FullName + "'" );
            // The trailing backslash is added here, and the value is passed unchanged to scripts.
            _newVesselDir = diShipDir.FullName + "\\";
        }

        public void SetTestFolder( string testFolder )
        {
            var di = new DirectoryInfo( testFolder );
            // Creates the folder when it is absent; Refresh updates the cached DirectoryInfo state
            // after creation.
            if( !di.Exists )
                di.Create();
            di.Refresh();

            // All script, project and diagram names in the run methods are combined with this
            // path, so it must be set first.
            _testFolderPath = di.FullName;
        }

        /// <summary>
        /// Clear all stored context variables
        /// </summary>
        public void ClearContextVariables()
        {
            _contextVariables.Clear();
        }

        /// <summary>
        /// Runs a startup script from the test folder in an isolated client and collects its
        /// messages.
        /// </summary>
        public void RunTestScript( string startupScriptName, string projectName )
        {
            try
            {
                Console.WriteLine( "RunTestScript ..." );

                DirectoryInfo diStartupScript =
                    new DirectoryInfo( Path.Combine( _testFolderPath, startupScriptName ) );

                // Resetting before the run keeps a signal left over from an earlier job from
                // releasing the wait at once.
                _jobCompleted.Reset();

                AppDomain appDomain = null;

                var clientTextBuffer = new ClientTextBuffer { DoWriteConsole = true };
                // The client lives in a fresh AppDomain returned through appDomain, and its
                // callbacks are kept in _clientCallbacks for GetReference.
                var ruleServiceClient = RuleServiceClient.NewClientInAppDomain( "TestClient", ref appDomain, out _clientCallbacks );

                ruleServiceClient.SetProjectName( projectName );
                ruleServiceClient.SetConsoleOut( clientTextBuffer );

                // Context variables and startup commands are added before RunScript so the script
                // starts with them.
                foreach( DataObjectReference d in _contextVariables )
                    ruleServiceClient.AddRuleVariableToContext( d.Type, d.Name, d.Value, 1 );

                foreach( StartUpCommand startUpCommand in _startUpCommandList )
                    ruleServiceClient.AddStartupCommand( startUpCommand.StrCommand, startUpCommand.StrArgument );

                // Completion is hooked before RunScript, so a job that finishes quickly still
                // reaches the handler.
                _clientCallbacks.JobCompleted = Job_Completed;
                ruleServiceClient.RunScript( diStartupScript.FullName );

                // Waits at most 60000 ms (one minute); the result of the wait is not checked, so
                // messages are collected and the AppDomain unloaded either way.
                _jobCompleted.WaitOne( 60000 );
                MessageList = _clientCallbacks.Messages.ToList();

                // Unloading discards the client and everything loaded into its AppDomain.
                AppDomain.Unload( appDomain );

                Console.WriteLine( "RunTestScript Completed!" );

            }
            catch( Exception e )
            {
                // Logs and rethrows so the test still fails with the original exception.
                Console.WriteLine( "Exception in RunTestScript: " + e.Message );
                throw;
            }
        }

        public void RunTaskDiagramTest( string ruleProjectName, string taskDiagramName, string inputSciptFileName, int revision = -1 )
        {
            // In precompile mode the whole run goes to RunTaskDiagramTestPrecompiled and nothing
            // below executes.
            if( IsPrecompileMode )
            {
                RunTaskDiagramTestPrecompiled( ruleProjectName, taskDiagramName, inputSciptFileName, revision );
                return;
            }

            try
            {
                Console.WriteLine( "RunTaskDiagramTest ..." );

                string projectFile = new DirectoryInfo( Path.Combine( _testFolderPath, ruleProjectName ) ).FullName;
                string taskDiagramFilename = new DirectoryInfo( Path.Combine( _testFolderPath, taskDiagramName ) ).FullName;
                string inputScript = TaskViewControl.OpenTextFileStatic(
                    new DirectoryInfo( Path.Combine( _testFolderPath, inputSciptFileName ) ).FullName );

                _jobCompleted.Reset();
                var registry = new Registry();
                
                // The project, rulebases, tables and interfaces are loaded before the task model
                // is looked up; the session matching the input script's file name is then selected
                // on that model.
                registry.RuleProjectManager.OpenProject( projectFile );
                registry.LoadAllRulebasesTablesAndInterfaces();

                var taskModel = registry.GetTaskModelFromFilename( taskDiagramFilename );

                taskModel.SelectSessionByFileName( inputSciptFileName );

                // An existing session, for example one from StartSessionAppDomain, is reused;
                // otherwise a new one is made.
                if( _session == null )
                    _session = new Session();

                Registry.NewInstance();
                _session.ServiceOutput.DoWriteConsole = true;

                _session.Model = taskModel;
                _session.Registry = registry;
                _session.TaskSession = taskModel.CurrentSession;

                // An explicit revision above zero wins; with the default -1, a "rev =" or "rev="
                // in the script supplies it; otherwise -1 is passed. For example, revision 0 with
                // "rev=5" in the script still gives -1, because the script is read only when
                // revision is -1.
                int ruleEditionFromScript = -1;
                if( inputScript.Contains("rev =") || inputScript.Contains( "rev=" ) )
                {
                    if( revision == -1 )
                        ruleEditionFromScript = TaskViewControl.GetRevisionFromScript( inputScript );
                }
                if( revision > 0 )
                    ruleEditionFromScript = revision;

                // The session starts with the chosen rule edition; forcing script generation and
                // hooking completion come afterwards because they use the client the session
                // created.
                _session.StartSession( false, ruleEditionFromScript );
                _session.RuleServiceClient.SetForceGenerateExecuteScript( true );
                _session.RuleServiceClientCallbacks.JobCompleted = Job_Completed;

                // The vessel folder goes into the context as a System.String named
                // SpecialVesselFolder, and is empty if SetVesselFolder was never called.
                string strVarName = "SpecialVesselFolder";
                string typeNameString = _newVesselDir;

                _session.RuleServiceClient.AddRuleVariableToContext( strVarName.GetType().ToString(), strVarName,
                    typeNameString, 1 );

                _session.RunTaskModel( taskModel, inputScript );

                // Waits up to 300 minutes for Job_Completed and throws on timeout.
                if( !_jobCompleted.WaitOne( TimeSpan.FromMinutes( 300 ) ) )
                    throw new Exception( "RunTaskDiagramTest timed out!" );

                _testResultsOk = _session.RuleServiceClientCallbacks.TestResultsOK();

                // Messages are printed while _session still refers to the session; once it is set
                // to null below, WriteMessageListToConsole would print nothing.
                WriteMessageListToConsole();

                _session.EndSession();

                _session = null;

                // Unloads everything loaded into this registry so the next test starts from empty
                // managers.
                registry.RulebaseManager.UnloadAllRulebases();
                registry.RuleTableManager.UnloadAllTables();
                registry.RuleInterfaceManager.UnloadAllInterfaces();
                registry.TaskModelManager.UnloadAllTaskModels();

                Registry.NewInstance();


                Console.WriteLine( "RunTaskDiagramTest Completed!" );
            }
            catch( Exception )
            {
                Console.WriteLine( "Exception in RunTaskDiagramTest" );
                // Prints whatever session messages exist before rethrowing, which shows how far a
                // failed run got.
                WriteMessageListToConsole();
                throw;
            }
        }

        public void RunTaskDiagramTestPrecompiled( string ruleProjectName, string taskDiagramName, string inputSciptFileName, int revision = -1 )
        {
            Console.WriteLine( "RunTaskDiagramTestPrecompiled ..." );


            // The exported task is looked up by project file name without extension plus diagram
            // name; with no exported entry the test cannot run in this mode.
            var exportedTask = TaskLibrary.GetExportedTaskInfo( Path.GetFileNameWithoutExtension( ruleProjectName), taskDiagramName );
            if( exportedTask == null )
            {
                throw new NotImplementedException( "Rule project " + ruleProjectName + " is not exported. Test cannot run in pre-compiled mode." );
            }

            try
            {
                string taskDiagramFilename = Path.Combine( _testFolderPath, taskDiagramName );
                string inputScriptFile = Path.Combine( _testFolderPath, inputSciptFileName );
                string inputScript = TaskViewControl.OpenTextFileStatic( inputScriptFile );

                //Load TaskModel and Get selected session, and get test script for selected session
                var mgr = new TaskModelManager();
                // The task model is read straight from the test folder, without a Registry, only
                // to find its start item and the selected session's test script.
                var taskModel = mgr.LoadFromFile( _testFolderPath, taskDiagramName );
                taskModel.SelectSessionByFileName( inputSciptFileName );
                 
                string testScript = taskModel.CurrentSession.TestScript;

                // revisionNr starts at 204912. A "RuleEdition" setting in the script takes
                // precedence over "rev" and is used as is, while a "rev" value replaces the
                // default only when it is above 190001. An explicit revision above zero overrides
                // both under the same limit: revision 150 leaves 204912, and revision 200000 gives
                // 200000. The script is parsed only when revision is -1.
                int ruleEditionFromScript = -1;
                int revisionNr = 204912;
                if( inputScript.Contains( "RuleEdition =" ) || inputScript.Contains( "RuleEdition=" ) )
                {
                    if( revision == -1 )
                    {
                        revisionNr = TaskViewControl.GetRevisionFromScript( inputScript, "RuleEdition" );
                    }
                }
                else if( inputScript.Contains( "rev =" ) || inputScript.Contains( "rev=" ) )
                {
                    if( revision == -1 )
                    {
                        ruleEditionFromScript = TaskViewControl.GetRevisionFromScript( inputScript );
                        if( ruleEditionFromScript > 190001 )
                        {
                            revisionNr = ruleEditionFromScript;
                        }
                    }
                }
                if( revision > 0 )
                {
                    ruleEditionFromScript = revision;
                    if( ruleEditionFromScript > 190001 )
                    {
                        revisionNr = ruleEditionFromScript;
                    }
                }

                string projectName = ( exportedTask == null ) ? ruleProjectName : exportedTask.GetExportedProjectName;

                RuleInprocClient client = new RuleInprocClient();
                client.RuleEdition = revisionNr;
                // The precompiled assembly name is derived from the exported project name and the
                // chosen revision.
                var taskAssemblyName = RuleServiceCompiler.GetPrecompiledTasksAssemblyName( projectName, revisionNr );

                client.LoadPrecompiledProject( taskAssemblyName, ruleProjectName, _testFolderPath );
                // The compiled class name is "C", the exported project name, an underscore and the
                // diagram name without extension; project "Hull" with "Main.xml" gives
                // "CHull_Main".
                string typeName = "C" + exportedTask.ProjectName + "_"+ Path.GetFileNameWithoutExtension( taskModel.TaskDiagramModelName);
                bool b = client.IsClassInAssembly( typeName );
                var startItem = taskModel.FindStartItem( taskModel.RootModelView ) as TaskItem;
                // The compiled class is called directly only when the start item has inputs, the
                // class exists, and it takes at least as many parameters as there are inputs. A
                // missing class, a missing start item or a start item without inputs falls to the
                // exported startup script path below.
                if( startItem != null && startItem.InputVariables.Any() && b)
                {
                    var startParameters = client.GetTaskParameters( typeName );
                    
                    if( startParameters?.Count() >= startItem.InputVariables.Count)
                    {
                        //Try to run task in precompiled dll!
                        Console.WriteLine( "Root Task is part of compiled dll " );
                        // The input script runs first so its variables are already in the context
                        // for MakeParametersFromContext.
                        client.RuleService.RunScriptFile( inputScriptFile );

                        // Get the matching params from context
                        object[] parameters = MakeParametersFromContext( client.RuleService, startParameters, startItem.InputVariables );

                        // now run the model with correct parameters
                        bool bOK = client.RunTaskModel( typeName, parameters );
                        if( bOK )
                        {
                            // After a successful run, each argument is written back to the context
                            // variable with the same parameter name, if that variable exists, so
                            // the test script sees the array's values after the call.
                            for( int iPara = 0; iPara < parameters.Length; iPara++ )
                            {
                                string nameOfVariable = startParameters[iPara].Name;
                                if( client.RuleService.TaskExecutionContext.HasVariable( nameOfVariable ) )
                                {
                                    if( client.RuleService.TaskExecutionContext[nameOfVariable] != parameters[iPara] )
                                        client.RuleService.TaskExecutionContext[nameOfVariable] = parameters[iPara];
                                }
                            }
                            client.RuleService.RunScript( testScript );
                        }
                    }
                    else
                    {
                        //Not enough parameters found for precompiled task. (throw meaningfull error message)
                        throw new Exception( $"Can't run pre-compiled test. Expected parameters ({startParameters?.Count()}) is less than InputVariables({startItem.InputVariables.Count})." );
                    }
                }
                else
                {
                    if( exportedTask == null )
                    {
                        throw new Exception( "Unable to run test on task model that are not exported." );
                    }
                    // The fallback is allowed only for the diagram recorded as the exported task.
                    if( exportedTask.TaskXml != taskDiagramName )
                    {
                        throw new NotImplementedException( "Unable to run test on task model that are not exported. '" + taskDiagramName + "'" );
                    }

                    //Fall back to run exported startup script.

                    // Execute startup script
                    Console.WriteLine( "Root Task is not part of compiled dll. Try run exported startup script" );

                    // These context variables are set before the scripts run so both the input
                    // script and the startup script can read them.
                    if( !string.IsNullOrEmpty( _newVesselDir ) )
                        client.RuleService.TaskExecutionContext["SpecialVesselFolder"] = _newVesselDir;

                    client.RuleService.TaskExecutionContext["RulebasePath"] = _testFolderPath;

                    client.RuleService.RunScriptFile( inputScriptFile );

                    // The startup script is expected at Exported/<ExportedName>_Startup.jsx under
                    // the test folder.
                    string scriptFile = Path.Combine( _testFolderPath, "Exported", exportedTask.ExportedName + "_Startup.jsx" );
                    if( File.Exists( scriptFile ) == false )
                    {
                        throw new FileNotFoundException( $"Can't find exported startup script for '{projectName}'. Expected file '{scriptFile}'" );
                    }

                    client.RuleService.RunScriptFile( scriptFile );

                    client.RuleService.RunScript( testScript );
                }

                // Both queries are lazy, so each count and loop reflects the TestManager results
                // at the time it runs.
                var failedTests = client.RuleService.TestManager.Results.Where( p => !p.Result );
                var successfulTests = client.RuleService.TestManager.Results.Where( p => p.Result );

                Console.WriteLine( $"{failedTests.Count()} test failed. {successfulTests.Count()} test OK." );
                foreach( var p in failedTests )
                {
                    Console.WriteLine( " - FAILED test: '" + p.Test + "'" );

                }
                if( failedTests.Any() )
                {
                    Console.WriteLine( " Please note that local vaiables within precompiled tasks are not avalable for test. Only arguments are available." );
                }

                if( client.RuleService.ErrorList.Any() )
                {
                    foreach( var p in client.RuleService.ErrorList )
                    {
                        Console.WriteLine( p.Text + " " + p.Description );
                        if( p.RelatedException != null )
                            Console.WriteLine( p.RelatedException.Message );
                    }
                }

                // The run passes only with no failed test, at least one successful test and no
                // error-type entry; a run that records no tests fails.
                _testResultsOk = !failedTests.Any() && successfulTests.Any() && !client.RuleService.ErrorList.Any( p => p.Type == MessageType.Error );

                Console.WriteLine( "RunTaskDiagramTestPrecompiled Completed!" );

            }
            catch( Exception e )
            {
                Console.WriteLine( "EXCEPTION in RunTaskDiagramTestPrecompiled" );
                Console.WriteLine( " > " + e.Message );
                Exception ee = e.InnerException;
                // Walks the inner-exception chain so nested causes are printed before rethrowing.
                while( ee != null )
                {
                    Console.WriteLine( " > " + ee.Message );
                    ee = ee.InnerException;
                }
                throw;
            }
        }

        
        /// <summary>
        /// Make a parameterlist with data from context that matches the parameterinfos
        /// </summary>
        /// <param name="paraInfo"></param>
        /// <param name="taskmodelStartParameters"></param>
        /// <param name="ruleService"></param>
        /// <returns></returns>
        public static object[] MakeParametersFromContext( IRuleService ruleService, ParameterInfo[] paraInfo, TaskPropertyCollection taskmodelStartParameters )
        {
            // Fills one slot per compiled parameter while a separate cursor, start, walks the task
            // model's input variables in order. A parameter takes the next input only if their
            // types match; an unmatched parameter stays null, a warning is printed and the cursor
            // does not advance. Once every input is consumed the loop stops, leaving any later
            // slots null.
            object[] parameters = new object[paraInfo.Length];

            var ctx = ruleService.TaskExecutionContext;

            if( taskmodelStartParameters != null )
            {
                int start = 0;
                for( int iDataObj = 0; iDataObj < paraInfo.Length; iDataObj++ )
                {
                    var attr = taskmodelStartParameters.Find( paraInfo[iDataObj].Name );

                    // For example, an out double reports "Double&", which is trimmed to "Double";
                    // "Boolean" is renamed "bool" to match the model's type names.
                    string type = paraInfo[iDataObj].ParameterType.Name.TrimEnd( '&' ); // Remove ampersand for out parameters
                    if( type == "Boolean" )
                        type = "bool";

                    // Accepts an exact match or a qualified model type ending in "." plus the
                    // name, such as "Ns.Hull" for "Hull". The value is taken from the context only
                    // if present; otherwise the slot stays null, but the input is still consumed.
                    if( type == taskmodelStartParameters[start].TypeName || taskmodelStartParameters[start].TypeName.EndsWith( "." + type ) )
                    {
                        if( ctx.HasVariable( taskmodelStartParameters[start].Name ) )
                        {
                            var obj = ctx[taskmodelStartParameters[start].Name];
                            parameters[iDataObj] = obj;
                        }
                        start++;
                        if( start >= taskmodelStartParameters.Count )
                            break;
                        continue;
                    }

                    // try see if metaDataType is value type look up valueTypeName
                    if( type.ToLower().Replace( "32", "" ) == taskmodelStartParameters[start].TypeName )
                    {
                        var obj = ctx[taskmodelStartParameters[start].Name];
                        switch( taskmodelStartParameters[start].TypeName )
                        {
                            case "double":
                                parameters[iDataObj] = Convert.ToDouble( obj );
                                break;
                            case "int":
                                parameters[iDataObj] = Convert.ToInt32( obj );
                                break;
                            default:
                                parameters[iDataObj] = obj;
                                break;
                        }
                        start++;
                        if( start >= taskmodelStartParameters.Count )
                            break;
                        continue;
                    }

                    Console.WriteLine( "WARNING: MakeParametersFromContext got unknown type '" + type + "'" );
                }
            }
            else
            {
                throw new NotImplementedException();
            }

            // A trailing IRuleService parameter that was left unfilled receives the calling rule
            // service.
            if( paraInfo.Length > 0 )
            {
                if( ( parameters[paraInfo.Length - 1] == null ) && paraInfo[paraInfo.Length - 1].ParameterType.Name == "IRuleService" )
                {
                    parameters[paraInfo.Length - 1] = ruleService;
                }
            }

            return parameters;
        }


        /// <summary>
        /// Return true if running in precompile mode
        /// </summary>
        public static bool IsPrecompileMode
        {
            // RunTaskDiagramTest reads this to choose between the session path and the precompiled
            // path.
            get { return RuleService.IsPrecompileMode; }
        }

        private void WriteMessageListToConsole()
        {
            // Does nothing without a session, so it must be called before the session field is
            // cleared.
            if( _session != null && _session.MessageList != null )
            {
                MessageList = _session.MessageList.ToList();
                
                foreach( var m in MessageList )
                {
                    Console.WriteLine( m.Text );
                    if (!String.IsNullOrWhiteSpace(m.Description))
                        Console.WriteLine( m.Description );

                    // Each inner exception is printed indented by one space under the message.
                    Exception ei = m.RelatedException;
                    while( ei != null )
                    {
                        Console.WriteLine( " " + ei.Message );
                        ei = ei.InnerException;
                    }
                }
            }
        }

        private void Job_Completed( object sender, Guid jobId )
        {
            // Releases the wait in RunTestScript or RunTaskDiagramTest.
            _jobCompleted.Set();
        }

        public bool TestResultsOK()
        {
            // Set by the last RunTaskDiagramTest or precompiled run; RunTestScript leaves it
            // unchanged, and it is false before any run.
            return _testResultsOk;
        }

        public DataObjectReference GetReference( string variable )
        {
            // Reads the context copy of the last RunTestScript client.
            return ( _clientCallbacks.ContextCopy.FindVariable( variable ) );
        }

        public void AddVariableToContext( string varName, string valueString )
        {
            // Always stored as System.String and applied at the next RunTestScript; diagram runs
            // do not use it.
            DataObjectReference d = new DataObjectReference
            {
                Type = "System.String",
                Name = varName,
                Value = valueString
            };

            _contextVariables.Add( d );
        }

        public void AddStartupCommand( string strCommand, string strArgument )
        {
            _startUpCommandList.Add( new StartUpCommand( strCommand, strArgument ) );
        }

        public void StartSessionAppDomain( string projectName )
        {
            if( _session == null )
                _session = new Session();

            // Only a session that has not started is initialised, so repeated calls keep the
            // existing client and messages.
            if( !_session.IsSessionStarted )
            {
                _session.ServiceOutput.DoWriteConsole = true;
                _session.NewRuleServiceClient( projectName );
                _session.MessageList.Clear();
            }
        }
    }

    /// <summary>
    /// A command and its argument, queued for RunTestScript.
    /// </summary>
    public class StartUpCommand
    {
        public string StrCommand { get; set; }
        public string StrArgument { get; set; }

        public StartUpCommand( string strCommand, string strArgument )
        {
            StrCommand = strCommand;
            StrArgument = strArgument;
        }
    }
}
