// Stand-in for the QuantityTypes library (namespace QuantityTypes): registration of a whole set of units at once.
using System;
using System.Linq;

namespace QuantityTypes
{
    public static class UnitProviderExtensions
    {
        /// <summary>
        /// Registers the units of every quantity type in the assembly that holds the given type, so
        /// typeof(Length) registers all the quantity types of this library.
        /// </summary>
        public static void RegisterUnits(this UnitProvider unitProvider, Type type)
        {
            foreach (var quantityType in type.Assembly.GetTypes().Where(t => t.IsValueType && typeof(IQuantity).IsAssignableFrom(t)))
            {
                unitProvider.RegisterUnits(quantityType);
            }
        }
    }
}
