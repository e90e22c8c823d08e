/*
 * Keeps an ordered list of child models alongside a ModelVisual3D whose Children hold each child's
 * visual, so the model side and the WPF visual tree change together. Add, Remove and Clear each
 * change the visual tree inside Invoke and then update the list. GetChild and enumeration read
 * only the list. The composite adds no Model3D of its own, and what it shows comes from the child
 * visuals.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class CompositeModelImplementor : ModelImplementor, ICompositeModelImplementor
    {
        /// <summary>
        /// Model-side mirror of ModelElement.Children, in insertion order; GetChild indexes it and
        /// enumeration walks it.
        /// </summary>
        private readonly List<Model> children = new List<Model>();

        public CompositeModelImplementor(Dispatcher dispatcher)
            : base(dispatcher)
        {
            VisualElement = new ModelVisual3D();
        }

        public ModelVisual3D ModelElement
        {
            get
            {
                return (ModelVisual3D)VisualElement;
            }
        }

        #region ICompositeModelImplementor Members

        public void Add(Model model)
        {
            // The child must be backed by a ModelImplementor, or this cast throws
            // InvalidCastException before either collection changes.
            Visual3D visual = ((ModelImplementor)model.Implementor).VisualElement;

            Invoke(
                () =>
                    {
                        ModelElement.Children.Add(visual);
                    });

            // The list is updated outside Invoke, after the visual change has been handed off.
            children.Add(model);
        }

        public void Clear()
        {
            Invoke(
                () =>
                    {
                        ModelElement.Children.Clear();
                    });

            children.Clear();
        }

        public Model GetChild(int index)
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from List.
            return children[index];
        }

        public IEnumerator<Model> GetEnumerator()
        {
            return children.GetEnumerator();
        }

        public void Initialize(bool supportTransparency)
        {
        }

        public void Remove(Model model)
        {
            Visual3D visual = ((ModelImplementor)model.Implementor).VisualElement;

            Invoke(
                () =>
                    {
                        ModelElement.Children.Remove(visual);
                    });

            // List.Remove drops only the first occurrence and does nothing if the model is absent.
            children.Remove(model);
        }

        #endregion

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected override IEnumerable<Model3D> GetVisualModels()
        {
            yield break;
        }
    }
}
