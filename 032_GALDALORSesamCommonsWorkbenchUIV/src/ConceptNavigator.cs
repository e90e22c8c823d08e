/*
 * Keeps back and forward history for items of any reference type. Navigate moves from the item
 * being left to a new item, pushes the old one onto the back stack and clears the forward stack.
 * Back and Forward move the current item onto the other stack and return the popped one, or null
 * when their stack is empty. Reset empties both stacks but keeps the current item.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using GALDALOR.Sesam.Commons.ApplicationCore.Collections;

    public class ConceptNavigator<T> where T : class
    {
        private readonly BoundedStack<T> backStack = new BoundedStack<T>(5);

        private readonly BoundedStack<T> forwardStack = new BoundedStack<T>(5);

        private T newCurrent;

        public T Back()
        {
            if (this.CanBack())
            {
                this.forwardStack.Push(this.newCurrent);
                this.newCurrent = this.backStack.Pop();
                return this.newCurrent;
            }

            return null;
        }

        public bool CanBack()
        {
            return !this.backStack.IsEmpty;
        }

        public bool CanForward()
        {
            return !this.forwardStack.IsEmpty;
        }

        public T Forward()
        {
            if (this.CanForward())
            {
                this.backStack.Push(this.newCurrent);
                var newCurrent = this.forwardStack.Pop();
                this.newCurrent = newCurrent;
                return newCurrent;
            }

            return null;
        }

        /// <summary>
        /// The caller supplies the item being left. For example, Navigate(A, B) gives back [A] and
        /// current B; a following Back() returns A and leaves forward [B].
        /// </summary>
        public void Navigate(T current, T conceptToNavigate)
        {
            this.newCurrent = conceptToNavigate;
            this.backStack.Push(current);
            this.forwardStack.Clear();
        }

        public void Reset()
        {
            this.backStack.Clear();
            this.forwardStack.Clear();
        }
    }
}
