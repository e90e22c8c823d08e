/*
 * Wraps a nodal coordinate record, exposing the node number and X, Y, Z as read by the Gcoord
 * base.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Diagnostics;

    public static class NodalCoordinatesFactory
    {
        public static INodalCoordinates Create(double[] data)
        {
            // This is the same layout test the other node factories use: the array is treated as
            // SIF unless its length equals the count in data[0], and an empty array throws.
            bool isSifData = data.Length != Convert.ToInt32(data[0]);

            return new NodalCoordinates(data, isSifData);
        }
    }

    [DebuggerDisplay("NodeNumber = {NodeNumber}   X = {X}   Y = {Y}   Z = {Z}")]
    public class NodalCoordinates : Gcoord, INodalCoordinates
    {
        public NodalCoordinates(double[] data, bool isSifData) : base(data, isSifData)
        {
        }

        public int NodeNumber => Nodeno;

        public double X => Xcoord;

        public double Y => Ycoord;

        public double Z => Zcoord;
    }
}
