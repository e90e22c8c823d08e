/*
 * Holds an index list as a WPF Int32Collection, built on the dispatcher thread and read directly
 * through the internal field by the mesh and line implementors.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Threading;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class IndexCollectionImplementor : Implementor, IIndexCollectionImplementor
    {
        internal Int32Collection indices;

        public IndexCollectionImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IList<int> Indices
        {
            // Returns the stored collection without Invoke; it is null until the setter has run.
            get { return indices; }
            set
            {
                Invoke(() =>
                {
                    SetIndices(value);
                });
            }
        }

        private void SetIndices(IList<int> value)
        {
            if (value == null)
            {
                // A null list gives an empty collection that is left unfrozen.
                indices = new Int32Collection();
                return;
            }

            // Copies the list and freezes it: [0,1,2] becomes a read-only three-item collection
            // that any thread can read.
            Int32Collection result = new Int32Collection(value);
            result.Freeze();
            indices = result;
        }
    }
}
