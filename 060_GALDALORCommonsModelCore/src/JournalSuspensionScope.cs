namespace GALDALOR.Commons.ModelCore
{
    using System;

    /// <summary>
    /// Classes can use the JournalSuspensionScope can be isolted from the JournalService.
    /// It is allowed to self do undo or redo operation, however, it should not affect the main journal.
    /// </summary>
    public class JournalSuspensionScope : IDisposable
    {
        /// <summary>
        /// The journal service.
        /// </summary>
        private readonly IJournalService journalService;

        /// <summary>
        /// Initializes a new instance of the <see cref="JournalSuspensionScope"/> class.
        /// </summary>
        /// <param name="journalService">The journal service.</param>
        public JournalSuspensionScope(IJournalService journalService)
        {
            // BeginSuspend is called on construction and EndSuspend on Dispose, so each scope must
            // be disposed exactly once to keep the calls balanced. A null service makes the scope
            // do nothing.
            this.journalService = journalService;
            if (journalService != null)
            {
                journalService.BeginSuspend();
            }
        }
        
        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (this.journalService != null)
            {
                this.journalService.EndSuspend();
            }
        }

        #endregion
    }
}
