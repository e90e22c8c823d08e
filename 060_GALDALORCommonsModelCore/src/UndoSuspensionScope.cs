namespace GALDALOR.Commons.ModelCore
{
    using System;

    public class UndoSuspensionScope : IDisposable
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "UndoSuspensionScope" /> class.
        /// </summary>
        /// <param name = "undoRedoService">The undo redo service.</param>
        public UndoSuspensionScope(IUndoRedoService undoRedoService)
        {
            this.undoRedoService = undoRedoService;

            // A null service is accepted, and suspension is then a no-op.
            if (undoRedoService != null)
            {
                undoRedoService.BeginSuspend();
            }
        }

        #endregion Constructors

        #region Fields

        private readonly IUndoRedoService undoRedoService;

        #endregion Fields



        #region Methods

        /// <summary>
        ///   Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose should be called once: each call ends one suspension.
            if (undoRedoService != null)
            {
                undoRedoService.EndSuspend();
            }
        }

        #endregion Methods
    }
}
