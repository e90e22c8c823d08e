/*
 * Base for model implementors. Subclasses supply the WPF visual and its Model3D parts, while this
 * class applies transforms and tags each part with its owning Model. BeginInit and EndInit bracket
 * setup, and EndInit then calls OnInitialized.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using GALDALOR.Commons.Graphics.Wpf.AttachedProperties;

namespace GALDALOR.Commons.Graphics.Wpf
{
    public abstract class ModelImplementor : Implementor, IModelImplementor
    {
        protected ModelImplementor(Dispatcher dispatcher)
            : base(dispatcher)
        {
        }

        public OBBEBEX.One.Geometry.Matrix3D Transform
        {
            set
            {
                // VisualElement must already be set by the subclass, or this throws inside Invoke.
                Invoke(() => this.VisualElement.Transform = new MatrixTransform3D(value.ToMediaMatrix3D()));
            }
        }

        public virtual bool Selectability { get; set; }

        public Visual3D VisualElement { get; protected set; }

        public bool IsInitializing { get; set; }

        public Model Model
        {
            get
            {
                // Reads the tag of the first visual model only and returns null when there is
                // none. This getter and the setter run on the calling thread, without Invoke.
                var model = GetVisualModels().FirstOrDefault();
                if (model == null)
                    return null;

                return model.GetModel();
            }
            set
            {
                foreach (var model in GetVisualModels())
                {
                    model.SetModel(value);
                }
            }
        }

        public void BeginInit()
        {
            this.IsInitializing = true;
        }

        public void EndInit()
        {
            this.IsInitializing = false;
            this.OnInitialized();
        }

        protected abstract IEnumerable<Model3D> GetVisualModels();

        protected virtual void OnInitialized()
        {
        }
    }
}
