/*
 * Creates implementors by reflection and passes each one the dispatcher of the thread that built
 * the factory, so their Invoke calls run work on that thread.
 */
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    public class WpfGraphicsFactory : GraphicsFactory
    {
        private readonly Dispatcher dispatcher;

        public WpfGraphicsFactory()
            : base(System.Reflection.Assembly.GetExecutingAssembly())
        {
            // Build the factory on the thread that owns the visuals, since every implementor
            // marshals to this dispatcher.
            dispatcher = Dispatcher.CurrentDispatcher;
        }

        protected override IImplementor CreateOverride(System.Type implementorType)
        {
            return (IImplementor)System.Activator.CreateInstance(implementorType, new object[] { dispatcher });
        }
    }
}
