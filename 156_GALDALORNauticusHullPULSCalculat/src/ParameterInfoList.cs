/*
 * Keeps an ordered list of parameter descriptors that behaves as an update-or-insert map keyed by
 * name, except that separators are always appended. When display text is given, the tooltip is
 * looked up through Helper in mode 1; it is only stored when a new item is created. ParameterInfo
 * is a plain descriptor whose constructors both delegate to InitParameterInfo.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin
{
  public class ParameterInfoList : List<ParameterInfo>
  {
    /// <summary>
    /// If an item with the same name exists, its fields are overwritten in place; otherwise a new
    /// item is appended.
    /// </summary>
    public void AddParameter(string iName, string iType = "",
      bool iInputParameter = true,
      bool iSuppressParameter = false,
      bool iDoRefresh = true,
      bool iIntermediateParameter = false,
      string iText = "",
      string iUnit = "",
      string iItemSource = "")
    {
      bool bUpdate = false;
      string tooltip = "";
      // With null or empty text the comparison is false, so no resource lookup happens and the
      // tooltip stays "".
      if (iText?.Length > 0)
      {
        tooltip = PULS.DataStructures.Helper.GetTooltip(1, iName);
      }
      // Separators skip the name match, so several separators with the same name can coexist.
      if (iType != "separator")
        foreach (ParameterInfo item in this)
        {
          if (item.Name == iName)
          {
            bUpdate = true;
            item.Name = iName;
            item.Type = iType;
            item.InputParameter = iInputParameter;
            item.SuppressParameter = iSuppressParameter;
            item.DoRefresh = iDoRefresh;
            item.IntermediateParameter = iIntermediateParameter;
            item.Text = iText;
            item.Unit = iUnit;
            item.ItemSource = iItemSource;
          }
        }
      if (!bUpdate)
        Add(new ParameterInfo(iName, iType, iInputParameter, iSuppressParameter, iDoRefresh, iIntermediateParameter, iText, iUnit, iItemSource,tooltip));
    }

    /// <summary>
    /// Shorter overload that fixes DoRefresh to true and IntermediateParameter to false.
    /// </summary>
    public void AddParameter(string iName, string iType = "",
      bool iInputParameter = true,
      bool iSuppressParameter = false,
      string iText = "",
      string iUnit = "",
      string iItemSource = "")
    {
      AddParameter(iName, iType, iInputParameter, iSuppressParameter, true, false, iText,
        iUnit, iItemSource);
    }
  }

  public class ParameterInfo
  {
    public ParameterInfo(string iName, string iType = "",
      bool iInputParameter = true,
      bool iSuppressParameter = false,
      bool iDoRefresh = true,
      bool iIntermediateParameter = false,
      string iText = "",
      string iUnit = "",
      string iItemSource = "",
      string iTooltip = "")
    {
      InitParameterInfo(iName, iType, iInputParameter, iSuppressParameter,
        iDoRefresh, iIntermediateParameter, iText, iUnit, iItemSource,iTooltip);
    }

    /// <summary>
    /// Same as the full constructor with DoRefresh true and IntermediateParameter false.
    /// </summary>
    public ParameterInfo(string iName, string iType = "",
      bool iInputParameter = true,
      bool iSuppressParameter = false,
      string iText = "",
      string iUnit = "",
      string iItemSource = "",
      string iTooltip = "")
    {
      InitParameterInfo(iName, iType, iInputParameter, iSuppressParameter,
        true, false, iText, iUnit, iItemSource,iTooltip);
    }

    /// <summary>
    /// Public, so an existing descriptor can be reset in place. Every field is assigned, including
    /// Tooltip.
    /// </summary>
    public void InitParameterInfo(string iName, string iType = "",
      bool iInputParameter = true,
      bool iSuppressParameter = false,
      bool iDoRefresh = true,
      bool iIntermediateParameter = false,
      string iText = "",
      string iUnit = "",
      string iItemSource = "",
      string iTooltip = "")
    {
      Name = iName;
      Type = iType;
      InputParameter = iInputParameter;
      SuppressParameter = iSuppressParameter;
      DoRefresh = iDoRefresh;
      IntermediateParameter = iIntermediateParameter;
      Text = iText;
      Unit = iUnit;
      ItemSource = iItemSource;
      Tooltip = iTooltip;
    }

    public string Name { get; set; }
    public string Type { get; set; }
    public bool InputParameter { get; set; }
    public bool SuppressParameter { get; set; }
    public bool DoRefresh { get; set; }
    public bool IntermediateParameter { get; set; }
    public string Text { get; set; }
    public string Unit { get; set; }
    public string ItemSource { get; set; }
    public string Tooltip { get; set; }
  }
}
