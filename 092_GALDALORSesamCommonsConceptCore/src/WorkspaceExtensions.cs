using System;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Extensions to <see cref="WorkspaceBase"/>.
    /// </summary>
    public static class WorkspaceExtensions
    {
        /// <summary>
        /// Gets the current display unit for the specified type.
        /// </summary>
        /// <remarks>
        /// <para>If the type is not a quantity type this method simply returns null.</para>
        /// </remarks>
        /// <param name="workspace">This workspace.</param>
        /// <param name="fieldType">
        /// The field type. Used to determine the quantity dimension.  
        /// </param>
        /// <returns>Returns the display unit.</returns>
        public static String GetDisplayUnit(this WorkspaceBase workspace, Type fieldType)
        {
            // A null type is treated like a non-quantity type and yields no unit.
            if (fieldType == null)
            {
                return null;
            }

            // Only IQuantity types have a dimension the unit provider can resolve; anything else
            // returns null.
            if (typeof(IQuantity).IsAssignableFrom(fieldType))
            {
                // Return the saved unit for the current quantity dimension
                return workspace.GetUnitProvider().GetDisplayUnit(fieldType);
            }
            return null;
        }
    }
}
