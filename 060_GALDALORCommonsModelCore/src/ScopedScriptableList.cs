using System;
using System.Linq.Expressions;
using System.Collections.Specialized;

namespace GALDALOR.Commons.ModelCore
{
  /// <summary>
  /// Used for scoped creation blocks.
  /// </summary>
  /// <typeparam name="T">The type of objects managed by the list.</typeparam>
  /// <remarks>
  /// For scoped objects making up a collection, the creation mechanics must be coordinated.  
  /// </remarks>
  public class ScopedScriptableList<T> : ScriptableList<T>
  {
    public ScopedScriptableList(IRelationalObject parent, Expression<Func<ScriptableList<T>>> memberAccessExpression)
      : base(parent, memberAccessExpression)
    {
    }

    public ScopedScriptableList(IRelationalObject parent, string propertyName)
      : base(parent, propertyName)
    {
    }

    /// <summary>
    /// Groups every undo record produced by one collection change into a single undo scope when the
    /// owner supports it.
    /// </summary>
    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      UndoableObject parent = Parent as UndoableObject;
      if (parent != null)
      {
        using (var scope = parent.BeginUndoScope())
        {
          base.OnCollectionChanged(e);

          scope.Complete();
        }
      }
      else
      {
        base.OnCollectionChanged(e);
      }
    }
  }
}
