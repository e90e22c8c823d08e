namespace GALDALOR.Commons.ModelCore
{
  /// <summary>
  /// Base for undo/redo steps. Do applies the step and returns the inverse step; the base returns
  /// null.
  /// </summary>
  public abstract class UndoRedoActionBase
  {
    private string command;
    private string description;

    protected UndoRedoActionBase()
    {
    }

    protected UndoRedoActionBase(string command, string description)
    {
      this.command = command;
      this.description = description;
    }

    protected UndoRedoActionBase(string command, System.Collections.Generic.Dictionary<string, object> oldVariableBindings)
      : this(command, (string)null)
    {
      OldVariableBindings = oldVariableBindings;
    }

    /// <summary>
    /// The script variables as they were bound when the step was recorded; Do(scriptingService)
    /// binds them again before applying the step.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, object> OldVariableBindings { get; }

    /// <summary>
    /// Lazily computed and cached; a null result is recomputed on every access because the cache
    /// test is on null.
    /// </summary>
    public string Command
    {
      get { return command ?? (command = GetCommand()); }
    }

    public string Description
    {
      get { return description ?? (description = GetDescription()); }
    }

    public IJournalService JournalService { get; protected internal set; }

    public IScriptBuilder ScriptBuilder { get; protected internal set; }

    public virtual UndoRedoActionBase Do()
    {
      return null;
    }

    /// <summary>
    /// Applies the step with the scripting service that holds the script variables; steps that
    /// rebind variables override it, the others apply as Do().
    /// </summary>
    public virtual UndoRedoActionBase Do(IScriptingService scriptingService)
    {
      return Do();
    }

    /// <summary>
    /// Does nothing without a journal service or when the command is null or empty.
    /// </summary>
    public virtual void RemoveCommand()
    {
      if (!string.IsNullOrEmpty(Command) && JournalService != null)
      {
        JournalService.Remove(Command);
      }
    }

    protected internal virtual void AppendCommand()
    {
      if (JournalService != null && !string.IsNullOrEmpty(Command))
      {
        JournalService.Append(Command);
      }
    }

    protected internal virtual string GetCommand()
    {
      return command;
    }

    protected internal virtual string GetDescription()
    {
      return description;
    }
  }
}
