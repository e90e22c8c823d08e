/*
 * Holds the input model of one shaft-line bearing for the alignment calculation: geometry,
 * vertical and horizontal offsets, stiffnesses, load or pressure bounds, and a list of values that
 * vary per operating condition. Most values sit in private fields behind properties. Their setters
 * clamp or zero the input, and their getters choose between stored offsets depending on the slope
 * flags. Diameters come from the shaft found at the bearing position through the owning DataModel,
 * so moving a bearing resizes it, and move checks query the model's shafts and other bearings.
 * UpdateConditionDependentInput keeps one ConditionDependentPropertiesBearing entry per model
 * condition, sorted by condition index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GALDALOR.NMCP.ShaftAlignment.Model;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Base for values that vary per operating condition; each instance gets its own Oid, which
    /// DeleteConditionalInput uses to find the entry to remove.
    /// </summary>
    public class ConditionDependentProperties
    {
        private readonly Guid _oid;

        protected ConditionDependentProperties()
        {
            _oid = Guid.NewGuid();
        }

        /// <summary>
        /// Oid has no setter, so XmlSerializer does not write it, and a deserialized instance
        /// receives a fresh Guid from the constructor.
        /// </summary>
        public Guid Oid
        {
            get { return _oid; }
        }

        /// <summary>
        /// Excluded from XML, so it is null after deserialization.
        /// </summary>
        [XmlIgnore]
        public ModelElementBase Owner { get; set; }

        /// <summary>
        /// The base returns null; the bearing subclass returns a copy bound to the given condition
        /// and owner.
        /// </summary>
        public virtual ConditionDependentProperties Clone(OperatingCondition oc, ModelElementBase s)
        {
            return null;
        }

        public OperatingCondition OperatingCondition { get; set; }

        /// <summary>
        /// Reads 0 when no condition is attached; the setter writes through to the referenced
        /// OperatingCondition object, so every holder of that object sees the change.
        /// </summary>
        public int OperatingConditionIndex
        {
            get { return OperatingCondition == null ? 0 : OperatingCondition.Index; }
            set { OperatingCondition.Index = value; }
        }

        /// <summary>
        /// Reads an empty string when no condition is attached; setting it renames the referenced
        /// condition itself.
        /// </summary>
        public string OperatingConditionName
        {
            get { return OperatingCondition == null ? string.Empty : OperatingCondition.Name; }
            set { OperatingCondition.Name = value; }
        }
    }

    /// <summary>
    /// Per-condition bearing values: thermal expansion in two directions and a correction to the
    /// reaction point position.
    /// </summary>
    public class ConditionDependentPropertiesBearing : ConditionDependentProperties
    {
        public ConditionDependentPropertiesBearing() { }

        public ConditionDependentPropertiesBearing(OperatingCondition oc, ModelElementBase b)
        {
            OperatingCondition = oc;
            Owner = b;
        }

        /// <summary>
        /// The copy gets a new Oid from the constructor, takes the given condition and owner, and
        /// carries over only the three numeric values.
        /// </summary>
        public override ConditionDependentProperties Clone(OperatingCondition oc, ModelElementBase s)
        {
            return new ConditionDependentPropertiesBearing(oc, s)
            {
                ThermalExpansionVertical = ThermalExpansionVertical,
                ThermalExpansionHorizontal = ThermalExpansionHorizontal,
                PositionReactionPointFromAftCorrection = PositionReactionPointFromAftCorrection
            };
        }

        public double ThermalExpansionVertical { get; set; }
        public double ThermalExpansionHorizontal { get; set; }

        public double PositionReactionPointFromAftCorrection { get; set; }
    }

    /// <summary>
    /// A bearing under a machine element.
    /// </summary>
    /// <seealso cref="ModelElementBase" />
    public class Bearing : ModelElementBase
    {
        public enum BearingTypeEnum
        {
            Single,
            Multipoint
        }

        private double _position;
        private double _positionPrevious;
        private double _positionReactionPointFromAft;
        private double _distanceFromAftEdgeToSlopeChange;
        private double _diamOuter;
        private double _diamInner;
        private double _extension;  // length
        private double _clearance;
        private double _offsetVerticalAftEdge;
        private double _offsetVerticalMid;
        private double _offsetVerticalFwdEdge;
        private double _offsetVerticalFwdEdgeMax;
        private double _offsetHorizontalAftEdge;
        private double _offsetHorizontalMid;
        private double _offsetHorizontalFwdEdge;
        private bool _slopeBored;
        private double _structuralStiffnessVerticalAft;
        private double _structuralStiffnessHorizontal;
        private double _axialStiffnessOfThrustBearing;
        private double _oilFilmViscosity;
        private double _oilFilmStiffness;
        private double _pressureMin;
        private double _pressureMax;
        private double _loadMin;
        private double _loadMax;
        private double _eccentricity;
        private bool _fixedVerticalOffsetToReferenceLine;
        private bool _multiPointSupport;
        private bool _doubleSlope;
        private double _offsetBoundMin;
        private double _offsetBoundMax;

        public bool BearingOnLine { get; set; }
        public int OnLineBearingNumber { get; set; }
        
        private PressureOptimizationType _pressureOptimizationType;
        public enum PressureOptimizationType
        {
            Load,
            Pressure
        };

        /// <summary>
        /// Backing list of per-condition entries. As a public field it is what XmlSerializer
        /// writes, while the XmlIgnore properties ConditionalInput and ConditionInputBase only
        /// return copies of it.
        /// </summary>
        public readonly List<ConditionDependentPropertiesBearing> conditionalInput = new List<ConditionDependentPropertiesBearing>();

        public Bearing()
        {
            
        }

        /// <summary>
        /// Defaults to a bearing of length 1000 at position 500, with diameters 900 and 800 and the
        /// reaction point at mid-length (500); clearance stays 0.
        /// </summary>
        public Bearing(DataModel model)
        {
            _dataModel = model;
            _description = "Bearing";
            _position = 500;
            _positionPrevious = _position;
            _extension = 1000;
            _diamOuter = 900;
            _diamInner = 800;
            _positionReactionPointFromAft = _extension*0.5;
            PositionReactionPointFromAftPrevious = _positionReactionPointFromAft;
            _oid = Guid.NewGuid();
        }

        /// <summary>
        /// The inner diameter is the outer aft diameter of the shaft at pos plus the clearance, and
        /// the outer diameter is 1.2 times that. With no shaft there, both become 0. Example: shaft
        /// 600 and clearance 1 give 601 and 721.2.
        /// </summary>
        public Bearing(DataModel model, string description, double pos, double extension, double clearance)
        {
            _dataModel = model;
            _description = description;
            _position = pos;
            _positionPrevious = pos;
            _extension = extension;
            _clearance = clearance;
            var shaft = _dataModel.FindShaftAtPosition(pos);
            _diamInner = shaft != null ? shaft.DiamOuterAft + clearance : 0;
            _diamOuter = _diamInner * 1.2;
            // Set through the property after _extension is assigned, so the clamp to the length
            // uses the new extension.
            PositionReactionPointFromAft = extension/2;
            PositionReactionPointFromAftPrevious = _positionReactionPointFromAft;
            _oid = Guid.NewGuid();
        }

        [XmlIgnore]
        public override IEnumerable<ConditionDependentProperties> ConditionInputBase
        {
            get
            {
                // Builds a new list typed to the base class on each call; adding to it does not
                // change conditionalInput.
                var result = new List<ConditionDependentProperties>();
                foreach (var cdpb in conditionalInput)
                {
                    result.Add(cdpb);
                }
                return result;
            }
        }

        [XmlIgnore]
        public BindingList<ConditionDependentPropertiesBearing> ConditionalInput
        {
            get
            {
                // Returns a fresh copy each time, so adding or removing items in the returned
                // BindingList does not reach the bearing; the items themselves are shared.
                var result = new BindingList<ConditionDependentPropertiesBearing>();
                foreach(var ii in conditionalInput)
                    result.Add(ii);

                return result;
            }
        }

        public override void AddConditionalInput(ConditionDependentProperties cdp)
        {
            // Entries of any other ConditionDependentProperties type are ignored without notice.
            var cdpb = cdp as ConditionDependentPropertiesBearing;
            if (cdpb != null)
                conditionalInput.Add(cdpb);
        }

        public override void DeleteConditionalInput(ConditionDependentProperties cdp)
        {
            // Scans the whole list and keeps the last index whose Oid matches, so at most one
            // entry is removed; with no match the list is unchanged.
            var iii = -1;
            for (var i = 0; i < conditionalInput.Count; i++)
            {
                if (conditionalInput[i].Oid == cdp.Oid)
                    iii = i;
            }
            if (iii >=0)
                conditionalInput.RemoveAt(iii);
        }

        /// <summary>
        /// Uses the parameterless constructor and copies only Oid, description, position and
        /// extension. The clone therefore shares its identity with the original, every other field
        /// keeps its default, and conditionalInput starts empty.
        /// </summary>
        public override ModelElementBase Clone()
        {
            var clone = new Bearing
            {
                _oid = Oid,
                _description = _description,
                _position = _position,
                _extension = _extension
            };
            return clone;
        }

        public override void UpdateConditionDependentInput(DataModel model)
        {
            // Adds entries only when the bearing has fewer than the model has conditions; each
            // condition that HasConditionalInput reports as missing gets a default entry. Example:
            // 3 conditions and 1 entry give two new entries. Entries for conditions no longer in
            // the model are not removed here.
            if (ConditionalInput.Count < model.GetOperatingConditionsWithIndex().Count)
            {
                for (var i = 0; i < model.GetOperatingConditionsWithIndex().Count; i++)
                {
                    if (!HasConditionalInput(model.GetOperatingConditionsWithIndex()[i]))
                        AddConditionalInput(
                            new ConditionDependentPropertiesBearing(model.GetOperatingConditionsWithIndex()[i],
                                this));
                }
            }
            // Sorts by condition index so entry order follows the model's conditions, even when
            // nothing was added.
            conditionalInput.Sort((i1, i2) => i1.OperatingConditionIndex.CompareTo(i2.OperatingConditionIndex));
        }

        public string Type
        {
            get { return _multiPointSupport ? "Multipoint support" : "Single support"; }
        }

        public override double Position
        {
            get { return _position; }
            set
            {
                // Changing the position resizes the bearing to the shaft now under it; setting
                // Extension does not do this.
                _position = value;
                AdjustBearingDiameters();
            }
        }

        [XmlIgnore]
        public double PositionPrevious
        {
            get { return _positionPrevious > 0 ? _positionPrevious : _position; }    // if PositionPrevious is not set assume that it is equal to Position
            set { _positionPrevious = value; }
        }

        public double PositionReactionPointFromAft
        {
            get { return _positionReactionPointFromAft; }
            set { 
                    // Clamps to the bearing length unless the length is 0. Example: extension 1000
                    // and value 1200 store 1000; negative values pass through unchanged.
                    _positionReactionPointFromAft = value <= _extension || _extension == 0 ? value : _extension;
                }
        }

        public double PositionReactionPointAccumulatedFromAft
        {
            // Absolute axial position of the reaction point, bearing start plus offset from the
            // aft edge, e.g. 500 + 500 = 1000.
            get { return _position + _positionReactionPointFromAft; }
        }

        public double PositionReactionPointFromAftPrevious { get; set; }

        public double DistanceFromAftEdgeToSlopeChange
        {
            get { return _distanceFromAftEdgeToSlopeChange; }
            set { _distanceFromAftEdgeToSlopeChange = value;  }
        }

        public bool MultiPointSupport
        {
            get { return _multiPointSupport; }
            set { _multiPointSupport = value; }
        }

        public bool DoubleSlope
        {
            get { return _doubleSlope; }
            set { _doubleSlope = value; }
        }

        /// <summary>
        /// Inverse view of MultiPointSupport over the same field, so setting either one changes
        /// both.
        /// </summary>
        public bool SinglePointSupport
        {
            get { return !_multiPointSupport; }
            set { _multiPointSupport = !value; }
        }

        /// <summary>
        /// Gets or sets the outer diameter of the bearing.
        /// </summary>
        public double DiamOuter
        {
            get { return _diamOuter; }
            set { _diamOuter = value; }
        }

        public double DiamInner
        {
            get { return _diamInner; }
            set { _diamInner = value; }
        }

        public double Clearance
        {
            get { return _clearance; }
            set { _clearance = value; }
        }

        public double Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }

        /// <summary>
        /// Projected area, length times inner diameter, e.g. 1000 x 800 = 800000.
        /// </summary>
        public double AreaProjected
        {
            get { return _extension * _diamInner; }
        }

        public double OffsetVerticalAftEdge
        {
            // Without slope boring or double slope the bearing is treated as level, so the aft and
            // forward edges both report the stored mid offset.
            get { return (_slopeBored || _doubleSlope) ? _offsetVerticalAftEdge : _offsetVerticalMid; }
            set {_offsetVerticalAftEdge = value; }
        }

        public double OffsetHorizontalAftEdge
        {
            get { return _offsetHorizontalAftEdge; }
            set { _offsetHorizontalAftEdge = value; }
        }

        public double OffsetHorizontalMid
        {
            get { return _offsetHorizontalMid; }
            set { _offsetHorizontalMid = value; }
        }

        public double OffsetVerticalFwdEdge
        {
            get { return (_slopeBored || _doubleSlope) ? _offsetVerticalFwdEdge : _offsetVerticalMid; }
            set { _offsetVerticalFwdEdge = value; }
        }

        public double OffsetVerticalFwdEdgeMax
        {
            get { return _offsetVerticalFwdEdgeMax; }
            set { _offsetVerticalFwdEdgeMax = value;  }
        }

        public double OffsetVerticalAftEdgeMax { get; set; }

        public double OffsetVerticalMid
        {
            get 
            {
                // With double slope, the stored mid is kept only if it lies between the aft and
                // forward edges (the two differences share a sign); otherwise the mid becomes
                // their average. Example: aft 2, mid 5 and fwd 1 give (2-5)(5-1) = -12 < 0, so 1.5
                // is returned.
                if (_doubleSlope)
                    if ((_offsetVerticalAftEdge - _offsetVerticalMid) * (_offsetVerticalMid - _offsetVerticalFwdEdge) >= 0)
                        return _offsetVerticalMid;
                    else
                        return 0.5 * (_offsetVerticalAftEdge + _offsetVerticalFwdEdge);
                else
                    return _offsetVerticalMid;
            }
            set { _offsetVerticalMid = value; }
        }

        public double OffsetHorizontalFwdEdge
        {
            get { return _offsetHorizontalMid; }
            set { _offsetHorizontalFwdEdge = value; }
        }

        public bool SlopeBored
        {
            get { return _slopeBored; }
            set { _slopeBored = value; }
        }

        private bool _enabled = true;

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool FixedVerticalOffsetToReferenceLine
        {
            get { return _fixedVerticalOffsetToReferenceLine; }
            set
            {
                // Turning this on zeroes all three vertical offsets; turning it off later leaves
                // them at zero and does not restore the earlier values.
                _fixedVerticalOffsetToReferenceLine = value;
                if (_fixedVerticalOffsetToReferenceLine)
                {
                    _offsetVerticalAftEdge = 0;
                    _offsetVerticalMid = 0;
                    _offsetVerticalFwdEdge = 0;
                }
            }
        }

        public double OilFilmStiffness
        {
            get { return _oilFilmStiffness; }
            set { _oilFilmStiffness = value; }
        }

        public double OilFilmViscosity
        {
            get { return _oilFilmViscosity; }
            set { _oilFilmViscosity = value; }
        }

        public string PressureType
        {
            get { return _pressureOptimizationType.ToString(); }
            // Any string other than the Load name selects Pressure.
            set { _pressureOptimizationType = value == PressureOptimizationType.Load.ToString() ? 
                PressureOptimizationType.Load : PressureOptimizationType.Pressure; }
        }

        /// <summary>
        /// Gets or sets the pressure minimum bound the design must obey.
        /// </summary>
        public double PressureMin
        {
            get { return _pressureMin; }
            set
            {
                // Non-positive input and Load mode both force the bound to 0. The mode is read at
                // the time of setting, so PressureType must be set before the bounds, and changing
                // it later does not clear bounds already stored.
                if (value <= 0 || _pressureOptimizationType == PressureOptimizationType.Load)
                    _pressureMin = 0;
                else
                    _pressureMin = value;
            }
        }
        /// <summary>
        /// Gets or sets the pressure maximum bound the design must obey.
        /// </summary>
        public double PressureMax
        {
            get { return _pressureMax; }
            set
            {
                if (value <= 0 || _pressureOptimizationType == PressureOptimizationType.Load)
                    _pressureMax = 0;
                else
                    _pressureMax = value;
            }
        }

        public bool AllowTilt
        {
            get; set;
        }

        public bool AdjustableOffset
        {
            get; set;
        }

        public double Eccentricity
        {
            get { return _eccentricity; }
            set
            {
                // Stores a positive value capped at half the clearance, else 0. Example: clearance
                // 0.8 and value 0.6 store 0.4. The cap uses the clearance at the time of setting.
                if (value > 0)
                    _eccentricity = value < 0.5*_clearance ? value : 0.5*_clearance;
                else
                    _eccentricity = 0;
            }
        }

        public double StructuralStiffessVerticalAft
        {
            get { return _structuralStiffnessVerticalAft; }
            set { _structuralStiffnessVerticalAft = value; }
        }

        public double StructuralStiffessHorizontal
        {
            get { return _structuralStiffnessHorizontal; }
            set { _structuralStiffnessHorizontal = value; }
        }

        public double AxialStiffnessOfThrustBearing { 
            get { return _axialStiffnessOfThrustBearing; }
            set { _axialStiffnessOfThrustBearing = value; }
        }

        public double LoadMin
        {
            get { return _loadMin; }
            set
            {
                // Mirror of the pressure bounds: load bounds are kept only in Load mode and only
                // when positive.
                if (value <= 0 || _pressureOptimizationType == PressureOptimizationType.Pressure)
                    _loadMin = 0;
                else
                    _loadMin = value;
            }
        }

        public double LoadMax
        {
            get { return _loadMax; }
            set
            {
                if (value <= 0 || _pressureOptimizationType == PressureOptimizationType.Pressure)
                    _loadMax = 0;
                else
                    _loadMax = value;
            }
        }

        public double OffsetBoundMin
        {
            get { return _offsetBoundMin; }
            set
            {
                // The given value is overridden: it becomes 0 when the offset is fixed to the
                // reference line, or the stored mid offset when the stored aft and forward edges
                // are equal and the mid is non-zero. Example: aft = fwd = 0 and mid 0.3 make the
                // bound 0.3 whatever was passed.
                _offsetBoundMin = value;
                if (_fixedVerticalOffsetToReferenceLine)
                    _offsetBoundMin = 0;
                else if (_offsetVerticalAftEdge == _offsetVerticalFwdEdge)
                    if (Math.Abs(_offsetVerticalMid) > 0)
                        _offsetBoundMin = _offsetVerticalMid;
            }
        }
        public double OffsetBoundMax
        {
            get { return _offsetBoundMax; }
            set
            {
                _offsetBoundMax = value;
                if (_fixedVerticalOffsetToReferenceLine)
                    _offsetBoundMax = 0;
                else if (_offsetVerticalAftEdge == _offsetVerticalFwdEdge)
                    if (Math.Abs(_offsetVerticalMid) > 0)
                        _offsetBoundMax = _offsetVerticalMid;
            }
        }

        /// <summary>
        /// Gets the visual extension lines.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="thermalV">The thermal v.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public void GetBearingVisualExtensionLines(UnitQuantity unit, double thermalV, out double[] x, out double[] y)
        {
            GetBearingVisualExtensionLines(unit, thermalV, out x, out y, true);
        }

        /// <summary>
        /// Gets the visual extension lines.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="thermalV">The thermal v.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="vertical">True for vertical, false for horisontal visualizing.</param>
        public void GetBearingVisualExtensionLines(UnitQuantity unit, double thermalV, out double[] x, out double[] y, bool vertical)
        {
            // Builds a three-point line for the aft edge, middle and forward edge. x is in large
            // length units and y in small length units, with thermalV added after conversion, so
            // thermalV must already be in the small display unit.
            x = new double[3];
            y = new double[3];
            // Horizontal drawing uses the mid horizontal offset for all three points, so that line
            // is level.
            var offsetAft = vertical ? OffsetVerticalAftEdge : OffsetHorizontalMid;
            var offsetFwd = vertical ? OffsetVerticalFwdEdge : OffsetHorizontalMid;
            var offsetMid = vertical ? OffsetVerticalMid : OffsetHorizontalMid;
            var clearance = unit.LengthSmallUId(Clearance);
            x[0] = unit.LengthLargeUId(Position);
            y[0] = unit.LengthSmallUId(offsetAft) + thermalV;
            x[1] = unit.LengthLargeUId((Position + 0.5 * Extension));
            y[1] = unit.LengthSmallUId(0.5*(offsetAft + offsetFwd)) + thermalV;
            x[2] = unit.LengthLargeUId((Position + Extension));
            y[2] = unit.LengthSmallUId(offsetFwd) + thermalV;
            // For a vertical double-slope bearing, the middle point moves to the slope change
            // position and takes the mid offset instead of the edge average.
            if (DoubleSlope & vertical)
            {
                x[1] = unit.LengthLargeUId(Position + DistanceFromAftEdgeToSlopeChange);
                y[1] = unit.LengthSmallUId(offsetMid) + thermalV;
            }
            // All points drop by half the converted clearance.
            y[0] -= clearance/2;
            y[1] -= clearance/2;
            y[2] -= clearance/2;

        }

        /// <summary>
        /// Rejects an outer diameter smaller than the inner one and a position of exactly 0; equal
        /// diameters pass.
        /// </summary>
        public bool HasAcceptableInput()
        {
            var hasAcceptableInput = true;
            if (_diamOuter < _diamInner) 
                hasAcceptableInput = false;
            if (_position == 0)
                hasAcceptableInput = false;
            return hasAcceptableInput;
        }

        /// <summary>
        /// Needs a model and a shaft at both ends, and does nothing if either end shaft is tapered
        /// (aft and forward diameters differ). Otherwise the inner diameter is the larger end-shaft
        /// diameter plus the clearance, and the outer is 1.2 times the inner. Example: shafts 600
        /// and 650 with clearance 1 give 651 and 781.2.
        /// </summary>
        public void AdjustBearingDiameters()
        {
            if (_dataModel == null) 
                return;
            var shaftAft = _dataModel.FindShaftAtPosition(_position);
            var shaftFwd = _dataModel.FindShaftAtPosition(_position + _extension);
            if (shaftAft == null || shaftFwd == null) 
                return;
            if (shaftAft.DiamOuterAft != shaftAft.DiamOuterFwd || shaftFwd.DiamOuterAft != shaftFwd.DiamOuterFwd) 
                return;

            // Both shafts passed the cylinder check, so these three steps reduce to the larger of
            // the two shaft diameters.
            var diam = shaftAft.DiamOuterAft > shaftAft.DiamOuterFwd ? shaftAft.DiamOuterAft : shaftAft.DiamOuterFwd;
            diam = diam > shaftFwd.DiamOuterAft ? diam : shaftFwd.DiamOuterAft;
            diam = diam > shaftFwd.DiamOuterFwd ? diam : shaftFwd.DiamOuterFwd;
            _diamInner = diam + _clearance;
            _diamOuter = _diamInner*1.2;
        }

        /// <summary>
        /// Every check runs and can only clear result, so all must hold. The shafts in the new span
        /// must be cylindrical and number at most one, shafts must exist at both ends with matching
        /// diameters, and neither end may fall in another bearing's span. The position must satisfy
        /// 0 &lt;= newPosition &lt; TotalLength - extension; for example, length 10000 and
        /// extension 1000 reject 9000 and above.
        /// </summary>
        internal bool AcceptMoveOperation(double newPosition)
        {
            var result = true;
            var shaftList = _dataModel.FindShaftsBetweenPositions(newPosition, newPosition + _extension);
            foreach (var sh in shaftList)
            {
                if (sh.DiamOuterAft != sh.DiamOuterFwd)
                    result = false;
            } 
            if (shaftList.Count > 1)
                result = false;

            var shaft = _dataModel.FindShaftAtPosition(newPosition);
            var shaftFwd = _dataModel.FindShaftAtPosition(newPosition + _extension);
            // Rejected when no shaft is found at either end.
            if (shaft == null || shaftFwd == null ||
                shaft.DiamOuterAft != shaftFwd.DiamOuterAft || shaft.DiamInner != shaftFwd.DiamInner)
                result = false;

            foreach (var bearing in _dataModel.Bearings)
            {
                // The bearing itself is skipped by Oid; both span bounds are inclusive, so
                // touching spans count as overlap.
                if (bearing._oid != _oid)
                {
                    if ((newPosition >= bearing._position &&
                        newPosition <= bearing._position + bearing._extension) ||
                        (newPosition + _extension >= bearing._position &&
                         newPosition + _extension <= bearing._position + bearing._extension))
                    {
                        result = false;
                    }
                }
            }
            if (newPosition < 0 || newPosition >= _dataModel.TotalLength - _extension)
                result = false;
            return result;
        }

        /// <summary>
        /// Unlike AdjustBearingDiameters, adds twice the clearance to the larger shaft diameter and
        /// sets the outer to 1.1 times the inner. Example: shaft 600/620 and clearance 0.5 give 621
        /// and 683.1. With no shaft found, the diameters stay unchanged.
        /// </summary>
        internal void SetDiameterBasedOnShaft()
        {
            var shaft = _dataModel.FindShaftAtPosition(_position);
            if (shaft != null)
            {
                _diamInner = (shaft.DiamOuterAft > shaft.DiamOuterFwd) ? 
                    shaft.DiamOuterAft + _clearance * 2 : shaft.DiamOuterFwd + _clearance * 2;
                DiamOuter = DiamInner * 1.1;
            }
        }
    }
}
