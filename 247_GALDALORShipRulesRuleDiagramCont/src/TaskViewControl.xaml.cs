/*
 * Hosts the task-model editor and debugger: a main GoXam diagram with a palette, extra tabs for
 * child, linked, rule-debug and text-editor views, pop-up editor nodes, the script editor, output
 * panes, a message list, search and a revision selector. Diagrams are rebuilt from ModelView data
 * by GenerateDiagram, which turns each item into a DiaNodeData node and each connection into a
 * DiaLinkData link. Runs start in Handle_Run (interpreted, with rule-service callbacks marshalled
 * to the UI thread through the Dispatcher) or Handle_Run_PreCompiled (an in-process precompiled
 * assembly), and both finish in Handle_JobComplete. The shared _debugBreak state decides which
 * run, resume and step commands are enabled, and tabs are found by names built from "Tab",
 * "EditTab" and an item's Oid.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using Northwoods.GoXam.Tool;
using GALDALOR.ShipRules.RuleDiagram.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.Common;
using Weldetec.TaskExecution;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
  /// <summary>
  /// Interaction logic for TaskViewControl.xaml
  /// </summary>
  public partial class TaskViewControl : UserControl, IDisposable
  {
    #region Private Variables

    /// <summary>
    /// Session that every output pane, message list entry and rule-service call in this control
    /// goes through; the constructor binds several UI elements directly to this instance.
    /// </summary>
    private Session _currentSession = new Session();
    /// <summary>
    /// Set when a run starts and cleared by Handle_JobComplete or StopDebugging;
    /// StopDebugging_CanExecute reads it to enable the stop command.
    /// </summary>
    private bool _isRunning = false;
    /// <summary>
    /// Current debug break state. State None means nothing is paused, which enables Run and
    /// disables resume and step into; any other state does the opposite.
    /// </summary>
    private TaskDiagramDebugBreak _debugBreak = new TaskDiagramDebugBreak();
    /// <summary>
    /// When set, Handle_JobComplete restyles this ellipse with DebugEllipseStyle at the end of a
    /// run.
    /// </summary>
    private Ellipse _previousDebugEllipse = null;
    /// <summary>
    /// When set, Handle_JobComplete restyles this ellipse with EllipseStyle at the end of a run.
    /// </summary>
    private Ellipse _previousStepIntoEllipse = null;
    /// <summary>
    /// Names found by the last search. It is kept index-aligned with _foundItems, so the selected
    /// index in the search list picks the matching model item.
    /// </summary>
    private List<string> _foundNames = new List<string>();
    private List<ModelViewItem> _foundItems = new List<ModelViewItem>();
    private ModelView _modelView;
    private DiagramMainControl _mainControl;
    /// <summary>
    /// Link template dictionary looked up in InitDiagram; its LinkTemplate entry becomes the
    /// default and the dictionary is handed to each diagram's part manager.
    /// </summary>
    private DataTemplateDictionary _dtdLink;
    /// <summary>
    /// Hash code of the diagram that handled the last paste; together with _copyThick it lets
    /// diagram_ClipboardPasted drop a repeated paste notification.
    /// </summary>
    private int _previouslyCopiedDiagram;
    /// <summary>
    /// Time of the last handled paste. It starts at DateTime.MinValue, so the first paste is always
    /// processed.
    /// </summary>
    private DateTime _copyThick;

    #endregion Private Variables

    #region Properties

    /// <summary>
    /// Exposes the running flag; setting it from outside also changes whether StopDebugging is
    /// enabled, since the command reads the same field.
    /// </summary>
    public bool IsRunning
    {
      get { return _isRunning; }
      set { _isRunning = value; }
    }

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Order matters: InitDiagram with doAddToNodes true fills the shared node and link template
    /// dictionaries once, before the palette and command bindings are set up. The model view field
    /// is still null at this point; the ModelView setter attaches it to the part manager later.
    /// </summary>
    public TaskViewControl()
    {
      InitializeComponent();
      InitDiagram(myDiagram, _modelView, true);
      InitPalette(myPalette);
      InitCommands();

      // textbox consol output for service:
      txtOutputService.Document = CurrentSession.ServiceOutput.Document;
      // Both output buffers report each new line through TextBufferGUICallback, which appends it
      // as a paragraph on the UI thread, so the service can write from any thread.
      CurrentSession.ServiceOutput.DocumentHandler = new GALDALOR.ShipRules.Common.ClientTextBuffer.DocumentHandlerDelegate(TextBufferGUICallback);
      CurrentSession.ServiceOutput.SetDocumentDefault();

      // textbox consol output for task/editor
      txtOutputMain.Document = CurrentSession.EditorOutput.Document;
      CurrentSession.EditorOutput.DocumentHandler = new ClientTextBuffer.DocumentHandlerDelegate(TextBufferGUICallback);
      CurrentSession.EditorOutput.SetDocumentDefault();

      // message
      messageList.ItemsSource = CurrentSession.MessageList;

      // Starts the script editor empty; SelectSessionByFileName loads the real script content
      // later.
      inputScript.InitEditor("", null);

      // These two bindings capture the session instance present now; assigning a different
      // CurrentSession later does not rebind them.
      txtDebug.DataContext = _currentSession;
      // Starting with no break enables Run and keeps resume and step into disabled until the first
      // break arrives.
      _debugBreak.SetNoBreak();

      checkProfiling.DataContext = _currentSession;
    }
    #endregion Constructors

    #region Commands
    /// <summary>
    /// Each binding pairs a command with its Execute handler and a CanExecute check that reads
    /// _debugBreak, _isRunning, the precompile flag or the selected session; F5 is handled
    /// separately through KeyUp on the main diagram.
    /// </summary>
    public void InitCommands()
    {
      CommandBindings.Add(new CommandBinding(TaskCommands.RunTaskModel, Run_Executed, Run_CanExecute));
      CommandBindings.Add(new CommandBinding(TaskCommands.NextDebugTask, NextDebug_Executed, NextDebug_CanExecute));
      CommandBindings.Add(new CommandBinding(TaskCommands.StepInto, StepInto_Executed, StepInto_CanExecute));
      CommandBindings.Add(new CommandBinding(TaskCommands.StopDebugging, StopDebugging_Executed, StopDebugging_CanExecute));
      CommandBindings.Add(new CommandBinding(TaskCommands.Compile, Compile_Executed, Compile_CanExecute));
      myDiagram.KeyUp += myDiagram_KeyUp;
    }

    /// <summary>
    /// F5 either starts or resumes a run depending on the break state (see Handle_F5); any
    /// exception is shown in the message list instead of propagating out of the key handler.
    /// </summary>
    private void myDiagram_KeyUp(object sender, KeyEventArgs e)
    {
      try
      {
        if (e.Key == Key.F5) /* Same as Menu File/Run Script - F5 */ { Handle_F5(); }
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Saves the script and test script of the selected session; failures are turned into error
    /// messages.
    /// </summary>
    private void Save_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        Handle_Save(); e.Handled = false;
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Starts a run through Handle_Run; Handle_Run reports its own failures, and these catches
    /// cover anything escaping it.
    /// </summary>
    private void Run_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try { Handle_Run(); }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Run is allowed only while nothing is paused and the service is not in precompile mode.
    /// Example: while paused at a task start, State is TaskStart, so Run stays disabled until the
    /// run is resumed, stopped or completed.
    /// </summary>
    private void Run_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      if (_debugBreak.State == EnumDebugBreakState.None && !RuleService.IsPrecompileMode)
      {
        e.CanExecute = true;
      }
      else
      {
        e.CanExecute = false;
      }
    }

    /// <summary>
    /// Resumes a paused run; errors go to the message list.
    /// </summary>
    private void NextDebug_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try { Handle_ResumeExecution(); }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Resume needs an active break; every state other than None enables it.
    /// </summary>
    private void NextDebug_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      if (_debugBreak.State == EnumDebugBreakState.None)
      {
        e.CanExecute = false;
      }
      else
      {
        e.CanExecute = true;
      }
    }

    /// <summary>
    /// Raised by the rule service when a job finishes, possibly on a non-UI thread; BeginInvoke
    /// queues JobComplete on the UI thread so controls can be updated there.
    /// </summary>
    private void JobCompletedEventHandler(object sender, Guid jobId)
    {
      Dispatcher.BeginInvoke(new JobCompleteDelegate(JobComplete), new object[] { jobId });
    }

    /// <summary>
    /// Runs on the UI thread and forwards the job id to the shared completion handling.
    /// </summary>
    private void JobComplete(Guid jobId)
    {
      Handle_JobComplete(jobId);
    }

    /// <summary>
    /// Routes a break to one of four UI-thread handlers. With both references, ExecutionPoint
    /// "Begin" picks RuleStart and any other value picks RuleComplete. With only a task reference,
    /// TaskCompleted is checked before TaskStarted, so a task flagged as both counts as completed;
    /// a task with neither flag, or a null task reference, dispatches nothing.
    /// </summary>
    private void DebugBreakEventHandler(object sender, TaskReference taskRef, RuleEventReference breakPoint)
    {
      var thetask_ref = taskRef;
      if (taskRef != null && breakPoint != null)
      {
        object[] args = new object[] { thetask_ref, breakPoint };
        if (breakPoint.ExecutionPoint == "Begin")
        {
          Dispatcher.BeginInvoke(new RuleDelegate(RuleStart), args);
        }
        else
        {
          Dispatcher.BeginInvoke(new RuleDelegate(RuleComplete), args);
        }
      }
      else if (taskRef != null)
      {
        if (taskRef.TaskCompleted)
        {
          Dispatcher.BeginInvoke(new TaskDelegate(TaskComplete), new object[] { thetask_ref });
        }
        else if (taskRef.TaskStarted)
        {
          Dispatcher.BeginInvoke(new TaskDelegate(TaskStart), new object[] { thetask_ref });
        }
      }

    }

    /// <summary>
    /// Same routing as DebugBreakEventHandler for step events, except that a rule event is
    /// dispatched even when taskRef is null, so RuleStart and RuleComplete then receive a null task
    /// reference.
    /// </summary>
    private void NextExecutedEventHandler(object sender, TaskReference taskRef, RuleEventReference nextEvent)
    {
      var thetask_ref = taskRef;
      if (nextEvent != null)
      {
        object[] args = new object[] { thetask_ref, nextEvent };
        if (nextEvent.ExecutionPoint == "Begin")
        {
          Dispatcher.BeginInvoke(new RuleDelegate(RuleStart), args);
        }
        else
        {
          Dispatcher.BeginInvoke(new RuleDelegate(RuleComplete), args);
        }
      }
      else if (taskRef != null)
      {
        if (taskRef.TaskCompleted)
        {
          Dispatcher.BeginInvoke(new TaskDelegate(TaskComplete), new object[] { thetask_ref });
        }
        else if (taskRef.TaskStarted)
        {
          Dispatcher.BeginInvoke(new TaskDelegate(TaskStart), new object[] { thetask_ref });
        }
      }
    }

    /// <summary>
    /// Runs on the UI thread for a task-level break at the start of a task: records the break,
    /// refreshes the context data tree, selects the task node in its parent diagram's tab and marks
    /// the node's start debug port.
    /// </summary>
    private void TaskStart(TaskReference taskRef)
    {
      try
      {
        if (taskRef == null)
        {
          return;
        }

        Console.WriteLine("Debug Break - Task Start");
        // Recording the break switches the commands: resume and step into become enabled and Run
        // disabled.
        _debugBreak.SetBreak(EnumDebugBreakState.TaskStart, taskRef);
        // As soon as we've gotten to a new task recalc the context copy data tree
        dataTree.RegenTree(CurrentSession.RuleServiceClientCallbacks.ContextCopy);

        TabItem selectedTabItem;
        // With no breakpoint, SetSelected opens the tab of the parent item, or Tab1 for a
        // top-level task, and returns the task's node there, or null when it cannot be found.
        Node selectedNode = SetSelected(taskRef, null, out selectedTabItem);   // find the current selected task
        // true marks the port at the task's start; TaskComplete passes false to mark the end port.
        SetActiveDebugPort(selectedNode, true, null);
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// UI-thread handler for a task-level break at the end of a task; same steps as TaskStart but
    /// records TaskEnd and marks the end port.
    /// </summary>
    private void TaskComplete(TaskReference taskRef)
    {
      try
      {
        if (taskRef == null)
        {
          return;
        }

        Console.WriteLine("Debug Break - Task End");
        _debugBreak.SetBreak(EnumDebugBreakState.TaskEnd, taskRef);
        // As soon as we've gotten to a new task recalc the context copy data tree
        dataTree.RegenTree(CurrentSession.RuleServiceClientCallbacks.ContextCopy);

        TabItem selectedTabItem;
        Node selectedNode = SetSelected(taskRef, null, out selectedTabItem);   // find the current selected task
        SetActiveDebugPort(selectedNode, false, null);
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// UI-thread handler for a break at the start of a rule. breakPoint must be non-null, which
    /// both dispatching handlers guarantee. The task reference is refreshed through the session
    /// before its rule event list is read, so the stack shown is the latest one; a refresh that
    /// yields null leaves the stack null.
    /// </summary>
    private void RuleStart(TaskReference taskRef, RuleEventReference breakPoint)
    {
      try
      {
        Console.WriteLine("Rule Debug Break :" + breakPoint.RuleName);
        List<RuleEventReference> ruleStack = null;
        taskRef = CurrentSession.UpdateTaskReference(taskRef);
        if (taskRef != null)
        {
          ruleStack = taskRef.GetRuleEventList();
        }
        // Records a rule-level break, enabling resume and step into.
        _debugBreak.SetBreak(EnumDebugBreakState.RuleStart, taskRef, breakPoint);
        // As soon as we've gotten to a new task recalc the context copy data tree
        dataTree.RegenTree(CurrentSession.RuleServiceClientCallbacks.ContextCopy);

        TabItem selectedTabItem;
        // With a breakpoint, SetSelected picks the tab named after the task itself, which is the
        // rule-debug tab opened by btnDebugRules_Click; when that tab is not open the lookup below
        // receives a null tab, throws, and the catch reports it in the message list.
        Node selectedNode = SetSelected(taskRef, breakPoint, out selectedTabItem);   // find the current selected task
        DebugRulesControl debugControl;
        GetRuleDiagramFromTab(selectedTabItem, out debugControl);
        // Only a tab holding a DebugRulesControl gets the rule stack, the node attribute update
        // and the debug port; any other content keeps only the selection change.
        if (debugControl != null)
        {
          debugControl.listView.ItemsSource = ruleStack;
          debugControl.UpdateNodeAttributes(ruleStack);

          SetActiveDebugPort(selectedNode, true, breakPoint);
        }
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Relies on the tab layout built by btnDebugRules_Click: a Grid whose first child is the
    /// DebugRulesControl. Returns that control's diagram and sets ctrl; when the content is not a
    /// Grid or the first child is another control, both results are null. A null tab throws.
    /// </summary>
    private Diagram GetRuleDiagramFromTab(TabItem selectedTab, out DebugRulesControl ctrl)
    {
      ctrl = null;
      Grid grid = selectedTab.Content as Grid;
      if (grid != null)
      {
        ctrl = grid.Children[0] as DebugRulesControl;
        if (ctrl != null)
        {
          return ctrl.myDiagram;
        }
      }
      return null;
    }

    /// <summary>
    /// Casts the tab content to Grid, which throws for any other content, and returns its first
    /// child as a Diagram, or null when that child is another control such as a DebugRulesControl
    /// or TextEditControl.
    /// </summary>
    private Diagram GetTaskDiagramFromTab(TabItem selectedTab)
    {
      Grid grid = (Grid)selectedTab.Content;
      return grid.Children[0] as Diagram;
    }


    /// <summary>
    /// Mirror of RuleStart for the end of a rule: records RuleEnd, refreshes the stack and tree,
    /// and marks the end port. The console line reads breakPoint.RuleName, so breakPoint must be
    /// non-null.
    /// </summary>
    private void RuleComplete(TaskReference taskRef, RuleEventReference breakPoint)
    {
      try
      {
        List<RuleEventReference> ruleStack = null;
        taskRef = CurrentSession.UpdateTaskReference(taskRef);
        if (taskRef != null)
        {
          ruleStack = taskRef.GetRuleEventList();
        }

        Console.WriteLine("Rule Debug Break :" + breakPoint.RuleName);

        _debugBreak.SetBreak(EnumDebugBreakState.RuleEnd, taskRef, breakPoint);
        // As soon as we've gotten to a new task recalc the context copy data tree
        dataTree.RegenTree(CurrentSession.RuleServiceClientCallbacks.ContextCopy);

        TabItem selectedTabItem;
        Node selectedNode = SetSelected(taskRef, breakPoint, out selectedTabItem);   // find the current selected task
        DebugRulesControl debugControl;
        GetRuleDiagramFromTab(selectedTabItem, out debugControl);
        if (debugControl != null)
        {
          debugControl.listView.ItemsSource = ruleStack;
          debugControl.UpdateNodeAttributes(ruleStack);

          SetActiveDebugPort(selectedNode, false, breakPoint);
        }
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Clears the highlighted debug port and resumes with true, where Handle_ResumeExecution passes
    /// false; the break state stays as it is until the next break or job completion updates it.
    /// </summary>
    private void StepInto_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DiaNodeData.ResetActiveDebugPort();
      CurrentSession.RuleServiceClient.DebugResumeExecution(true);
    }

    /// <summary>
    /// Same gating as resume: step into is possible only while a break is active.
    /// </summary>
    private void StepInto_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      if (_debugBreak.State == EnumDebugBreakState.None)
      {
        e.CanExecute = false;
      }
      else
      {
        e.CanExecute = true;
      }
    }

    /// <summary>
    /// Aborts the running job in the service, resets the session with revision -1 (no revision
    /// chosen) and clears the break state and port highlight. _isRunning is cleared before the
    /// abort call, so a failing abort still disables Stop while the break state stays unchanged;
    /// the failure only reaches the console.
    /// </summary>
    private void StopDebugging_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        _isRunning = false;
        CurrentSession.RuleServiceClient.DebugAbortExecution();
        _currentSession.ResetSession(false, -1);
        _isRunning = false;
        _debugBreak.SetNoBreak();
        DiaNodeData.ResetActiveDebugPort();
      }
      catch (Exception ex)
      {
        Console.WriteLine("Exception StopDebugging : " + ex.Message);
      }
    }

    /// <summary>
    /// Stop is available only while _isRunning is true.
    /// </summary>
    private void StopDebugging_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      if (_isRunning == false)
      {
        e.CanExecute = false;
      }
      else
      {
        e.CanExecute = true;
      }
    }
    #endregion Command

    #region Commands Members (Command handlers)
    /// <summary>
    /// Does nothing without a task session. Stores the test panel's script in the session and, when
    /// the model has a selected session, writes the editor text to that session's script file under
    /// the project directory; SaveTextFile skips the write when the content is identical.
    /// </summary>
    public void Handle_Save()
    {
      if (CurrentSession != null && CurrentSession.TaskSession != null)
      {
        CurrentSession.TaskSession.TestScript = testControl.GetTestScript();

        if (_modelView.Model.CurrentSession != null)
        {
          string saveFileName = System.IO.Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, _modelView.Model.CurrentSession.ScriptFile);
          SaveTextFile(saveFileName, inputScript.GetText());
        }
      }
    }

    /// <summary>
    /// F5 has two meanings: with no break active it starts a run, except in precompile mode where
    /// it does nothing; while paused it resumes.
    /// </summary>
    public void Handle_F5()
    {
      if (_debugBreak.State == EnumDebugBreakState.None)
      {
        if (!RuleService.IsPrecompileMode)
        {
          Handle_Run();
        }
      }
      else
      {
        Handle_ResumeExecution();
      }
    }

    /// <summary>
    /// Interpreted run. It saves all project changes (Cancel aborts), logs a start message, resets
    /// the flags, saves the script, picks a revision from the script, tags the tree item as an
    /// untested task model, resets test results and the session, wires the service callbacks,
    /// refreshes rule-debug tabs and starts the run. Completion arrives later through
    /// JobCompletedEventHandler, not when this method returns.
    /// </summary>
    private void Handle_Run()
    {
      // Precompile mode hands the whole run to Handle_Run_PreCompiled.
      if (RuleService.IsPrecompileMode)
      {
        Handle_Run_PreCompiled();
        return;
      }
      // The wait cursor is reset on every exit path below: on Cancel, after the run call, or in
      // the catch.
      Cursor = Cursors.Wait;

      try
      {
        MessageBoxResult saveChangesResult;
        // When the save reports Cancel, nothing is started and the cursor is restored.
        Registry.SaveAllChanges(true, out saveChangesResult, true);
        if (saveChangesResult == MessageBoxResult.Cancel)
        {
          Cursor = null;
          return;
        }

        // Save the task input content file
        CurrentSession.MessageList.Add(new Message("Start execution " + DateTime.Now.ToLongTimeString(), "", MessageType.Information, null));

        // _isRunning enables Stop; SetNoBreak disables resume and step into until the first break
        // of this run arrives.
        _isRunning = true;
        _debugBreak.SetNoBreak();

        // The script file lives under the project directory; this write is skipped when the editor
        // text equals the file content.
        string saveFileName = System.IO.Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, _modelView.Model.CurrentSession.ScriptFile);
        string text = inputScript.GetText();
        SaveTextFile(saveFileName, text);

        // Select revision from script
        int rev = -1;
        // Cheap text check before parsing. Example: "rev = 7;" yields 7; "prev = 3;" passes this
        // check, but GetRevisionFromScript finds no statement starting with rev and returns -1,
        // which means no specific revision.
        if (text.Contains("rev =") || text.Contains("rev="))
        {
          rev = GetRevisionFromScript(text, "rev");
        }

        string taskModel = "TaskModel";

        // Resets the tree item's tag to the plain TaskModel state; Handle_JobComplete switches it
        // to TaskModelTrue or TaskModelFalse once test results exist.
        MainControl.TreeItemTagChanged(ModelView.Model.CurrentSession.ScriptFile, taskModel);

        testControl.ResetResult();

        CurrentSession.SetForceGenerateExecuteScript = true;
        // The revision picked from the script, or -1, is passed into the session reset for this
        // run.
        CurrentSession.ResetSession(false, rev);
        CurrentSession.TaskSession.TestScript = testControl.GetTestScript();

        // The callbacks are assigned before RunTaskModel so that breaks, step events and the
        // completion of this run are routed to this control.
        CurrentSession.RuleServiceClient.ClientCallbacks.DebugBreak = DebugBreakEventHandler;
        CurrentSession.RuleServiceClient.ClientCallbacks.NextExecuted = NextExecutedEventHandler;
        CurrentSession.RuleServiceClient.ClientCallbacks.JobCompleted = JobCompletedEventHandler;

        // Refreshes open rule-debug tabs from the session's current task references before the run
        // starts.
        UpdateRuleDiagrams(myDiagram);
        // run script
        CurrentSession.RunTaskModel(ModelView.Model, inputScript.GetText());
        Cursor = Cursors.Arrow;
      }
      catch (Exception ex)
      {
        // Any failure restores the arrow cursor, writes the reason to the console and adds a fixed
        // error message with the exception attached.
        string errString = "Error Run task model";
        Console.WriteLine(errString + ": " + ex.Message);
        Cursor = Cursors.Arrow;
        _currentSession.MessageList.Add(new Message(errString, "", MessageType.Error, ex));
      }
    }

    /// <summary>
    /// Compile is disabled when the command parameter is "All"; otherwise it needs a selected task
    /// session. The event is marked handled so no outer binding answers as well.
    /// </summary>
    private void Compile_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      var tag = e.Parameter as string;
      if (tag != null && tag == "All")
      {
        e.CanExecute = false;
      }
      else
      {
        e.CanExecute = _modelView.Model.CurrentSession != null;
      }
      e.Handled = true;
    }

    /// <summary>
    /// Exports the current task model as a compiled project. It loads the exported task list, needs
    /// exactly one entry whose project name equals the project file's base name and whose TaskTest
    /// equals the script file's base name, asks for confirmation, saves changes and awaits
    /// ExportTaskModelsHelper. As an async void handler every exception must be caught here; the
    /// finally block runs after the await completes or fails and restores the export flag, cursor
    /// and progress display.
    /// </summary>
    private async void Compile_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        ExportedTask taskInfo = null;

        // The exported task list is read before the session check; it is only searched when a
        // session is selected.
        var taskList = ExportedTaskLibrary.LoadFromFile_ExportAllTaskModels64();
        ExportedTaskLibrary.Load();
        if (_modelView.Model.CurrentSession != null)
        {
          // Check if exported
          string fileName = System.IO.Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, _modelView.Model.CurrentSession.ScriptFile);
          var testName = System.IO.Path.GetFileNameWithoutExtension(_modelView.Model.CurrentSession.ScriptFile);
          var ruleProject = System.IO.Path.GetFileNameWithoutExtension(Registry.RuleProjectManager.CurrentProject.ProjectPath);
          var availableTasks = taskList.Where(p => p.ProjectName == ruleProject)?.ToList();

          // Example: project file Hull.proj and script Deck.tsk give ruleProject Hull and testName
          // Deck; only entries with both values match.
          var listToCheck = taskList.Where(p => p.ProjectName == ruleProject && p.TaskTest == testName)?.ToList();
          taskInfo = listToCheck?.FirstOrDefault();
          // Zero matches and two or more matches both end with the same warning; the OK/Cancel
          // prompt appears only for a unique match, and Cancel ends the command.
          if (listToCheck.Count == 1)
          {
            if (MessageBox.Show(Application.Current.MainWindow, $"Export '{testName}' as '{listToCheck[0].GetExportedProjectName}'", "Compile", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.Cancel)
            {
              return;
            }
          }
          else
          {
            MessageBox.Show(Application.Current.MainWindow, $"'{testName}' is not an exported task model.", "Compile", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            return;
          }
        }

        // taskInfo stays null when no session is selected, and then nothing is exported.
        if (taskInfo != null)
        {
          txtOutputMain.Document.Blocks.Clear();
          txtOutputService.Document.Blocks.Clear();

          // Saving is required before exporting; Cancel returns before any flag or cursor change,
          // and the finally block still runs.
          Registry.SaveAllChanges(false, out MessageBoxResult saveChangesResult, true);
          if (saveChangesResult == MessageBoxResult.Cancel)
          {
            return;
          }

          // The revision view model acts as progress reporter for the duration of the export; the
          // finally block reports 100 and detaches it again.
          CurrentSession.ProgressReporter = GALDALOR.ShipRules.RuleDiagram.Controls.Revisions.RevisionViewModel.CurrentInstance;

          CurrentSession.ProgressReporter?.ReportProgress(1, "Compile");

          Mouse.OverrideCursor = Cursors.Wait;

          Console.WriteLine($"Task will be exported as '{taskInfo.GetExportedProjectName}'");

          // Static RuleService flags carry the target project name and the exporting state to the
          // export code; IsExporting is reset in finally whatever the outcome.
          RuleService.NewProjectName = taskInfo.NewProjName;
          RuleService.IsExporting = true;
          string saveLocation = "Exported\\" + taskInfo.ExportedName;
          // Result: application base directory, then Rulebase, the last folder name of the project
          // directory, Exported and the exported name; only the project directory's own name is
          // reused, not its full path.
          saveLocation = System.IO.Path.Combine(AppContext.BaseDirectory, "Rulebase", System.IO.Path.GetFileName(Registry.RuleProjectManager.CurrentProject.ProjectDirectory), saveLocation);
          int revisionId = -1;
          // Revision -1 is passed, meaning no specific revision is requested.
          await ExportTaskModelsHelper.ExportCurrentAsync(Registry, taskInfo.TaskTest, saveLocation, false, revisionId, CurrentSession);

          Console.WriteLine("Task exported successfully as '" + taskInfo.ExportedName + "'");
          _currentSession.MessageList.Add(new Message("Task exported successfully", "", MessageType.Error));
        }
      }
      catch (ApplicationException ex)
      {
        // A failed compile is expected to quote a file path in single quotes: for a message such
        // as Build failed 'X', the split gives parts[1] = X. If that piece is longer than 10
        // characters and names an existing file, the user may open it with the shell's default
        // program; otherwise the error is logged like any other.
        string[] parts = ex.Message.Split('\'');
        if (parts.Length > 1 && parts[1].Length > 10 && System.IO.File.Exists(parts[1]))
        {
          if (MessageBox.Show(Application.Current.MainWindow, $"Compilation failed.\n\nDo you like to open in Visual Studio?", "Compile error", MessageBoxButton.YesNo, MessageBoxImage.Error, MessageBoxResult.No) == MessageBoxResult.Yes)
          {
            try
            {
              // UseShellExecute lets the operating system pick the program associated with the
              // file type; a failure to open is only written to the console.
              System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
              {
                FileName = parts[1],
                UseShellExecute = true
              });
            }
            catch (Exception opex)
            {
              Console.WriteLine("Error opening file: " + opex.Message);
            }
          }
        }
        else
        {
          string errString = "Error exporting tasks";
          Console.WriteLine(errString + ": " + ex.Message);
          _currentSession.MessageList.Add(new Message(errString, "", MessageType.Error, ex));
        }
      }
      catch (Exception ex)
      {
        string errString = "Error exporting tasks";
        Console.WriteLine(errString + ": " + ex.Message);
        _currentSession.MessageList.Add(new Message(errString, "", MessageType.Error, ex));
      }
      finally
      {
        // Runs after success, failure and early returns alike, so the export flag, override cursor
        // and progress reporter never stay set.
        RuleService.IsExporting = false;
        Mouse.OverrideCursor = null;

        CurrentSession.ProgressReporter?.ReportProgress(100, "Done");  // making screen ok again
        CurrentSession.ProgressReporter = null;
      }

      // Reached only when no return ran inside the try block; the early returns leave Handled as
      // it was.
      e.Handled = true;
    }



    /// <summary>
    /// Runs the task model from a precompiled assembly instead of the interpreter, without saving
    /// project changes or the script file first. If the start item declares input variables the
    /// work goes to RunTestOnPrecompiledTask. Otherwise the interpreted model runs once to obtain a
    /// context, the precompiled project named by that context's NewProjName is loaded, the script
    /// runs in it, the task class is called with parameters taken from the context, results are
    /// copied back and completion is handled like a normal job.
    /// </summary>
    private void Handle_Run_PreCompiled()
    {
      Cursor = Cursors.Wait;

      try
      {
        // Save the task input content file
        CurrentSession.MessageList.Add(new Message("Start execution of precompiled task models" + DateTime.Now.ToLongTimeString(), "", MessageType.Information, null));

        // Same flag reset as an interpreted run: Stop becomes available and no break is active.
        _isRunning = true;
        _debugBreak.SetNoBreak();

        string text = inputScript.GetText();

        // Select revision from script
        int rev = -1;
        if (text.Contains("rev =") || text.Contains("rev="))
        {
          rev = GetRevisionFromScript(text, "rev");
        }

        string taskModel = "TaskModel";
        MainControl.TreeItemTagChanged(ModelView.Model.CurrentSession.ScriptFile, taskModel);

        testControl.ResetResult();

        CurrentSession.SetForceGenerateExecuteScript = true;
        CurrentSession.ResetSession(false, rev);
        CurrentSession.TaskSession.TestScript = testControl.GetTestScript();

        UpdateRuleDiagrams(myDiagram);

        // The start item must be a TaskItem; a null result throws on the next line and is reported
        // by the catch.
        var startItem = ModelView.Model.FindStartItem(ModelView) as GALDALOR.ShipRules.RuleDiagram.Model.TaskItem;

        if (startItem.InputVariables.Count > 0)
        {
          RunTestOnPrecompiledTask(startItem);
          return;
        }

        // Starts the interpreted run; the context copy read next is whatever the service holds
        // after this call returns.
        CurrentSession.RunTaskModel(ModelView.Model, text);
        DataObjectReference theContext = CurrentSession.RuleServiceClient.GetContextCopy();

        var projName = CurrentSession.RuleServiceClient.GetProjectName();
        var nameProj = theContext.FindChild("NewProjName")?.Value;
        // An empty or whitespace NewProjName falls back to the current project name.
        var newProjName = string.IsNullOrWhiteSpace(nameProj) ? Registry.RuleProjectManager.CurrentProject.Name : nameProj;
        var projectDir = System.IO.Path.GetDirectoryName(Registry.RuleProjectManager.CurrentProject.ProjectPath);
        // Uses the From value of the current revision item as the revision to load.
        RuleInprocClient prj = RuleInprocClient.LoadPrecompiledProject(newProjName, Registry.RevisionManager.GetCurrentRevisionItem().From, projectDir);

        // Load  Task parameters;
        string tname = "C" + Registry.RuleProjectManager.CurrentProject.Name + "_" + System.IO.Path.GetFileNameWithoutExtension(_modelView.Model.TaskDiagramModelName);

        // The class name is C + project name + _ + model file base name; e.g. project Hull with
        // model file Deck.tdm gives CHull_Deck, whose run method's parameters are read here.
        ParameterInfo[] paraInfo = prj.GetTaskParameters(tname);

        // The input script runs in the precompiled service before MakeParametersFromContext reads
        // values from that same service.
        prj.RuleService.RunScript(text);
        object[] parameters = MakeParametersFromContext(prj.RuleService, paraInfo);
        int last = parameters.Length - 1;
        // When the last parameter is named Service and nothing was mapped to it, the precompiled
        // service itself is passed; e.g. parameters (double a, IRuleService Service) receive the
        // mapped a and prj.RuleService. An empty parameter list makes last -1 and throws here,
        // ending in the catch.
        if (parameters[last] == null && paraInfo[last].Name == "Service")
        {
          parameters[last] = prj.RuleService;
        }

        // Run session on precompiled assembly
        if (prj.RunTaskModel(tname, parameters))
        {
          // Update context
          UpdateContextFromParameters(parameters, paraInfo);

          // After the parameter values, possibly changed by the run, are written back into the
          // session's context variables, the test script runs in the session service and its
          // results feed the test panel.
          string testScript = testControl.GetTestScript();
          CurrentSession.RuleServiceClient.RuleService.RunScript(testScript);

          var results = CurrentSession.RuleServiceClient.TestGetResults();
          CurrentSession.RuleServiceClientCallbacks.TestResults = results;
          testControl.UpdateResult(CurrentSession);
          // Handle_JobComplete iterates Messages, so an empty list is supplied when the service
          // left none; with no messages it also logs Job completed.
          if (CurrentSession.RuleServiceClientCallbacks.Messages == null)
          {
            CurrentSession.RuleServiceClientCallbacks.Messages = new List<Message>();
          }

          // Guid.Empty stands for the in-process run, which has no service job id.
          Handle_JobComplete(Guid.Empty);
        }
        // The arrow cursor is also restored when the precompiled run returns false, in which case
        // no completion handling runs.
        Cursor = Cursors.Arrow;
      }
      catch (Exception ex)
      {
        string errString = "Error Run task model";
        Console.WriteLine(errString + ": " + ex.Message);
        Cursor = Cursors.Arrow;
        _currentSession.MessageList.Add(new Message(errString, "", MessageType.Error, ex));
      }
    }

    /// <summary>
    /// Precompiled run for start items that declare input variables. It does not run the
    /// interpreted model first; the revision comes from a RuleEdition assignment in the script when
    /// that value lies below 299912, otherwise from the current revision item. Since
    /// GetRevisionFromScript returns -1 or a positive number, 1 to 299911 are accepted. Exceptions
    /// propagate to the catch in Handle_Run_PreCompiled.
    /// </summary>
    private void RunTestOnPrecompiledTask(TaskItem start)
    {
      int revisionId = Registry.RevisionManager.GetCurrentRevisionItem().From;

      string scriptContent = inputScript.GetText();
      if (scriptContent.Contains("RuleEdition =") || scriptContent.Contains("RuleEdition="))
      {
        int editionFromScript = GetRevisionFromScript(scriptContent, "RuleEdition");
        if (editionFromScript >= 0 && editionFromScript < 299912)
        {
          revisionId = editionFromScript;
        }
      }


      var taskReference = CurrentSession.RuleServiceClient.GetProjectName();
      // The context copy here is the one left by the previous run or by the session start; its
      // NewProjName child picks the project to load, with the project name as fallback.
      var projName = CurrentSession.RuleServiceClient.GetContextCopy();
      var nameProj = projName.FindChild("NewProjName")?.Value;
      var newProjName = string.IsNullOrWhiteSpace(nameProj) ? Registry.RuleProjectManager.CurrentProject.Name : nameProj;
      var projectDir = System.IO.Path.GetDirectoryName(Registry.RuleProjectManager.CurrentProject.ProjectPath);
      RuleInprocClient prj = RuleInprocClient.LoadPrecompiledProject(newProjName, revisionId, projectDir);

      // Load  Task parameters;
      string tname = "C" + Registry.RuleProjectManager.CurrentProject.Name + "_" + System.IO.Path.GetFileNameWithoutExtension(_modelView.Model.TaskDiagramModelName);

      // Same class naming as in Handle_Run_PreCompiled: C + project name + _ + model file base
      // name.
      ParameterInfo[] paraInfo = prj.GetTaskParameters(tname);

      prj.RuleService.RunScript(scriptContent);
      object[] parameters = MakeParametersFromContext(prj.RuleService, paraInfo);
      int last = parameters.Length - 1;
      if (parameters[last] == null && paraInfo[last].Name == "Service")
      {
        parameters[last] = prj.RuleService;
      }

      // Run session on precompiled assembly
      if (prj.RunTaskModel(tname, parameters))
      {
        // Update context
        UpdateContextFromParameters(prj.RuleService.TaskExecutionContext, parameters, paraInfo);

        // Results go into the precompiled service's execution context, while the test script runs
        // in the session's own service and reads its results from there.
        string testScript = testControl.GetTestScript();
        CurrentSession.RuleServiceClient.RuleService.RunScript(testScript);

        var results = CurrentSession.RuleServiceClient.TestGetResults();
        CurrentSession.RuleServiceClientCallbacks.TestResults = results;
        testControl.UpdateResult(CurrentSession);
        if (CurrentSession.RuleServiceClientCallbacks.Messages == null)
        {
          CurrentSession.RuleServiceClientCallbacks.Messages = new List<Message>();
        }

        Handle_JobComplete(Guid.Empty);
      }
    }

    /// <summary>
    /// Copies each parameter value back into the context by parameter name, skipping names the
    /// context does not know; parameters and paraInfo must have the same length and order.
    /// </summary>
    private void UpdateContextFromParameters(Weldetec.TaskExecution.IExecutionContext context, object[] parameters, ParameterInfo[] paraInfo)
    {
      for (int i = 0; i < parameters.Length; ++i)
      {
        var name = paraInfo[i].Name;
        if (context.HasVariable(name))
        {
          context[name] = parameters[i];
        }
      }
    }

    /// <summary>
    /// Builds the start parameter set from the input variables of the root model view's first item,
    /// or from null when that item is not a TaskItem, and lets UnitTestHelper match them against
    /// the reflected parameters using the given service.
    /// </summary>
    private object[] MakeParametersFromContext(IRuleService ruleService, ParameterInfo[] paraInfo)
    {
      // Update parameters from current desktop context
      TaskPropertyCollection taskmodelStartParameters = new TaskPropertyCollection();
      taskmodelStartParameters.CopyFrom((CurrentSession.Model.RootModelView.ModelViewItems[0] as TaskItem)?.InputVariables);
      return UnitTestHelper.MakeParametersFromContext(ruleService, paraInfo, taskmodelStartParameters);
    }

    /// <summary>
    /// Writes values into the session service's context variables; only variables found by name
    /// that are ContextVariable instances are updated, anything else is left alone.
    /// </summary>
    private void UpdateContextFromParameters(object[] parameters, ParameterInfo[] paraInfo)
    {
      var vars = CurrentSession.RuleServiceClient.RuleService.TaskExecutionContext.Variables;
      for (int i = 0; i < parameters.Length; ++i)
      {
        ParameterInfo pi = paraInfo[i];
        var v = vars.FirstOrDefault((p) => p.Name == pi.Name);
        if (v != null)
        {
          var cv = v as ContextVariable;
          if (cv != null)
          {
            cv.Value = parameters[i];
          }
        }
      }
    }

    /// <summary>
    /// Maps reflected parameters to context values by walking both lists in order: i advances
    /// through the start parameters only when the j-th method parameter's type name matches the
    /// i-th start parameter's TypeName, either exactly after trimming a by-ref &amp; or lower-cased
    /// with 32 removed. Example: method (Double&amp;, String, Int32) and start parameters [Double
    /// x, int n]: j=0 matches x, j=1 String does not match n and stays null, j=2 Int32 becomes int
    /// and matches n.
    /// </summary>
    private object[] MakeParametersFromContext(DataObjectReference context, ParameterInfo[] paraInfo)
    {
      object[] myValues = new object[paraInfo.Length];
      // Update parameters from current desktop context

      TaskPropertyCollection taskmodelStartParameters = new TaskPropertyCollection();
      taskmodelStartParameters.CopyFrom((CurrentSession.Model.RootModelView.ModelViewItems[0] as TaskItem)?.InputVariables);    // taskmodelStartParameters: Copy from TaskModelViewItems StartDiaNode

      if (taskmodelStartParameters != null)
      {
        int i = 0;
        for (int j = 0; j < paraInfo.Length; j++)
        {
          var index = taskmodelStartParameters.Find(paraInfo[j].Name);
          // ParameterType.Name of a ref or out parameter ends with &, e.g. Double&, which is
          // trimmed before comparing.
          string paraName = paraInfo[j].ParameterType.Name.TrimEnd('&');

          if (paraName == taskmodelStartParameters[i].TypeName)
          {
            var child = context.Children.FirstOrDefault(n => n.Name == taskmodelStartParameters[i].Name);
            var var = context.FindVariable(taskmodelStartParameters[i].Name);
            var child2 = context.FindChild(taskmodelStartParameters[i].Name);
            // Only the exact-type branch requires the variable to exist in the context; the
            // int-like branch below simply yields null for a missing one.
            if (child == null)
            {
              throw new Exception($"Variable {taskmodelStartParameters[i].Name} not part of context.");
            }
            // A context entry with no object of its own but with children is rebuilt from its
            // child list; otherwise its stored object is converted to the parameter type by an XML
            // round trip.
            if (child.VarObject == null && child.Children != null)
            {
              myValues[j] = CopyObjectByXml(child?.Children?.ToList(), paraInfo[j].ParameterType);
            }
            else
            {
              myValues[j] = CopyObjectByXml(child?.VarObject, paraInfo[j].ParameterType);
            }
            // Once every start parameter has been consumed the loop stops, and the remaining
            // method parameters stay null.
            i++;
            if (i >= taskmodelStartParameters.Count)
              break;
          }
          else if (paraName.ToLower().Replace("32", "") == taskmodelStartParameters[i].TypeName)
          {
            var child = context.Children.FirstOrDefault(n => n.Name == taskmodelStartParameters[i].Name);
            // Int-like values are passed as stored, without conversion.
            myValues[j] = child?.VarObject;
            i++;
            if (i >= taskmodelStartParameters.Count)
              break;
          }
        }
      }

      return myValues;
    }

    /// <summary>
    /// Converts an object to another type with the same XML shape by serializing it with its own
    /// type's XmlSerializer and deserializing with the target type's serializer. The target
    /// instance is created only to obtain the runtime type, after trimming a by-ref &amp; from the
    /// name, so the target type needs a public parameterless constructor. A null source returns
    /// null.
    /// </summary>
    private object CopyObjectByXml(object source, Type toType)
    {
      object ret_val = null;
      if (source != null)
      {
        // Assembly.CreateInstance returns null when the type name cannot be resolved in that
        // assembly, and target.GetType below then throws.
        object target = toType.Assembly.CreateInstance(toType.FullName.TrimEnd('&'));

        string objString;
        var ser = new XmlSerializer(source.GetType());

        using (var writer = new System.IO.StringWriter())
        {
          using (var xmlWriter = System.Xml.XmlWriter.Create(writer))
          {
            ser.Serialize(xmlWriter, source);
            objString = writer.ToString();
          }
        }

        XmlSerializer initSer = new XmlSerializer(target.GetType());
        using (var reader = new System.IO.StringReader(objString))
        {
          // The XML must match what the target type's serializer expects, including the root
          // element name; otherwise Deserialize throws.
          ret_val = initSer.Deserialize(reader);
        }
      }
      return ret_val;
    }

    /// <summary>
    /// Finds the first statement of the form keyword = number with a positive value. Comments are
    /// stripped, the text is split on semicolons so several statements on one line are seen
    /// separately, and each statement is trimmed before the prefix check. Example: "x = 2; rev =
    /// 12;" gives 12; "rev = 0; rev = 5;" skips the zero and gives 5; no match gives -1.
    /// </summary>
    static internal int GetRevisionFromScript(string testScript, string keyword = "rev")
    {
      var syntaxStripped = GALDALOR.ShipRules.Common.Compiler.SyntaxHelper.StripComments(testScript);

      // Support for same line variables
      string[] sa = syntaxStripped.Split(";".ToCharArray());
      foreach (var s in sa)
      {
        string l = s.Trim();
        // Both spacing forms are accepted, "rev = 3" and "rev=3"; a name that merely starts with
        // the keyword, such as "revision = 3", matches neither form.
        if (l.StartsWith(keyword + " =") || l.StartsWith(keyword + "="))
        {
          var eqSplit = l.Split("=".ToCharArray());
          if (eqSplit.Length > 1)
          {
            // Convert.ToInt32 throws on text that is not an integer, e.g. rev = latest, and
            // callers handle that in their catch; zero or negative values are skipped and the scan
            // continues.
            int rev = Convert.ToInt32(eqSplit[1].Trim());
            if (rev > 0)
            {
              return rev;
            }
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// Clears the port highlight and the break state before resuming, so resume and step into are
    /// disabled until the next break event arrives.
    /// </summary>
    public void Handle_ResumeExecution()
    {
      DiaNodeData.ResetActiveDebugPort();
      _debugBreak.SetNoBreak();
      CurrentSession.RuleServiceClient.DebugResumeExecution(false);
    }

    /// <summary>
    /// Final step of every run, interpreted or precompiled, on the UI thread: clears the running
    /// and break state, copies service messages to the message list, refreshes the context and
    /// profiler trees, profiler times, rule-debug tabs and test results, and tags the tree item by
    /// test outcome.
    /// </summary>
    private void Handle_JobComplete(Guid jobId)
    {
      try
      {
        _isRunning = false;
        _debugBreak.SetNoBreak();

        // Messages must be non-null here; the precompiled paths create an empty list before
        // calling.
        foreach (var msg in CurrentSession.RuleServiceClientCallbacks.Messages)
        {
          CurrentSession.MessageList.Add(msg);
        }

        // The Job completed line is added only when the service reported no messages at all.
        if (CurrentSession.RuleServiceClientCallbacks.Messages.Count == 0)
        {
          Console.WriteLine("Job completed");
          CurrentSession.MessageList.Add(new Message("Job completed " + DateTime.Now.ToLongTimeString(), "", MessageType.Information, null));
        }

        Cursor = Cursors.Arrow;
        // As soon as we've gotten to a new task recalc the context copy data tree
        dataTree.RegenTree(CurrentSession.RuleServiceClientCallbacks.ContextCopy);
        profilerTree.RegenTree(CurrentSession.RuleServiceClientCallbacks.ProfilerResults);
        // Update profiler data
        txtTotTime.Text = CurrentSession.RuleServiceClientCallbacks.ProfilerTotalTimeString;
        txtTaskTime.Text = CurrentSession.RuleServiceClientCallbacks.ProfilerTaskTimeString;
        txtWasteTime.Text = CurrentSession.RuleServiceClientCallbacks.ProfilerWasteTimeString;

        // Rule-debug tabs get the final rule stacks of the finished run.
        UpdateRuleDiagrams(myDiagram);

        testControl.UpdateResult(CurrentSession);
        string taskModel = "TaskModel";
        // Without tests the tag stays TaskModel; otherwise TaskModelTrue when TestResultsOK holds
        // and TaskModelFalse when it does not.
        if (CurrentSession.RuleServiceClientCallbacks.TestResults.Count > 0)
        {
          if (CurrentSession.RuleServiceClientCallbacks.TestResultsOK())
          {
            taskModel = "TaskModelTrue";
          }
          else
          {
            taskModel = "TaskModelFalse";
          }
        }
        MainControl.TreeItemTagChanged(ModelView.Model.CurrentSession.ScriptFile, taskModel);

        if (_previousDebugEllipse != null)
        {
          _previousDebugEllipse.Style = TryFindResource("DebugEllipseStyle") as Style;
        }

        if (_previousStepIntoEllipse != null)
        {
          _previousStepIntoEllipse.Style = TryFindResource("EllipseStyle") as Style;
        }
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Walks every node of the given diagram: Run nodes with an open rule-debug tab get their
    /// refreshed rule stack, and TaskLink nodes with an open tab are processed recursively through
    /// that tab's diagram. Tabs are found by the name Tab plus the item's Oid.
    /// </summary>
    private void UpdateRuleDiagrams(Diagram parentDiagram)
    {
      foreach (DiaNodeData dia in parentDiagram.Model.NodesSource)
      {
        if (dia.TaskItem.TaskType.EnumItemType == EnumItemTypes.Run)
        {
          string tabName = "Tab" + dia.TaskItem.GetOidAsString();
          TabItem tab = GetTabFromItemId(tabName);
          if (tab != null)
          {
            // The task reference stored on the item is refreshed through the session before its
            // rule events are read; a null reference leaves the rule list empty.
            TaskReference taskRef = CurrentSession.UpdateTaskReference(dia.TaskItem.TaskRef);
            List<RuleEventReference> ruleStack = null;
            if (taskRef != null)
            {
              ruleStack = taskRef.GetRuleEventList();
            }
            DebugRulesControl ctrl;
            GetRuleDiagramFromTab(tab, out ctrl);
            if (ctrl != null)
            {
              ctrl.UpdateNodeAttributes(ruleStack);
              ctrl.listView.ItemsSource = ruleStack;
            }
          }
        }
        else if (dia.TaskItem.TaskType.EnumItemType == EnumItemTypes.Run)
        {

          string tabName = "Tab" + dia.TaskItem.GetOidAsString();
          if (GetTabFromItemId(tabName) != null)
          {
            TabItem tab = GetTabFromItemId(tabName);
            Diagram diagram = GetTaskDiagramFromTab(tab);
            UpdateRuleDiagrams(diagram);
          }
        }
        else if (dia.TaskItem.TaskType.EnumItemType == EnumItemTypes.TaskLink)
        {
          // A linked task model with an open tab is refreshed recursively through that tab's
          // diagram, so rule-debug tabs under links are reached too.
          string tabName = "Tab" + dia.TaskItem.GetOidAsString();
          if (GetTabFromItemId(tabName) != null)
          {
            TabItem tab = GetTabFromItemId(tabName);
            Diagram diagram = GetTaskDiagramFromTab(tab);
            UpdateRuleDiagrams(diagram);
          }
        }
      }
    }

    /// <summary>
    /// Finds the rule-debug diagram for the task paused in debugBreak by comparing TaskOid against
    /// the Run nodes of parentDiagram; the first matching node with an open tab wins and null means
    /// none. Every Run node visited needs a TaskRef, since its TaskOid is read.
    /// </summary>
    private Diagram GetRuleDiagram(Diagram parentDiagram, TaskDiagramDebugBreak debugBreak, out DebugRulesControl ctrl)
    {
      ctrl = null;
      foreach (DiaNodeData dia in parentDiagram.Model.NodesSource)
      {
        if (dia.TaskItem.TaskType.EnumItemType == EnumItemTypes.Run && dia.TaskItem.TaskRef.TaskOid == debugBreak.TaskReference.TaskOid)
        {
          string tabName = "Tab" + dia.TaskItem.GetOidAsString();
          TabItem tab = GetTabFromItemId(tabName);
          if (tab != null)
          {
            return GetRuleDiagramFromTab(tab, out ctrl);
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Returns the rule-debug diagram of a Run node's open tab, or null for a null node, another
    /// item type or no open tab.
    /// </summary>
    private Diagram GetRuleDiagram(DiaNodeData node)
    {
      if (node == null)
        return null;
      if (node.TaskItem.TaskType.EnumItemType == EnumItemTypes.Run)
      {
        string tabName = "Tab" + node.TaskItem.GetOidAsString();
        TabItem tab = GetTabFromItemId(tabName);
        if (tab != null)
        {
          DebugRulesControl ctrl;
          return GetRuleDiagramFromTab(tab, out ctrl);
        }
      }
      return null;
    }

    /// <summary>
    /// Locates the model item for a task reference, selects the tab that should show it and then
    /// selects the node inside that tab. Task breaks select the tab of the parent diagram, rule
    /// breaks the rule-debug tab of the task itself. Returns the node, or null with a null tab when
    /// the item or tab is not found.
    /// </summary>
    private Node SetSelected(TaskReference taskRef, RuleEventReference breakPoint, out TabItem tabItem)
    {
      ModelViewItem mviParentFound = null;
      // The item and its parent item are found in the model from the task reference; an unknown
      // task ends here with no tab and no node.
      ModelViewItem taskItem = ModelView.Model.GetModelViewItemFromTaskRef(taskRef, ref mviParentFound);
      if (taskItem == null)
      {
        tabItem = null;
        return null;
      }

      var mv = taskItem.ModelView;

      tabItem = null;
      if (breakPoint == null)
      {
        if (mviParentFound == null)
        {
          // A task without a parent item lives in the main diagram, whose tab is named Tab1.
          tabItem = SelectTabFromItemId("Tab1");
        }
        else
        {
          string tabName = "Tab" + mviParentFound.GetOidAsString();
          tabItem = SelectTabFromItemId(tabName);
        }
      }
      else
      {
        string tabName = "Tab" + taskItem.GetOidAsString();
        tabItem = SelectTabFromItemId(tabName);
      }

      return SetSelectedTask(tabItem, taskRef, taskItem, breakPoint);
    }

    /// <summary>
    /// Selects the node for a task or a rule in the diagram held by tabItem. The tab content must
    /// be a Grid whose first child is a DebugRulesControl for rule breaks and a Diagram for task
    /// breaks; the casts throw otherwise. Returns null for a null tab.
    /// </summary>
    private Node SetSelectedTask(TabItem tabItem, TaskReference taskRef, ModelViewItem taskItem, RuleEventReference breakPoint)
    {
      if (tabItem == null)
      {
        return null;
      }
      // This initial value is replaced below; the tab's first grid child decides which diagram is
      // searched.
      Diagram tabDiagram = myDiagram;                      // Select current diagram
      Grid grid = (Grid)tabItem.Content;
      if (breakPoint != null)
      {
        tabDiagram = ((DebugRulesControl)grid.Children[0]).myDiagram;
      }
      else
      {
        tabDiagram = (Diagram)grid.Children[0];
      }

      GraphLinksModelNodeData<string> task_data = null;
      if (breakPoint == null)
      {
        // Task breaks look the node up by Oid in the task diagram; rule breaks ask
        // DebugRulesDiagramHelper for the rule node in the rule-debug diagram.
        task_data = GetNodeFromTask(taskItem as TaskItem, tabDiagram.Model as GraphLinksModel<DiaNodeData, string, string, DiaLinkData>);
      }
      else
      {
        task_data = GetNodeFromRule(breakPoint, taskRef, tabDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>);
      }

      Node thenode = tabDiagram.PartManager.FindNodeForData(task_data, tabDiagram.Model);
      tabDiagram.SelectedNode = thenode;

      return thenode;
    }

    /// <summary>
    /// Marks the start or end debug port of the selected task node; a missing node, or node data
    /// that is not DiaNodeData such as a rule node, changes nothing.
    /// </summary>
    private void SetActiveDebugPort(Node selectedNode, bool bAtStart, RuleEventReference breakPoint)
    {
      if (selectedNode == null)
      {
        return;
      }
      DiaNodeData nodeData = selectedNode.Data as DiaNodeData;
      if (nodeData == null)
      {
        return;
      }
      nodeData.SetActiveDebugPort(bAtStart);
    }



    /// <summary>
    /// Opens text file
    /// </summary>
    /// <param name="fileNameAndPath">Complete path and file name to the file being opened.</param>
    public string OpenTextFile(string fileNameAndPath)
    {
      // Failures are shown in the message list and null is returned, so callers must accept null
      // contents.
      string contents = null;
      try
      {
        contents = OpenTextFileStatic(fileNameAndPath);
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
      return contents;
    }

    /// <summary>
    /// Reads the whole file with the StreamReader's default encoding detection; any failure is
    /// written to the console and rethrown to the caller.
    /// </summary>
    public static string OpenTextFileStatic(string fileNameAndPath)
    {
      string contents = null;
      try
      {
        using (System.IO.FileStream fs = new System.IO.FileStream(fileNameAndPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
          using (System.IO.TextReader tr = new System.IO.StreamReader(fs))
          {
            contents = tr.ReadToEnd();
          }
          fs.Close();
        }
      }
      catch (Exception ex1)
      {
        Console.WriteLine(ex1.Message);
        throw ex1;
      }
      return contents;
    }

    /// <summary>
    /// Save contents in memory to file.
    /// </summary>
    /// <param name="fileNameAndPath">Complete path and file name to the file being opened.</param>
    public static void SaveTextFile(string fileNameAndPath, string text)
    {
      // Unchanged content skips the write entirely, which also avoids the read-only warning for a
      // file that would not change.
      if (FileHasChanged(fileNameAndPath, text) == false)
      {
        return;
      }

      System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileNameAndPath);
      // An existing read-only file is left untouched and the user is warned; the method returns
      // without raising an error.
      if (fileInfo.Exists && fileInfo.IsReadOnly == true)
      {
        string msg = "Warning: Can't save file '" + fileInfo.Name + "'. It's read-only.";
        Console.WriteLine(msg);
        MessageBox.Show(msg, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
        return;
      }

      // File.CreateText creates or overwrites the file as UTF-8 text.
      using (System.IO.StreamWriter sw = System.IO.File.CreateText(fileNameAndPath))
      {
        sw.Write(text);
        sw.Flush();
        sw.Close();
      }
    }

    /// <summary>
    /// Writes the text to a temporary file with the same File.CreateText call used for saving, then
    /// compares lengths and bytes one at a time, so encoding details are part of the comparison.
    /// Any exception, for example when the target file does not exist yet, leads to true so the
    /// caller writes it. Example: a 10-byte file and text that encodes to 11 bytes return true at
    /// the length check. The temporary file is deleted in every case, ignoring delete errors.
    /// </summary>
    private static bool FileHasChanged(string saveFileName, string text)
    {
      string tempFilename = null;
      try
      {
        tempFilename = System.IO.Path.GetTempFileName();
        using (System.IO.StreamWriter sw = System.IO.File.CreateText(tempFilename))
        {
          sw.Write(text);
          sw.Flush();
          sw.Close();
        }
        using (System.IO.FileStream fs1 = new System.IO.FileStream(tempFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
          using (System.IO.FileStream fs2 = new System.IO.FileStream(saveFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
          {
            if (fs2.Length != fs1.Length) return true;
            byte[] buffer1 = new byte[1];
            byte[] buffer2 = new byte[1];
            for (int i = 0; i < fs1.Length; i++)
            {
              fs1.Read(buffer1, 0, 1);
              fs2.Read(buffer2, 0, 1);
              if (buffer1[0] != buffer2[0]) return true;
            }
          }
        }
        return false;
      }
      catch (Exception ex) { }
      finally
      {
        if (tempFilename != null)
        {
          try { System.IO.File.Delete(tempFilename); }
          catch (Exception) { }
        }
      }
      return true;
    }


    #endregion Commands Members

    #region Public Members

    /// <summary>
    /// The session object used by the whole control; replacing it does not rebind elements that the
    /// constructor already bound to the previous instance.
    /// </summary>
    public Session CurrentSession
    {
      get { return _currentSession; }
      set { _currentSession = value; }
    }

    /// <summary>
    /// Setting the model view wires it into the main diagram's part manager and the reference panel
    /// and gives the session the same model. Console output is redirected to the session's editor
    /// writer for the whole process, so every Console.WriteLine in this control lands in the editor
    /// output from then on. value must be non-null.
    /// </summary>
    public ModelView ModelView
    {
      get { return _modelView; }
      set
      {
        _modelView = value;
        ((DiaPartManager)myDiagram.PartManager).ModelView = _modelView;
        referenceControl.Model = ModelView.Model;
        referenceControl.Session = _currentSession;
        Console.SetOut(CurrentSession.EditorStringWriter);
        _currentSession.Model = value.Model;
      }
    }

    #endregion Public Members

    #region Properties
    public DiagramMainControl MainControl
    {
      get { return _mainControl; }
      set
      {
        _mainControl = value;
      }
    }

    /// <summary>
    /// Always returns the Registry singleton; the setter ignores assigned values.
    /// </summary>
    public Registry Registry { get { return Registry.GetInstance(); } set { } }

    /// <summary>
    /// Replacing the break object changes what every CanExecute check in this control reads.
    /// </summary>
    public TaskDiagramDebugBreak DebugBreak
    {
      get { return _debugBreak; }
      set
      {
        _debugBreak = value;
      }
    }

    public string CurrentScriptFileName { get; set; }

    /// <summary>
    /// Called by the output buffers, possibly off the UI thread; BeginInvoke queues the append on
    /// the UI thread and returns at once, so lines are added in the order queued.
    /// </summary>
    private void TextBufferGUICallback(object documentParam, string line)
    {
      FlowDocument document = (FlowDocument)documentParam;
      Dispatcher.BeginInvoke(new TextBufferGUIHandler(TextBufferGUIHandlerMethod), new object[] { document, line });
    }

    public delegate void TextBufferGUIHandler(FlowDocument document, string line);

    /// <summary>
    /// Runs on the UI thread; each line becomes a new paragraph at the end of the document.
    /// </summary>
    public void TextBufferGUIHandlerMethod(FlowDocument document, string line)
    {
      Paragraph p = new Paragraph(new System.Windows.Documents.Run(line));
      document.Blocks.Add(p);
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns a fresh, empty and editable task model with an undo manager; GenerateDiagram fills
    /// it afterwards.
    /// </summary>
    private Northwoods.GoXam.Model.IDiagramModel CreateModel()
    {
      return new GraphLinksModel<DiaNodeData, string, string, DiaLinkData>
      {
        NodesSource = new List<DiaNodeData>(), // Empty document  (there are no nodes yet).
        LinksSource = new List<DiaLinkData>(), //  (nor links)
        Modifiable = true,
        HasUndoManager = true
      };

    }

    /// <summary>
    /// Prepares a task diagram: zoom and scale, a DiaPartManager bound to the model view, custom
    /// linking, relinking and reshaping tools, template dictionaries, an empty model, and the
    /// paste, right-drag and mouse handlers. Returns immediately for a null diagram.
    /// </summary>
    private void InitDiagram(Diagram diagram, ModelView modelView, bool doAddToNodes)
    {
      if (diagram == null)
      {
        return;
      }
      diagram.AllowZoom = true;
      diagram.InitialScale = 0.75;

      diagram.PartManager = new DiaPartManager();
      ((DiaPartManager)diagram.PartManager).ModelView = modelView;
      diagram.LinkingTool = new DiaLinkingTool();
      diagram.RelinkingTool = new DiaRelinkingTool();
      DataTemplateDictionary dtdNode = Diagram.FindResource<DataTemplateDictionary>(this, "NodeTemplateDictionary");    // data templates for nodes dictionary from XAML
      // Only the constructor passes true, so these shared dictionary entries are added once; later
      // calls reuse the entries already there.
      if (doAddToNodes)
      {
        dtdNode.Add("Comment", Diagram.FindResource<DataTemplate>(this, "Comment"));
        dtdNode.Add("Start", Diagram.FindResource<DataTemplate>(this, "Start"));
        dtdNode.Add("Standard", Diagram.FindResource<DataTemplate>(this, "Standard"));
        dtdNode.Add("Run", Diagram.FindResource<DataTemplate>(this, "Run"));
        dtdNode.Add("Script", Diagram.FindResource<DataTemplate>(this, "Script"));
        dtdNode.Add("Rule", Diagram.FindResource<DataTemplate>(this, "Rule"));
        dtdNode.Add("Loop", Diagram.FindResource<DataTemplate>(this, "Loop"));
        dtdNode.Add("LoopEnd", Diagram.FindResource<DataTemplate>(this, "LoopEnd"));
        dtdNode.Add("Conditional", Diagram.FindResource<DataTemplate>(this, "Conditional"));
        dtdNode.Add("EndConditional", Diagram.FindResource<DataTemplate>(this, "EndConditional"));
        dtdNode.Add("End", Diagram.FindResource<DataTemplate>(this, "End"));
        dtdNode.Add("ReadWriteHDF5", Diagram.FindResource<DataTemplate>(this, "ReadWriteHDF5"));
        dtdNode.Add("UserTask", Diagram.FindResource<DataTemplate>(this, "UserTask"));
        dtdNode.Add("TaskLink", Diagram.FindResource<DataTemplate>(this, "TaskLink"));
        dtdNode.Add("InputVariables", Diagram.FindResource<DataTemplate>(this, "InputVariables"));
        dtdNode.Add("InputCheck", Diagram.FindResource<DataTemplate>(this, "InputCheck"));
        dtdNode.Add("RunCloud", Diagram.FindResource<DataTemplate>(this, "RunCloud"));
        dtdNode.Add("TextFile", Diagram.FindResource<DataTemplate>(this, "TextFile"));
      }
      _dtdLink = Diagram.FindResource<DataTemplateDictionary>(this, "LinkTemplateDictionary");
      if (doAddToNodes)
      {
        _dtdLink.Add("LinkTemplate", Diagram.FindResource<DataTemplate>(this, "LinkTemplate"));
        _dtdLink.Add("LinkTemplate_InputCheck", Diagram.FindResource<DataTemplate>(this, "LinkTemplate_InputCheck"));
      }

      // Links whose category has no entry in the dictionary use LinkTemplate.
      _dtdLink.Default = _dtdLink["LinkTemplate"];

      ((DiaPartManager)diagram.PartManager).DtdLink = _dtdLink;

      // Every call replaces the diagram's model with an empty one; callers follow up with
      // GenerateDiagram to fill it again.
      IDiagramModel dm = CreateModel();
      diagram.Model = dm;

      // allow dragging in the diagram (move around nodes, scroll-wheel)
      diagram.PanningTool = new Northwoods.GoXam.Tool.PanningTool();
      // allow user to drag items out of the palette and into this diagram
      diagram.AllowDrop = true;
      // and receive drops (if false only inside this diagram)
      diagram.PartManager.AllowDrop = true;
      // allow user to edit
      diagram.AllowEdit = true;
      // allow user to scroll
      diagram.AllowScroll = true;
      // allow user to zoom
      diagram.AllowZoom = true;
      // allow user to move nodes
      diagram.AllowMove = true;

      // no layout on startup
      diagram.Layout = null;

      // for modifying link points
      diagram.LinkReshapingTool = new MyLinkReshapingTool();

      // The paste handler copies into the selected tab's model view, and the right-button and move
      // handlers implement right-drag panning.
      diagram.ClipboardPasted += new EventHandler<DiagramEventArgs>(diagram_ClipboardPasted);
      diagram.MouseRightButtonDown += new MouseButtonEventHandler(diagram_MouseRightButtonDown);
      diagram.MouseRightButtonUp += new MouseButtonEventHandler(diagram_MouseRightButtonUp);
      diagram.MouseMove += new MouseEventHandler(diagram_MouseMove);
      diagram.MouseLeave += new MouseEventHandler(diagram_MouseLeave);
    }

    /// <summary>
    /// The selected tab's content must be a Grid whose first child is a Diagram; another child
    /// gives null, and content that is not a Grid throws.
    /// </summary>
    public Diagram GetDiagram()
    {
      return (myTabControl.SelectedContent as Grid).Children[0] as Diagram;
    }

    /// <summary>
    /// Every diagram set up by InitDiagram has a DiaPartManager that carries its model view.
    /// </summary>
    private ModelView GetModelView(Diagram diagram)
    {
      return (diagram.PartManager as DiaPartManager).ModelView;
    }

    /// <summary>
    /// The Paste has been clicked
    /// </summary>
    void diagram_ClipboardPasted(object sender, DiagramEventArgs e)
    {
      // Pasted parts are rebuilt as model items in the selected tab's model view: nodes are copied
      // first, links are then recreated between the copies, and finally the destination diagram is
      // regenerated and the new parts selected.
      Diagram copyDiagram = e.Source as Diagram;
      if (copyDiagram == null)
      {
        return;
      }
      DateTime now = DateTime.Now;
      // A paste notification from the same diagram while the seconds part of the elapsed time is
      // still zero is treated as a repeat; it only refreshes the timestamp.
      if ((now - _copyThick).Seconds < 1 && _previouslyCopiedDiagram == copyDiagram.GetHashCode())
      {
        // On same diagram and Paste was clicked within 1 sec of the the previous click.
        _copyThick = now;
        return;
      }
      // Only task diagrams take part; rule-debug diagrams use a different model type.
      if ((copyDiagram.Model as GraphLinksModel<DiaNodeData, string, string, DiaLinkData>) == null)
      {
        return;
      }
      Diagram destDiagram = GetDiagram();
      if (destDiagram == null)
      {
        return;
      }
      ModelView destModelView = GetModelView(destDiagram);
      try
      {
        var selectedParts = copyDiagram.SelectedParts;
        var taskItemList = new List<TaskItem>();
        var connectionList = new List<ModelViewConnection>();
        if (selectedParts != null && selectedParts.Count > 0)
        {
          // Copies are offset from the existing content. Example: destination items reaching at
          // most x 500 and y 300 give an offset of 600 and 30; an empty destination keeps offset
          // 0.
          double maxX = 0, maxY = 0;
          if (destModelView.ModelViewItems.Count > 0)
          {
            double mX = 0, mY = 0;
            foreach (var item in destModelView.ModelViewItems)
            {
              if (item.Position.X > mX)
              {
                mX = item.Position.X;
              }
              if (item.Position.Y > mY)
              {
                mY = item.Position.Y;
              }
            }
            maxX = mX * 1.2;
            maxY = mY * 0.1;
          }
          // Copy selected nodes and links.
          // OidSource identifies the original node of each copy.
          foreach (Part part in selectedParts)
          {
            // Each copied item records the Oid it came from in OidSource, which the link pass
            // below uses to find the copy of each endpoint.
            DiaNodeData dataNode = part.Data as DiaNodeData;
            if (dataNode != null)
            {
              var copyTaskItem = new TaskItem(destModelView, dataNode.TaskItem);
              if (dataNode.TaskItem.ChildModelView != null)
              {
                // A child model view is given its own Copy(), so the pasted group does not hold
                // the original's inner diagram object.
                copyTaskItem.ChildModelView = dataNode.TaskItem.ChildModelView.Copy();
              }
              copyTaskItem.OidSource = dataNode.TaskItem.Oid;
              copyTaskItem.Move(maxX, maxY);
              taskItemList.Add(copyTaskItem);
            }
          }
          foreach (Part part in selectedParts)
          {
            DiaLinkData dataLink = part.Data as DiaLinkData;
            if (dataLink != null && dataLink.Connection != null)
            {
              // Endpoints are looked up by source Oid; a link whose two ends were not both copied
              // is skipped.
              ModelViewItem sourceFrom = destModelView.GetModelViewItemFromSource(dataLink.Connection.From.Oid);
              ModelViewItem sourceTo = destModelView.GetModelViewItemFromSource(dataLink.Connection.To.Oid);
              if (sourceFrom != null && sourceTo != null)
              {
                var copyCon = new ModelViewConnection(destModelView, sourceFrom, sourceTo, dataLink.Connection.FromConnectorOrientation, dataLink.Connection.ToConnectorOrientation);
                connectionList.Add(copyCon);
              }
            }
          }
          // OidSource is cleared on every destination item afterwards, so a later paste cannot
          // match these items as sources.
          foreach (var destItem in destModelView.ModelViewItems)
          {
            destItem.OidSource = Guid.Empty;
          }
          // Regenerating creates fresh node and link data, so the copies are found again through
          // their TaskItem and Connection references before being selected.
          GenerateDiagram(destDiagram, destModelView);
          var selectList = new List<Part>();
          var destModel = destDiagram.Model as GraphLinksModel<DiaNodeData, string, string, DiaLinkData>;
          foreach (DiaNodeData dia in destModel.NodesSource)
          {
            if (taskItemList.Contains(dia.TaskItem))
            {
              var node = destDiagram.PartManager.FindNodeForData(dia, destDiagram.Model);
              if (node != null)
              {
                selectList.Add(node);
              }
            }
          }
          foreach (DiaLinkData dia in destModel.LinksSource)
          {
            if (connectionList.Contains(dia.Connection))
            {
              Link link = destDiagram.PartManager.FindLinkForData(dia, destModel);
              if (link != null)
              {
                selectList.Add(link);
              }
            }
          }
          destDiagram.Select(selectList);
        }
        // Recorded after a handled paste for the repeat check above.
        _copyThick = DateTime.Now;
        _previouslyCopiedDiagram = copyDiagram.GetHashCode();
      }
      catch (Exception ex)
      {
        Console.WriteLine("Error in Paste: " + ex.Message);
      }
    }

    /// <summary>
    /// Asks the model view whether task links form a cycle, resolving linked models through the
    /// registry managers and the project directory.
    /// </summary>
    public bool IsConnectionCircular()
    {
      var tabNamesComplete = new List<string>();
      return _modelView.HasCircularLink(Registry.TaskModelManager, Registry.RevisionManager,
          Registry.RuleProjectManager.CurrentProject.ProjectDirectory, tabNamesComplete);
    }

    /// <summary>
    /// Refreshes link data in the main model view and every revision's root view, then rebuilds
    /// each open task tab whose item still exists and closes the tabs whose item is gone.
    /// </summary>
    public void UpdateLinks()
    {
      var actVisibleTabs = new List<TabItem>();
      _modelView.UpdateLinks(Registry.TaskModelManager, Registry.RevisionManager, Registry.RuleProjectManager.CurrentProject.ProjectDirectory);
      foreach (var revision in _modelView.Model.RevisionModels)
      {
        revision.RevisionRootModelView.UpdateLinks(Registry.TaskModelManager, Registry.RevisionManager,
            Registry.RuleProjectManager.CurrentProject.ProjectDirectory);
        revision.RevisionRootModelView.UpdateRelations();
      }
      foreach (TabItem tab in myTabControl.Items)
      {
        DiaNodeData dia = tab.DataContext as DiaNodeData;
        if (dia != null)
        {
          // AddTab pads headers with spaces, so they are trimmed before looking up the item by
          // name.
          string headerText = ((TextBlock)tab.Header).Text.Trim(" ".ToCharArray());
          if (_modelView.GetModelViewItemFromName(headerText, true) != null)
          {
            // editable tabs - diagrams
            if (dia.TaskItem.ItemType == EnumItemTypes.Run)
            {
              // Tab is open. Update contents. - Child MenuItem case.
              Diagram diagram = GetTaskDiagramFromTab(tab);
              // Run tabs show the item's child model view; other open tabs show the linked model
              // view.
              InitDiagram(diagram, dia.TaskItem.ChildModelView, false);
              GenerateDiagram(diagram, dia.TaskItem.ChildModelView);
            }
            else
            {
              // editable tabs - linked task models
              Diagram diagram = GetTaskDiagramFromTab(tab);
              InitDiagram(diagram, dia.TaskItem.LinkModelView, false);
              GenerateDiagram(diagram, dia.TaskItem.LinkModelView);
            }
          }
          else
          {
            // Tabs whose item no longer exists are collected and removed after the loop, since
            // removing from Items during the foreach would break the enumeration.
            actVisibleTabs.Add(tab);
          }
        }
      }

      // Remove tabs without diagrams
      foreach (var tab in actVisibleTabs)
      {
        myTabControl.Items.Remove(tab);
      }
    }

    /// <summary>
    /// The main diagram always shows the root model view of the model's current revision.
    /// </summary>
    public void GenerateDiagram()
    {
      // We always use the root OR current revision diagram for the main diagram control
      var rootViewModel = ModelView.Model.GetRevision(ModelView.Model.CurrentRevisionId);

      GenerateDiagram(myDiagram, rootViewModel.RevisionRootModelView);
    }

    /// <summary>
    /// Rebuilds the diagram's model from the model view: one node per TaskItem, one link per
    /// connection between task items, then input data nodes for start items. A null view or diagram
    /// changes nothing.
    /// </summary>
    public void GenerateDiagram(Diagram diagram, ModelView modelView)
    {
      if (modelView == null || diagram == null)
      {
        return;
      }
      GraphLinksModel<DiaNodeData, string, string, DiaLinkData> model = CreateModel() as GraphLinksModel<DiaNodeData, string, string, DiaLinkData>;

      foreach (ModelViewItem item in modelView.ModelViewItems)
      {
        item.ModelView = modelView; // We need to ensure the parenting is correct
        addDiagramItem(item, model);
      }

      foreach (ModelViewConnection connection in modelView.ModelViewConnections)
      {
        connection.ModelView = modelView; // We need to ensure the parenting is correct
        // Links are added after all nodes, because addDiagramLink finds its endpoint nodes in the
        // model being built.
        addDiagramLink(connection, model);
      }

      // Input data nodes are added after the model is assigned, since AddInputDataNode reads
      // diagram.Model.
      diagram.Model = model;
      GenerateInputDataNodes(diagram, modelView);
    }

    /// <summary>
    /// Shape per item type for nodes built from the model; Data, Run and every unlisted type share
    /// the rounded rectangle.
    /// </summary>
    private NodeFigure GetNodeFigureFromItemType(EnumItemTypes itemType)
    {
      switch (itemType)
      {
        case EnumItemTypes.Data:
          return NodeFigure.RoundedRectangle;
        case EnumItemTypes.Conditional:
        case EnumItemTypes.EndConditional:
          return NodeFigure.Decide;
        case EnumItemTypes.Start:
        case EnumItemTypes.End:
          return NodeFigure.Ellipse;
        case EnumItemTypes.LoopStart:
          return NodeFigure.Display;
        case EnumItemTypes.LoopEnd:
          return NodeFigure.Location;
        case EnumItemTypes.Run:
          return NodeFigure.RoundedRectangle;
        case EnumItemTypes.Script:
          return NodeFigure.TextCleanUp;
        case EnumItemTypes.ReadWriteHDF5:
          return NodeFigure.BoomBarrierDivingBarrier;
        case EnumItemTypes.UserTask:
          return NodeFigure.Pen;
        case EnumItemTypes.TaskLink:
          return NodeFigure.Indicator;
        case EnumItemTypes.RunCloud:
          return NodeFigure.Link;
        case EnumItemTypes.ReadWriteTextFile:
          return NodeFigure.ConditionalExecution;
        default:
          return NodeFigure.RoundedRectangle;
      }
    }


    /// <summary>
    /// This function returns the node in the model corresponding to the taskItem.
    /// </summary>
    /// <param name="taskItem"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    private DiaNodeData GetNodeFromTask(ModelViewItem taskItem, GraphLinksModel<DiaNodeData, string, string, DiaLinkData> model)
    {
      // Linear search by Oid; null when absent. Every node's TaskItem must be set, since it is
      // dereferenced.
      foreach (DiaNodeData dia in model.NodesSource)
      {
        if (dia.TaskItem.Oid == taskItem.Oid)
        {
          return dia;
        }
      }
      return null;
    }

    /// <summary>
    /// Builds a helper from the task's rule event stack and returns the node for the current event
    /// only when the helper reports a root node; otherwise null.
    /// </summary>
    public RuleDebugNodeData GetNodeFromRule(RuleEventReference breakPoint, TaskReference taskRef, GraphLinksModel<RuleDebugNodeData, string, string, LinkData> model)
    {
      DebugRulesDiagramHelper helper = new DebugRulesDiagramHelper(model, taskRef.GetRuleEventStack());
      RuleDebugNodeData parentNode = null;
      RuleEventReference parentRule = null;
      bool doReset = helper.GetRootNode(out parentNode, out parentRule);
      if (doReset)
      {
        RuleDebugNodeData rule_data = helper.GetNode(taskRef.RuleEventStack);
        return rule_data;
      }
      return null;
    }

    /// <summary>
    /// Adds a link between the nodes of two task items; connections with an end that is not a
    /// TaskItem are skipped. Port names are the short texts of the connector orientations.
    /// </summary>
    private void addDiagramLink(ModelViewConnection mCon, GraphLinksModel<DiaNodeData, string, string, DiaLinkData> model)
    {
      TaskItem tItemFrom = mCon.From as TaskItem;
      if (tItemFrom == null)
      {
        return;
      }
      // Get from Diag node. Any connection from DataNodeInput is handled elsewhere
      DiaNodeData dataFrom = GetNodeFromTask(tItemFrom, model);
      TaskItem tItemTo = mCon.To as TaskItem;
      if (tItemTo == null)
      {
        return;
      }
      DiaNodeData dataTo = GetNodeFromTask(tItemTo, model);

      string porFrom = EnumFacade<ConnectorOrientation>.GetShortText(mCon.FromConnectorOrientation);
      string porTo = EnumFacade<ConnectorOrientation>.GetShortText(mCon.ToConnectorOrientation);
      // The link keeps its ModelViewConnection so pasting and selection can map diagram links back
      // to model connections.
      var link = model.AddLink(dataFrom, porFrom, dataTo, porTo);
      link.Connection = mCon;
    }

    /// <summary>
    /// Finds the diagram Link showing the given data by reference; every link's Data must be a
    /// DiaLinkData, or the cast throws.
    /// </summary>
    private static Link GetLinkFromData(Diagram diagram, DiaLinkData linkData)
    {
      foreach (var link in diagram.Links)
      {
        if ((DiaLinkData)link.Data == linkData)
        {
          return link;
        }
      }
      return null;
    }

    /// <summary>
    /// Only TaskItem entries get a node. Key and text are the item's name, the category (the short
    /// text of the item type) selects a template registered in InitDiagram, and the location comes
    /// from the stored position.
    /// </summary>
    private void addDiagramItem(ModelViewItem mItem, IDiagramModel model)
    {
      TaskItem tItem = mItem as TaskItem;
      if (tItem == null)
      {
        return;
      }
      string strCat = EnumFacade<EnumItemTypes>.GetShortText(tItem.ItemType);
      NodeFigure nFig = GetNodeFigureFromItemType(tItem.ItemType);

      var dia = new DiaNodeData
      {
        Key = mItem.Name,
        Text = mItem.Name,
        Category = strCat,
        Figure = nFig
      };
      dia.TaskItem = tItem;
      dia.Location = mItem.Position;
      model.AddNode(dia);
    }

    /// <summary>
    /// Fills the palette with one prototype node per node kind; each Category must match a key in
    /// the node template dictionary, e.g. Loop Start uses category Loop.
    /// </summary>
    private void InitPalette(Northwoods.GoXam.Palette palette)
    {
      var model = new GraphLinksModel<DiaNodeData, string, string, DiaLinkData>();
      model.NodesSource = new List<DiaNodeData>
      {		// The palette displays the nodes it's diagram's model.NodesSource
        new DiaNodeData() { Key = "Comment", Text = "Comment", Category = "Comment", Figure =  NodeFigure.Blank},
        new DiaNodeData() { Key = "Start",   Text = "Start",   Category = "Start",   Figure = NodeFigure.Ellipse},
        new DiaNodeData() { Key = "Run",     Text = "Task group", Category = "Run",     Figure = NodeFigure.WaitForModuleToFinish},
        new DiaNodeData() { Key = "LoopStart", Text = "Loop Start", Category = "Loop",    Figure = NodeFigure.Display},
        new DiaNodeData() { Key = "LoopEnd", Text = "Loop End", Category = "LoopEnd",    Figure = NodeFigure.Location},
        new DiaNodeData() { Key = "Conditional", Text = "   ?   ", Category = "Conditional",    Figure = NodeFigure.Decide},
        new DiaNodeData() { Key = "EndConditional", Text = " End ? ", Category = "EndConditional",    Figure = NodeFigure.Decide},
        new DiaNodeData() { Key = "Script",  Text = "Script",  Category = "Script",  Figure = NodeFigure.TextCleanUp},
        new DiaNodeData() { Key = "Rule",    Text = "Link to Rule",  Category = "Rule",  Figure = NodeFigure.RoundedRectangle},
        new DiaNodeData() { Key = "ReadWriteHDF5", Text = "HDF5", Category = "ReadWriteHDF5", Figure =  NodeFigure.BoomBarrierDivingBarrier},
        new DiaNodeData() { Key = "UserTask", Text = "User Task", Category = "UserTask", Figure =  NodeFigure.Pen},
        new DiaNodeData() { Key = "TaskLink", Text = "Task Link", Category = "TaskLink", Figure =  NodeFigure.Indicator},
        new DiaNodeData() { Key = "End",     Text = "End",     Category = "End",     Figure = NodeFigure.Ellipse},
        new DiaNodeData() { Key = "TextFile",  Text = "Text file",  Category = "TextFile",  Figure  = NodeFigure.ConditionalExecution},
        new DiaNodeData() { Key = "RunCloud",     Text = "RunCloud", Category = "RunCloud", Figure = NodeFigure.Link}
      };

      palette.Model = model;
      // The palette is a drag source only; dropped nodes are received by diagrams where AllowDrop
      // is set.
      palette.AllowDragOut = true; // allow user to drag items out of this diagram (into target diagram)
      // scale out the palette to avoid overlap of the nodes
      palette.InitialScale = 0.75;
    }

    private void Node_MouseEnter(object sender, MouseEventArgs e)
    {
      SetPortsVisible(sender as UIElement, true);
    }

    private void Node_MouseLeave(object sender, MouseEventArgs e)
    {
      SetPortsVisible(sender as UIElement, false);
    }

    /// <summary>
    /// Shows or hides a node's ports on hover. Palette nodes and senders that are not a SpotPanel
    /// are ignored; node.Tag records the current visibility.
    /// </summary>
    private void SetPortsVisible(UIElement uielement, bool visible)
    {
      Palette palette = Part.FindAncestor<Palette>(uielement);
      if (palette != null)
      {
        // If we are in the palette then we are done
        // (No palette changes)
        return;
      }

      SpotPanel theNode = uielement as SpotPanel;
      if (theNode == null)
      {
        return;
      }

      Node node = Part.FindAncestor<Node>(theNode);
      if (node == null)
      {
        return;
      }

      DiaNodeData data = node.Data as DiaNodeData;
      if (data != null)
      {
        data.SetPortsVisible(visible);
      }

      node.Tag = visible;

      uielement.UpdateLayout();
    }

    /// <summary>
    /// Closes the tab holding the clicked close button; for a rule-debug tab rule event collection
    /// is switched off first. The main diagram is regenerated afterwards.
    /// </summary>
    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
      Button btnThatClicked = (Button)e.Source;
      TabItem tabParent = GetParentTabItem(btnThatClicked);
      DebugRulesControl ctrl;
      Diagram diagram = GetRuleDiagramFromTab(tabParent, out ctrl);
      if (ctrl != null)
      {
        // Must switch off collect rule events in underlying Task Model.
        ctrl.TaskItemRuleLink.DoCollectRuleEvents = false;
      }

      myTabControl.Items.Remove(tabParent);
      GenerateDiagram();
    }

    /// <summary>
    /// Selects the tab with the given name when it exists and returns it, or null.
    /// </summary>
    private TaskViewTabItem SelectTabFromItemId(string tabName)
    {
      TaskViewTabItem tvi = GetTabFromItemId(tabName);
      if (tvi != null)
      {
        myTabControl.SelectedItem = tvi;
      }
      return tvi;
    }

    /// <summary>
    /// Linear search by tab Name; every tab item must be a TaskViewTabItem for the loop's cast.
    /// </summary>
    private TaskViewTabItem GetTabFromItemId(string tabName)
    {
      foreach (TaskViewTabItem tab in myTabControl.Items)
      {
        if (tab.Name == tabName)
        {
          return tab;
        }
      } 
      return null;
    }

    /// <summary>
    /// Opens or selects a tab showing a Run node's child model view in a new Diagram named after
    /// the item's Oid.
    /// </summary>
    private void btnEditRun_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null)
        {
          return;
        }

        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        if (dataThatClicked == null || dataThatClicked.TaskItem == null)
        {
          return;
        }
        string tabName = "Tab" + dataThatClicked.TaskItem.GetOidAsString();
        // An existing tab is only selected; nothing is rebuilt.
        TaskViewTabItem tvi = SelectTabFromItemId(tabName);
        if (tvi != null)
        {
          // Present. Just select it
          return;
        }
        // Not present, so open it
        Grid grid = new Grid();
        grid.HorizontalAlignment = HorizontalAlignment.Stretch;
        grid.VerticalAlignment = VerticalAlignment.Stretch;

        // The new diagram shares the template dictionaries filled by the constructor.
        DataTemplateDictionary d1 = Diagram.FindResource<DataTemplateDictionary>(this, "NodeTemplateDictionary");
        DataTemplateDictionary d2 = Diagram.FindResource<DataTemplateDictionary>(this, "LinkTemplateDictionary");

        tvi = AddTab(dataThatClicked.TaskItem.Name);
        tvi.Name = "Tab" + dataThatClicked.TaskItem.GetOidAsString();
        tvi.DataContext = dataThatClicked;
        tvi.HorizontalAlignment = HorizontalAlignment.Stretch;
        tvi.VerticalAlignment = VerticalAlignment.Stretch;

        Diagram myDiagram2 = new Diagram();
        myDiagram2.Name = "myDiagram" + dataThatClicked.TaskItem.GetOidAsString();
        myDiagram2.Padding = new Thickness(10);
        myDiagram2.VerticalAlignment = VerticalAlignment.Stretch;
        myDiagram2.HorizontalAlignment = HorizontalAlignment.Stretch;

        myDiagram2.NodeTemplateDictionary = d1;
        myDiagram2.LinkTemplateDictionary = d2;
        tvi.Content = grid;
        grid.Children.Add(myDiagram2);
        myTabControl.Items.Add(tvi);

        tvi.TaskDiagram = myDiagram2;
        tvi.ModelView = dataThatClicked.TaskItem.ChildModelView;
        // InitDiagram attaches the child model view and GenerateDiagram fills the diagram before
        // the tab is selected.
        InitDiagram(myDiagram2, dataThatClicked.TaskItem.ChildModelView, false);
        GenerateDiagram(myDiagram2, dataThatClicked.TaskItem.ChildModelView);

        myTabControl.SelectedItem = tvi;
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// New tabs inherit the task-name trail of the selected tab and append their own name; e.g. a
    /// selected tab with [Main, A] and a new tab B give [Main, A, B]. The header gets three
    /// trailing spaces, which UpdateLinks trims again.
    /// </summary>
    private TaskViewTabItem AddTab(string tabText)
    {
      var tab = new TaskViewTabItem
      {
        Style = TryFindResource("TabStyle") as System.Windows.Style
      };

      if (myTabControl.SelectedItem is TaskViewTabItem)
      {
        tab.TaskItemsInTree.AddRange((myTabControl.SelectedItem as TaskViewTabItem).TaskItemsInTree);
      }
      tab.TaskItemsInTree.Add(tabText);
      var header = new TextBlock { Text = tabText + "   " };
      tab.Header = header;

      return tab;
    }

    /// <summary>
    /// Walks up the visual tree until a TabItem is found; returns null at the root.
    /// </summary>
    private TabItem GetParentTabItem(DependencyObject child)
    {
      if (child == null)
      {
        return null;
      }
      DependencyObject parent = VisualTreeHelper.GetParent(child);
      if (parent is TabItem)
      {
        return (TabItem)parent;
      }
      return GetParentTabItem(parent);
    }

    /// <summary>
    /// Opens or selects a rule-debug tab for a Run node: a DebugRulesControl inside a Grid,
    /// initialized from the rulebase with the rule names referenced in the task's script.
    /// </summary>
    private void btnDebugRules_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null)
        {
          return;
        }

        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        if (dataThatClicked == null || dataThatClicked.TaskItem == null)
        {
          return;
        }

        // Rule event collection is switched on before the tab check, so it is on even when an
        // existing tab is only selected; closing the tab switches it off again.
        dataThatClicked.TaskItem.DoCollectRuleEvents = true;
        string tabName = "Tab" + dataThatClicked.TaskItem.GetOidAsString();
        TaskViewTabItem tvi = SelectTabFromItemId(tabName);
        if (tvi != null)
        {
          // Present. Just select it
          return;
        }
        // Not present, so open it
        Grid grid = new Grid();
        grid.HorizontalAlignment = HorizontalAlignment.Stretch;
        grid.VerticalAlignment = VerticalAlignment.Stretch;

        tvi = AddTab(dataThatClicked.TaskItem.Name);
        tvi.Name = "Tab" + dataThatClicked.TaskItem.GetOidAsString();
        tvi.DataContext = dataThatClicked;
        tvi.HorizontalAlignment = HorizontalAlignment.Stretch;
        tvi.VerticalAlignment = VerticalAlignment.Stretch;
        DebugRulesControl myDiagram2 = new DebugRulesControl();
        myDiagram2.Name = "myDiagram" + dataThatClicked.TaskItem.GetOidAsString();
        myDiagram2.Padding = new Thickness(10);
        myDiagram2.VerticalAlignment = VerticalAlignment.Stretch;
        myDiagram2.HorizontalAlignment = HorizontalAlignment.Stretch;
        myDiagram2.ParentTaskViewControl = this;
        myDiagram2.TaskItemRuleLink = dataThatClicked.TaskItem;
        tvi.Content = grid;
        grid.Children.Add(myDiagram2);
        myTabControl.Items.Add(tvi);

        tvi.DebugRulesControl = myDiagram2;

        tvi.ModelView = dataThatClicked.TaskItem.LinkModelView;
        // Creates sub lists
        List<string> consequents = FindRuleConsequents(dataThatClicked.TaskItem.Script);
        // The consequent names parsed from the task script tell the rule diagram which rules to
        // show.
        myDiagram2.InitDiagram(Registry.RulebaseManager, consequents);
        myTabControl.SelectedItem = tvi;
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Splits the script on spaces, dots, tabs, parentheses and line breaks and takes the token
    /// after each token starting with Rules. Example: "Rules.Hull(x)" gives tokens Rules, Hull, x)
    /// and yields Hull; the last token is never taken as a keyword.
    /// </summary>
    private List<string> FindRuleConsequents(string script)
    {
      List<string> consequents = new List<string>();
      string[] words = script.Split(" .\t(\n\r".ToCharArray());
      for (int i = 0; i < words.Count() - 1; i++)
      {
        if (words[i].StartsWith("Rules"))
        {
          consequents.Add(words[i + 1]);
        }
      }
      return consequents;
    }

    /// <summary>
    /// Toggles a script editor popup next to the clicked node, unless a text editor tab for the
    /// item is open, in which case that tab is selected instead.
    /// </summary>
    private void btnEditScript_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        Diagram diagramUi = Part.FindAncestor<Diagram>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null)
        {
          return;
        }
        if (nodeThatClicked.Data == null)
        {
          return;
        }
        if (diagramUi == null)
        {
          return;
        }
        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        // An open text editor tab for this item is selected and no popup is shown.
        TaskViewTabItem tvi = SelectTabFromItemId("EditTab" + dataThatClicked.TaskItem.GetOidAsString());
        if (tvi != null)
        {
          return;
        }
        string idName = "editTask" + dataThatClicked.TaskItem.GetOidAsString();
        EditTaskControl ctrl = null;
        // Popup editors are nodes in the diagram's PartsModel keyed by a prefix plus the item Oid:
        // created on first use, reused afterwards, and closed when clicked again while visible, so
        // the button toggles.
        Node theNode = diagramUi.PartsModel.FindNodeByKey(idName);
        if (theNode == null)
        {
          theNode = new Node();
          theNode.Id = idName;
          ctrl = new EditTaskControl();
          Part.SetLayerName(ctrl, "Tool"); // Must specify "Tool" layer for visible node to get input events
          // Initially invisible popup
          Part.SetVisible(ctrl, false);
          Part.SetPrintable(ctrl, true);
          // Visible node is part of the document, but not selectable or resizable from the diagram
          Part.SetDeletable(ctrl, false);
          Part.SetCopyable(ctrl, false);
          Part.SetText(ctrl, "Test");
          // Visible node provides a resizing handle
          Part.SetEditable(ctrl, true);
          theNode.Content = ctrl;
          diagramUi.PartsModel.AddNode(theNode);
        }
        else
        {
          ctrl = theNode.VisualElement as EditTaskControl;
          if (theNode.Visible == true)
          {
            ctrl.ClosePopup(theNode);
            return;
          }
        }

        if (dataThatClicked.TaskItem == null)
        {
          return;
        }
        // Placed at the top right corner of the clicked node's bounds.
        theNode.Location = new Point(Spot.TopRight.PointInRect(nodeThatClicked.Bounds).X, Spot.TopRight.PointInRect(nodeThatClicked.Bounds).Y);
        theNode.MinWidth = 1200;
        theNode.Height = 400;
        theNode.Visible = true;
        theNode.Editable = true;
        if (theNode.VisualElement != null)
        {
          theNode.VisualElement.DataContext = dataThatClicked;
        }

        string responseText;
        ctrl.InitEditor(dataThatClicked.TaskItem, CurrentSession, out responseText);
        // A non-empty response from the editor setup is reported as an error message.
        if (responseText.Length > 0)
        {
          CurrentSession.MessageList.Add(new Message(responseText, "", MessageType.Error));
        }
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Toggles the conditional editor popup (700 by 300) beside the clicked node and loads the
    /// item's script into it.
    /// </summary>
    private void btnEditConditional_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        Diagram diagramUi = Part.FindAncestor<Diagram>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null || nodeThatClicked.Data == null)
        {
          return;
        }

        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        if (dataThatClicked.TaskItem == null)
        {
          return;
        }

        string idName = "editTaskConditional" + dataThatClicked.TaskItem.GetOidAsString();
        EditConditional ctrl = null;
        Node theNode = diagramUi.PartsModel.FindNodeByKey(idName);
        if (theNode == null)
        {
          theNode = new Node();
          theNode.Id = idName;
          ctrl = new EditConditional();
          Part.SetLayerName(ctrl, "Tool"); // Must specify "Tool" layer for visible node to get input events
          // Initially invisible popup
          Part.SetVisible(ctrl, false);
          Part.SetPrintable(ctrl, true);
          // Visible node is part of the document, but not selectable or resizable from the diagram
          Part.SetDeletable(ctrl, false);
          Part.SetCopyable(ctrl, false);
          Part.SetText(ctrl, "Test");
          // Visible node provides a resizing handle
          Part.SetEditable(ctrl, true);
          theNode.Content = ctrl;
          diagramUi.PartsModel.AddNode(theNode);
        }
        else
        {
          ctrl = theNode.VisualElement as EditConditional;
          if (theNode.Visible == true)
          {
            ctrl.ClosePopup(theNode);
            return;
          }
        }

        theNode.Location = new Point(Spot.TopRight.PointInRect(nodeThatClicked.Bounds).X, Spot.TopRight.PointInRect(nodeThatClicked.Bounds).Y);
        theNode.Width = 700;
        theNode.Height = 300;
        theNode.Visible = true;
        theNode.Editable = true;
        if (theNode.VisualElement != null)
        {
          theNode.VisualElement.DataContext = dataThatClicked;
        }
        ctrl.editScript.InitEditor(dataThatClicked.TaskItem.Script);
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Toggles the loop editor popup (width 300) beside the clicked node and hands it the node
    /// data.
    /// </summary>
    private void btnEditLoop_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        Diagram diagramUi = Part.FindAncestor<Diagram>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null)
        {
          return;
        }
        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        if (dataThatClicked == null || dataThatClicked.TaskItem == null)
        {
          return;
        }

        string idName = "editTaskLoop" + dataThatClicked.TaskItem.GetOidAsString();
        EditLoop ctrl = null;
        Node theNode = diagramUi.PartsModel.FindNodeByKey(idName);
        if (theNode == null)
        {
          theNode = new Node();
          theNode.Id = idName;
          ctrl = new EditLoop();
          Part.SetLayerName(ctrl, "Tool"); // Must specify "Tool" layer for visible node to get input events
          // Initially invisible popup
          Part.SetVisible(ctrl, false);
          Part.SetPrintable(ctrl, true);
          // Visible node is part of the document, but not selectable or resizable from the diagram
          Part.SetDeletable(ctrl, false);
          Part.SetCopyable(ctrl, false);
          Part.SetText(ctrl, "Test");
          // Visible node provides a resizing handle
          Part.SetEditable(ctrl, true);
          theNode.Content = ctrl;
          diagramUi.PartsModel.AddNode(theNode);
        }
        else
        {
          ctrl = theNode.VisualElement as EditLoop;
          if (theNode.Visible == true)
          {
            ctrl.ClosePopup(theNode);
            return;
          }
        }

        theNode.Location = new Point(Spot.TopRight.PointInRect(nodeThatClicked.Bounds).X, Spot.TopRight.PointInRect(nodeThatClicked.Bounds).Y);
        theNode.Width = 300;
        theNode.Visible = true;
        theNode.Editable = true;
        if (theNode.VisualElement != null)
        {
          theNode.VisualElement.DataContext = dataThatClicked;
        }
        ctrl.InitDialog(dataThatClicked);
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Toggles the HDF5 read/write editor popup (width 400) beside the clicked node; the registry
    /// is assigned again on every opening.
    /// </summary>
    private void btnEditHDF5_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        Diagram diagramUi = Part.FindAncestor<Diagram>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null)
        {
          return;
        }
        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        if (dataThatClicked == null || dataThatClicked.TaskItem == null)
        {
          return;
        }

        string idName = "editTaskHDF5" + dataThatClicked.TaskItem.GetOidAsString();
        EditReadWriteHDF5 ctrl = null;
        Node theNode = diagramUi.PartsModel.FindNodeByKey(idName);
        if (theNode == null)
        {
          theNode = new Node();
          theNode.Id = idName;
          ctrl = new EditReadWriteHDF5();
          Part.SetLayerName(ctrl, "Tool"); // Must specify "Tool" layer for visible node to get input events
          // Initially invisible popup
          Part.SetVisible(ctrl, false);
          Part.SetPrintable(ctrl, true);
          // Visible node is part of the document, but not selectable or resizable from the diagram
          Part.SetDeletable(ctrl, false);
          Part.SetCopyable(ctrl, false);
          Part.SetText(ctrl, "Test");
          // Visible node provides a resizing handle
          Part.SetEditable(ctrl, true);
          theNode.Content = ctrl;
          diagramUi.PartsModel.AddNode(theNode);
        }
        else
        {
          ctrl = theNode.VisualElement as EditReadWriteHDF5;
          if (theNode.Visible == true)
          {
            ctrl.ClosePopup(theNode);
            return;
          }
        }
        ctrl.Registry = Registry;


        theNode.Location = new Point(Spot.TopRight.PointInRect(nodeThatClicked.Bounds).X, Spot.TopRight.PointInRect(nodeThatClicked.Bounds).Y);
        theNode.Width = 400;
        theNode.Visible = true;
        theNode.Editable = true;
        if (theNode.VisualElement != null)
        {
          theNode.VisualElement.DataContext = dataThatClicked;
        }
        ctrl.InitDialog(dataThatClicked, CurrentSession);
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Toggles the user task editor popup beside the clicked node; the session is attached when the
    /// control is created and passed again to InitDialog.
    /// </summary>
    private void btnEditUserTask_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        Diagram diagramUi = Part.FindAncestor<Diagram>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null)
        {
          return;
        }
        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        if (dataThatClicked == null || dataThatClicked.TaskItem == null)
        {
          return;
        }

        string idName = "editUserTask" + dataThatClicked.TaskItem.GetOidAsString();
        EditUserTask ctrl = null;
        Node theNode = diagramUi.PartsModel.FindNodeByKey(idName);
        if (theNode == null)
        {
          theNode = new Node();
          theNode.Id = idName;
          ctrl = new EditUserTask();
          ctrl.CurrentSession = _currentSession;
          Part.SetLayerName(ctrl, "Tool"); // Must specify "Tool" layer for visible node to get input events
          // Initially invisible popup
          Part.SetVisible(ctrl, false);
          Part.SetPrintable(ctrl, true);
          // Visible node is part of the document, but not selectable or resizable from the diagram
          Part.SetDeletable(ctrl, false);
          Part.SetCopyable(ctrl, false);
          Part.SetText(ctrl, "Test");
          // Visible node provides a resizing handle
          Part.SetEditable(ctrl, true);
          theNode.Content = ctrl;
          diagramUi.PartsModel.AddNode(theNode);
        }
        else
        {
          ctrl = theNode.VisualElement as EditUserTask;
          if (theNode.Visible == true)
          {
            ctrl.ClosePopup(theNode);
            return;
          }
        }

        theNode.Location = new Point(Spot.TopRight.PointInRect(nodeThatClicked.Bounds).X, Spot.TopRight.PointInRect(nodeThatClicked.Bounds).Y);
        theNode.Visible = true;
        theNode.Editable = true;
        if (theNode.VisualElement != null)
        {
          theNode.VisualElement.DataContext = dataThatClicked;
        }
        ctrl.InitDialog(dataThatClicked, CurrentSession);
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Toggles the task link editor popup below the clicked node, refreshing autocompletion data
    /// for the linked model before the dialog opens.
    /// </summary>
    private void btnEditTaskLink_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        Diagram diagramUi = Part.FindAncestor<Diagram>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null)
        {
          return;
        }
        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        if (dataThatClicked == null || dataThatClicked.TaskItem == null)
        {
          return;
        }

        string idName = "editTaskLink" + dataThatClicked.TaskItem.GetOidAsString();
        EditTaskLink ctrl = null;
        Node theNode = diagramUi.PartsModel.FindNodeByKey(idName);
        if (theNode == null)
        {
          theNode = new Node();
          theNode.Id = idName;
          ctrl = new EditTaskLink();
          ctrl.ParentTaskViewControl = this;
          ctrl.Registry = Registry;
          Part.SetLayerName(ctrl, "Tool"); // Must specify "Tool" layer for visible node to get input events
          // Initially invisible popup
          Part.SetVisible(ctrl, false);
          Part.SetPrintable(ctrl, true);
          // Visible node is part of the document, but not selectable or resizable from the diagram
          Part.SetDeletable(ctrl, false);
          Part.SetCopyable(ctrl, false);
          Part.SetText(ctrl, "Test");
          // Visible node provides a resizing handle
          Part.SetEditable(ctrl, true);
          theNode.Content = ctrl;
          diagramUi.PartsModel.AddNode(theNode);
        }
        else
        {
          ctrl = theNode.VisualElement as EditTaskLink;
          if (theNode.Visible == true)
          {
            ctrl.ClosePopup(theNode);
            return;
          }
        }

        theNode.Location = new Point(Spot.BottomLeft.PointInRect(nodeThatClicked.Bounds).X, Spot.BottomLeft.PointInRect(nodeThatClicked.Bounds).Y);
        theNode.Visible = true;
        theNode.Editable = true;
        if (theNode.VisualElement != null)
        {
          theNode.VisualElement.DataContext = dataThatClicked;
        }

        // Update model and autocompletion variables
        string scriptPreview = inputScript.GetText();
        // Autocompletion for the linked model is rebuilt: namespaces from the main script plus the
        // common ones without duplicates, and variables from the linked model view.
        if (dataThatClicked.TaskItem.LinkModelView != null)
        {
          List<string> namespaces = AutoComplReposotory.Namespaces(dataThatClicked.TaskItem.LinkModelView.Model);
          namespaces.Clear();
          AutoCompletionUtil.ExtractNamespacesFromScript(scriptPreview, namespaces);
          foreach (string ns in AutoCompletionDictionary.CommonNamespaces)
          {
            if (namespaces.Contains(ns) == false)
            {
              namespaces.Add(ns);
            }
          }

          List<AutoCompletionData> variables = AutoComplReposotory.Variables(dataThatClicked.TaskItem.LinkModelView.Model);
          variables.Clear();
          AutoCompletionUtil.ExtractVariablesFromTaskModel(dataThatClicked.TaskItem.LinkModelView, variables);
        }

        // Passes the task-name trail of the selected tab, or null when the selected tab is a plain
        // TabItem.
        if (myTabControl.SelectedItem is TaskViewTabItem)
        {
          ctrl.InitDialog(dataThatClicked, _modelView.Model, (myTabControl.SelectedItem as TaskViewTabItem).TaskItemsInTree);
        }
        else
        {
          ctrl.InitDialog(dataThatClicked, _modelView.Model, null);
        }
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Adds an input data node linked to a start or task-link node. It makes sure the diagram has a
    /// PartsModel, skips start items that are null or do not check input, and places the node to
    /// the right of all task nodes unless a position is given.
    /// </summary>
    private void AddInputDataNode(Diagram diagram, DiaNodeData dataStartOrLink, TaskItem startItem, TaskItem linkTask, double yPos, Point? dataNodePos)
    {
      try
      {
        if (diagram.PartsModel == null)
        {
          diagram.PartsModel = new Northwoods.GoXam.Model.PartsModel();
          diagram.PartsModel.Modifiable = true;
        }
        if (startItem == null)
        {
          return;
        }
        if (startItem.DoCheckInput == false)
        {
          return;
        }

        var model = diagram.Model as GraphLinksModel<DiaNodeData, string, string, DiaLinkData>;

        // Example: nodes at x 100, 400 and 250 give xPosMax 400, so the data node goes to (500,
        // yPos) unless dataNodePos is supplied.
        double xPosMax = 0;
        foreach (var item in model.NodesSource)
        {
          if (item.TaskItem.Position.X > xPosMax)
          {
            xPosMax = item.TaskItem.Position.X;
          }
        }

        Point pos = new Point(xPosMax + 100, yPos);
        if (dataNodePos != null)
        {
          pos.X = dataNodePos.Value.X;
          pos.Y = dataNodePos.Value.Y;
        }

        DiaNodeData dataInput;
        if (linkTask != null)
        {
          dataInput = InputVariablesControl.GenerateInputVariablesNode(model, pos, linkTask);
          TaskItem taskItem = new TaskItem(null, new TaskItemType("DataNodeArguments", EnumTaskTypes.DataNodeArguments, null, false, false, false, EnumItemTypes.Data), null);
          dataInput.TaskItem = taskItem;          dataInput.LinkTask = linkTask;
          // Only the first computed position is stored on the task; an existing value is kept.
          if (dataInput.LinkTask.PositionDataNode == null)
          {
            dataInput.LinkTask.PositionDataNode = pos;
          }
        }
        else
        {
          dataInput = InputVariablesControl.GenerateInputVariablesNode(model, pos, startItem);
          TaskItem taskItem = new TaskItem(null, new TaskItemType("DataNoteInput", EnumTaskTypes.DataNodeInput, null, false, false, false, EnumItemTypes.Data), null);
          dataInput.TaskItem = taskItem;
          if (dataInput.StartTask.PositionDataNode == null)
          {
            dataInput.StartTask.PositionDataNode = pos;
          }
        }

        dataInput.IsDataNode = true;
        // Value display is hidden for start input nodes and kept for link input nodes.
        if (linkTask == null)
        {
          dataInput.VisibilityValues = Visibility.Hidden;
        }

        string porFrom = EnumFacade<ConnectorOrientation>.GetShortText(ConnectorOrientation.Left);
        string porTo = EnumFacade<ConnectorOrientation>.GetShortText(ConnectorOrientation.Right);

        // The link runs from the start or link node's Left port to the data node's Right port.
        diagram.Model.AddLink(dataStartOrLink, porFrom, dataInput, porTo);
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Toggles the before or after breakpoint of a task when one of its debug ellipses is clicked;
    /// the ellipse Tag prefix Start or Complete picks which one.
    /// </summary>
    private void Ellipse_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      try
      {
        Ellipse ellipse = sender as Ellipse;
        // The ellipse's DataContext is a GoXam PartBinding; its Data must be a DiaNodeData for
        // this cast.
        DiaNodeData node = (DiaNodeData)((Northwoods.GoXam.PartManager.PartBinding)ellipse.DataContext).Data;
        if (node == null)
        {
          return;
        }
        if (node.TaskItem == null)
        {
          return;
        }
        string tag = ellipse.Tag as string;
        if (tag == null)
        {
          return;
        }

        if (tag.StartsWith("Start") || tag.StartsWith("Complete"))
        {
          // This is an event turning on/off the debug break
          if (tag.StartsWith("Start"))
          {
            // End-of-conditional and loop-end nodes take no before-breakpoint.
            if (node.TaskItem.ItemType == EnumItemTypes.EndConditional || node.TaskItem.ItemType == EnumItemTypes.LoopEnd)
            {
              return;
            }
            if (node.TaskItem.HasBreakpointBefore == false)
            {
              node.TaskItem.HasBreakpointBefore = true;
              // The service is told at once only when the item already has a task reference;
              // otherwise only the flag is stored on the item.
              if (node.TaskItem.TaskRef != null)
              {
                CurrentSession.RuleServiceClient.DebugBreakAtTaskStart(node.TaskItem.TaskRef, node.TaskItem.HasBreakConditionBefore, node.TaskItem.BreakConditionBefore);
              }
              node.NotifyEllipseStartChanged();
            }
            else
            {
              node.TaskItem.HasBreakpointBefore = false;
              if (node.TaskItem.TaskRef != null)
              {
                CurrentSession.RuleServiceClient.RemoveDebugBreakAtTaskStart(node.TaskItem.TaskRef);
              }
              node.NotifyEllipseStartChanged();
            }
          }
          else
          {
            // Conditional, loop start and loop end nodes take no after-breakpoint.
            if (node.TaskItem.ItemType == EnumItemTypes.Conditional
              || node.TaskItem.ItemType == EnumItemTypes.LoopStart
              || node.TaskItem.ItemType == EnumItemTypes.LoopEnd)
            {
              return;
            }
            if (node.TaskItem.HasBreakpointAfter == false)
            {
              node.TaskItem.HasBreakpointAfter = true;
              if (node.TaskItem.TaskRef != null)
              {
                CurrentSession.RuleServiceClient.DebugAtTaskCompleted(node.TaskItem.TaskRef, node.TaskItem.HasBreakConditionAfter, node.TaskItem.BreakConditionAfter);
              }
              node.NotifyEllipseCompleteChanged();
            }
            else
            {
              node.TaskItem.HasBreakpointAfter = false;
              if (node.TaskItem.TaskRef != null)
              {
                CurrentSession.RuleServiceClient.RemoveDebugAtTaskCompleted(node.TaskItem.TaskRef);
              }
              node.NotifyEllipseCompleteChanged();
            }
          }
        }
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    #endregion Methods

    private void myDiagram_GotFocus(object sender, RoutedEventArgs e) { }
    /// <summary>
    /// Each time the main diagram loses focus the session is ended.
    /// </summary>
    private void myDiagram_LostFocus(object sender, RoutedEventArgs e)
    {
      try { CurrentSession.EndSession(); }                               // cleaning task info from the current session
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Disposes the script editor and test control and ends the session.
    /// </summary>
    public void Dispose()
    {
      // As close routines on the controls are no longer called we need to call Dispose on the
      // component controls to safely shutdown their backend code
      inputScript.Dispose();
      testControl.Dispose();

      // Task Control
      CurrentSession.EndSession();
    }
    /// <summary>
    /// Hiding the control ends the session; becoming visible again does not restart it.
    /// </summary>
    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (IsVisible == false && CurrentSession != null)
      {
        CurrentSession.EndSession();
      }
    }

    #region Methods New to Conversion

    /// <summary>
    /// Switches to the session of a script file. Order: select it in the model, update links, bind
    /// it to the session and start with revision -1, refresh the data tree and test script, load
    /// the script file into the editor, then rebuild autocompletion namespaces and variables from
    /// the script and the root model view.
    /// </summary>
    public void SelectSessionByFileName(string scriptFile)
    {
      ModelView.Model.SelectSessionByFileName(scriptFile); // Set the TaskModel CurrentSession
      UpdateLinks();
      CurrentSession.TaskSession = ModelView.Model.CurrentSession;
      CurrentSession.StartSession(false, -1);

      dataTree.RegenTree(CurrentSession.RuleServiceClientCallbacks.ContextCopy);
      testControl.SetTestScript(CurrentSession.TaskSession.TestScript, CurrentSession.Model.RootModelView);

      string fileName = System.IO.Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, ModelView.Model.CurrentSession.ScriptFile);

      // OpenTextFile returns null and posts an error message when the file cannot be read.
      string contents = OpenTextFile(fileName);
      inputScript.InitEditor(contents);

      List<string> namespaces = AutoComplReposotory.Namespaces(ModelView.Model);
      namespaces.Clear();
      AutoCompletionUtil.ExtractNamespacesFromScript(contents, namespaces);
      foreach (string ns in AutoCompletionDictionary.CommonNamespaces)
      {
        if (namespaces.Contains(ns) == false)
        {
          namespaces.Add(ns);
        }
      }

      List<AutoCompletionData> variables = AutoComplReposotory.Variables(ModelView.Model);
      variables.Clear();
      AutoCompletionUtil.ExtractVariablesFromScript(contents, "Input script", variables);
      AutoCompletionUtil.ExtractVariablesFromTaskModel(ModelView.Model.RootModelView, variables);
      testControl.UpdateResult(CurrentSession);
    }

    /// <summary>
    /// Clears the model's selected session and copies the result into CurrentSession; the data tree
    /// is regenerated only when a task session is still reported.
    /// </summary>
    public void UnSelectSession()
    {
      ModelView.Model.CurrentSession = null;
      CurrentSession.TaskSession = ModelView.Model.CurrentSession;
      if (CurrentSession.TaskSession != null)
      {
        dataTree.RegenTree(CurrentSession.RuleServiceClientCallbacks.ContextCopy);
      }
    }

    /// <summary>
    /// Delegates used with Dispatcher.BeginInvoke to move service callbacks onto the UI thread.
    /// </summary>
    public delegate void RuleDelegate(TaskReference taskRef, RuleEventReference breakPoint);
    public delegate void TaskDelegate(TaskReference taskRef);
    public delegate void JobCompleteDelegate(Guid jobId);

    #endregion Methods New to Conversion

    /// <summary>
    /// The link title has been clicked - Open tab with relevant diagram
    /// </summary>
    private void txtLink_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // Opens or selects a tab for a TaskLink's linked model view. The diagram is not filled here:
      // selecting the tab raises myTabControl_SelectionChanged, which initializes and generates it
      // when the previously selected tab was a TaskViewTabItem.
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null)
        {
          return;
        }

        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        if (dataThatClicked == null || dataThatClicked.TaskItem == null)
        {
          return;
        }
        string tabName = "Tab" + dataThatClicked.TaskItem.GetOidAsString();
        TaskViewTabItem tvi = SelectTabFromItemId(tabName);
        if (tvi != null)
        {
          // Present. Just select it
          return;
        }
        // Not present, so open it
        Grid grid = new Grid();
        grid.HorizontalAlignment = HorizontalAlignment.Stretch;
        grid.VerticalAlignment = VerticalAlignment.Stretch;

        DataTemplateDictionary d1 = Diagram.FindResource<DataTemplateDictionary>(this, "NodeTemplateDictionary");
        DataTemplateDictionary d2 = Diagram.FindResource<DataTemplateDictionary>(this, "LinkTemplateDictionary");

        tvi = AddTab(dataThatClicked.TaskItem.Name);
        tvi.Name = "Tab" + dataThatClicked.TaskItem.GetOidAsString();
        tvi.DataContext = dataThatClicked;
        tvi.HorizontalAlignment = HorizontalAlignment.Stretch;
        tvi.VerticalAlignment = VerticalAlignment.Stretch;

        Diagram tabDiagram = new Diagram();
        tabDiagram.Name = "myDiagram" + dataThatClicked.TaskItem.GetOidAsString();
        tabDiagram.Padding = new Thickness(10);
        tabDiagram.VerticalAlignment = VerticalAlignment.Stretch;
        tabDiagram.HorizontalAlignment = HorizontalAlignment.Stretch;

        tabDiagram.NodeTemplateDictionary = d1;
        tabDiagram.LinkTemplateDictionary = d2;
        tvi.Content = grid;
        grid.Children.Add(tabDiagram);
        myTabControl.Items.Add(tvi);

        tvi.TaskDiagram = tabDiagram;
        tvi.ModelView = dataThatClicked.TaskItem.LinkModelView;
        myTabControl.SelectedItem = tvi;

        // Update model and autocompletion variables
        string scriptPreview = inputScript.GetText();
        if (dataThatClicked.TaskItem.LinkModelView != null)
        {
          List<string> namespaces = AutoComplReposotory.Namespaces(dataThatClicked.TaskItem.LinkModelView.Model);
          namespaces.Clear();
          AutoCompletionUtil.ExtractNamespacesFromScript(scriptPreview, namespaces);
          foreach (string ns in AutoCompletionDictionary.CommonNamespaces)
          {
            if (namespaces.Contains(ns) == false)
            {
              namespaces.Add(ns);
            }
          }

          List<AutoCompletionData> variables = AutoComplReposotory.Variables(dataThatClicked.TaskItem.LinkModelView.Model);
          variables.Clear();
          AutoCompletionUtil.ExtractVariablesFromTaskModel(dataThatClicked.TaskItem.LinkModelView, variables);
        }
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// Toggles the start task editor popup below the clicked node; the dialog gets the registry and
    /// this control as its parent.
    /// </summary>
    private void btnEditStartTask_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
        Diagram diagramUi = Part.FindAncestor<Diagram>(e.OriginalSource as UIElement);
        if (nodeThatClicked == null)
        {
          return;
        }
        DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
        if (dataThatClicked == null || dataThatClicked.TaskItem == null)
        {
          return;
        }

        string idName = "editStartTask" + dataThatClicked.TaskItem.GetOidAsString();
        EditStartTask ctrl = null;
        Node theNode = diagramUi.PartsModel.FindNodeByKey(idName);
        if (theNode == null)
        {
          theNode = new Node();
          theNode.Id = idName;
          ctrl = new EditStartTask();
          Part.SetLayerName(ctrl, "Tool"); // Must specify "Tool" layer for visible node to get input events
          // Initially invisible popup
          Part.SetVisible(ctrl, false);
          Part.SetPrintable(ctrl, true);
          // Visible node is part of the document, but not selectable or resizable from the diagram
          Part.SetDeletable(ctrl, false);
          Part.SetCopyable(ctrl, false);
          Part.SetText(ctrl, "Test");
          // Visible node provides a resizing handle
          Part.SetEditable(ctrl, true);
          theNode.Content = ctrl;
          diagramUi.PartsModel.AddNode(theNode);
        }
        else
        {
          ctrl = theNode.VisualElement as EditStartTask;
          if (theNode.Visible == true)
          {
            ctrl.ClosePopup(theNode);
            return;
          }
        }

        theNode.Location = new Point(Spot.BottomLeft.PointInRect(nodeThatClicked.Bounds).X, Spot.BottomLeft.PointInRect(nodeThatClicked.Bounds).Y);
        theNode.Visible = true;
        theNode.Editable = true;
        if (theNode.VisualElement != null)
        {
          theNode.VisualElement.DataContext = dataThatClicked;
        }
        ctrl.InitDialog(dataThatClicked, Registry);
        ctrl.ParentTaskViewControl = this;

      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }

    /// <summary>
    /// The search runs only on Enter.
    /// </summary>
    private void txtSearch_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (e.Key == Key.Enter)
      {
        UtdateSearchList(txtSearch.Text);
      }
    }



    /// <summary>
    /// The selected index maps into _foundItems, which is filled in the same order as _foundNames;
    /// the matching node is then selected in the selected tab's diagram.
    /// </summary>
    private void listSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (listSearch.SelectedItem != null)
      {
        Diagram diagram = GetDiagram();
        if (diagram != null)
        {
          var model = diagram.Model as GraphLinksModel<DiaNodeData, string, string, DiaLinkData>;
          string nodeName = listSearch.SelectedItem as string;
          DiaNodeData dia = GetNodeFromTask(_foundItems[listSearch.SelectedIndex], model);
          Node node = diagram.PartManager.FindNodeForData(dia, model);
          diagram.SelectedNode = node;
        }
      }
    }

    /// <summary>
    /// The list source is detached before the lists are cleared and assigned again afterwards,
    /// since plain lists do not notify the ListBox of changes.
    /// </summary>
    private void UtdateSearchList(string txtSearch)
    {
      listSearch.ItemsSource = null;
      _foundNames.Clear();
      _foundItems.Clear();

      _modelView.SearchTextInScript(_foundNames, _foundItems, txtSearch);
      listSearch.ItemsSource = _foundNames;
    }


    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {

    }

    /// <summary>
    /// Adds one input data node per Start node, at the start item's own height; AddInputDataNode
    /// skips starts that do not check input.
    /// </summary>
    public void GenerateInputDataNodes(Diagram diagram, ModelView modelView)
    {
      var model = diagram.Model as GraphLinksModel<DiaNodeData, string, string, DiaLinkData>;
      List<DiaNodeData> startsList = new List<DiaNodeData>();
      List<DiaNodeData> linksList = new List<DiaNodeData>();
      foreach (DiaNodeData dia in model.NodesSource)
      {
        if (dia.TaskItem.ItemType == EnumItemTypes.Start)
        {
          startsList.Add(dia);
        }
        else if (dia.TaskItem.ItemType == EnumItemTypes.TaskLink)
        {
          linksList.Add(dia);
        }
      }
      foreach (DiaNodeData dataStart in startsList)
      {
        AddInputDataNode(diagram, dataStart, dataStart.TaskItem, null, dataStart.TaskItem.Position.Y, null);
      }
    }

    /// <summary>
    /// Limits the node's width on leave to 1.2 times its current width; e.g. a node 300 wide gets
    /// MaxWidth 360.
    /// </summary>
    private void Border_MouseLeave(object sender, MouseEventArgs e)
    {
      Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
      Diagram diagramUi = Part.FindAncestor<Diagram>(e.OriginalSource as UIElement);
      if (nodeThatClicked == null)
      {
        return;
      }
      DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
      nodeThatClicked.MaxWidth = nodeThatClicked.ActualWidth * 1.2;
      nodeThatClicked.UpdateLayout();
    }

    /// <summary>
    /// Lets the node grow up to 800 wide while the pointer is over it.
    /// </summary>
    private void Border_MouseEnter(object sender, MouseEventArgs e)
    {
      Node nodeThatClicked = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
      if (nodeThatClicked == null)
      {
        return;
      }
      DiaNodeData dataThatClicked = nodeThatClicked.Data as DiaNodeData;
      nodeThatClicked.MaxWidth = 800;
      nodeThatClicked.UpdateLayout();
    }

    /// <summary>
    /// Rebuilds a tab's diagram only when switching between two different TaskViewTabItems. A tab
    /// with a diagram and model view is initialized and generated; a tab without them, such as a
    /// text editor tab, regenerates the main diagram instead.
    /// </summary>
    private void myTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (e.AddedItems.Count > 0)
      {
        if (e.AddedItems[0] is TabItem)
        {
          TabItem current = e.AddedItems[0] as TabItem;
          TaskViewTabItem currentTask2Item = e.AddedItems[0] as TaskViewTabItem;
          TaskViewTabItem lastTab2Item = null;
          if (e.RemovedItems.Count > 0)
          {
            lastTab2Item = e.RemovedItems[0] as TaskViewTabItem;
          }
          if (lastTab2Item != null && currentTask2Item != null && lastTab2Item != currentTask2Item)
          {
            if (currentTask2Item.TaskDiagram != null && currentTask2Item.ModelView != null)
            {
              InitDiagram(currentTask2Item.TaskDiagram, currentTask2Item.ModelView, false);
              GenerateDiagram(currentTask2Item.TaskDiagram, currentTask2Item.ModelView);
            }
            else
            {
              GenerateDiagram();
            }
          }
        }
      }
    }

    #region TabTools

    /// <summary>
    /// Opens or selects a text editor tab named EditTab plus the item's Oid, holding a
    /// TextEditControl for the item and session.
    /// </summary>
    public void AddTextEditorTab(DiaNodeData data, object obj)
    {
      try
      {
        if (data == null || data.TaskItem == null)
        {
          return;
        }

        string headerString = "EditTab" + data.TaskItem.GetOidAsString();
        TaskViewTabItem tvi = SelectTabFromItemId(headerString);
        if (tvi != null)
        {
          // Present. Just select it
          return;
        }
        // Not present, so open it
        Grid grid = new Grid() { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
        tvi = AddTab(data.TaskItem.Name);
        tvi.Name = headerString;
        tvi.DataContext = data;
        tvi.HorizontalAlignment = HorizontalAlignment.Stretch;
        tvi.VerticalAlignment = VerticalAlignment.Stretch;

        TextEditControl textEdit = new TextEditControl(data.TaskItem, CurrentSession);
        textEdit.Name = "TextEditor" + data.TaskItem.GetOidAsString();
        grid.Children.Add(textEdit);

        // TaskDiagram is null, so switching to this tab regenerates the main diagram instead of a
        // tab diagram.
        tvi.TaskDiagram = null;
        tvi.Content = grid;
        myTabControl.Items.Add(tvi);
        tvi.ModelView = data.TaskItem.LinkModelView;
        myTabControl.SelectedItem = tvi;
      }
      catch (MelvenixException dex) { _currentSession.MessageList.Add(new Message(dex.Message, "", MessageType.Error, dex)); }
      catch (Exception ex) { _currentSession.MessageList.Add(new Message(ex.Message, "", MessageType.Error, ex)); }
    }
    #endregion TabTools

    #region Panning Right Dragger
    /// <summary>
    /// Support for right-click mouse dragger, for moving model diagram
    /// </summary>
    private System.Windows.Point rMouse;
    /// <summary>
    /// rMouse holds the last pointer position relative to the scroller; rMouseDown is true while a
    /// right-button drag pans the view.
    /// </summary>
    private bool rMouseDown = false;

    /// <summary>
    /// Starts panning only inside a ScrollViewer that scrolls its content, and switches to the
    /// ScrollAll cursor.
    /// </summary>
    private void diagram_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      ScrollViewer scroller = Part.FindAncestor<ScrollViewer>(e.OriginalSource as UIElement);
      if (scroller != null && scroller.CanContentScroll == true)
      {
        rMouse = e.GetPosition(scroller);
        rMouseDown = true;
        this.Cursor = Cursors.ScrollAll;
      }
    }

    private void diagram_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      rMouseDown = false;
      this.Cursor = null;
    }

    /// <summary>
    /// Leaving the diagram ends a drag, so the view does not keep panning without the button held.
    /// </summary>
    private void diagram_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
      if (rMouseDown)
      {
        rMouseDown = false;
        this.Cursor = null;
      }
    }

    /// <summary>
    /// Scrolls by the pointer movement since the last event. Example: pointer moving from (100, 50)
    /// to (90, 60) raises the horizontal offset by 10 and lowers the vertical offset by 10, so the
    /// content follows the pointer.
    /// </summary>
    private void diagram_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
      if (rMouseDown)
      {
        ScrollViewer scroller = Part.FindAncestor<ScrollViewer>(e.OriginalSource as UIElement);
        if (scroller != null && scroller.CanContentScroll)
        {
          System.Windows.Point p = e.GetPosition(scroller);
          scroller.UpdateLayout();
          scroller.ScrollToHorizontalOffset(scroller.HorizontalOffset + rMouse.X - p.X);
          scroller.ScrollToVerticalOffset(scroller.VerticalOffset + rMouse.Y - p.Y);
          rMouse = p;
        }
      }
    }
    #endregion Panning Right Dragger

    #region RevisionControl

    /// <summary>
    /// Fills the revision combo from the model's revisions, selects the current one and shows its
    /// description in the text box and the main tab header.
    /// </summary>
    public void UpdateRevisionControls()
    {
      comboRevision.Items.Clear();
      List<RevisionModelView> revisions = ModelView.Model.RevisionModels;
      if (revisions != null)
      {
        foreach (var revision in revisions)
        {
          AddRevisionToComboBox(comboRevision, revision.RevisionId, revision.RevisionDescription);
        }
      }
      // The combo index is set to the revision id, so ids must equal the revisions' positions in
      // the list.
      comboRevision.SelectedIndex = ModelView.Model.CurrentRevisionId;
      txtCurrentRevision.Text = ModelView.Model.CurrentRevisionDescription;
      UpdateTabHeader(ModelView.Model.CurrentRevisionDescription);
    }

    /// <summary>
    /// Each combo item is named revision plus the id in invariant digits and shows the description
    /// text.
    /// </summary>
    private void AddRevisionToComboBox(ItemsControl comboBox, int revisionId, string revisionDescription)
    {
      ComboBoxItem item = new ComboBoxItem
      {
        Name = "revision" + revisionId.ToString(CultureInfo.InvariantCulture)
      };

      var content = new TextBlock { Text = revisionDescription };
      item.Content = content;

      comboBox.Items.Add(item);
    }

    /// <summary>
    /// Only shows a warning; no revision is added.
    /// </summary>
    private void BtnAddRevisionClick(object sender, RoutedEventArgs e)
    {
      System.Windows.MessageBox.Show("Do not add revision to task models! This is currently not working!");
    }

    /// <summary>
    /// Keeps the text before the first dash of the main tab's header and appends the new
    /// description; e.g. "Main - Rev A" with "Rev B" becomes "Main - Rev B".
    /// </summary>
    private void UpdateTabHeader(string header)
    {
      TaskViewTabItem rootTab = SelectTabFromItemId("Tab1");
      string[] first = rootTab.Header.ToString().Split('-');
      rootTab.Header = first[0].Trim() + " - " + header;
    }

    /// <summary>
    /// Every key press copies the text box into the combo item, the revision and the model, marks
    /// the model dirty and updates the main tab header.
    /// </summary>
    private void TxtCurrentRevisionKeyUp(object sender, KeyEventArgs e)
    {
      var content = ((ComboBoxItem)comboRevision.SelectedItem).Content as TextBlock;
      content.Text = txtCurrentRevision.Text;
      ModelView.Model.GetRevision(comboRevision.SelectedIndex).RevisionDescription = txtCurrentRevision.Text;
      ModelView.Model.CurrentRevisionDescription = txtCurrentRevision.Text;
      ModelView.Model.IsDirty();
      UpdateTabHeader(txtCurrentRevision.Text);
    }

    /// <summary>
    /// Switching revision closes every tab except the first, reloads the revision and rebuilds the
    /// main diagram from the model's root model view.
    /// </summary>
    private void ComboRevisionSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      RevisionModelView revision = ModelView.Model.GetRevision(comboRevision.SelectedIndex);
      if (revision != null)
      {
        if (myTabControl.Items.Count > 1)
        {
          // Removal runs backwards from the end so the remaining indices stay valid, and index 0,
          // the main tab, is kept.
          for (int i = myTabControl.Items.Count - 1; i >= 1; i--)
          {
            myTabControl.Items.RemoveAt(i);
          }
        }
        ModelView.Model.ReloadRevision(revision.RevisionId);
        txtCurrentRevision.Text = ModelView.Model.CurrentRevisionDescription;
        InitDiagram(myDiagram, ModelView.Model.RootModelView, false);
        GenerateDiagram(myDiagram, ModelView.Model.RootModelView);
        UpdateTabHeader(ModelView.Model.CurrentRevisionDescription);
      }
    }

    #endregion RevisionControl
  }
}
