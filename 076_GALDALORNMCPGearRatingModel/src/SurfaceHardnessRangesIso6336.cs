/*
 * Answers one question for the gear rating model: given a material type, quality grade, treatment
 * and stress type, what minimum and maximum surface hardness apply. The answer comes from a fixed
 * in-memory table whose rows are instances of this same class. The two public static getters both
 * send their four arguments through a single private lookup and read one bound from the row it
 * finds. That lookup ignores the treatment for two hardened-steel material types and matches all
 * four keys for every other type. No row matching gives double.NaN rather than an exception. The
 * table is built once, in the static initializer, and no shown code changes it afterwards.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Serves two roles: each instance is one row of the hardness table, holding four key fields
    /// and two bounds, and the static members hold the whole table and look rows up in it. Callers
    /// outside this class reach the data only through GetMinHardness and GetMaxHardness, which
    /// return plain doubles. They never receive a row object, so a caller can't tell whether a NaN
    /// came from a missing row. Public setters are present only so the table can be written with
    /// object initializers. Each key combination appears at most once, so what a lookup returns
    /// never depends on row order.
    /// </summary>
    public class SurfaceHardnessRangesIso6336
    {
        /// <summary>
        /// The whole lookup table, filled once by the static initializer, 96 rows in all. Each
        /// material and treatment pair appears with all three quality grades (ML, MQ, ME) and both
        /// stress types (Contact, Bending), so 16 pairs times 6 gives 96. The readonly modifier
        /// only stops the field from pointing at another list. Lookups scan it linearly with
        /// FirstOrDefault, and the first matching row wins. That is why a duplicate key added
        /// further down would never be returned. Any combination absent here, such as normalized
        /// low-carbon steel with AlloySteels, or nitrocarburized steel with NitridingSteels, makes
        /// both getters return NaN.
        /// </summary>
        private static readonly IList<SurfaceHardnessRangesIso6336> List = new List<SurfaceHardnessRangesIso6336>
        {
            new SurfaceHardnessRangesIso6336
            {
                // Rows are grouped by material, then by stress type with Contact before Bending,
                // then by treatment, and within each treatment ML, MQ and ME follow in that order.
                // New rows should keep this grouping so a missing or repeated key stands out by
                // eye. Contact and Bending rows hold the same bounds for every pair except
                // through-hardened wrought carbon steel. There contact gives 135 to 210 and
                // bending gives 115 to 215, so the stress argument changes the result only for
                // that pair. The quality grade moves a bound for some pairs: cast iron minimums
                // rise from 175 under ML and MQ to 200 under ME.
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Contact, 
                Treatment = TreatmentIso.WroughtNormalizedLowCarbonSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 110, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.WroughtNormalizedLowCarbonSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 110, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.WroughtNormalizedLowCarbonSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 110, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.CastSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 140, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.CastSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 140, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.CastSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 140, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.WroughtNormalizedLowCarbonSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 110, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.WroughtNormalizedLowCarbonSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 110, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.WroughtNormalizedLowCarbonSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 110, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.CastSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 140, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.CastSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 140, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.CastSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 140, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.BlackMalleaCastIron,
                Quality = MaterialQualityIso.ML,
                MinHardness = 135, MaxHardness = 250
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.BlackMalleaCastIron,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 135, MaxHardness = 250
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.BlackMalleaCastIron,
                Quality = MaterialQualityIso.ME,
                MinHardness = 175, MaxHardness = 250
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NodularCastIronBainitic,
                Quality = MaterialQualityIso.ML,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NodularCastIronBainitic,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NodularCastIronBainitic,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NodularCastIronFerritic,
                Quality = MaterialQualityIso.ML,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NodularCastIronFerritic,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NodularCastIronFerritic,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NodularCastIronPerlitic,
                Quality = MaterialQualityIso.ML,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NodularCastIronPerlitic,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NodularCastIronPerlitic,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.GreyCastIron,
                Quality = MaterialQualityIso.ML,
                MinHardness = 150, MaxHardness = 240
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.GreyCastIron,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 150, MaxHardness = 240
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Contact, 
                Treatment = TreatmentIso.GreyCastIron,
                Quality = MaterialQualityIso.ME,
                MinHardness = 175, MaxHardness = 275
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.BlackMalleaCastIron,
                Quality = MaterialQualityIso.ML,
                MinHardness = 135, MaxHardness = 250
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress= StressType.Bending,
                Treatment = TreatmentIso.BlackMalleaCastIron,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 135, MaxHardness = 250
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.BlackMalleaCastIron,
                Quality = MaterialQualityIso.ME,
                MinHardness = 175, MaxHardness = 250
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NodularCastIronBainitic,
                Quality = MaterialQualityIso.ML,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NodularCastIronBainitic,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NodularCastIronBainitic,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NodularCastIronFerritic,
                Quality = MaterialQualityIso.ML,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NodularCastIronFerritic,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NodularCastIronFerritic,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NodularCastIronPerlitic,
                Quality = MaterialQualityIso.ML,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NodularCastIronPerlitic,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 175, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NodularCastIronPerlitic,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 300
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.GreyCastIron,
                Quality = MaterialQualityIso.ML,
                MinHardness = 150, MaxHardness = 240
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.GreyCastIron,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 150, MaxHardness = 240
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CastIronMaterials,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.GreyCastIron,
                Quality = MaterialQualityIso.ME,
                MinHardness = 175, MaxHardness = 275
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 135, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 135, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 135, MaxHardness = 210
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 390
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 115, MaxHardness = 215
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 115, MaxHardness = 215
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 115, MaxHardness = 215
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardenedWroughtSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 390
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 130, MaxHardness = 215
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 130, MaxHardness = 215
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 130, MaxHardness = 215
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 130, MaxHardness = 215
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 130, MaxHardness = 215
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.CarbonSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 130, MaxHardness = 215
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.ThroughHardendedCastSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.AlloySteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 200, MaxHardness = 360
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CaseHardenedWroughtSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.ML,
                MinHardness = 600, MaxHardness = 800
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CaseHardenedWroughtSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 660, MaxHardness = 800
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CaseHardenedWroughtSteel,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.ME,
                MinHardness = 660, MaxHardness = 800
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CaseHardenedWroughtSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.ML,
                MinHardness = 600, MaxHardness = 800
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CaseHardenedWroughtSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 660, MaxHardness = 800
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.CaseHardenedWroughtSteel,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.ME,
                MinHardness = 660, MaxHardness = 800
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.ML,
                MinHardness = 485, MaxHardness = 615
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 500, MaxHardness = 615
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.ME,
                MinHardness = 500, MaxHardness = 615
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.ML,
                MinHardness = 485, MaxHardness = 615
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 500, MaxHardness = 615
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.Unknown,
                Quality = MaterialQualityIso.ME,
                MinHardness = 500, MaxHardness = 615
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NitridingSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 650, MaxHardness = 900
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NitridingSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 650, MaxHardness = 900
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.NitridingSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 650, MaxHardness = 900
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 450, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 450, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 450, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NitridingSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 650, MaxHardness = 900
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NitridingSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 650, MaxHardness = 900
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.NitridingSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 650, MaxHardness = 900
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 450, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 450, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 450, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.WroughtSteelsNitrocarburized,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 300, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.WroughtSteelsNitrocarburized,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 300, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.WroughtSteelsNitrocarburized,
                Stress = StressType.Contact,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 300, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.WroughtSteelsNitrocarburized,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.ML,
                MinHardness = 300, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.WroughtSteelsNitrocarburized,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.MQ,
                MinHardness = 300, MaxHardness = 650
            },
            new SurfaceHardnessRangesIso6336
            {
                Material = MaterialTypeIso.WroughtSteelsNitrocarburized,
                Stress = StressType.Bending,
                Treatment = TreatmentIso.ThroughHardeningSteels,
                Quality = MaterialQualityIso.ME,
                MinHardness = 300, MaxHardness = 650
            }
        };

        /// <summary>
        /// The first lookup key, and it also chooses the rule used to match rows. For
        /// CaseHardenedWroughtSteel and FlameOrInductionHardenedWroughtAndCastSteels the treatment
        /// is ignored, and every table row for those two types carries TreatmentIso.Unknown. For
        /// every other material type the treatment must match exactly.
        /// </summary>
        public MaterialTypeIso Material { get; set; }

        /// <summary>
        /// The quality grade, matched exactly in both lookup branches. The table holds rows only
        /// for ML, MQ and ME, so any other grade value finds no row and both getters return NaN.
        /// For the two treatment-free material types, the grade is what separates rows: case
        /// hardened wrought steel has a minimum of 600 under ML but 660 under MQ and ME.
        /// </summary>
        public MaterialQualityIso Quality { get; set; }

        /// <summary>
        /// The treatment key, compared only when the material is neither case hardened wrought
        /// steel nor flame or induction hardened steel. Within cast iron it separates five rows per
        /// quality and stress: black malleable at 135 to 250, the three nodular kinds at 175 to
        /// 300, and grey at 150 to 240. Each of these figures shifts under ME. For nitrided
        /// material it selects NitridingSteels, at 650 to 900, or ThroughHardeningSteels, at 450 to
        /// 650, for every quality and stress.
        /// </summary>
        public TreatmentIso Treatment { get; set; }

        /// <summary>
        /// The stress type, Contact or Bending, matched exactly in both lookup branches. A wrong
        /// stress value therefore gives NaN, never a silently reused row. In the current rows it
        /// changes the bounds only for through-hardened wrought carbon steel.
        /// </summary>
        public StressType Stress { get; set; }

        /// <summary>
        /// Lower hardness bound for the row's combination, returned unchanged by GetMinHardness. In
        /// every row it is below MaxHardness. The unit is whatever the table values use, since no
        /// conversion is done anywhere in this class.
        /// </summary>
        public double MinHardness { get; set; }

        /// <summary>
        /// Upper hardness bound for the row, returned unchanged by GetMaxHardness. Through-hardened
        /// wrought alloy steel is the one case where the grade raises this bound: 360 under ML and
        /// MQ, but 390 under ME. Cast alloy steel stays at 360 for all three grades.
        /// </summary>
        public double MaxHardness { get; set; }

        /// <summary>
        /// Finds the single row for the four keys, or null when there is none. The first branch
        /// matches only material, quality and stress for the two hardened-steel types, so a caller
        /// may pass any treatment. For example, case hardened wrought steel with MQ, Contact and
        /// CarbonSteels still reaches the Unknown row and gives 660 to 800. The second branch
        /// requires all four keys. Through-hardened wrought steel with ME, AlloySteels and Contact
        /// gives 200 to 390, while the same call with NitridingSteels finds nothing. Any new
        /// material type that should ignore treatment needs adding to this condition as well as to
        /// the table. Otherwise its Unknown rows would only match callers that pass Unknown.
        /// </summary>
        private static SurfaceHardnessRangesIso6336 GetSurfaceHardnessRanges(MaterialTypeIso material,
                                                                        MaterialQualityIso quality,
                                                                        TreatmentIso treatment,
                                                                        StressType stress) =>
            material == MaterialTypeIso.CaseHardenedWroughtSteel ||
            material == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels

                   ? List.FirstOrDefault(m => m.Material == material &&
                                              m.Quality == quality &&
                                              m.Stress == stress)

                   : List.FirstOrDefault(m => m.Material == material &&
                                              m.Quality == quality &&
                                              m.Treatment == treatment &&
                                              m.Stress == stress);

        /// <summary>
        /// Returns the lower bound for the combination, or double.NaN when the lookup gives null
        /// through the null-conditional and null-coalescing operators. A missing combination never
        /// throws here, so callers must test with double.IsNaN. Every ordered comparison against
        /// NaN is false, which means a check such as hardness &lt; min passes silently. Worked
        /// example: NormalizedLowCarbonSteelOrCastSteel, ML, CastSteels, Bending gives 140, and the
        /// same call with WroughtNormalizedLowCarbonSteels gives 110. Each call scans the table
        /// again, so a caller needing both bounds does two scans.
        /// </summary>
        public static double GetMinHardness(MaterialTypeIso material,
                                            MaterialQualityIso quality,
                                            TreatmentIso treatment,
                                            StressType stress) =>
               GetSurfaceHardnessRanges(material, quality, treatment, stress)?.MinHardness ?? double.NaN;

        /// <summary>
        /// Same lookup and the same NaN result as GetMinHardness, but reads the upper bound
        /// instead. The two getters resolve the row separately, yet identical arguments always find
        /// the same row, because the table never changes after initialization. A caller can
        /// therefore pair their results safely. Worked example:
        /// FlameOrInductionHardenedWroughtAndCastSteels with ML, Bending and any treatment gives
        /// 615, and GetMinHardness gives 485. With MQ or ME the maximum stays at 615 but the
        /// minimum becomes 500. Through-hardened cast steel with CarbonSteels gives 215 for every
        /// quality and stress.
        /// </summary>
        public static double GetMaxHardness(MaterialTypeIso material,
                                            MaterialQualityIso quality,
                                            TreatmentIso treatment,
                                            StressType stress) =>
               GetSurfaceHardnessRanges(material, quality, treatment, stress)?.MaxHardness ?? double.NaN;
    }
}
