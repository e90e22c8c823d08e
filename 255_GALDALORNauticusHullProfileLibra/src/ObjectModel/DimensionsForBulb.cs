/*
 * Holds the cross-section sizes of a bulb profile: web height and thickness, bulb width C, square
 * height A, four radii, a neck angle, and additional and reinforced flange values. Each size lives
 * in a mutable unit-value object that two parallel property sets read and write: typed
 * Length/Angle in meters and radians, and plain doubles in millimeters and degrees. Each bulb,
 * additional and reinforced setter raises the inherited DimensionIsUpdated flag. The flange width
 * and thickness overrides always read zero. Constructors take explicit sizes or fill defaults from
 * a height table, and copying, cloning and interpolation between two profiles all go through these
 * same values.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    public class DimensionsForBulb : DimensionBaseImplementation
    {
        /// <summary>
        /// Bulb geometry storage. The readonly objects are never replaced here, only mutated
        /// through their unit accessors, so the typed and the millimeter properties below always
        /// see one shared value. Each starts at zero.
        /// </summary>
        internal readonly ProfileFastUnits.PfLengthValue BulbWidthCLengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfLengthValue BulbSquareHeightALengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfLengthValue BulbNoseRadiusLengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfLengthValue BulbToWebInnerRadiusLengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfLengthValue BulbToWebOuterRadiusLengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfLengthValue BulbWebEndRadiusLengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfAngleValue BulbNeckAngleValue = new ProfileFastUnits.PfAngleValue(0);

        /// <summary>
        /// Plain flange storage, set to zero on construction and copied between bulbs, but the
        /// public flange overrides further down ignore it and always report zero.
        /// </summary>
        private readonly ProfileFastUnits.PfLengthValue flangeWidthLengthValue = new ProfileFastUnits.PfLengthValue(0);
        private readonly ProfileFastUnits.PfLengthValue flangeThicknessLengthValue = new ProfileFastUnits.PfLengthValue(0);
        /// <summary>
        /// Copied in cubic meters by CopyFrom; no other line in this file reads or writes it.
        /// </summary>
        private readonly ProfileFastUnits.PfSecModValue tableZmoduleWithStandardPlateValue = new ProfileFastUnits.PfSecModValue(0);

        /// <summary>
        /// Extra flange sizes, stored like the bulb sizes and exposed through both a typed and a
        /// millimeter property.
        /// </summary>
        internal readonly ProfileFastUnits.PfLengthValue AddFlangeWidthLengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfLengthValue AddFlangeThicknessLengthValue = new ProfileFastUnits.PfLengthValue(0);

        /// <summary>
        /// Reinforcement sizes. Unlike the others they have only millimeter accessors and no typed
        /// Length property.
        /// </summary>
        internal readonly ProfileFastUnits.PfLengthValue ReinforcedWebHeightLengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfLengthValue ReinforcedWebThicknessLengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfLengthValue ReinforcedFlangeWidthLengthValue = new ProfileFastUnits.PfLengthValue(0);
        internal readonly ProfileFastUnits.PfLengthValue ReinforcedFlangeThicknessLengthValue = new ProfileFastUnits.PfLengthValue(0);


        /// <summary>
        /// Leaves every size at its zero initializer. CopyThis and GetAverageBetweenThisAnd start
        /// from this constructor and then fill values in.
        /// </summary>
        public DimensionsForBulb()
        {
            RussianCode = string.Empty;
        }

        /// <summary>
        /// Generates initialized bulb profile dimensions 
        /// </summary>
        public DimensionsForBulb(double profileHeightInMilliMeter, double webThicknessInMilliMeter, double cdimInMilliMeter,
                                 double adimInMilliMeter, double radi1InMilliMeter, double radi2InMilliMeter, double radi3InMilliMeter, double radi4InMilliMeter, double bulbAngleInDegrees,
                                 string russianCode = "")
        {
            // Writes the raw millimeter and degree inputs straight into the value objects,
            // bypassing the flag-raising properties, so DimensionIsUpdated has to be set by hand
            // at the end. radi1 to radi4 map to nose, web-inner, web-outer and web-end radius.
            ProfileHeightLengthValue.ValueInMillimeter = profileHeightInMilliMeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMilliMeter;
            // Assigning a number here relies on an implicit conversion that puts a new zero value
            // object into the readonly field, which the language allows only inside a constructor.
            flangeWidthLengthValue = 0;
            flangeThicknessLengthValue = 0;            
            BulbWidthCLengthValue.ValueInMillimeter = cdimInMilliMeter;
            BulbSquareHeightALengthValue.ValueInMillimeter = adimInMilliMeter;
            BulbNoseRadiusLengthValue.ValueInMillimeter = radi1InMilliMeter;
            BulbToWebInnerRadiusLengthValue.ValueInMillimeter = radi2InMilliMeter;
            BulbToWebOuterRadiusLengthValue.ValueInMillimeter = radi3InMilliMeter;
            BulbWebEndRadiusLengthValue.ValueInMillimeter = radi4InMilliMeter;
            BulbNeckAngleValue.ValueInDegrees = bulbAngleInDegrees;          
            RussianCode = russianCode;          
            DimensionIsUpdated = true;
        }


        /// <summary>
        /// Generates initialized bulb profile dimensions 
        /// </summary>
        [Obsolete]
        public DimensionsForBulb(Length hw, Length tw, Length c, Length a,
            Length radi1, Length radi2, Length radi3, Length radi4, Angle bulbAngle, SectionModulus standardPlateZ, string russianCode = "")
        {
            // Goes through the typed properties, so Length amounts are read as meters and the
            // angle as radians, and each setter raises DimensionIsUpdated. Of the constructors
            // shown, only this one also sets the standard-plate section modulus.
            ProfileHeight = hw;
            WebThickness = tw;
            BulbWidthC = c;
            BulbSquareHeightA = a;
            BulbNoseRadius = radi1;
            BulbToWebInnerRadius = radi2;
            BulbToWebOuterRadius = radi3;
            BulbWebEndRadius = radi4;
            BulbNeckAngle = bulbAngle;
            TableZmoduleWithStandardPlate = standardPlateZ;
            RussianCode = russianCode;
        }

        public DimensionsForBulb(double profileHeightInMilliMeter, double webThicknessInMilliMeter)
        {
            RussianCode = string.Empty;
            // Only height and web thickness are given; the rest comes from the default table in
            // SetupDefaultHpBulbSize.
            SetupDefaultHpBulbSize(profileHeightInMilliMeter, webThicknessInMilliMeter);
        }

        public DimensionsForBulb(Length hw, Length tw)
        {
            RussianCode = string.Empty;
            // Length amounts are in meters, matching the ValueInMeter setters, so 0.2 m becomes
            // 200 mm before the table lookup.
            var hwMilliMeter = hw.Amount * 1000.0;
            var twMilliMeter = tw.Amount * 1000.0;
            SetupDefaultHpBulbSize(hwMilliMeter, twMilliMeter);
        }

        #region Object model properties

        /// <summary>
        /// Each typed getter builds a new Length from the stored meters on every call. Each setter
        /// stores value.Amount as meters and flags the dimension as changed.
        /// </summary>
        [XmlIgnore]
        public Length BulbWidthC
        {
            get { return new Length(BulbWidthCLengthValue.ValueInMeter); }
            set {                
                BulbWidthCLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length BulbSquareHeightA
        {
            get { return new Length(BulbSquareHeightALengthValue.ValueInMeter); }
            set {
                BulbSquareHeightALengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length BulbNoseRadius
        {
            get { return new Length(BulbNoseRadiusLengthValue.ValueInMeter); }
            set {
                BulbNoseRadiusLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length BulbToWebInnerRadius
        {
            get { return new Length(BulbToWebInnerRadiusLengthValue.ValueInMeter); }
            set
            {
                BulbToWebInnerRadiusLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length BulbToWebOuterRadius
        {
            get { return new Length(BulbToWebOuterRadiusLengthValue.ValueInMeter); }
            set
            {
                BulbToWebOuterRadiusLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length BulbWebEndRadius
        {
            get { return new Length(BulbWebEndRadiusLengthValue.ValueInMeter); }
            set {                
                BulbWebEndRadiusLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Angle amounts are taken as radians here, while BulbNeckAngleInDegrees reads the same
        /// object in degrees.
        /// </summary>
        [XmlIgnore]
        public Angle BulbNeckAngle
        {
            get { return new Angle(BulbNeckAngleValue.ValueInRadians); }
            set {                
                BulbNeckAngleValue.ValueInRadians = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length AdditionalFlangeWidth
        {
            get { return new Length(AddFlangeWidthLengthValue.ValueInMeter); }
            set {
                AddFlangeWidthLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length AdditionalFlangeThickness
        {
            get { return new Length(AddFlangeThicknessLengthValue.ValueInMeter); }
            set {
                AddFlangeThicknessLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }


        #endregion

        #region Access via double
        /// <summary>
        /// Millimeter view of the same objects the typed properties use, so setting BulbWidthC to
        /// 0.03 m reads back here as 30. Each setter also raises DimensionIsUpdated.
        /// </summary>
        public double BulbWidthCInMillimeter
        {
            get { return BulbWidthCLengthValue.ValueInMillimeter; }
            set
            {
                BulbWidthCLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double BulbSquareHeightAInMillimeter
        {
            get { return BulbSquareHeightALengthValue.ValueInMillimeter; }
            set
            {
                BulbSquareHeightALengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double BulbNoseRadiusInMillimeter
        {
            get { return BulbNoseRadiusLengthValue.ValueInMillimeter; }
            set
            {
                BulbNoseRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double BulbToWebInnerRadiusInMillimeter
        {
            get { return BulbToWebInnerRadiusLengthValue.ValueInMillimeter; }
            set
            {
                BulbToWebInnerRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double BulbToWebOuterRadiusInMillimeter
        {
            get { return BulbToWebOuterRadiusLengthValue.ValueInMillimeter; }
            set
            {
                BulbToWebOuterRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double BulbWebEndRadiusInMillimeter
        {
            get { return BulbWebEndRadiusLengthValue.ValueInMillimeter; }
            set
            {
                BulbWebEndRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Degree view of the neck angle; 30 here equals about 0.5236 through BulbNeckAngle.
        /// </summary>
        public double BulbNeckAngleInDegrees
        {
            get { return BulbNeckAngleValue.ValueInDegrees; }
            set
            {
                BulbNeckAngleValue.ValueInDegrees = value;
                DimensionIsUpdated = true;
            }
        }

        public double AdditionalFlangeWidthInMillimeter
        {
            get { return AddFlangeWidthLengthValue.ValueInMillimeter; }
            set
            {
                AddFlangeWidthLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double AdditionalFlangeThicknessInMillimeter
        {
            get { return AddFlangeThicknessLengthValue.ValueInMillimeter; }
            set
            {
                AddFlangeThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Setters here also raise DimensionIsUpdated, so CopyFrom(DimensionsForBulb), which
        /// assigns through these, always leaves the flag set.
        /// </summary>
        public double ReinforcedWebHeightInMillimeter
        {
            get { return ReinforcedWebHeightLengthValue.ValueInMillimeter; }
            set
            {
                ReinforcedWebHeightLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double ReinforcedWebThicknessInMillimeter
        {
            get { return ReinforcedWebThicknessLengthValue.ValueInMillimeter; }
            set
            {
                ReinforcedWebThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double ReinforcedFlangeWidthInMillimeter
        {
            get { return ReinforcedFlangeWidthLengthValue.ValueInMillimeter; }
            set
            {
                ReinforcedFlangeWidthLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double ReinforcedFlangeThicknessInMillimeter
        {
            get { return ReinforcedFlangeThicknessLengthValue.ValueInMillimeter; }
            set
            {
                ReinforcedFlangeThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Read-only and derived: it is recomputed from A, C, the neck angle and the nose radius on
        /// every read and has no setter or stored field.
        /// </summary>
        [XmlIgnore]
        public Length BulbStraightNoseHeight { get { return new Length(BulbStraightNoseHeightLengthValue); } }

        [XmlIgnore]
        public double BulbStraightNoseHeightInMillimeter { get { return BulbStraightNoseHeightLengthValue.ValueInMillimeter; } }

        /// <summary>
        /// Takes square height A, removes the rise that the neck angle adds across width C, then
        /// removes the part the nose radius rounds off, and truncates the result to a 0.0001 step.
        /// </summary>
        [XmlIgnore]
        internal ProfileFastUnits.PfLengthValue BulbStraightNoseHeightLengthValue
        {
            get
            {                
                // With any input missing the height is reported as zero instead of failing.
                if (BulbSquareHeightALengthValue == null || BulbNeckAngleValue == null || BulbNoseRadiusLengthValue == null)
                    return new ProfileFastUnits.PfLengthValue(0.0);
                // Tolerances treat angles and lengths below 1e-6 as zero.
                var probablyZero = new ProfileFastUnits.PfAngleValue(0.000001);
                var distTolerance = new ProfileFastUnits.PfLengthValue(0.000001);
                // A of zero, as left by SetupDefaultHpBulbSize, gives a straight height of zero.
                if (BulbSquareHeightALengthValue <= distTolerance)
                    return new ProfileFastUnits.PfLengthValue(0.0);
                // Starts from a copy of A so nothing below can alter the stored field.
                var correctTotalHeight = BulbSquareHeightALengthValue.CreateCopy();
                var noseAngleDegrees = new ProfileFastUnits.PfAngleValue(0.0);
                var straigthRThicknessAngle = BulbNeckAngleValue;

                // Only angles strictly between zero and 90 degrees get the slope correction;
                // Math.Abs lets negative angles in as well. At 90 degrees or more the block is
                // skipped and the nose angle stays zero.
                if (Math.Abs(straigthRThicknessAngle) > probablyZero && Math.Abs(straigthRThicknessAngle.ValueInDegrees) < 90.0 - probablyZero)
                {
                    // Worked case in mm: A = 30, C = 20, angle 30 degrees gives 30 − 20·tan30 = 30
                    // − 11.547 = 18.453.
                    correctTotalHeight = BulbSquareHeightALengthValue - BulbWidthCLengthValue * Math.Tan(straigthRThicknessAngle.ValueInRadians);
                    // Half of the angle's complement; 30 degrees gives (90 − 30) / 2 = 30 degrees.
                    noseAngleDegrees.ValueInDegrees = (90 - straigthRThicknessAngle.ValueInDegrees) / 2.0;
                }


                //Find resulting straight height
                var noseRadius = BulbNoseRadiusLengthValue;
                // A nose radius at or below the tolerance leaves the height unchanged.
                if (noseRadius > distTolerance)
                {

                    // A square bulb loses a full diameter, so A = 30 and r = 5 give 20. Otherwise
                    // the loss is r·(1 + tan(nose angle)): with the sloped case above, 5·1.577 =
                    // 7.887, giving 10.566 before truncation.
                    if (Math.Abs(straigthRThicknessAngle) <= probablyZero)
                        correctTotalHeight = correctTotalHeight - noseRadius * 2.0;
                    else
                        correctTotalHeight = correctTotalHeight - noseRadius * (1.0 + Math.Tan(noseAngleDegrees.ValueInRadians));
                }

                //Roundoff to nearest 0.1mm:
                correctTotalHeight = 0.0001 * (int)(correctTotalHeight * 10000.0);

                // The result can be negative when the radius and slope exceed A; no clamping is
                // applied.
                return correctTotalHeight;
            }
        }
        #endregion

        /// <summary>
        /// Another bulb gets a full copy. Any other profile type passes only height and web
        /// thickness through the properties, and every bulb size here keeps its current value.
        /// </summary>
        public override void CopyFrom(IDimensionInterface otherDim)
        {
            if (otherDim is DimensionsForBulb)
            {
                var anotherBulbDim = (DimensionsForBulb)otherDim;
                // Overload resolution picks CopyFrom(DimensionsForBulb) as the more specific
                // match, so this does not call back into the interface overload.
                CopyFrom(anotherBulbDim);
            }
            else
            {
                ProfileHeight = otherDim.ProfileHeight;
                WebThickness = otherDim.WebThickness;
            }
        }

        public void CopyFrom(DimensionsForBulb anotherBulbDim)
        {
            // Base values are copied first, then each field is written directly in meters, radians
            // or cubic meters, bypassing the setters. That also carries over the private flange
            // fields, which the public flange overrides would not expose.
            base.CopyFrom(anotherBulbDim);
            ProfileHeightLengthValue.ValueInMeter = anotherBulbDim.ProfileHeightLengthValue.ValueInMeter;
            WebThicknessLengthValue.ValueInMeter = anotherBulbDim.WebThicknessLengthValue.ValueInMeter;
            flangeWidthLengthValue.ValueInMeter = anotherBulbDim.flangeWidthLengthValue.ValueInMeter;
            flangeThicknessLengthValue.ValueInMeter = anotherBulbDim.flangeThicknessLengthValue.ValueInMeter;            
            BulbWidthCLengthValue.ValueInMeter = anotherBulbDim.BulbWidthCLengthValue.ValueInMeter;
            BulbSquareHeightALengthValue.ValueInMeter = anotherBulbDim.BulbSquareHeightALengthValue.ValueInMeter;
            BulbNoseRadiusLengthValue.ValueInMeter = anotherBulbDim.BulbNoseRadiusLengthValue.ValueInMeter;
            BulbToWebInnerRadiusLengthValue.ValueInMeter = anotherBulbDim.BulbToWebInnerRadiusLengthValue.ValueInMeter;
            BulbToWebOuterRadiusLengthValue.ValueInMeter = anotherBulbDim.BulbToWebOuterRadiusLengthValue.ValueInMeter;
            BulbWebEndRadiusLengthValue.ValueInMeter = anotherBulbDim.BulbWebEndRadiusLengthValue.ValueInMeter;
            BulbNeckAngleValue.ValueInRadians = anotherBulbDim.BulbNeckAngleValue.ValueInRadians;
            tableZmoduleWithStandardPlateValue.ValueInCubicMeter = anotherBulbDim.tableZmoduleWithStandardPlateValue.ValueInCubicMeter;

            AddFlangeWidthLengthValue.ValueInMeter = anotherBulbDim.AddFlangeWidthLengthValue.ValueInMeter;
            AddFlangeThicknessLengthValue.ValueInMeter = anotherBulbDim.AddFlangeThicknessLengthValue.ValueInMeter;

            // These go through the millimeter setters, so the copy ends with DimensionIsUpdated
            // raised.
            ReinforcedWebHeightInMillimeter = anotherBulbDim.ReinforcedWebHeightInMillimeter;
            ReinforcedWebThicknessInMillimeter = anotherBulbDim.ReinforcedWebThicknessInMillimeter;
            ReinforcedFlangeWidthInMillimeter = anotherBulbDim.ReinforcedFlangeWidthInMillimeter;
            ReinforcedFlangeThicknessInMillimeter = anotherBulbDim.ReinforcedFlangeThicknessInMillimeter;
        }

        public override IDimensionInterface CopyThis()
        {
            // Builds a new bulb through its millimeter and degree setters, so the clone has
            // DimensionIsUpdated set. The two flange assignments hit the empty overridden setters
            // and have no effect, leaving the clone's flange fields at their zero initializers.
            return new DimensionsForBulb()
            {
                ProfileHeightInMillimeter = ProfileHeightInMillimeter,
                WebThicknessInMillimeter = WebThicknessInMillimeter,
                FlangeWidthInMillimeter = FlangeWidthInMillimeter,
                FlangeThicknessInMillimeter = FlangeThicknessInMillimeter,
                BulbWidthCInMillimeter = BulbWidthCInMillimeter,
                BulbSquareHeightAInMillimeter = BulbSquareHeightAInMillimeter,
                BulbNoseRadiusInMillimeter = BulbNoseRadiusInMillimeter,
                BulbToWebInnerRadiusInMillimeter = BulbToWebInnerRadiusInMillimeter,
                BulbToWebOuterRadiusInMillimeter = BulbToWebOuterRadiusInMillimeter,
                BulbWebEndRadiusInMillimeter = BulbWebEndRadiusInMillimeter,
                BulbNeckAngleInDegrees = BulbNeckAngleInDegrees,
                TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter,
                AdditionalFlangeWidthInMillimeter = AdditionalFlangeWidthInMillimeter,
                AdditionalFlangeThicknessInMillimeter = AdditionalFlangeThicknessInMillimeter,
                ReinforcedWebHeightInMillimeter = ReinforcedWebHeightInMillimeter,
                ReinforcedWebThicknessInMillimeter = ReinforcedWebThicknessInMillimeter,
                ReinforcedFlangeWidthInMillimeter = ReinforcedFlangeWidthInMillimeter,
                ReinforcedFlangeThicknessInMillimeter = ReinforcedFlangeThicknessInMillimeter,
            };
        }

        #region Not applicable flange parameters as arguments to hp profiles
        /// <summary>
        /// Bulb profiles have no flange here: every flange getter returns zero and every setter
        /// discards its input, so any code reading flange sizes through these members sees zero for
        /// a bulb.
        /// </summary>
        public override double FlangeWidthInMillimeter
        {
            get
            {
                return 0.0;
            }
            set { }
        }

        public override double FlangeThicknessInMillimeter
        {
            get
            {
                return 0.0;
            }
            set { }
        }

        [XmlIgnore]
        public override Length FlangeWidth
        {
            get { return new Length(0.0); }
            set { }
        }

        [XmlIgnore]
        public override Length FlangeThickness
        {
            get { return new Length(0.0); }
            set { }
        }
        #endregion

        /// <summary>
        /// Starts from a full copy of this profile. If the other is also a bulb, each size is moved
        /// linearly toward it: result = this + f·(other − this), so f = 0 gives this, f = 1 gives
        /// the other, and heights 200 and 300 with f = 0.25 give 225. Factors outside 0 to 1
        /// extrapolate. A non-bulb argument returns an unchanged copy.
        /// </summary>
        public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.5)
        {
            var avgDim = new DimensionsForBulb();
            avgDim.CopyFrom(this);

            if (otherProf is DimensionsForBulb)
            {
                var otherDim = (DimensionsForBulb)otherProf;

                //Valid (or enforced) to use on all parameters
                avgDim.ProfileHeightInMillimeter = ProfileHeightInMillimeter + taperingFactor * (otherDim.ProfileHeightInMillimeter - ProfileHeightInMillimeter);
                avgDim.WebThicknessInMillimeter = WebThicknessInMillimeter + taperingFactor * (otherDim.WebThicknessInMillimeter - WebThicknessInMillimeter);
                // Both flange lines compute 0 and land in the empty setters.
                avgDim.FlangeWidthInMillimeter = FlangeWidthInMillimeter + taperingFactor * (otherDim.FlangeWidthInMillimeter - FlangeWidthInMillimeter);
                avgDim.FlangeThicknessInMillimeter = FlangeThicknessInMillimeter + taperingFactor * (otherDim.FlangeThicknessInMillimeter - FlangeThicknessInMillimeter);
                avgDim.BulbWidthCInMillimeter = BulbWidthCInMillimeter + taperingFactor * (otherDim.BulbWidthCInMillimeter - BulbWidthCInMillimeter);
                avgDim.BulbSquareHeightAInMillimeter = BulbSquareHeightAInMillimeter + taperingFactor * (otherDim.BulbSquareHeightAInMillimeter - BulbSquareHeightAInMillimeter);
                avgDim.BulbNoseRadiusInMillimeter = BulbNoseRadiusInMillimeter + taperingFactor * (otherDim.BulbNoseRadiusInMillimeter - BulbNoseRadiusInMillimeter);
                avgDim.BulbToWebInnerRadiusInMillimeter = BulbToWebInnerRadiusInMillimeter + taperingFactor * (otherDim.BulbToWebInnerRadiusInMillimeter - BulbToWebInnerRadiusInMillimeter);
                avgDim.BulbToWebOuterRadiusInMillimeter = BulbToWebOuterRadiusInMillimeter + taperingFactor * (otherDim.BulbToWebOuterRadiusInMillimeter - BulbToWebOuterRadiusInMillimeter);
                avgDim.BulbWebEndRadiusInMillimeter = BulbWebEndRadiusInMillimeter + taperingFactor * (otherDim.BulbWebEndRadiusInMillimeter - BulbWebEndRadiusInMillimeter);
                // The angle is interpolated in degrees: 20 and 40 with f = 0.5 give 30.
                avgDim.BulbNeckAngleInDegrees = BulbNeckAngleInDegrees + taperingFactor * (otherDim.BulbNeckAngleInDegrees - BulbNeckAngleInDegrees);
                avgDim.TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter + taperingFactor * (otherDim.TableZmoduleWithStandardPlateInCubicMeter - TableZmoduleWithStandardPlateInCubicMeter);
                avgDim.AdditionalFlangeWidthInMillimeter = AdditionalFlangeWidthInMillimeter + taperingFactor * (otherDim.AdditionalFlangeWidthInMillimeter - AdditionalFlangeWidthInMillimeter);
                avgDim.AdditionalFlangeThicknessInMillimeter = AdditionalFlangeThicknessInMillimeter + taperingFactor * (otherDim.AdditionalFlangeThicknessInMillimeter - AdditionalFlangeThicknessInMillimeter);
                avgDim.ReinforcedWebHeightInMillimeter = ReinforcedWebHeightInMillimeter + taperingFactor * (otherDim.ReinforcedWebHeightInMillimeter - ReinforcedWebHeightInMillimeter);
                avgDim.ReinforcedWebThicknessInMillimeter = ReinforcedWebThicknessInMillimeter + taperingFactor * (otherDim.ReinforcedWebThicknessInMillimeter - ReinforcedWebThicknessInMillimeter);
                avgDim.ReinforcedFlangeWidthInMillimeter = ReinforcedFlangeWidthInMillimeter + taperingFactor * (otherDim.ReinforcedFlangeWidthInMillimeter - ReinforcedFlangeWidthInMillimeter);
                avgDim.ReinforcedFlangeThicknessInMillimeter = ReinforcedFlangeThicknessInMillimeter + taperingFactor * (otherDim.ReinforcedFlangeThicknessInMillimeter - ReinforcedFlangeThicknessInMillimeter);

            }

            return avgDim;
        }

        public override string ToString()
        {
            // This sets the static display unit for every Length in the process, not just this
            // call's output, before formatting height and thickness in millimeters. Invariant
            // culture keeps a dot as the decimal mark whatever the locale.
            Quantity<Length>.DisplayUnit = Length.Millimeter;
            return string.Concat("Bulb: ", ProfileHeight.ToString(System.Globalization.CultureInfo.InvariantCulture), " x ", WebThickness.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        #region Private functions
        /// <summary>
        /// Fills a default HP bulb from its height alone. It zeroes A, the flange, the outer radius
        /// and the web-end radius, fixes the neck angle at 30 degrees, then picks C and one radius
        /// from height bands. Web thickness is stored but plays no part in the choice.
        /// </summary>
        private void SetupDefaultHpBulbSize(double profileHeightInMilliMeter, double webThicknessInMilliMeter)
        {
            ProfileHeightLengthValue.ValueInMillimeter = profileHeightInMilliMeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMilliMeter;
            flangeWidthLengthValue.ValueInMillimeter = 0;
            flangeThicknessLengthValue.ValueInMillimeter = 0;
            BulbSquareHeightALengthValue.ValueInMillimeter = 0;
            BulbToWebOuterRadiusLengthValue.ValueInMillimeter = 0;
            BulbWebEndRadiusLengthValue.ValueInMillimeter = 0;
            BulbNeckAngleValue.ValueInDegrees = 30.0;
            RussianCode = string.Empty;
            double cTmm;
            double radiTmm;

            // Bands use strict greater-than, so a boundary height falls into the lower band: 200
            // mm picks C 28 and radius 8, while exactly 190 mm picks C 25 and radius 7.
            if (profileHeightInMilliMeter > 415.0)
            {
                cTmm = 62.5; radiTmm = 19.5;
            }
            else if (profileHeightInMilliMeter > 385)
            {
                cTmm = 58.0; radiTmm = 18.0;
            }
            else if (profileHeightInMilliMeter > 355)
            {
                cTmm = 53.5; radiTmm = 16.5;
            }
            else if (profileHeightInMilliMeter > 330)
            {
                cTmm = 49.0; radiTmm = 15.0;
            }
            else if (profileHeightInMilliMeter > 310)
            {
                cTmm = 46.0; radiTmm = 14.0;
            }
            else if (profileHeightInMilliMeter > 290)
            {
                cTmm = 43.0; radiTmm = 13.0;
            }
            else if (profileHeightInMilliMeter > 270)
            {
                cTmm = 40.0; radiTmm = 12.0;
            }
            else if (profileHeightInMilliMeter > 250)
            {
                cTmm = 37.0; radiTmm = 11.0;
            }
            else if (profileHeightInMilliMeter > 230)
            {
                cTmm = 34.0; radiTmm = 10.0;
            }
            else if (profileHeightInMilliMeter > 210)
            {
                cTmm = 31.0; radiTmm = 9.0;
            }
            else if (profileHeightInMilliMeter > 190)
            {
                cTmm = 28.0; radiTmm = 8.0;
            }
            else if (profileHeightInMilliMeter > 170)
            {
                cTmm = 25.0; radiTmm = 7.0;
            }
            else if (profileHeightInMilliMeter > 150)
            {
                cTmm = 22.0; radiTmm = 6.0;
            }
            else if (profileHeightInMilliMeter > 130)
            {
                cTmm = 19.0; radiTmm = 5.5;
            }
            else if (profileHeightInMilliMeter > 110)
            {
                cTmm = 17.0; radiTmm = 5.0;
            }
            else if (profileHeightInMilliMeter > 90)
            {
                cTmm = 15.5; radiTmm = 4.5;
            }
            else if (profileHeightInMilliMeter > 70)
            {
                cTmm = 14.0; radiTmm = 4.0;
            }
            else
            {
                // Any height of 70 mm or less, including zero or negative input, gets the smallest
                // size.
                cTmm = 12.5; radiTmm = 3.5;
            }

            BulbWidthCLengthValue.ValueInMillimeter = cTmm;
            BulbNoseRadiusLengthValue.ValueInMillimeter = radiTmm;
            // The same table radius serves as both nose radius and web-inner radius. Because A was
            // zeroed above, BulbStraightNoseHeight of a default bulb reads zero.
            BulbToWebInnerRadiusLengthValue.ValueInMillimeter = radiTmm;
            DimensionIsUpdated = true;
        }
        #endregion
    }
}
