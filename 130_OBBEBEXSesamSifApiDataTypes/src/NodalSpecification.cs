/*
 * Wraps a node record, choosing the SIF or the load format layout by comparing the array length
 * with data[0]. It exposes the internal and external node numbers, the degree of freedom count and
 * the degree of freedom code from the Gnode base.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Diagnostics;

    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

    public static class NodalSpecificationFactory
    {
        public static INodalSpecification Create(double[] data)
        {
            bool isSifData = data.Length != Convert.ToInt32(data[0]);

            return new NodalSpecification(data, isSifData);
        }
    }

    [DebuggerDisplay("ExternalNodeNumber = {ExternalNodeNumber}   NodeNumber = {NodeNumber}   NumberOfDegreesOfFreedom = {NumberOfDegreesOfFreedom}   DegreesOfFreedom = {DegreesOfFreedom}")]
    public class NodalSpecification : Gnode, INodalSpecification
    {
        public NodalSpecification(double[] data, bool isSifData) : base(data, isSifData)
        {
        }

        public int NodeNumber => Nodeno;

        public int ExternalNodeNumber => Nodex;

        public int NumberOfDegreesOfFreedom => Ndof;

        /// <summary>
        /// Odof is cast to the enum without a range check, so a value the enum does not list passes
        /// through as a bare number.
        /// </summary>
        public DegreesOfFreedomCode DegreesOfFreedom => (DegreesOfFreedomCode)Odof;
    }
}
