using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    ///  Delegate method for handling the SuspendLayout event while refreshing the Layout.
    /// </summary>
    public delegate void SuspendLayoutEventHandler();
}
