namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Copy and paste through the clipboard. PasteStatus reports progress and OnPasteCompleted
    /// finishes a paste.
    /// </summary>
    public interface ICopyPasteable
    {
        #region Public Methods and Operators

        /// <summary>
        /// Verify copy condition for an object.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool CanCopy();

        /// <summary>
        /// Verify paste condition for an object.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool CanPaste();

        /// <summary>
        /// Verify paste condition for an object. Without showing any window when going through this
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool CanPasteUsingHotkey();

        /// <summary>
        /// Copy an object's data to the clipboard.
        /// </summary>
        void Copy();

        /// <summary>
        /// Paste the copied data from the clipboard.
        /// </summary>
        /// <param name="workspace">
        /// Specify the workspace to paste into.
        /// </param>
        /// <param name="parent">
        /// Specify the parent structure of the object.
        /// </param>
        void Paste(IWorkspace workspace, object parent, PasteCompleted pasteComplete);

        /// <summary>
        /// Same as Paste, but pastes from the given source text instead of the clipboard.
        /// </summary>
        void PasteFromSource(IWorkspace workspace, object parent, PasteCompleted pasteComplete, string source);

        /// <summary>Gets or sets the paste status.</summary>
        /// <value>The paste status.</value>
        EnumPasteStatus PasteStatus { get; set; }

        /// <summary>
        /// Called after a paste finishes; the return value reports whether it succeeded.
        /// </summary>
        bool OnPasteCompleted();
        #endregion
    }
}
