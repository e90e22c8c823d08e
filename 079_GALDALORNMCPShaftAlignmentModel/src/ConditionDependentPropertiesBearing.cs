/*
 * Holds one bearing's values for one operating condition: wear, vertical and horizontal thermal
 * expansion, hull deflection, a reaction-point position correction and a vertical offset
 * correction. Clone copies them onto a new instance for another condition and owner, and Wear
 * rejects negative amounts. Setting PositionReactionPointCorrection on an owned Bearing outside
 * XML serialization checks the value against the bearing's extensions. It also recomputes
 * VerticalOffsetCorrection from the offset slope to a neighbour in DataModel.Current.Bearings that
 * touches it end to end, so the owner and that list must be set up first.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class ConditionDependentPropertiesBearing : ConditionDependentProperties
    {
        #region Data Members

        /// <summary>
        /// Every value starts as a default Length, so an unset condition holds defaults rather than
        /// null.
        /// </summary>
        private Length _wear = new Length();
        private Length _thermalExpansionVertical = new Length();
        private Length _thermalExpansionHorizontal = new Length();
        private Length _hullDeflection = new Length();
        private Length _positionReactionPointCorrection = new Length();
        private Length _verticalOffsetCorrection = new Length();
        #endregion

        #region Constructor

        /// <summary>
        /// Leaves OperatingCondition and Owner unset, so PositionReactionPointCorrection skips its
        /// checks until an Owner is assigned.
        /// </summary>
        public ConditionDependentPropertiesBearing()
        {
        }

        /// <summary>
        /// Sets the owner before any property, so later PositionReactionPointCorrection assignments
        /// are validated against it.
        /// </summary>
        public ConditionDependentPropertiesBearing(OperatingCondition oc, ModelElementBase b)
        {
            OperatingCondition = oc;
            Owner = b;
        }
        #endregion

        #region Override Clone

        /// <summary>
        /// Initializer order matters here. PositionReactionPointCorrection is assigned before
        /// VerticalOffsetCorrection, so any correction the setter recomputes for the new owner is
        /// then replaced by this instance's VerticalOffsetCorrection.
        /// </summary>
        public override ConditionDependentProperties Clone(OperatingCondition oc, ModelElementBase s)
        {
            return new ConditionDependentPropertiesBearing(oc, s)
            {
                Wear = Wear,
                ThermalExpansionVertical = ThermalExpansionVertical,
                ThermalExpansionHorizontal = ThermalExpansionHorizontal,
                PositionReactionPointCorrection = PositionReactionPointCorrection,
                HullDeflection = HullDeflection,
                VerticalOffsetCorrection = VerticalOffsetCorrection
            };

        }
        #endregion

        #region Public Properties 

        #region Wear

        public Length Wear
        {
            get
            {
                return _wear;
            }
            set
            {
                // Null is accepted and stored; only a negative Amount is rejected with
                // ArgumentException.
                if (value != null && value.Amount < 0)
                {
                    throw new ArgumentException("Bearing Wear must be greater or equal than zero.");
                }
                else
                {
                    _wear = value;
                }
            }
        }

        #endregion

        #region ThermalExpansionVertical

        public Length ThermalExpansionVertical
        {
            get
            {
                return _thermalExpansionVertical;
            }
            set
            {
                _thermalExpansionVertical = value;
            }
        }
        #endregion

        #region ThermalExpansionHorizontal

        public Length ThermalExpansionHorizontal
        {
            get
            {
                return _thermalExpansionHorizontal;
            }
            set
            {
                _thermalExpansionHorizontal = value;
            }
        }
        #endregion

        #region HullDeflection

        public Length HullDeflection
        {
            get
            {
                return _hullDeflection;
            }
            set
            {
                _hullDeflection = value;
            }
        }
        #endregion

        #region PositionReactionPointCorrection

        public Length PositionReactionPointCorrection
        {
            get
            {
                return _positionReactionPointCorrection;
            }
            set
            {
                // Range checks and the VerticalOffsetCorrection recalculation run only outside XML
                // serialization, with a Bearing owner and a non-null value. In every other case
                // the value is stored unchecked below.
                if (!ObjectXMLSerializerHelper.IsSerializing && Owner is Bearing && value != null)
                {
                    Bearing bearing = Owner as Bearing;
                    // The allowed range runs from -AftExtension to +FwdExtension by Amount. With
                    // 0.2 aft and 0.3 forward, -0.25 and 0.35 throw, while -0.2 and 0.3 pass.
                    if (value.Amount < 0 && Math.Abs(value.Amount) > bearing.AftExtension.Amount)
                    {
                        throw new NmcpException("PositionReactionPointCorrection should be in the range of AftExtension and FwdExtension");
                    }
                    if (value.Amount > 0 && Math.Abs(value.Amount) > bearing.FwdExtension.Amount)
                    {
                        throw new NmcpException("PositionReactionPointCorrection should be in the range of AftExtension and FwdExtension");
                    }
                    // Stored before the neighbour search so that the early return for index 0
                    // still keeps the new value; the correction itself is left unchanged in that
                    // case.
                    _positionReactionPointCorrection = value;
                    // The lookups treat Index as one-based in DataModel.Current.Bearings:
                    // [bearingIndex] is the next bearing and [bearingIndex - 2] the previous one.
                    int bearingIndex = bearing.Index;

                    bool isFirstIndexOfLastBearing = false;
                    bool isSecondIndexOfLastBearing = false;
                    double correctionAmount = 0;
                    // With a single bearing in the model, neither flag is set and the correction
                    // becomes 0.
                    if (DataModel.Current.Bearings.Count > 1)
                    {
                        if (bearingIndex == 0)
                        {
                            return;
                        }
                        if (bearingIndex == 1)
                        {
                            // Flags the first bearing when its forward end meets the next
                            // bearing's aft end within 1e-10.
                            if (Math.Abs((bearing.Position.Amount + bearing.FwdExtension.Amount) - (DataModel.Current.Bearings[bearingIndex].Position.Amount - DataModel.Current.Bearings[bearingIndex].AftExtension.Amount)) < 1e-10)
                            {
                                isFirstIndexOfLastBearing = true;
                            }
                        }
                        else if (bearingIndex == (DataModel.Current.Bearings.Count))
                        {
                            // For the last bearing in the model, flags it when its aft end meets
                            // the previous bearing's forward end.
                            if (Math.Abs((bearing.Position.Amount - bearing.AftExtension.Amount) - (DataModel.Current.Bearings[bearingIndex - 2].Position.Amount + DataModel.Current.Bearings[bearingIndex - 2].FwdExtension.Amount)) < 1e-10)
                            {
                                isSecondIndexOfLastBearing = true;
                            }
                        }
                        else
                        {
                            // Bearings in between test both neighbours, so both flags can be set.
                            if (Math.Abs((bearing.Position.Amount + bearing.FwdExtension.Amount) - (DataModel.Current.Bearings[bearingIndex].Position.Amount - DataModel.Current.Bearings[bearingIndex].AftExtension.Amount)) < 1e-10)
                            {
                                isFirstIndexOfLastBearing = true;
                            }
                            if (Math.Abs((bearing.Position.Amount - bearing.AftExtension.Amount) - (DataModel.Current.Bearings[bearingIndex - 2].Position.Amount + DataModel.Current.Bearings[bearingIndex - 2].FwdExtension.Amount)) < 1e-10)
                            {
                                isSecondIndexOfLastBearing = true;
                            }
                        }
                    }
                    // A positive shift uses the slope to the next bearing when they touch and
                    // otherwise falls back to the previous one, while a negative shift prefers the
                    // previous bearing. The correction is the shift times offset difference over
                    // position difference: 0.1 * (2.0 - 1.0) / (5.0 - 4.0) = 0.1.
                    if (_positionReactionPointCorrection.Amount > 0)
                    {
                        if (isFirstIndexOfLastBearing)
                        {
                            correctionAmount = _positionReactionPointCorrection.Amount * (DataModel.Current.Bearings[bearingIndex].OffsetVertical.Amount - bearing.OffsetVertical.Amount) / (DataModel.Current.Bearings[bearingIndex].Position.Amount - bearing.Position.Amount);
                        }
                        else if (isSecondIndexOfLastBearing)
                        {
                            correctionAmount = _positionReactionPointCorrection.Amount * (DataModel.Current.Bearings[bearingIndex - 2].OffsetVertical.Amount - bearing.OffsetVertical.Amount) / (DataModel.Current.Bearings[bearingIndex - 2].Position.Amount - bearing.Position.Amount);
                        }
                    }
                    else if (_positionReactionPointCorrection.Amount < 0)
                    {
                        if (isSecondIndexOfLastBearing)
                        {
                            correctionAmount = _positionReactionPointCorrection.Amount * (DataModel.Current.Bearings[bearingIndex - 2].OffsetVertical.Amount - bearing.OffsetVertical.Amount) / (DataModel.Current.Bearings[bearingIndex - 2].Position.Amount - bearing.Position.Amount);
                        }
                        else if (isFirstIndexOfLastBearing)
                        {
                            correctionAmount = _positionReactionPointCorrection.Amount * (DataModel.Current.Bearings[bearingIndex].OffsetVertical.Amount - bearing.OffsetVertical.Amount) / (DataModel.Current.Bearings[bearingIndex].Position.Amount - bearing.Position.Amount);
                        }
                    }
                    // Overwrites any earlier VerticalOffsetCorrection, and sets 0 when the bearing
                    // touches no neighbour.
                    _verticalOffsetCorrection = new Length(correctionAmount);
                }
                // Reached on every path except the index-0 return, which has already stored the
                // value.
                _positionReactionPointCorrection = value;
            }
        }
        #endregion

        #region VerticalOffsetCorrection

        public Length VerticalOffsetCorrection
        {
            get
            {
                return _verticalOffsetCorrection;
            }
            set
            {
                _verticalOffsetCorrection = value;
            }
        }
        #endregion

        #endregion

    }
}
