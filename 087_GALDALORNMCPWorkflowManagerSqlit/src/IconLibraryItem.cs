using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// ReplaceIcon currently does nothing.
    /// </summary>
    public class IconLibraryItem : IIconLibraryItem
    {
        #region Public Methods

        public void ReplaceIcon(string file)
        {
        }
        #endregion
    }
}
