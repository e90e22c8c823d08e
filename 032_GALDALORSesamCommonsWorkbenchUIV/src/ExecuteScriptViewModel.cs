using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
  /// <summary>   Derived classes should declare a resource in the main application. </summary>
  public abstract class ExecuteScriptViewModel : ToolViewModel
  {
    /// <summary>
    /// The preferences are read on every FontFamily and FontSize get, so a null here fails only
    /// when the view binds those properties.
    /// </summary>
    private readonly IPresentationPreferences presentationPreferences;
    private readonly IScriptingService scriptingService;
    private readonly IWorkspaceService workspaceService;
    private readonly IOutputService outputService;
    private readonly IExceptionService exceptionService;
    private readonly List<string> history;
    private string currentCommand;
    /// <summary>
    /// -1 means "not browsing": the next Up or Down starts from the newest entry instead of moving
    /// relative to an old position.
    /// </summary>
    private int currentHistoryIndex;
    /// <summary>
    /// Static, so the question limit is shared by every console instance for the life of the
    /// process and is never reset.
    /// </summary>
    private static int questionCount = 0;

    /// <summary>   Gets the clear command. </summary>
    /// <value> The clear command. </value>
    public DelegateCommand ClearCommand { get; private set; }

    /// <summary>   Gets or sets the current command. </summary>
    /// <value> The current command. </value>
    public string CurrentCommand
    {
      get { return currentCommand; }
      set
      {
        if (currentCommand != value)
        {
          currentCommand = value;
          RaisePropertyChanged("CurrentCommand");
          // Lets the execute button re-evaluate as soon as the text changes from blank to
          // non-blank or back.
          ExecuteCommand.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>   Gets the execute command. </summary>
    /// <value> The execute command. </value>
    public DelegateCommand ExecuteCommand { get; private set; }

    /// <summary>   Gets the key command. </summary>
    /// <value> The key command. </value>
    public ICommand KeyCommand { get; private set; }

    /// <summary>   Gets the preview key command. </summary>
    /// <value> The preview key command. </value>
    public ICommand PreviewKeyCommand { get; private set; }

    /// <summary>   Gets the clear the command can execute. </summary>
    /// <returns>   true if it succeeds, false if it fails. </returns>
    protected abstract bool CanClear();

    /// <summary>   Clears this object to its blank/initial state. </summary>
    protected abstract void Clear();

    /// <summary>   Handles any comments so that they are not interpreted as commands. </summary>
    /// <param name="comments">   The comments. </param>
    protected virtual void HandleComments(string comments)
    {

    }

    /// <summary>   Constructor. </summary>
    /// <param name="localizationService">    Service for localizing. </param>
    /// <param name="workspaceService">       The workspace service. </param>
    /// <param name="scriptingService">       The scripting service. </param>
    /// <param name="undoRedoService">        The undo redo service. </param>
    /// <param name="eventAggregator">        The event aggregator. </param>
    /// <param name="outputService">          The output service. </param>
    /// <param name="presentationPreferences">        The preferences. </param>
    /// <param name="changeNotificationService">  The change notification service. </param>
    /// <param name="exceptionService">       The exception service. </param>
    protected ExecuteScriptViewModel(ILocalizationService localizationService, IWorkspaceService workspaceService, IScriptingService scriptingService, IUndoRedoService undoRedoService, IEventAggregator eventAggregator, IOutputService outputService, IPresentationPreferences presentationPreferences, IChangeNotificationService changeNotificationService, IExceptionService exceptionService)
        : base(localizationService)
    {
      this.presentationPreferences = presentationPreferences;
      this.workspaceService = workspaceService;
      this.scriptingService = scriptingService;
      this.outputService = outputService;
      this.exceptionService = exceptionService;

      ExecuteCommand = new DelegateCommand(Execute, CanExecute);
      KeyCommand = new DelegateCommand<KeyEventArgs>(HandleKeyCommand);
      PreviewKeyCommand = new DelegateCommand<KeyEventArgs>(HandlePreviewKeyCommand);
      ClearCommand = new DelegateCommand(Clear, CanClear);
      if (eventAggregator != null)
      {
        // With no aggregator, font changes in preferences are not pushed to the view until it
        // rebinds.
        eventAggregator.Subscribe<PreferencesChangedMessage>(HandlePreferencesChanged);    
      }
      history = new List<string>();
    }

    /// <summary>   Executes this object. </summary>
    public void Execute()
    {
      // Blank or whitespace-only input is ignored without echo and without entering history.
      if (string.IsNullOrWhiteSpace(CurrentCommand))
      {
        return;
      }

      if (scriptingService == null)
      {
        return;
      }
      try
      {
        // Suppresses output view activation while the command writes, and the finally block
        // restores it even on failure.
        outputService.ActivateOutputView = false;

        Console.Write("> {0}", CurrentCommand);
        Console.WriteLine();

        // Canned answers end here, before history is appended, so questions are never recalled
        // with Up or Down.
        if (PreExecute())
        {
          return;
        }
        // Lines starting with "//" go to the comment hook instead of the script engine, but they
        // still enter history.
        if (currentCommand.StartsWith("//"))
        {
          HandleComments(CurrentCommand);
        }
        else
        {
          using (new WaitCursorScope())
          {
            var result = workspaceService.ExecuteScript(CurrentCommand, new ScriptExecutionOptions()
            {
              SupportUndo = true
            });
            if (result != null && !string.IsNullOrWhiteSpace(result.ToString()))
            {
              (this as ILocalizable).TraceLine(result.ToString());
            }
          }
        }
        // Reached only on success; a command that throws is not added to history.
        AppendCommandHistory(CurrentCommand);
      }
      catch (Exception ex)
      {
        // On failure the command text and each flattened exception message go through the comment
        // hook, so a derived console can show them as non-command text.
        HandleComments(CurrentCommand);
        exceptionService.Trace(ex.InnerException ?? ex);
        foreach (var e in ex.Flatten(false))
        {
          HandleComments(e.Message);
        }
      }
      finally
      {
        outputService.ActivateOutputView = true;
        // Always clears the input, including after an error or a canned answer.
        CurrentCommand = string.Empty;
      }
    
    }

    /// <summary>   Sets a history item. </summary>
    /// <param name="delta">    The delta. </param>
    public void SetHistoryItem(int delta)
    {
      // The first press after a command or at startup jumps to the newest entry whatever the
      // delta, so Up and Down both recall the last command.
      if (currentHistoryIndex == -1)
      {
        currentHistoryIndex = history.Count - 1;
      }
      else
      {
        currentHistoryIndex += delta;
      }
      // Clamps to the ends: with 3 entries, repeated Up stops at index 0 and repeated Down stops
      // at 2.
      if (currentHistoryIndex < 0)
      {
        currentHistoryIndex = 0;
      }
      if (currentHistoryIndex >= history.Count)
      {
        currentHistoryIndex = history.Count - 1;
      }
      // With empty history the index stays -1 and the command text is left unchanged.
      if (currentHistoryIndex >= 0)
      {
        CurrentCommand = history[currentHistoryIndex];
      }
    }

    private void HandlePreviewKeyCommand(KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Up:
          SetHistoryItem(-1);
          // Marked handled in the preview phase so the text box does not also move the caret.
          e.Handled = true;
          break;
        case Key.Down:
          SetHistoryItem(1);
          e.Handled = true;
          break;
      }
    }

    private void HandleKeyCommand(KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        Execute();
        e.Handled = true;
      }
    }

    /// <summary>   Executes the 'pre' action. </summary>
    /// <returns>   true if it succeeds, false if it fails. </returns>
    private bool PreExecute()
    {
      if (CurrentCommand.EndsWith("?"))
      {
        questionCount++;
        // From the seventh question on, every line ending in "?" gets this refusal instead of any
        // matched answer.
        if (questionCount > 6)
        {
          Console.WriteLine("That's it. No more questions, please.");
          return true;
        }
      }

      // The dictionary is enumerated in insertion order, so the catch-all "\?$" must stay last or
      // it hides the specific answers. Commands without a trailing "?" match none and fall
      // through.
      var patterns = new Dictionary<string, Func<Match, string>>()
       {
          {".*Elvis.*alive\\?$", match => "Yes, no doubt."},
          {"what.*meaning\\?$", match => "The meaning is 41."},
          {"(\\d+)\\+(\\d+).*\\?$", match => string.Format("That's easy, {0}!",
            int.Parse(match.Groups[1].Value) + int.Parse(match.Groups[2].Value))}, 
          {"\\?$", match => "Sorry I don't know. Who knows?"}
        };
      foreach (var pattern in patterns)
      {
        var p = pattern.Key;
        var handler = pattern.Value;
        var expression = Regex.Match(CurrentCommand, p, RegexOptions.IgnoreCase);
        if (expression.Success)
        {
          Console.Write(handler(expression));
          Console.WriteLine();
          return true;
        }
      }
      return false;
    }


    

    /// <summary>   Appends a command history. </summary>
    /// <param name="command">  The command. </param>
    private void AppendCommandHistory(string command)
    {
      history.Add(command);
      currentHistoryIndex = -1;
    }

    /// <summary>   Detects whether this object can execute. </summary>
    /// <returns>   true if it succeeds, false if it fails. </returns>
    private bool CanExecute()
    {
      if (string.IsNullOrEmpty(CurrentCommand))
      {
        return false;
      }
      // Matches the whitespace check in Execute, so the button is disabled exactly when Execute
      // would do nothing.
      if (CurrentCommand.Trim().Length == 0)
      {
        return false;
      }
      return true;
    }

    /// <summary>   Gets the font family. </summary>
    /// <value> The font family. </value>
    public string FontFamily
    {
      get
      {
        return presentationPreferences.OutputViewFontFamily;
      }
    }

    /// <summary>   Gets the size of the font. </summary>
    /// <value> The size of the font. </value>
    public double FontSize
    {
      get
      {
        return presentationPreferences.OutputViewFontSize;
      }
    }

    /// <summary>   Handles the preferences changed message. </summary>
    /// <param name="msg">  The message. </param>
    private void HandlePreferencesChanged(PreferencesChangedMessage msg)
    {
      RaisePropertyChanged("FontFamily");
      RaisePropertyChanged("FontSize");
    }
  }
}
