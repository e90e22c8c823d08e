/*
 * Wraps a nodal boundary condition record. The factory decides the array layout itself and passes
 * it to the Bnbcd base, and the properties rename the node number, the degree of freedom count and
 * the fix codes.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Diagnostics;

    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

    public static class NodalBoundaryConditionsFactory
    {
        public static INodalBoundaryConditions Create(double[] data)
        {
            // A load format array starts with its own length, so a length equal to data[0] means
            // load format; for example, 8 items with data[0] = 8 give false.
            bool isSifData = data.Length != Convert.ToInt32(data[0]);

            return new NodalBoundaryConditions(data, isSifData);
        }
    }

    [DebuggerDisplay("NodeNumber = {NodeNumber}   NumberOfDegreesOfFreedom = {NumberOfDegreesOfFreedom}")]
    public class NodalBoundaryConditions : Bnbcd, INodalBoundaryConditions
    {
        public NodalBoundaryConditions(double[] data, bool isSifData) : base(data, isSifData)
        {
        }

        /// <inheritdoc />
        public int NodeNumber => Nodeno;

        /// <inheritdoc />
        public int NumberOfDegreesOfFreedom => Ndof;

        /// <inheritdoc />
        public BoundaryConditionCodes[] BoundaryConditionCodes => Fix;
    }
}
