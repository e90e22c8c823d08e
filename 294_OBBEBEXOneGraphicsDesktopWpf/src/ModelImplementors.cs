using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    /// <summary>
    /// A 3D model shown as a WPF visual, which a composite model takes in as a child.
    /// </summary>
    public abstract class ModelImplementor : Implementor
    {
        protected ModelImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
            Visual = Invoke(() => new ModelVisual3D());
        }

        internal ModelVisual3D Visual { get; private set; }
    }

    public class CompositeModelImplementor : ModelImplementor, ICompositeModelImplementor
    {
        public CompositeModelImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        /// <summary>
        /// Adds the visual of a 3D child; overlay (2D) models have none and are drawn by the view.
        /// </summary>
        public void Add(Model model)
        {
            if (model.Implementor is ModelImplementor child)
            {
                Invoke(() => Visual.Children.Add(child.Visual));
            }
        }

        public void Clear()
        {
            Invoke(() => Visual.Children.Clear());
        }
    }

    // The models that set the following implementors are not part of the build yet; each is a visual
    // for its model to fill.

    public class MeshGeometryModelImplementor : ModelImplementor, IMeshGeometryModelImplementor
    {
        public MeshGeometryModelImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }
    }

    public class LineModelImplementor : ModelImplementor, ILineModelImplementor
    {
        public LineModelImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }
    }

    public class PointModelImplementor : ModelImplementor, IPointModelImplementor
    {
        public PointModelImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }
    }

    public class BillboardTextModelImplementor : ModelImplementor, IBillboardTextModelImplementor
    {
        public BillboardTextModelImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }
    }

    public class OrientedTextModelImplementor : ModelImplementor, IOrientedTextModelImplementor
    {
        public OrientedTextModelImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }
    }

    public class PipeSetModelImplementor : ModelImplementor, IPipeSetModelImplementor
    {
        public PipeSetModelImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }
    }

    public class ExtrusionSetModelImplementor : ModelImplementor, IExtrusionSetModelImplementor
    {
        public ExtrusionSetModelImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }
    }

    public class CutPlanesImplementor : ModelImplementor, ICutPlanesImplementor
    {
        public CutPlanesImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }
    }
}
