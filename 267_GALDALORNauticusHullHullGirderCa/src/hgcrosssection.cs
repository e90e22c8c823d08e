/*
 * Holds the hull-girder results of one cross-section at a given x-position, and attaches itself to
 * that cross-section as an analysis object. Section properties such as area, weight per metre,
 * centroid, moments of inertia and first moment exist in two sets, gross and S11A. The IsS11A flag
 * decides which set each of those properties reads and writes, so callers must set the flag before
 * storing or reading a set. Zone areas, the neutral-axis zone limits and the transverse weight are
 * held once and shared by both sets. Compartments opened to sea through the weather deck are found
 * lazily from the cross-section geometry and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Obrezo.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFFacade;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;


namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent
{
  /// <summary>
  /// The constructor registers this object on its MCrossSection under the HullGirderCalc type,
  /// which is how HgMainFrame finds it through GetAnalysisObject.
  /// </summary>
  public class HgCrossSection : MAnalysisObject
  {
    private        Ship                 _hullModelShip;
    private        MCrossSection        _mCrossSection;
    private        double               _xPos;
    private        ProfileLibrary.ObjectModel.ProfileLibrary _profileLibrary;
    private        double               _corrosionZoneBelowDeck;
    private        bool                 _isCutOutsSubtracted;
    private        MEnumEfficiencyType  _efficiencyType;
    private        double               _corrosionFraction;

    /// <summary>
    /// Not set by the constructor, so it stays null until a caller assigns a list.
    /// </summary>
    private        List<HgDamage>       _hgDamageList;

    #region Gross
    // Gross values
    private        double               _area;
    private        double               _weightPerMeter;
    private        MPoint               _centroid;
    private        double               _Iy;
    private        double               _Iz;
    private        double               _Iyz;
    private        double               _firstMomentOfInertiaAboveTheNeutralAxis;
    private        double               _I_S;
    #endregion

    #region S11A
    /// <summary>
    /// Second property set, used while IsS11A is true; the constructor zeroes area, weight,
    /// centroid, Iy and Iz here, and the remaining fields keep their default of zero.
    /// </summary>
    private        double               _areaS11A;
    private        double               _weightPerMeterS11A;
    private        MPoint               _centroidS11A;
    private        double               _IyS11A;
    private        double               _IzS11A;
    private        double               _IyzS11A;
    private        double               _firstMomentOfInertiaAboveTheNeutralAxisS11A;
    private        double               _I_SS11A;
    #endregion
    /// <summary>
    /// Filled on the first read of ComartmentsWithWeatherDeckAsTankTop; null means it has not been
    /// computed yet.
    /// </summary>
    private        List<MCompartment>   _compartmentsWithWeatherDeckAsTankTop;
    private        double               _totalAreaS11A;
    private        double               _totalArea;
    public MEnumEfficiencyType EfficiencyType
    {
      get { return _efficiencyType;  }
      set {          _efficiencyType = value; }
    }
    public MCrossSection  MCrossSection
    {
      get  { return _mCrossSection;  }
      set { _mCrossSection = value; }
    }

    public Ship  HullModelShip
    {
      get { return _hullModelShip; }
      set { _hullModelShip = value; }
    }

    public double XPos
    {
      get { return _xPos; }
      set { _xPos = value; }
    }

    public ProfileLibrary.ObjectModel.ProfileLibrary  ProfileLibrary
    {
      get  { return _profileLibrary; }
      set { _profileLibrary = value;}
    }

    public double  CorrosionZoneBelowDeck
    {
      get { return _corrosionZoneBelowDeck; }
      set { _corrosionZoneBelowDeck = value; }
    }

    public bool IsCutOutsSubtracted
    {
      get { return _isCutOutsSubtracted; }
      set { _isCutOutsSubtracted = value;}
    }

    public double CorrosionFraction
    {
      get { return _corrosionFraction; }
      set { _corrosionFraction = value; }
    }

    public List<HgDamage> HgDamageList
    {
      get => _hgDamageList;
      set => _hgDamageList = value;
    }

    /// <summary>
    /// Uses the S11A or the gross field, depending on IsS11A at the moment of the call, so
    /// switching the flag between a write and a read returns the other set's value.
    /// </summary>
    public  double Area
    {
      get { if (IsS11A) return _areaS11A;
            return _area;  }
      set { if (IsS11A) _areaS11A = value;
            else _area = value;   }
    }

    public  double TotalArea
    {
      get { if (IsS11A) return _totalAreaS11A;
            return _totalArea;  }
      set { if (IsS11A) _totalAreaS11A = value;
            else _totalArea = value;   }
    }

    public double WeightPerMeter
    {

    get { if (IsS11A)
             return _weightPerMeterS11A;
           return _weightPerMeter;
    }

    set {
      if (IsS11A)
          _weightPerMeterS11A = value;
       else
        _weightPerMeter = value;
    }
  }

    public double WeightTransverse { get; set; }

    /// <summary>
    /// The neutral-axis zone limits and the three zone areas below each have a single field, so
    /// IsS11A does not switch them.
    /// </summary>
    private double _neutralAxisZoneMaxZ;

    public double NeutralAxisZoneMaxZ
    {
      get { return _neutralAxisZoneMaxZ; }
      set { _neutralAxisZoneMaxZ = value; }
    }
    private double _neutralAxisZoneMinZ;

    public double NeutralAxisZoneMinZ
    {
      get { return _neutralAxisZoneMinZ; }
      set { _neutralAxisZoneMinZ = value; }
    }
    private double _bottomZoneArea;

    public double BottomZoneArea
    {
      get => _bottomZoneArea;
      set => _bottomZoneArea = value;
    }

    private double _neutralAxisZoneArea;

    public double NeutralAxisZoneArea
    {
      get => _neutralAxisZoneArea;
      set => _neutralAxisZoneArea = value;
    }

    private double _deckZoneArea;

    public double DeckZoneArea
    {
      get => _deckZoneArea;
      set => _deckZoneArea = value;
    }

    public  MPoint Centroid
    {
      get  { if (IsS11A) return _centroidS11A;
             return _centroid;  }
      set { if (IsS11A) _centroidS11A = value;
            else _centroid = value; }
    }

    public  double Iy
    {
      get { if (IsS11A) return _IyS11A;
            return _Iy; }
      set { if (IsS11A) _IyS11A = value;
            else _Iy = value;  }
    }

    public double Iz
    {
      get  { if (IsS11A) return _IzS11A;
             return _Iz;  }
      set { if (IsS11A) _IzS11A = value;
            else _Iz = value; }
    }

    public double Iyz
    {
      get  { if (IsS11A) return _IyzS11A;
             return _Iyz;  }
      set { if (IsS11A) _IyzS11A = value;
           else _Iyz = value;   }
    }

    public double FirstMomentOfInertiaAboveNeutralAxis
    {
       get { if (IsS11A)
               return _firstMomentOfInertiaAboveTheNeutralAxisS11A;
             return _firstMomentOfInertiaAboveTheNeutralAxis;
             }
       set { if (IsS11A)
               _firstMomentOfInertiaAboveTheNeutralAxisS11A = value;
             else
               _firstMomentOfInertiaAboveTheNeutralAxis = value;
            }
    }

    public  double I_S
    {
      get {  if (IsS11A) return _I_SS11A;
             return _I_S;}
      set {  if (IsS11A)  
                _I_SS11A = value;
             else  _I_S = value; }
    }

    public List<MCompartment> ComartmentsWithWeatherDeckAsTankTop
    {
      get
      {
        // The list is built only once; because a non-null cache is returned as it is, later
        // changes to the cross-section's compartments are not picked up.
        if (_compartmentsWithWeatherDeckAsTankTop == null)
          GetComartmentsWithWeatherDeckAsTankTop();
  #pragma warning disable CS8603
        return _compartmentsWithWeatherDeckAsTankTop;
  #pragma warning restore CS8603
      }
    }

    public List<HgWeightSummary.WSMaterialLongitudinal> WSMaterialsLongitudinal { get; set; }

    public List<HgWeightSummary.WSMaterialTransverse> WSMaterialsTransverse { get; set; }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="mCrossSection"></param>
    /// <param name="hullModelShip"></param>
    public HgCrossSection(MCrossSection mCrossSection, Ship hullModelShip)
    {
      // XPos is copied once here, so later changes to the cross-section's XPos do not carry over.
      _mCrossSection         = mCrossSection;
      _xPos                  = _mCrossSection.XPos;
      _hullModelShip         = hullModelShip;
      AnalysisObjectType     = MEnumAnalysisObjectType.HullGirderCalc;
      // Together with the type set on the line before, this registration lets HgMainFrame look the
      // object up from the cross-section.
      _mCrossSection.AnalysisObjects.Add(this);
      // Defaults: cut-outs are subtracted, bending efficiency is used and there is no corrosion
      // fraction; all gross and S11A values start at zero.
      _isCutOutsSubtracted   = true;
      _efficiencyType        = MEnumEfficiencyType.Bending;
      _corrosionFraction     = 0;
      _area                  = 0;
      _bottomZoneArea        = 0;
      _neutralAxisZoneArea   = 0;
      _deckZoneArea          = 0;
      _weightPerMeter        = 0;
      _centroid              = new MPoint();
      _Iz                    = 0.0;
      _Iy                    = 0.0;
      _areaS11A              = 0;
      _weightPerMeterS11A    = 0;
      _centroidS11A          = new MPoint();
      _IzS11A                = 0.0;
      _IyS11A                = 0.0;
      WeightTransverse       = 0.0;
      _profileLibrary        = Library.CreateLibraryFromFiles(null,true);
      IsRunningFromNEO       = mCrossSection.IsFromNEO;
      IsRunningFromRuleCalculator = mCrossSection.IsFromRuleCalculator;
      // Starts in gross mode, so property writes go to the gross fields until a caller sets
      // IsS11A.
      IsS11A = false;
    }

    public MMinMax  GetMinMax()
    {
      var minMax = new MMinMax();
      // FindMinMax fills the fresh MMinMax through the ref argument.
      _mCrossSection.FindMinMax(ref minMax);
      return minMax;
    }

    /// <summary>
    /// Returns the length two 1D intervals share, with either end given first: both lengths are
    /// added, the span covering both is subtracted, and the result is floored at zero. Example:
    /// 0..10 and 20..5 give 10 + 15 - 20 = 5; 0..2 and 5..8 give 2 + 3 - 8 = -3, which is returned
    /// as 0.
    /// </summary>
    public static double GetOverlapLength(double s1, double e1, double s2, double e2)
    {
      var startFirst  = Math.Min(s1, e1);
      var endFirst    = Math.Max(s1, e1);
      var startSecond = Math.Min(s2, e2);
      var endSecond   = Math.Max(s2, e2);

      var startOverlap = Math.Min(startFirst, startSecond);
      var endOverlap   = Math.Max(endFirst, endSecond);

      var overlapLength = Math.Max((endFirst - startFirst) + (endSecond - startSecond) - (endOverlap - startOverlap), 0.0);
      return overlapLength;
    }

    private void GetComartmentsWithWeatherDeckAsTankTop()
    {
      _compartmentsWithWeatherDeckAsTankTop = new List<MCompartment>();
      // A compartment qualifies when any segment of any of its cells is weather deck and has no
      // cell on one side; the loop conditions stop scanning a compartment at its first such
      // segment.
      foreach (var compartment in _mCrossSection.Compartments)
      {
        var openToSea = false;
        for (var i = 0; (i < compartment.Cells.Count) && (openToSea == false); i++)
        {
          var cell = compartment.Cells[i];
          for (var j = 0; (j < cell.Segments.Count) && (openToSea == false); j++)
          {
            var segment = cell.Segments[j];
            if (MGeometryUtil.IsWeatherDeck(segment))
            {
              // One segment that is weather deck is with a 'null' (open) side.
              if ((segment.LeftCell == null) || (segment.RightCell == null))
              {
                  openToSea = true;
              }
            }
          }
        }

        if (openToSea)
        {
          _compartmentsWithWeatherDeckAsTankTop.Add(compartment);
        }
      }
    }

     public  bool IsRunningFromNEO { get; private set; }
     public  bool IsRunningFromRuleCalculator { get; private set; }

    public bool IsS11A { get; set; }

    /// <summary>
    /// Retags the cross-section's S11A shear-flow section, and each panel segment's S11A shear-flow
    /// points, as HgNewAnalysisS11A; objects that are not found are skipped, and nothing happens
    /// when there is no cross-section.
    /// </summary>
    public void SetAnalysisTypeForS11AShearFlowObjects()
    {
      if (_mCrossSection == null)
            return;
      var sfSection = _mCrossSection.GetAnalysisObject(MEnumAnalysisObjectType.ShearFlowS11A) as MShearFlowSection;
      if (sfSection != null)
        sfSection.AnalysisObjectType = MEnumAnalysisObjectType.HgNewAnalysisS11A;
      foreach (var panel in _mCrossSection.Panels)
      {
        foreach (var segment in panel.Segments)
        {
          var sfPoint = segment.GetAnalysisObject(MEnumAnalysisObjectType.ShearFlowS11A) as MShearFlowPoints;
          if (sfPoint != null)
            sfPoint.AnalysisObjectType = MEnumAnalysisObjectType.HgNewAnalysisS11A;
        }
      }
    }
}
}
