using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A node of the scene. Its look is drawn by the implementor; property changes made through
    /// <see cref="SetValue{T}"/> reach <see cref="UpdateModel"/>.
    /// </summary>
    public abstract class Model
    {
        protected Model(IModelImplementor implementor)
        {
            this.Implementor = implementor;
            implementor.Model = this;
        }

        public IModelImplementor Implementor { get; private set; }

        /// <summary>
        /// The composite model holding this model; set when it is added to one.
        /// </summary>
        public Model Parent { get; internal set; }

        /// <summary>
        /// Object the model stands for (a concept or one of its parts), read back when it is picked.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Name of the model, for the caller (a model tree shows it).
        /// </summary>
        public string Name { get; set; }

        private bool isVisible = true;

        /// <summary>
        /// Whether the model is drawn; a change is told to the composite holding it.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                SetValue(ref isVisible, value, "IsVisible");
                (Parent as ICompositeModel)?.ChildVisibilityChanged(this);
            }
        }

        private OBBEBEX.One.Geometry.Matrix3D transform = OBBEBEX.One.Geometry.Matrix3D.Identity;

        /// <summary>
        /// Placement of the model relative to its parent; handed on to the implementor.
        /// </summary>
        public OBBEBEX.One.Geometry.Matrix3D Transform
        {
            get { return transform; }
            set { Implementor.Transform = transform = value; }
        }

        /// <summary>
        /// Stores a changed value and updates the model; an equal value changes nothing.
        /// </summary>
        protected void SetValue<T>(ref T field, T value, string propertyName, PropertyChangeFlags flags = PropertyChangeFlags.None)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            if (initCount > 0)
            {
                pendingUpdate = pendingUpdate ?? new UpdateModelArgs { ChangedProperties = new List<string>() };
                pendingUpdate.ChangedProperties.Add(propertyName);
                pendingUpdate.Flags |= flags;
                return;
            }

            UpdateModel(new UpdateModelArgs { ChangedProperties = new List<string> { propertyName }, Flags = flags });
        }

        private int initCount;
        private UpdateModelArgs pendingUpdate;

        /// <summary>
        /// Holds back the updates of the property changes until the matching <see cref="EndInit"/>.
        /// </summary>
        public void BeginInit()
        {
            initCount++;
        }

        /// <summary>
        /// Ends an initialization; the last one applies the changes made since the first BeginInit at once.
        /// </summary>
        public void EndInit()
        {
            if (initCount == 0 || --initCount > 0 || pendingUpdate == null)
            {
                return;
            }

            var args = pendingUpdate;
            pendingUpdate = null;
            UpdateModel(args);
        }

        protected virtual void UpdateModel(UpdateModelArgs args)
        {
        }
    }
}
