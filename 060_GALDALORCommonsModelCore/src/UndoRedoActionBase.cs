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
