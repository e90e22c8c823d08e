/*
 * Suspends undo/redo recording and then journaling for its lifetime, and ends both suspensions in
 * the same order on Dispose, so it belongs in a using block around initialization work.
 */
using System;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class InitializationScope : IDisposable
    {
        private readonly IJournalService journalService;
        private readonly IUndoRedoService undoRedoService;

        public InitializationScope(IUndoRedoService undoRedoService, IJournalService journalService)
        {
            this.undoRedoService = undoRedoService;
            // Either service may be null; a missing one is skipped here and in Dispose.
            if (this.undoRedoService != null)
            {
                this.undoRedoService.BeginSuspend();
            }

            this.journalService = journalService;
            if (this.journalService != null)
            {
                this.journalService.BeginSuspend();
            }
        }

        public void Dispose()
        {
            if (undoRedoService != null)
            {
                undoRedoService.EndSuspend();
            }

            if (journalService != null)
            {
                journalService.EndSuspend();
            }
        }
    }
}
