/*
 * Wraps one CSIS compartment, or the outside of the hull when it is marked external, and exposes
 * its stored properties, bounding extents, derived tank dimensions and sloshing-zone tests to rule
 * calculations. Most properties read their value from CompartmentsDSF on first access and cache it
 * in a nullable field. External compartments short-circuit to zero, false or Undefined. Geometry
 * points are built lazily through a chain of fallbacks and mirrored in y when the compartment is
 * mirrored about the centreline; the rotated extreme-point searches and tank-top dimensions work
 * on those points. Transverse bulkhead positions are snapped once, under a lock, to the ship's
 * bulkhead table and feed the frame-name properties and sloshing tests. Set ToBeMirroredAboutCL
 * and Type before reading anything else, because cached values are never refreshed.
 */
namespace GALDALOR.Nauticus.Hull.Model
{
    using Nauticus.Hull.Basis;
    using Nauticus.Hull.CrossSection;
    // MSegment positions are the cross-section enums, not the CSIS ones of the same name.
    using MEnumLevel1 = Nauticus.Hull.CrossSection.MEnumLevel1;
    using Nauticus.Hull.CsisModel;
    using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
    using Nauticus.Hull.CsisModel.Commands;
    using Nauticus.Hull.CsisModel.Enums;
    using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
    using Basis.Trigonometry;
    using GALDALOR.Common;
    using GALDALOR.ShipRules.Common;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Abstract base with no constructor parameters. _ship, _csisComp and _isExternal are protected
    /// and must be assigned by a derived class or through CsisComp before any property is read,
    /// since most getters dereference them without checks.
    /// </summary>
    public abstract class CompartmentData
    {
        /// <summary>
        /// Ship context used for the applicable rules, the cross-section component, the transverse
        /// bulkhead table and the frame table. Only isCSRBulk tolerates it being null; the
        /// geometry, bulkhead and sloshing code dereferences it directly.
        /// </summary>
        protected Ship _ship;
        protected CCompartment _csisComp;
        /// <summary>
        /// True when this object stands for the space outside the hull. The Type setter keeps it in
        /// step with Type, and many getters return a zero value for it without ever touching
        /// _csisComp.
        /// </summary>
        protected bool _isExternal;
        /// <summary>
        /// Serialises the one-time transverse bulkhead calculation, so concurrent callers of
        /// GetTransverseBulkheadPositions do not both run it.
        /// </summary>
        private readonly object _transverseBulkheadPositionCalculationLock = new object();
        /// <summary>
        /// Holds the point cloud used by the rotated extreme-point searches and the tank-top
        /// dimensions. It is filled by GeometryPointsInitializer on first read and then kept for
        /// the object's lifetime.
        /// </summary>
        private readonly Lazy<List<Point3D>> _geometryPoints;

        public IEnumerable<Point3D> GeometryPoints => _geometryPoints.Value;
        /// <summary>
        /// When true, AddGeometryPoint and yCg negate y. Both results are cached, so the flag has
        /// to be set before the first read of GeometryPoints or yCg to take effect.
        /// </summary>
        protected bool _toBeMirroredAboutCL;
        protected CompartmentTypeEnum _compartmentCategoryFromPanelReferences = CompartmentTypeEnum.Undefined;
        /// <summary>
        /// Cached CSR type. Null means it has not been resolved yet; the Type setter fills it
        /// directly.
        /// </summary>
        private CSRCompartmentTypeEnum? _type;
        private MCompartment3D _compartment3D = null;
        /// <summary>
        /// Separate flag because a null Compartment3D is a valid cached result, and a null check
        /// alone could not tell "not searched" from "searched and not found".
        /// </summary>
        private bool _isCompartment3D = false;
        private string _name;
        /// <summary>
        /// This and the nullable fields below each cache one property. Null means not computed yet;
        /// once set, a value is never cleared, so later changes to the CSIS data are not seen
        /// through this object.
        /// </summary>
        private double? _volume;
        private double? _length;
        private double? _xCg;
        private double? _yCg;
        private double? _zCg;
        private double? _lengthOfHatch;
        private double? _breadthOfHatch;
        private double? _topOfHatch;
        private double? _mh;
        private double? _mhd;
        private double? _overpumpingPressure;
        private double? _overPressure;
        private double? _overpressureFlowThroughBWE;
        private double? _seaChestBlowOutPress;
        private double? _topOfAirPipe;
        private double? _topOfChainPipe;
        private double? _topOfFlowThroughBWE;
        private double? _sloshingLength;
        private double? _sloshingBreadth;
        private bool? _ballastWaterExchangeByFlowThrough;
        private bool? _isHeated;
        private double? _lowerStoolVolume;
        private double? _boundingBreadth;
        private double? _maxZ;
        private double? _minZ;
        private double? _maxY;
        private double? _minY;
        private double? _maxX;
        private double? _minX;
        private double? _tankTopBreadth;
        private double? _tankTopLength;
        private double? _tankBottomLength;
        private double? _tankBottomBreadth;
        private VesselAreaEnum? _vesselAreaEnum;
        private int? _holdNo;
        private bool? _isTank;
        /// <summary>
        /// Twelve cargo types backing IsCargoTank. They are exactly the IsTank set without
        /// BallastWaterTank.
        /// </summary>
        private static readonly CSRCompartmentTypeEnum[] _cargoTankTypes = new[]
        {
            CSRCompartmentTypeEnum.CargoOilTank,
            CSRCompartmentTypeEnum.CargoHeavyOilTank,
            CSRCompartmentTypeEnum.BallastWaterCargoOilTank,
            CSRCompartmentTypeEnum.BallastWaterCargoHeavyOilTank,
            CSRCompartmentTypeEnum.BallastWaterCargoHoldBulkCarrier,
            CSRCompartmentTypeEnum.CargoHoldBulkCarrier,
            CSRCompartmentTypeEnum.BallastWaterCargoHoldOreCarrier,
            CSRCompartmentTypeEnum.CargoHoldOreCarrier,
            CSRCompartmentTypeEnum.LiquidMudCargoTank,
            CSRCompartmentTypeEnum.BallastWaterLiquidMudCargoTank,
            CSRCompartmentTypeEnum.LiquidCargoTank,
            CSRCompartmentTypeEnum.BallastWaterLiquidCargoTank
        };
        private bool? _isCargoTank;
        /// <summary>
        /// Seven types backing IsLiquefiedGasTank. LiquidCargoTank also appears in _cargoTankTypes,
        /// so such a compartment counts as both a cargo tank and a liquefied gas tank.
        /// </summary>
        private static readonly CSRCompartmentTypeEnum[] _liquefiedGasTankTypes =
        {
            CSRCompartmentTypeEnum.LiquefiedGasBallastWaterTank,
            CSRCompartmentTypeEnum.LiquefiedGasFuelOilTank,
            CSRCompartmentTypeEnum.LiquefiedGasTank,
            CSRCompartmentTypeEnum.LiquefiedGasTankForRefrigeration,
            CSRCompartmentTypeEnum.LiquefiedGasTankForStorage,
            CSRCompartmentTypeEnum.LiquefiedGasTankForTreating,
            CSRCompartmentTypeEnum.LiquidCargoTank,
        };

        /// <summary>
        /// Aft and forward bulkhead x positions in metres. They are only meaningful after
        /// GetTransverseBulkheadPositions has run, even though derived classes can read them
        /// directly.
        /// </summary>
        protected double _aftBhdPos;
        protected double _fwdBhdPos;
        /// <summary>
        /// Set at the very end of CalculateTransverseBulkheadPositions. If that method throws, the
        /// flag stays false and the next call tries again.
        /// </summary>
        private bool _areTransverseBulkheadPositionCalculated;

        protected CompartmentData()
        {
            // Only registers the initializer; no CSIS data is read until GeometryPoints is first
            // enumerated. With the default Lazy mode the initializer runs at most once under
            // concurrent reads, and an exception it throws is cached and rethrown on every later
            // read.
            _geometryPoints = new Lazy<List<Point3D>>(GeometryPointsInitializer);
        }

        /// <summary>
        /// Returns false instead of throwing when no ship has been assigned.
        /// </summary>
        public bool isCSRBulk => _ship != null && _ship.ApplicableRules.IsCSRBulk;

        public bool ToBeMirroredAboutCL
        {
            get { return _toBeMirroredAboutCL; }
            set { _toBeMirroredAboutCL = value; }
        }

        /// <summary>
        /// Read-only here. It changes only through the Type setter or when a derived class writes
        /// _isExternal.
        /// </summary>
        [RuleInterfaceVisible(nameof(IsExternal), "bool", false, nameof(IsExternal))]
        public bool IsExternal => _isExternal;

        [RuleInterfaceVisible(nameof(Type), nameof(CSRCompartmentTypeEnum), false, nameof(Type))]
        public CSRCompartmentTypeEnum Type
        {
            get
            {
                if (!_type.HasValue)
                {
                    // External compartments never query the data source. For all others the
                    // integer CSR type from CompartmentsDSF is cast straight to the enum, so an
                    // out-of-range number would become an unnamed enum value.
                    _type = IsExternal
                                ? CSRCompartmentTypeEnum.External
                                : (CSRCompartmentTypeEnum) CompartmentsDSF.GetCSISCompartmentCSRType(this.CsisComp);
                }

                return _type.Value;
            }
            set
            {
                // Setting Type also sets the external flag, so assigning External makes the
                // getters that check IsExternal return zero values from then on. Values already
                // cached, such as Name, Volume or IsTank, keep what they held before.
                _type = value;
                _isExternal = value == CSRCompartmentTypeEnum.External;
            }
        }

        public CCompartment CsisComp
        {
            get { return _csisComp; }
            set { _csisComp = value; }
        }

        /// <summary>
        /// Returns -1 as a sentinel when no CSIS compartment is attached, so callers can compare
        /// ids without a null check.
        /// </summary>
        public int CsisCompId
        {
            get
            {
                if (_csisComp != null)
                {
                    return _csisComp.CCompartment_Id;
                }

                return -1;
            }
        }

        public MCompartment3D Compartment3D
        {
            get
            {
                if (_isCompartment3D == false)
                {
                    // The search result, including null, is stored once and reused; later edits to
                    // the cross-section model are not picked up.
                    _compartment3D = GetMcompartment3D();
                    _isCompartment3D = true;
                }

                return _compartment3D;
            }
        }

        /// <summary>
        /// Finds the cross-section 3D compartment whose CSISCompID equals this compartment's id. It
        /// returns null when there is no CSIS compartment, its id column is DBNull, or the ship has
        /// no cross-section component. It needs _ship to be set.
        /// </summary>
        private MCompartment3D GetMcompartment3D()
        {
            if (this.CsisComp == null) return null;
            if (this.CsisComp.IsNull("CCompartment_Id")) return null;
            CrossSectionComponent csComp = this._ship.CrossSectionComponent;
            if (csComp == null) return null;
            MCompartment3D mComp = null;
            foreach (MCrossSectionExtent mCse in csComp.CrossSectionExtents)
            {
                // The inner loop stops as soon as a match is found, and later extents skip it
                // entirely because mComp is no longer null. The first match in extent order
                // therefore wins.
                for (int i = 0;
                    i < mCse.Compartments3D.Count && mComp == null;
                    i++)
                {
                    MCompartment3D mComp3D = mCse.Compartments3D[i];
                    if (mComp3D != null && mComp3D.CSISCompID == this.CsisComp.CCompartment_Id)
                    {
                        mComp = mComp3D;
                    }
                }
            }

            return mComp;
        }

        [RuleInterfaceVisible(nameof(Name), "string", false, nameof(Name))]
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    // External compartments get the fixed name "External". If mName is null the
                    // result stays uncached and is fetched again on the next read.
                    _name = IsExternal ? "External" : this.CsisComp.mName;
                }

                return _name;
            }
        }

        [RuleInterfaceVisible(nameof(Volume), "double", false, nameof(Volume))]
        public double Volume
        {
            get
            {
                if (!_volume.HasValue)
                {
                    // This shows the pattern shared by most numeric getters below. External yields
                    // 0 without querying; otherwise the CompartmentsDSF value is fetched once and
                    // cached.
                    _volume = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentVolume(this.CsisComp);
                }

                return _volume.Value;
            }
        }

        [RuleInterfaceVisible(nameof(Length), "double", false, nameof(Length))]
        public double Length
        {
            get
            {
                if (!_length.HasValue)
                {
                    _length = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentLength(this.CsisComp);
                }

                return _length.Value;
            }
        }

        [RuleInterfaceVisible(nameof(xCg), "double", false, nameof(xCg))]
        public double xCg
        {
            get
            {
                if (!_xCg.HasValue)
                {
                    _xCg = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentCentreOfGravityX(this.CsisComp);
                }

                return _xCg.Value;
            }
        }

        [RuleInterfaceVisible(nameof(yCg), "double", false, nameof(yCg))]
        public double yCg
        {
            get
            {
                if (!_yCg.HasValue)
                {
                    _yCg = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(this.CsisComp);
                    // Mirrored compartments store the negated value. When not mirrored, the read
                    // of yCg goes back through this getter, which now finds _yCg set and returns
                    // the value just stored unchanged.
                    _yCg = ToBeMirroredAboutCL ? -_yCg : yCg;
                }

                return _yCg.Value;
            }
        }

        [RuleInterfaceVisible(nameof(zCg), "double", false, nameof(zCg))]
        public double zCg
        {
            get
            {
                if (!_zCg.HasValue)
                {
                    _zCg = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentCentreOfGravityZ(this.CsisComp);
                }

                return _zCg.Value;
            }
        }

        [RuleInterfaceVisible(nameof(LengthOfHatch), "double", false, nameof(LengthOfHatch))]
        public double LengthOfHatch
        {
            get
            {
                if (!_lengthOfHatch.HasValue)
                {
                    _lengthOfHatch = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentLengthOfHatch(this.CsisComp);
                }

                return _lengthOfHatch.Value;
            }
        }

        [RuleInterfaceVisible(nameof(BreadthOfHatch), "double", false, nameof(BreadthOfHatch))]
        public double BreadthOfHatch
        {
            get
            {
                if (!_breadthOfHatch.HasValue)
                {
                    _breadthOfHatch = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(this.CsisComp);
                }

                return _breadthOfHatch.Value;
            }
        }

        [RuleInterfaceVisible(nameof(TopOfHatch), "double", false, nameof(TopOfHatch))]
        public double TopOfHatch
        {
            get
            {
                if (!_topOfHatch.HasValue)
                {
                    _topOfHatch = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentTopOfHatch(this.CsisComp);
                }

                return _topOfHatch.Value;
            }
        }

        [RuleInterfaceVisible(nameof(Mh), "double", false, nameof(Mh))]
        public double Mh
        {
            get
            {
                if (!_mh.HasValue)
                {
                    _mh = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentMh(this.CsisComp);
                }

                return _mh.Value;
            }
        }

        [RuleInterfaceVisible(nameof(Mhd), "double", false, nameof(Mhd))]
        public double Mhd
        {
            get
            {
                if (!_mhd.HasValue)
                {
                    _mhd = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentMhd(this.CsisComp);
                }

                return _mhd.Value;
            }
        }

        [RuleInterfaceVisible(nameof(OverpumpingPressure), "double", false, nameof(OverpumpingPressure))]
        public double OverpumpingPressure
        {
            get
            {
                if (!_overpumpingPressure.HasValue)
                {
                    _overpumpingPressure = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentOverpumpingPressure(this.CsisComp);
                }

                return _overpumpingPressure.Value;
            }
        }

        [RuleInterfaceVisible(nameof(Overpressure), "double", false, nameof(Overpressure))]
        public double Overpressure
        {
            get
            {
                if (!_overPressure.HasValue)
                {
                    // Unlike most neighbouring getters, this one and the next two have no external
                    // shortcut; they always ask CompartmentsDSF with whatever _csisComp holds.
                    _overPressure = CompartmentsDSF.GetCSISCompartmentOverpressure(_csisComp);
                }

                return _overPressure.Value;
            }
        }

        [RuleInterfaceVisible(nameof(OverpressureFlowThroughBWE), "double", false, nameof(OverpressureFlowThroughBWE))]
        public double OverpressureFlowThroughBWE
        {
            get
            {
                if (!_overpressureFlowThroughBWE.HasValue)
                {
                    _overpressureFlowThroughBWE =
                        CompartmentsDSF.GetCSISCompartmentOverpressureFlowThroughBWE(_csisComp);
                }

                return _overpressureFlowThroughBWE.Value;
            }
        }

        [RuleInterfaceVisible(nameof(SeaChestBlowOutPress), "double", false, nameof(SeaChestBlowOutPress))]
        public double SeaChestBlowOutPress
        {
            get
            {
                if (!_seaChestBlowOutPress.HasValue)
                {
                    _seaChestBlowOutPress = CompartmentsDSF.CSISCompartmentSeaChestBlowOutPress(_csisComp);
                }

                return _seaChestBlowOutPress.Value;
            }
        }

        [RuleInterfaceVisible(nameof(TopOfAirPipe), "double", false, "Top of air pipe from BL [m]")]
        public double TopOfAirPipe
        {
            get
            {
                if (!_topOfAirPipe.HasValue)
                {
                    _topOfAirPipe = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentTopOfAirPipe(this.CsisComp);
                }

                return _topOfAirPipe.Value;
            }
        }

        [RuleInterfaceVisible(nameof(TopOfChainPipe), "double", false, "Top of chain pipe from BL [m]")]
        public double TopOfChainPipe
        {
            get
            {
                if (!_topOfChainPipe.HasValue)
                {
                    _topOfChainPipe = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentTopOfAirPipe(this.CsisComp);
                    // The result is at least the compartment's highest point. MaxZ is divided by
                    // 1000 to compare on the metre scale of this property. For example, a source
                    // value of 20.0 and a MaxZ of 22500 give 22.5.
                    _topOfChainPipe = Math.Max(_topOfChainPipe.Value, MaxZ/1000);
                }

                return _topOfChainPipe.Value;
            }
        }

        [RuleInterfaceVisible(nameof(TopOfFlowThroughBWE), "double", false, "Top of flow through BWE from BL [m]")]
        public double TopOfFlowThroughBWE
        {
            get
            {
                if (!_topOfFlowThroughBWE.HasValue)
                {
                    _topOfFlowThroughBWE = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentTopOfFlowThroughBWE(this.CsisComp);
                }

                return _topOfFlowThroughBWE.Value;
            }
        }

        [RuleInterfaceVisible(nameof(SloshingLength), "double", false, "Sloshing length")]
        public double SloshingLength
        {
            get
            {
                if (!_sloshingLength.HasValue)
                {
                    _sloshingLength = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentSloshingLength(this.CsisComp);
                }

                return _sloshingLength.Value;
            }
        }

        [RuleInterfaceVisible(nameof(SloshingBreadth), "double", false, "Sloshing breadth")]
        public double SloshingBreadth
        {
            get
            {
                if (!_sloshingBreadth.HasValue)
                {
                    _sloshingBreadth = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentSloshingBreadth(this.CsisComp);
                }

                return _sloshingBreadth.Value;
            }
        }

        [RuleInterfaceVisible(nameof(BallastWaterExchangeByFlowThrough), "bool", false, nameof(BallastWaterExchangeByFlowThrough))]
        public bool BallastWaterExchangeByFlowThrough
        {
            get
            {
                if (!_ballastWaterExchangeByFlowThrough.HasValue)
                {
                    // The && short-circuits, so external compartments cache false without querying
                    // the data source.
                    _ballastWaterExchangeByFlowThrough = !IsExternal && CompartmentsDSF.GetCSISCompartmentBallastWaterExchangeByFlowThrough(this.CsisComp);
                }

                return _ballastWaterExchangeByFlowThrough.Value;
            }
        }

        /// <summary>
        /// Text form for display: "Yes" or "No".
        /// </summary>
        public string BallastWaterExchangeByFlowThroughAsString => BallastWaterExchangeByFlowThrough ? "Yes" : "No";

        [RuleInterfaceVisible(nameof(IsHeated), "bool", false, nameof(IsHeated))]
        public bool IsHeated
        {
            get
            {
                if (!_isHeated.HasValue)
                {
                    // Uses the field rather than IsExternal, which is equivalent because both read
                    // _isExternal.
                    _isHeated = !_isExternal && CompartmentsDSF.GetCSISCompartmentHeatingCoils(this.CsisComp);
                }

                return _isHeated.Value;
            }
        }

        [RuleInterfaceVisible(nameof(LowerStoolVolume), "double", false, nameof(LowerStoolVolume))]
        public double LowerStoolVolume
        {
            get
            {
                if (!_lowerStoolVolume.HasValue)
                {
                    _lowerStoolVolume = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentLowerStoolVolume(_csisComp);
                }

                return _lowerStoolVolume.Value;
            }
        }

        [RuleInterfaceVisible(nameof(BoundingBreadth), "double", false, nameof(BoundingBreadth))]
        public double BoundingBreadth
        {
            get
            {
                // External compartments return 0 on every read without caching anything, so the
                // cache is only filled for internal ones.
                if (!IsExternal)
                {
                    if (!_boundingBreadth.HasValue)
                    {
                        CBoundingBox cBBox = CompartmentsDSF.CBoundingBox(_csisComp);
                        if (cBBox != null && !cBBox.IsmBBoxMaxYNull() && !cBBox.IsmBBoxMinYNull())
                        {
                            // The breadth is the absolute Y span of the stored bounding box
                            // divided by 1000. For example, MaxY 16000 and MinY -16000 give 32.
                            _boundingBreadth = Math.Abs(cBBox.mBBoxMaxY - cBBox.mBBoxMinY) / 1000;
                        }
                        else
                        {
                            // A missing box, or either Y limit being DBNull, yields 0, which
                            // cannot be told apart from a genuinely zero breadth.
                            _boundingBreadth = 0;
                        }
                    }

                    return _boundingBreadth.Value;
                }

                return 0;
            }
        }

        [RuleInterfaceVisible(nameof(MaxZ), "double", false, nameof(MaxZ))]
        public double MaxZ
        {
            get
            {
                if (!IsExternal)
                {
                    if (!_maxZ.HasValue)
                    {
                        CBoundingBox cBBox = CompartmentsDSF.CBoundingBox(_csisComp);
                        if (cBBox != null && !cBBox.IsmBBoxMaxZNull())
                        {
                            // Returned as stored, without scaling. TankBottomLength,
                            // TankBottomBreadth and TopOfChainPipe divide the Z limits by 1000
                            // before comparing them with metre values.
                            _maxZ = cBBox.mBBoxMaxZ;
                        }
                        else
                        {
                            // As with the other box limits below, a missing box or DBNull limit
                            // falls back to 0 and is cached as if it were real.
                            _maxZ = 0;
                        }
                    }

                    return _maxZ.Value;
                }

                return 0;
            }
        }

        [RuleInterfaceVisible(nameof(MinZ), "double", false, nameof(MinZ))]
        public double MinZ
        {
            get
            {
                if (!IsExternal)
                {
                    if (!_minZ.HasValue)
                    {
                        CBoundingBox cBBox = CompartmentsDSF.CBoundingBox(_csisComp);
                        if (cBBox != null && !cBBox.IsmBBoxMinZNull())
                        {
                            _minZ = cBBox.mBBoxMinZ;
                        }
                        else
                        {
                            _minZ = 0;
                        }
                    }

                    return _minZ.Value;
                }

                return 0;
            }
        }

        [RuleInterfaceVisible(nameof(MaxY), "double", false, nameof(MaxY))]
        public double MaxY
        {
            get
            {
                if (!IsExternal)
                {
                    if (!_maxY.HasValue)
                    {
                        CBoundingBox cBBox = CompartmentsDSF.CBoundingBox(_csisComp);
                        if (cBBox != null && !cBBox.IsmBBoxMaxYNull())
                        {
                            _maxY = cBBox.mBBoxMaxY;
                        }
                        else
                        {
                            _maxY = 0;
                        }
                    }

                    return _maxY.Value;
                }

                return 0;
            }
        }

        [RuleInterfaceVisible(nameof(MinY), "double", false, nameof(MinY))]
        public double MinY
        {
            get
            {
                if (!IsExternal)
                {
                    if (!_minY.HasValue)
                    {
                        CBoundingBox cBBox = CompartmentsDSF.CBoundingBox(_csisComp);
                        if (cBBox != null && !cBBox.IsmBBoxMinYNull())
                        {
                            _minY = cBBox.mBBoxMinY;
                        }
                        else
                        {
                            _minY = 0;
                        }
                    }

                    return _minY.Value;
                }

                return 0;
            }
        }

        [RuleInterfaceVisible(nameof(MaxX), "double", false, nameof(MaxX))]
        public double MaxX
        {
            get
            {
                if (!IsExternal)
                {
                    if (!_maxX.HasValue)
                    {
                        CBoundingBox cBBox = CompartmentsDSF.CBoundingBox(_csisComp);
                        if (cBBox != null && !cBBox.IsmBBoxMaxXNull())
                        {
                            _maxX = cBBox.mBBoxMaxX;
                        }
                        else
                        {
                            _maxX = 0;
                        }
                    }

                    return _maxX.Value;
                }

                return 0;
            }
        }

        [RuleInterfaceVisible(nameof(MinX), "double", false, nameof(MinX))]
        public double MinX
        {
            get
            {
                if (!IsExternal)
                {
                    if (!_minX.HasValue)
                    {
                        CBoundingBox cBBox = CompartmentsDSF.CBoundingBox(_csisComp);
                        if (cBBox != null && !cBBox.IsmBBoxMinXNull())
                        {
                            _minX = cBBox.mBBoxMinX;
                        }
                        else
                        {
                            _minX = 0;
                        }
                    }

                    return _minX.Value;
                }

                return 0;
            }
        }

        [RuleInterfaceVisible(nameof(TankTopBreadth), "double", false, "Tank top breadth [m]")]
        public double TankTopBreadth
        {
            get
            {
                if (IsExternal)
                {
                    return 0;
                }

                if (!_tankTopBreadth.HasValue)
                {
                    // Tilting the points ±15° about the x axis makes the highest point lean to the
                    // +y or -y side of the top. The breadth is the y distance between the two
                    // picks. For points (0, 5, 10), (0, -5, 10) and (0, 0, 2), +15° picks y=5 and
                    // -15° picks y=-5, giving 10.
                    Vector maxY = GetHighestPointRotatedXaxis(15);
                    Vector minY = GetHighestPointRotatedXaxis(-15);
                    _tankTopBreadth = Math.Abs(maxY.y - minY.y);
                }

                return _tankTopBreadth.Value;
            }
        }

        [RuleInterfaceVisible(nameof(TankTopLength), "double", false, "Tank top length [m]")]
        public double TankTopLength
        {
            get
            {
                if (IsExternal)
                {
                    return 0;
                }

                if (!_tankTopLength.HasValue)
                {
                    // Same idea with ±10° about the y axis. Because that rotation subtracts x·sin,
                    // +10° favours smaller x, so the variable named maxX holds the lower-x pick;
                    // Math.Abs makes the order irrelevant.
                    Vector maxX = GetHighestPointRotatedYaxis(10);
                    Vector minX = GetHighestPointRotatedYaxis(-10);
                    _tankTopLength = Math.Abs(maxX.x - minX.x);
                }

                return _tankTopLength.Value;
            }
        }

        [RuleInterfaceVisible(nameof(TankBottomLength), "double", false, "Tank bottom length [m]")]
        public double TankBottomLength
        {
            get
            {
                if (IsExternal)
                {
                    return 0;

                }

                // Checked before the cache because the geometry read below dereferences CsisComp.
                if (CsisComp == null)
                {
                    return 0;
                }

                if (_tankBottomLength.HasValue)
                {
                    return _tankBottomLength.Value;
                }

                // Converts the bounding-box minimum to the scale of the row-based geometry points,
                // which are divided by 1000 when they are built.
                double zMin = MinZ / 1000;


                // Reads the row-based geometry directly, not the cached GeometryPoints, so the
                // heel-point path of GeometryPointsInitializer is never used here. The points are
                // rebuilt on every uncached call.
                List<Point3D> geometryPointsFromCompartmentGeometry = GetGeometryPointsFromCompartmentGeometry();

                bool isFirstPoint = true;
                double minX = 0;
                double maxX = 0;
                foreach (Point3D geometryPoint in geometryPointsFromCompartmentGeometry)
                {
                    // Points lying within 0.01 of the lowest Z count as the bottom. For zMin =
                    // 1.2, only points with Z below 1.21 are included.
                    if (geometryPoint.Z < zMin + 0.01)
                    {
                        if (isFirstPoint)
                        {
                            minX = geometryPoint.X;
                            maxX = geometryPoint.X;
                            isFirstPoint = false;
                        }
                        else
                        {
                            minX = Math.Min(minX, geometryPoint.X);
                            maxX = Math.Max(maxX, geometryPoint.X);
                        }
                    }
                }

                // The X span of the bottom points. If no point falls inside the band, minX and
                // maxX stay 0 and the cached length is 0.
                _tankBottomLength = Math.Abs(maxX - minX);

                return _tankBottomLength.Value;
            }
        }

        [RuleInterfaceVisible(nameof(TankBottomBreadth), "double", false, "Tank bottom breadth [m]")]
        public double TankBottomBreadth
        {
            get
            {
                if (IsExternal)
                {
                    return 0;

                }

                if (CsisComp == null)
                {
                    return 0;
                }

                if (_tankBottomBreadth.HasValue)
                {
                    return _tankBottomBreadth.Value;
                }

                // Mirrors TankBottomLength in Y. Mirroring flips the sign of each y but leaves the
                // span unchanged.
                double zMin = MinZ / 1000;


                List<Point3D> geometryPointsFromCompartmentGeometry = GetGeometryPointsFromCompartmentGeometry();

                bool isFirstPoint = true;
                double minY = 0;
                double maxY = 0;
                foreach (Point3D geometryPoint in geometryPointsFromCompartmentGeometry)
                {
                    if (geometryPoint.Z < zMin + 0.01)
                    {
                        if (isFirstPoint)
                        {
                            minY = geometryPoint.Y;
                            maxY = geometryPoint.Y;
                            isFirstPoint = false;
                        }
                        else
                        {
                            minY = Math.Min(minY, geometryPoint.Y);
                            maxY = Math.Max(maxY, geometryPoint.Y);
                        }
                    }
                }

                // If no point falls inside the 0.01 band, the breadth is cached as 0.
                _tankBottomBreadth = Math.Abs(maxY - minY);

                return _tankBottomBreadth.Value;
            }
        }

        [RuleInterfaceVisible(nameof(VesselArea), nameof(VesselAreaEnum), false, nameof(VesselArea))]
        public virtual VesselAreaEnum VesselArea
        {
            get
            {
                if (IsExternal)
                {
                    return VesselAreaEnum.Undefined;
                }

                if (_csisComp == null)
                {
                    return VesselAreaEnum.Undefined;
                }

                if (!_vesselAreaEnum.HasValue)
                {
                    _vesselAreaEnum = (VesselAreaEnum) CompartmentsDSF.GetCSISCompartmentVesselArea(this.CsisComp);
                }

                return _vesselAreaEnum.Value;
            }
        }

        [RuleInterfaceVisible(nameof(HoldNo), "int", false, "Hold/Tank no")]
        public int HoldNo
        {
            get
            {
                if (!_holdNo.HasValue)
                {
                    // External compartments cache hold number 0.
                    _holdNo = IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentHoldNo(this.CsisComp);
                }

                return _holdNo.Value;
            }
        }

        [RuleInterfaceVisible(nameof(C_OID), "string", false, "The C_OID for the compartment")]
        public string C_OID
        {
            // Reads through to the CSIS compartment each time and yields null when none is
            // attached.
            get => _csisComp?.C_OID;

            // Assignments are accepted and discarded; the value always comes from the CSIS
            // compartment.
            set{}
        }

        [RuleInterfaceVisible(nameof(FrameAtAftBhd), "string", false, "Frame at Aft bulkhead")]
        public string FrameAtAftBhd => GetAftFrame();
        [RuleInterfaceVisible(nameof(FrameAtFwdBhd), "string", false, "Frame at Fwd bulkhead")]
        public string FrameAtFwdBhd => GetFwdFrame();

        [RuleInterfaceVisible(nameof(IsTank), "bool", false, nameof(IsTank))]
        public bool IsTank
        {
            get
            {
                if (!_isTank.HasValue)
                {
                    // Thirteen tank types map to true and anything else, including External and
                    // Undefined, to false. The answer is cached from Type at first read.
                    switch (Type)
                    {
                        case CSRCompartmentTypeEnum.BallastWaterTank:
                        case CSRCompartmentTypeEnum.CargoHeavyOilTank:
                        case CSRCompartmentTypeEnum.CargoOilTank:
                        case CSRCompartmentTypeEnum.BallastWaterCargoHeavyOilTank:
                        case CSRCompartmentTypeEnum.BallastWaterCargoOilTank:
                        case CSRCompartmentTypeEnum.BallastWaterCargoHoldBulkCarrier:
                        case CSRCompartmentTypeEnum.CargoHoldBulkCarrier:
                        case CSRCompartmentTypeEnum.BallastWaterCargoHoldOreCarrier:
                        case CSRCompartmentTypeEnum.CargoHoldOreCarrier:
                        case CSRCompartmentTypeEnum.BallastWaterLiquidMudCargoTank:
                        case CSRCompartmentTypeEnum.LiquidMudCargoTank:
                        case CSRCompartmentTypeEnum.LiquidCargoTank:
                        case CSRCompartmentTypeEnum.BallastWaterLiquidCargoTank:
                            _isTank = true;
                            break;
                        default:
                            _isTank = false;
                            break;
                    }
                }

                return _isTank.Value;
            }
        }

        public static IEnumerable<CSRCompartmentTypeEnum> CargoTankTypes => _cargoTankTypes;

        [RuleInterfaceVisible(nameof(IsCargoTank), "bool", false, nameof(IsCargoTank))]
        public bool IsCargoTank
        {
            get
            {
                if (!_isCargoTank.HasValue)
                {
                    // A linear search over the twelve cargo types, run once and cached.
                    _isCargoTank = CargoTankTypes.Contains(this.Type);
                }

                return _isCargoTank.Value;
            }
        }

        public static IEnumerable<CSRCompartmentTypeEnum> LiquefiedGasTankTypes => _liquefiedGasTankTypes;

        [RuleInterfaceVisible(nameof(IsLiquefiedGasTank), "bool", false, nameof(IsLiquefiedGasTank))]
        public bool IsLiquefiedGasTank => LiquefiedGasTankTypes.Contains(this.Type);

        /// <summary>
        /// Tests the same thirteen types as IsTank, case by case, but is not cached, so it follows
        /// later Type changes.
        /// </summary>
        public bool IsTankForLiquid =>
            this.Type == CSRCompartmentTypeEnum.BallastWaterTank ||
            this.Type == CSRCompartmentTypeEnum.CargoHeavyOilTank ||
            this.Type == CSRCompartmentTypeEnum.BallastWaterCargoHeavyOilTank ||
            this.Type == CSRCompartmentTypeEnum.BallastWaterLiquidMudCargoTank ||
            this.Type == CSRCompartmentTypeEnum.LiquidMudCargoTank ||
            this.Type == CSRCompartmentTypeEnum.CargoOilTank ||
            this.Type == CSRCompartmentTypeEnum.BallastWaterCargoOilTank ||
            this.Type == CSRCompartmentTypeEnum.BallastWaterCargoHoldBulkCarrier ||
            this.Type == CSRCompartmentTypeEnum.CargoHoldBulkCarrier ||
            this.Type == CSRCompartmentTypeEnum.BallastWaterCargoHoldOreCarrier ||
            this.Type == CSRCompartmentTypeEnum.CargoHoldOreCarrier ||
            this.Type == CSRCompartmentTypeEnum.LiquidCargoTank ||
            this.Type == CSRCompartmentTypeEnum.BallastWaterLiquidCargoTank;

        public bool IsBallastWaterTank => this.Type == CSRCompartmentTypeEnum.BallastWaterTank;

        /// <summary>
        /// True only for four types: heavy-oil and liquid-mud tanks, with or without the ballast
        /// variant.
        /// </summary>
        public bool IsLiquidCargoTank =>
            this.Type == CSRCompartmentTypeEnum.CargoHeavyOilTank ||
            this.Type == CSRCompartmentTypeEnum.BallastWaterCargoHeavyOilTank ||
            this.Type == CSRCompartmentTypeEnum.BallastWaterLiquidMudCargoTank ||
            this.Type == CSRCompartmentTypeEnum.LiquidMudCargoTank;

        public bool IsDryBulkCargoHold => this.Type == CSRCompartmentTypeEnum.DryCargoHold;

        [RuleInterfaceVisible(nameof(IsCellularConstruction), "bool", false, nameof(IsCellularConstruction))]
        public bool IsCellularConstruction => CompartmentsDSF.GetCSISCompartmentIsCellular(_csisComp);

        /// <summary>
        /// Method form of GeometryPoints; it returns the same lazily built, cached sequence.
        /// </summary>
        public IEnumerable<Point3D> GetGeometryPoints()
        {
            return GeometryPoints;
        }

        /// <summary>
        /// First choice for the cached point cloud. It asks CompartmentsDSF for the extreme points
        /// in heel and, only if that call reports failure, falls back to the row-based geometry.
        /// </summary>
        private List<Point3D> GeometryPointsInitializer()
        {
            double farBottomPointX = 0;
            double farBottomPointY0 = 0;
            double farBottomPointY1 = 0;
            double closeBottomPointX = 0;
            double farTopPointX = 0;
            double farTopPointY0 = 0;
            double farTopPointY1 = 0;
            double closeTopPointX = 0;
            double closeBottomPointY0 = 0;
            double closeBottomPointY1 = 0;
            // Called with the final argument true. The fallback inside
            // GetGeometryPointsFromCompartmentGeometry repeats the call with false when no
            // geometry rows are found.
            if (CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(this.CsisComp,
                ref farBottomPointX, ref farBottomPointY0, ref farBottomPointY1, ref closeBottomPointX,
                ref farTopPointX, ref farTopPointY0, ref farTopPointY1, ref closeTopPointX,
                ref closeBottomPointY0, ref closeBottomPointY1, true))
            {
                List<Point3D> geometryPoints = new List<Point3D>();
                // The ten returned values are grouped three at a time into four points in this
                // fixed order, with farBottomPointX and farTopPointY0 each used twice. The same
                // grouping appears in the later fallback, so the two must change together.
                AddGeometryPoint(farBottomPointX, farBottomPointY0, farBottomPointY1, geometryPoints);
                AddGeometryPoint(farBottomPointX, closeBottomPointX, farTopPointX, geometryPoints);
                AddGeometryPoint(farTopPointY0, farTopPointY1, closeTopPointX, geometryPoints);
                AddGeometryPoint(farTopPointY0, closeBottomPointY0, closeBottomPointY1, geometryPoints);
                return geometryPoints;
            }
            else
            {
                return GetGeometryPointsFromCompartmentGeometry();
            }
        }

        /// <summary>
        /// Builds points from the compartment's geometry rows, then falls back to CompartmentsDSF
        /// geometry rows, then to the heel extreme points, and finally to the four top corners of
        /// the bounding box, stopping at the first source that yields points. Dry cargo holds
        /// always get four hatch corners appended.
        /// </summary>
        private List<Point3D> GetGeometryPointsFromCompartmentGeometry()
        {
            List<Point3D> geometryPoints = new List<Point3D>();

            List<double> pointX = new List<double>();
            List<double> pointY = new List<double>();
            List<double> pointZ = new List<double>();
            // Needs CsisComp to be non-null; this call dereferences it without a check.
            foreach (var p in CsisComp.GetCGeometryPointRows())
            {
                // Implicitly skipping the outliers for the compartment geometry
                if (p.mIndex == 7 || p.mIndex == 8 || p.mIndex == 13 || p.mIndex == 14)
                {
                    continue;
                }

                pointX.Add(p.mX);
                pointY.Add(p.mY);
                pointZ.Add(p.mZ);
            }

            for (int i = 0; i < pointX.Count; i++)
            {
                // Row coordinates are divided by 1000 before the point is added, which is the
                // scale TankBottomLength and TankBottomBreadth assume for MinZ / 1000.
                AddGeometryPoint(pointX[i] / 1000, pointY[i] / 1000, pointZ[i] / 1000, geometryPoints);
            }

            if (geometryPoints.Count <= 0)
            {
                // Reached only when every row was skipped or none exist.
                CGeometryPointRow[] geomPoints = CompartmentsDSF.GetGeometryPoints(CsisComp);
                if (geomPoints != null && geomPoints.Length > 0)
                {
                    foreach (CGeometryPointRow geomPoint in geomPoints)
                    {
                        AddGeometryPoint(geomPoint.mX, geomPoint.mY, geomPoint.mZ, geometryPoints);
                    }
                }
            }

            if (geometryPoints.Count <= 0)
            {
                double farBottomPointX = 0;
                double farBottomPointY0 = 0;
                double farBottomPointY1 = 0;
                double closeBottomPointX = 0;
                double farTopPointX = 0;
                double farTopPointY0 = 0;
                double farTopPointY1 = 0;
                double closeTopPointX = 0;
                double closeBottomPointY0 = 0;
                double closeBottomPointY1 = 0;
                CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(this.CsisComp,
                    ref farBottomPointX, ref farBottomPointY0, ref farBottomPointY1, ref closeBottomPointX,
                    ref farTopPointX, ref farTopPointY0, ref farTopPointY1, ref closeTopPointX,
                    ref closeBottomPointY0, ref closeBottomPointY1, false);
                // The heel points are used if any of these eight values is non-zero. When all of
                // them are zero, the bounding box is used instead.
                if (Math.Abs(farBottomPointY0) > 0 ||
                    Math.Abs(farBottomPointY1) > 0 ||
                    Math.Abs(closeBottomPointX) > 0 ||
                    Math.Abs(farTopPointX) > 0 ||
                    Math.Abs(farTopPointY1) > 0 ||
                    Math.Abs(closeTopPointX) > 0 ||
                    Math.Abs(closeBottomPointY0) > 0 || Math.Abs(closeBottomPointY1) > 0)
                {
                    AddGeometryPoint(farBottomPointX, farBottomPointY0, farBottomPointY1, geometryPoints);
                    AddGeometryPoint(farBottomPointX, closeBottomPointX, farTopPointX, geometryPoints);
                    AddGeometryPoint(farTopPointY0, farTopPointY1, closeTopPointX, geometryPoints);
                    AddGeometryPoint(farTopPointY0, closeBottomPointY0, closeBottomPointY1, geometryPoints);
                }
                else
                {
                    double bboxMinX = 0;
                    double bboxMinY = 0;
                    double bboxMinZ = 0;
                    double bboxMaxX = 0;
                    double bboxMaxY = 0;
                    double bboxMaxZ = 0;
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(CsisComp, ref bboxMinX, ref bboxMinY,
                        ref bboxMinZ, ref bboxMaxX, ref bboxMaxY, ref bboxMaxZ);
                    // Only the top face of the box is used: four corners at bboxMaxZ.
                    AddGeometryPoint(bboxMinX, bboxMinY, bboxMaxZ, geometryPoints);
                    AddGeometryPoint(bboxMinX, bboxMaxY, bboxMaxZ, geometryPoints);
                    AddGeometryPoint(bboxMaxX, bboxMinY, bboxMaxZ, geometryPoints);
                    AddGeometryPoint(bboxMaxX, bboxMaxY, bboxMaxZ, geometryPoints);
                }
            }

            // Runs after whichever source above produced points, so a dry cargo hold gains four
            // more points. These are the hatch corners at TopOfHatch, centred on the box's x
            // midpoint and symmetric about y = 0.
            if (Type == CSRCompartmentTypeEnum.DryCargoHold)
            {
                double bboxMinX = 0;
                double bboxMinY = 0;
                double bboxMinZ = 0;
                double bboxMaxX = 0;
                double bboxMaxY = 0;
                double bboxMaxZ = 0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(CsisComp, ref bboxMinX, ref bboxMinY,
                    ref bboxMinZ, ref bboxMaxX, ref bboxMaxY, ref bboxMaxZ);
                // The x midpoint of the box. For bboxMinX 100 and bboxMaxX 140, xCenter is 120,
                // and a LengthOfHatch of 20 puts the corners at x 110 and 130.
                double xCenter = ((bboxMaxX - bboxMinX) / 2) + bboxMinX;
                AddGeometryPoint(xCenter - LengthOfHatch / 2, BreadthOfHatch / 2, TopOfHatch, geometryPoints);
                AddGeometryPoint(xCenter - LengthOfHatch / 2, -BreadthOfHatch / 2, TopOfHatch, geometryPoints);
                AddGeometryPoint(xCenter + LengthOfHatch / 2, BreadthOfHatch / 2, TopOfHatch, geometryPoints);
                AddGeometryPoint(xCenter + LengthOfHatch / 2, -BreadthOfHatch / 2, TopOfHatch, geometryPoints);
            }

            return geometryPoints;
        }

        /// <summary>
        /// Every point goes through here, so mirroring about the centreline is applied in exactly
        /// one place.
        /// </summary>
        private void AddGeometryPoint(double x, double y, double z, List<Point3D> geomPts)
        {
            if (ToBeMirroredAboutCL)
            {
                y = -y;
            }

            geomPts.Add(new Point3D(x, y, z));
        }

        /// <summary>
        /// Returns the point with the largest z after rotating the cloud by angle degrees about the
        /// x axis, given in its original unrotated coordinates. An empty cloud returns (0, 0, 0),
        /// and on ties the first point reached is kept.
        /// </summary>
        public Vector GetHighestPointRotatedXaxis(double angle)
        {
            Vector highestPoint = new Vector(0, 0, 0);
            double currentZ = -9.999e100;

            foreach (Point3D pt in GeometryPoints)
            {
                // z' = z·cos a + y·sin a, so a positive angle favours high points with larger y.
                double z = pt.Z * Math.Cos(angle * Math.PI / 180) + (pt.Y * Math.Sin(angle * Math.PI / 180));
                if (z > currentZ)
                {
                    currentZ = z;
                    highestPoint = new Vector(pt.X, pt.Y, pt.Z);
                }
            }

            return highestPoint;
        }

        /// <summary>
        /// Same search about the y axis, used by TankTopLength.
        /// </summary>
        public Vector GetHighestPointRotatedYaxis(double angle)
        {
            Vector highestPoint = new Vector(0, 0, 0);
            double currentZ = -9.999e100;

            foreach (Point3D pt in GeometryPoints)
            {
                // z' = z·cos a − x·sin a. The minus sign means a positive angle favours smaller x,
                // the reverse of the x-axis search.
                double z = pt.Z * Math.Cos(angle * Math.PI / 180) - (pt.X * Math.Sin(angle * Math.PI / 180));
                if (z > currentZ)
                {
                    currentZ = z;
                    highestPoint = new Vector(pt.X, pt.Y, pt.Z);
                }
            }

            return highestPoint;
        }

        /// <summary>
        /// Counterpart of GetHighestPointRotatedXaxis: keeps the smallest rotated z, returning (0,
        /// 0, 0) for an empty cloud and the first point reached on ties.
        /// </summary>
        public Vector GetLowestPointRotatedXaxis(double angle)
        {
            Vector highestPoint = new Vector(0, 0, 0);
            double currentZ = 9.999e100;

            foreach (Point3D pt in GeometryPoints)
            {
                double z = pt.Z * Math.Cos(angle * Math.PI / 180) + (pt.Y * Math.Sin(angle * Math.PI / 180));
                if (z < currentZ)
                {
                    currentZ = z;
                    highestPoint = new Vector(pt.X, pt.Y, pt.Z);
                }
            }

            return highestPoint;
        }

        /// <summary>
        /// Counterpart of GetHighestPointRotatedYaxis with the same z − x·sin rotation, keeping the
        /// smallest rotated z.
        /// </summary>
        public Vector GetLowestPointRotatedYaxis(double angle)
        {
            Vector highestPoint = new Vector(0, 0, 0);
            double currentZ = 9.999e100;

            foreach (Point3D pt in GeometryPoints)
            {
                double z = pt.Z * Math.Cos(angle * Math.PI / 180) - (pt.X * Math.Sin(angle * Math.PI / 180));
                if (z < currentZ)
                {
                    currentZ = z;
                    highestPoint = new Vector(pt.X, pt.Y, pt.Z);
                }
            }

            return highestPoint;
        }

        /// <summary>
        /// Returns the aft and forward transverse bulkhead x positions in metres, running the
        /// calculation only on the first successful call. Exceptions from the calculation propagate
        /// to the caller.
        /// </summary>
        public void GetTransverseBulkheadPositions(out double aftPos, out double fwdPos)
        {
            lock (_transverseBulkheadPositionCalculationLock)
            {
                if (!_areTransverseBulkheadPositionCalculated)
                {
                    CalculateTransverseBulkheadPositions();
                }
            }

            // Read after the lock is released; the fields no longer change once the flag has been
            // set.
            aftPos = _aftBhdPos;
            fwdPos = _fwdBhdPos;
        }

        /// <summary>
        /// Snaps the compartment's bounding-box x ends to the nearest transverse bulkheads in the
        /// ship table. It falls back to the box itself, or to the stored end frame numbers, when
        /// both ends snap to the same position. With no CSIS compartment both positions stay 0.
        /// </summary>
        private void CalculateTransverseBulkheadPositions()
        {
            _aftBhdPos = 0;
            _fwdBhdPos = 0;
            if (this.CsisComp != null)
            {
                double bboxMinX = 0;
                double bboxMinY = 0;
                double bboxMinZ = 0;
                double bboxMaxX = 0;
                double bboxMaxY = 0;
                double bboxMaxZ = 0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(this.CsisComp, ref bboxMinX, ref bboxMinY,
                    ref bboxMinZ, ref bboxMaxX, ref bboxMaxY, ref bboxMaxZ);

                // Starting values for the case where the bulkhead table has no usable rows.
                _aftBhdPos = bboxMinX;
                _fwdBhdPos = bboxMaxX;

                double diffAft = 9.999e100;
                double diffFwd = 9.999e100;
                // Used only to convert bulkhead frame numbers to positions against this ship's
                // frame table.
                CsisCmdBase cmd = new CsisCmdBase {Ship = this._ship.CsisShip};
                foreach (CTransBulkPositionsRow trvBhdRow in this._ship.CsisShip.ShipData.DataSet.CTransBulkPositions)
                {
                    if (trvBhdRow != null)
                    {
                        // Deleted and detached rows, and rows without a frame position, are
                        // ignored.
                        if (trvBhdRow.RowState != DataRowState.Deleted &&
                            trvBhdRow.RowState != DataRowState.Detached &&
                            !trvBhdRow.IsmPosNull())
                        {
                            double trvBhdPos = cmd.PosOfFrameNo(trvBhdRow.mPos) / 1000; // from [mm] to [m]
                            // Each bulkhead is tested independently against both ends, keeping the
                            // closest for each. With box ends 100.2 and 140.3 and bulkheads at
                            // 100, 120 and 140, aft becomes 100 (0.2 away) and forward becomes 140
                            // (0.3 away). The strict < keeps the earlier row on equal distances.
                            if (Math.Abs(trvBhdPos - bboxMinX) < diffAft)
                            {
                                _aftBhdPos = trvBhdPos;
                                diffAft = Math.Abs(trvBhdPos - bboxMinX);
                            }

                            if (Math.Abs(trvBhdPos - bboxMaxX) < diffFwd)
                            {
                                _fwdBhdPos = trvBhdPos;
                                diffFwd = Math.Abs(trvBhdPos - bboxMaxX);
                            }
                        }
                    }
                }

                // Both ends landing within 1 mm of each other, for example when the table holds a
                // single bulkhead, means snapping failed, so the raw box ends are restored.
                if (Math.Abs(_aftBhdPos - _fwdBhdPos) <= 0.001)
                {
                    _aftBhdPos = bboxMinX;
                    _fwdBhdPos = bboxMaxX;
                    if (Math.Abs(_aftBhdPos - _fwdBhdPos) <= 0.001)
                    {
                        // A box that is itself degenerate in x leaves only the compartment's
                        // stored aft and forward frame numbers, converted through the ship's frame
                        // table.
                        string frameNoAft = CompartmentsDSF.GetCSISCompartmentFrameNoAftEnd(this.CsisComp);
                        string frameNoFwd = CompartmentsDSF.GetCSISCompartmentFrameNoFwdEnd(this.CsisComp);


                        _aftBhdPos = this._ship.FrameTable.GetPosOfFrameNo(frameNoAft) / 1000;
                        _fwdBhdPos = this._ship.FrameTable.GetPosOfFrameNo(frameNoFwd) / 1000;
                    }

                    string warning =
                        "Incomplete definition of bulkheads before and after cross section or compartment.\n" +
                        "Basing calculation of compartment length on bounding box.";
                    // The warning goes to a new MessageLog instance whenever snapping failed,
                    // including when the frame-number fallback was used.
                    MessageLog ml = new MessageLog();
                    ml.AddWarning(warning);
                }
            }

            // Set even when CsisComp is null, so the 0/0 result is also computed only once.
            _areTransverseBulkheadPositionCalculated = true;
        }

        /// <summary>
        /// Turns the aft bulkhead position into a frame label. Any exception from the bulkhead
        /// calculation yields "n/a" instead of propagating.
        /// </summary>
        private string GetAftFrame()
        {
            double aftXPos;
            try
            {
                GetTransverseBulkheadPositions(out aftXPos, out _);
            }
            catch (Exception)
            {
                return "n/a";
            }

            FrameTable ft = new FrameTable(this._ship);
            // Converts metres back to the frame table's millimetre scale before the lookup.
            double posAft = aftXPos * 1000;
            return ft.GetFrameAtXpos(posAft);
        }

        /// <summary>
        /// Forward counterpart of GetAftFrame, with the same "n/a" result on any exception.
        /// </summary>
        private string GetFwdFrame()
        {
            double fwdXPos;
            try
            {
                GetTransverseBulkheadPositions(out _, out fwdXPos);
            }
            catch (Exception)
            {
                return "n/a";
            }
            FrameTable ft = new FrameTable(this._ship);
            double posFwd = fwdXPos * 1000;
            return ft.GetFrameAtXpos(posFwd);
        }

        /// <summary>
        /// Parses the first geometry attribute row's transverse wash bulkhead string. Entries are
        /// separated by '|', and each entry holds three ';'-separated fields: frame number,
        /// distance to the first web frame, and height from the baseline. A null string, "none" or
        /// a missing attribute row gives an empty list.
        /// </summary>
        public List<TransverseWashBhd> GetTransverseWashBulkheads()
        {
            List<TransverseWashBhd> washBhds = new List<TransverseWashBhd>();

            if (_csisComp == null) return washBhds;

            var csisCompGeometryAttr = this._csisComp.GetCCompGeometryAttrRows();
            if (csisCompGeometryAttr?.Length > 0)
            {
                CCompGeometryAttr csisGeomAttr = csisCompGeometryAttr[0];
                if (!csisGeomAttr.IsmSloshingDataTrvWashBhdsNull() && csisGeomAttr.mSloshingDataTrvWashBhds != "none")
                {
                    // Both '.' and ',' become the current culture's decimal separator, so
                    // double.TryParse, which uses the current culture, reads the stored numbers
                    // whichever separator they were written with.
                    string washBhdString = csisGeomAttr.mSloshingDataTrvWashBhds.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator).Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    char[] sep = new[] { '|' };
                    char[] sepSub = new[] { ';' };
                    string[] washBhds0 = washBhdString.Split(sep);
                    foreach (string washBhdString0 in washBhds0)
                    {
                        string[] washBhdDataArray = washBhdString0.Split(sepSub);
                        // Entries without exactly three fields are skipped silently.
                        if (washBhdDataArray.Length == 3)
                        {
                            // The frame number is converted through the CSIS frame table to
                            // millimetres and then to metres.
                            double washBhdFrameNo = CsisModel.csisFrameTableDSF.FrameNoToMM(this._ship.CsisShip.FrameTable.CFrametable,
                                                                              washBhdDataArray[0]) / 1000;
                            double washBhdDistanceToFirstWebFrameFrom_xPos = 0;
                            // A field that fails to parse leaves the value 0 rather than skipping
                            // the entry. "12;1500;3000" gives the x of frame 12, 1.5 and 3.0.
                            _ = double.TryParse(washBhdDataArray[1], out washBhdDistanceToFirstWebFrameFrom_xPos);
                            double washBhdHeightFromBL = 0;
                            _ = double.TryParse(washBhdDataArray[2], out washBhdHeightFromBL);
                            washBhds.Add(new TransverseWashBhd(washBhdFrameNo,
                                                               washBhdDistanceToFirstWebFrameFrom_xPos / 1000,
                                                               washBhdHeightFromBL / 1000));
                        }
                    }
                }
            }

            return washBhds;
        }

        /// <summary>
        /// Same parsing as GetTransverseWashBulkheads for the HSLC string, but each entry has two
        /// fields: frame number and height.
        /// </summary>
        public List<TransverseWashBhdHSLC> GetTransverseWashBulkheadsHSLC()
        {
            List<TransverseWashBhdHSLC> washBhds = new List<TransverseWashBhdHSLC>();

            if (_csisComp == null) return washBhds;

            var csisCompGeometryAttr = this._csisComp.GetCCompGeometryAttrRows();
            if (csisCompGeometryAttr?.Length > 0)
            {
                CCompGeometryAttr csisGeomAttr = csisCompGeometryAttr[0];
                if (!csisGeomAttr.IsmSloshingDataTrvWashBhdsHSLCNull() &&
                    csisGeomAttr.mSloshingDataTrvWashBhdsHSLC != "none")
                {
                    string washBhdString = csisGeomAttr.mSloshingDataTrvWashBhdsHSLC
                        .Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                        .Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    char[] sep = new[] { '|' };
                    char[] sepSub = new[] { ';' };
                    string[] washBhds0 = washBhdString.Split(sep);
                    foreach (string washBhdString0 in washBhds0)
                    {
                        string[] washBhdDataArray = washBhdString0.Split(sepSub);
                        // Entries without exactly two fields are skipped; an unparsable height
                        // becomes 0.
                        if (washBhdDataArray.Length == 2)
                        {
                            double washBhdFrameNo =
                                CsisModel.csisFrameTableDSF.FrameNoToMM(this._ship.CsisShip.FrameTable.CFrametable,
                                                                        washBhdDataArray[0]) / 1000;
                            double washBhdHeight = 0;
                            _ = double.TryParse(washBhdDataArray[1], out washBhdHeight);
                            washBhds.Add(new TransverseWashBhdHSLC(washBhdFrameNo, washBhdHeight));
                        }
                    }
                }
            }

            return washBhds;
        }

        /// <summary>
        /// Parses the longitudinal wash bulkhead string. Each '|'-separated entry holds two
        /// ';'-separated fields, y position and height from the baseline, both divided by 1000.
        /// "8000;2500" gives y 8.0 and height 2.5.
        /// </summary>
        public List<LongitudinalWashBhd> GetLongitudinalWashBulkheads()
        {
            List<LongitudinalWashBhd> washBhds = new List<LongitudinalWashBhd>();

            if (_csisComp == null) return washBhds;

            var csisCompGeometryAttr = this._csisComp.GetCCompGeometryAttrRows();
            if (csisCompGeometryAttr?.Length > 0)
            {
                CCompGeometryAttr csisGeomAttr = csisCompGeometryAttr[0];
                if (!csisGeomAttr.IsmSloshingDataLngWashBhdsNull() && csisGeomAttr.mSloshingDataLngWashBhds != "none")
                {
                    string washBhdString = csisGeomAttr.mSloshingDataLngWashBhds
                        .Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                        .Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    char[] sep = new[] { '|' };
                    char[] sepSub = new[] { ';' };
                    string[] washBhds0 = washBhdString.Split(sep);
                    foreach (string washBhdString0 in washBhds0)
                    {
                        string[] washBhdDataArray = washBhdString0.Split(sepSub);
                        if (washBhdDataArray.Length == 2)
                        {
                            double washBhdYPos = 0;
                            _ = double.TryParse(washBhdDataArray[0], out washBhdYPos);
                            double washBhdHeightFromBL = 0;
                            _ = double.TryParse(washBhdDataArray[1], out washBhdHeightFromBL);
                            washBhds.Add(new LongitudinalWashBhd(washBhdYPos / 1000, washBhdHeightFromBL / 1000));
                        }
                    }
                }
            }

            return washBhds;
        }

        /// <summary>
        /// Virtual default of 0 unless overridden.
        /// </summary>
        public virtual int NumberOfFloors => 0;

        public virtual int NumberOfWashBulkheads => 0;

        /// <summary>
        /// Decides whether point (x, z) lies in a longitudinal sloshing zone. That means within a
        /// quarter sloshing length of the compartment's aft or forward end, pulled in to the
        /// nearest web frame where one is defined, or near a transverse wash bulkhead below its
        /// height. xBhd receives the governing bulkhead x, or 0 when the point lies in no zone.
        /// </summary>
        public virtual bool IsPositionInLongitudinalSloshingPressureArea(double x, double z, out double sloshingLenght, out double xBhd)
        {
            // The out values are assigned first, so they are set even on the early false returns.
            sloshingLenght = SloshingLength;
            xBhd = 0;
            if (IsExternal)
            {
                return false;
            }

            if (_csisComp == null)
            {
                return false;
            }

            var bboxMinX = 0.0;
            var bboxMinY = 0.0;
            var bboxMinZ = 0.0;
            var bboxMaxX = 0.0;
            var bboxMaxY = 0.0;
            var bboxMaxZ = 0.0;
            CompartmentsDSF.GetCSISCompartmentBoundingBox(_csisComp, ref bboxMinX, ref bboxMinY, ref bboxMinZ, ref bboxMaxX, ref bboxMaxY, ref bboxMaxZ);
            double frameNo0 = bboxMinX;
            double frameNo2 = bboxMaxX;

            // Default zones come from the box alone. For box ends 100 and 140 and a sloshing
            // length of 40, they are x ≤ 110 and x ≥ 130; a sloshing length of 0 shrinks them to
            // the box ends.
            double xMaxMin = bboxMinX + 0.25 * sloshingLenght;
            double xMinMax = bboxMaxX - 0.25 * sloshingLenght;
            for (int i = 0; i <= 1; i++)
            {
                CTransBulkPositionsRow tbbRow = null;
                switch (i)
                {
                    case 0:
                        // Looks up a transverse bulkhead at each box end. Where none is found,
                        // that end keeps its box-based limit and box x as the reference.
                        tbbRow = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(bboxMinX);
                        break;
                    case 1:
                        tbbRow = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(bboxMaxX);
                        break;
                }

                if (tbbRow != null)
                {
                    var tbb = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(tbbRow);
                    var xWeb1 = 0.0;
                    var xWeb2 = 0.0;
                    var xWeb3 = 0.0;
                    var xWeb4 = 0.0;
                    _ship.Bulkheads.TrvBhds.GetTransverseBulkheadWebFramePositions(tbbRow, out xWeb1, out xWeb2, out xWeb3, out xWeb4);
                    switch (i)
                    {
                        case 0:
                            // When the third web frame differs from the bulkhead, the aft zone
                            // ends at whichever is nearer: bulkhead plus a quarter length, or that
                            // web frame, plus 1 mm. With the bulkhead at 100, xWeb3 at 104 and a
                            // length of 40, the limit is 104.001.
                            if (Math.Abs(tbb - xWeb3) > 0)
                            {
                                xMaxMin = Math.Min(tbb + 0.25 * sloshingLenght, xWeb3) + 0.001;
                            }
                            frameNo0 = tbb;
                            break;
                        case 1:
                            if (Math.Abs(tbb - xWeb2) > 0)
                            {
                                // The forward end works the same way, using the second web frame
                                // and subtracting 1 mm.
                                xMinMax = Math.Max(tbb - 0.25 * sloshingLenght, xWeb2) - 0.001;
                            }
                            frameNo2 = tbb;
                            break;
                    }
                }
            }

            bool isPositionInLongSloshingPipe = false;
            // The aft test runs first, so if the zones overlap in a short compartment, the aft
            // bulkhead is reported.
            if (x <= xMaxMin)
            {
                isPositionInLongSloshingPipe = true;
                xBhd = frameNo0;
            }
            else if (x >= xMinMax)
            {
                isPositionInLongSloshingPipe = true;
                xBhd = frameNo2;
            }

            if (!isPositionInLongSloshingPipe)
            {
                var volumeWashBhds = GetTransverseWashBulkheads();
                for (int i = 0; i < volumeWashBhds.Count && !isPositionInLongSloshingPipe; i++)
                {
                    // Around each wash bulkhead the zone extends by a quarter sloshing length or
                    // the distance to its first web frame, whichever is smaller, plus 1 mm. It
                    // only applies at or below the bulkhead's height. The first matching bulkhead
                    // wins.
                    xMaxMin = volumeWashBhds[i].XPos - Math.Min(0.25 * sloshingLenght, volumeWashBhds[i].DistanceTo1stWebFrame) - 0.001;
                    xMinMax = volumeWashBhds[i].XPos + Math.Min(0.25 * sloshingLenght, volumeWashBhds[i].DistanceTo1stWebFrame) + 0.001;
                    if (x >= xMaxMin && x <= xMinMax && z <= volumeWashBhds[i].HeightFromBL)
                    {
                        isPositionInLongSloshingPipe = true;
                        xBhd = volumeWashBhds[i].XPos;
                    }
                }
            }

            return isPositionInLongSloshingPipe;
        }

        /// <summary>
        /// Transverse counterpart: decides whether point (x, y, z) lies within a quarter sloshing
        /// breadth of the compartment's centreline-side or outboard boundary at that section, or
        /// near a longitudinal wash bulkhead below its height. yBhd receives the governing boundary
        /// y.
        /// </summary>
        public virtual bool IsPositionInTransverseSloshingPressureArea(double x, double y, double z, out double sloshingBreadth, out double yBhd)
        {
            sloshingBreadth = SloshingBreadth;
            yBhd = 0;
            if (IsExternal)
            {
                return false;
            }

            if (_csisComp == null)
            {
                return false;
            }

            var xMin = 0.0;
            var yMin = 0.0;
            var zMin = 0.0;
            var xMax = 0.0;
            var yMax = 0.0;
            var zMax = 0.0;
            CompartmentsDSF.GetCSISCompartmentBoundingBox(_csisComp, ref xMin, ref yMin, ref zMin, ref xMax, ref yMax, ref zMax);

            // Default zones from the box. For y from 0 to 20 and a sloshing breadth of 20, they
            // are y ≤ 5 and y ≥ 15.
            double yMaxMin = yMin + 0.25 * sloshingBreadth;
            double yMinMax = yMax - 0.25 * sloshingBreadth;

            // A temporary helper, used only to find this compartment's transverse extent at the
            // given section from the ship's cross-section model.
            var tempCompartmentData = new GeometryBase
            {
                CsComponent = _ship.CrossSectionComponent,
            };
            tempCompartmentData.Ship = _ship.CsisShip;

            var yMidCL = 0.0;
            var yMidSide = 0.0;
            MSegment midCLSegment = null;
            MSegment midSideSegment = null;
            // x and z are passed in millimetres. On success yMidCL and yMidSide hold the inner and
            // outer boundary y in millimetres, together with the segments that form them.
            if (tempCompartmentData.GetCompartmentTransverseExtent(Compartment3D, x * 1000, z * 1000, ref yMidCL, ref yMidSide, ref midCLSegment, ref midSideSegment))
            {
                // Segments whose level is in this list keep the box-based limit. Any other segment
                // moves that side's zone limit to the actual boundary found at this section.
                var testLevels = new List<MEnumLevel1>();

                testLevels.Add(MEnumLevel1.LevelSlBiBallastTank);
                testLevels.Add(MEnumLevel1.LevelSlftWashBhdBiBallAc);
                testLevels.Add(MEnumLevel1.LevelSlftSloperTank);
                testLevels.Add(MEnumLevel1.LevelSlftWashBhdBiBallFc);
                testLevels.Add(MEnumLevel1.LevelSlftWashBhdBiBall);
                testLevels.Add(MEnumLevel1.LevelSlctLsIntTank);
                testLevels.Add(MEnumLevel1.LevelSlbkIntWBPairWSBhds);
                testLevels.Add(MEnumLevel1.LevelSlbkIntWashBhd);
                testLevels.Add(MEnumLevel1.LevelSlctWashBhdDCo2);
                testLevels.Add(MEnumLevel1.LevelSlctCargoHoldOreCarrier);
                testLevels.Add(MEnumLevel1.LevelSlctCargoHoldBulkCarrier);
                testLevels.Add(MEnumLevel1.LevelSlftLsBalSloperTank);
                testLevels.Add(MEnumLevel1.LevelSlftLsCargoOilTank);
                testLevels.Add(MEnumLevel1.LevelSlbkFfStructure);
                testLevels.Add(MEnumLevel1.LevelSlbkSloperBhdTank);
                testLevels.Add(MEnumLevel1.LevelSlOtherNbxOtheLs_4);
                testLevels.Add(MEnumLevel1.LevelSlOtherObxOtheLs_3);
                testLevels.Add(MEnumLevel1.LevelSlOtherNbxOtheTs_5);
                testLevels.Add(MEnumLevel1.LevelSlOtherObxOtheTs_4);
                testLevels.Add(MEnumLevel1.LevelExWBGla);
                testLevels.Add(MEnumLevel1.LevelExterior);
                testLevels.Add(MEnumLevel1.LevelSlbkIntWBPair);
                testLevels.Add(MEnumLevel1.LevelSlbkBhdTank);
                testLevels.Add(MEnumLevel1.LevelSlctWashBhdDCo);
                testLevels.Add(MEnumLevel1.LevelSlctWashBhdPairDCo2);
                testLevels.Add(MEnumLevel1.LevelSlctCargoMudTank);
                testLevels.Add(MEnumLevel1.LevelSlctCargoTank);
                testLevels.Add(MEnumLevel1.LevelSlftLsBalCargoOilt);
                testLevels.Add(MEnumLevel1.LevelSlbkWashBhdWBPair);
                testLevels.Add(MEnumLevel1.LevelSlbkWashBhdWBAlt);
                testLevels.Add(MEnumLevel1.LevelSLOtherNbxOtheLS);
                testLevels.Add(MEnumLevel1.LevelSlftTranston);
                testLevels.Add(MEnumLevel1.LevelSlftNarSloperTank);
                testLevels.Add(MEnumLevel1.LevelSlftWashBhdWBPair);
                testLevels.Add(MEnumLevel1.LevelSlftWashBhdWdHow);
                testLevels.Add(MEnumLevel1.LevelSlftDoubleBottomSloping);
                testLevels.Add(MEnumLevel1.LevelSlftLsBalLiquidMudTank);
                testLevels.Add(MEnumLevel1.LevelExVoidWashBhdDCo);
                testLevels.Add(MEnumLevel1.LevelExVWashBhdBallAC);
                testLevels.Add(MEnumLevel1.LevelExVWashBhdBallFC);
                testLevels.Add(MEnumLevel1.LevelExVWashBhdBall);
                testLevels.Add(MEnumLevel1.LevelSlftWashBhdBiSp);
                testLevels.Add(MEnumLevel1.LevelSlftLsBalMudTank);
                testLevels.Add(MEnumLevel1.LevelSLOtherObxOtheLS);
                testLevels.Add(MEnumLevel1.LevelSlftBiBall);
                testLevels.Add(MEnumLevel1.LevelSlftSideTank);
                testLevels.Add(MEnumLevel1.LevelSlftBottom);
                testLevels.Add(MEnumLevel1.LevelSlftLsGbsTank);

                if (_ship.ApplicableRules.IsCSRCombinationCarrier)
                {
                    // Combination carriers add one more level to the list.
                    testLevels.Add(MEnumLevel1.LevelSlftLsCombo);
                }

                if (midCLSegment != null && !testLevels.Contains(midCLSegment.Level1Position))
                {
                    // The inner zone is measured from the boundary found at this section. A
                    // boundary at 3000 mm with a breadth of 20 gives y ≤ 8.
                    yMaxMin = (yMidCL / 1000) + 0.25 * sloshingBreadth;
                }
                if (midSideSegment != null && !testLevels.Contains(midSideSegment.Level1Position))
                {
                    yMinMax = (yMidSide / 1000) - 0.25 * sloshingBreadth;
                }
            }
            else
            {
                // When no extent is found, the box sides in millimetres are used, so yBhd below
                // reports the box side.
                yMidCL = yMin * 1000;
                yMidSide = yMax * 1000;
            }

            bool isPositionInTransSloshPipe = false;
            // The outboard side is tested before the centreline side, so overlapping zones report
            // the outboard boundary.
            if (y >= yMinMax)
            {
                isPositionInTransSloshPipe = true;
                yBhd = yMidSide / 1000;
            }
            else if (y <= yMaxMin)
            {
                isPositionInTransSloshPipe = true;
                yBhd = yMidCL / 1000;
            }

            if (!isPositionInTransSloshPipe)
            {
                var volumeWashBhds = GetLongitudinalWashBulkheads();
                for (int i = 0; i < volumeWashBhds.Count && !isPositionInTransSloshPipe; i++)
                {
                    // Around each longitudinal wash bulkhead the zone is ±a quarter sloshing
                    // breadth and applies only strictly below its height. The first matching
                    // bulkhead wins.
                    yMaxMin = volumeWashBhds[i].YPos - 0.25 * sloshingBreadth;
                    yMinMax = volumeWashBhds[i].YPos + 0.25 * sloshingBreadth;
                    if (y >= yMaxMin && y <= yMinMax && z < volumeWashBhds[i].HeightFromBL)
                    {
                        isPositionInTransSloshPipe = true;
                        yBhd = volumeWashBhds[i].YPos;
                    }
                }
            }

            return isPositionInTransSloshPipe;
        }
    }
}
