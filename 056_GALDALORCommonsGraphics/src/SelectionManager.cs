/*
 * Keeps a set of selected top-level models and calls the subclass hooks that change how they look.
 * Select, DeSelect and ClearSelection call ApplyOverride or RestoreOverride on every descendant
 * found by GetDescendants and then on the model itself, but only the model passed in enters or
 * leaves the private set. Each of them raises SelectionChanged once per call. The base hooks do
 * nothing, so a subclass decides what an override changes and undoes it in RestoreOverride.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Manages (3D) model selection
    /// </summary>
    public abstract class SelectionManager : ISelectionManager
    {
        #region Members

        /// <summary>
        /// Raised when the selection changes
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Get selected models
        /// </summary>
        public IEnumerable<Model> GetSelectedModels()
        {
            return SelectionSet;
        }

        /// <summary>
        /// Select models
        /// </summary>
        public void Select(IEnumerable<Model> models)
        {
            // ToArray fixes the filtered models before the loop adds to the set; a lazy query
            // handed to the event would run again afterwards and find nothing. A model listed
            // twice in the input passes the filter both times, so its hooks run twice.
            var selectedModels = models.Where(m => !SelectionSet.Contains(m)).ToArray();

            foreach (var selectedModel in selectedModels)
            {
                foreach (var descendant in GetDescendants(selectedModel))
                    ApplyOverride(descendant);

                ApplyOverride(selectedModel);
                SelectionSet.Add(selectedModel);
            }

            // The event fires even when every model was already selected, with an empty added list
            // and a null removed list.
            OnSelectionChanged(new SelectionChangedEventArgs(selectedModels, null));
        }

        /// <summary>
        /// Deselect models
        /// </summary>
        public void DeSelect(IEnumerable<Model> models)
        {
            var deselectedModels = models.Where(m => SelectionSet.Contains(m)).ToArray();

            foreach (var deselectedModel in deselectedModels)
            {
                foreach (var descendant in GetDescendants(deselectedModel))
                    RestoreOverride(descendant);

                RestoreOverride(deselectedModel);
                SelectionSet.Remove(deselectedModel);
            }

            OnSelectionChanged(new SelectionChangedEventArgs(null, deselectedModels));
        }

        /// <summary>
        /// Checks if selection set contains the model (i.e. if the model is selected)
        /// </summary>
        public bool IsSelected(Model model)
        {
            return SelectionSet != null && SelectionSet.Contains(model);
        }

        /// <summary>
        /// Clears selection
        /// </summary>
        public virtual void ClearSelection()
        {
            // The snapshot lets the set be cleared after the loop while the same array is reported
            // as removed.
            var list = SelectionSet.ToArray();

            foreach (var selectedModel in list)
            {
                foreach (var descendant in GetDescendants(selectedModel))
                    RestoreOverride(descendant);

                RestoreOverride(selectedModel);
            }

            SelectionSet.Clear();
            OnSelectionChanged(new SelectionChangedEventArgs(null, list));
        }

        /// <summary>
        /// Selection changed event raiser
        /// </summary>
        protected virtual void OnSelectionChanged(SelectionChangedEventArgs args)
        {
            // Copying the delegate first stops a handler removed between the null check and the
            // call from causing a null invocation.
            var handler = SelectionChanged;
            if (handler != null)
                handler(this, args);
        }

        /// <summary>
        /// Restore previous selection
        /// </summary>
        protected virtual void RestoreOverride(Model model)
        {
        }

        /// <summary>
        /// Apply selection override
        /// </summary>
        protected virtual void ApplyOverride(Model model)
        {
        }

        /// <summary>
        /// Apply antioverride
        /// </summary>
        protected virtual void ApplyAntiOverride(Model model)
        {
        }

        /// <summary>
        /// Get descendants to this model
        /// </summary>
        private static IEnumerable<Model> GetDescendants(Model model)
        {
            // Breadth-first walk: for a group G that holds A and B, where A holds C, this yields
            // A, B, C and never G itself. A model that is not an ICompositeModel ends its branch.
            var q = new Queue<Model>();
            q.Enqueue(model);
            while (q.Count > 0)
            {
                var m = q.Dequeue();
                var cm = m as ICompositeModel;
                if (cm == null) continue;

                foreach (var child in cm.Children)
                {
                    yield return child;
                    q.Enqueue(child);
                }
            }
        }

        /// <summary>
        /// Selection model
        /// </summary>
        private readonly HashSet<Model> SelectionSet = new HashSet<Model>();

        #endregion
    }
}
