/*
 * Tracks a set of selected models and reports each change as the lists of models added and
 * removed. Every selection call ends in Select(models, modifier). That method compares the request
 * with the current list, unmarks and removes the models to deselect first, then adds and marks the
 * new ones. It raises SelectionChanged once with both lists, and only when something changed.
 * DefaultSelectionManager does the marking by swapping a geometry model's material and keeping the
 * old one. The extension methods offer the same calls on the interface, but only a
 * SelectionManager can be asked what is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OBBEBEX.One.Graphics
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IList<Model> selected, IList<Model> deselected)
        {
            this.Selected = selected;
            this.Deselected = deselected;
        }

        /// <summary>
        /// Copies both sequences into lists, so the event carries a fixed snapshot; a null sequence
        /// becomes an empty list.
        /// </summary>
        public SelectionChangedEventArgs(IEnumerable<Model> selected, IEnumerable<Model> deselected)
            : this(selected?.ToList() ?? new List<Model>(), deselected?.ToList() ?? new List<Model>())
        {
        }

        public IList<Model> Selected { get; }

        public IList<Model> Deselected { get; }
    }

    /// <summary>
    /// A model that selects parts of itself.
    /// </summary>
    public interface IPartSelection
    {
        void ClearSelection();

        object GetSelectedInformation();

        IEnumerable<Model> GetSelectedPartModels();

        void HandleHits(PointHitTestResult hitTestResult, SelectionModifier modifier);
    }

    /// <summary>
    /// Keeps the selected models; derived managers mark a model when it is selected
    /// (<see cref="ApplyOverride"/>) and unmark it when it is deselected (<see cref="RestoreOverride"/>).
    /// </summary>
    public abstract class SelectionManager : ISelectionManager
    {
        /// <summary>
        /// The selected models in the order they were added; Select keeps this list free of nulls
        /// and duplicates.
        /// </summary>
        private readonly List<Model> selected = new List<Model>();

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable<Model> GetSelectedModels()
        {
            // Returns an array copy, so a caller may enumerate it while the selection changes.
            return this.selected.ToArray();
        }

        public bool IsSelected(Model model)
        {
            return this.selected.Contains(model);
        }

        public void Select(IEnumerable<Model> models, SelectionModifier modifier)
        {
            // Nulls and repeats are dropped first, so each model is selected or deselected at most
            // once per call; models itself must not be null.
            var list = models.Where(m => m != null).Distinct().ToList();
            var toSelect = new List<Model>();
            var toDeselect = new List<Model>();
            // Example with {A, B} selected: Set {B, C} deselects A and selects C; Add {B, C}
            // selects C; Subtract {B, C} deselects B; Toggle {B, C} deselects B and selects C. Any
            // other modifier changes nothing.
            switch (modifier)
            {
                case SelectionModifier.Set:
                    toDeselect.AddRange(this.selected.Where(m => !list.Contains(m)));
                    toSelect.AddRange(list.Where(m => !this.selected.Contains(m)));
                    break;
                case SelectionModifier.Add:
                    toSelect.AddRange(list.Where(m => !this.selected.Contains(m)));
                    break;
                case SelectionModifier.Subtract:
                    toDeselect.AddRange(list.Where(this.selected.Contains));
                    break;
                case SelectionModifier.Toggle:
                    toDeselect.AddRange(list.Where(this.selected.Contains));
                    toSelect.AddRange(list.Where(m => !this.selected.Contains(m)));
                    break;
            }

            // Both lists are built before either loop changes the selected list, and deselection
            // runs first, so under Set the old marks are restored before the new ones are applied.
            foreach (var model in toDeselect)
            {
                this.selected.Remove(model);
                this.RestoreOverride(model);
            }

            foreach (var model in toSelect)
            {
                this.selected.Add(model);
                this.ApplyOverride(model);
            }

            // A call that changes nothing raises no event.
            if (toSelect.Count > 0 || toDeselect.Count > 0)
            {
                this.SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(toSelect, toDeselect));
            }
        }

        public void Select(IEnumerable<Model> models)
        {
            this.Select(models, SelectionModifier.Add);
        }

        public void Select(Model model)
        {
            this.Select(new[] { model }, SelectionModifier.Add);
        }

        public void DeSelect(IEnumerable<Model> models)
        {
            this.Select(models, SelectionModifier.Subtract);
        }

        public void ClearSelection()
        {
            // Set with an empty list deselects every selected model.
            this.Select(Enumerable.Empty<Model>(), SelectionModifier.Set);
        }

        /// <summary>
        /// Called right after a model is added to the list; RestoreOverride is called right after
        /// one is removed, so each apply is matched by one restore.
        /// </summary>
        protected abstract void ApplyOverride(Model model);

        protected abstract void RestoreOverride(Model model);
    }

    /// <summary>
    /// Shows a selected geometry model in one colour and gives it back its own material when deselected.
    /// </summary>
    public class DefaultSelectionManager : SelectionManager
    {
        /// <summary>
        /// Holds the own material of each selected geometry model until that model is deselected.
        /// </summary>
        private readonly Dictionary<Model, Material> materials = new Dictionary<Model, Material>();
        private readonly ColorMaterial selectedMaterial;

        public DefaultSelectionManager(IGraphicsFactory factory, Color color)
        {
            this.selectedMaterial = new ColorMaterial(factory, color);
        }

        protected override void ApplyOverride(Model model)
        {
            if (model is GeometryModel geometryModel)
            {
                // The original material is saved before the shared selection material replaces it.
                this.materials[model] = geometryModel.Material;
                geometryModel.Material = this.selectedMaterial;
            }
        }

        protected override void RestoreOverride(Model model)
        {
            // Only a model with a saved material is restored, and its entry is removed, so the
            // dictionary holds just the models marked now.
            if (model is GeometryModel geometryModel && this.materials.TryGetValue(model, out var material))
            {
                geometryModel.Material = material;
                this.materials.Remove(model);
            }
        }
    }

    /// <summary>
    /// The selection calls on any <see cref="ISelectionManager"/>; a <see cref="SelectionManager"/> keeps the selection itself.
    /// </summary>
    public static class SelectionManagerExtensions
    {
        public static void Select(this ISelectionManager manager, IEnumerable<Model> models)
        {
            manager.Select(models, SelectionModifier.Add);
        }

        public static void Select(this ISelectionManager manager, Model model)
        {
            manager.Select(new[] { model }, SelectionModifier.Add);
        }

        public static void DeSelect(this ISelectionManager manager, IEnumerable<Model> models)
        {
            manager.Select(models, SelectionModifier.Subtract);
        }

        public static void ClearSelection(this ISelectionManager manager)
        {
            manager.Select(Enumerable.Empty<Model>(), SelectionModifier.Set);
        }

        public static bool IsSelected(this ISelectionManager manager, Model model)
        {
            // Only a SelectionManager can answer; any other manager reports false.
            return (manager as SelectionManager)?.IsSelected(model) ?? false;
        }

        public static IEnumerable<Model> GetSelectedModels(this ISelectionManager manager)
        {
            // Any other manager yields an empty sequence.
            return (manager as SelectionManager)?.GetSelectedModels() ?? Enumerable.Empty<Model>();
        }
    }
}
