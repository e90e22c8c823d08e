/*
 * Undo step for the creation of a child object: Do removes the entry at Index from Children and
 * returns a DeleteInstanceUndoRedoAction that inserts Target back at that Index. Removal is by
 * position, so Index must still point at Target when Do runs. GetCommand scripts the creation only
 * when Target is a scriptable object.
 */
namespace GALDALOR.Commons.ModelCore
{
  public class NewInstanceUndoRedoAction : UndoRedoActionBase
  {
    public object Target { get; set; }

    public IScriptableObject Parent { get; set; }

    public IUndoableList Children { get; set; }

    public int Index { get; set; }

    public string InstanceName { get; set; }

    public NewInstanceUndoRedoAction(IScriptableObject parent, IUndoableList children, object target, int index, string instanceName)
    {
      Parent = parent;
      Children = children;
      Target = target;
      Index = index;
      InstanceName = instanceName;
    }

    public NewInstanceUndoRedoAction(IScriptableObject parent, IUndoableList children, object target, int index, string instanceName, string command, System.Collections.Generic.Dictionary<string, object> oldVariableBindings = null)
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
        // JournalService must be set before Do; the removal runs inside its Suspend scope.
        Children.RemoveItem(Index);
      }

      return new DeleteInstanceUndoRedoAction(Parent, Children, Target, Index, InstanceName);
    }

    protected internal override string GetCommand()
    {
      var script = Target as IScriptableObject;
      return script != null
        ? ScriptBuilder.BuildCreateInstanceStatement(script, Parent, InstanceName)
        : null;
    }

    protected internal override string GetDescription()
    {
      return null;
    }
  }
}
