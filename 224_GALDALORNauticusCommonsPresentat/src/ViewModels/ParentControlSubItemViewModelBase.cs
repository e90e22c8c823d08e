/*
 * Abstract base for view models that decide whether they apply to the current selection. The
 * public IsMatchingSelection keeps only the IRelationalObject items of a selection context and
 * hands them to the subclass's abstract overload. The protected helpers let subclasses test
 * whether each object, or one of its ancestors, is of a given type.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using Observable = GALDALOR.Commons.ModelCore.Observable;
using System.Linq;

namespace GALDALOR.Nauticus.Commons.PresentationCore.ViewModels
{
    public abstract class ParentControlSubItemViewModelBase : Observable
    {
        protected abstract bool IsMatchingSelection(ICollection<IRelationalObject> obj);

        public bool IsMatchingSelection(SelectionContext selectionContext)
        {
            // A null context gives false without calling the subclass, while an empty selection
            // still reaches the subclass as an empty array.
            var all = selectionContext != null ? selectionContext.SelectedObjects.OfType<IRelationalObject>().ToArray() : null;
            if (all == null)
            {
                return false;
            }
            return IsMatchingSelection(all);
        }

        public Dispatcher Dispatcher { get; set; }

        protected static bool ObjectOrAncestorIsOfType<T>(IRelationalObject obj, out T objAsType) where T : IRelationalObject
        {
            if (obj is T objAsType1)
            {
                objAsType = objAsType1;
                return true;
            }
            // When obj is not itself a T, an ancestor of type T is looked up instead, and a null
            // result means no match.
            objAsType = obj.GetAncestor<T>(false);
            return objAsType != null;
        }

        protected bool AllObjectOrAncestorIsOfType<T>(IEnumerable<IRelationalObject> obj) where T : IRelationalObject
        {
            if (obj == null)
            {
                return false;
            }
            // All returns true for an empty collection, so no objects counts as a match here,
            // whereas Any below returns false for it.
            return obj.All(o => ObjectOrAncestorIsOfType(o, out T _));
        }

        protected bool AnyObjectOrAncestorIsOfType<T>(IEnumerable<IRelationalObject> obj) where T : IRelationalObject
        {
            if (obj == null)
            {
                return false;
            }
            return obj.Any(o => ObjectOrAncestorIsOfType(o, out T _));
        }
    }
}
