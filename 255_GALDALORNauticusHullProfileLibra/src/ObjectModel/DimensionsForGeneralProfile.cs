/*
 * Describes a profile whose shape is given by outer and inner outlines of points. Height and web
 * thickness are read back as the Y and X extents of the outer outline, multiplied by 1000 and
 * rounded to four decimals. Copies get fresh point objects, so a copy can be rotated and scaled
 * without changing its source. Averaging applies part of this profile's own twist angle and
 * scaling factor to a copy of its outline, and stores the twist and scale still left to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Math = System.Math;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
  public class DimensionsForGeneralProfile : DimensionBaseImplementation
  {
    public DimensionsForGeneralProfile() { }
    #region AbstractVirtual overrides
    /// <summary>
    /// Copy from one dimension implementation to this dimension implementation.
    /// </summary>
    /// <param name="otherDim"></param>
    public override void CopyFrom(IDimensionInterface otherDim)
    {
      // A general profile copies its full outline and inputs. Any other kind passes only its four
      // base dimensions through setters; the height and web thickness setters below also flag the
      // dimension as updated.
      if (otherDim is DimensionsForGeneralProfile)
      {
        DimensionsForGeneralProfile gen = (DimensionsForGeneralProfile)otherDim;
        CopyFrom(gen);
      }
      else
      {
        ProfileHeightInMillimeter = otherDim.ProfileHeightInMillimeter;
        WebThicknessInMillimeter = otherDim.WebThicknessInMillimeter;
        FlangeWidthInMillimeter = otherDim.FlangeWidthInMillimeter;
        FlangeThicknessInMillimeter = otherDim.FlangeThicknessInMillimeter;

      }
    }

    public override double ProfileHeightInMillimeter
    {
      get
      {
        // An empty outline gives a height of 0.
        if (OuterCircumferentialPoints.Count <= 0)
        {
          return 0;
        }
        else
        {
          // Takes the Y extent of the outer outline and multiplies it by 1000. For example, PosY
          // from -0.05 to 0.15 gives 200.
          double xmin = float.MaxValue;
          double xmax = float.MinValue;
          foreach (PlottingPoint point in OuterCircumferentialPoints)
          {
            if (point.PosY < xmin) xmin = point.PosY;
            if (point.PosY > xmax) xmax = point.PosY;
          }
          return Math.Round((xmax - xmin) * 1000, 4);
        }
      }
      set
      {
        // The value is stored in the base field and flagged as updated, but the getter above still
        // derives its result from the outline.
        ProfileHeightLengthValue.ValueInMillimeter = value;
        DimensionIsUpdated = true;
      }
    }

    public override double WebThicknessInMillimeter
    {
      get
      {
        if (OuterCircumferentialPoints.Count <= 0)
        {
          return 0;
        }
        else
        {
          // This is the same extent scan as for the height, but over PosX.
          double xmin = float.MaxValue;
          double xmax = float.MinValue;
          foreach (PlottingPoint point in OuterCircumferentialPoints)
          {
            if (point.PosX < xmin) xmin = point.PosX;
            if (point.PosX > xmax) xmax = point.PosX;
          }
          return Math.Round((xmax - xmin) * 1000, 4);
        }
      }
      set
      {
        WebThicknessLengthValue.ValueInMillimeter = value;
        DimensionIsUpdated = true;
      }
    }
    /// <summary>
    /// Copy from one dimension implementation to this dimension implementation.
    /// </summary>
    /// <param name="otherGenProf"></param>
    public void CopyFrom(DimensionsForGeneralProfile otherGenProf)
    {
      // Each point is rebuilt into a new list, so moving points in the copy leaves the source
      // outline unchanged.
      OuterCircumferentialPoints = DuplicateListValuesToNewList(otherGenProf.OuterCircumferentialPoints);
      InnerCircumferentialPoints = DuplicateListValuesToNewList(otherGenProf.InnerCircumferentialPoints);
      CwInputInCm6 = otherGenProf.CwInputInCm6;
      WxInputInCm3 = otherGenProf.WxInputInCm3;
      IxInputInCm4 = otherGenProf.IxInputInCm4;
      TaperedTwistAngle = otherGenProf.TaperedTwistAngle;
      TaperedScalingFactor = otherGenProf.TaperedScalingFactor;
    }

    /// <summary>
    /// Virtual function that creates a copy of the actual object.
    /// </summary>
    /// <returns>A new identical copy of the object</returns>
    public override IDimensionInterface CopyThis()
    {
      // Copies the outlines, the inputs, twist angle and scaling factor.
      DimensionsForGeneralProfile generalProfile = new DimensionsForGeneralProfile();
      generalProfile.CopyFrom(this);
      return generalProfile;
    }

    /// <summary>
    /// Create a new average dimension object based on this and another dimensionProvider.
    /// Allow for applying a tapering factor.
    /// </summary>
    /// <param name="otherProfDim">Calculate the average with this dimensionProvider</param>
    /// <param name="taperingFactor">Value between zero and one, where zero gives 100% weight to this implementation and one gives 100% weight to other object.</param>
    /// <returns>A new average of the two profiles</returns>
    public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProfDim, double taperingFactor = 0.50)
    {
      DimensionsForGeneralProfile averageDim = new DimensionsForGeneralProfile();
      // Works on a deep copy of this profile. otherProfDim is never read, so the result depends
      // only on this profile's own twist and scale.
      averageDim.CopyFrom(this);
      // The share of the twist applied at this factor, converted from degrees to radians. For
      // example, 10 degrees at factor 0.5 gives 5 degrees, about 0.087 rad.
      double rad = taperingFactor * TaperedTwistAngle * Math.PI / 180;
      // The scale moves linearly from 1 toward TaperedScalingFactor. For example, 1.2 at factor
      // 0.5 gives 1.1.
      double scaleF = 1+(TaperedScalingFactor-1)*taperingFactor;
      // Twists of 0.01 rad or less, about 0.57 degrees, skip the rotation; scaling still runs.
      if (Math.Abs(rad) > 0.01)
      {
        // Points are rotated counterclockwise about the origin.
        double x0 = 0;
        double y0 = 0;

        foreach (var point in averageDim.OuterCircumferentialPoints)
        {
          double xrot = x0 + (point.PosX - x0) * Math.Cos(rad) - (point.PosY - y0) * Math.Sin(rad);
          double yrot = y0 + (point.PosY - y0) * Math.Cos(rad) + (point.PosX - x0) * Math.Sin(rad);
          point.PosX = xrot;
          point.PosY = yrot;
        }
        foreach (var point in averageDim.InnerCircumferentialPoints)
        {
          double xrot = x0 + (point.PosX - x0) * Math.Cos(rad) - (point.PosY - y0) * Math.Sin(rad);
          double yrot = y0 + (point.PosY - y0) * Math.Cos(rad) + (point.PosX - x0) * Math.Sin(rad);
          point.PosX = xrot;
          point.PosY = yrot;
        }

      }
      
      // Segment radii are scaled along with the positions, so rounded corners keep their
      // proportions.
      foreach (var point in averageDim.OuterCircumferentialPoints)
      {
        point.PosX = point.PosX * scaleF;
        point.PosY = point.PosY * scaleF;
        point.RadiusOfNextSegment = point.RadiusOfNextSegment * scaleF;
      }
      foreach (var point in averageDim.InnerCircumferentialPoints)
      {
        point.PosX = point.PosX * scaleF;
        point.PosY = point.PosY * scaleF;
        point.RadiusOfNextSegment = point.RadiusOfNextSegment * scaleF;
      }
      // The result keeps the twist and scale still left to apply: 5 of 10 degrees, and 1.2 / 1.1 ≈
      // 1.0909. Applying the remainder later then reaches the full values, within the four-decimal
      // rounding.
      averageDim.TaperedTwistAngle = Math.Round((1 - taperingFactor) *TaperedTwistAngle,4);
      averageDim.TaperedScalingFactor = Math.Round(TaperedScalingFactor / scaleF,4);
      return averageDim;
    }
    #endregion

    /// <summary>
    /// Make a full deep copy of any list of points.
    /// </summary>
    /// <param name="pointList"></param>
    /// <returns></returns>
    private static List<PlottingPoint> DuplicateListValuesToNewList(List<PlottingPoint> pointList)
    {
      List<PlottingPoint> duplicateInner = new List<PlottingPoint>();
      foreach (PlottingPoint point in pointList)
      {
        // A new point is built from the position and segment radius.
        duplicateInner.Add(new PlottingPoint(point.PosX, point.PosY, point.RadiusOfNextSegment));
      }

      return duplicateInner;
    }


    public double WxInputInCm3 { get; set; }
    public double IxInputInCm4 { get; set; }
    public double CwInputInCm6 { get; set; }
    public double TaperedTwistAngle { get; set; }
    public double TaperedScalingFactor { get; set; }
    /// <summary>
    /// The lists start empty, so the extent getters and copies work on a newly created instance.
    /// </summary>
    public List<PlottingPoint> OuterCircumferentialPoints { get; set; } = new List<PlottingPoint>();
    public List<PlottingPoint> InnerCircumferentialPoints { get; set; } = new List<PlottingPoint>();
    public List<SubProfileInsert> OuterSubProfiles { get; set; } = new List<SubProfileInsert>();
    public List<SubProfileInsert> InnerSubProfiles { get; set; } = new List<SubProfileInsert>();
  }
}
