/*
 * Presents the section properties held in a PropertiesForInternalUse instance as Brix unit
 * objects, in a form display controls can bind to. Nothing is cached: every getter reads the
 * stored internal object at the moment it is called. Most getters follow one pattern. They return
 * null when the internal value is null; otherwise they build a new unit object from the internal
 * value expressed in SI base units (radians, meters, square meters, cubic meters or meters to the
 * fourth). A few members differ: Cw gives a plain double, and the Equiv profile type, the corroded
 * profile and the CwIsCalculated flag are passed through unchanged. WeightPerMeter and the six
 * coordinate getters construct their result directly, with no null branch.
 */
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// A read-only view: it has no setters and no way to swap the internal object after
    /// construction.
    /// </summary>
    public class PropertiesForDisplayInControls
    {
        #region Fields

        /// <summary>
        /// The single data source for every getter. It is assigned once, in the constructor.
        /// </summary>
        private readonly PropertiesForInternalUse internalProperty;

        #endregion

        #region Constructors

        /// <summary>
        /// Only code in the same assembly can create this wrapper around an internal property set.
        /// Outside callers can only read the result.
        /// </summary>
        internal PropertiesForDisplayInControls(PropertiesForInternalUse property)
        {
            internalProperty = property;
        }

        #endregion

        #region Public Properties

        public Angle AngleFromLocalToPrimaryAxis
        {
            get
            {
                // A null internal angle stays null, so a control can show an empty field instead
                // of a misleading zero.
                if (internalProperty.AngleFromLocalToPrimaryAxis == null)
                {
                    return null;
                }
                // The angle is rebuilt from its radian value. Because each call creates a new
                // Angle, changing what a caller receives does not touch the internal data.
                return new Angle(internalProperty.AngleFromLocalToPrimaryAxis.ValueInRadians);
            }
        }

        public Area CrossSectionArea
        {
            get
            {
                if (internalProperty.CrossSectionArea == null)
                {
                    return null;
                }
                // Typical of the null-or-rebuild pattern. An internal area of 0.0025 m² comes back
                // as new Area(0.0025), and the display unit is left to the Area type.
                return new Area(internalProperty.CrossSectionArea.ValueInSquareMeter);
            }
        }

        public Area PaintAreaPerMeter
        {
            get
            {
                if (internalProperty.PaintAreaPerMeter == null)
                {
                    return null;
                }
                // Paint area per meter length is carried in square meters, the same as the
                // cross-section area.
                return new Area(internalProperty.PaintAreaPerMeter.ValueInSquareMeter);
            }
        }

        public Length GravityCentreY
        {
            get
            {
                if (internalProperty.GravityCentreY == null)
                {
                    return null;
                }
                // Centroid coordinates are passed through in meters. Their sign follows the
                // internal profile axes.
                return new Length(internalProperty.GravityCentreY.ValueInMeter);
            }
        }

        public Length GravityCentreZ
        {
            get
            {
                if (internalProperty.GravityCentreZ == null)
                {
                    return null;
                }
                return new Length(internalProperty.GravityCentreZ.ValueInMeter);
            }
        }

        public SecondMomentOfArea Ixx
        {
            get
            {
                if (internalProperty.Ixx == null)
                {
                    return null;
                }
                // Second moments of area are read as ValueInQuadroMeter (m^4) and rebuilt as
                // SecondMomentOfArea. Iyy, Izz, Iyz and the global-axis values below use the same
                // conversion.
                return new SecondMomentOfArea(internalProperty.Ixx.ValueInQuadroMeter);
            }
        }

        public SecondMomentOfArea Iyy
        {
            get
            {
                if (internalProperty.Iyy == null)
                {
                    return null;
                }
                return new SecondMomentOfArea(internalProperty.Iyy.ValueInQuadroMeter);
            }
        }

        public SecondMomentOfArea Izz
        {
            get
            {
                if (internalProperty.Izz == null)
                {
                    return null;
                }
                return new SecondMomentOfArea(internalProperty.Izz.ValueInQuadroMeter);
            }
        }

        public SecondMomentOfArea Iyz
        {
            get
            {
                if (internalProperty.Iyz == null)
                {
                    return null;
                }
                // The product of inertia Iyz can be negative. It is rebuilt unchanged, so its sign
                // is preserved.
                return new SecondMomentOfArea(internalProperty.Iyz.ValueInQuadroMeter);
            }
        }

        public SecondMomentOfArea PrimaryI1
        {
            get
            {
                if (internalProperty.PrimaryI1 == null)
                {
                    return null;
                }
                // The principal moments I1 and I2 are copied like the other second moments. This
                // class does not derive them from Iyy, Izz and Iyz.
                return new SecondMomentOfArea(internalProperty.PrimaryI1.ValueInQuadroMeter);
            }
        }

        public SecondMomentOfArea PrimaryI2
        {
            get
            {
                if (internalProperty.PrimaryI2 == null)
                {
                    return null;
                }
                return new SecondMomentOfArea(internalProperty.PrimaryI2.ValueInQuadroMeter);
            }
        }

        public Area ShearAreaY
        {
            get
            {
                if (internalProperty.ShearAreaY == null)
                {
                    return null;
                }
                // Shear areas use the same square-meter conversion as the cross-section area.
                return new Area(internalProperty.ShearAreaY.ValueInSquareMeter);
            }
        }

        public Area ShearAreaZ
        {
            get
            {
                if (internalProperty.ShearAreaZ == null)
                {
                    return null;
                }
                return new Area(internalProperty.ShearAreaZ.ValueInSquareMeter);
            }
        }

        public Length ShearCentreY
        {
            get
            {
                if (internalProperty.ShearCentreY == null)
                {
                    return null;
                }
                // The shear centre is reported in meters in the same local axes as the gravity
                // centre.
                return new Length(internalProperty.ShearCentreY.ValueInMeter);
            }
        }

        public Length ShearCentreZ
        {
            get
            {
                if (internalProperty.ShearCentreZ == null)
                {
                    return null;
                }
                return new Length(internalProperty.ShearCentreZ.ValueInMeter);
            }
        }

        /// <summary>
        /// The internal WeightPerMeter is given to the MassPerUnitLength constructor as is, with no
        /// unit-suffixed accessor and no null branch.
        /// </summary>
        public MassPerUnitLength WeightPerMeter { get { return new MassPerUnitLength(internalProperty.WeightPerMeter); } }

        public SectionModulus Wx
        {
            get
            {
                if (internalProperty.Wx == null)
                {
                    return null;
                }
                // Section moduli are read as ValueInCubicMeter and rebuilt as SectionModulus. The
                // other W properties in this class use the same conversion.
                return  new SectionModulus(internalProperty.Wx.ValueInCubicMeter);
            }
        }

        /// <summary>
        /// Cw (in m^6); zero when not available
        /// </summary>
        public double Cw
        {
            get
            {
                if (internalProperty.Cw == null)
                {
                    return 0.0;
                }
                // The value is read from ValueInMeter6 and returned as a raw number, not as a unit
                // object like its neighbours. The unit is fixed at m^6.
                return internalProperty.Cw.ValueInMeter6;
            }
        }
        /// <summary>
        /// Flag to indicate that Cw has been calculated
        /// </summary>
        public bool CwIsCalculated
        {
            // The internal flag is passed through unchanged. This class does not compare it with
            // Cw.
            get
            { return internalProperty.CwIsCalculated; }
        }

        public SectionModulus WyPlastic
        {
            get
            {
                if (internalProperty.WyPlastic == null)
                {
                    return null;
                }
                // The plastic moduli WyPlastic and WzPlastic use the same cubic-meter conversion
                // as the elastic moduli.
                return new SectionModulus(internalProperty.WyPlastic.ValueInCubicMeter);
            }
        }

        public SectionModulus WzPlastic
        {
            get
            {
                if (internalProperty.WzPlastic == null)
                {
                    return null;
                }
                return new SectionModulus(internalProperty.WzPlastic.ValueInCubicMeter);
            }
        }

        /// <summary>
        ///   Bottommost Z-coordinate for profile, with y = 0. Always negative
        /// </summary>
        public Length CoordinateBottomZ { get { return new Length(internalProperty.CoordinateBottomZ.ValueInMeter); } }
        /// <summary>
        ///   Topmost Z-coordinate for profile, with y = 0. Always positive
        /// </summary>
        public Length CoordinateTopZ { get { return new Length(internalProperty.CoordinateTopZ.ValueInMeter); } }
        /// <summary>
        ///   Leftmost Y-coordinate for profile, at Z = cooordinate bottom. Always negative
        /// </summary>
        public Length CoordinateBottomLeftY { get { return new Length(internalProperty.CoordinateBottomLeftY.ValueInMeter); } }
        /// <summary>
        ///   Rightmost Y-coordinate for profile, at Z = cooordinate bottom. Always positive
        /// </summary>
        public Length CoordinateBottomRightY { get { return new Length(internalProperty.CoordinateBottomRightY.ValueInMeter); } }

        /// <summary>
        ///   Leftmost Y-coordinate for profile, at Z = cooordinate top. Always negative
        /// </summary>
        public Length CoordinateTopLeftY { get { return new Length(internalProperty.CoordinateTopLeftY.ValueInMeter); } }
        /// <summary>
        ///   Rightmost Y-coordinate for profile, at Z = cooordinate top. Always positive
        /// </summary>
        public Length CoordinateTopRightY { get { return new Length(internalProperty.CoordinateTopRightY.ValueInMeter); } }

        public SectionModulus Wy
        {
            get
            {
                if (internalProperty.Wy == null)
                {
                    return null;
                }
                // Wy is the general elastic modulus about the y-axis. WyBot and WyTop follow it
                // with the same null-or-rebuild pattern.
                return new SectionModulus(internalProperty.Wy.ValueInCubicMeter);
            }
        }

        public SectionModulus WyBot
        {
            get
            {
                if (internalProperty.WyBot == null)
                {
                    return null;
                }
                return new SectionModulus(internalProperty.WyBot.ValueInCubicMeter);
            }
        }

        public SectionModulus WyTop
        {
            get
            {
                if (internalProperty.WyTop == null)
                {
                    return null;
                }
                return new SectionModulus(internalProperty.WyTop.ValueInCubicMeter);
            }
        }

        /// <summary>
        /// Like the other section moduli, a missing internal Wz returns null.
        /// </summary>
        public SectionModulus Wz
        {
            get
            {
                if (internalProperty.Wz == null)
                {
                    return null;
                }
                return new SectionModulus(internalProperty.Wz.ValueInCubicMeter);
            }
        }

        /// <summary>
        /// The z-axis modulus has four variants, a bottom and a top pair each split into Pos and
        /// Neg. They are exposed separately, and none is computed from another here.
        /// </summary>
        public SectionModulus WzBotPos
        {
            get
            {
                if (internalProperty.WzBotPos == null)
                {
                    return null;
                }
                return new SectionModulus(internalProperty.WzBotPos.ValueInCubicMeter);
            }
        }

        public SectionModulus WzBotNeg
        {
            get
            {
                if (internalProperty.WzBotNeg == null)
                {
                    return null;
                }
                return new SectionModulus(internalProperty.WzBotNeg.ValueInCubicMeter);
            }
        }

        public SectionModulus WzTopPos
        {
            get
            {
                if (internalProperty.WzTopPos == null)
                {
                    return null;
                }
                return new SectionModulus(internalProperty.WzTopPos.ValueInCubicMeter);
            }
        }

        public SectionModulus WzTopNeg
        {
            get
            {
                if (internalProperty.WzTopNeg == null)
                {
                    return null;
                }
                return new SectionModulus(internalProperty.WzTopNeg.ValueInCubicMeter);
            }
        }

        public SectionModulus StaticMomentAtNeutralAxisY
        {
            get
            {
                if (internalProperty.StaticMomentAtNeutralAxisY == null)
                {
                    return null;
                }
                // A static (first) moment of area has dimensions of m^3, the same as a section
                // modulus. That is why it is returned as a SectionModulus built from the
                // cubic-meter value.
                return new SectionModulus(internalProperty.StaticMomentAtNeutralAxisY.ValueInCubicMeter);
            }
        }

        public SectionModulus StaticMomentAtNeutralAxisZ
        {
            get
            {
                if (internalProperty.StaticMomentAtNeutralAxisZ == null)
                {
                    return null;
                }
                return new SectionModulus(internalProperty.StaticMomentAtNeutralAxisZ.ValueInCubicMeter);
            }
        }

        public Length TotalHeight
        {
            get
            {
                if (internalProperty.TotalHeight == null)
                {
                    return null;
                }
                // Overall height and width are read in meters. They are independent of the
                // coordinate extremes listed above.
                return new Length(internalProperty.TotalHeight.ValueInMeter);
            }
        }

        public Length TotalWidth
        {
            get
            {
                if (internalProperty.TotalWidth == null)
                {
                    return null;
                }
                return new Length(internalProperty.TotalWidth.ValueInMeter);
            }
        }

        public Length GravityCentreGlobalAxisY
        {
            get
            {
                if (internalProperty.GravityCentreGlobalAxisY == null)
                {
                    return null;
                }
                // Global-axis values are copied from the internal object as they are. This class
                // does not transform from local to global axes.
                return new Length(internalProperty.GravityCentreGlobalAxisY.ValueInMeter);
            }
        }

        public Length GravityCentreGlobalAxisZ
        {
            get
            {
                if (internalProperty.GravityCentreGlobalAxisZ == null)
                {
                    return null;
                }
                return new Length(internalProperty.GravityCentreGlobalAxisZ.ValueInMeter);
            }
        }

        public SecondMomentOfArea IyyGlobalAxis
        {
            get
            {
                if (internalProperty.IyyGlobalAxis == null)
                {
                    return null;
                }
                return new SecondMomentOfArea(internalProperty.IyyGlobalAxis.ValueInQuadroMeter);
            }
        }

        public SecondMomentOfArea IzzGlobalAxis
        {
            get
            {
                if (internalProperty.IzzGlobalAxis == null)
                {
                    return null;
                }
                return new SecondMomentOfArea(internalProperty.IzzGlobalAxis.ValueInQuadroMeter);
            }
        }

        public SecondMomentOfArea IyzGlobalAxis
        {
            get
            {
                if (internalProperty.IyzGlobalAxis == null)
                {
                    return null;
                }
                return new SecondMomentOfArea(internalProperty.IyzGlobalAxis.ValueInQuadroMeter);
            }
        }

        public Length GyrationRadiusY
        {
            get
            {
                if (internalProperty.GyrationRadiusY == null)
                {
                    return null;
                }
                // Radii of gyration are passed through in meters. They are not recomputed from the
                // moments and area.
                return new Length(internalProperty.GyrationRadiusY.ValueInMeter);
            }
        }

        public Length GyrationRadiusZ
        {
            get
            {
                if (internalProperty.GyrationRadiusZ == null)
                {
                    return null;
                }
                return new Length(internalProperty.GyrationRadiusZ.ValueInMeter);
            }
        }


        /// <summary>
        /// The equivalent profile type is an enum, so it is returned directly and needs no unit
        /// conversion.
        /// </summary>
        public ProfileType EquivSimplifiedProfileType { get { return internalProperty.EquivSimplifiedProfileType; } }

        public Length EquivFlangeWidth
        {
            get
            {
                if (internalProperty.EquivFlangeWidth == null)
                {
                    return null;
                }
                // The equivalent flange width and thickness follow the same meter conversion as
                // the other lengths.
                return new Length(internalProperty.EquivFlangeWidth.ValueInMeter);
            }
        }

        public Length EquivFlangeThick
        {
            get
            {
                if (internalProperty.EquivFlangeThick == null)
                {
                    return null;
                }
                return new Length(internalProperty.EquivFlangeThick.ValueInMeter);
            }
        }

        public StiffenerProfile EquivSimplifiedCorrodedProfile
        {
            // The corroded profile is returned as the internal object holds it, null included,
            // with no conversion or wrapping.
            get { return internalProperty.EquivSimplifiedCorrodedProfile; }
        }

        #endregion
    }
}
