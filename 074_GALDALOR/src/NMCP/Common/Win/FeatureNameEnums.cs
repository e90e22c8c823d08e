/*
 * Enumerates the calculation tools used in licensing. Description holds each member's own display
 * name, and ProductName groups variants under a shared product. For example, TorsVibHighspeed and
 * TransientVib both carry the product name "Torsional Vibrations". Values are implicit, from
 * GearRating = 0 to Unknown = 16, so inserting or reordering members shifts every later number.
 */
using System.ComponentModel;
namespace GALDALOR.NMCP.Common.Win
{
    public enum FeatureNameEnums
    {
        /// <summary>
        /// The plain and Ice variants share the product name "Gear Rating" but keep separate
        /// descriptions.
        /// </summary>
        [Description("Gear Rating")]
        [ProductName("Gear Rating")]
        GearRating,

        [Description("Gear Rating Ice")]
        [ProductName("Gear Rating")]
        GearRatingIce,

        [Description("Gear Faceload")]
        [ProductName("Gear Faceload")]
        GearFaceload,

        [Description("Torsional Vibrations")]
        [ProductName("Torsional Vibrations")]
        TorsionalVibration,

        [Description("Torsional Vibrations High Speed")]
        [ProductName("Torsional Vibrations")]
        TorsVibHighspeed,

        [Description("Transient Vibrations")]
        [ProductName("Torsional Vibrations")]
        TransientVib,

        /// <summary>
        /// Four members carry the product name "Shaft Alignment": ShaftalignmentFEA,
        /// ShaftAlignmentHighspeed, WhirlingVib and AxialVib.
        /// </summary>
        [Description("Shaft Alignment")]
        [ProductName("Shaft Alignment")]
        ShaftalignmentFEA,

        [Description("Shaft Alignment High Speed")]
        [ProductName("Shaft Alignment")]
        ShaftAlignmentHighspeed,

        /// <summary>
        /// Description says "Shaft Fatigue" while the member name is ShaftCapacity; lookups by
        /// description and by member name therefore use different strings.
        /// </summary>
        [Description("Shaft Fatigue")]
        [ProductName("Shaft Fatigue")]
        ShaftCapacity,

        [Description("Shaft Fatigue Ice")]
        [ProductName("Shaft Fatigue")]
        ShaftCapacityIce,

        [Description("Shaft Alignment Whirling")]
        [ProductName("Shaft Alignment")]
        WhirlingVib,

        [Description("Shaft Alignment Axial")]
        [ProductName("Shaft Alignment")]
        AxialVib,

        [Description("Crankshaft Fatigue")]
        [ProductName("Crankshaft Fatigue")]
        CrankshaftFatigue,

        [Description("Propeller Blade")]
        [ProductName("Propeller Blade")]
        PropellerBlade,

        [Description("Controllable Pitch Mechanism")]
        [ProductName("Controllable Pitch Mechanism")]
        ControllablePitchMech,

        /// <summary>
        /// NMCPmultiuser and Unknown have no ProductName attribute, so a lookup of that attribute
        /// on either one finds nothing.
        /// </summary>
        [Description("NMCPmultiuser")]
        NMCPmultiuser,

        [Description("Unknown tool")]
        Unknown
    }
}
