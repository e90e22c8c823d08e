/*
 * Holds index data as a frozen Int32Collection that the mesh and line implementors read directly
 * through the internal field.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class IndexBufferImplementor : Implementor, IIndexBufferImplementor
    {
        internal Int32Collection indices;

        public IndexBufferImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IList<int> Indices
        {
            set
            {
                // Null gives an empty, unfrozen collection. The conversion runs on the calling
                // thread, without Invoke.
                if (value == null)
                    indices = new Int32Collection();
                else
                {
                    var i = new Int32Collection(value);
                    i.Freeze();
                    indices = i;
                }
            }
        }
    }
}
