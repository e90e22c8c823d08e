/*
 * Keeps one process-wide unit-preferences object for display formatting and a fixed table of the
 * units allowed for each quantity category. Load runs once: it calls UnitLoader.Load, registers
 * the extra Stress and Pressure units with the lookup cache, fills the category table, and then
 * reads the saved XML settings file or builds defaults from the table. The lookup and formatting
 * helpers find a UnitSetting by category name and hand formatting to it, falling back to the
 * quantity's own formatting when no setting matches. Save and GetCopiedUnitSettings write or clone
 * the same shared settings object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// Every member is static, so the category table and the active settings are shared by the
    /// whole process. The category-name constants below are both the dictionary keys and the
    /// UnitSetting.Name values used for lookups.
    /// </summary>
    public static class UnitSettingMgr
    {
        /// <summary>
        /// Gets the name of the viscosity.
        /// </summary>
        /// <value>
        /// The name of the viscosity.
        /// </value>
        public const string Viscosity = "Viscosity";

        /// <summary>
        /// The area string
        /// </summary>
        public const string AreaStr = "Area";

        /// <summary>
        /// The bending moment
        /// </summary>
        public const string BendingMoment = "Bending moment";

        /// <summary>
        /// The bending stress
        /// </summary>
        public const string BendingStress = "Bending stress";

        /// <summary>
        /// The density
        /// </summary>
        public const string Density = "Density";

        /// <summary>
        /// The distributed load string
        /// </summary>
        public const string DistributedLoadStr = "DistributedLoad";

        /// <summary>
        /// The water density
        /// </summary>
        public const string WaterDensity = "Density (water)";

        /// <summary>
        /// The oil density
        /// </summary>
        public const string OilDensity = "Density (oil)";

        /// <summary>
        /// The elastic and shear modulus
        /// </summary>
        public const string ElasticAndShearModulus = "Elastic and shear modulus";

        /// <summary>
        /// The force and loads
        /// </summary>
        public const string ForceAndLoads = "Forces and loads";

        /// <summary>
        /// The length very small
        /// </summary>
        public const string LengthVerySmall = "Length (very small)";

        /// <summary>
        /// The length small
        /// </summary>
        public const string LengthSmall = "Length (small)";

        /// <summary>
        /// The length large
        /// </summary>
        public const string LengthLarge = "Length (large)";

        /// <summary>
        /// The mass string
        /// </summary>
        public const string MassStr = "Mass";

        /// <summary>
        /// The mass moment of inertia string
        /// </summary>
        public const string MassMomentOfInertiaStr = "Mass moment of inertia";

        /// <summary>
        /// The rational speed string
        /// </summary>
        public const string RationalSpeedStr = "Rotational speed";

        /// <summary>
        /// The stiffness bending
        /// </summary>
        public const string StiffnessBending = "Stiffness (bending)";

        /// <summary>
        /// The stiffness pedestal
        /// </summary>
        public const string StiffnessPedestal = "Stiffness (pedestal)";

        /// <summary>
        /// The stiffness reaction influence number
        /// </summary>
        public const string StiffnessReactionInfluenceNumber = "Stiffness (reaction influence number)";

        /// <summary>
        /// The pressure string
        /// </summary>
        public const string PressureStr = "Pressure";

        /// <summary>
        /// The psi unit
        /// </summary>
        [UnitName("psi")]
        public static readonly Pressure psiPressure = 1.0 * Pressure.PoundPerSquareInch;


        /// <summary>
        /// The GPa unit
        /// </summary>
        [UnitName("GPa")] public static readonly Stress GPa = new Stress(1e9);

        /// <summary>
        /// The MPa unit
        /// </summary>
        [UnitName("MPa")] public static readonly Stress MPa = new Stress(1e6);

        /// <summary>
        /// The kPa unit
        /// </summary>
        [UnitName("kPa")] public static readonly Stress kPa = new Stress(1e3);

        /// <summary>
        /// The psi unit
        /// </summary>
        [UnitName("psi")] public static readonly Stress psi = 1.0 * Stress.PoundPerSquareInch;

        /// <summary>
        /// Maps each category name to its selectable units in display order. GetDefaultUnitSettings
        /// picks defaults by position in these lists, so reordering a list changes the default unit
        /// for that category.
        /// </summary>
        private static readonly Dictionary<string, IList<Quantity>> _dictionaryUnits =
            new Dictionary<string, IList<Quantity>>();

        /// <summary>
        /// The custom
        /// </summary>
        public const string Custom = "Custom";

        /// <summary>
        /// The slope uint
        /// </summary>
        public const string SlopeStr = "Slope";

        /// <summary>
        /// Guards Load so its steps run only once. It is set only at the end of Load, so a Load
        /// that throws part way leaves it false and the next call repeats every step.
        /// </summary>
        private static bool _isLoaded;
        /// <summary>
        /// The active settings. FindUnitSetting reads this field directly, so it must have been set
        /// by Load or by reading Current before any lookup; otherwise the lookup dereferences null.
        /// </summary>
        private static UnitSettings _unitSettings;

        /// <summary>
        /// Loads the specified is unit testing.
        /// </summary>
        /// <param name="isUnitTesting">if set to <c>true</c> [is unit testing].</param>
        public static void Load(bool isUnitTesting = false)
        {
            // Repeated calls return here. This matters because Init uses Dictionary.Add, which
            // throws on a key that is already present.
            if (_isLoaded)
            {
                return;
            }

            // Runs the Brix unit loading before anything here relies on unit names. The
            // registration and the default settings below both depend on names resolved through
            // that library.
            UnitLoader.Load();

            // These four Stress instances and the Pressure psi instance are declared in this class
            // rather than in their unit types. Registering them lets their names resolve through
            // UnitLookupCache.
            RegisterSaUnit(GPa, "GPa");
            RegisterSaUnit(MPa, "MPa");
            RegisterSaUnit(kPa, "kPa");
            RegisterSaUnit(psi, "psi");
            // Uses the same name as the Stress psi above. The two are instances of different
            // quantity types.
            RegisterSaUnit(psiPressure, "psi");
            // Must run before settings are built, because GetDefaultUnitSettings reads entries
            // from the table that Init fills.
            Init();
            // In test mode the settings file is not read. Tests always get the built-in defaults.
            if (isUnitTesting)
            {
                _unitSettings = GetDefaultUnitSettings();
            }
            else
            {
                // The file name embeds VersionService.GetVersionInfo(), so each version reads and
                // writes its own file and does not see settings saved by another version.
                var settingsFile = GetUnitSettingsFile();
                // A saved file replaces the defaults entirely. Any category missing from the file
                // has no UnitSetting, so the helpers below fall back to the quantity's own
                // formatting for it.
                _unitSettings = File.Exists(settingsFile)
                                    ? ObjectXMLSerializer<UnitSettings>.Load(settingsFile)
                                    : GetDefaultUnitSettings();
            }

            // Set only after settings are in place, so a throw during deserialization leaves Load
            // able to run again.
            _isLoaded = true;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Changes made by callers in this assembly affect
        /// the lists that GetDefaultUnitSettings indexes.
        /// </summary>
        internal static Dictionary<string, IList<Quantity>> DictionaryUnits => _dictionaryUnits;

        /// <summary>
        /// Adds a unit name to the Brix lookup cache for an instance the library does not already
        /// name.
        /// </summary>
        private static void RegisterSaUnit<T>(T desiredUnit, string unit) where T : Quantity
        {
            // A null name means the lookup has no entry for this instance. Instances that already
            // resolve to a name are left alone, so an existing registration is not overwritten.
            if (desiredUnit.GetUnitName() == null)
            {
                // Registers under the given string. For example, the Stress instance built from
                // 1e6 becomes known as "MPa".
                UnitLookupCache.RegisterUnit(unit, desiredUnit);
            }
        }

        /// <summary>
        /// Fills the category table; it must be called only once because Add throws on duplicate
        /// keys. Each list's order is the display order of choices and also the position scheme
        /// used by the defaults.
        /// </summary>
        private static void Init()
        {
            // KilonewtonMeter is at position 1, which GetDefaultUnitSettings picks as the
            // bending-moment default.
            _dictionaryUnits.Add(BendingMoment,
                                 new List<Quantity>
                                 {
                                     MomentOfForce.NewtonMeter, MomentOfForce.KilonewtonMeter,
                                     MomentOfForce.PoundforceFoot, MomentOfForce.PoundforceInch
                                 });
            // Mixes library Stress units with the locally declared kPa, MPa and psi instances. MPa
            // at position 2 is the default.
            _dictionaryUnits.Add(BendingStress,
                                 new List<Quantity>
                                 {
                                     Stress.Pascal, kPa, MPa, Stress.KilopoundPerSquareInch, psi
                                 });

            _dictionaryUnits.Add(Density,
                                 new List<Quantity>
                                 {
                                     MassDensity.KilogramPerMeterCubed, MassDensity.KilogramPerdmCubed,
                                     MassDensity.PoundPerFootCubed, MassDensity.PoundPerGallon, MassDensity.PoundPerInchCubed
                                 });

            _dictionaryUnits.Add(DistributedLoadStr,
                                 new List<Quantity>
                                 {
                                     DistributedLoad.NewtonPerMeter, DistributedLoad.KiloNewtonPerMeter
                                 });

            // GPa is added only for moduli. Position 3, which is GPa, is the default here.
            _dictionaryUnits.Add(ElasticAndShearModulus,
                                 new List<Quantity>
                                 {
                                     Stress.Pascal, kPa, MPa, GPa,
                                     Stress.KilopoundPerSquareInch, psi
                                 });
            _dictionaryUnits.Add(ForceAndLoads,
                                 new List<Quantity>
                                 {
                                     Force.Newton, Force.Kilonewton, Force.Poundforce,
                                     Force.Kipforce, Force.Kilogramforce
                                 });
            // The three length categories share the same choices. They differ only in the default
            // decimals set in GetDefaultUnitSettings: 3, 1 and 0 for very small, small and large.
            _dictionaryUnits.Add(LengthVerySmall,
                                 new List<Quantity>
                                 {
                                     Length.Millimeter, Length.Centimeter, Length.Decimeter, Length.Foot,
                                     Length.Inch, Length.Kilometer, Length.Meter
                                 });

            _dictionaryUnits.Add(LengthSmall,
                                 new List<Quantity>
                                 {
                                     Length.Millimeter, Length.Centimeter, Length.Decimeter, Length.Foot,
                                     Length.Inch, Length.Kilometer, Length.Meter
                                 });

            _dictionaryUnits.Add(LengthLarge,
                                 new List<Quantity>
                                 {
                                     Length.Millimeter, Length.Centimeter, Length.Decimeter, Length.Foot,
                                     Length.Inch, Length.Kilometer, Length.Meter
                                 });

            _dictionaryUnits.Add(MassStr,
                                 new List<Quantity>
                                 {
                                     Mass.Kilogram, Mass.Gram, Mass.Kips, Mass.Pound, Mass.Slug, Mass.Ton,
                                     Mass.Tonne
                                 });

            _dictionaryUnits.Add(MassMomentOfInertiaStr,
                                 new List<Quantity>
                                 {
                                     MassMomentOfInertia.KilogramMeterSquared,
                                     MassMomentOfInertia.PoundFootSquared,
                                     MassMomentOfInertia.PoundforceInchSecondSquared,
                                     MassMomentOfInertia.PoundInchSquared
                                 });

            // Only rpm is offered for rotational speed, so the default at position 0 is rpm.
            _dictionaryUnits.Add(RationalSpeedStr,
                                 new List<Quantity>
                                 {
                                     RotationalSpeed.rpm
                                 });

            _dictionaryUnits.Add(StiffnessBending,
                                 new List<Quantity>
                                 {
                                     RotationalStiffness.NewtonMeterPerRadian,
                                     RotationalStiffness.KilonewtonMeterPerRadian,
                                     RotationalStiffness.InchPoundForcePerRadian
                                 });

            _dictionaryUnits.Add(StiffnessPedestal,
                               new List<Quantity>
                               {
                                   TranslationalStiffness.NewtonPerMeter,
                                   TranslationalStiffness.KilonewtonPerMeter                                   
                               });
            _dictionaryUnits.Add(StiffnessReactionInfluenceNumber,
                             new List<Quantity>
                               {
                                   ReactionInfluenceNumber.NewtonPerMillimeter,
                                   ReactionInfluenceNumber.KilonewtonPerMillimeter                                   
                               });

            // Uses the Pressure psi instance rather than the Stress one so that every entry in
            // this list is a Pressure. kPa and MPa, however, are the Stress instances. Bar at
            // position 0 is the default.
            _dictionaryUnits.Add(PressureStr,
                                 new List<Quantity>
                                 {
                                     Pressure.Bar, Pressure.Atmosphere, Pressure.Pa, kPa,
                                     MPa, Pressure.KilopoundPerSquareInch, psiPressure
                                 });

            _dictionaryUnits.Add(Viscosity,
                                 new List<Quantity>
                                 {
                                     DampingPerUnitLength.NewtonSecondPerMeterSquared, DampingPerUnitLength.KilonewtonSecondPerMeterSquared
                                 });

            _dictionaryUnits.Add(AreaStr,
                                 new List<Quantity>
                                 {
                                     Brix.Units.Area.MillimeterSquared, Brix.Units.Area.MeterSquared, Brix.Units.Area.CentimeterSquared,
                                     Brix.Units.Area.KilometerSquared, Brix.Units.Area.InchSquared,
                                     Brix.Units.Area.FootSquared
                                 });

            // Milliradian and MillimeterPerMeter both hold 0.001, so either yields the same amount
            // and differs only in its unit label. Milliradian at position 0 is the default.
            _dictionaryUnits.Add(SlopeStr,
                     new List<Quantity>
                                 {
                                     Slope.Milliradian, Slope.MillimeterPerMeter, Slope.Radian
                                 });
        }

        /// <summary>
        /// Saves the specified list unit setting.
        /// </summary>
        /// <param name="listUnitSetting">The list unit setting.</param>
        public static void Save(List<UnitSetting> listUnitSetting)
        {
            // Reading Current first ensures _unitSettings is not null, because it builds defaults
            // when needed. The next line therefore serializes the same object whose Items were
            // just replaced.
            Current.Items = listUnitSetting;
            // Writes the whole settings object to the version-specific file that Load reads on the
            // next start.
            ObjectXMLSerializer<UnitSettings>.Save(_unitSettings, GetUnitSettingsFile());
        }

        /// <summary>
        /// Gets the copied unit settings.
        /// </summary>
        /// <returns></returns>
        public static UnitSettings GetCopiedUnitSettings() => ObjectXMLSerializer<UnitSettings>.Clone(_unitSettings);

        /// <summary>
        /// Gets the current.
        /// </summary>
        /// <value>
        /// The current.
        /// </value>
        public static UnitSettings Current => _unitSettings ?? (_unitSettings = GetDefaultUnitSettings());

        /// <summary>
        /// Gets the unit settings file.
        /// </summary>
        /// <returns></returns>
        private static string GetUnitSettingsFile() => Path.Combine($"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\MELVENIX\\Machinery", $"unitSetting{VersionService.GetVersionInfo()}.xml");

        /// <summary>
        /// Finds the unit setting.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static UnitSetting FindUnitSetting(string name) => _unitSettings.Items.FirstOrDefault(unitSetting => unitSetting.Name == name);

        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string GetUnitName(string name)
        {
            // Matches the category name exactly with ==, so a name differing only in case or
            // spacing finds nothing.
            var unitSetting = FindUnitSetting(name);
            // A setting whose quantity is not set is treated the same as a missing setting.
            if (unitSetting != null && unitSetting.CurrentQuantity != null)
            {
                // An explicit Units string wins. Only when it is null or empty is the name taken
                // from the setting's current quantity.
                return string.IsNullOrEmpty(unitSetting.Units) ? unitSetting.CurrentQuantity.GetUnitName() : unitSetting.Units;
            }

            // Callers get an empty string rather than null when nothing is found.
            // GetUnitHeaderName then yields " []".
            return string.Empty;
        }

        /// <summary>
        /// Gets the name of the unit header.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string GetUnitHeaderName(string name) => $" [{GetUnitName(name).Replace("*", string.Empty)}]";

        /// <summary>
        /// Gets the display number.
        /// </summary>
        /// <param name="quantityVal">The quantity val.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string GetDisplayNumber(Quantity quantityVal, string name)
        {
            // Formatting is delegated to the matching UnitSetting, which applies that category's
            // chosen unit and decimals.
            var unitSetting = FindUnitSetting(name);
            if (unitSetting != null)
            {
                return unitSetting.GetDisplayNumber(quantityVal);
            }

            // With no setting for the name, the quantity formats itself, so the output ignores the
            // user's unit choice.
            return quantityVal.ToString();
        }

        /// <summary>
        /// Gets the display amount.
        /// </summary>
        /// <param name="quantityVal">The quantity val.</param>
        /// <param name="unitName">Name of the unit.</param>
        /// <returns></returns>
        public static double GetDisplayAmount(Quantity quantityVal, string unitName)
        {
            // Despite the parameter name, this is a category name such as "Mass", matched against
            // UnitSetting.Name.
            var unitSetting = FindUnitSetting(unitName);
            if (unitSetting != null)
            {
                return unitSetting.GetDisplayAmount(quantityVal);
            }

            // Falls back to the stored Amount without any conversion to a display unit.
            return quantityVal.Amount;
        }

        /// <summary>
        /// Gets the display string.
        /// </summary>
        /// <param name="quantityVal">The quantity val.</param>
        /// <param name="unitName">Name of the unit.</param>
        /// <param name="isResult"></param>
        /// <param name="isGapSag"></param>
        /// <returns></returns>
        public static string GetDisplayString(Quantity quantityVal, string unitName, bool isResult = false, bool isGapSag = false)
        {            
            // The lookup runs before the Custom check below. If the settings ever contain an item
            // named "Custom", that item is used and the Custom branch is skipped.
            var unitSetting = FindUnitSetting(unitName);
            
            if (unitSetting != null)
            {
                return unitSetting.GetDisplayString(quantityVal, isResult, isGapSag);
            }

            // Custom is not one of the default categories, so this branch formats with the
            // quantity's own display unit instead of a user setting.
            if (unitName == Custom)
            {
                // The amount is already converted to the quantity type's display unit. It is
                // printed with the current culture, so the decimal separator follows the user's
                // locale, for example "2,5 mm" rather than "2.5 mm".
                var amount = quantityVal.GetDisplayUnitAmount();
                var unit = quantityVal.GetDisplayUnitName();
                return $"{amount.ToString(CultureInfo.CurrentCulture)} {unit}";
            }

            // This is the last fallback, for unknown names that are also not Custom.
            return quantityVal.ToString();
        }

        /// <summary>
        /// Gets the default unit settings.
        /// </summary>
        /// <returns></returns>
        public static UnitSettings GetDefaultUnitSettings()
        {
            // Builds one UnitSetting per category, taking each default by index from the table. It
            // needs Init to have run first, or the dictionary indexer throws for a missing key.
            // This includes the case where Current is read before Load.
            var unitSettings = new UnitSettings
            {
                Items = new List<UnitSetting>()
                {
                     new UnitSetting
                     {
                         // Each Units value comes from GetUnitName on the chosen instance. Here
                         // that instance is the first area entry, MillimeterSquared, and the
                         // category is shown with 0 decimals.
                         Name = AreaStr,
                         Units = _dictionaryUnits[AreaStr][0].GetUnitName(),
                         Decimals = 0
                     },
                     new UnitSetting
                     {
                         Name = BendingMoment,
                         Units = _dictionaryUnits[BendingMoment][1].GetUnitName(),
                         Decimals = 0
                     },
                     new UnitSetting
                     {
                         Name = BendingStress,
                         Units = _dictionaryUnits[BendingStress][2].GetUnitName(),
                         Decimals = 2
                     },
                     new UnitSetting
                     {
                         Name = Density,
                         Units = _dictionaryUnits[Density][0].GetUnitName(),
                         Decimals = 0
                     },
                     new UnitSetting
                     {
                         Name = DistributedLoadStr,
                         Units = _dictionaryUnits[DistributedLoadStr][0].GetUnitName(),
                         Decimals = 0
                     },
                     new UnitSetting
                     {
                         Name = ElasticAndShearModulus,
                         Units = _dictionaryUnits[ElasticAndShearModulus][3].GetUnitName(),
                         Decimals = 1
                     }, 
                     new UnitSetting
                     {
                         Name = ForceAndLoads,
                         Units = _dictionaryUnits[ForceAndLoads][1].GetUnitName(),
                         Decimals = 0
                     }, 
                     new UnitSetting
                     {
                         Name = LengthLarge,
                         Units = _dictionaryUnits[LengthLarge][0].GetUnitName(),
                         Decimals = 0
                     },
                     new UnitSetting
                     {
                         Name = LengthSmall,
                         Units = _dictionaryUnits[LengthSmall][0].GetUnitName(),
                         Decimals = 1
                     }, 
                     new UnitSetting
                     {
                         Name = LengthVerySmall,
                         Units = _dictionaryUnits[LengthVerySmall][0].GetUnitName(),
                         Decimals = 3
                     }, 
                     new UnitSetting
                     {
                         Name = MassStr,
                         Units = _dictionaryUnits[MassStr][0].GetUnitName(),
                         Decimals = 0
                     }, 
                     new UnitSetting
                     {
                         Name = MassMomentOfInertiaStr,
                         Units = _dictionaryUnits[MassMomentOfInertiaStr][0].GetUnitName(),
                         Decimals = 0
                     }, 
                     new UnitSetting
                     {
                         Name = PressureStr,
                         Units = _dictionaryUnits[PressureStr][0].GetUnitName(),
                         Decimals = 2
                     }, 
                     new UnitSetting
                     {
                         Name = RationalSpeedStr,
                         Units = _dictionaryUnits[RationalSpeedStr][0].GetUnitName(),
                         Decimals = 1
                     }, 
                     new UnitSetting
                     {
                         Name = SlopeStr,
                         Units = _dictionaryUnits[SlopeStr][0].GetUnitName(),
                         Decimals = 2
                     }, 
                     new UnitSetting
                     {
                         Name = StiffnessBending,
                         Units = _dictionaryUnits[StiffnessBending][0].GetUnitName(),
                         Decimals = 0
                     }, 
                     new UnitSetting
                     {
                         Name = StiffnessPedestal,
                         Units = _dictionaryUnits[StiffnessPedestal][0].GetUnitName(),
                         Decimals = 1,
                         Scientific = true
                     }, 
                     new UnitSetting
                     {
                         Name = StiffnessReactionInfluenceNumber,
                         Units = _dictionaryUnits[StiffnessReactionInfluenceNumber][0].GetUnitName(),
                         Decimals = 2,
                         Scientific = true
                     }, 
                     new UnitSetting 
                     {
                         Name = Viscosity,
                         Units = _dictionaryUnits[Viscosity][0].GetUnitName(),
                         Decimals = 0
                     },
                 }
            };
            // A new object is built on every call, so callers can change it without touching the
            // active settings.
            return unitSettings;
        }
    }
}
