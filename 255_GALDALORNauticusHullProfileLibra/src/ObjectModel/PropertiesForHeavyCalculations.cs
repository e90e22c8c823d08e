/*
 * Exposes the computed section properties of a stiffener profile as plain numbers in fixed units,
 * read through one wrapped internal-properties object. An internal constructor either wraps an
 * internal-properties instance it is given or builds one from a new default StiffenerProfile. Each
 * getter reads the matching member of that object at the time of the call and, for most members,
 * converts a quantity to a unit such as millimeters, square meters, cubic meters, meters to the
 * fourth or meters to the sixth. Every setter throws NotSupportedException, so the values can be
 * read through this class but never assigned. A few section moduli are null-checked and read as
 * zero when absent.
 */
using System;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Public read-only facade: it holds no values of its own, and every read goes through the
    /// single wrapped object, so nothing is cached between reads.
    /// </summary>
    public class PropertiesForHeavyCalculations
    {
        /// <summary>
        /// Set once in a constructor and never replaced. Every getter dereferences it without a
        /// check, so it must be non-null for any property read to succeed.
        /// </summary>
        private readonly PropertiesForInternalUse internalProperty;

        /// <summary>
        /// Stores the given internal-properties object as is. All later reads report whatever that
        /// object holds at the time of each read.
        /// </summary>
        internal PropertiesForHeavyCalculations(PropertiesForInternalUse property)
        {
            internalProperty = property;
        }

        /// <summary>
        /// Builds its own internal properties from a freshly constructed StiffenerProfile, so every
        /// value reported depends on what that default profile yields.
        /// </summary>
        internal PropertiesForHeavyCalculations()
        {
            internalProperty = new PropertiesForInternalUse(new StiffenerProfile());
        }
        

        /// <summary>
        /// The setter is present but throws NotSupportedException whenever it is called. The same
        /// holds for every property in this class, so assignments compile but fail at run time.
        /// </summary>
        public double AngleFromLocalToPrimaryAxisInRadians
        {
            get => internalProperty.AngleFromLocalToPrimaryAxis.ValueInRadians;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Cross-section area is read from a quantity object and returned as a double in square
        /// meters.
        /// </summary>
        public double CrossSectionAreaInSquareMeter
        {
            get => internalProperty.CrossSectionArea.ValueInSquareMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Uses ValueInSquareMeter on a per-meter quantity, so the number is square meters of
        /// paintable surface for each meter of profile length.
        /// </summary>
        public double PaintAreaInSquareMeterPerMeter
        {
            get => internalProperty.PaintAreaPerMeter.ValueInSquareMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// The centre of gravity along Y is reported in millimeters, while the areas above are
        /// reported in meters squared. Callers mixing these values must convert units themselves.
        /// </summary>
        public double GravityCentreYInMillimeter
        {
            get => internalProperty.GravityCentreY.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double GravityCentreZInMillimeter
        {
            get => internalProperty.GravityCentreZ.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Second moments of area are read with ValueInQuadroMeter, meaning meters to the fourth
        /// power, as the InMeter4 suffix states.
        /// </summary>
        public double IxxInMeter4
        {
            get => internalProperty.Ixx.ValueInQuadroMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double IyyInMeter4
        {
            get => internalProperty.Iyy.ValueInQuadroMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Izz, like Iyy above, is in meters to the fourth and is not null-checked.
        /// </summary>
        public double IzzInMeter4
        {
            get => internalProperty.Izz.ValueInQuadroMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// The product moment Iyz is converted the same way as Iyy and Izz, to meters to the
        /// fourth.
        /// </summary>
        public double IyzInMeter4
        {
            get => internalProperty.Iyz.ValueInQuadroMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Principal moments are read directly from the wrapped object; any rotation to the
        /// principal axes is done there, not here.
        /// </summary>
        public double PrimaryI1InMeter4
        {
            get => internalProperty.PrimaryI1.ValueInQuadroMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double PrimaryI2InMeter4
        {
            get => internalProperty.PrimaryI2.ValueInQuadroMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Shear areas are returned in square meters, the same unit as
        /// CrossSectionAreaInSquareMeter.
        /// </summary>
        public double ShearAreaYInMeter2
        {
            get => internalProperty.ShearAreaY.ValueInSquareMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double ShearAreaZInMeter2
        {
            get => internalProperty.ShearAreaZ.ValueInSquareMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Shear centre coordinates are in millimeters, like the gravity centre coordinates.
        /// </summary>
        public double ShearCentreYInMillimeter
        {
            get => internalProperty.ShearCentreY.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double ShearCentreZInMillimeter
        {
            get => internalProperty.ShearCentreZ.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// WeightPerMeter is returned as is, with no unit conversion, unlike the quantity-backed
        /// properties around it.
        /// </summary>
        public Double WeightInKgPerMeter
        {
            get => internalProperty.WeightPerMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double WxInMeter3
        {
            get => internalProperty.Wx.ValueInCubicMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// The warping constant is converted to meters to the sixth power via ValueInMeter6.
        /// </summary>
        public double CwInMeter6
        {
            get => internalProperty.Cw.ValueInMeter6;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// A flag read straight from the wrapped object and reported next to CwInMeter6.
        /// </summary>
        public bool CwIsCalculated
        {
            get => internalProperty.CwIsCalculated;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Plastic section moduli are returned in cubic meters and, unlike the bottom and top
        /// moduli below, are not null-checked.
        /// </summary>
        public double WyPlasticInMeter3
        {
            get => internalProperty.WyPlastic.ValueInCubicMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double WzPlasticInMeter3
        {
            get => internalProperty.WzPlastic.ValueInCubicMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Bounding coordinates of the section are all reported in millimeters. The Z values give
        /// the bottom and top, and the Y values give the left and right edges at each.
        /// </summary>
        public double CoordinateBottomZInMillimeter
        {
            get => internalProperty.CoordinateBottomZ.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double CoordinateTopZInMillimeter
        {
            get => internalProperty.CoordinateTopZ.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double CoordinateBottomLeftYInMillimeter
        {
            get => internalProperty.CoordinateBottomLeftY.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double CoordinateBottomRightYInMillimeter
        {
            get => internalProperty.CoordinateBottomRightY.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double CoordinateTopLeftYInMillimeter
        {
            get => internalProperty.CoordinateTopLeftY.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double CoordinateTopRightYInMillimeter
        {
            get => internalProperty.CoordinateTopRightY.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Wy is dereferenced directly. Its bottom and top variants below are guarded against null.
        /// </summary>
        public double WyInMeter3
        {
            get => internalProperty.Wy.ValueInCubicMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// When WyBot is null this reads 0 instead of throwing. For example, a profile without a
        /// bottom modulus reports 0.0, which a caller cannot tell apart from a true zero.
        /// </summary>
        public double WyBotInMeter3
        {
            get => internalProperty.WyBot != null ? internalProperty.WyBot.ValueInCubicMeter : 0; 
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Same null-to-zero rule as WyBotInMeter3, applied to the top modulus.
        /// </summary>
        public double WyTopInMeter3
        {
            get => internalProperty.WyTop != null ? internalProperty.WyTop.ValueInCubicMeter : 0; 
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Wz has no null guard, so a null Wz in the wrapped object makes this getter throw, unlike
        /// the four Wz variants below.
        /// </summary>
        public double WzInMeter3
        {
            get => internalProperty.Wz.ValueInCubicMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Each of the four signed bottom and top Wz moduli reads as 0 when the wrapped member is
        /// null, following the same pattern as WyBot.
        /// </summary>
        public double WzBotPosInMeter3
        {
            get => internalProperty.WzBotPos != null ? internalProperty.WzBotPos.ValueInCubicMeter : 0;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double WzBotNegInMeter3
        {
            get => internalProperty.WzBotNeg != null ? internalProperty.WzBotNeg.ValueInCubicMeter : 0; 
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double WzTopPosInMeter3
        {
            get => internalProperty.WzTopPos != null ? internalProperty.WzTopPos.ValueInCubicMeter : 0;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double WzTopNegInMeter3
        {
            get => internalProperty.WzTopNeg != null ? internalProperty.WzTopNeg.ValueInCubicMeter : 0;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// First moments of area at the neutral axes are returned in cubic meters.
        /// </summary>
        public double StaticMomentAtNeutralAxisYInMeter3
        {
            get => internalProperty.StaticMomentAtNeutralAxisY.ValueInCubicMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double StaticMomentAtNeutralAxisZinMeter3
        {
            get => internalProperty.StaticMomentAtNeutralAxisZ.ValueInCubicMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Overall height and width of the section are returned in millimeters.
        /// </summary>
        public double TotalHeightInMillimeter
        {
            get => internalProperty.TotalHeight.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double TotalWidthInMillimeter
        {
            get => internalProperty.TotalWidth.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// These values are taken about the global axes rather than the local ones above. The
        /// wrapped object supplies them already computed, and this class only converts units.
        /// </summary>
        public double GravityCentreGlobalAxisYInMillimeter
        {
            get => internalProperty.GravityCentreGlobalAxisY.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double GravityCentreGlobalAxisZInMillimeter
        {
            get => internalProperty.GravityCentreGlobalAxisZ.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Global-axis second moments are in meters to the fourth, matching the local-axis Iyy, Izz
        /// and Iyz.
        /// </summary>
        public double IyyGlobalAxisInMeter4
        {
            get => internalProperty.IyyGlobalAxis.ValueInQuadroMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double IzzGlobalAxisInMeter4
        {
            get => internalProperty.IzzGlobalAxis.ValueInQuadroMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double IyzGlobalAxisInMeter4
        {
            get => internalProperty.IyzGlobalAxis.ValueInQuadroMeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Radii of gyration are returned in millimeters.
        /// </summary>
        public double GyrationRadiusYInMillimeter
        {
            get => internalProperty.GyrationRadiusY.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        public double GyrationRadiusZInMillimeter
        {
            get => internalProperty.GyrationRadiusZ.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }
        /// <summary>
        /// Returns the ProfileType enum value directly, with no conversion.
        /// </summary>
        public ProfileType EquivSimplifiedProfileType
        {
            get => internalProperty.EquivSimplifiedProfileType;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Equivalent flange dimensions are in millimeters and belong with
        /// EquivSimplifiedProfileType.
        /// </summary>
        public double EquivFlangeWidthInMillimeter
        {
            get => internalProperty.EquivFlangeWidth.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }
        public double EquivFlangeThickInMillimeter
        {
            get => internalProperty.EquivFlangeThick.ValueInMillimeter;
            set => throw new NotSupportedException("Setting this property is not supported");
        }

        /// <summary>
        /// Returns the StiffenerProfile object held by the wrapped properties rather than a number,
        /// so callers receive that object itself.
        /// </summary>
        public StiffenerProfile EquivSimplifiedCorrodedProfile
        {
            get => internalProperty.EquivSimplifiedCorrodedProfile;
            set => throw new NotSupportedException("Setting this property is not supported");
        }


    }
}
