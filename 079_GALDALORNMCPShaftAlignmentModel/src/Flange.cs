/*
 * Models a flange element on top of Shaft, adding inner-diameter checks, flange optimization
 * limits at up to five bending-moment and shear-force points, the weight of a turning wheel, and
 * gap/sag pairing between flanges. Most setters validate only when
 * ObjectXMLSerializerHelper.IsSerializing is false: deserialization assigns stored values without
 * checks, while edits with bad input throw NmcpException. When a data model is attached, some
 * setters reach into it. The inner diameters are checked against the forward shaft at PositionFwd,
 * SetFlangeLimits clears the flag on the other flanges, and GapSagMeasuredPairedFlange copies its
 * value to a partner flange. The nested converter gates the fifth point's moment and force on
 * NumberOfPoints and SetFlangeLimits.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using GALDALOR.NMCP.WorkflowManager.Models;

#pragma warning disable CS1591

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class Flange : Shaft
    {
        #region Private fields

        private const string FlangeDefaultDescription = "Flange";

        /// <summary>
        /// Aft and forward inner diameters. Outside serialization, each inner-diameter setter
        /// writes the same value to both fields, so they stay equal after any checked edit.
        /// </summary>
        private Length _diameterInner = new Length();
        private Length _diameterInnerFwd = new Length();
        /// <summary>
        /// When false, the flange bending-moment and shear-force limits are left out of the
        /// solution; at most one flange in the model should hold true.
        /// </summary>
        private bool _setFlangeLimits;
        /// <summary>
        /// Starts at the first entry of SaUtilities.NumberOfPoints; the constructors assign the
        /// same entry again.
        /// </summary>
        private string _numberOfPoints = SaUtilities.NumberOfPoints[0];

        /// <summary>
        /// One bending moment per limit point, paired by index with _shearForce1 to _shearForce5
        /// below.
        /// </summary>
        private MomentOfForce _bendingMoment1 = new MomentOfForce();
        private MomentOfForce _bendingMoment2 = new MomentOfForce();
        private MomentOfForce _bendingMoment3 = new MomentOfForce();
        private MomentOfForce _bendingMoment4 = new MomentOfForce();
        private MomentOfForce _bendingMoment5 = new MomentOfForce();

        private Force _shearForce1 = new Force();
        private Force _shearForce2 = new Force();
        private Force _shearForce3 = new Force();
        private Force _shearForce4 = new Force();
        private Force _shearForce5 = new Force();

        private Mass _weightOfTurningWheel = new Mass();

        /// <summary>
        /// Defaults to true, so a new flange refers its gap and sag to the paired flange.
        /// </summary>
        private bool _gapSagMeasuredPairedFlange = true;
        #endregion

        /// <summary>
        /// The outer diameters are assigned before the inner ones because the inner setters reject
        /// any value that is not below the current outer diameters. With 1.2 m outer diameters, the
        /// 0.0 m inner diameters pass every check.
        /// </summary>
        public Flange()
        {
            _numberOfPoints = SaUtilities.NumberOfPoints[0];
            Description = FlangeDefaultDescription;
            Length = new Length(0.135);
            DiameterOuterAft = new Length(1.2);
            DiameterOuterFwd = new Length(1.2);
            DiameterInner = new Length(0.0);
            DiameterInnerFwd = new Length(0.0);
            Type = ShaftTypeEnum.Flange.ToString();
            Oid = Guid.NewGuid(); // Used in schema v2.0.N
        }

        /// <summary>
        /// Uses one outer diameter for both ends and one inner diameter for both inner values. A
        /// diamInner that is not below diamOuter, or is negative, makes the inner setter throw
        /// NmcpException unless serialization is in progress.
        /// </summary>
        public Flange(double length, double diamOuter, double diamInner)
        {
            _numberOfPoints = SaUtilities.NumberOfPoints[0];
            Description = FlangeDefaultDescription;
            Length = new Length(length);
            DiameterOuterAft = new Length(diamOuter);
            DiameterOuterFwd = new Length(diamOuter);
            DiameterInner = new Length(diamInner);
            DiameterInnerFwd = new Length(diamInner);
            Type = ShaftTypeEnum.Flange.ToString();
            Oid = Guid.NewGuid(); // Used in schema v2.0.N
        }

        /// <summary>
        /// Copy the conditional elements from a shaft element
        /// </summary>
        /// <param name="s">shaft element</param>
        public void CopyConditionInputFrom(Shaft s)
        {
            // Appends to the existing conditions without clearing them, so calling this twice
            // duplicates the entries. Each item is cast to ConditionDependentPropertiesShaft, so
            // an item of another type throws InvalidCastException.
            foreach (var c in s.ConditionInputBase)
                conditionalInput.Add((ConditionDependentPropertiesShaft)c);
        }
        #region Public properties

        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        [DisplayName("DiameterInner")]
        [Description("Inner diameter of element")]
        public override Length DiameterInner
        {
            get { return _diameterInner; }
            set {
                // Checks run in order: non-negative, below 1000 m, below both outer diameters of
                // this flange, and below the aft outer diameter of the shaft that starts at this
                // flange's forward end.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("DiameterInner should be greater than or equal to zero");
                    }

                    if (value >= 1000*Length.Meter)
                    {
                        throw new NmcpException("DiameterInner should be smaller than 1000");
                    }

                    // For example, with DiameterOuterAft 1.2 m and DiameterOuterFwd 1.0 m, a value
                    // of 1.0 m is rejected by the forward comparison.
                    if (value >= DiameterOuterAft || value >= DiameterOuterFwd)
                    {
                        throw new NmcpException("DiameterInner should be smaller than DiameterOuter");
                    }

                    if (_dataModel != null)
                    {
                        // The check against the adjoining shaft runs only when a data model is
                        // attached and a shaft is found at PositionFwd.Amount; otherwise it is
                        // skipped.
                        var matchingElement = _dataModel.FindFwdShaftAtPosition(PositionFwd.Amount);
                        if (matchingElement != null && value >= matchingElement.DiameterOuterAft)
                        {
                            throw new NmcpException("DiameterInner should be smaller than DiameterOuterAft of fwd shaft.");
                        }
                    }
                    // Both fields are written so the flange shows one inner diameter at both ends.
                    _diameterInner = value;
                    _diameterInnerFwd = value; //set the value to the fwd as well visible at the flanges
                }
                else{
                    // During serialization the value is stored without checks and only the aft
                    // field is written.
                    _diameterInner = value;
                }
            }
        }

        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        [DescriptionAttribute("Forward outer diameter of element")]
        [ReadOnly(true)]
        public override Length DiameterOuterFwd
        {
            get => base.DiameterOuterFwd;
            set => base.DiameterOuterFwd = value;
        }

        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        [Description("Forward inner diameter of element")]
        public override Length DiameterInnerFwd
        {
            // Reads the aft field. Outside serialization both setters write the same value to both
            // fields, so this returns the last checked inner diameter.
            get { return _diameterInner; }
            set {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("DiameterInnerFwd should be greater than or equal to zero");
                    }

                    if (value >= 1000*Length.Meter)
                    {
                        throw new NmcpException("DiameterInnerFwd should be smaller than 1000");
                    }

                    // Only the forward outer diameter is compared here, while DiameterInner checks
                    // both outer diameters.
                    if (value >= DiameterOuterFwd)
                    {
                        throw new NmcpException("DiameterInnerFwd should be smaller than DiameterOuterFwd");
                    }

                    if (_dataModel != null)
                    {
                        var matchingElement = _dataModel.FindFwdShaftAtPosition(PositionFwd.Amount);
                        if (matchingElement != null && value >= matchingElement.DiameterOuterAft)
                        {
                            throw new NmcpException("DiameterInnerFwd should be smaller than DiameterOuterAft of fwd shaft.");
                        }
                    }
                    // Mirrors DiameterInner: the value goes into both fields so the aft and
                    // forward inner diameters match.
                    _diameterInnerFwd = value;
                    _diameterInner = value; //set the respective element at the fwd element to this value! 
                }
                else
                {
                    _diameterInnerFwd = value;
                }
            }
        }

        /// <summary>
        /// A flange counts as open when any of its condition entries has GapSag set. With no
        /// condition entries it returns false.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                for (int c = 0; c < conditionalInput.Count; c++)
                {
                    if (conditionalInput[c].GapSag) return true;
                }
                return false;
            }
        }

        #region Optimization data
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationFlangeTypeConverter))]
        [SaDisplayFormat(UnitName = "Bending moment")]
        [Description("Thrust flange diagram - Bending moment 1" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public MomentOfForce BendingMoment1
        {
            get { return _bendingMoment1; }
            set {
                    // The new value is stored only when the current field is non-null and differs
                    // from it; otherwise the assignment leaves the field unchanged. The same rule
                    // applies to every optimization-data setter below.
                    if (_bendingMoment1 != null && _bendingMoment1 != value)
                    {
                        _bendingMoment1 = value;
                    }
            }
        }

        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationFlangeTypeConverter))]
        [SaDisplayFormat(UnitName = "Bending moment")]
        [Description("Thrust flange diagram - Bending moment 2" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public MomentOfForce BendingMoment2
        {
            get { return _bendingMoment2; }
            set {
                    if (_bendingMoment2 != null && _bendingMoment2 != value)
                    {
                        _bendingMoment2 = value;
                    }
            }
        }

        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationFlangeTypeConverter))]
        [SaDisplayFormat(UnitName = "Bending moment")]
        [Description("Thrust flange diagram - Bending moment 3" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public MomentOfForce BendingMoment3
        {
            get { return _bendingMoment3; }
            set {
                    if (_bendingMoment3 != null && _bendingMoment3 != value)
                    {
                        _bendingMoment3 = value;
                    }
            }
        }

        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationFlangeTypeConverter))]
        [SaDisplayFormat(UnitName = "Bending moment")]
        [Description("Thrust flange diagram - Bending moment 4" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public MomentOfForce BendingMoment4
        {
            get { return _bendingMoment4; }
            set {
                    if (_bendingMoment4 != null && _bendingMoment4 != value)
                    {
                        _bendingMoment4 = value;
                    }
            }
        }
        /// <summary>
        /// Uses NumberOfPointsFive instead of OptimizationFlangeTypeConverter, so whether this
        /// fifth point can be converted from input depends on NumberOfPoints and SetFlangeLimits.
        /// </summary>
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(NumberOfPointsFive))]
        [SaDisplayFormat(UnitName = "Bending moment")]
        [Description("Thrust flange diagram - Bending moment 5" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public MomentOfForce BendingMoment5
        {
            get { return _bendingMoment5; }
            set
            {
                if (_bendingMoment5 != null && _bendingMoment5 != value)
                {
                    _bendingMoment5 = value;
                }
            }
        }

        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationFlangeTypeConverter))]
        [DisplayName("F+G 1")]
        [SaDisplayFormat(UnitName = "Forces and loads")]
        [Description("Thrust flange diagram - Shear force[F] and weight of turning wheel[G] at point #1" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public Force ShearForce1
        {
            get { return _shearForce1; }
            set {
                    if (_shearForce1 != null && _shearForce1 != value)
                    {
                        _shearForce1 = value;
                    }
            }
        }

        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationFlangeTypeConverter))]
        [SaDisplayFormat(UnitName = "Forces and loads")]
        [DisplayName("F+G 2")]
        [Description("Thrust flange diagram - Shear force[F] and weight of turning wheel[G] at point #2" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public Force ShearForce2
        {
            get { return _shearForce2; }
            set {
                    if (_shearForce2 != null && _shearForce2 != value)
                    {
                        _shearForce2 = value;
                    }
            }
        }

        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationFlangeTypeConverter))]
        [SaDisplayFormat(UnitName = "Forces and loads")]
        [DisplayName("F+G 3")]
        [Description("Thrust flange diagram - Shear force[F] and weight of turning wheel[G] at point #3" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public Force ShearForce3
        {
            get { return _shearForce3; }
            set {
                    if (_shearForce3 != null && _shearForce3 != value)
                    {
                        _shearForce3 = value;
                    }
            }
        }

        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationFlangeTypeConverter))]
        [SaDisplayFormat(UnitName = "Forces and loads")]
        [DisplayName("F+G 4")]
        [Description("Thrust flange diagram - Shear force[F] and weight of turning wheel[G] at point #4" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public Force ShearForce4
        {
            get { return _shearForce4; }
            set {
                    if (_shearForce4 != null && _shearForce4 != value)
                    {
                        _shearForce4 = value;
                    }
            }
        }
        /// <summary>
        /// Like BendingMoment5, this fifth point is governed by NumberOfPointsFive.
        /// </summary>
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(NumberOfPointsFive))]
        [SaDisplayFormat(UnitName = "Forces and loads")]
        [DisplayName("F+G 5")]
        [Description("Thrust flange diagram - Shear force[F] and weight of turning wheel[G] at point #5" + "\n" +
                     "Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence.")]
        public Force ShearForce5
        {
            get { return _shearForce5; }
            set
            {
                if (_shearForce5 != null && _shearForce5 != value)
                {
                    _shearForce5 = value;
                }
            }
        }
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(NumberOfPointsConverter))]
        [Browsable(true)]        
        [DisplayName("\r\r\r\r\rNumberOfPoints")]
        [Description("Number of flange bending moment and shear force limitations")]
        public string NumberOfPoints
        {
            get { return _numberOfPoints; }
            set
            {
                // A value rejected by NumberOfPointsConverter.ValidateValue throws only outside
                // serialization. During serialization it is dropped, and the previous value stays.
                if (NumberOfPointsConverter.ValidateValue(value))
                    _numberOfPoints = value;
                else if (!ObjectXMLSerializerHelper.IsSerializing)
                    throw new NmcpException("Not valid number of points value");
            }
        }

        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationFlangeTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass")]
        [Description("Weight Of Turning Wheel.")]
        public Mass WeightOfTurningWheel
        {
            get { return _weightOfTurningWheel; }
            set {
                    if (_weightOfTurningWheel != null && _weightOfTurningWheel != value)
                    {
                        _weightOfTurningWheel = value;
                    }
            }
        }
        /// <summary>
        /// Defines if flange bending moment and shear force limits are set. if 'false' flange limits will not be
        /// taken into consideration during the solution procdure.
        /// </summary>
        [Category("\r\rOptimization data")]
        [Description("Set flange bending moment and shear force limitations")]
        public bool SetFlangeLimits
        {
            get { return _setFlangeLimits; }
            set {
                // The clearing of other flanges happens only outside serialization, with a data
                // model present, and when the value actually changes. In every case the final
                // assignment below still runs.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (DataModel != null)
                    {
                        if (_setFlangeLimits != value)
                        {
                            if (value)
                                //the first fwd-most flange with the SetFlangeLimits property set to true, will
                                //cause all other setFlangeLimits to false. This is caused by the fact the optimizer
                                //can manage applying one flange properly. The opitmizer might give conflicting results
                                //if more flanges arer set to active
                            {
                                // Clearing runs the same setter on each flange with false, so it
                                // does not recurse further. This flange is cleared too, then
                                // receives true from the final assignment, which leaves it as the
                                // only flange with limits set.
                                foreach (Shaft s in DataModel.Elements)
                                {
                                    if (s is Flange)
                                    {
                                        (s as Flange).SetFlangeLimits = false;
                                    }
                                }
                            }
                        }
                    }
                }
                _setFlangeLimits = value;
            }
        }

        #endregion

        #region LayoutConditions
        [Category("\r\r\r\rCondition dependent")]
        [Description("This parameter applies to flange couplings with shaft element(s) in between. " +
                        "When set to 'True', the gap and sag calculation refers to the paired flanges. " +
                         "If set to 'False', the calculation refers to the two elements adjacent to the open position.")]
        [TypeConverter(typeof(FlangeGapSapRferenceConverter))]
        public bool GapSagMeasuredPairedFlange
        {
            get { return _gapSagMeasuredPairedFlange; }
            set
            {
                // The value is stored before propagation, so it is kept even when no partner
                // flange is found.
                _gapSagMeasuredPairedFlange = value;
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (DataModel != null)
                    {
                        // Counts the flanges positioned before this flange's forward end. For a
                        // flange whose Position lies before its PositionFwd, this includes the
                        // flange itself.
                        var flanges = DataModel.ElementsByPosition.OfType<Flange>()
                            .Where(s => s.Position < PositionFwd).ToList();
                        // An odd count marks this flange as the first of a pair. For example,
                        // setting the first of two flanges counts 1 and copies the value to its
                        // partner. The partner then counts 2, an even number, so the recursion
                        // stops there.
                        if (flanges.Any() && flanges.Count % 2 == 1)
                        {
                            // The partner is the first flange in ElementsByPosition order whose
                            // Position lies beyond this flange's forward end, less 0.1 mm of
                            // tolerance, so a flange starting exactly at PositionFwd still
                            // matches.
                            var closestFlange = DataModel.ElementsByPosition.OfType<Flange>()
                                .FirstOrDefault(s => s.Position > PositionFwd - 0.1 * Length.Millimeter);
                            if (closestFlange != null)
                            {
                                closestFlange.GapSagMeasuredPairedFlange = value;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Converter attached to the fifth bending moment and shear force. CanConvertFrom returns
        /// true only for a Flange with a data model, NumberOfPoints equal to the second entry of
        /// SaUtilities.NumberOfPoints, and SetFlangeLimits true. Any other instance or state
        /// returns false.
        /// </summary>
        private sealed class NumberOfPointsFive : SaTypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                var element = context.Instance as Flange;
                if (element != null)
                {
                    if (element.DataModel == null)
                        return false;
                    if (element.NumberOfPoints == SaUtilities.NumberOfPoints[1] && element.SetFlangeLimits)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }
    }
}
