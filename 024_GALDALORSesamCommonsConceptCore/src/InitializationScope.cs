using System;

using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    ///     Methods for controlling initialization of a concept
    /// </summary>
    public class InitializationScope : IDisposable
    {

        /// <summary>
        /// Either service may be null; a null service is skipped both when suspending and when
        /// resuming.
        /// </summary>
        private readonly IJournalService journalService;
        private readonly IUndoRedoService undoRedoService;

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="InitializationScope"/> class.
        /// </summary>
        /// <param name="undoRedoService">UndoService to unregister from.</param>
        /// <param name="journalService">The jornal service ot unregister from.</param>
        public InitializationScope(IUndoRedoService undoRedoService, IJournalService journalService)
        {
            // Suspension starts at construction, so the scope must be disposed exactly once to
            // balance it.
            this.undoRedoService = undoRedoService;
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

        #endregion

        #region Methods

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or resetting
        ///     unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Resumes the services in the same order they were suspended; disposing twice would
            // call EndSuspend twice.
            if (this.undoRedoService != null)
            {
                this.undoRedoService.EndSuspend();
            }

            if (this.journalService != null)
            {
                this.journalService.EndSuspend();
            }
        }

        #endregion
    }
}
