
/*
 * Holds two plain mutable records that each pair an x-position with extra data: one with a string
 * identifier and a cross-section flag, the other with a panel reference. Neither class checks
 * values or does anything beyond storing and returning them.
 */
using GALDALOR.Nauticus.Hull.CsisModel;

using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
  public class CTrvBhdPosEntry
  {
    private double _xPos;
    private string _scriptId;
    private bool _hasCrossSection;

    /// <summary>
    /// Stores the arguments as given, with no range check on x and no null check on sId.
    /// </summary>
    public CTrvBhdPosEntry(double x, string sId, bool hasCS) 
    {
      _xPos = x;
      _scriptId = sId;
      _hasCrossSection = hasCS;
    }

    public double XPos
    {
      get{ return _xPos; }
      set{ _xPos = value; }
    }

    public string scriptId 
    {
      get { return _scriptId; }
      set { _scriptId = value; }
    }

    public bool HasCrossSection
    {
      get { return _hasCrossSection; }
      set { _hasCrossSection = value; }
    }


  }

  public class CTrvBhdPosEntryEx
  {
    private double _xPos;
    private MPanelReference _ref;

    /// <summary>
    /// Stores the arguments unchanged, with no check on x or on Reference.
    /// </summary>
    public CTrvBhdPosEntryEx(double x, MPanelReference Reference) 
    {
      _xPos = x;
      _ref = Reference;
    }

    public double XPos
    {
      get { return _xPos; }
      set { _xPos = value; }
    }

    public MPanelReference PanelReference
    {
      get { return _ref; }
      set { _ref = value; }
    }

  }


}
