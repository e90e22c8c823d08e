using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Delegate method for handling the ResumeLayout event while refreshing the Layout.
    /// </summary>
    public delegate void ResumeLayoutEventHandler();
}
