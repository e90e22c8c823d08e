using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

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

        /// <summary>
        /// Whether the model counts when the view fits its bounds (marks and labels beside the model do not).
        /// </summary>
        public bool IncludeInBounds { get; set; } = true;

        /// <summary>
        /// The composite model this model was added to; null for a root.
        /// </summary>
        public CompositeModel Parent { get; internal set; }

        /// <summary>
        /// Free data of the caller, such as the id of the object the model shows.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Name of the model, for the caller.
        /// </summary>
        public string Name { get; set; }

        private bool isVisible = true;

        /// <summary>
        /// Whether the model is drawn.
        /// </summary>
        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.SetValue(ref this.isVisible, value, nameof(this.IsVisible)); }
        }

        /// <summary>
        /// The box around the points of the model; Empty when it has none.
        /// </summary>
        public virtual Rect3D GetBounds()
        {
            return Rect3D.Empty;
        }

        private Matrix3D transform = Matrix3D.Identity;

        /// <summary>
        /// Placement of the model relative to its parent.
        /// </summary>
        public Matrix3D Transform
        {
            get { return this.transform; }
            set { this.SetValue(ref this.transform, value, nameof(this.Transform)); }
        }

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
        private readonly List<Model> children = new List<Model>();

        public CompositeModel(IGraphicsFactory factory)
            : base(typeof(ICompositeModelImplementor), factory)
        {
        }

        public CompositeModel(IGraphicsFactory factory, IEnumerable<Model> children)
            : this(factory)
        {
            foreach (var child in children)
            {
                this.Add(child);
            }
        }

        public CompositeModel(IGraphicsFactory factory, params Model[] children)
            : this(factory, (IEnumerable<Model>)children)
        {
        }

        public IEnumerable<Model> Children => this.children;

        public bool Contains(Model model)
        {
            return this.children.Contains(model);
        }

        public override Rect3D GetBounds()
        {
            var bounds = Rect3D.Empty;
            foreach (var child in this.children)
            {
                Rect3D.Union(ref bounds, child.GetBounds());
            }

            return bounds;
        }

        public void Add(Model model)
        {
            ((ICompositeModelImplementor)this.Implementor).Add(model);
            this.children.Add(model);
            model.Parent = this;
        }

        public void AddRange(IEnumerable<Model> models)
        {
            foreach (var model in models)
            {
                this.Add(model);
            }
        }

        public void Remove(Model model)
        {
            if (this.children.Remove(model))
            {
                model.Parent = null;
                ((ICompositeModelImplementor)this.Implementor).Clear();
                this.children.ForEach(((ICompositeModelImplementor)this.Implementor).Add);
            }
        }

        /// <summary>
        /// Makes the model and all models below it selectable or not.
        /// </summary>
        public void SetSelectabilityIncludingChildren(bool isSelectable)
        {
            this.IsSelectable = isSelectable;
            foreach (var child in this.children)
            {
                if (child is CompositeModel composite)
                {
                    composite.SetSelectabilityIncludingChildren(isSelectable);
                }
                else
                {
                    child.IsSelectable = isSelectable;
                }
            }
        }

        /// <summary>
        /// Shows or hides the model and all models below it.
        /// </summary>
        public void SetVisibilityIncludingChildren(bool isVisible)
        {
            this.IsVisible = isVisible;
            foreach (var child in this.children)
            {
                if (child is CompositeModel composite)
                {
                    composite.SetVisibilityIncludingChildren(isVisible);
                }
                else
                {
                    child.IsVisible = isVisible;
                }
            }
        }

        public void Clear()
        {
            ((ICompositeModelImplementor)this.Implementor).Clear();
            this.children.ForEach(c => c.Parent = null);
            this.children.Clear();
        }
    }
}
