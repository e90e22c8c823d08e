using System;
using System.Linq;
using System.Xml.Serialization;

using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Dimensions for Hollow Box Profile.
    /// Flange thickness and web height can be replaced by upper and lower flange thickness and web height.
    /// </summary>
	public class DimensionsForHollowBox : DimensionBaseImplementation
	{


        #region Data members

        /// <summary>
        /// Every dimension starts at zero, so a profile built with the parameterless constructor
        /// has zero size until it is set or deserialized.
        /// </summary>
        internal readonly PfLengthValue UpperAddFlangeWidthLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue LowerAddFlangeWidthLengthValue = new PfLengthValue(0.0);

        internal readonly PfLengthValue UpperAddFlangeThicknessLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue LowerAddFlangeThicknessLengthValue = new PfLengthValue(0.0);

        internal readonly PfLengthValue UpperFlangeThicknessLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue LowerFlangeThicknessLengthValue = new PfLengthValue(0.0);

        internal readonly PfLengthValue OutsideCornerRadiusLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue InsideCornerRadiusLengthValue = new PfLengthValue(0.0);
        #endregion Data members

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public DimensionsForHollowBox()
        {
            // need to be an emoty line for correct serialization and deserialization
            RussianCode = "";
        }

        /// <summary>
        /// Using millimeter for all parameters.
        /// </summary>
        /// <param name="upperAdditionalFlangeWidthInMillimeter"></param>
        /// <param name="upperAdditionalFlangeThicknessInMillimeter"></param>
        /// <param name="boxHeightInMillimeter"></param>
        /// <param name="boxWidthInMillimeter"></param>
        /// <param name="webThicknessInMillimeter"></param>
        /// <param name="upperFlangeThicknessInMillimeter"></param>
        /// <param name="lowerFlangeThicknessInMillimeter"></param>
        /// <param name="lowerAdditionalFlangeWidthInMillimeter"></param>
        /// <param name="lowerAdditionalFlangeThicknessInMillimeter"></param>
        /// <param name="outerRadiusInMillimeter"></param>
        /// <param name="innerRadiusInMillimeter"></param>
		public DimensionsForHollowBox(double upperAdditionalFlangeWidthInMillimeter,
			double upperAdditionalFlangeThicknessInMillimeter,
			double boxHeightInMillimeter,
			double boxWidthInMillimeter,
			double webThicknessInMillimeter,
			double upperFlangeThicknessInMillimeter,
			double lowerFlangeThicknessInMillimeter,
			double lowerAdditionalFlangeWidthInMillimeter,
			double lowerAdditionalFlangeThicknessInMillimeter,
			double outerRadiusInMillimeter,
			double innerRadiusInMillimeter)
		{
            // Be aware that the following code rewites several values derived from length.

            UpperAddFlangeWidthLengthValue.ValueInMillimeter = upperAdditionalFlangeWidthInMillimeter;
            // The values are written straight to the backing fields, so DimensionIsUpdated is not
            // touched during construction. The inherited FlangeThickness and
            // TableZmoduleWithStandardPlate are left at their base-class values.
            UpperAddFlangeThicknessLengthValue.ValueInMillimeter = upperAdditionalFlangeThicknessInMillimeter;
            // The box width is stored as the base-class flange width, so FlangeWidth reports the
            // box width.
            FlangeWidthLengthValue.ValueInMillimeter = boxWidthInMillimeter;
            UpperFlangeThicknessLengthValue.ValueInMillimeter = upperFlangeThicknessInMillimeter;
            // The box height is stored as the base-class profile height, which feeds
            // WebHeightLengthValue and the display label.
            ProfileHeightLengthValue.ValueInMillimeter = boxHeightInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMillimeter;
            LowerFlangeThicknessLengthValue.ValueInMillimeter = lowerFlangeThicknessInMillimeter;
            LowerAddFlangeWidthLengthValue.ValueInMillimeter = lowerAdditionalFlangeWidthInMillimeter;
            LowerAddFlangeThicknessLengthValue.ValueInMillimeter = lowerAdditionalFlangeThicknessInMillimeter;
            InsideCornerRadiusLengthValue.ValueInMillimeter = innerRadiusInMillimeter;
            OutsideCornerRadiusLengthValue.ValueInMillimeter = outerRadiusInMillimeter;
		}

        #endregion Constructors

        #region PublicMethods


        #region Length and size properties

        /// <summary>
        /// Upper width of additional flange.
        /// The total flange width includes additional flanges.
        /// </summary>
        [XmlIgnore]
        public Length UpperAdditionalFlangeWidth
        {
            // The getter reads the meter value, while the setter writes value.Amount into the
            // meter field, so the Length amount is taken to be in meters.
            get { return new Length(UpperAddFlangeWidthLengthValue.ValueInMeter); }
            // Every setter marks the dimension as updated, whether or not the new value differs
            // from the old one.
            set { UpperAddFlangeWidthLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Upper thickness of additional flange.
        /// </summary>
        [XmlIgnore]
        public Length UpperAddFlangeThickness
        {
            get { return new Length(UpperAddFlangeThicknessLengthValue.ValueInMeter); }
            set { UpperAddFlangeThicknessLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Upper flange thickness.
        /// </summary>       
        [XmlIgnore]
        public Length UpperFlangeThickness
        {
            get { return new Length(UpperFlangeThicknessLengthValue.ValueInMeter); }
            set { UpperFlangeThicknessLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Lower flange thickness.
        /// </summary>
        [XmlIgnore]
        public Length LowerFlangeThickness
        {
            get { return new Length(LowerFlangeThicknessLengthValue.ValueInMeter); }
            set { LowerFlangeThicknessLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Lower additional flange.
        /// </summary>
        [XmlIgnore]
        public Length LowerAdditionalFlangeWidth
        {
            get { return new Length(LowerAddFlangeWidthLengthValue.ValueInMeter); }
            set { LowerAddFlangeWidthLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Lower additional flange.
        /// </summary>
        [XmlIgnore]
        public Length LowerAdditionalFlangeThickness
        {
            get { return new Length(LowerAddFlangeThicknessLengthValue.ValueInMeter); }
            set { LowerAddFlangeThicknessLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// The radius at web-flange intersections internalu.
        /// </summary>
        [XmlIgnore]
        public Length InsideCornerRadius
        {
            get { return new Length(InsideCornerRadiusLengthValue.ValueInMeter); }
            set { InsideCornerRadiusLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// The radius at outer bottom corners externaly.
        /// </summary>
        [XmlIgnore]
        public Length OutsideCornerRadius
        {
            get { return new Length(OutsideCornerRadiusLengthValue.ValueInMeter); }
            set { OutsideCornerRadiusLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        #endregion Length and size properties

        #region XmlProperties ( = PropertiesValues = see PfDataInterface structure)

        /// <summary>
        /// Upper width of additional flange.
        /// The total flange width includes addiotional flanges.
        /// </summary>
        public double UpperAdditionalFlangeWidthInMillimeter
        {
            // These millimeter properties have no XmlIgnore, unlike the Length properties above,
            // so these are the members that carry the dimensions through XML serialization.
            get { return UpperAddFlangeWidthLengthValue.ValueInMillimeter; }
            set { UpperAddFlangeWidthLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Upper thickness of additional flange.
        /// </summary>
        public double UpperAdditionalFlangeThicknessInMillimeter
        {
            get { return UpperAddFlangeThicknessLengthValue.ValueInMillimeter; }
            set { UpperAddFlangeThicknessLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Upper flange thickness.
        /// </summary>
        public double UpperFlangeThicknessInMillimeter
        {
            get { return UpperFlangeThicknessLengthValue.ValueInMillimeter; }
            set { UpperFlangeThicknessLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Lower flange thickness.
        /// </summary>
        public double LowerFlangeThicknessInMillimeter
        {
            get { return LowerFlangeThicknessLengthValue.ValueInMillimeter; }
            set { LowerFlangeThicknessLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// Lower width of additional flange.
        /// The total flange width includes additional flanges.
        /// </summary>
        public double LowerAdditionalFlangeWidthInMillimeter
        {
            get { return LowerAddFlangeWidthLengthValue.ValueInMillimeter; }
            set { LowerAddFlangeWidthLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Lower thickness of additional flange.
        /// </summary>
        public double LowerAdditionalFlangeThicknessInMillimeter
        {
            get { return LowerAddFlangeThicknessLengthValue.ValueInMillimeter; }
            set { LowerAddFlangeThicknessLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }
       
        /// <summary>
        /// The radius at web-flange intersections internalu.
        /// </summary>
        public double InsideCornerRadiusInMillimeter
        {
            get { return InsideCornerRadiusLengthValue.ValueInMillimeter; }
            set { InsideCornerRadiusLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// The radius at outer bottom corners externaly.
        /// </summary>
        public double OutsideCornerRadiusInMillimeter
        {
            get { return OutsideCornerRadiusLengthValue.ValueInMillimeter; }
            set { OutsideCornerRadiusLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        #endregion XmlProperties

        /// <summary>
        /// Taper profile by copying values from other profile. 
        /// This method must be overriden by any profile shape implementing taperding.
        /// </summary>
        /// <param name="otherDim"></param>
        public override void CopyFrom(IDimensionInterface otherDim)
        {
            // When the source is a hollow box, the typed overload is used so that every
            // box-specific dimension is copied, not just the common ones.
            DimensionsForHollowBox otherBoxDim = otherDim as DimensionsForHollowBox;
            if (otherBoxDim != null)
            {
                // otherBoxDim is already of this type, so this second cast always succeeds and
                // gives the same reference.
                DimensionsForHollowBox otherProf = otherBoxDim as DimensionsForHollowBox;
                CopyFrom(otherProf);
            }
            else
            {
				// When the source is not a hollow box, its single flange thickness is copied into
				// both the upper and the lower flange thickness. Flange width, the additional
				// flanges and the radii keep their current values.
				ProfileHeight = otherDim.ProfileHeight;
				WebThickness = otherDim.WebThickness;
				UpperFlangeThickness = otherDim.FlangeThickness;
				LowerFlangeThickness = otherDim.FlangeThickness;
           }
        }

        /// <summary>
        /// Taper profile by copying values from other profile. 
        /// This method must be overriden by any profile shape implementing taperding.
        /// </summary>
        /// <param name="otherProf"></param>
        public void CopyFrom(DimensionsForHollowBox otherProf)
        {
            // The backing values are written directly instead of through the properties, so
            // DimensionIsUpdated is not set by copying. Unlike the typed constructor, this
            // overload also copies the inherited FlangeThickness and
            // TableZmoduleWithStandardPlate.
            UpperAddFlangeWidthLengthValue.ValueInMillimeter = otherProf.UpperAdditionalFlangeWidthInMillimeter;
            UpperAddFlangeThicknessLengthValue.ValueInMillimeter = otherProf.UpperAdditionalFlangeThicknessInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = otherProf.FlangeWidthInMillimeter;
            UpperFlangeThicknessLengthValue.ValueInMillimeter = otherProf.UpperFlangeThicknessInMillimeter;
            ProfileHeightLengthValue.ValueInMillimeter = otherProf.ProfileHeightInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = otherProf.WebThicknessInMillimeter;
            LowerFlangeThicknessLengthValue.ValueInMillimeter = otherProf.LowerFlangeThicknessInMillimeter;
            LowerAddFlangeWidthLengthValue.ValueInMillimeter = otherProf.LowerAdditionalFlangeWidthInMillimeter;
            LowerAddFlangeThicknessLengthValue.ValueInMillimeter = otherProf.LowerAdditionalFlangeThicknessInMillimeter;
            InsideCornerRadiusLengthValue.ValueInMillimeter = otherProf.InsideCornerRadiusInMillimeter;
            OutsideCornerRadiusLengthValue.ValueInMillimeter = otherProf.OutsideCornerRadiusInMillimeter;
            FlangeThicknessLengthValue.ValueInMillimeter = otherProf.FlangeThicknessInMillimeter;
            // The table section modulus is copied as is, not recomputed, so it stays consistent
            // with the source dimensions only.
            TableZmoduleWithStandardPlateValue.ValueInCubicMeter = otherProf.TableZmoduleWithStandardPlateInCubicMeter;
        }

        /// <summary>
        /// Copy all the dimension properties, including TableZmoduleWithStandardPlate. 
        /// </summary>
        public override IDimensionInterface CopyThis()
        {
            // The copy is built through the public millimeter setters, which set
            // DimensionIsUpdated on the new object. A copy made by CopyFrom does not get that
            // flag.
            return new DimensionsForHollowBox()
            {
                UpperAdditionalFlangeWidthInMillimeter = UpperAddFlangeWidthLengthValue.ValueInMillimeter,
                UpperAdditionalFlangeThicknessInMillimeter = UpperAddFlangeThicknessLengthValue.ValueInMillimeter,
                FlangeWidthInMillimeter = FlangeWidthLengthValue.ValueInMillimeter,
                UpperFlangeThicknessInMillimeter = UpperFlangeThicknessLengthValue.ValueInMillimeter,
                ProfileHeightInMillimeter = ProfileHeightLengthValue.ValueInMillimeter,
                WebThicknessInMillimeter = WebThicknessLengthValue.ValueInMillimeter,
                LowerFlangeThicknessInMillimeter = LowerFlangeThicknessLengthValue.ValueInMillimeter,
                LowerAdditionalFlangeWidthInMillimeter = LowerAddFlangeWidthLengthValue.ValueInMillimeter,
                LowerAdditionalFlangeThicknessInMillimeter = LowerAddFlangeThicknessLengthValue.ValueInMillimeter,
                InsideCornerRadiusInMillimeter = InsideCornerRadiusLengthValue.ValueInMillimeter,
                OutsideCornerRadiusInMillimeter = OutsideCornerRadiusLengthValue.ValueInMillimeter,
                FlangeThicknessInMillimeter = FlangeThicknessLengthValue.ValueInMillimeter,
                TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateValue.ValueInCubicMeter
            };
        }

        /// <summary>
        /// get Average between this and other Profile
        /// Average between this and taperingFactor*(other-this)
        /// taperingFactor= 0 --> get this
        /// taperingFactor= 1 --> get other
        /// </summary>
        /// <param name="otherProf">the dimension taper with this profile</param>
        /// <param name="taperingFactor">taperingfactor between this and otherProf</param>
        /// <returns>new dimensions</returns>
        public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.5)
        {
            DimensionsForHollowBox averageProf = new DimensionsForHollowBox();
            // The result starts as a full copy of this profile. If otherProf is not a hollow box,
            // that copy is returned unchanged, whatever the tapering factor.
            averageProf.CopyFrom(this);
            if (otherProf is DimensionsForHollowBox)
            {
                DimensionsForHollowBox otherDim = (DimensionsForHollowBox)otherProf;
                // Every dimension uses the linear blend this + f * (other - this). For example, a
                // height of 300 mm toward 400 mm with f = 0.25 gives 325 mm. The factor is not
                // clamped, so a value outside 0 to 1 extrapolates and can produce negative
                // dimensions.
                averageProf.UpperAddFlangeWidthLengthValue.ValueInMillimeter = this.UpperAdditionalFlangeWidthInMillimeter + taperingFactor * (otherDim.UpperAdditionalFlangeWidthInMillimeter - this.UpperAdditionalFlangeWidthInMillimeter);
                averageProf.UpperAddFlangeThicknessLengthValue.ValueInMillimeter = this.UpperAdditionalFlangeThicknessInMillimeter + taperingFactor * (otherDim.UpperAdditionalFlangeThicknessInMillimeter - this.UpperAdditionalFlangeThicknessInMillimeter);
                averageProf.FlangeWidthLengthValue.ValueInMillimeter = this.FlangeWidthInMillimeter + taperingFactor * (otherDim.FlangeWidthInMillimeter - this.FlangeWidthInMillimeter);
                averageProf.UpperFlangeThicknessLengthValue.ValueInMillimeter = this.UpperFlangeThicknessInMillimeter + taperingFactor * (otherDim.UpperFlangeThicknessInMillimeter - this.UpperFlangeThicknessInMillimeter);
                averageProf.ProfileHeightLengthValue.ValueInMillimeter = this.ProfileHeightInMillimeter + taperingFactor * (otherDim.ProfileHeightInMillimeter - this.ProfileHeightInMillimeter);
                averageProf.WebThicknessLengthValue.ValueInMillimeter = this.WebThicknessInMillimeter + taperingFactor * (otherDim.WebThicknessInMillimeter - this.WebThicknessInMillimeter);
                averageProf.LowerFlangeThicknessLengthValue.ValueInMillimeter = this.LowerFlangeThicknessInMillimeter + taperingFactor * (otherDim.LowerFlangeThicknessInMillimeter - this.LowerFlangeThicknessInMillimeter);
                averageProf.LowerAddFlangeWidthLengthValue.ValueInMillimeter = this.LowerAdditionalFlangeWidthInMillimeter + taperingFactor * (otherDim.LowerAdditionalFlangeWidthInMillimeter - this.LowerAdditionalFlangeWidthInMillimeter);
                averageProf.LowerAddFlangeThicknessLengthValue.ValueInMillimeter = this.LowerAdditionalFlangeThicknessInMillimeter + taperingFactor * (otherDim.LowerAdditionalFlangeThicknessInMillimeter - this.LowerAdditionalFlangeThicknessInMillimeter);
                averageProf.InsideCornerRadiusLengthValue.ValueInMillimeter = this.InsideCornerRadiusInMillimeter + taperingFactor * (otherDim.InsideCornerRadiusInMillimeter - this.InsideCornerRadiusInMillimeter);
                averageProf.OutsideCornerRadiusLengthValue.ValueInMillimeter = this.OutsideCornerRadiusInMillimeter + taperingFactor * (otherDim.OutsideCornerRadiusInMillimeter - this.OutsideCornerRadiusInMillimeter);
                averageProf.FlangeThicknessLengthValue.ValueInMillimeter = this.FlangeThicknessInMillimeter + taperingFactor * (otherDim.FlangeThicknessInMillimeter - this.FlangeThicknessInMillimeter);
                // The table section modulus is blended linearly like the lengths, although the
                // real modulus does not vary linearly with the dimensions.
                averageProf.TableZmoduleWithStandardPlateValue.ValueInCubicMeter = this.TableZmoduleWithStandardPlateInCubicMeter + taperingFactor * (otherDim.TableZmoduleWithStandardPlateInCubicMeter - this.TableZmoduleWithStandardPlateInCubicMeter);
            }
            return averageProf;
        }

        #endregion PublicMethods

        #region PrivateMethodsAndCalculatedProperties

        /// <summary>
        /// Height of web plate. (web stands for the base plane in a flat view)
        /// </summary>
        [XmlIgnore]
        internal override PfLengthValue WebHeightLengthValue
        {
            get
            {
                 // The web height is the box height minus both flange thicknesses. For example,
                 // 300 - 12 - 10 = 278 mm. The value is recomputed on every read and is not
                 // stored, so it always follows the current height and flange thicknesses. Nothing
                 // prevents a negative result when the flanges are thicker than the box is high.
                 return (PfLengthValue)((double)ProfileHeightLengthValue - (double)UpperFlangeThicknessLengthValue - (double)LowerFlangeThicknessLengthValue);
            }
        }


        /// <summary>
        /// Flange outstand is half the distance from the lowest top flange corner and the highest low flange corner plus half the webThickness.
        /// The assumption is that the profile will touch a "flat-surface" strait up in the middle of the profile. The flat surface may be
        /// the steel plate on the backside of the profile.
        /// </summary>
        [XmlIgnore]
        public Length FlangeOutstand
        {
            get
            {
                // The wider of the two additional flanges sets the outstand, so a single wide
                // additional flange controls the result. Example with upper 200 mm, lower 150 mm,
                // box width 150 mm and web 10 mm: (200 - 150) * 0.5 + 0.5 * 10 = 30 mm. All
                // amounts here are in meters, so the result is in meters too.
                double flangeOutstand = (Math.Max(UpperAdditionalFlangeWidth.Amount, LowerAdditionalFlangeWidth.Amount) - FlangeWidth.Amount) * 0.5 + 0.5 * WebThickness.Amount;
                // If both additional flanges are narrower than the box width, the raw value can be
                // negative, for example (0 - 150) * 0.5 + 5 = -70 mm. It is therefore clamped so
                // the outstand is never below zero.
                if (flangeOutstand < 0.0)
                {
                    flangeOutstand = 0.0;
                }
                return new Length(flangeOutstand);
            }
        }
        #endregion PrivateMethodsAndCalculatedProperties

        #region Typical methods

        /// <summary>
        /// Display Name for this data structure.
        /// </summary>
        ///<returns>String type</returns>
        public override string ToString()
        {
            // ToString sets the static Length.DisplayUnit to millimeter, so every later Length
            // display in the process also shows millimeters; the label's numbers are millimeter
            // values only because of this line.
            Length.DisplayUnit = Length.Millimeter;

            string displayText = "Box-prof.: " +
                ProfileHeight.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " x " +
                FlangeWidth.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " x " +
                WebThickness.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);

            // The flange thickness is appended only when it differs from the web thickness. With
            // equal thicknesses, for example 300, 150 and 10 mm, the label is "Box-prof.: 300 x
            // 150 x 10". With a 12 mm flange it becomes "Box-prof.: 300 x 150 x 10 x 12".
            if ((Length)WebThickness != (Length)FlangeThickness)
            {
                displayText = displayText + " x " + FlangeThickness.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
            }
            return displayText;
        }

        #endregion Typical methods
    }
}
