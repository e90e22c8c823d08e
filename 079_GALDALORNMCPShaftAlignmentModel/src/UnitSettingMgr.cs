/*
 * Keeps per-category display choices for quantities (unit name, decimal count, fixed or scientific
 * notation) and formats quantities with them. UnitSettingMgr.Load registers extra stress and
 * pressure units and builds a static table that maps each category name to its selectable
 * quantities. It then reads saved settings from an XML file in the user's application data folder,
 * or builds defaults from the first entry of each category list. UnitSetting resolves its stored
 * unit name back to a Quantity by searching that shared table, and the static helpers look up a
 * setting by category name before converting and formatting. GetDefaultUnitSettings indexes the
 * table, so it, and Current before Load, need Init to have run; Save writes the edited list back
 * to the same file.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Unit Setting Manager
    /// </summary>
    public static class UnitSettingMgr
    {
        /// <summary>
        /// Stress values built from a raw amount; the product 1000 * 1000 * 1000 = 1,000,000,000 is
        /// still below int.MaxValue (2,147,483,647), so the constant does not overflow. The name
        /// attribute is matched by RegisterSaUnit in Load.
        /// </summary>
        [UnitName("GPa")]
        public static readonly Stress GPa = new Stress(1000 * 1000 * 1000);

        [UnitName("MPa")]
        public static readonly Stress MPa = new Stress(1000 * 1000);

        [UnitName("kPa")]
        public static readonly Stress kPa = new Stress(1000);
        
        /// <summary>
        /// psi exists twice, as a Stress and as a Pressure, so the stress lists and the pressure
        /// list each hold a psi entry of their own quantity type.
        /// </summary>
        [UnitName("psi")]
        public static readonly Stress psi = 1 *(Stress.PoundPerSquareInch);

        [UnitName("psi")]
        public static readonly Pressure psiPressure = 1*(Pressure.PoundPerSquareInch);
        
        /// <summary>
        /// Makes Load run once; a second Init would call Dictionary.Add with keys already present
        /// and throw ArgumentException.
        /// </summary>
        private static bool _isLoaded;

        /// <summary>
        /// Category name to ordered unit list; index 0 is the default unit in
        /// GetDefaultUnitSettings, and CurrentQuantity searches every list to turn a unit name back
        /// into a quantity.
        /// </summary>
        private static readonly Dictionary<string, IList<Quantity>> _dictionaryUnits = new Dictionary<string, IList<Quantity>>();

        /// <summary>
        /// Stays null until Load or the Current getter assigns it; FindUnitSetting reads this field
        /// directly.
        /// </summary>
        private static UnitSettings _unitSettings;

        /// <summary>
        /// These strings serve both as table keys and as the Name written into saved settings, so
        /// changing one stops files saved earlier from matching their category.
        /// </summary>
        public const string BendingMoment = "Bending moment";
        public const string BendingStress = "Bending stress";
        public const string Density = "Density";
        public const string DistributedLoadStr = "DistributedLoad";
        public const string WaterDensity = "Density (water)";
        public const string OilDensity = "Density (oil)";
        public const string ElasticAndShearModulus = "Elastic and shear modulus";
        public const string ForceAndLoads = "Forces and loads";
        public const string LengthVerySmall = "Length (very small)";
        public const string LengthSmall = "Length (small)";
        public const string LengthLarge = "Length (large)";
        public const string MassStr = "Mass";
        public const string MassMomentOfInertiaStr = "Mass moment of inertia";
        public const string RationalSpeedStr = "Rotational speed";
        public const string StiffnessBending = "Stiffness (bending)";
        public const string StiffnessPedestal = "Stiffness (pedestal)";
        public const string StiffnessReactionInfluenceNumber = "Stiffness (reaction influence number)";
        public const string PressureStr = "Pressure";
        public const string Viscosity = "Viscosity";
        public const string AreaStr = "Area";
        public const string Custom = "Custom";
        public const string SlopeStr = "Slope";

        /// <summary>
        /// Load unit settings from user setting
        /// </summary>
        public static void Load()
        {
            if (_isLoaded)
            {
                return;
            }

            // The extra units are registered after UnitLoader.Load and only where the lookup cache
            // has no name for them yet.
            UnitLoader.Load();

            RegisterSaUnit(GPa, "GPa");
            RegisterSaUnit(MPa, "MPa");
            RegisterSaUnit(kPa, "kPa");
            RegisterSaUnit(psi, "psi");
            RegisterSaUnit(psiPressure, "psi");

            Init();
            string file = GetUnitSettingsFile();
            // A saved file replaces the defaults completely; any category missing from it has no
            // UnitSetting, so FindUnitSetting returns null and callers use the quantity's own
            // formatting.
            _unitSettings = File.Exists(file) ? ObjectXMLSerializer<UnitSettings>.Load(file) : GetDefaultUnitSettings();
            _isLoaded = true;
        }

        /// <summary>
        /// Unit name to use for multiple unit
        /// </summary>
        internal static Dictionary<string, IList<Quantity>> DictionaryUnits { get { return _dictionaryUnits; } }

        /// <summary>
        /// Registers the name only when the cache has none for this quantity, so an existing name
        /// is kept rather than overwritten.
        /// </summary>
        private static void RegisterSaUnit<T>(T desiredUnit, string unit) where T : Quantity
        {
            if (UnitLookupCache.GetUnitName(desiredUnit) == null)
            {
                UnitLookupCache.RegisterUnit<T>(unit, desiredUnit);
            }
        }

        private static void Init()
        {
            // List order is part of the behaviour: the first unit of each list becomes the
            // default, e.g. Millimeter for all three length categories, which share the same seven
            // units but differ in default decimals.
            _dictionaryUnits.Add(BendingMoment, new List<Quantity> { MomentOfForce.NewtonMeter, MomentOfForce.KilonewtonMeter, MomentOfForce.PoundforceFoot, MomentOfForce.PoundforceInch });
            _dictionaryUnits.Add(BendingStress, new List<Quantity> { Stress.Pascal, kPa, MPa, Stress.KilopoundPerSquareInch, psi });
            _dictionaryUnits.Add(Density, new List<Quantity> { MassDensity.KilogramPerMeterCubed, MassDensity.KilogramPerdmCubed, MassDensity.PoundPerFootCubed, MassDensity.PoundPerGallon, MassDensity.PoundPerInchCubed });
            _dictionaryUnits.Add(DistributedLoadStr, new List<Quantity> { DistributedLoad.NewtonPerMeter, DistributedLoad.KiloNewtonPerMeter});
            _dictionaryUnits.Add(ElasticAndShearModulus, new List<Quantity> { Stress.Pascal, kPa, MPa, GPa, Stress.KilopoundPerSquareInch, psi });
            _dictionaryUnits.Add(ForceAndLoads, new List<Quantity> { Force.Newton, Force.Kilonewton, Force.Poundforce, Force.Kipforce, Force.Kilogramforce });
            _dictionaryUnits.Add(LengthVerySmall, new List<Quantity> { Length.Millimeter, Length.Centimeter, Length.Decimeter, Length.Foot, Length.Inch, Length.Kilometer, Length.Meter });
            _dictionaryUnits.Add(LengthSmall, new List<Quantity> { Length.Millimeter, Length.Centimeter, Length.Decimeter, Length.Foot, Length.Inch, Length.Kilometer, Length.Meter });
            _dictionaryUnits.Add(LengthLarge, new List<Quantity> { Length.Millimeter, Length.Centimeter, Length.Decimeter, Length.Foot, Length.Inch, Length.Kilometer, Length.Meter });
            _dictionaryUnits.Add(MassStr, new List<Quantity> { Mass.Kilogram, Mass.Gram, Mass.Kips, Mass.Pound, Mass.Slug, Mass.Ton, Mass.Tonne });
            _dictionaryUnits.Add(MassMomentOfInertiaStr, new List<Quantity> { MassMomentOfInertia.KilogramMeterSquared, MassMomentOfInertia.PoundFootSquared, MassMomentOfInertia.PoundforceInchSecondSquared, MassMomentOfInertia.PoundInchSquared });
            // Rotational speed offers a single unit, so its setting can only choose decimals.
            _dictionaryUnits.Add(RationalSpeedStr, new List<Quantity> { RotationalSpeed.rpm });
            _dictionaryUnits.Add(StiffnessBending, new List<Quantity> { RotationalStiffness.NewtonMeterPerRadian, RotationalStiffness.KilonewtonMeterPerRadian, RotationalStiffness.InchPoundForcePerRadian });
            _dictionaryUnits.Add(StiffnessPedestal, new List<Quantity> { TranslationalStiffness.NewtonPerMeter, TranslationalStiffness.KilonewtonPerMeter });
            _dictionaryUnits.Add(StiffnessReactionInfluenceNumber, new List<Quantity> { ReactionInfluenceNumber.NewtonPerMillimeter, ReactionInfluenceNumber.KilonewtonPerMillimeter });
            // Pressure mixes the Stress instances kPa and MPa with Pressure units, and uses
            // psiPressure rather than psi.
            _dictionaryUnits.Add(PressureStr, new List<Quantity> { Pressure.Bar, Pressure.Atmosphere, Pressure.Pa, kPa, MPa, Pressure.KilopoundPerSquareInch, psiPressure });
            _dictionaryUnits.Add(Viscosity, new List<Quantity> { DampingPerUnitLength.NewtonSecondPerMeterSquared, DampingPerUnitLength.KilonewtonSecondPerMeterSquared });
            _dictionaryUnits.Add(AreaStr, new List<Quantity> { Area.MillimeterSquared, Area.MeterSquared, Area.CentimeterSquared, Area.KilometerSquared, Area.InchSquared, Area.FootSquared });
            _dictionaryUnits.Add(SlopeStr, new List<Quantity> { Slope.Milliradian, Slope.MillimeterPerMeter, Slope.Radian });
        }

        /// <summary>
        /// Save unit settings from active window
        /// </summary>
        /// <param name="listUnitSetting">list of unit settings</param>
        public static void Save(List<UnitSetting> listUnitSetting)
        {
            // Going through Current creates defaults if nothing is loaded yet; the list is
            // replaced wholesale, and the same object is then written over the settings file.
            Current.Items = listUnitSetting;
            ObjectXMLSerializer<UnitSettings>.Save(_unitSettings, GetUnitSettingsFile());
        }

        /// <summary>
        /// Create copy of current unit settings
        /// </summary>
        /// <returns></returns>
        public static UnitSettings GetCopiedUnitSettings()
        {
            // The copy is made by ObjectXMLSerializer; CurrentQuantity is XmlIgnore but is
            // recomputed from Units, so it still resolves on the copy.
            return ObjectXMLSerializer<UnitSettings>.Clone(_unitSettings);
        }

        /// <summary>
        /// List storing unit settings
        /// </summary>
        public static UnitSettings Current => _unitSettings ?? (_unitSettings = GetDefaultUnitSettings());

        private static string GetUnitSettingsFile()
        {
            // The folder is appended with a literal backslash before Path.Combine adds the file
            // name, and the version info is part of the file name, so each version reads and
            // writes its own settings file.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\OBBEBEX\Machinery", string.Format("unitSetting{0}.xml", VersionService.GetVersionInfo()));
        }

        /// <summary>
        /// Gets unit setting for given name
        /// </summary>
        /// <param name="name">name</param>
        /// <returns>unit setting</returns>
        public static UnitSetting FindUnitSetting(string name)
        {
            // Returns the first item whose Name is exactly equal (case-sensitive), or null when
            // none matches.
            return _unitSettings.Items.FirstOrDefault(unitSetting => unitSetting.Name==name);
        }

        /// <summary>
        /// Gets unit name for column header
        /// </summary>
        /// <param name="name">name</param>
        /// <returns>unit name</returns>
        public static string GetUnitName(string name)
        {
            // A stored Units text wins; only when it is empty is the name asked of the cache from
            // the resolved quantity. With no setting or no resolvable quantity the result is an
            // empty string.
            var unitSetting = FindUnitSetting(name);
            if (unitSetting != null && unitSetting.CurrentQuantity != null)
            {
                if (string.IsNullOrEmpty(unitSetting.Units))
                {
                    return UnitLookupCache.GetUnitName(unitSetting.CurrentQuantity);
                }
                else
                {
                    return unitSetting.Units;
                }
            }
            return string.Empty;
        }

        public static string GetUnitHeaderName(string name)
        {
            // Asterisks are removed and the name is bracketed, e.g. a unit name "a*b" gives "
            // [ab]"; an unresolved category gives " []".
            var unitName = " [" + GetUnitName(name).Replace("*", string.Empty) + "]";
            return unitName;
        }

        /// <summary>
        /// Gets display value with unit setting
        /// </summary>
        /// <param name="quantityVal">quantity value</param>
        /// <param name="name">name</param>
        /// <returns>string value</returns>
        public static string GetDisplayNumber(Quantity quantityVal, string name)
        {
            // Unknown categories fall back to the quantity's own ToString, with no conversion.
            var unitSetting = FindUnitSetting(name);
            if (unitSetting != null)
            {
                return unitSetting.GetDisplayNumber(quantityVal);
            }

            return quantityVal.ToString();
        }

        /// <summary>
        /// Gets display value with unit setting
        /// </summary>
        /// <param name="quantityVal">quantity value</param>
        /// <param name="unitName">name</param>
        /// <returns>string value</returns>
        public static double GetDisplayAmount(Quantity quantityVal, string unitName)
        {
            var unitSetting = FindUnitSetting(unitName);
            if (unitSetting != null)
            {
                return unitSetting.GetDisplayAmount(quantityVal);
            }

            // Without a setting the amount is returned in the quantity's own unit, unconverted.
            return quantityVal.Amount;
        }

        /// <summary>
        /// Gets display value with unit setting
        /// </summary>
        /// <param name="quantityVal">quantity value</param>
        /// <param name="unitName">name</param>
        /// <param name="isResult">result value having [] unit format</param>
        /// <param name="isGapSag">isGapSag</param>
        /// <returns>string value</returns>
        public static string GetDisplayString(Quantity quantityVal, string unitName, bool isResult=false, bool isGapSag=false)
        {
            // Three cases are tried in order: a saved category setting, the Custom name, then the
            // quantity's own ToString.
            var unitSetting = FindUnitSetting(unitName);
            if (unitSetting != null)
            {
                return unitSetting.GetDisplayString(quantityVal, isResult, isGapSag);
            }
            // Custom has no default setting, so it normally reaches this branch: the quantity
            // picks its own display unit, and the amount is formatted with the current culture
            // followed by a space and that unit name.
            if (unitName==Custom)
            {
                var unitAmount = quantityVal.GetDisplayUnitAmount();
                var unitName1 = quantityVal.GetDisplayUnitName();
                return unitAmount.ToString(CultureInfo.CurrentCulture) + " " + unitName1;
            }
            return quantityVal.ToString();
        }

        /// <summary>
        /// Gets default unit setting
        /// </summary>
        /// <returns></returns>
        public static UnitSettings GetDefaultUnitSettings()
        {
            // Every entry takes the name of index 0 of its table list as its unit; the decimals
            // differ by category, and only the two stiffness entries use scientific notation.
            // WaterDensity, OilDensity and Custom get no entry.
            return new UnitSettings
            {
                Items = new List<UnitSetting>
                {
                    new UnitSetting{Name=AreaStr, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[AreaStr][0]), Decimals=0},
                    new UnitSetting{Name=BendingMoment, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[BendingMoment][0]), Decimals=0},
                    new UnitSetting{Name=BendingStress, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[BendingStress][0]), Decimals=2},
                    new UnitSetting{Name=Density, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[Density][0]), Decimals=0},
                    new UnitSetting{Name=DistributedLoadStr, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[DistributedLoadStr][0]), Decimals=0},
                    new UnitSetting{Name=ElasticAndShearModulus, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[ElasticAndShearModulus][0]), Decimals=1},
                    new UnitSetting{Name=ForceAndLoads, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[ForceAndLoads][0]), Decimals=0},
                    new UnitSetting{Name=LengthLarge, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[LengthLarge][0]), Decimals=0},
                    new UnitSetting{Name=LengthSmall, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[LengthSmall][0]), Decimals=1},
                    new UnitSetting{Name=LengthVerySmall, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[LengthVerySmall][0]), Decimals=3},
                    new UnitSetting{Name=MassStr, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[MassStr][0]), Decimals=0},
                    new UnitSetting{Name=MassMomentOfInertiaStr, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[MassMomentOfInertiaStr][0]), Decimals=0},
                    new UnitSetting{Name=PressureStr, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[PressureStr][0]), Decimals=2},
                    new UnitSetting{Name=RationalSpeedStr, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[RationalSpeedStr][0]), Decimals=0},
                    new UnitSetting{Name=SlopeStr, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[SlopeStr][0]), Decimals=2},
                    new UnitSetting{Name=StiffnessBending, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[StiffnessBending][0]), Decimals=0},
                    new UnitSetting{Name=StiffnessPedestal, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[StiffnessPedestal][0]),Decimals=1,Scientific=true},
                    new UnitSetting{Name=StiffnessReactionInfluenceNumber, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[StiffnessReactionInfluenceNumber][0]),Decimals=2,Scientific=true},
                    new UnitSetting{Name=Viscosity, Units=UnitLookupCache.GetUnitName(_dictionaryUnits[Viscosity][0]), Decimals=0},
                }
            };
        }
    }

    /// <summary>
    /// Unit setting mgr for selected unit manager form
    /// </summary>
    public class UnitSettings
    {
        /// <summary>
        /// The serialized list; Save replaces it and FindUnitSetting searches it.
        /// </summary>
        public List<UnitSetting> Items { get; set; }
    }

    /// <summary>
    /// Unit setting class
    /// </summary>
    public class UnitSetting
    {
        /// <summary>
        /// Kept within 0 to 9 by the setter; starts at 0.
        /// </summary>
        private int _decimals;
        public string Name { get; set; }
        public string Units { get; set; }
        public int Decimals
        {
            get
            {
                return _decimals;
            }
            set
            {
                // FormatProvider appends this number as the precision digit, e.g. Decimals 3 with
                // Scientific false gives "F3"; a saved file holding a value outside 0 to 9 makes
                // deserialization fail at this throw.
                if (value < 0 || value > 9)
                {
                    throw new Exception(string.Format("Decimal value should be 0-9", Array.Empty<object>()));
                }
                _decimals = value;
            }
        }
        public bool Scientific { get; set; }
        /// <summary>
        /// Gets preview string
        /// </summary>
        public string Preview
        {
            get
            {
                // 0.1e4 is 1000, so F2 with Units "mm" previews "1000.00 [mm]" under a culture
                // with a point separator, and E1 gives "1.0E+003 [mm]".
                return 0.1e4.ToString(FormatProvider) + " [" + Units + "]";
            }
        }
        /// <summary>
        /// Gets format string
        /// </summary>
        public string FormatProvider
        {
            get
            {
                // A .NET numeric format string, not an IFormatProvider: "F" for fixed point or "E"
                // for scientific, followed by the decimal count.
                return (Scientific ? "E" : "F") + Decimals;
            }
        }
        public string GetDisplayNumber(Quantity quantityVal)
        {
            if (CurrentQuantity!=null)
            {
                // The amount is converted into the chosen unit, then formatted with the current
                // culture; the unit name is not appended here.
                var value = quantityVal.ConvertTo(CurrentQuantity);
                return string.Format("{0}", value.ToString(FormatProvider));
            }

            // When Units resolves to no quantity, the quantity formats itself with the same format
            // string.
            return quantityVal.ToString(FormatProvider);
        }
        /// <summary>
        /// Same resolution as GetDisplayNumber, but returns the converted number unformatted.
        /// </summary>
        public double GetDisplayAmount(Quantity quantityVal)
        {
            if (CurrentQuantity != null)
            {
                return quantityVal.ConvertTo(CurrentQuantity);
            }

            return quantityVal.Amount;
        }

        public string GetDisplayString(Quantity quantityVal, bool isResult, bool isGapSag=false)
        {
            if (CurrentQuantity != null)
            {
                var value = quantityVal.ConvertTo(CurrentQuantity);
                // isGapSag only matters when isResult is true. E.g. 2.5 with F2 and Units "mm": a
                // result gives "2.50 [mm]", gap or sag gives "2.50\n\r[mm]", otherwise "2.50 mm";
                // empty Units gives just "2.50".
                var str = isGapSag ? "\n\r[" + Units + "]" : " [" + Units + "]";
                return string.Format("{0}{1}",  value.ToString(FormatProvider), string.IsNullOrEmpty(Units) ? string.Empty : isResult ? str : " " + Units);
            }

            return quantityVal.ToString(FormatProvider);
        }

        /// <summary>
        /// Derived from Units on each read by scanning all category lists in the dictionary's
        /// enumeration order and returning the first quantity whose registered name equals Units
        /// ordinally; a name found in no list falls back to the cache's FindUnit. It is not
        /// serialized, because Units alone is saved.
        /// </summary>
        [XmlIgnore]
        public Quantity CurrentQuantity
        {
            get 
            {
                foreach (var unitName in UnitSettingMgr.DictionaryUnits.Values)
                {
                    foreach (var quantity in unitName)
                    {
                        if (string.CompareOrdinal(UnitLookupCache.GetUnitName(quantity), Units) == 0)
                        {
                            return quantity;
                        }
                    }
                }

                return UnitLookupCache.FindUnit(Units);
            }
        }

        public IList<Quantity> Quantities
        {
            get
            {
                // Uses the dictionary indexer, so a Name that is not a table key, such as Custom
                // or WaterDensity, throws KeyNotFoundException; it also throws before Load has
                // built the table.
                return UnitSettingMgr.DictionaryUnits[Name];
            }
        }
    }
}
