/*
 * Keeps back and forward history of visited items. Navigate pushes the item being left onto the
 * back stack and clears forward history, while Back and Forward move the current item between the
 * two stacks.
 */
using GALDALOR.Sesam.Commons.ApplicationCore.Collections;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    public class ConceptNavigator<T> where T : class
    {
        private readonly BoundedStack<T> backStack = new BoundedStack<T>(5);
        private readonly BoundedStack<T> forwardStack = new BoundedStack<T>(5);
        /// <summary>
        /// The item currently shown. Back and Forward push it onto the opposite stack before
        /// replacing it.
        /// </summary>
        private T newCurrent;

        public T Back()
        {
            if (CanBack())
            {
                forwardStack.Push(newCurrent);
                var ret = backStack.Pop();
                newCurrent = ret;
                return newCurrent;
            }
            // Returns null when there is no back history, so callers must check.
            return null;
        }

        public bool CanBack()
        {
            return !backStack.IsEmpty;
        }

        public bool CanForward()
        {
            return !forwardStack.IsEmpty;
        }

        public T Forward()
        {
            if (CanForward())
            {
                backStack.Push(newCurrent);
                var ret = forwardStack.Pop();
                newCurrent = ret;
                return ret;
            }
            return null;
        }

        public void Navigate(T current, T conceptToNavigate)
        {
            newCurrent = conceptToNavigate;
            backStack.Push(current);
            // A new navigation leaves the old forward path unreachable.
            forwardStack.Clear();
        }

        public void Reset()
        {
            backStack.Clear();
            forwardStack.Clear();
        }
    }
}
