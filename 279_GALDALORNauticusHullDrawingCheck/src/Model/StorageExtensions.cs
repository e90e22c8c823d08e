namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model
{
    /// <summary>
    /// The pack URIs of the 16x16 icons the project browser shows beside workspace items.
    /// </summary>
    internal static class StorageExtensions
    {
        internal static string GetWorkspaceIconPath(string icon) =>
            "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/" + icon + "16.png";
    }
}
