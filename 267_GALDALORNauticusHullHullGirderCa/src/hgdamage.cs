/*
 * Records damaged stretches of hull panels and keeps them as an ordered, merged list. Each
 * HgDamage spans two curve distances along one panel with an integer damage factor, and its y and
 * z coordinates are worked out from the panel on every read rather than stored. ListHgDamage joins
 * a new stretch onto a stored one with the same panel and factor whose end or start lies within
 * 0.1 of it. Otherwise it inserts the new stretch before the first later stretch on that panel, or
 * appends it. The grounding variant splits overlaps into factor-0 and factor-1 pieces, and the
 * extent method turns the list into a y/z bounding box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent
{
  /// <summary>
  /// Each coordinate property below calls Panel.curNewPoint with the start or end curve distance
  /// and returns one coordinate of that point, so reading yStart and then zStart makes two separate
  /// calls.
  /// </summary>
  [RuleInterfaceVisible("HgDamageInterface", "object", false, "HgDamageInterface")]
  public class HgDamage
  {

    public HgDamage(MPanel panel, double xPos, double curveDistanceStart, double curveDistanceEnd, int damageFactor)
    {
      Panel              = panel;
      CurveDistanceStart = curveDistanceStart;
      CurveDistanceEnd   = curveDistanceEnd;
      DamageFactor       = damageFactor;
      XPos               = xPos;
    }

    public MPanel Panel
    {
      get; set;
    }

    [RuleInterfaceVisible("XPos", "double", false, "X-position in mm")]
    public double XPos
    {
      get; set;
    }

    [RuleInterfaceVisible("PanelScriptID", "string", false, "PanelScriptID")]
    public string PanelScriptID
    {
      get
      {
        return this.Panel.ScriptId;
      }
    }

    [RuleInterfaceVisible("yStart", "double", false, "yStart")]
    public double yStart
    {
      get
      {
        var p = new MPoint();
        Panel.curNewPoint(CurveDistanceStart, ref p);
        return p.Y;
      }
    }

    [RuleInterfaceVisible("zStart", "double", false, "zStart")]
    public double zStart
    {
      get
      {
        var p = new MPoint();
        Panel.curNewPoint(CurveDistanceStart, ref p);
        return p.Z;
      }
    }

    [RuleInterfaceVisible("yEnd", "double", false, "yEnd")]
    public double yEnd
    {
      get
      {
        var p = new MPoint();
        Panel.curNewPoint(CurveDistanceEnd, ref p);
        return p.Y;
      }
    }

    [RuleInterfaceVisible("zEnd", "double", false, "zEnd")]
    public double zEnd
    {
      get
      {
        var p = new MPoint();
        Panel.curNewPoint(CurveDistanceEnd, ref p);
        return p.Z;
      }
    }

    [RuleInterfaceVisible("CurveDistanceStart", "double", false, "CurveDistanceStart")]
    public double CurveDistanceStart
    {
      get; set;
    }

    [RuleInterfaceVisible("CurveDistanceEnd", "double", false, "CurveDistanceEnd")]
    public double CurveDistanceEnd
    {
      get; set;
    }

    [RuleInterfaceVisible("DamageFactor", "Int32", false, "DamageFactor")]
    public int DamageFactor
    {
      get; set;
    }
  }

  public class ListHgDamage : List<HgDamage>
  {
    /// <summary>
    /// Only stretches on the same panel, matched by script id, are checked, in list order. Example:
    /// with [100,200] factor 1 stored, adding [200.05,300] factor 1 stretches it to [100,300], and
    /// MergeEndOfElement then absorbs any stored piece starting at 300; adding [50,100] instead
    /// moves its start to 50; adding [20,60] inserts a new entry before it.
    /// </summary>
    public void AddDamage(MPanel panel, double xPos, double startCurveDistance, double endCurveDistance, int damageFactor)
    {
      for (var i = 0; i < Count; i++)
      {
        var element = this[i];

        if (element.PanelScriptID == panel.ScriptId)
        {
          if (Math.Abs(element.CurveDistanceEnd - startCurveDistance) < 0.1 && element.DamageFactor == damageFactor)
          {
            element.CurveDistanceEnd = endCurveDistance;
            MergeEndOfElement(element);
            return;
          }
          else if (Math.Abs(element.CurveDistanceStart - endCurveDistance) < 0.1 && element.DamageFactor == damageFactor)
          {
            element.CurveDistanceStart = startCurveDistance;
            return;
          }
          else if (endCurveDistance <= element.CurveDistanceStart)
          {
            Insert(i, new HgDamage(panel, xPos, startCurveDistance, endCurveDistance, damageFactor));
            return;
          }
        }
      }

      // No neighbour and no later stretch on the panel was found, so the stretch goes at the end.
      Add(new HgDamage(panel, xPos, startCurveDistance, endCurveDistance, damageFactor));
    }

    /// <summary>
    /// Joins the first stored stretch on the same panel with the same factor that starts within 0.1
    /// of the given stretch's end, then removes it; returning right after Remove stops the foreach
    /// from continuing over a changed list, which would throw.
    /// </summary>
    private void MergeEndOfElement(HgDamage inputElement)
    {
      foreach (var element in this)
      {
        if (element.PanelScriptID == inputElement.PanelScriptID && Math.Abs(element.CurveDistanceStart - inputElement.CurveDistanceEnd) < 0.1
          && element.DamageFactor == inputElement.DamageFactor)
        {
          inputElement.CurveDistanceEnd = element.CurveDistanceEnd;
          Remove(element);
          return;
        }
      }
    }

    /// <summary>
    /// Parts of stored stretches on the panel that overlap the new range become factor 0, their
    /// leftover parts outside the range are re-added as factor 1 pieces, and whatever remains of
    /// the new range is added as factor 1. Example: stored [100,300] factor 1 and new [200,400]
    /// give [100,200]/1, [200,300]/0 and [300,400]/1, in that order.
    /// </summary>
    public void AddDamageGroundingSymmetricCS(MPanel panel, double xPos, double startCurveDistance, double endCurveDistance)
    {
      // First, "cut out" existing damages from the new damage
      var addedDamages = new List<HgDamage>();
      // New pieces are collected in addedDamages and added after the loop, because adding to this
      // list inside its own foreach would throw.
      foreach (var existingDamage in this)
      {
        bool panelIdCheck       = existingDamage.PanelScriptID == panel.ScriptId;
        bool overLapCheck       = existingDamage.CurveDistanceStart < endCurveDistance && existingDamage.CurveDistanceEnd > startCurveDistance;
        if (panelIdCheck && overLapCheck)
        {
          if (startCurveDistance < existingDamage.CurveDistanceStart)
            addedDamages.Add(new HgDamage(panel, xPos, startCurveDistance, existingDamage.CurveDistanceStart, 1));
          else if (existingDamage.CurveDistanceStart < startCurveDistance)
          {
            addedDamages.Add(new HgDamage(panel, xPos, existingDamage.CurveDistanceStart, startCurveDistance, 1));
            existingDamage.CurveDistanceStart = startCurveDistance;
          }

          if (existingDamage.CurveDistanceEnd > endCurveDistance)
          {
            addedDamages.Add(new HgDamage(panel, xPos, endCurveDistance, existingDamage.CurveDistanceEnd, 1));
            existingDamage.CurveDistanceEnd = endCurveDistance;
          }
          existingDamage.DamageFactor = 0;
          // The new range's start moves past each overlapped stretch, so only the part after it is
          // still to be added.
          startCurveDistance = existingDamage.CurveDistanceEnd;
        }
      }

      // Add the newly created damage
      if (addedDamages.Count > 0)
      {
        foreach (var addedDamage in addedDamages)
        {
          this.AddDamage(addedDamage.Panel, xPos, addedDamage.CurveDistanceStart, addedDamage.CurveDistanceEnd, addedDamage.DamageFactor);
        }
      }

      // Finally, create the new, splitted damage(s)
      if (startCurveDistance < endCurveDistance)
        AddDamage(panel, xPos, startCurveDistance, endCurveDistance, 1);
    }

    /// <summary>
    /// Returns all zeros for an empty list; otherwise it returns the minimum and maximum over the y
    /// and z ends of every stretch.
    /// </summary>
    public void GetDamageExtents(out double yMin, out double yMax, out double zMin, out double zMax)
    {
      yMin = yMax = zMin = zMax = 0;

      if (!this.Any())
        return;

      var horizontalDamageExtents = this.SelectMany(GetHorizontalDamageExtent).ToArray();
      var verticalDamageExtents   = this.SelectMany(GetVerticalDamageExtent).ToArray();
      yMin = horizontalDamageExtents.Min();
      yMax = horizontalDamageExtents.Max();
      zMin = verticalDamageExtents.Min();
      zMax = verticalDamageExtents.Max();
    }

    /// <summary>
    /// Example: a factor-0 stretch from y 2000 to 5000 on a symmetric section also contributes
    /// -5000 and -2000, so yMin becomes -5000.
    /// </summary>
    private static double[] GetHorizontalDamageExtent(HgDamage damage)
    {
      //If CS is symmetric and the damage is new, add the full damage extent also on the other half of a symmetric CS
      if (damage.DamageFactor == 0 && damage.Panel.CrossSection.IsSymmetric)
        return new double[] { -damage.yEnd, -damage.yStart, damage.yStart, damage.yEnd };

      return new double[] { damage.yStart, damage.yEnd };
    }

    private static double[] GetVerticalDamageExtent(HgDamage damage)
    {
      return new double[] { damage.zStart, damage.zEnd };
    }
  }
}
