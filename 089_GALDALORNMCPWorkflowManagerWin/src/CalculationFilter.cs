/*
 * Holds a text and a tool type, both set once in the constructor. ToString returns the text, so
 * anything that shows the object shows that text, while Type exposes the tool type.
 */
using System;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
  public class CalculationFilter
  {
    private readonly string _text = "";
    private readonly GALDALOR.NMCP.WorkflowManager.Models.ToolType _type = GALDALOR.NMCP.WorkflowManager.Models.ToolType.Undefined;
    public CalculationFilter(string text, GALDALOR.NMCP.WorkflowManager.Models.ToolType type)
    {
      _text = text;
      _type = type;
    }
    public override string ToString()
    {
      return _text;
    }
    public GALDALOR.NMCP.WorkflowManager.Models.ToolType Type
    {
      get { return _type; }
    }
  }
}
