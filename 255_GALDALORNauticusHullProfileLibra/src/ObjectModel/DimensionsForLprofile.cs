/*
 * Stores the dimensions of an L-shaped profile (height, flange width, web and flange thickness,
 * three radii, head height and web thickness, neck angle and two weld overlaps) as unit-value
 * fields. Each dimension can be read or set in two ways: as a Length or Angle in SI units, or as a
 * plain millimetre or degree double that XML serialization uses. Every property setter raises
 * DimensionIsUpdated. Whole dimension sets can be copied, cloned, or linearly interpolated toward
 * another profile. Web height and flange outstand are derived from these values for the base
 * class.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// ProfileHeight, WebThickness, FlangeWidth, FlangeThickness, their LengthValue fields, the
    /// table Z modulus and DimensionIsUpdated are not declared in this class, so they are inherited
    /// from DimensionBaseImplementation.
    /// </summary>
    public class DimensionsForLprofile : DimensionBaseImplementation
    {
        /// <summary>
        /// Each dimension has one backing field, created at zero. Only the reference is readonly;
        /// the value changes through its unit properties, so the metre, millimetre and degree views
        /// of a dimension stay in step.
        /// </summary>
        internal readonly PfLengthValue WebToFlangeRadiusLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue FlangeRadiusLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue SlabWebRadiusLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue HeadHeightAboveSlabLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue HeadWebThicknessLengthValue = new PfLengthValue(0);
        internal readonly PfAngleValue FlangeNeckAngleValue = new PfAngleValue(0);
        /// <summary>
        /// There are two weld overlaps: the on-flange value is subtracted in
        /// FlangeOutstandLengthValue and the on-web value in WebHeightLengthValue.
        /// </summary>
        internal readonly PfLengthValue WeldOverlapFlangeToWebOnFlangeLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue WeldOverlapFlangeToWebOnWebLengthValue  = new PfLengthValue(0);

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. CopyThis and
        /// GetAverageBetweenThisAnd also start from this one, so every dimension begins at zero.
        /// </summary>
        public DimensionsForLprofile()
        {
            RussianCode = string.Empty;
        }
        /// <summary>
        /// Assigns through the public properties, so each step sets DimensionIsUpdated. bf is the
        /// second argument but goes to FlangeWidth. The on-web weld overlap is not a parameter and
        /// stays zero.
        /// </summary>
        public DimensionsForLprofile(Length hw, Length bf, Length tw, Length tf, Length radi1, Length radi2, Length radi3, Length slabHeight, Length slabWebT, Length weldOverlap, Angle bulbAngle, SectionModulus standardPlateZ)
        {
            ProfileHeight = hw;
            WebThickness = tw;
            FlangeWidth = bf;
            FlangeThickness = tf;
            WebToFlangeRadius = radi1;
            FlangeRadius = radi2;
            SlabWebRadius = radi3;
            HeadHeightAboveSlab = slabHeight;
            HeadWebThickness = slabWebT;
            WeldOverlapFlangeToWeb = weldOverlap;
            FlangeNeckAngle = bulbAngle;
            TableZmoduleWithStandardPlate = standardPlateZ;
        }
        /// <summary>
        /// Writes straight to the backing fields in millimetres and degrees, so the L-profile
        /// setters that raise DimensionIsUpdated are not used. The table Z modulus and the on-web
        /// weld overlap are left at zero. Omitted optional arguments also give zero.
        /// </summary>
        public DimensionsForLprofile(Double profileHeightInMilliMeter, Double flangeWidthInMilliMeter, Double webThicknessInMilliMeter, Double flangeThicknessInMilliMeter, Double radi1InMilliMeter = 0, Double radi2InMilliMeter = 0, Double radi3InMilliMeter = 0, Double slabHeightInMilliMeter = 0, Double slabWebTInMilliMeter = 0, Double weldOverlapInMilliMeter = 0, Double bulbAngleInDegrees = 0)
        {
            ProfileHeightLengthValue.ValueInMillimeter = profileHeightInMilliMeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMilliMeter;
            FlangeWidthLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
            FlangeThicknessLengthValue.ValueInMillimeter = flangeThicknessInMilliMeter;
            WebToFlangeRadiusLengthValue.ValueInMillimeter = radi1InMilliMeter;
            FlangeRadiusLengthValue.ValueInMillimeter = radi2InMilliMeter;
            SlabWebRadiusLengthValue.ValueInMillimeter = radi3InMilliMeter;
            HeadHeightAboveSlabLengthValue.ValueInMillimeter = slabHeightInMilliMeter;
            HeadWebThicknessLengthValue.ValueInMillimeter = slabWebTInMilliMeter;
            WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter = weldOverlapInMilliMeter;
            FlangeNeckAngleValue.ValueInDegrees = bulbAngleInDegrees;
        }

        #region PUBLIC
        

        /// <summary>
        /// The getter wraps the stored value in a new Length built from metres. The setter stores
        /// value.Amount as metres and flags the change. The Length properties below follow the same
        /// pattern.
        /// </summary>
        [XmlIgnore]
        public Length WebToFlangeRadius
        {
            get { return new Length(WebToFlangeRadiusLengthValue.ValueInMeter); }
            set { WebToFlangeRadiusLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        [XmlIgnore]
        public Length FlangeRadius
        {
            get { return new Length(FlangeRadiusLengthValue.ValueInMeter); }
            set { FlangeRadiusLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        [XmlIgnore]
        public Length SlabWebRadius
        {
            get { return new Length(SlabWebRadiusLengthValue.ValueInMeter); }
            set { SlabWebRadiusLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        [XmlIgnore]
        public Length HeadHeightAboveSlab
        {
            get { return new Length(HeadHeightAboveSlabLengthValue.ValueInMeter); }
            set { HeadHeightAboveSlabLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        [XmlIgnore]
        public Length HeadWebThickness
        {
            get { return new Length(HeadWebThicknessLengthValue.ValueInMeter); }
            set { HeadWebThicknessLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Unlike the length properties, the angle is passed to and from Angle in radians.
        /// </summary>
        [XmlIgnore]
        public Angle FlangeNeckAngle
        {
            get { return new Angle(FlangeNeckAngleValue.ValueInRadians); }
            set { FlangeNeckAngleValue.ValueInRadians = value.Amount; DimensionIsUpdated = true; }
        }
        /// <summary>
        /// Despite the shorter name, this reads and writes the on-flange weld overlap field.
        /// </summary>
        [XmlIgnore]
        public Length WeldOverlapFlangeToWeb
        {
            get { return new Length(WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMeter); }
            set { WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        [XmlIgnore]
        public Length WeldOverlapFlangeToWebOnWeb
        {
            get { return new Length(WeldOverlapFlangeToWebOnWebLengthValue.ValueInMeter); }
            set { WeldOverlapFlangeToWebOnWebLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }
        #endregion public
        #region PUBLICXML
        /// <summary>
        /// These properties have no XmlIgnore, so XmlSerializer writes them. They share the fields
        /// used by the Length properties: setting 12 here makes WebToFlangeRadius read 0.012 m.
        /// </summary>
        public double WebToFlangeRadiusInMillimeter
        { 
            get {return WebToFlangeRadiusLengthValue.ValueInMillimeter;}
            set
            {
                WebToFlangeRadiusLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true;
            }
        }
        public double FlangeRadiusInMillimeter
        {
            get {return FlangeRadiusLengthValue.ValueInMillimeter;}
            set
            {
                FlangeRadiusLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true;
            }
        }
        public double SlabWebRadiusInMillimeter
        {
            get {return SlabWebRadiusLengthValue.ValueInMillimeter;}
            set
            {
                SlabWebRadiusLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true;
            }
        }
        public double HeadHeightAboveSlabInMillimeter
        {
            get {return HeadHeightAboveSlabLengthValue.ValueInMillimeter;}
            set
            {
                HeadHeightAboveSlabLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true;
            }
        }
        public double HeadWebThicknessInMillimeter
        {
            get {return HeadWebThicknessLengthValue.ValueInMillimeter;}
            set
            {
                HeadWebThicknessLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true;
            }
        }
        /// <summary>
        /// Degrees here and radians in FlangeNeckAngle refer to the same stored angle.
        /// </summary>
        public double FlangeNeckAngleInDegrees
        {
            get { return FlangeNeckAngleValue.ValueInDegrees; }
            set
            {
                FlangeNeckAngleValue.ValueInDegrees = value; DimensionIsUpdated = true;
            }
        }
        public double WeldOverlapFlangeToWebInMillimeter
        {
            get {return WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter;}
            set
            {
                WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true;
            }
        }
        public double WeldOverlapFlangeToWebOnWebInMillimeter
        {
            get {return WeldOverlapFlangeToWebOnWebLengthValue.ValueInMillimeter;}
            set
            {
                WeldOverlapFlangeToWebOnWebLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true;
            }
        }
        #endregion PUBLICXML

        #region INTERFACE METHODS
        /// <summary>
        /// An L-profile source gets the full copy. Any other IDimensionInterface supplies only the
        /// four dimensions every profile shares.
        /// </summary>
        public override void CopyFrom(IDimensionInterface otherDim)
        {
            if (otherDim is DimensionsForLprofile)
            {
                DimensionsForLprofile otherDimLProfile = (DimensionsForLprofile) otherDim;
                this.CopyFrom(otherDimLProfile);
            }
            else
            {
                // These go through the Length properties. The radii, head, angle, weld and Z
                // modulus values already in this object stay as they are. A null otherDim reaches
                // this branch and throws NullReferenceException on the first read.
                this.ProfileHeight = otherDim.ProfileHeight;
                this.WebThickness = otherDim.WebThickness;
                this.FlangeWidth = otherDim.FlangeWidth;
                this.FlangeThickness = otherDim.FlangeThickness;
            }
        }

        /// <summary>
        /// Copies all twelve dimensions plus the table Z modulus in millimetres. Most writes go to
        /// the fields directly, so DimensionIsUpdated is only changed where a property is used.
        /// </summary>
        public void CopyFrom(DimensionsForLprofile otherLProf)
        {
            this.ProfileHeightLengthValue.ValueInMillimeter = otherLProf.ProfileHeightInMillimeter;
            this.WebThicknessLengthValue.ValueInMillimeter = otherLProf.WebThicknessInMillimeter;
            this.FlangeWidthLengthValue.ValueInMillimeter = otherLProf.FlangeWidthInMillimeter;
            this.FlangeThicknessLengthValue.ValueInMillimeter = otherLProf.FlangeThicknessInMillimeter;
            this.WebToFlangeRadiusLengthValue.ValueInMillimeter = otherLProf.WebToFlangeRadiusInMillimeter;
            this.FlangeRadiusLengthValue.ValueInMillimeter = otherLProf.FlangeRadiusInMillimeter;
            this.SlabWebRadiusLengthValue.ValueInMillimeter = otherLProf.SlabWebRadiusInMillimeter;

            this.HeadHeightAboveSlabLengthValue.ValueInMillimeter = otherLProf.HeadHeightAboveSlabInMillimeter;
            this.HeadWebThicknessLengthValue.ValueInMillimeter = otherLProf.HeadWebThicknessInMillimeter;
            // This one copy goes through the degree property, so it sets DimensionIsUpdated on
            // this object.
            this.FlangeNeckAngleInDegrees = otherLProf.FlangeNeckAngleInDegrees;
            this.WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter = otherLProf.WeldOverlapFlangeToWebInMillimeter;
            this.WeldOverlapFlangeToWebOnWebLengthValue.ValueInMillimeter = otherLProf.WeldOverlapFlangeToWebOnWebInMillimeter;

            // The table Z modulus is copied in cubic metres, not millimetres.
            this.TableZmoduleWithStandardPlateValue.ValueInCubicMeter = otherLProf.TableZmoduleWithStandardPlateInCubicMeter;
        }

        public override IDimensionInterface CopyThis()
        {
            // The object initializer runs after the parameterless constructor and assigns each
            // value through its setter. The returned copy therefore has DimensionIsUpdated raised
            // by the L-profile setters, while this object is unchanged.
            DimensionsForLprofile newDim = new DimensionsForLprofile
            {
                ProfileHeightInMillimeter = this.ProfileHeightLengthValue.ValueInMillimeter,
                WebThicknessInMillimeter = this.WebThicknessLengthValue.ValueInMillimeter,
                FlangeWidthInMillimeter = this.FlangeWidthLengthValue.ValueInMillimeter, 
                FlangeThicknessInMillimeter = this.FlangeThicknessLengthValue.ValueInMillimeter,
                WebToFlangeRadiusInMillimeter =     this.WebToFlangeRadiusLengthValue.ValueInMillimeter,
                FlangeRadiusInMillimeter =     this.FlangeRadiusLengthValue.ValueInMillimeter,
                SlabWebRadiusInMillimeter =     this.SlabWebRadiusLengthValue.ValueInMillimeter,
                HeadHeightAboveSlabInMillimeter =     this.HeadHeightAboveSlabLengthValue.ValueInMillimeter,
                HeadWebThicknessInMillimeter =     this.HeadWebThicknessLengthValue.ValueInMillimeter,
                FlangeNeckAngleInDegrees =     this.FlangeNeckAngleValue.ValueInDegrees,
                WeldOverlapFlangeToWebInMillimeter = this.WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter,
                WeldOverlapFlangeToWebOnWebInMillimeter = this.WeldOverlapFlangeToWebOnWebLengthValue.ValueInMillimeter,
                TableZmoduleWithStandardPlateInCubicMeter = this.TableZmoduleWithStandardPlateValue.ValueInCubicMeter

     };
            return newDim;
        }

        /// <summary>
        /// Each value is computed as this + taperingFactor × (other − this). A factor of 0 returns
        /// this profile's values, 1 returns the other's, and 0.5 the midpoint. The factor is not
        /// clamped, so values outside 0..1 extrapolate.
        /// </summary>
        public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.5)
        {
            var newDim = new DimensionsForLprofile();
            // Starting from a full copy means that, when otherProf is not an L-profile, the result
            // is an unchanged copy of this profile.
            newDim.CopyFrom(this);
            if (otherProf is DimensionsForLprofile)
            {
                var otherLProf = (DimensionsForLprofile) otherProf;
                // Example: heights 200 and 300 mm with factor 0.25 give 200 + 0.25 × 100 = 225 mm.
                newDim.ProfileHeightInMillimeter =           this.ProfileHeightInMillimeter + taperingFactor * (otherLProf.ProfileHeightInMillimeter - this.ProfileHeightInMillimeter);
                newDim.WebThicknessInMillimeter =           this.WebThicknessInMillimeter + taperingFactor * (otherLProf.WebThicknessInMillimeter - this.WebThicknessInMillimeter);
                newDim.FlangeWidthInMillimeter =           this.FlangeWidthInMillimeter + taperingFactor * (otherLProf.FlangeWidthInMillimeter - this.FlangeWidthInMillimeter);
                newDim.FlangeThicknessInMillimeter =           this.FlangeThicknessInMillimeter + taperingFactor * (otherLProf.FlangeThicknessInMillimeter - this.FlangeThicknessInMillimeter);
                newDim.WebToFlangeRadiusInMillimeter =           this.WebToFlangeRadiusInMillimeter + taperingFactor * (otherLProf.WebToFlangeRadiusInMillimeter - this.WebToFlangeRadiusInMillimeter);
                newDim.FlangeRadiusInMillimeter =           this.FlangeRadiusInMillimeter + taperingFactor * (otherLProf.FlangeRadiusInMillimeter - this.FlangeRadiusInMillimeter);
                newDim.SlabWebRadiusInMillimeter =           this.SlabWebRadiusInMillimeter + taperingFactor * (otherLProf.SlabWebRadiusInMillimeter - this.SlabWebRadiusInMillimeter);
                newDim.HeadHeightAboveSlabInMillimeter =           this.HeadHeightAboveSlabInMillimeter + taperingFactor * (otherLProf.HeadHeightAboveSlabInMillimeter - this.HeadHeightAboveSlabInMillimeter);
                newDim.HeadWebThicknessInMillimeter =           this.HeadWebThicknessInMillimeter + taperingFactor * (otherLProf.HeadWebThicknessInMillimeter - this.HeadWebThicknessInMillimeter);
                // The angle is interpolated linearly in degrees: 10° and 30° at 0.5 give 20°.
                newDim.FlangeNeckAngleInDegrees =           this.FlangeNeckAngleInDegrees + taperingFactor * (otherLProf.FlangeNeckAngleInDegrees - this.FlangeNeckAngleInDegrees);
                newDim.WeldOverlapFlangeToWebInMillimeter =           this.WeldOverlapFlangeToWebInMillimeter + taperingFactor * (otherLProf.WeldOverlapFlangeToWebInMillimeter - this.WeldOverlapFlangeToWebInMillimeter);
                newDim.WeldOverlapFlangeToWebOnWebInMillimeter =           this.WeldOverlapFlangeToWebOnWebInMillimeter + taperingFactor * (otherLProf.WeldOverlapFlangeToWebOnWebInMillimeter - this.WeldOverlapFlangeToWebOnWebInMillimeter);
                // The table Z modulus is blended linearly in cubic metres, in the same way as the
                // dimensions.
                newDim.TableZmoduleWithStandardPlateInCubicMeter = this.TableZmoduleWithStandardPlateInCubicMeter + taperingFactor * (otherLProf.TableZmoduleWithStandardPlateInCubicMeter - this.TableZmoduleWithStandardPlateInCubicMeter);
            }
            return newDim;
        }
        #endregion INTERFACE METHODS

        #region INTERNAL

        [XmlIgnore]
        internal override PfLengthValue WebHeightLengthValue
        {
            // Web height is the profile height minus the flange thickness and the on-web weld
            // overlap. Example: 200 − 12 − 3 = 185 mm; with no overlap it is 188 mm.
            get { return (PfLengthValue)(ProfileHeightLengthValue - FlangeThicknessLengthValue - WeldOverlapFlangeToWebOnWebLengthValue); }
        }
        [XmlIgnore]
        internal override PfLengthValue FlangeOutstandLengthValue
        {
            get 
            {
                // Flange outstand is the flange width minus half the web thickness and the
                // on-flange weld overlap. Example: 100 − 0.5 × 8 − 2 = 94 mm.
                PfLengthValue weld = WeldOverlapFlangeToWebOnFlangeLengthValue;
                return (PfLengthValue)(FlangeWidthLengthValue - 0.5*WebThicknessLengthValue - weld);
            }
        }
        #endregion

        public override string ToString()
        {
            // Length.DisplayUnit is set through the type name, so it is static. Every later Length
            // formatting in the process uses millimetres, not just this call.
            Length.DisplayUnit = Length.Millimeter;
            // Height is formatted without a pattern; the other values use "0.###", which gives at
            // most three decimals and drops trailing zeros.
            string text = "L-prof.: " + ProfileHeight.ToString(System.Globalization.CultureInfo.InvariantCulture) + " x " + FlangeWidth.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " x " + WebThickness.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
            // Flange thickness is appended only when it differs from web thickness, as judged by
            // Length's != operator. So 200×100×10 with tf 10 gives three terms, and tf 12 gives
            // four.
            if (WebThickness != FlangeThickness)
            {
                text += " x " + FlangeThickness.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
            }
            return text;
        }
    }
}
