using System;
using System.Globalization;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
  /// <summary>
  /// Flat bar: only height and web thickness apply. Flange width and thickness are held at zero.
  /// </summary>
  public class DimensionsForFlatBar : DimensionBaseImplementation
  {

    public DimensionsForFlatBar()
    {
      RussianCode = string.Empty;
    }

    /// <summary>
    /// The flange sizes are set to zero explicitly, so a flat bar built here never carries flange
    /// values.
    /// </summary>
    public DimensionsForFlatBar(Length hw, Length tw, SectionModulus standardPlateZ)
    {
      ProfileHeight = hw;
      WebThickness = tw;
      FlangeWidth = 0 * Length.Meter;
      FlangeThickness = 0 * Length.Meter;
      RussianCode = string.Empty;
      TableZmoduleWithStandardPlate = standardPlateZ;
    }

    /// <summary>
    /// The millimetre constructor writes the backing values directly and does not set the table
    /// section modulus, which stays at its default.
    /// </summary>
    public DimensionsForFlatBar(double heightInMilliMeter, double webThicknessInMilliMeter)
    {
      ProfileHeightLengthValue.ValueInMillimeter = heightInMilliMeter;
      WebThicknessLengthValue.ValueInMillimeter = webThicknessInMilliMeter;
      FlangeWidthLengthValue.ValueInMillimeter = 0;
      FlangeThicknessLengthValue.ValueInMillimeter = 0;

      RussianCode = string.Empty;

    }
    #region AbstractVirtual overrides
    /// <summary>
    /// Copy from one dimension implementation to this dimension implementation.
    /// </summary>
    /// <param name="otherDim"></param>
    public override void CopyFrom(IDimensionInterface otherDim)
    {
      // Any other profile type gives only its height and web thickness. Its flange sizes are
      // dropped, so the flat bar keeps zero flange.
      if (otherDim is DimensionsForFlatBar)
      {
        DimensionsForFlatBar fdim = (DimensionsForFlatBar)otherDim;
        CopyFrom(fdim);
      }
      else
      {
        ProfileHeightLengthValue.ValueInMillimeter = otherDim.ProfileHeightInMillimeter;
        WebThicknessLengthValue.ValueInMillimeter = otherDim.WebThicknessInMillimeter;        
      }
    }

    /// <summary>
    /// Copy from one Flatbar implementation to this dimension implementation.
    /// </summary>
    /// <param name="otherFlatBar"></param>
    public void CopyFrom(DimensionsForFlatBar otherFlatBar)
    {
      ProfileHeightLengthValue.ValueInMillimeter = otherFlatBar.ProfileHeightInMillimeter;
      WebThicknessLengthValue.ValueInMillimeter = otherFlatBar.WebThicknessInMillimeter;      
      // The table section modulus is copied only from another flat bar.
      TableZmoduleWithStandardPlateValue.ValueInCubicMeter = otherFlatBar.TableZmoduleWithStandardPlateValue.ValueInCubicMeter;
    }

    /// <summary>
    /// Virtual function that creates a copy of the actual object.
    /// </summary>
    /// <returns>A new identical copy of the object</returns>
    public override IDimensionInterface CopyThis()
    {
      // The copy is built from the typed properties, so it includes the table section modulus and
      // resets the Russian code to empty.
      return new DimensionsForFlatBar(ProfileHeight, WebThickness, TableZmoduleWithStandardPlate);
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
      // If the other profile is not a flat bar, the result is an untapered copy of this one.
      DimensionsForFlatBar avDims = new DimensionsForFlatBar();
      avDims.CopyFrom(this);
      if (otherProf is DimensionsForFlatBar)
      {
        var otherCprof = (DimensionsForFlatBar)otherProf;
        // Linear interpolation: with f 0.5, web thicknesses of 10 and 14 give 12.
        avDims.ProfileHeightInMillimeter = ProfileHeightInMillimeter + taperingFactor * (otherCprof.ProfileHeightInMillimeter - ProfileHeightInMillimeter);
        avDims.WebThicknessInMillimeter = WebThicknessInMillimeter + taperingFactor * (otherCprof.WebThicknessInMillimeter - WebThicknessInMillimeter);
        avDims.TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter + taperingFactor * (otherCprof.TableZmoduleWithStandardPlateInCubicMeter - TableZmoduleWithStandardPlateInCubicMeter);
      }

      return avDims;
    }
    #endregion
        
    /// <summary>
    /// String describing the profile. Extra text if the flange and the web thickness differs.
    /// </summary>
    public override string ToString()
    {
      Length.DisplayUnit = Length.Millimeter;
      string resString = "Flatbar: " + ProfileHeight.ToString("0.###", CultureInfo.InvariantCulture) + " x " + WebThickness.ToString("0.###", CultureInfo.InvariantCulture);
      return resString;
    }
  }
}
