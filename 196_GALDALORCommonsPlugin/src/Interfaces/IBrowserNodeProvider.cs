namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Supplies the node to show in the workspace browser tree.
    /// </summary>
    public interface IBrowserNodeProvider
    {
        /// <summary>Returns the browser node.</summary>
        /// <returns></returns>
        IBrowserNode GetBrowserNode();
    }
}
