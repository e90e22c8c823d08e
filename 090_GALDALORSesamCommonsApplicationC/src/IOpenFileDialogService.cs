namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    ///     Interface implemented by open file dialog service.
    /// </summary>
    public interface IOpenFileDialogService
    {
        string DefaultExtension { get; set; }

        string FileName { get; set; }

        string Filter { get; set; }

        string InitialDirectory { get; set; }

        /// <summary>Shows the open dialog to the user.</summary>
        /// <returns>Whether or not the user cancelled the "Open" dialog.</returns>
        bool? ShowDialog();
    }
}
