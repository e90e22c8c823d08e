/*
 * Gathers one load case's stability analysis results into a flat object whose properties are
 * marked read-only for component-model views. A static factory picks the matching analysis context
 * of the load case. It copies the hull figures from the load case's evaluated results, wraps the
 * context's heel rows and wind heeling results, and places each opening at every heel row's
 * floating position. Update later refreshes part of that state from another context, and
 * RestoreGzResults rebuilds the heel rows from the raw ones kept aside. The coordinate properties
 * split stored positions into X, Y and Z, the interception angles derive from the stored moment
 * intercepts, and GetStabilityLoadCaseInfo hands a subset of the hull figures to the rule checks
 * in metres.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CompartmentResult = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.CompartmentResult;

namespace GALDALOR.HydroD.Analysis
{
  /// <summary>
  /// Instances come either from the factory, which returns null when no analysis context matches,
  /// or from the parameterless constructor followed by setters. Each wrapped wind heeling result
  /// points back to the instance that built it, so the two share state through that reference.
  /// </summary>
  public class StabilityAnalysisLoadCaseResults
  {
    private Rect3D _bounds;
    private string _stabilityAnalysisName;
    private Density? _airDensity;
    private Mass? _beamDisplacement;
    private Volume? _beamDisplacementVolume;
    private Area? _bilgeKeelArea;
    private BilgeType? _bilgeType;
    private double? _blockCoefficient;
    /// <summary>
    /// Backs CenterOfBuoyancy and its three coordinate properties; while it is null, all three
    /// coordinates read as null too.
    /// </summary>
    private Position3D? _centerOfBuoyancy;
    private Position3D? _centerOfFlotation;
    private Position3D? _centerOfGravity;
    private Mass? _compartmentContentMass;
    private bool _damaged;
    private Mass? _displacement;
    private Volume? _displacementVolume;
    private Mass? _dryMass;
    private Position3D? _dryCenterOfGravity;
    private Length? _dryMetacentricHeight;
    private string _equilibriumStatus;
    private Length? _freeSurfaceCorrection;
    private string _id;
    private string _informationalName;
    /// <summary>
    /// Filled in SetHullFigures as the buoyancy centre's Z minus the load case baseline, not copied
    /// straight from the results.
    /// </summary>
    private Length? _keelToCenterOfBuoyancy;
    private Length? _keelToCenterOfGravity;
    private Length? _longitudinalCenterOfBuoyancy;
    private Length? _longitudinalCenterOfFlotation;
    private Length? _longitudinalCenterOfGravity;
    private Mass? _massBalanceError;
    private Length? _meanMouldedDraft;
    private Position3D? _metacenter;
    private Length? _metacentricHeight;
    /// <summary>
    /// Angles where the righting and heeling moments meet, as the context lists them; both derived
    /// interception angle properties read this list on every get, and a null or empty list makes
    /// them null.
    /// </summary>
    private List<Angle> _momentInterceptions;
    private Length? _mouldedBreadth;
    private string _name;
    /// <summary>
    /// One curve per opening of the load case, each holding one point per heel row of the context;
    /// only the factory builds it, and Update leaves it as it was.
    /// </summary>
    private List<StabilityAnalysisOpeningCurve> _openingResults;
    private double? _relativeMassBalanceError;
    private double? _relativeXAlignmentError;
    private double? _relativeYAlignmentError;
    /// <summary>
    /// Wrapped copies of the context's heel rows; _gzResults keeps the raw rows they were made
    /// from, so the two can drift apart if Results is replaced.
    /// </summary>
    private List<StabilityAnalysisHeelResults> _results;
    private Vector3D _rotationAxis;
    private Vector3D _strongAxis;
    private double? _strongRotationalStiffness;
    private Length? _strongDryMetacentricHeight;
    private Length? _strongFreeSurfaceCorrection;
    private Position3D? _strongMetacenter;
    private Length? _strongMetacentricHeight;
    private SecondMomentOfArea? _strongSecondMomentOfAreaWithFreeSurfaceCorrection;
    private SecondMomentOfArea? _strongSecondMomentOfFlotationArea;
    private Mass? _totalMass;
    private Length? _transverseCenterOfBuoyancy;
    private Length? _transverseCenterOfGravity;
    private Length? _verticalCenterOfBuoyancy;
    private Length? _verticalCenterOfGravity;
    private Area? _waterlineArea;
    private Length? _waterlineLength;
    private Vector3D _weakAxis;
    private double? _weakRotationalStiffness;
    private SecondMomentOfArea? _weakSecondMomentOfAreaWithFreeSurfaceCorrection;
    private SecondMomentOfArea? _weakSecondMomentOfFlotationArea;
    /// <summary>
    /// Starts empty on a new object; the factory and Update replace it with one wrapped entry per
    /// heeling moment result of the context.
    /// </summary>
    private List<WindHeelingMomentResult> _windHeelingResults = new List<WindHeelingMomentResult>();
    private Velocity? _windVelocity;
    /// <summary>
    /// One method per wind heeling context, filled only as a side effect while the wind heeling
    /// results are wrapped, so it stays null on a new object whose context has no wind heeling
    /// results.
    /// </summary>
    private List<WindHeelingMomentMethods> _windHeelingMomentMethod;
    private Length? _xAlignmentError;
    private Length? _yAlignmentError;
    /// <summary>
    /// Heel, trim, yaw and waterline height are non-nullable and keep their type's default value
    /// until SetAnalyzedPosition or a setter writes them.
    /// </summary>
    private Angle _heel;
    private Angle _trim;
    private Angle _yaw;
    private Length _waterlineZ;
    private Pressure? _windPressure;
    private Acceleration _gravity;
    private Area? _projectedAreaAbove;
    private Length? _equilibriumWaterlineZ;
    private Angle? _equilibriumHeel;
    private Angle? _equilibriumTrim;
    private Angle? _equilibriumYaw;
    private Length? _longitudinalMetacentricHeight;
    private Length? _longitudinalMetacentricRadius;
    private Length? _gravityToBuoyancyHeight;
    private Length? _verticalDistanceToLateralCenterOfResistance;
    /// <summary>
    /// Starts empty; creation and Update replace it with the list the context's CompartmentResult
    /// property returns.
    /// </summary>
    private List<CompartmentResult> _compartmentResult = new List<CompartmentResult>();
    /// <summary>
    /// Upright until a context's choice is copied in by the factory or Update.
    /// </summary>
    private StabilityAnalysisInitialCondition _initialConditionChoice = StabilityAnalysisInitialCondition.Upright;
    /// <summary>
    /// Raw heel rows of the context, kept so RestoreGzResults can wrap them again; null whenever
    /// the context had no heel rows.
    /// </summary>
    private List<GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults> _gzResults;

    /// <summary>
    /// ReadOnly(true) marks the property as read-only for component-model views such as property
    /// grids, while code can still call the setter; every property of this class carries it.
    /// </summary>
    [ReadOnly(true)]
    public Rect3D Bounds
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._bounds;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._bounds = value;
    }

    [ReadOnly(true)]
    public string StabilityAnalysisName
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._stabilityAnalysisName;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._stabilityAnalysisName = value;
    }

    [ReadOnly(true)]
    public Density? AirDensity
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._airDensity;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._airDensity = value;
    }

    [ReadOnly(true)]
    public Mass? BeamDisplacement
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._beamDisplacement;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._beamDisplacement = value;
    }

    [ReadOnly(true)]
    public Volume? BeamDisplacementVolume
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._beamDisplacementVolume;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._beamDisplacementVolume = value;
    }

    [ReadOnly(true)]
    public Area? BilgeKeelArea
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._bilgeKeelArea;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._bilgeKeelArea = value;
    }

    [ReadOnly(true)]
    public BilgeType? BilgeType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._bilgeType;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._bilgeType = value;
    }

    [ReadOnly(true)]
    public double? BlockCoefficient
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._blockCoefficient;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._blockCoefficient = value;
    }

    [ReadOnly(true)]
    public Position3D? CenterOfBuoyancy
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._centerOfBuoyancy;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._centerOfBuoyancy = value;
    }

    /// <summary>
    /// Null when no centre of buoyancy is stored, else its X; for a centre at (10 m, 0 m, 4 m) this
    /// returns 10 m, and the Y and Z properties below follow the same rule.
    /// </summary>
    [ReadOnly(true)]
    public Length? CenterOfBuoyancyX
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfBuoyancy = this.CenterOfBuoyancy;
        return !centerOfBuoyancy.HasValue ? new Length?() : new Length?(centerOfBuoyancy.GetValueOrDefault().X);
      }
    }

    [ReadOnly(true)]
    public Length? CenterOfBuoyancyY
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfBuoyancy = this.CenterOfBuoyancy;
        return !centerOfBuoyancy.HasValue ? new Length?() : new Length?(centerOfBuoyancy.GetValueOrDefault().Y);
      }
    }

    [ReadOnly(true)]
    public Length? CenterOfBuoyancyZ
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfBuoyancy = this.CenterOfBuoyancy;
        return !centerOfBuoyancy.HasValue ? new Length?() : new Length?(centerOfBuoyancy.GetValueOrDefault().Z);
      }
    }

    [ReadOnly(true)]
    public Position3D? CenterOfFlotation
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._centerOfFlotation;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._centerOfFlotation = value;
    }

    /// <summary>
    /// Splits the stored centre of flotation the same way, null in, null out, for each of X, Y and
    /// Z.
    /// </summary>
    [ReadOnly(true)]
    public Length? CenterOfFlotationX
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfFlotation = this.CenterOfFlotation;
        return !centerOfFlotation.HasValue ? new Length?() : new Length?(centerOfFlotation.GetValueOrDefault().X);
      }
    }

    [ReadOnly(true)]
    public Length? CenterOfFlotationY
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfFlotation = this.CenterOfFlotation;
        return !centerOfFlotation.HasValue ? new Length?() : new Length?(centerOfFlotation.GetValueOrDefault().Y);
      }
    }

    [ReadOnly(true)]
    public Length? CenterOfFlotationZ
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfFlotation = this.CenterOfFlotation;
        return !centerOfFlotation.HasValue ? new Length?() : new Length?(centerOfFlotation.GetValueOrDefault().Z);
      }
    }

    [ReadOnly(true)]
    public Position3D? CenterOfGravity
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._centerOfGravity;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._centerOfGravity = value;
    }

    /// <summary>
    /// Reads the total centre of gravity; the dry centre has its own three coordinate properties
    /// further down.
    /// </summary>
    [ReadOnly(true)]
    public Length? CenterOfGravityX
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfGravity = this.CenterOfGravity;
        return !centerOfGravity.HasValue ? new Length?() : new Length?(centerOfGravity.GetValueOrDefault().X);
      }
    }

    [ReadOnly(true)]
    public Length? CenterOfGravityY
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfGravity = this.CenterOfGravity;
        return !centerOfGravity.HasValue ? new Length?() : new Length?(centerOfGravity.GetValueOrDefault().Y);
      }
    }

    [ReadOnly(true)]
    public Length? CenterOfGravityZ
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfGravity = this.CenterOfGravity;
        return !centerOfGravity.HasValue ? new Length?() : new Length?(centerOfGravity.GetValueOrDefault().Z);
      }
    }

    /// <summary>
    /// Filled by SetHullFigures together with the total and dry masses, all three from the same
    /// load case results.
    /// </summary>
    [ReadOnly(true)]
    public Mass? CompartmentContentMass
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._compartmentContentMass;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._compartmentContentMass = value;
    }

    [ReadOnly(true)]
    public bool Damaged
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._damaged;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._damaged = value;
    }

    [ReadOnly(true)]
    public Mass? Displacement
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._displacement;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._displacement = value;
    }

    [ReadOnly(true)]
    public Volume? DisplacementVolume
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._displacementVolume;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._displacementVolume = value;
    }

    [ReadOnly(true)]
    public Mass? DryMass
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._dryMass;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._dryMass = value;
    }

    [ReadOnly(true)]
    public Position3D? DryCenterOfGravity
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._dryCenterOfGravity;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._dryCenterOfGravity = value;
    }

    /// <summary>
    /// Coordinates of the dry centre of gravity, each null when that centre was not stored.
    /// </summary>
    [ReadOnly(true)]
    public Length? DryCenterOfGravityX
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfGravity = this.DryCenterOfGravity;
        return !centerOfGravity.HasValue ? new Length?() : new Length?(centerOfGravity.GetValueOrDefault().X);
      }
    }

    [ReadOnly(true)]
    public Length? DryCenterOfGravityY
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfGravity = this.DryCenterOfGravity;
        return !centerOfGravity.HasValue ? new Length?() : new Length?(centerOfGravity.GetValueOrDefault().Y);
      }
    }

    [ReadOnly(true)]
    public Length? DryCenterOfGravityZ
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? centerOfGravity = this.DryCenterOfGravity;
        return !centerOfGravity.HasValue ? new Length?() : new Length?(centerOfGravity.GetValueOrDefault().Z);
      }
    }

    /// <summary>
    /// The transverse dry value of the load case results, copied in SetHullFigures next to the
    /// transverse metacentric height.
    /// </summary>
    [ReadOnly(true)]
    public Length? DryMetacentricHeight
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._dryMetacentricHeight;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._dryMetacentricHeight = value;
    }

    [ReadOnly(true)]
    public string EquilibriumStatus
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._equilibriumStatus;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._equilibriumStatus = value;
    }

    [ReadOnly(true)]
    public Length? FreeSurfaceCorrection
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._freeSurfaceCorrection;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._freeSurfaceCorrection = value;
    }

    [ReadOnly(true)]
    public string Id
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._id;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._id = value;
    }

    [ReadOnly(true)]
    public string InformationalName
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._informationalName;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._informationalName = value;
    }

    [ReadOnly(true)]
    public Length? KeelToCenterOfBuoyancy
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._keelToCenterOfBuoyancy;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._keelToCenterOfBuoyancy = value;
    }

    /// <summary>
    /// Also passed to the rules as VerticalCenterOfGravity, converted to metres, by
    /// GetStabilityLoadCaseInfo.
    /// </summary>
    [ReadOnly(true)]
    public Length? KeelToCenterOfGravity
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._keelToCenterOfGravity;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._keelToCenterOfGravity = value;
    }

    [ReadOnly(true)]
    public Length? LongitudinalCenterOfBuoyancy
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._longitudinalCenterOfBuoyancy;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._longitudinalCenterOfBuoyancy = value;
    }

    [ReadOnly(true)]
    public Length? LongitudinalCenterOfFlotation
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._longitudinalCenterOfFlotation;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._longitudinalCenterOfFlotation = value;
    }

    [ReadOnly(true)]
    public Length? LongitudinalCenterOfGravity
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._longitudinalCenterOfGravity;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._longitudinalCenterOfGravity = value;
    }

    [ReadOnly(true)]
    public Mass? MassBalanceError
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._massBalanceError;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._massBalanceError = value;
    }

    [ReadOnly(true)]
    public Length? MeanMouldedDraft
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._meanMouldedDraft;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._meanMouldedDraft = value;
    }

    [ReadOnly(true)]
    public Position3D? Metacenter
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._metacenter;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._metacenter = value;
    }

    /// <summary>
    /// Coordinates of the transverse metacentre that SetHullFigures stores, each null while it is
    /// null.
    /// </summary>
    [ReadOnly(true)]
    public Length? MetacenterX
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? metacenter = this.Metacenter;
        return !metacenter.HasValue ? new Length?() : new Length?(metacenter.GetValueOrDefault().X);
      }
    }

    [ReadOnly(true)]
    public Length? MetacenterY
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? metacenter = this.Metacenter;
        return !metacenter.HasValue ? new Length?() : new Length?(metacenter.GetValueOrDefault().Y);
      }
    }

    [ReadOnly(true)]
    public Length? MetacenterZ
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? metacenter = this.Metacenter;
        return !metacenter.HasValue ? new Length?() : new Length?(metacenter.GetValueOrDefault().Z);
      }
    }

    [ReadOnly(true)]
    public Length? MetacentricHeight
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._metacentricHeight;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._metacentricHeight = value;
    }

    /// <summary>
    /// Replacing this list changes what EquilibriumFirstInterceptionAngle and
    /// EquilibriumSecondInterceptionAngle return, as neither caches a value.
    /// </summary>
    [ReadOnly(true)]
    public List<Angle> MomentInterceptions
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._momentInterceptions;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._momentInterceptions = value;
    }

    [ReadOnly(true)]
    public Length? MouldedBreadth
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._mouldedBreadth;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._mouldedBreadth = value;
    }

    [ReadOnly(true)]
    public string Name
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._name;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._name = value;
    }

    /// <summary>
    /// Set by the factory from the load case openings; an empty heel row list gives each opening an
    /// empty list of points.
    /// </summary>
    [ReadOnly(true)]
    public List<StabilityAnalysisOpeningCurve> OpeningResults
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._openingResults;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._openingResults = value;
    }

    [ReadOnly(true)]
    public double? RelativeMassBalanceError
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._relativeMassBalanceError;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._relativeMassBalanceError = value;
    }

    [ReadOnly(true)]
    public double? RelativeXAlignmentError
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._relativeXAlignmentError;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._relativeXAlignmentError = value;
    }

    [ReadOnly(true)]
    public double? RelativeYAlignmentError
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._relativeYAlignmentError;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._relativeYAlignmentError = value;
    }

    /// <summary>
    /// RestoreGzResults overwrites whatever is set here with fresh wraps of the raw rows in
    /// _gzResults.
    /// </summary>
    [ReadOnly(true)]
    public List<StabilityAnalysisHeelResults> Results
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._results;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._results = value;
    }

    [ReadOnly(true)]
    public Vector3D RotationAxis
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._rotationAxis;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._rotationAxis = value;
    }

    [ReadOnly(true)]
    public Angle? RotationAxisAzimuthAngle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => new Angle?();
    }

    [ReadOnly(true)]
    public Angle? RotationAxisAltitudeAngle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => new Angle?();
    }

    [ReadOnly(true)]
    public Vector3D StrongAxis
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._strongAxis;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._strongAxis = value;
    }

    [ReadOnly(true)]
    public double? StrongRotationalStiffness
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._strongRotationalStiffness;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._strongRotationalStiffness = value;
    }

    [ReadOnly(true)]
    public Length? StrongDryMetacentricHeight
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._strongDryMetacentricHeight;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._strongDryMetacentricHeight = value;
    }

    [ReadOnly(true)]
    public Length? StrongFreeSurfaceCorrection
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._strongFreeSurfaceCorrection;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._strongFreeSurfaceCorrection = value;
    }

    [ReadOnly(true)]
    public Position3D? StrongMetacenter
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._strongMetacenter;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._strongMetacenter = value;
    }

    /// <summary>
    /// Coordinates of the strong-axis metacentre, each null while it is unset; nothing in this
    /// class fills it besides its setter.
    /// </summary>
    [ReadOnly(true)]
    public Length? StrongMetacenterX
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? strongMetacenter = this.StrongMetacenter;
        return !strongMetacenter.HasValue ? new Length?() : new Length?(strongMetacenter.GetValueOrDefault().X);
      }
    }

    [ReadOnly(true)]
    public Length? StrongMetacenterY
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? strongMetacenter = this.StrongMetacenter;
        return !strongMetacenter.HasValue ? new Length?() : new Length?(strongMetacenter.GetValueOrDefault().Y);
      }
    }

    [ReadOnly(true)]
    public Length? StrongMetacenterZ
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        Position3D? strongMetacenter = this.StrongMetacenter;
        return !strongMetacenter.HasValue ? new Length?() : new Length?(strongMetacenter.GetValueOrDefault().Z);
      }
    }

    [ReadOnly(true)]
    public Length? StrongMetacentricHeight
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._strongMetacentricHeight;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._strongMetacentricHeight = value;
    }

    [ReadOnly(true)]
    public SecondMomentOfArea? StrongSecondMomentOfAreaWithFreeSurfaceCorrection
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._strongSecondMomentOfAreaWithFreeSurfaceCorrection;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._strongSecondMomentOfAreaWithFreeSurfaceCorrection = value;
    }

    [ReadOnly(true)]
    public SecondMomentOfArea? StrongSecondMomentOfFlotationArea
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._strongSecondMomentOfFlotationArea;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._strongSecondMomentOfFlotationArea = value;
    }

    [ReadOnly(true)]
    public Mass? TotalMass
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._totalMass;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._totalMass = value;
    }

    [ReadOnly(true)]
    public Length? TransverseCenterOfBuoyancy
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._transverseCenterOfBuoyancy;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._transverseCenterOfBuoyancy = value;
    }

    [ReadOnly(true)]
    public Length? TransverseCenterOfGravity
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._transverseCenterOfGravity;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._transverseCenterOfGravity = value;
    }

    [ReadOnly(true)]
    public Length? VerticalCenterOfBuoyancy
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._verticalCenterOfBuoyancy;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._verticalCenterOfBuoyancy = value;
    }

    [ReadOnly(true)]
    public Length? VerticalCenterOfGravity
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._verticalCenterOfGravity;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._verticalCenterOfGravity = value;
    }

    [ReadOnly(true)]
    public Area? WaterlineArea
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._waterlineArea;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._waterlineArea = value;
    }

    [ReadOnly(true)]
    public Length? WaterlineLength
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._waterlineLength;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._waterlineLength = value;
    }

    [ReadOnly(true)]
    public Vector3D WeakAxis
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._weakAxis;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._weakAxis = value;
    }

    [ReadOnly(true)]
    public double? WeakRotationalStiffness
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._weakRotationalStiffness;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._weakRotationalStiffness = value;
    }

    [ReadOnly(true)]
    public SecondMomentOfArea? WeakSecondMomentOfAreaWithFreeSurfaceCorrection
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._weakSecondMomentOfAreaWithFreeSurfaceCorrection;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._weakSecondMomentOfAreaWithFreeSurfaceCorrection = value;
    }

    [ReadOnly(true)]
    public SecondMomentOfArea? WeakSecondMomentOfFlotationArea
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._weakSecondMomentOfFlotationArea;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._weakSecondMomentOfFlotationArea = value;
    }

    /// <summary>
    /// Every entry's ParentLoadCaseResult points back to the instance that created it, so the
    /// entries and this object share the method list through that reference.
    /// </summary>
    [ReadOnly(true)]
    public List<WindHeelingMomentResult> WindHeelingResults
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._windHeelingResults;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._windHeelingResults = value;
    }

    [ReadOnly(true)]
    public Velocity? WindVelocity
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._windVelocity;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._windVelocity = value;
    }

    /// <summary>
    /// Filled while the wind heeling results are wrapped, one entry per wind heeling context, in
    /// the order the context lists them.
    /// </summary>
    [ReadOnly(true)]
    public List<WindHeelingMomentMethods> WindHeelingMomentMethod
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._windHeelingMomentMethod;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._windHeelingMomentMethod = value;
    }

    [ReadOnly(true)]
    public Length? XAlignmentError
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._xAlignmentError;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._xAlignmentError = value;
    }

    [ReadOnly(true)]
    public Length? YAlignmentError
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._yAlignmentError;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._yAlignmentError = value;
    }

    /// <summary>
    /// Set from the load case results only when the context has at least one wind heeling result;
    /// otherwise it keeps the default Angle or the value from an earlier call.
    /// </summary>
    [ReadOnly(true)]
    public Angle Heel
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._heel;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._heel = value;
    }

    [ReadOnly(true)]
    public Angle Trim
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._trim;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._trim = value;
    }

    [ReadOnly(true)]
    public Angle Yaw
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._yaw;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._yaw = value;
    }

    /// <summary>
    /// Set together with Heel, Trim and Yaw from the same load case results, under the same wind
    /// heeling condition.
    /// </summary>
    [ReadOnly(true)]
    public Length WaterlineZ
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._waterlineZ;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._waterlineZ = value;
    }

    [ReadOnly(true)]
    public Pressure? WindPressure
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._windPressure;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._windPressure = value;
    }

    [ReadOnly(true)]
    public Acceleration Gravity
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._gravity;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._gravity = value;
    }

    [ReadOnly(true)]
    public Area? ProjectedAreaAbove
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._projectedAreaAbove;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._projectedAreaAbove = value;
    }

    [ReadOnly(true)]
    public Length? EquilibriumWaterlineZ
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._equilibriumWaterlineZ;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._equilibriumWaterlineZ = value;
    }

    [ReadOnly(true)]
    public Angle? EquilibriumHeel
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._equilibriumHeel;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._equilibriumHeel = value;
    }

    [ReadOnly(true)]
    public Angle? EquilibriumTrim
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._equilibriumTrim;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._equilibriumTrim = value;
    }

    [ReadOnly(true)]
    public Angle? EquilibriumYaw
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._equilibriumYaw;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._equilibriumYaw = value;
    }

    [ReadOnly(true)]
    public Length? LongitudinalMetacentricHeight
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._longitudinalMetacentricHeight;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._longitudinalMetacentricHeight = value;
    }

    [ReadOnly(true)]
    public Length? LongitudinalMetacentricRadius
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._longitudinalMetacentricRadius;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._longitudinalMetacentricRadius = value;
    }

    [ReadOnly(true)]
    public Length? GravityToBuoyancyHeight
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._gravityToBuoyancyHeight;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._gravityToBuoyancyHeight = value;
    }

    /// <summary>
    /// Smallest magnitude among the moment intercepts, always returned as a non-negative angle in
    /// radians, or null when the list is null or empty.
    /// </summary>
    [ReadOnly(true)]
    public Angle? EquilibriumFirstInterceptionAngle
    {
      // Each intercept is taken as the absolute value of its radian measure: for intercepts of
      // -0.3, 0.1 and 0.5 rad, this returns 0.1 rad.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this.MomentInterceptions == null || this.MomentInterceptions.Count == 0 ? new Angle?() : new Angle?(this.MomentInterceptions.Min(x => Math.Abs(x.ConvertTo(Angle.Radian)) * Angle.Radian));
    }

    /// <summary>
    /// Needs at least two intercepts; it sorts them by magnitude and returns the second one as
    /// stored, so its sign is kept.
    /// </summary>
    [ReadOnly(true)]
    public Angle? EquilibriumSecondInterceptionAngle
    {
      // For intercepts of -0.3, 0.1 and 0.5 rad, the order by magnitude is 0.1, -0.3, 0.5, and
      // skipping one returns -0.3 rad, unlike the first angle, which is made absolute.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this.MomentInterceptions == null || this.MomentInterceptions.Count <= 1 ? new Angle?() : new Angle?(this.MomentInterceptions.OrderBy<Angle, Angle>(x => Math.Abs(x.ConvertTo(Angle.Radian)) * Angle.Radian).Skip<Angle>(1).FirstOrDefault<Angle>());
    }

    [ReadOnly(true)]
    public Length? VerticalDistanceToLateralCenterOfResistance
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._verticalDistanceToLateralCenterOfResistance;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._verticalDistanceToLateralCenterOfResistance = value;
    }

    /// <summary>
    /// Outside code can't replace the list because the setter is private, but it can change the
    /// list's contents through the getter.
    /// </summary>
    [ReadOnly(true)]
    public List<CompartmentResult> CompartmentResult
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._compartmentResult;
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set => this._compartmentResult = value;
    }

    /// <summary>
    /// Converted from the context's own enum by value cast on creation and on Update.
    /// </summary>
    [ReadOnly(true)]
    public StabilityAnalysisInitialCondition InitialConditionChoice
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._initialConditionChoice;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._initialConditionChoice = value;
    }

    /// <summary>
    /// Internal and privately set; only the factory and Update assign it, through the backing
    /// field.
    /// </summary>
    [ReadOnly(true)]
    internal List<GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults> GzResults
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._gzResults;
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set => this._gzResults = value;
    }

    /// <summary>
    /// Builds the results for one load case, or returns null when none of its stability analysis
    /// contexts matches. It tries an exact match first, then a context without a compartment model,
    /// and then fills hull figures, heel rows, openings, intercepts and wind heeling results from
    /// the chosen context.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static StabilityAnalysisLoadCaseResults CreateStabilityAnalysisLoadCaseResults(
      GALDALOR.Sesam.Commons.Hydro.ExecutionModel.LoadCase loadCase,
      GALDALOR.HydroD.HydroModeling.LoadingCondition loadingCondition,
      string stabilityName)
    {
      // Object creation runs the field initializers, so the wind heeling and compartment lists are
      // already empty here.
      StabilityAnalysisLoadCaseResults r = new StabilityAnalysisLoadCaseResults();
      r._windHeelingResults = new List<WindHeelingMomentResult>();
      r._compartmentResult = new List<CompartmentResult>();
      // Name and Id come from the load case passed in, not from the chosen context.
      r.Name = loadCase.Name;
      r.Id = loadCase.Id;
      StabilityAnalysisContext sac = null;
      // The first, exact search runs only when a loading condition is given and its hydro model
      // yields a compartment model.
      if (loadingCondition != null)
      {
        // With no hydro model, the null-conditional chain gives a null compartment model, which
        // skips the exact search.
        GALDALOR.HydroD.HydroModeling.CompartmentModel compartmentModel = loadingCondition.GetHydroModel()?.GetCompartmentModel();
        // An exact match has the same loading condition, a name equal to stabilityName ignoring
        // case (so "Intact" matches "intact"), and an equal compartment model; the first such
        // context wins.
        if (compartmentModel != null)
          sac = loadCase.StabilityAnalysisContexts.FirstOrDefault<StabilityAnalysisContext>(c => loadingCondition == (GALDALOR.HydroD.HydroModeling.LoadingCondition) c.LoadingCondition && string.Equals(stabilityName, c.Name, StringComparison.OrdinalIgnoreCase) && object.Equals(c.CompartmentModel, compartmentModel));
      }
      // Fallback when there is no exact match: the first context with the same loading condition
      // and no compartment model. A null context list or an empty one skips this step.
      if (sac == null && loadCase.StabilityAnalysisContexts != null && loadCase.StabilityAnalysisContexts.Count > 0)
        sac = loadCase.StabilityAnalysisContexts.Where<StabilityAnalysisContext>(c => loadingCondition == (GALDALOR.HydroD.HydroModeling.LoadingCondition) c.LoadingCondition && c.CompartmentModel == null).FirstOrDefault<StabilityAnalysisContext>();
      // Callers must handle null, which also comes back when contexts exist but none has the
      // loading condition given.
      if (sac == null)
        return null;
      // The figures are read from the context's load case, and the bilge figures stay null when no
      // loading condition or hydro model is given.
      r.SetHullFigures(sac.LoadCase, loadingCondition?.GetHydroModel());
      // Holds the list the context's property returns, not a copy of it.
      r._compartmentResult = sac.CompartmentResult;
      // The context's initial condition, in this part's enum of the same values.
      r._initialConditionChoice = (StabilityAnalysisInitialCondition) sac.InitialConditionChoice;
      // When the context has no heel rows, Results stays null on the new object.
      if (sac.Results != null)
        r.Results = sac.Results.Select<GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults, StabilityAnalysisHeelResults>(sahr => new StabilityAnalysisHeelResults(sahr)).ToList<StabilityAnalysisHeelResults>();
      // Kept raw, and null when the context had none, for RestoreGzResults to wrap again.
      r._gzResults = sac.Results;
      // Each opening of the load case at the floating position of each heel row (its Z is its height above the water).
      Length unit = sac.LoadCase.LengthUnit;
      // Each opening position is turned into a point in the load case's length unit, moved by that
      // heel row's heel, trim and yaw in degrees and its waterline height, then turned back into a
      // position.
      r.OpeningResults = sac.LoadCase.Openings.Select(o => new StabilityAnalysisOpeningCurve
      {
        Name = o.Name,
        Results = (sac.Results ?? []).Select(h => new StabilityAnalysisOpeningResult
        {
          RotationAngle = h.RotationAngle,
          Position = GALDALOR.Sesam.Commons.TransformationHelper.CreateInputToGlobalTransform(h.Heel.ConvertTo(Angle.Degree), h.Trim.ConvertTo(Angle.Degree), h.Yaw.ConvertTo(Angle.Degree), h.WaterlineZ.ConvertTo(unit))
            .Transform(o.Position.ToPoint3D(unit)).ToPosition3D(unit)
        }).ToList()
      }).ToList();
      // Taken as the context gives them; the two interception angle properties compute from this
      // list on demand.
      r.MomentInterceptions = sac.RightingHeelingMomentIntercepts;
      // Wraps each heeling moment result of the context and points it back at the new object.
      r.WindHeelingResults = sac.WindHeelingResults.Select<GALDALOR.Sesam.Commons.Hydro.ExecutionModel.HeelingMomentResult, WindHeelingMomentResult>(whmr =>
      {
        WindHeelingMomentResult momentResult = new WindHeelingMomentResult(whmr);
        momentResult.ParentLoadCaseResult = r;
        // Every wrapped result has the same parent, so this list is rebuilt once per result: with
        // three results and two wind heeling contexts, it is rebuilt three times and ends with two
        // entries.
        momentResult.ParentLoadCaseResult._windHeelingMomentMethod = new List<WindHeelingMomentMethods>();
        // One entry per wind heeling context of the analysis: the method it calculates with.
        foreach (WindHeelingMomentsContext method in sac.WindHeelingMoments)
          momentResult.ParentLoadCaseResult._windHeelingMomentMethod.Add(method.Method);
        // Only the wrapper goes into the list; the method list lives on the parent.
        return momentResult;
      }).ToList<WindHeelingMomentResult>();
      // The analyzed heel, trim, yaw and waterline height are those of the load case's evaluated
      // floating position, set only when there is a wind heeling result. If there are none, these
      // four values keep their defaults on a new object.
      WindHeelingMomentResult windHeelingMomentResult = r._windHeelingResults.FirstOrDefault<WindHeelingMomentResult>();
      // Reads the backing field that the WindHeelingResults setter filled just above, so the check
      // sees the new list.
      if (windHeelingMomentResult != null)
        r.SetAnalyzedPosition(sac.LoadCase.GetResults());
      // Returned whether or not the analyzed position was set.
      return r;
    }

    /// <summary>
    /// Passes a null loading condition and a null name, so the exact search never runs. Only a
    /// context with no compartment model whose loading condition compares equal to null can be
    /// picked, and otherwise the result is null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static StabilityAnalysisLoadCaseResults CreateStabilityAnalysisLoadCaseResults(
      GALDALOR.Sesam.Commons.Hydro.ExecutionModel.LoadCase loadCase)
    {
      return StabilityAnalysisLoadCaseResults.CreateStabilityAnalysisLoadCaseResults(loadCase, null, null);
    }

    /// <summary>
    /// Refreshes compartment results, initial condition, heel rows, wind heeling results and the
    /// analyzed position from the given context. Name, Id, hull figures, openings and moment
    /// intercepts keep their values from creation.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update(
      GALDALOR.Sesam.Commons.Hydro.ExecutionModel.LoadCase loadCase,
      StabilityAnalysisContext sac)
    {
      // Replaced by the context's list, in the same way as in the factory.
      this._compartmentResult = sac.CompartmentResult;
      this._initialConditionChoice = (StabilityAnalysisInitialCondition) sac.InitialConditionChoice;
      // When the context has no heel rows, Results keeps its earlier wraps while _gzResults below
      // becomes null, so the two no longer match.
      if (sac.Results != null)
        this.Results = sac.Results.Select<GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults, StabilityAnalysisHeelResults>(sahr => new StabilityAnalysisHeelResults(sahr)).ToList<StabilityAnalysisHeelResults>();
      this._gzResults = sac.Results;
      // Same wrapping as in the factory, with this object as every result's parent and the method
      // list rebuilt for each result.
      this.WindHeelingResults = sac.WindHeelingResults.Select<GALDALOR.Sesam.Commons.Hydro.ExecutionModel.HeelingMomentResult, WindHeelingMomentResult>(whmr =>
      {
        WindHeelingMomentResult momentResult = new WindHeelingMomentResult(whmr);
        momentResult.ParentLoadCaseResult = this;
        momentResult.ParentLoadCaseResult._windHeelingMomentMethod = new List<WindHeelingMomentMethods>();
        foreach (WindHeelingMomentsContext method in sac.WindHeelingMoments)
          momentResult.ParentLoadCaseResult._windHeelingMomentMethod.Add(method.Method);
        return momentResult;
      }).ToList<WindHeelingMomentResult>();
      WindHeelingMomentResult windHeelingMomentResult = this._windHeelingResults.FirstOrDefault<WindHeelingMomentResult>();
      // With no wind heeling result, heel, trim, yaw and waterline height keep whatever earlier
      // calls set.
      if (windHeelingMomentResult == null)
        return;
      // Reads the evaluated results of the context's load case.
      this.SetAnalyzedPosition(sac.LoadCase.GetResults());
    }

    /// <summary>
    /// Rebuilds the wrapped heel results from the raw ones stored at creation or update, which
    /// undoes any replacement of Results made since then.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void RestoreGzResults()
    {
      // Each call creates new wrapper objects, so wrappers handed out earlier are no longer the
      // ones in Results; the raw rows must have been stored by a creation or Update with heel
      // rows.
      this.Results = this._gzResults.Select<GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults, StabilityAnalysisHeelResults>(sahr => new StabilityAnalysisHeelResults(sahr)).ToList<StabilityAnalysisHeelResults>();
    }

    /// <summary>
    /// Leaves every nullable figure null, the wind heeling and compartment lists empty, the other
    /// lists null and the initial condition Upright.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public StabilityAnalysisLoadCaseResults()
    {
    }

    /// <summary>
    /// The hull figures of the load case at its floating position that the severe wind and rolling criterion reads:
    /// moulded breadth, waterline length, mean moulded draught and block coefficient (displaced volume over
    /// Lwl B T) of its waterplane, the KG of its mass above the keel, and the bilge of the hydro model (none when
    /// no hydro model or bilge is given); and the figures its Information tab shows there: its masses, displacement,
    /// centres of gravity, buoyancy and flotation, metacentric heights and free surface correction, waterplane and
    /// balance errors.
    /// </summary>
    internal void SetHullFigures(GALDALOR.Sesam.Commons.Hydro.ExecutionModel.LoadCase loadCase, HydroModel hydroModel)
    {
      // Every figure comes from the one results object of this load case; the hydro model only
      // supplies the bilge type and bilge keel area.
      LoadCaseResults results = loadCase.GetResults();
      this._totalMass = results.Mass;
      this._dryMass = results.DryMass;
      this._compartmentContentMass = results.CompartmentContentMass;
      this._displacement = results.Displacement;
      this._displacementVolume = results.DisplacementVolume;
      this._beamDisplacement = results.BeamDisplacement;
      this._beamDisplacementVolume = results.BeamDisplacementVolume;
      this._centerOfGravity = results.CenterOfGravity;
      this._dryCenterOfGravity = results.DryCenterOfGravity;
      this._centerOfBuoyancy = results.CenterOfBuoyancy;
      this._centerOfFlotation = results.CenterOfFlotation;
      // The baseline is a plain number in the load case's length unit, made a Length by the
      // multiplication: a buoyancy centre Z of 5 m and a baseline of 1 with a metre unit gives 4
      // m.
      this._keelToCenterOfBuoyancy = results.CenterOfBuoyancy.Z - loadCase.AnalysisLoadCase.BaselineZ * loadCase.LengthUnit;
      this._metacenter = results.TransverseMetacenter;
      this._metacentricHeight = results.TransverseMetacentricHeight;
      this._dryMetacentricHeight = results.TransverseDryMetacentricHeight;
      this._freeSurfaceCorrection = results.FreeSurfaceCorrection;
      this._waterlineArea = results.WaterlineArea;
      this._massBalanceError = results.MassBalanceError;
      this._relativeMassBalanceError = results.RelativeMassBalanceError;
      this._xAlignmentError = results.XAlignmentError;
      this._yAlignmentError = results.YAlignmentError;
      this._relativeXAlignmentError = results.RelativeXAlignmentError;
      this._relativeYAlignmentError = results.RelativeYAlignmentError;
      this._mouldedBreadth = results.MouldedBreadth;
      this._waterlineLength = results.WaterlineLength;
      this._meanMouldedDraft = results.MeanMouldedDraft;
      this._blockCoefficient = results.BlockCoefficient;
      // The same baseline is taken off the gravity centre's Z, so both keel heights share one
      // reference.
      this._keelToCenterOfGravity = results.CenterOfGravity.Z - loadCase.AnalysisLoadCase.BaselineZ * loadCase.LengthUnit;
      // A null hydro model leaves both bilge fields null, which GetStabilityLoadCaseInfo later
      // reads as an undefined bilge with zero keel area.
      this._bilgeType = hydroModel?.GetBilgeType();
      this._bilgeKeelArea = hydroModel?.GetBilgeKeelArea();
    }

    /// <summary>
    /// The hull figures as the rules read them, in metres (no bilge given is an undefined bilge).
    /// </summary>
    internal GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRuleContext.StabilityLoadCaseInfo GetStabilityLoadCaseInfo()
    {
      // Absent figures go to the rules as NaN rather than zero: a 32 m breadth becomes 32, and a
      // null draught becomes NaN. The bilge type is cast by value into the rules' enum, and a null
      // bilge keel area becomes 0 square metres.
      return new GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRuleContext.StabilityLoadCaseInfo
      {
        MouldedBreadth = this._mouldedBreadth?.ConvertTo(Length.Metre) ?? double.NaN,
        WaterlineLength = this._waterlineLength?.ConvertTo(Length.Metre) ?? double.NaN,
        MeanMouldedDraft = this._meanMouldedDraft?.ConvertTo(Length.Metre) ?? double.NaN,
        BlockCoefficient = this._blockCoefficient ?? double.NaN,
        VerticalCenterOfGravity = this._keelToCenterOfGravity?.ConvertTo(Length.Metre) ?? double.NaN,
        BilgeType = (GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.BilgeType?)this._bilgeType ?? GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.BilgeType.Undefined,
        BilgeKeelArea = this._bilgeKeelArea?.ConvertTo(Area.SquareMetre) ?? 0
      };
    }

    /// <summary>
    /// Copies the analyzed position from the load case's evaluated results; whm must not be null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetAnalyzedPosition(
      LoadCaseResults whm)
    {
      // All four are non-nullable values from the same results, so the previous analyzed position
      // is fully overwritten and never mixed with older values.
      this._heel = whm.Heel;
      this._trim = whm.Trim;
      this._yaw = whm.Yaw;
      this._waterlineZ = whm.WaterlineZ;
    }
  }
}
