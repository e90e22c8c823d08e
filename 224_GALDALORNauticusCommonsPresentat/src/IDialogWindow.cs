namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    /// <summary>
    /// The window DialogService shows a DialogViewModel in.
    /// </summary>
    public interface IDialogWindow
    {
        object DataContext { get; set; }

        void Close();

        bool? ShowDialog();

        void ConfigureContent(object view);
    }
}
