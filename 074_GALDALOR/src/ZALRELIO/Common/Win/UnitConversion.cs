/*
 * Supplies the fixed catalogue that the unit conversion tool shows, and performs the conversions
 * it asks for. GetPhysicals gives the quantity names. GetUnits maps one of those names to its list
 * of unit strings. Convert maps the same name to a quantity type that is built from a value and a
 * source unit and then asked for the value in the target unit. The three methods are linked only
 * by the quantity name strings, which must match exactly across all of them; the class keeps no
 * state, so calls may come in any order.
 */
using System.Collections;
using System;
using GALDALOR.Brix.Scripting.Helpers;

namespace GALDALOR.ZALRELIO.Common.Win
{
    /// <summary>
    /// Summary description for UnitConversion.
    /// </summary>
    public class UnitConversion
    {
        /// <summary>
        /// Returns a new list on every call, in display order. Each entry is the key that GetUnits
        /// and Convert switch on, so renaming one here without renaming both case labels makes that
        /// quantity show no units and convert to its input unchanged.
        /// </summary>
        public ArrayList GetPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("Mass");
            al.Add("Distance");
            al.Add("Pressure");
            al.Add("Temperature");
            al.Add("Specific Volume");
            al.Add("Time");
            al.Add("Energy");
            al.Add("Force");
            al.Add("Mass Flow");
            al.Add("Enthalpy");
            al.Add("Momentum");
            al.Add("Acceleration");
            al.Add("Density");
            al.Add("Frequency");
            al.Add("Velocity");
            al.Add("Power");
            
            return al;
        }


        /// <summary>
        /// Dispatches on the exact, case-sensitive quantity name: "Mass" yields the five mass units
        /// starting with "kg", while "mass" or a null name matches no case.
        /// </summary>
        public ArrayList GetUnits(string physicalName)
        {
            switch (physicalName)
            {
                case "Mass":
                {
                    return GetMassPhysicals();
                }

                case "Distance":
                {
                    return GetLengthPhysicals();
                }

                case "Pressure":
                {
                    return GetPressurePhysicals();
                }

                case "Temperature":
                {
                    return GetTemperaturePhysicals();
                }

                case "Specific Volume":
                {
                    return GetSpecificVolumePhysicals();
                }

                case "Time":
                {
                    return GetTimePhysicals();
                }

                case "Energy":
                {
                    return GetEnergyPhysicals();
                }

                case "Force":
                {
                    return GetForcePhysicals();
                }

                case "Mass Flow":
                {
                    return GetMassFlowPhysicals();
                }

                case "Enthalpy":
                {
                    return GetEnthalpyPhysicals();
                }

                case "Momentum":
                {
                    return GetMomentumPhysicals();
                }

                case "Acceleration":
                {
                    return GetAccelerationPhysicals();
                }

                case "Density":
                {
                    return GetDensityPhysicals();
                }

                case "Frequency":
                {
                    return GetFrequencyPhysicals();
                }

                case "Velocity":
                {
                    return GetVelocityPhysicals();                    
                }
                case "Power":
                {
                    return GetPowerPhysicals();
                }
            }

            // Reached for any name not listed above, so callers get an empty list rather than null
            // and can iterate it without a check.
            return new ArrayList();
        }

        /// <summary>
        /// Builds the quantity object for the chosen name from the input value and source unit,
        /// then reads its value in the target unit through FValue. The unit strings are passed on
        /// exactly as given, so they should come from the list GetUnits returns for the same
        /// quantity.
        /// </summary>
        public double Convert(string physicalName, 
                              string fromUnitName,
                              string toUnitName,
                              double fromValue)
        {
            // These case labels must stay in step with those in GetUnits and GetPhysicals;
            // "Distance" is the one label whose quantity type, Length, has a different name.
            switch (physicalName)
            {
                case "Mass":
                {
                    return new Mass(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Distance":
                {
                    return new Length(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Pressure":
                {
                    return new Pressure(fromValue, fromUnitName).FValue(toUnitName);                    
                }

                case "Temperature":
                {
                    return new Temperature(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Specific Volume":
                {
                    return new SpecificVolume(fromValue, fromUnitName).FValue(toUnitName);                    
                }

                case "Time":
                {
                    return new Time(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Energy":
                {
                    return new Energy(fromValue, fromUnitName).FValue(toUnitName);                    
                }

                case "Force":
                {
                    return new Force(fromValue, fromUnitName).FValue(toUnitName);                    
                }

                case "Mass Flow":
                {
                    return new MassFlow(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Enthalpy":
                {
                    return new Enthalpy(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Momentum":
                {
                    return new Momentum(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Acceleration":
                {
                    return new Acceleration(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Density":
                {
                    return new Density(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Frequency":
                {
                    return new Frequency(fromValue, fromUnitName).FValue(toUnitName);
                }

                case "Velocity":
                {
                    return new Velocity(fromValue, fromUnitName).FValue(toUnitName);
                }
                case "Power":
                {
                    return new Power(fromValue,fromUnitName).FValue(toUnitName);
                }
            }

            // An unknown quantity name is not treated as an error: the input comes back unchanged,
            // so converting 12.5 under an unlisted name returns 12.5.
            return fromValue;
        }

        /// <summary>
        /// Each unit list below is rebuilt on every call. The tool shows the first entry as the SI
        /// unit, so the order of the Add calls is part of the behaviour.
        /// </summary>
        private static ArrayList GetMassPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("kg");
            al.Add("g");
            al.Add("t");
            al.Add("lb");
            al.Add("slug");
            return al;
        }

        /// <summary>
        /// Listed for "Distance", whose conversions Convert hands to the Length type.
        /// </summary>
        private static ArrayList GetLengthPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("m");
            al.Add("mm");
            al.Add("cm");
            al.Add("km");
            al.Add("ft");
            al.Add("in");
            al.Add("thou");
            al.Add("yd");
            al.Add("mile");
            al.Add("nyd");
            al.Add("nmile");
            al.Add("here");
            return al;
        }

        /// <summary>
        /// Pressure units; the first entry, "Pa", is what the tool shows as the SI unit for this
        /// quantity.
        /// </summary>
        private static ArrayList GetPressurePhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("Pa");
            al.Add("hPa");
            al.Add("MPa");
            al.Add("kPa");
            al.Add("GPa");
            al.Add("Bar");
            al.Add("mBar");
            al.Add("psi");
            al.Add("atm");
            al.Add("mmWC");
            al.Add("mWC");
            al.Add("kWC");
            al.Add("mmHg");
            al.Add("inW");
            al.Add("inHg");
            al.Add("ftWC");
            return al;
        }

        /// <summary>
        /// "degC" comes first, so the tool reports it, not "K", as the SI unit.
        /// </summary>
        private static ArrayList GetTemperaturePhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("degC");
            al.Add("K");
            al.Add("degF");
            al.Add("degR");

            return al;
        }

        /// <summary>
        /// A single entry, so for "Specific Volume" the From and To lists both hold only "m3/kg",
        /// and every conversion has the same source and target unit.
        /// </summary>
        private static ArrayList GetSpecificVolumePhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("m3/kg");            

            return al;
        }

        /// <summary>
        /// Each string is passed to the Time type exactly as written here.
        /// </summary>
        private static ArrayList GetTimePhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("s");            
            al.Add("min");
            al.Add("h");
            al.Add("day");
            al.Add("week");
            al.Add("year");

            return al;
        }

        /// <summary>
        /// Entries such as "ft lb" contain a space, which is kept as part of the key passed to the
        /// Energy type.
        /// </summary>
        private static ArrayList GetEnergyPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("J");
            al.Add("kJ");
            al.Add("MJ");
            al.Add("cal");
            al.Add("kcal");
            al.Add("kWh");
            al.Add("MWh");
            al.Add("ft lb");
            al.Add("BTU");
            al.Add("therm");
            
            return al;
        }

        /// <summary>
        /// "lb" also appears in the mass list; which meaning applies is decided only by the
        /// quantity name given to Convert.
        /// </summary>
        private static ArrayList GetForcePhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("N");
            al.Add("kN");
            al.Add("MN");
            al.Add("mkp");
            al.Add("kp");
            al.Add("Mp");
            al.Add("lb");

            return al;
        }


        /// <summary>
        /// "kg/s" comes first, which makes it the displayed SI unit.
        /// </summary>
        private static ArrayList GetMassFlowPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("kg/s");            
            al.Add("g/s");
            al.Add("lb/s");
            al.Add("slug/s");

            return al;
        }

        /// <summary>
        /// Per-kilogram units, except the last, which is per pound.
        /// </summary>
        private static ArrayList GetEnthalpyPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("J/kg");
            al.Add("kJ/kg");
            al.Add("MJ/kg");
            al.Add("kWh/kg");
            al.Add("MWh/kg");
            al.Add("ft lb/kg");
            al.Add("BTU/kg");
            al.Add("BTU/lb");

            return al;
        }

        /// <summary>
        /// A new instance is returned, so a caller can modify it without affecting later calls.
        /// </summary>
        private static ArrayList GetMomentumPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("kg m/s");
            al.Add("g m/s");
            al.Add("lb ft/s");
            al.Add("slug ft/s");
            return al;
        }

        /// <summary>
        /// "m/s2" comes first as the SI entry.
        /// </summary>
        private static ArrayList GetAccelerationPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("m/s2");
            al.Add("g0");
            al.Add("Gal");
            al.Add("ft/s2");
            al.Add("in/s2");
            return al;
        }

        /// <summary>
        /// "kg/m3" leads the list and is therefore the unit the tool shows as SI.
        /// </summary>
        private static ArrayList GetDensityPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("kg/m3");
            al.Add("kg/l");
            al.Add("g/ml");
            al.Add("lb/in3");
            al.Add("lb/ft3");
            al.Add("lb/gal");
            al.Add("slug/ft3");
            return al;
        }

        /// <summary>
        /// "Hz" and "s-1" are separate entries and reach the Frequency type as distinct strings.
        /// </summary>
        private static ArrayList GetFrequencyPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("Hz");
            al.Add("kHz");
            al.Add("MHz");
            al.Add("GHz");
            al.Add("rev/s");
            al.Add("rev/h");
            al.Add("s-1");
            al.Add("h-1");
            return al;
        }

        /// <summary>
        /// "km/h" and "kph" are both offered, and each reaches the Velocity type under its own
        /// spelling.
        /// </summary>
        private static ArrayList GetVelocityPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("m/s");
            al.Add("mm/s");
            al.Add("cm/s");
            al.Add("km/s");
            al.Add("km/h");
            al.Add("kph");
            al.Add("ft/s");
            al.Add("in/s");
            al.Add("miles/s");
            al.Add("mph");
            al.Add("knot");
            al.Add("mach");
            return al;
        }

        /// <summary>
        /// "J/s" comes first, so the tool shows it rather than "W" as the SI unit.
        /// </summary>
        private static ArrayList GetPowerPhysicals()
        {
            ArrayList al = new ArrayList();
            al.Add("J/s");
            al.Add("kJ/s");
            al.Add("cal/s");
            al.Add("kcal/s");
            al.Add("W");
            al.Add("kW");
            al.Add("MW");
            al.Add("GW");
            al.Add("BTU/s");
            al.Add("ft lb/s");
            return al;
        }

    }
}
