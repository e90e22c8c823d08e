namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    ///     Interface implemented by folder dialog service.
    /// </summary>
    public interface IFolderDialogService
    {
        string SelectedPath { get; set; }

        bool? ShowDialog();
    }
}
