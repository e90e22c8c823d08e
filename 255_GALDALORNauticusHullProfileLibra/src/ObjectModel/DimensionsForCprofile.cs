using System;
using System.Globalization;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
  /// <summary>
  /// Dimensions of a channel (C) profile: the base sizes plus additional flange width and
  /// thickness, two edge radii and a flange neck angle. Every setter here marks the dimension as
  /// updated.
  /// </summary>
  public class DimensionsForCprofile : DimensionBaseImplementation
  {
    /// <summary>
    /// This is the additional width of flange region of the C-Profile. Positive = enlargement.
    /// </summary>
    internal readonly PfLengthValue UpperAddFlangeWidthLengthValue = new PfLengthValue(0.0);
    /// <summary>
    /// This is the additional width of flange region of the C-Profile. Positive = enlargement.
    /// </summary>
    internal readonly PfLengthValue LowerAddFlangeWidthLengthValue = new PfLengthValue(0.0);
    /// <summary>
    /// This is the additional thickness of flange region of the C-Profile. Positive = enlargement.
    /// </summary>
    internal readonly PfLengthValue UpperAddFlangeThicknessLengthValue = new PfLengthValue(0.0);
    /// <summary>
    /// This is the additional thickness of flange region of the C-Profile. Positive = enlargement.
    /// </summary>
    internal readonly PfLengthValue LowerAddFlangeThicknessLengthValue = new PfLengthValue(0.0);

    /// <summary>
    /// The Web to flange radius. Edge radius between web and flange.
    /// </summary>
    internal readonly PfLengthValue WebToFlangeRadiusLengthValue = new PfLengthValue(0.0);

    /// <summary>
    /// The Flange radius. Edge radius between web and flange.
    /// </summary>
    internal readonly PfLengthValue FlangeRadiusLengthValue = new PfLengthValue(0.0);
    /// <summary>
    /// The Flange Neck Angle (Henne Vinkel)
    /// </summary>
    internal readonly PfAngleValue FlangeNeckAngleValue = new PfAngleValue(0.0);

    /// <summary>
    /// Leaves every C-profile field at zero. Only the Russian code is set, to an empty string.
    /// </summary>
    public DimensionsForCprofile()
    {
      RussianCode = string.Empty;
    }

    /// <summary>
    /// Unit-typed constructor. It also stores the tabulated section modulus with standard plate,
    /// which the millimetre constructor does not set. It does not set the Russian code.
    /// </summary>
    public DimensionsForCprofile(Length hw, Length bf, Length tw, Length tf, Length radi1, Length radi2, Angle bulbAngle, SectionModulus standardPlateZ)
    {
      //Set all fields
      ProfileHeight = hw;
      WebThickness = tw;
      FlangeWidth = bf;
      FlangeThickness = tf;

      WebToFlangeRadius = radi1;

      FlangeRadius = radi2;

      FlangeNeckAngle = bulbAngle;

      TableZmoduleWithStandardPlate = standardPlateZ;
    }

    /// <summary>
    /// Millimetre and degree constructor. It writes the backing values directly, so
    /// DimensionIsUpdated is not raised. The additional flange sizes and the table section modulus
    /// stay at zero.
    /// </summary>
    public DimensionsForCprofile(double profileHeightInMilliMeter,
                                 double flangeWidthInMilliMeter,
                                 double webThicknessInMilliMeter,
                                 double flangeThicknessInMilliMeter,
                                 double radi1InMilliMeter,
                                 double radi2InMilliMeter,
                                 double bulbAngleInDegrees)
    {
      //Set all fields
      ProfileHeightLengthValue.ValueInMillimeter = profileHeightInMilliMeter;
      WebThicknessLengthValue.ValueInMillimeter = webThicknessInMilliMeter;
      FlangeWidthLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
      FlangeThicknessLengthValue.ValueInMillimeter = flangeThicknessInMilliMeter;

      WebToFlangeRadiusLengthValue.ValueInMillimeter = radi1InMilliMeter;
      FlangeRadiusLengthValue.ValueInMillimeter = radi2InMilliMeter;

      FlangeNeckAngleValue.ValueInDegrees = bulbAngleInDegrees;
    }

    /// <summary>
    /// This is the additional width of flange region of the C-Profile. Positive = enlargement.
    /// </summary>
    [XmlIgnore]
    public Length UpperAdditionalFlangeWidth
    {
      // The getter builds a new Length from metres on every call, so changing the returned object
      // does not change the stored dimension.
      get { return new Length(UpperAddFlangeWidthLengthValue.ValueInMeter); }
      set
      {
        UpperAddFlangeWidthLengthValue.ValueInMeter = value.Amount;
        DimensionIsUpdated = true;
      }
    }

    /// <summary>
    /// This is the additional thickness of flange region of the C-Profile. Positive = enlargement.
    /// </summary>
    [XmlIgnore]
    public Length UpperAdditionalFlangeThickness
    {
      get { return new Length(UpperAddFlangeThicknessLengthValue.ValueInMeter); }
      set
      {
        UpperAddFlangeThicknessLengthValue.ValueInMeter = value.Amount;
        DimensionIsUpdated = true;
      }
    }

    /// <summary>
    /// This is the additional width of flange region of the C-Profile. Positive = enlargement.
    /// </summary>
    [XmlIgnore]
    public Length LowerAdditionalFlangeWidth
    {
      get { return new Length(LowerAddFlangeWidthLengthValue.ValueInMeter); }
      set
      {
        LowerAddFlangeWidthLengthValue.ValueInMeter = value.Amount;
        DimensionIsUpdated = true;
      }
    }

    /// <summary>
    /// This is the additional thickness of flange region of the C-Profile. Positive = enlargement.
    /// </summary>
    [XmlIgnore]
    public Length LowerAdditionalFlangeThickness
    {
      get { return new Length(LowerAddFlangeThicknessLengthValue.ValueInMeter); }
      set
      {
        LowerAddFlangeThicknessLengthValue.ValueInMeter = value.Amount;
        DimensionIsUpdated = true;
      }
    }

    /// <summary>
    /// The Web to flange radius. Edge radius between web and flange.
    /// </summary>
    [XmlIgnore]
    public Length WebToFlangeRadius
    {
      get { return new Length(WebToFlangeRadiusLengthValue.ValueInMeter); }
      set
      {
        WebToFlangeRadiusLengthValue.ValueInMeter = value.Amount;
        DimensionIsUpdated = true;
      }
    }

    /// <summary>
    /// The Flange radius. Edge radius between web and flange.
    /// </summary>
    [XmlIgnore]
    public Length FlangeRadius
    {
      get { return new Length(FlangeRadiusLengthValue.ValueInMeter); }
      set
      {
        FlangeRadiusLengthValue.ValueInMeter = value.Amount;
        DimensionIsUpdated = true;
      }
    }

    /// <summary>
    /// The Flange Neck Angle (Henne Vinkel)
    /// </summary>
    [XmlIgnore]
    public Angle FlangeNeckAngle
    {
      // Angles go in and out in radians here. FlangeNeckAngleInDegrees views the same stored value
      // in degrees.
      get { return new Angle(FlangeNeckAngleValue.ValueInRadians); }
      set
      {
        FlangeNeckAngleValue.ValueInRadians = value.Amount;
        DimensionIsUpdated = true;
      }
    }

    /// <summary>
    /// Millimetre view of the same backing value as UpperAdditionalFlangeWidth. It is not marked
    /// XmlIgnore, so this is the form that XML serialization writes.
    /// </summary>
    public double UpperAdditionalFlangeWidthInMillimeter
    {
      get { return UpperAddFlangeWidthLengthValue.ValueInMillimeter; }
      set
      {
        UpperAddFlangeWidthLengthValue.ValueInMillimeter = value;
        DimensionIsUpdated = true;
      }
    }

    public double UpperAdditionalFlangeThicknessInMillimeter
    {
      get { return UpperAddFlangeThicknessLengthValue.ValueInMillimeter; }
      set
      {
        UpperAddFlangeThicknessLengthValue.ValueInMillimeter = value;
        DimensionIsUpdated = true;
      }
    }

    public double LowerAdditionalFlangeWidthInMillimeter
    {
      get { return LowerAddFlangeWidthLengthValue.ValueInMillimeter; }
      set
      {
        LowerAddFlangeWidthLengthValue.ValueInMillimeter = value;
        DimensionIsUpdated = true;
      }
    }

    public double LowerAdditionalFlangeThicknessInMillimeter
    {
      get { return LowerAddFlangeThicknessLengthValue.ValueInMillimeter; }
      set
      {
        LowerAddFlangeThicknessLengthValue.ValueInMillimeter = value;
        DimensionIsUpdated = true;
      }
    }

    public double WebToFlangeRadiusInMillimeter
    {
      get { return WebToFlangeRadiusLengthValue.ValueInMillimeter; }
      set
      {
        WebToFlangeRadiusLengthValue.ValueInMillimeter = value;
        DimensionIsUpdated = true;
      }
    }

    public double FlangeRadiusInMillimeter
    {
      get { return FlangeRadiusLengthValue.ValueInMillimeter; }
      set
      {
        FlangeRadiusLengthValue.ValueInMillimeter = value;
        DimensionIsUpdated = true;
      }
    }

    public double FlangeNeckAngleInDegrees
    {
      get { return FlangeNeckAngleValue.ValueInDegrees; }
      set
      {
        FlangeNeckAngleValue.ValueInDegrees = value;
        DimensionIsUpdated = true;
      }
    }

    /// <summary>
    /// Derived value with no setter, so it is not serialized and never raises DimensionIsUpdated.
    /// </summary>
    [XmlIgnore]
    public double ChannelStraightNoseHeightInMillimeter
    {
      get { return ChannelStraightNoseHeightLengthValue.ValueInMillimeter; }
    }

    /// <summary>
    /// Height of the straight part of the flange nose. It is the flange thickness reduced by the
    /// neck slope and by the flange radius.
    /// </summary>
    [XmlIgnore]
    internal PfLengthValue ChannelStraightNoseHeightLengthValue
    {
      get
      {
        // With no flange thickness nothing can be derived, so the height is zero.
        if (FlangeThicknessLengthValue == null) return new PfLengthValue(0.0);

        // Not possible to calc. (or don't know how to calc)
        if (FlangeNeckAngleValue == null || FlangeWidthLengthValue == null || WebThicknessLengthValue == null)
          return new PfLengthValue(FlangeThicknessLengthValue);

        PfAngleValue almostZeroAngle = new PfAngleValue(0.000001);
        PfLengthValue almostZeroRadius = new PfLengthValue(0.000001);

        // Flange square and not rounded, so the nose is the full flange thickness.
        if(FlangeNeckAngleValue <= almostZeroAngle && FlangeRadiusLengthValue <= almostZeroRadius)
          return new PfLengthValue(FlangeThicknessLengthValue);


        PfLengthValue sizeValue = FlangeThicknessLengthValue.CreateCopy();
        PfAngleValue remainingAngle = new PfAngleValue(0.0);

        PfAngleValue ang = FlangeNeckAngleValue;
        // Only angles strictly between zero and 90 degrees slope the flange. Example: tf 10, bf
        // 80, tw 8, angle 5 degrees gives 10 - 0.5*72*tan 5 deg, about 6.85 mm, and leaves
        // (90-5)/2 = 42.5 degrees for the radius.
        if (Math.Abs(ang) > almostZeroAngle && Math.Abs(ang.ValueInDegrees) < (90 - almostZeroAngle))
        {
          sizeValue = FlangeThicknessLengthValue - 0.5 * (FlangeWidthLengthValue - WebThicknessLengthValue) * Math.Tan(ang.ValueInRadians);
          remainingAngle.ValueInDegrees = (90.0 - ang.ValueInDegrees) / 2.0;
        }

        PfLengthValue rad = FlangeRadiusLengthValue;
        // For a square neck the whole radius is taken off. Otherwise it is scaled by tan of the
        // remaining half angle. Example: radius 4 with 42.5 degrees takes off about 3.67 mm.
        if (rad > almostZeroRadius)
        {
          if (Math.Abs(ang) <= almostZeroAngle)
            sizeValue = sizeValue - rad;
          else
            sizeValue = sizeValue - rad * Math.Tan(remainingAngle.ValueInRadians);
        }          

        // The result is not clamped, so a steep angle or a large radius can make it negative.
        return sizeValue;
      }
    }
    #region AbstractVirtual overrides
    /// <summary>
    /// Copy from one dimension implementation to this dimension implementation.
    /// </summary>
    /// <param name="otherDim"></param>
    public override void CopyFrom(IDimensionInterface otherDim)
    {
      // A C-profile source copies every C-profile field. Any other type only passes the four base
      // dimensions, and the C-specific fields keep their current values.
      if (otherDim is DimensionsForCprofile)
      {
        DimensionsForCprofile cProf = (DimensionsForCprofile)otherDim;
        CopyFrom(cProf);
      }
      else
      {
        ProfileHeight = otherDim.ProfileHeight;
        WebThickness = otherDim.WebThickness;
        FlangeWidth = otherDim.FlangeWidth;
        FlangeThickness = otherDim.FlangeThickness;        
      }
    }

    /// <summary>
    /// Copy from one dimension implementation to this dimension implementation.
    /// </summary>
    /// <param name="otherCProf"></param>
    public void CopyFrom(DimensionsForCprofile otherCProf)
    {
      // Values are written through the backing fields, so DimensionIsUpdated is not raised here
      // except by the neck angle setter. The table section modulus is not copied.
      UpperAddFlangeWidthLengthValue.ValueInMillimeter = otherCProf.UpperAdditionalFlangeWidthInMillimeter;
      UpperAddFlangeThicknessLengthValue.ValueInMillimeter = otherCProf.UpperAdditionalFlangeThicknessInMillimeter;
      LowerAddFlangeWidthLengthValue.ValueInMillimeter = otherCProf.LowerAdditionalFlangeWidthInMillimeter;
      LowerAddFlangeThicknessLengthValue.ValueInMillimeter = otherCProf.LowerAdditionalFlangeThicknessInMillimeter;

      ProfileHeightLengthValue.ValueInMillimeter = otherCProf.ProfileHeightInMillimeter;
      WebThicknessLengthValue.ValueInMillimeter = otherCProf.WebThicknessInMillimeter;
      FlangeWidthLengthValue.ValueInMillimeter = otherCProf.FlangeWidthInMillimeter;
      FlangeThicknessLengthValue.ValueInMillimeter = otherCProf.FlangeThicknessInMillimeter;

      WebToFlangeRadiusLengthValue.ValueInMillimeter = otherCProf.WebToFlangeRadiusInMillimeter;

      FlangeRadiusLengthValue.ValueInMillimeter = otherCProf.FlangeRadiusInMillimeter;

      // This goes through the public setter, unlike the lines above, so copying always marks this
      // object as updated.
      FlangeNeckAngleInDegrees = otherCProf.FlangeNeckAngleInDegrees;     
    }

    /// <summary>
    /// Virtual function that creates a copy of the actual object.
    /// </summary>
    /// <returns>A new identical copy of the object</returns>
    public override IDimensionInterface CopyThis()
    {            
      DimensionsForCprofile duplicateCProfile;
      // Every value, the table section modulus included, goes through the millimetre setters of a
      // new object. The copy therefore starts with DimensionIsUpdated set.
      duplicateCProfile = new DimensionsForCprofile
      {
        UpperAdditionalFlangeWidthInMillimeter = UpperAddFlangeWidthLengthValue.ValueInMillimeter,
        UpperAdditionalFlangeThicknessInMillimeter = UpperAddFlangeThicknessLengthValue.ValueInMillimeter,
        LowerAdditionalFlangeWidthInMillimeter = LowerAddFlangeWidthLengthValue.ValueInMillimeter,
        LowerAdditionalFlangeThicknessInMillimeter = LowerAddFlangeThicknessLengthValue.ValueInMillimeter,
        ProfileHeightInMillimeter = ProfileHeightLengthValue.ValueInMillimeter,
        WebThicknessInMillimeter = WebThicknessLengthValue.ValueInMillimeter,
        FlangeWidthInMillimeter = FlangeWidthLengthValue.ValueInMillimeter,
        FlangeThicknessInMillimeter = FlangeThicknessLengthValue.ValueInMillimeter,
        WebToFlangeRadiusInMillimeter = WebToFlangeRadiusLengthValue.ValueInMillimeter,
        FlangeRadiusInMillimeter = FlangeRadiusLengthValue.ValueInMillimeter,
        FlangeNeckAngleInDegrees = FlangeNeckAngleValue.ValueInDegrees,
        TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateValue.ValueInCubicMeter
      };
      return duplicateCProfile;
    }

    /// <summary>
    /// Create a new average dimension object based on this and another dimensionProvider.
    /// Allow for applying a tapering factor.
    /// </summary>
    /// <param name="otherProf">Calculate the average with this dimensionProvider</param>
    /// <param name="taperingFactor">Value between zero and one, where zero gives 100% weight to this implementation and one gives 100% weight to other object.</param>
    /// <returns>A new average of the two profiles</returns>
    public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.50)
    {      
      // The result starts as a copy of this profile. If the other profile is not a C-profile, the
      // copy is returned unchanged, whatever the tapering factor.
      DimensionsForCprofile avDims = new DimensionsForCprofile();
      avDims.CopyFrom(this);
      if (otherProf is DimensionsForCprofile)
      {
        DimensionsForCprofile otherCprof = (DimensionsForCprofile)otherProf;
        // Each field is a linear interpolation: this + f*(other - this). Example: heights 200 and
        // 300 with f 0.25 give 225. The factor is not clamped, so values outside 0..1 extrapolate.
        avDims.UpperAddFlangeWidthLengthValue.ValueInMillimeter = UpperAdditionalFlangeWidthInMillimeter + taperingFactor * (otherCprof.UpperAdditionalFlangeWidthInMillimeter - UpperAdditionalFlangeWidthInMillimeter);
        avDims.UpperAddFlangeThicknessLengthValue.ValueInMillimeter = UpperAdditionalFlangeThicknessInMillimeter + taperingFactor * (otherCprof.UpperAdditionalFlangeThicknessInMillimeter - UpperAdditionalFlangeThicknessInMillimeter);
        avDims.LowerAddFlangeWidthLengthValue.ValueInMillimeter = LowerAdditionalFlangeWidthInMillimeter + taperingFactor * (otherCprof.LowerAdditionalFlangeWidthInMillimeter - LowerAdditionalFlangeWidthInMillimeter);
        avDims.LowerAddFlangeThicknessLengthValue.ValueInMillimeter = LowerAdditionalFlangeThicknessInMillimeter + taperingFactor * (otherCprof.LowerAdditionalFlangeThicknessInMillimeter - LowerAdditionalFlangeThicknessInMillimeter);
        avDims.ProfileHeightInMillimeter = ProfileHeightInMillimeter + taperingFactor * (otherCprof.ProfileHeightInMillimeter - ProfileHeightInMillimeter);
        avDims.WebThicknessInMillimeter = WebThicknessInMillimeter + taperingFactor * (otherCprof.WebThicknessInMillimeter - WebThicknessInMillimeter);
        avDims.FlangeWidthInMillimeter = FlangeWidthInMillimeter + taperingFactor * (otherCprof.FlangeWidthInMillimeter - FlangeWidthInMillimeter);
        avDims.FlangeThicknessInMillimeter = FlangeThicknessInMillimeter + taperingFactor * (otherCprof.FlangeThicknessInMillimeter - FlangeThicknessInMillimeter);
        avDims.WebToFlangeRadiusInMillimeter = WebToFlangeRadiusInMillimeter + taperingFactor * (otherCprof.WebToFlangeRadiusInMillimeter - WebToFlangeRadiusInMillimeter);
        avDims.FlangeRadiusInMillimeter = FlangeRadiusInMillimeter + taperingFactor * (otherCprof.FlangeRadiusInMillimeter - FlangeRadiusInMillimeter);
        avDims.FlangeNeckAngleInDegrees = FlangeNeckAngleInDegrees + taperingFactor * (otherCprof.FlangeNeckAngleInDegrees - FlangeNeckAngleInDegrees);
        avDims.TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter + taperingFactor * (otherCprof.TableZmoduleWithStandardPlateInCubicMeter - TableZmoduleWithStandardPlateInCubicMeter);
      }

      return avDims;
    }
    #endregion

    /// <summary>
    /// Virtual, that shall return the much used and useful web height of a profile. As each profile
    /// is so dimensioned to get this value defined.
    /// </summary>
    [XmlIgnore]
    internal override PfLengthValue WebHeightLengthValue
    {
      get
      {
        // Assumes upper and lower flanges of equal thickness. Example: height 200 with tf 10 gives
        // a web of 180.
        return ProfileHeightLengthValue - 2.0 * FlangeThicknessLengthValue;
      }
    }

    /// <summary>
    /// The distance from the 'flange top' centerline of the web and to the tip of the flange.
    /// </summary>
    [XmlIgnore]
    internal override PfLengthValue FlangeOutstandLengthValue
    {
      get
      {
        // Measured from the web centreline, so half the web thickness is taken off. Example: bf 80
        // with tw 8 gives 76.
        return FlangeWidthLengthValue - 0.5 * WebThicknessLengthValue;
      }
    }

    /// <summary>
    /// String describing the profile. Extra text if the flange and the web thickness differs.
    /// </summary>
    public override string ToString()
    {
      // Sets the global display unit for Length as a side effect, so every Length formatted
      // afterwards shows in millimetres.
      Length.DisplayUnit = Length.Millimeter;
      // The height uses the default format, while the other sizes use up to three decimals.
      string resString = "C-prof.: " + ProfileHeight.ToString(CultureInfo.InvariantCulture) + " x " + FlangeWidth.ToString("0.###", CultureInfo.InvariantCulture) + " x " + WebThickness.ToString("0.###", CultureInfo.InvariantCulture);
      // The flange thickness is added only when it differs from the web thickness. With equal
      // thicknesses the text shows three sizes, not four.
      if (WebThickness != FlangeThickness)
        resString = resString + " x " + FlangeThickness.ToString("0.###", CultureInfo.InvariantCulture);
      return resString;
    }
  }
}
