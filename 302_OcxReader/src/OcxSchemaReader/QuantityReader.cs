using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader.Tools;
using OCX_Schema.ocx;
using OCX_Schema.unitsml;
using System;
using System.Collections.Generic;
using System.Linq;
using ConceptModel = OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// The quantity reader reading the OCX Quantity object into typed Quantities.
    /// </summary>
    public class QuantityReader : OcxSchemaReaderBase
    {
        #region Constructor

        /// <summary>
        /// The multiplier cache starts empty for each QuantityReader instance, so cached values are
        /// never shared between instances.
        /// </summary>
        public QuantityReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : 
            base(dexDocumentContainer, factory)
        {
            UnitReader = ReaderFactory.Create<UnitReader>();
            // This cache maps a unit name from the document to its multiplier to base units. It
            // fills only for units that are defined through root units.
            ToBaseUnitMultipliers = new Dictionary<string, double>();
            ToSiConverter = new OcxToSiUnitConverter();
        }

        #endregion

        #region Constants and Variables

        private OcxToSiUnitConverter ToSiConverter { get; } 
        private const double ToMegaMultiplier = 0.000001;
        private UnitReader UnitReader { get; }
        private const double ToKiloMultiplier = 0.001;
        /// <summary>
        /// This factor converts metres to millimetres; the prefix table also uses it as the k
        /// factor.
        /// </summary>
        private const double ToMilliMultiplier = 1000.0;

        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(Quantity_T).ToString();
        }

        protected override string ErrorMessageObjectType()
        {
            return "Quantity";
        }

        #endregion

        #region Reading methods
        /// <summary>
        /// Returns the length in meter for the given Quantity.
        /// </summary>
        /// <param name="quantity">The OCX Quantity object.</param>
        /// <returns>The length in meter.</returns>
        public double ReadLengthInMeters(Quantity_T quantity)
        {
            return ReadInBaseUnits(quantity);
        }

        /// <summary>
        /// Returns the angle in radians for the given Quantity.
        /// </summary>
        /// <param name="quantity">The OCX Quantity object.</param>
        /// <returns>The angle in radians.</returns>
        public double ReadAngleInRad(Quantity_T quantity)
        {
            return ReadInBaseUnits(quantity);
        }

        /// <summary>
        /// Returns the angle in degrees for the given Quantity.
        /// </summary>
        /// <param name="quantity">The OCX Quantity object.</param>
        /// <returns>The angle in degrees.</returns>
        public double ReadAngleInDeg(Quantity_T quantity)
        {
            // The base-unit value is multiplied by 180/PI, so an input of PI gives 180.
            return ReadInBaseUnits(quantity) * 180.0 / Math.PI;
        }

        public Func<Quantity_T, double> ReadLengthInMetersAction => ReadLengthInMeters;

        /// <summary>
        /// Returns the length in millimeter for the given Quantity.
        /// </summary>
        /// <param name="quantity">The OCX Quantity object.</param>
        /// <returns>The length in millimeter.</returns>
        public double ReadLengthInMillimeters(Quantity_T quantity)
        {
            // The length is converted to metres first and then scaled, so for example 2.5 m
            // becomes 2500.0.
            return ReadLengthInMeters(quantity) * ToMilliMultiplier;
        }

        public Func<Quantity_T, double> ReadLengthInMillimetersAction => ReadLengthInMillimeters;
        
        public Func<Quantity_T, double> ReadAngleInDegAction => ReadAngleInDeg;
        public Func<Quantity_T, double> ReadAngleInRadAction => ReadAngleInRad;
        
        public Func<Quantity_T, double> ReadAreaInMetersAction => ReadAreaInMeters;
        
        /// <summary>
        /// Dimensionless and inertia quantities are returned as plain base-unit values with no
        /// further scaling.
        /// </summary>
        public Func<Quantity_T, double> ReadDimensionlessAction => ReadInBaseUnits;
        
        public Func<Quantity_T, double> ReadInertiaInKgM2Action => ReadInBaseUnits;

        /// <summary>
        /// Returns the area in square meter for the given Quantity.
        /// </summary>
        /// <param name="quantity">The OCX Quantity object.</param>
        /// <returns>The area in square meter.</returns>
        public double ReadAreaInMeters(Quantity_T quantity)
        {
            return ReadInBaseUnits(quantity);
        }

        /// <summary>
        /// Returns the mass in kilogram for the given Quantity.
        /// </summary>
        /// <param name="quantity">The OCX Quantity object.</param>
        /// <returns>The mass in kilogram.</returns>
        public double ReadMassInKg(Quantity_T quantity)
        {
            return ReadInBaseUnits(quantity);
        }
        
        /// <summary>
        /// Returns the mass in tonne for the given Quantity.
        /// </summary>
        /// <param name="quantity">The OCX Quantity object.</param>
        /// <returns>The mass in tonne.</returns>
        public double ReadMassInT(Quantity_T quantity)
        {
            // The value is converted to kilograms first and then scaled by 0.001, so for example
            // 1500 kg becomes 1.5 t.
            return ReadInBaseUnits(quantity) * ToKiloMultiplier;
        }
        
        /// <summary>
        /// Returns the pressure in megapascal for the given Quantity.
        /// </summary>
        /// <param name="quantity">The OCX Quantity object.</param>
        /// <returns>The pressure in megapascal.</returns>
        public double ReadPressureInMPa(Quantity_T quantity)
        {
            // The value is converted to base units first and then scaled by 1e-6, so for example
            // 2.0e8 becomes 200.0.
            return ReadInBaseUnits(quantity) * ToMegaMultiplier;
        }

        public Func<Quantity_T, double> ReadPressureInMPaAction => ReadPressureInMPa;

        public Func<Quantity_T, double> ReadMassInKgAction => ReadMassInKg;

        public Func<Quantity_T, double> ReadMassInTAction => ReadMassInT;        

        public Func<Quantity_T, double> ReadDensityInSIAction => ReadDensityInSI;

        /// <summary>
        /// Returns the velocity in knots for the given Quantity.
        /// </summary>
        /// <param name="quantity">The OCX Quantity object.</param>
        /// <returns>The velocity in knots.</returns>
        public double ReadVelocityInKnots(Quantity_T quantity)
        {
            // The value is converted to base units and then divided by the SI multiplier of a
            // knot.
            var unitValue = ReadInBaseUnits(quantity);
            var converter = new OcxToSiUnitConverter();
            return unitValue / converter.ToSiMultiplier("knot");
        }

        public Func<Quantity_T, double> ReadVelocityInKnotsAction => ReadVelocityInKnots;

        /// <summary>
        /// Returns the density in SI units.
        /// </summary>
        /// <param name="quantity">The DEX Quantity object.</param>
        /// <returns>The density in kg/m3.</returns>
        private double ReadDensityInSI(Quantity_T quantity)
        {
            return ReadInBaseUnits(quantity);
        }

        /// <summary>
        /// Keeps the raw number and the unit name as they are, with no conversion applied.
        /// </summary>
        private ConceptModel.Quantity ReadQuantity(Quantity_T quantity)
        {
            return new ConceptModel.Quantity
            {
                NumericValue = quantity.numericvalue.Value,
                Unit = UnitReader.ReadUnitName(quantity.unit.Value),
            };
        }

        public Func<Quantity_T, ConceptModel.Quantity> ReadQuantityAction => ReadQuantity;
        #endregion
        private Dictionary<string, double> ToBaseUnitMultipliers { get; }

        /// <summary>
        /// Converts a quantity into base units. A unit found in the cache is used directly. A unit
        /// without root units is converted by its name. Otherwise a multiplier is built from the
        /// root units and cached.
        /// </summary>
        private double ReadInBaseUnits(Quantity_T quantity)
        {
            var ocxUnitName = quantity.unit.Value;
            var ocxQuantityUnit = UnitReader.ReadUnit(ocxUnitName);
            // The cache lookup uses the unit name from the document, so the same unit under two
            // different names is cached twice.
            var quantityAmount = quantity.numericvalue.Value;

            // Check if conversion has been maned in the dictionary
            if (ToBaseUnitMultipliers.TryGetValue(ocxUnitName, out var multiplier))
            {
                return quantityAmount * multiplier;
            }

            // Handle non derived units as root units are not defined.
            if (RootUnitNotDefined(ocxQuantityUnit))
            {
                // Multipliers for units converted by name are not cached, so they are looked up
                // again on every call.
                quantityAmount *= ToSiConverter.ToSiMultiplier(ocxQuantityUnit.UnitName.First.Value);
                return quantityAmount;
            }

            // Compute and add multiplier to convert to SI.
            multiplier = 1.0;
            // Each root unit multiplies into the running product, so a compound unit is the
            // product of its parts.
            foreach (var rootUnit in ocxQuantityUnit.RootUnits.First.EnumeratedRootUnit.Cast<EnumeratedRootUnitType>())
            {
                ComputeMultiplierToBaseUnit(rootUnit, ref multiplier);
            }

            // Add multiplier to Dictionary to be re-used.
            ToBaseUnitMultipliers.Add(ocxUnitName, multiplier);

            return quantityAmount * multiplier;
        }

        /// <summary>
        /// Folds one root unit into the running multiplier.
        /// </summary>
        private void ComputeMultiplierToBaseUnit(EnumeratedRootUnitType rootUnit, ref double multiplier)
        {
            if (ToBaseUnitMultipliers.TryGetValue(rootUnit.unit.Value, out var recallRootUnitMultiplier))
            {
                multiplier = multiplier * recallRootUnitMultiplier;
            }
            else
            {
                // The root unit's own SI factor is applied only when no cached multiplier was
                // found above.
                multiplier = multiplier * ToSiConverter.ToSiMultiplier(rootUnit.unit.Value);
            }
            var prefixMultiplier = 1.0;
            // A prefix factor is taken into account only when the root unit has a prefix.
            if (rootUnit.prefix.Exists())
            {
                prefixMultiplier *= GetPrefixMultiplier(rootUnit.prefix.EnumerationValue);
            }

            if (rootUnit.powerNumerator.Exists())
            {
                // The prefix factor is raised to the power numerator when a power numerator is
                // present.
                multiplier = multiplier * Math.Pow(prefixMultiplier, rootUnit.powerNumerator.Value);
            }
            else
            {
                multiplier = multiplier * prefixMultiplier;
            }
        }

        /// <summary>
        /// Returns true when the unit has no root unit list or when that list holds no enumerated
        /// root unit.
        /// </summary>
        private static bool RootUnitNotDefined(UnitType ocxUnit)
        {
            return !ocxUnit.RootUnits.Exists || !ocxUnit.RootUnits.First.EnumeratedRootUnit.Exists;
        }

        /// <inheritdoc cref="prefixType.EnumValues"/>
        /// <summary>
        /// Get the prefix multiplier to be applied.
        /// <p>Should only be used for direct root units, not for compound units.</p>
        /// </summary>
        private double GetPrefixMultiplier(prefixType.EnumValues prefixEnumerationValue)
        {
            // Any prefix not listed below throws ArgumentOutOfRangeException.
            switch (prefixEnumerationValue)
            {
                case prefixType.EnumValues.eG:
                    return 1.0E+09;
                case prefixType.EnumValues.eM:
                    return 1.0E+06;
                case prefixType.EnumValues.ek:
                    return ToMilliMultiplier;
                case prefixType.EnumValues.eh:
                    return 100;
                case prefixType.EnumValues.ec:
                    return 1.0E-02;
                case prefixType.EnumValues.em2:
                    return ToKiloMultiplier;
                default:
                    throw new ArgumentOutOfRangeException(nameof(prefixEnumerationValue), prefixEnumerationValue, null);
            }
        }
    }
}
