using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Tool and organisation admin flags arrive together in one call.
    /// </summary>
    public delegate void AdminRightChangedEventHandler(bool isToolAdmin, bool isOrgAdmin);
}
