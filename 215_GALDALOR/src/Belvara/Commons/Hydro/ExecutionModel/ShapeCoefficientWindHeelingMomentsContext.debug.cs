using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using OBBEBEX.Belvara.Commons.ElementModel;
using GALDALOR.Belvara.Commons.Hydro.Analysis.HeelingForces;
using GALDALOR.Belvara.Commons.Quantities;
using Position3D = GALDALOR.Belvara.Commons.Quantities.Position3D;
using QuantityTypes;

namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Coefficient for the specification of air density as function of height above water surface.
    /// </summary>
    public class HeightCoefficient
    {
        /// <summary>
        /// Lower bound of the height band; together with yr it brackets the heights that use ys.
        /// </summary>
        private Length yq;
        private Length yr;
        /// <summary>
        /// Dimensionless multiplier for the band, from 1.0 near the water surface up to 1.8 in the
        /// standard table.
        /// </summary>
        private double ys;

        /// <summary>
        /// Start height interval.
        /// </summary>
        public Length FromHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return yq;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                yq = value;
            }
        }

        /// <summary>
        /// Stop height interval.
        /// </summary>
        public Length ToHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return yr;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                yr = value;
            }
        }

        /// <summary>
        /// Height coefficient between 'FromHeight' and 'ToHeight.
        /// </summary>
        public double Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ys;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ys = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HeightCoefficient()
        {
        }
    }

    /// <summary>
    /// Standard height coefficients as defined in ISO 20332 (also defined in NORSOK N-003)
    /// </summary>
    public static class HeightCoefficients
    {
        /// <summary>
        /// Standard height coefficients from ISO 20332, same as NORSOK N-003
        /// </summary>
        private static readonly List<HeightCoefficient> standard;

        /// <summary>
        /// Runs once per process before first use of Standard; the table is built here and never
        /// reassigned afterwards because the field is readonly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static HeightCoefficients()
        {
            // Bands are contiguous: each ToHeight equals the next FromHeight, so a height on a
            // shared boundary (for example 15.3 m) matches two entries, and only the lookup that
            // uses the list decides which one applies.
            standard = new List<HeightCoefficient> { new HeightCoefficient { FromHeight = 0.0 * QuantityTypes.Length.Metre, ToHeight = 15.3 * QuantityTypes.Length.Metre, Value = 1.0 }, new HeightCoefficient { FromHeight = 15.3 * QuantityTypes.Length.Metre, ToHeight = 30.5 * QuantityTypes.Length.Metre, Value = 1.1 }, new HeightCoefficient { FromHeight = 30.5 * QuantityTypes.Length.Metre, ToHeight = 46.0 * QuantityTypes.Length.Metre, Value = 1.2 }, new HeightCoefficient { FromHeight = 46.0 * QuantityTypes.Length.Metre, ToHeight = 61.0 * QuantityTypes.Length.Metre, Value = 1.3 }, new HeightCoefficient { FromHeight = 61.0 * QuantityTypes.Length.Metre, ToHeight = 76.0 * QuantityTypes.Length.Metre, Value = 1.37 }, new HeightCoefficient { FromHeight = 76.0 * QuantityTypes.Length.Metre, ToHeight = 91.5 * QuantityTypes.Length.Metre, Value = 1.43 }, new HeightCoefficient { FromHeight = 91.5 * QuantityTypes.Length.Metre, ToHeight = 106.5 * QuantityTypes.Length.Metre, Value = 1.48 }, new HeightCoefficient { FromHeight = 106.5 * QuantityTypes.Length.Metre, ToHeight = 122.0 * QuantityTypes.Length.Metre, Value = 1.52 }, new HeightCoefficient { FromHeight = 122.0 * QuantityTypes.Length.Metre, ToHeight = 137.0 * QuantityTypes.Length.Metre, Value = 1.56 }, new HeightCoefficient { FromHeight = 137.0 * QuantityTypes.Length.Metre, ToHeight = 152.5 * QuantityTypes.Length.Metre, Value = 1.6 }, new HeightCoefficient { FromHeight = 152.5 * QuantityTypes.Length.Metre, ToHeight = 167.5 * QuantityTypes.Length.Metre, Value = 1.63 }, new HeightCoefficient { FromHeight = 167.5 * QuantityTypes.Length.Metre, ToHeight = 183.0 * QuantityTypes.Length.Metre, Value = 1.67 }, new HeightCoefficient { FromHeight = 183.0 * QuantityTypes.Length.Metre, ToHeight = 198.0 * QuantityTypes.Length.Metre, Value = 1.7 }, new HeightCoefficient { FromHeight = 198.0 * QuantityTypes.Length.Metre, ToHeight = 213.5 * QuantityTypes.Length.Metre, Value = 1.72 }, new HeightCoefficient { FromHeight = 213.5 * QuantityTypes.Length.Metre, ToHeight = 228.5 * QuantityTypes.Length.Metre, Value = 1.75 }, new HeightCoefficient { FromHeight = 228.5 * QuantityTypes.Length.Metre, ToHeight = 244.0 * QuantityTypes.Length.Metre, Value = 1.77 }, new HeightCoefficient { FromHeight = 244.0 * QuantityTypes.Length.Metre, ToHeight = 256.0 * QuantityTypes.Length.Metre, Value = 1.79 }, new HeightCoefficient { FromHeight = 256.0 * QuantityTypes.Length.Metre, ToHeight = double.PositiveInfinity * QuantityTypes.Length.Metre, Value = 1.8 } };
        }

        /// <summary>
        /// Standard height coefficients from ISO 20332, same as NORSOK N-003
        /// </summary>
        public static List<HeightCoefficient> Standard
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The same list instance is handed to every caller, so adding, removing or editing
                // an entry through this property changes the standard table for the whole process.
                return standard;
            }
        }
    }

    /// <summary>
    /// Shape coefficients used in wind force estimation based on MELVENIX-RP-C205:2018 'Environmental Conditions and Environmental Loads - sect. 4.4.4.3
    /// </summary>
    public class ShapeCoefficients
    {
        /// <summary>
        /// Direction this set of coefficients applies to, in the stability reference coordinate
        /// system.
        /// </summary>
        private Angle yt;
        /// <summary>
        /// Null until assigned; the constructor does not create a list.
        /// </summary>
        private List<ElementShapeCoefficient> yu;

        /// <summary>
        /// Wind direction defined in stability reference coordinate system.
        /// </summary>
        public Angle WindDirection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return yt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                yt = value;
            }
        }

        /// <summary>
        /// Shape coefficients per set.
        /// </summary>
        public List<ElementShapeCoefficient> ElementShapeCoefficients
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return yu;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Stores the caller's list reference, not a copy.
                yu = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ShapeCoefficients()
        {
        }
    }

    /// <summary>
    /// Relevant information and quantities used when calculating wind heeling moments
    /// </summary>
    public class ShapeCoefficientWindHeelingMomentElementResult : HeelingMomentResult
    {
        /// <summary>
        /// HierarchyReferenceNumber and ElementNumber together identify the element the force and
        /// area belong to.
        /// </summary>
        private int yv;
        private int yw;
        /// <summary>
        /// Area projected onto the plane facing the wind, used with WindForce and the centre below.
        /// </summary>
        private Area yx;
        /// <summary>
        /// Point where WindForce is taken to act; its height above the water selects the height
        /// coefficient band.
        /// </summary>
        private Position3D yy;
        /// <summary>
        /// Force on this single element; a whole-structure result lists these in ElementResults.
        /// </summary>
        private Force yz;

        /// <summary>
        /// Hierarchy reference number of element.
        /// </summary>
        public int HierarchyReferenceNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return yv;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                yv = value;
            }
        }

        /// <summary>
        /// Element number.
        /// </summary>
        public int ElementNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return yw;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                yw = value;
            }
        }

        /// <summary>
        /// Projected area exposed to heeling forces.
        /// </summary>
        public Area ProjectedArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return yx;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                yx = value;
            }
        }

        /// <summary>
        /// Center of projected area.
        /// </summary>
        public Position3D CenterOfProjectedArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return yy;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                yy = value;
            }
        }

        /// <summary>
        /// Wind force.
        /// </summary>
        public Force WindForce
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return yz;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                yz = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ShapeCoefficientWindHeelingMomentElementResult()
        {
        }
    }

    /// <summary>
    /// Relevant information and quantities used when calculating wind heeling moments
    /// </summary>
    public class ShapeCoefficientWindHeelingMomentResult : HeelingMomentResult
    {
        /// <summary>
        /// Null until assigned; the constructor does not create a list.
        /// </summary>
        private List<ShapeCoefficientWindHeelingMomentElementResult> za;

        /// <summary>
        /// Detailed results per element set and elements.
        /// </summary>
        public List<ShapeCoefficientWindHeelingMomentElementResult> ElementResults
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return za;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Stores the caller's list reference, not a copy.
                za = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HeelingMomentResult Clone()
        {
            // Returns null instead of a copy of this result.
            return default(HeelingMomentResult);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ShapeCoefficientWindHeelingMomentResult()
        {
        }
    }

    /// <summary>
    /// Context related to the use of the ShapeCoefficientWindHeelingMomentsMethod
    /// Body based on MELVENIX-RP-C205:2017 - Environmental Conditions and Environmental Loads - sect. 4.4.4.3
    /// </summary>
    public class ShapeCoefficientWindHeelingMomentsContext : WindHeelingMomentsContext
    {
        /// <summary>
        /// Readonly and never assigned by the shown constructor, so it stays null unless set by an
        /// initializer elsewhere in the class.
        /// </summary>
        private readonly IShapeCoefficientsProvider shapeCoefficients;
        private Density zb;
        private Velocity zc;
        /// <summary>
        /// Null until assigned; the standard table is not copied in here by default, so callers
        /// that want it assign HeightCoefficients.Standard or their own list.
        /// </summary>
        private List<HeightCoefficient> zd;
        /// <summary>
        /// Defaults to 0 when not set.
        /// </summary>
        private int ze;
        /// <summary>
        /// Beam, plate and solid defaults all start at 0.0 unless assigned.
        /// </summary>
        private double zf;
        private double zg;
        private double zh;
        private bool zi;
        /// <summary>
        /// SetNames and SetShapeCoefficients are separate lists; nothing shown ties their lengths
        /// or order together.
        /// </summary>
        private List<string> zj;
        private List<double> zk;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ShapeCoefficientWindHeelingMomentsContext()
        {
        }

        /// <summary>
        /// Air density used when calculating the wind heeling moments.
        /// </summary>
        public Density AirDensity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zb;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Air density used with WindVelocity when computing the wind force on each
                // element.
                zb = value;
            }
        }

        /// <summary>
        /// Maximum wind speed [m/s] over a 10 min average on 10 meter elevation.
        /// </summary>
        public Velocity WindVelocity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zc;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Reference speed measured at 10 m elevation, which the height coefficients scale
                // for other heights.
                zc = value;
            }
        }

        /// <summary>
        /// Specify the method of heeling moment calculations.
        /// </summary>
        [XmlIgnore]
        public override WindHeelingMomentMethods Method
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Fixed per context type; XmlIgnore keeps it out of serialized output because
                // there is no setter to read it back into.
                return WindHeelingMomentMethods.ShapeCoefficient;
            }
        }

        /// <summary>
        /// Height coefficients.
        /// </summary>
        public List<HeightCoefficient> HeightCoefficients
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Stores the caller's list reference, so later changes to that list are seen by
                // this context; assigning HeightCoefficients.Standard shares the global table.
                zd = value;
            }
        }

        /// <summary>
        /// Number of individual elements used during calculating moments
        /// </summary>
        public int Resolution
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ze;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Number of individual elements used when calculating moments.
                ze = value;
            }
        }

        /// <summary>
        /// Default shape coefficient for beams
        /// </summary>
        public double DefaultBeamShapeCoefficient
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zf;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                zf = value;
            }
        }

        /// <summary>
        /// Default shape coefficient for plates
        /// </summary>
        public double DefaultPlateShapeCoefficient
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zg;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                zg = value;
            }
        }

        /// <summary>
        /// Default shape coefficient for solids
        /// </summary>
        public double DefaultSolidShapeCoefficient
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zh;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                zh = value;
            }
        }

        /// <summary>
        /// Specifies whether the elements should be identified by iterating over set-elements in the hierarchy or by intersecting
        /// the geometry of the hierarchy with a surface filter of the same type as the EquilibriumForceSurfaceType (Surface type filter >> always horizontal, vertical, 'underside of deck' or 'underwater part')
        /// </summary>
        public bool UseSurfaceIntegrationMethod
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zi;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // When true, elements are found by intersecting the hierarchy geometry with a
                // surface filter; when false, by iterating over set elements in the hierarchy.
                zi = value;
            }
        }

        /// <summary>
        /// Set names from structure model, used only to specify occurence or not.
        /// </summary>
        public List<string> SetNames
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zj;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Stores the caller's list reference, not a copy.
                zj = value;
            }
        }

        /// <summary>
        /// Set shape coefficients from structure model.
        /// </summary>
        public List<double> SetShapeCoefficients
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zk;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Stores the caller's list reference, not a copy.
                zk = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HeelingMomentResult[] Calculate(IEnumerable<Angle> rotationAngles, Angle rotationAxisAzimuthAngle, StructureModel structureModel, GALDALOR.Belvara.Commons.Hydro.Analysis.GzSampler.ResultSet gzResults, Length lengthUnit, Torque torqueUnit, bool parallelExecution, Action<HeelingMomentResult> callback)
        {
            // Returns null rather than an array of per-angle results, and never invokes callback.
            return default(HeelingMomentResult[]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsConstant()
        {
            // Always returns false.
            return default(bool);
        }
    }
}
