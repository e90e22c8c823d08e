/*
 * Shows the wait cursor on the view model from construction until disposal, suited to a using
 * block.
 */
using System;
using System.Windows.Input;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization {
  public class WaitCursorScope : IDisposable {
    private readonly VisualizationViewModel v;
    public WaitCursorScope(VisualizationViewModel v) {
      this.v = v;
      v.Cursor = Cursors.Wait;
    }

    public void Dispose() {
      v.Cursor = null;
    }
  }
}
