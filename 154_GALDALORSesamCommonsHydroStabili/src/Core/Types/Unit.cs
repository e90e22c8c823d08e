using System;
using System.Linq;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Types
{
    /// <summary>
    /// The kinds of unit a value of the rules is given in: angles in radians and lengths in metres internally, angles in
    /// degrees in the manual (the rule texts).
    /// </summary>
    public enum UnitType
    {
        Length,
        Angle,
    }

    /// <summary>
    /// A value of the unit made of the given unit types, converted to the manual's units of another product of unit types.
    /// </summary>
    public class Unit
    {
        private readonly double value;
        private readonly UnitType[] units;

        private Unit(double value, UnitType[] units)
        {
            this.value = value;
            this.units = units;
        }

        public static Unit Convert(double value, params UnitType[] units) => new Unit(value, units);

        /// <summary>
        /// The value in the manual's units of the product of the unit types: each angle of the target counts in degrees, each
        /// angle of the source in radians.
        /// </summary>
        public double To(params UnitType[] units) =>
            value * Math.Pow(180 / Math.PI, units.Count(u => u == UnitType.Angle) - this.units.Count(u => u == UnitType.Angle));
    }
}
