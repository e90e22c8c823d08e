/*
 * Wraps a nodal transformation record and chooses the SIF or load format layout from the array
 * length, as the other node factories do. The node number comes from Transno, and the two matrix
 * properties call base methods on every read rather than storing arrays.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Diagnostics;

    public static class NodalTransformationFactory
    {
        public static INodalTransformation Create(double[] data)
        {
            bool isSifData = data.Length != Convert.ToInt32(data[0]);

            return new NodalTransformation(data, isSifData);
        }
    }

    [DebuggerDisplay("NodeNumber = {NodeNumber}   C11 = {C11}   C21 = {C21}   C31 = {C31}   C12 = {C12}   C22 = {C22}   C32 = {C32}   C13 = {C13}   C23 = {C23}   C33 = {C33}")]
    public class NodalTransformation : Bntrcos, INodalTransformation
    {
        public NodalTransformation(double[] data, bool isSifData) : base(data, isSifData)
        {
        }

        public int NodeNumber => Transno;

        public double[] GlobalToLocalTransformation => GetTransformation();

        public double[] LocalToGlobalTransformation => GetTransposedTransformation();
    }
}
