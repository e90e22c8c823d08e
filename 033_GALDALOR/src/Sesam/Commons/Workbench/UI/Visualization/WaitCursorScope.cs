/*
 * Shows the wait cursor on a visualization view model for the span of a using block: construction
 * sets it, and Dispose sets it to null.
 */
using System;
using System.Windows.Input;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
    public class WaitCursorScope : IDisposable
    {
        private readonly VisualizationViewModel v;

        public WaitCursorScope(VisualizationViewModel v)
        {
            this.v = v;
            v.Cursor = Cursors.Wait;
        }

        public void Dispose()
        {
            v.Cursor = null;
        }
    }
}
