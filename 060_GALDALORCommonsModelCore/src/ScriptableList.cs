/*
 * Undoable list that belongs to a named property of its parent: after each change it revalidates
 * that property and raises its change notification, but only when the parent is a scriptable
 * object. IRelationalContainer exposes the parent and property name, which undo steps use to build
 * script statements.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Specialized;

namespace GALDALOR.Commons.ModelCore
{
  public class ScriptableList<T> : UndoableList<T>, IRelationalContainer
  {
    protected readonly string PropertyName;

    public ScriptableList(IRelationalObject parent, Expression<Func<ScriptableList<T>>> memberAccessExpression)
      : this(parent, ExpressionUtilities.GetName(memberAccessExpression))
    {
    }

    public ScriptableList(IRelationalObject parent, string propertyName)
      : base(parent)
    {
      this.PropertyName = propertyName;
    }

    IRelationalObject IRelationalContainer.GetParent()
    {
      return Parent;
    }

    string IRelationalContainer.GetPropertyName()
    {
      return PropertyName;
    }

    protected virtual string BuildCollectionChangeScript(IScriptBuilder scriptBuilder, NotifyCollectionChangedEventArgs e)
    {
      return scriptBuilder.ChangeCollection(this, e);
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      // The base call first raises CollectionChanged and records the undo step; ValidateProperty
      // and RaisePropertyChanged run only after that.
      base.OnCollectionChanged(e);

      // We only want to notify the owner of changes if it's a collection in a scriptable object
      IScriptableObject parent = Parent as IScriptableObject;
      if (parent == null)
      {
        return;
      }

      // Notify the owner
      var validatableParent = Parent as ValidatableObject;
      if (validatableParent != null)
      {
        validatableParent.ValidateProperty(PropertyName, this);
      }

      var undoable = Parent as Observable;
      if (undoable != null)
      {
        undoable.RaisePropertyChanged(PropertyName);
      }
    }
  }
}
