/*
 * Base for material implementors; it holds the WPF material that subclasses replace when their
 * inputs change.
 */
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    public abstract class MaterialImplementor : Implementor, IMaterialImplementor
    {
        protected MaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public System.Windows.Media.Media3D.Material Material { get; set; }
    }
}
