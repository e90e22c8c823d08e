/*
 * Undo step for the deletion of a child object: Do puts Target back into Children at Index and
 * returns a NewInstanceUndoRedoAction with the same values, whose Do removes it again. The two
 * classes swap into each other on every undo and redo. GetCommand scripts the deletion only when
 * Target is a scriptable object.
 */
namespace GALDALOR.Commons.ModelCore
{
  public class DeleteInstanceUndoRedoAction : UndoRedoActionBase
  {
    public object Target { get; set; }

    public IScriptableObject Parent { get; set; }

    public IUndoableList Children { get; set; }

    public int Index { get; set; }

    public string InstanceName { get; set; }

    public DeleteInstanceUndoRedoAction(IScriptableObject parent, IUndoableList children, object target, int index, string instanceName)
    {
      this.Parent = parent;
      this.Children = children;
      this.Target = target;
      this.Index = index;
      this.InstanceName = instanceName;
    }

    public DeleteInstanceUndoRedoAction(IScriptableObject parent, IUndoableList children, object target, int index, string instanceName, string command, System.Collections.Generic.Dictionary<string, object> oldVariableBindings = null)
      : base(command, oldVariableBindings)
    {
      Parent = parent;
      Children = children;
      Target = target;
      Index = index;
      InstanceName = instanceName;
    }

    public override UndoRedoActionBase Do()
    {
      using (JournalService.Suspend())
      {
        // JournalService must be set before Do, since the insert runs inside its Suspend scope and
        // a null service would throw here.
        Children.InsertItem(Index, Target);
      }

      return new NewInstanceUndoRedoAction(Parent, Children, Target, Index, InstanceName);
    }

    protected internal override string GetCommand()
    {
      var script = Target as IScriptableObject;
      return script != null
        ? ScriptBuilder.BuildDeleteInstanceStatement(script, Parent, InstanceName)
        : null;
    }

    protected internal override string GetDescription()
    {
      return null;
    }
  }
}
