/*
 * Undo step for a rename: Do writes oldName into the target's property (Name unless another is
 * given) by reflection and returns a step with the names swapped, so the next Do restores newName.
 */
using System;
using System.Reflection;

namespace GALDALOR.Commons.ModelCore
{
  public class RenameUndoRedoAction : UndoRedoActionBase
  {
    private readonly object target;
    private readonly string oldName;
    private readonly string newName;
    private readonly string propertyName;

    public RenameUndoRedoAction(object target, string oldName, string newName, string propertyName = "Name")
    {
      if (target == null)
      {
        throw new ArgumentNullException("target");
      }

      this.target = target;
      this.oldName = oldName;
      this.newName = newName;
      this.propertyName = propertyName;
    }

    public override UndoRedoActionBase Do()
    {
      var type = target.GetType();
      // GetRuntimeProperty finds public properties, inherited ones included; the property must
      // exist and take a string, or Do throws.
      var propertyInfo = type.GetRuntimeProperty(propertyName);

      // Save the new name so it can be reversed
      var savedNewName = newName;
      propertyInfo.SetValue(target, oldName, null);
      return new RenameUndoRedoAction(target, savedNewName, oldName, propertyName);
    }

    protected internal override string GetCommand()
    {
      var script = target as IScriptableObject;
      return script != null
        ? ScriptBuilder.BuildRenameInstanceStatement(script, newName)
        : null;
    }
  }
}
