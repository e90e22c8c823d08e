/*
 * Stands in for an undo/redo service that keeps no history. Every recording and transaction call
 * is ignored, and both Can checks always report true. Only Undo has an effect: it raises
 * StackChanged so subscribers can react as if the stack moved. Redo raises nothing.
 */
using System;

namespace GALDALOR.NMCP.Common.Core.Interface
{
    public class MockUndoRedoService : IUndoRedoService
    {
        public void TakeAction(IUndoRedoAction action)
        {
            // Mock method and does nothing
        }

        public void AddUndoRedoAction(IUndoRedoAction action)
        {
            // Mock method and does nothing
        }

        public bool CanUndo()
        {
            return true;
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Undo()
        {
            // The event is copied to a local before the null check, so a subscriber removed
            // between the check and the call can't cause a null invocation.
            EventHandler handler = StackChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        public void Redo()
        {
            // Mock method and does nothing
        }

        public void BegineTransaction()
        {
            // Mock method and does nothing
        }

        public void EndTransaction()
        {
            // Mock method and does nothing
        }

        public bool Suppress { get; set; }

        public void Clear()
        {
            // Mock method and does nothing
        }

        public event EventHandler StackChanged;
    }
}
