/*
 * Shows the wait cursor while the scope lives. The constructor saves the current override cursor
 * and sets Cursors.Wait. Dispose restores the saved one, so nested scopes unwind correctly when
 * disposed in reverse order.
 */
using System;
using System.Windows.Input;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class WaitCursorScope : IDisposable
    {
        private readonly Cursor originalCursor;

        public WaitCursorScope()
        {
            originalCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = originalCursor;
        }
    }
}
