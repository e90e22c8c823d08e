/*
 * Answers rule questions about the upper and lower brackets of one transverse main-frame stiffener
 * by picking the relevant end or part and passing it to the panel's hull-girder object. The
 * constructor resolves the stiffener's panel and cross-section analysis objects once, and the
 * bracket tests then rely on that panel object. The upper bracket is taken at the end or part with
 * the higher Z, and the lower bracket at the lower one. Parts are compared by the Z of their start
 * point, and the first part wins ties. The corrosion additions are plain stored values.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent
{
  public class HgMainFrame : MAnalysisObject
  {
    private HgTransverseStiffener _hgTransverseStiffener;
    private HgCrossSection _hgCrossSection;
    private HgPanel _hgPanel;

    // Dummy values (only used in rule calculator)
    private double _corrosionAdditionUpperBracket = 0;
    private double _corrosionAdditionLowerBracket = 0;
    /// <summary>
    /// Both lookups use the HullGirderCalc type, under which HgCrossSection registers itself; the
    /// as-casts give null if an object of another class is found.
    /// </summary>
    public HgMainFrame(HgTransverseStiffener hgTransverseStiffener)
    {
      _hgTransverseStiffener = hgTransverseStiffener;
      _hgCrossSection = hgTransverseStiffener.MTransverseStiffener.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
      _hgPanel = _hgTransverseStiffener.MTransverseStiffener.Panel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPanel;
    }
    public double CorrosionAdditionUpperBracket
    {
      get { return _corrosionAdditionUpperBracket; }
      set { _corrosionAdditionUpperBracket = value; }
    }
    public double CorrosionAdditionLowerBracket
    {
      get { return _corrosionAdditionLowerBracket; }
      set { _corrosionAdditionLowerBracket = value; }
    }
    public CSRCompartmentTypeEnum GetCurrentCompartmentType()
    {
      // Taken from the first stiffener part only.
      return _hgTransverseStiffener.HgTransverseStiffenerParts[0].GetCurrentCompartmentType();
    }

    public bool IsUpperBracketWithinCorrosionZoneBelowDeck()
    {
      var transverseStiffener = _hgTransverseStiffener.MTransverseStiffener;
      double extremalCurveDistance = 0;

      // The end with the larger Z is the upper bracket; when both Z values are equal, the end
      // point is used.
      if (transverseStiffener.StartPoint.Z > transverseStiffener.EndPoint.Z)
      {
        extremalCurveDistance = transverseStiffener.GetCurveDistanceAt(transverseStiffener.StartPoint);
      }
      else
      {
        extremalCurveDistance = transverseStiffener.GetCurveDistanceAt(transverseStiffener.EndPoint);
      }

      // MConst.TOLERANCE is subtracted from the curve distance before the test, whereas the
      // lower-bracket test passes its distance unchanged.
      return _hgPanel.IsWithinCorrosionZoneBelowWeatherDeck(extremalCurveDistance - MConst.TOLERANCE);
    }
    public bool IsLowerBracketWithinCorrosionZoneBelowDeck()
    {
      var transverseStiffener = _hgTransverseStiffener.MTransverseStiffener;
      double extremalCurveDistance = 0;

      // Mirror of the upper test: the end with the lower Z is used, and equal Z values pick the
      // end point.
      if (transverseStiffener.StartPoint.Z < transverseStiffener.EndPoint.Z)
      {
        extremalCurveDistance = transverseStiffener.GetCurveDistanceAt(transverseStiffener.StartPoint);
      }
      else
      {
        extremalCurveDistance = transverseStiffener.GetCurveDistanceAt(transverseStiffener.EndPoint);
      }
      return _hgPanel.IsWithinCorrosionZoneBelowWeatherDeck(extremalCurveDistance);
    }

    public bool IsWithin3mAboveBottomInChainLocker()
    {
      // A missing stiffener, model stiffener or part list makes the answer false instead of
      // throwing.
      if (_hgTransverseStiffener == null)
        return false;
      if (_hgTransverseStiffener.MTransverseStiffener == null)
        return false;
      if (_hgTransverseStiffener.HgTransverseStiffenerParts == null || _hgTransverseStiffener.HgTransverseStiffenerParts.Count <= 0)
        return false;
      // The lower end defaults to the start point and switches only when the end point is strictly
      // lower.
      MPoint lowerpoint = _hgTransverseStiffener.MTransverseStiffener.StartPoint;

      if (_hgTransverseStiffener.MTransverseStiffener.EndPoint.Z < _hgTransverseStiffener.MTransverseStiffener.StartPoint.Z)
      {
        lowerpoint = _hgTransverseStiffener.MTransverseStiffener.EndPoint;
      }
      return _hgPanel.IsWithin3mAboveBottomChainLocker(_hgTransverseStiffener.HgTransverseStiffenerParts[0].GetCurrentCsisCompartment(), lowerpoint);
    }

    public bool IsUpperBracketOnBoundary2HeatedOilTank()
    {
      HgTransverseStiffenerPart element = null;
      // Picks the part whose start point is highest, and the strict comparison keeps the first
      // part on ties; an empty part list leaves element null and gives false.
      foreach (HgTransverseStiffenerPart part in _hgTransverseStiffener.HgTransverseStiffenerParts)
      {
        if (element == null)
          element = part;
        else if (part.StartPoint.Z > element.StartPoint.Z)
          element = part;
      }
      if (element == null)
        return false;

      return _hgPanel.IsBoundary2HeatedOilTank(element.GetCurrentCsisCompartment(), element.GetAdjacentCsisCompartment());
    }

    public bool IsLowerBracketOnBoundary2HeatedOilTank()
    {
      HgTransverseStiffenerPart element = null;
      foreach (HgTransverseStiffenerPart part in _hgTransverseStiffener.HgTransverseStiffenerParts)
      {
        if (element == null)
          element = part;
        else if (part.StartPoint.Z < element.StartPoint.Z)
          element = part;
      }

      if (element == null)
        return false;

      return _hgPanel.IsBoundary2HeatedOilTank(element.GetCurrentCsisCompartment(), element.GetAdjacentCsisCompartment());
    }

    public bool IsBC_A_or_BC_B_and_Lge150()
    {
      return _hgPanel.IsBC_A_or_BC_B_and_Lge150();
    }

    public bool IsBC_A_or_BC_B_and_Lllge150()
    {
      return _hgPanel.IsBC_A_or_BC_B_and_Lllge150();
    }

    public bool IsUpperBracketAtUpperPartOfHold()
    {
      MPoint upperPoint = null;
      // The upper point is the end with the higher Z, or the start point on ties, while the
      // compartment comes from the highest part.
      if (_hgTransverseStiffener.MTransverseStiffener.StartPoint.Z < _hgTransverseStiffener.MTransverseStiffener.EndPoint.Z)
      {
        upperPoint = _hgTransverseStiffener.MTransverseStiffener.EndPoint;
      }
      else
      {
        upperPoint = _hgTransverseStiffener.MTransverseStiffener.StartPoint;
      }

      HgTransverseStiffenerPart element = null;
      foreach (HgTransverseStiffenerPart part in _hgTransverseStiffener.HgTransverseStiffenerParts)
      {
        if (element == null)
          element = part;
        else if (part.StartPoint.Z > element.StartPoint.Z)
          element = part;
      }
      if (element == null)
        return false;

      return _hgPanel.IsInUpperPartOfCargoHold(element.GetCurrentCsisCompartment(), upperPoint);

    }

    public bool IsLowerBracketAtUpperPartOfHold() => false;

    public bool IsLowerPart_UpperBracket()
    {
      HgTransverseStiffenerPart element = null;
      foreach (HgTransverseStiffenerPart part in _hgTransverseStiffener.HgTransverseStiffenerParts)
      {
        if (element == null)
          element = part;
        else if (part.StartPoint.Z > element.StartPoint.Z)
          element = part;
      }
      if (element == null)
        return false;

      // Part coordinates are in millimetres and IsLowerPart is given metres, so a Z of 12500
      // becomes 12.5.
      const double mmToM = 1 / 1000d;
      // Uses the higher end of the part, while Y comes from its start point.
      var highestZ       = Math.Max(element.StartPoint.Z, element.EndPoint.Z) * mmToM;

      return _hgPanel.IsLowerPart(element.StartPoint.Y * mmToM, highestZ);
    }

    public bool IsLowerPart_LowerBracket()
    {
      HgTransverseStiffenerPart element = null;
      foreach (HgTransverseStiffenerPart part in _hgTransverseStiffener.HgTransverseStiffenerParts)
      {
        if (element == null)
          element = part;
        else if (part.StartPoint.Z < element.StartPoint.Z)
          element = part;
      }
      if (element == null)
        return false;

      const double mmToM = 1 / 1000d;
      // Uses the lower end of the lowest part for the lower bracket.
      var lowestZ = Math.Min(element.StartPoint.Z, element.EndPoint.Z) * mmToM;

      return _hgPanel.IsLowerPart(element.StartPoint.Y * mmToM, lowestZ);
    }
  }
}
