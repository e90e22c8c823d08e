using GALDALOR.NMCP.Common.Logger;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Internal delegate used for notification when a behavior is toggled<br />
    /// </summary>
    internal delegate void BehaviorEnabledChangedEventHandler();
    /// <summary>
    /// Handler signature for commit or cancel of a cell edit.
    /// </summary>
    public delegate void CommitOrCancelCellEditEventHandler(object sender, CommitOrCancelCellEditEventArgs e);
}
