using System;

namespace GALDALOR.NMCP.Common.Graphics
{
    /// <summary>
    /// Names the shaft line object (by its id) that was moved or hovered, and the x position it was moved to.
    /// </summary>
    public class ShaftModellerEventArgs : EventArgs
    {
        public ShaftModellerEventArgs(Guid oid, double xPosition)
        {
            this.Oid = oid;
            this.XPosition = xPosition;
        }

        public Guid Oid { get; }

        public double XPosition { get; }
    }
}
