using System;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    /// <summary>
    /// Node event of the DrawingHotSpot control: the node's id, its position and its index in the
    /// node list (-1 when no node is selected).
    /// </summary>
    public class DrawingHotSpotEventArgs : EventArgs
    {
        public DrawingHotSpotEventArgs(int index)
        {
            Index = index;
        }

        public DrawingHotSpotEventArgs(Guid oid, float x, float y, int index)
        {
            Oid = oid;
            X = x;
            Y = y;
            Index = index;
        }

        public Guid Oid { get; private set; }
        public float X { get; private set; }
        public float Y { get; private set; }
        public int Index { get; private set; }
    }
}
