/*
 * Declares three arrow directions with descriptions, where Right and Left take opposite signs
 * around zero.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    public enum ArrowDirectionEnum
    {
        [Description("Right")]
        Right = -1,
        [Description("No")]
        No = 0,
        [Description("Left")]
        Left = 1
    }
}
