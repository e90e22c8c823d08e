/*
 * Converts unit values by way of SI units. Each private helper gives the size of one unit in
 * metres, newtons, radians, seconds or kilograms. Each Convert method multiplies by the source
 * factor and divides by the target factor, raising factors to a power for areas, volumes and time
 * squared. An enum value that has no case throws ArgumentException. Because every factor is
 * nonzero, the divisions never divide by zero.
 */
using System;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Converts values between the unit sets of Units.cs. A mass unit without a MassUnit is the one derived
    /// from force, time and length (force * time^2 / length).
    /// </summary>
    public static class UnitConverter
    {
        /// <summary>
        /// Returns the length of one unit in metres, for example 0.001 for millimetres.
        /// </summary>
        private static double Metres(LengthUnit unit)
        {
            switch (unit)
            {
                case LengthUnit.mm: return 0.001;
                case LengthUnit.cm: return 0.01;
                case LengthUnit.dm: return 0.1;
                case LengthUnit.m: return 1.0;
                case LengthUnit.inc: return 0.0254;
                case LengthUnit.ft: return 0.3048;
                default: throw new ArgumentException("Unknown length unit " + unit);
            }
        }

        private static double Newtons(ForceUnit unit)
        {
            switch (unit)
            {
                case ForceUnit.N: return 1.0;
                case ForceUnit.kN: return 1.0e3;
                case ForceUnit.MN: return 1.0e6;
                // One kilogram-force is standard gravity times one kilogram, in newtons.
                case ForceUnit.kgf: return 9.80665;
                case ForceUnit.kipf: return 4448.2216152605;
                case ForceUnit.lbf: return 4.4482216152605;
                default: throw new ArgumentException("Unknown force unit " + unit);
            }
        }

        private static double Radians(AngleUnit unit)
        {
            switch (unit)
            {
                case AngleUnit.deg: return Math.PI / 180.0;
                case AngleUnit.rad: return 1.0;
                default: throw new ArgumentException("Unknown angle unit " + unit);
            }
        }

        private static double Seconds(TimeUnit unit)
        {
            switch (unit)
            {
                case TimeUnit.s: return 1.0;
                case TimeUnit.min: return 60.0;
                case TimeUnit.hr: return 3600.0;
                default: throw new ArgumentException("Unknown time unit " + unit);
            }
        }

        private static double Kilograms(MassUnit unit)
        {
            switch (unit)
            {
                case MassUnit.kg: return 1.0;
                case MassUnit.t: return 1000.0;
                default: throw new ArgumentException("Unknown mass unit " + unit);
            }
        }

        /// <summary>
        /// Gives the mass of one force * time^2 / length unit in kilograms. For example, kN, s and
        /// m give 1000 * 1 * 1 / 1 = 1000 kg, which is one tonne.
        /// </summary>
        private static double Kilograms(ForceUnit force, TimeUnit time, LengthUnit length)
        {
            return Newtons(force) * Seconds(time) * Seconds(time) / Metres(length);
        }

        /// <summary>
        /// For example, 250 mm to metres is 250 * 0.001 / 1 = 0.25.
        /// </summary>
        public static double ConvertLength(double value, LengthUnit from, LengthUnit to) => value * Metres(from) / Metres(to);

        public static double ConvertForce(double value, ForceUnit from, ForceUnit to) => value * Newtons(from) / Newtons(to);

        public static double ConvertAngle(double value, AngleUnit from, AngleUnit to) => value * Radians(from) / Radians(to);

        public static double ConvertTime(double value, TimeUnit from, TimeUnit to) => value * Seconds(from) / Seconds(to);

        /// <summary>
        /// For example, 1 kN·s²/m converted to tonnes gives 1 * 1000 / 1000 = 1.
        /// </summary>
        public static double ConvertMass(double value, ForceUnit fromForce, TimeUnit fromTime, LengthUnit fromLength, MassUnit to)
            => value * Kilograms(fromForce, fromTime, fromLength) / Kilograms(to);

        public static double ConvertMass(double value, MassUnit from, ForceUnit toForce, TimeUnit toTime, LengthUnit toLength)
            => value * Kilograms(from) / Kilograms(toForce, toTime, toLength);

        /// <summary>
        /// The time factor is squared on both sides. For example, 9810 mm/s² to m/s² is 9810 *
        /// 0.001 / 1 = 9.81.
        /// </summary>
        public static double ConvertAcceleration(double value, LengthUnit fromLength, TimeUnit fromTime, LengthUnit toLength, TimeUnit toTime)
            => value * (Metres(fromLength) / Math.Pow(Seconds(fromTime), 2)) / (Metres(toLength) / Math.Pow(Seconds(toTime), 2));

        /// <summary>
        /// Area is length squared on both sides. For example, 1 kN/m² to N/mm² gives 1 * 1000 / (1
        /// / 1e-6) = 0.001.
        /// </summary>
        public static double ConvertPressure(double value, LengthUnit fromLength, ForceUnit fromForce, LengthUnit toLength, ForceUnit toForce)
            => value * (Newtons(fromForce) / Math.Pow(Metres(fromLength), 2)) / (Newtons(toForce) / Math.Pow(Metres(toLength), 2));

        /// <summary>A pressure per length (force / length^3), as a pressure gradient.</summary>
        public static double ConvertPressureFactor(double value, LengthUnit fromLength, ForceUnit fromForce, LengthUnit toLength, ForceUnit toForce)
            => value * (Newtons(fromForce) / Math.Pow(Metres(fromLength), 3)) / (Newtons(toForce) / Math.Pow(Metres(toLength), 3));

        /// <summary>
        /// The ratio is cubed once. For example, 1 m³ to dm³ gives (1 / 0.1)^3 = 1000.
        /// </summary>
        public static double ConvertVolume(double value, LengthUnit from, LengthUnit to) => value * Math.Pow(Metres(from) / Metres(to), 3);

        /// <summary>
        /// For example, 1 kN·m to N·mm gives 1 * 1000 * 1 / (1 * 0.001) = 1e6.
        /// </summary>
        public static double ConvertMoment(double value, LengthUnit fromLength, ForceUnit fromForce, LengthUnit toLength, ForceUnit toForce)
            => value * Newtons(fromForce) * Metres(fromLength) / (Newtons(toForce) * Metres(toLength));

        public static double ConvertForcePerLength(double value, ForceUnit fromForce, LengthUnit fromLength, ForceUnit toForce, LengthUnit toLength)
            => value * (Newtons(fromForce) / Metres(fromLength)) / (Newtons(toForce) / Metres(toLength));

        /// <summary>
        /// fromLength serves both the derived mass and the volume. For example, 1 kN·s²/m⁴ to t/m³
        /// gives (1000 / 1) / (1000 / 1) = 1.
        /// </summary>
        public static double ConvertDensity(double value, ForceUnit fromForce, TimeUnit fromTime, LengthUnit fromLength, MassUnit toMass, LengthUnit toLength)
            => value * (Kilograms(fromForce, fromTime, fromLength) / Math.Pow(Metres(fromLength), 3)) / (Kilograms(toMass) / Math.Pow(Metres(toLength), 3));

        public static double ConvertDensity(double value, MassUnit fromMass, LengthUnit fromLength, ForceUnit toForce, TimeUnit toTime, LengthUnit toLength)
            => value * (Kilograms(fromMass) / Math.Pow(Metres(fromLength), 3)) / (Kilograms(toForce, toTime, toLength) / Math.Pow(Metres(toLength), 3));

        /// <summary>
        /// Both sides use derived mass units, each divided by its own length cubed.
        /// </summary>
        public static double ConvertDensity(double value, ForceUnit fromForce, TimeUnit fromTime, LengthUnit fromLength, ForceUnit toForce, TimeUnit toTime, LengthUnit toLength)
            => value * (Kilograms(fromForce, fromTime, fromLength) / Math.Pow(Metres(fromLength), 3)) / (Kilograms(toForce, toTime, toLength) / Math.Pow(Metres(toLength), 3));
    }
}
