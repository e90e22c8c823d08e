namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    ///     Interface implemented by save file dialog service.
    /// </summary>
    public interface ISaveFileDialogService
    {
        /// <summary>Sets the default extension of a saved file.</summary>
        /// <value>The default extension.</value>
        string DefaultExtension { set; }

        /// <summary>Gets or sets the name of the file.</summary>
        /// <value>The name of the file.</value>
        string FileName { get; set; }

        /// <summary>Sets the filter for the save dialog.</summary>
        /// <value>The filter.</value>
        string Filter { set; }

        /// <summary>Gets or sets the initial directory from which the save dialog shows.</summary>
        /// <value>The initial directory.</value>
        string InitialDirectory { get; set; }

        /// <summary>Shows the save dialog to the user.</summary>
        /// <returns>Whether or not the user cancelled the "Save" dialog.</returns>
        bool? ShowDialog();
    }
}
