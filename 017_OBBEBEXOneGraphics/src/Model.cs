using System;
using System.Collections.Generic;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// A node of the scene. Properties set through <see cref="SetValue{T}"/> update the model at
    /// once, or together at <see cref="EndInit"/> when set between <see cref="BeginInit"/> and it.
    /// </summary>
    public abstract class Model : AbstractObject
    {
        private readonly List<string> changedProperties = new List<string>();
        private int initCount;

        protected Model(Type implementorType, IGraphicsFactory factory)
            : base(implementorType, factory)
        {
        }

        /// <summary>
        /// Whether hit tests may return this model.
        /// </summary>
        public bool IsSelectable { get; set; } = true;

        public void BeginInit()
        {
            this.initCount++;
        }

        public void EndInit()
        {
            this.initCount--;
            this.Update();
        }

        protected void SetValue<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            this.changedProperties.Add(propertyName);
            this.Update();
        }

        protected virtual void UpdateModel(IEnumerable<string> changedProperties)
        {
        }

        private void Update()
        {
            if (this.initCount > 0 || this.changedProperties.Count == 0)
            {
                return;
            }

            var changed = this.changedProperties.ToArray();
            this.changedProperties.Clear();
            this.UpdateModel(changed);
        }
    }

    /// <summary>
    /// Renderer side of a <see cref="CompositeModel"/>: draws the children added to it.
    /// </summary>
    public interface ICompositeModelImplementor : IImplementor
    {
        void Add(Model model);

        void Clear();
    }

    /// <summary>
    /// A model made of child models.
    /// </summary>
    public class CompositeModel : Model
    {
        public CompositeModel(IGraphicsFactory factory)
            : base(typeof(ICompositeModelImplementor), factory)
        {
        }

        public void Add(Model model)
        {
            ((ICompositeModelImplementor)this.Implementor).Add(model);
        }

        public void Clear()
        {
            ((ICompositeModelImplementor)this.Implementor).Clear();
        }
    }
}
