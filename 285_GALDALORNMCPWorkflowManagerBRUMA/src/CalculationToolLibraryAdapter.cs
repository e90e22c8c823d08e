/*
 * Presents the base CalculationToolLibrary as an ICalculationToolLibrary. It wraps every tool it
 * hands out in a CalculationToolAdapter and unwraps incoming ICalculationTool values back to base
 * tools. Inputs of other ICalculationTool types are dropped and yield an empty list or no action.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
  public class CalculationToolLibraryAdapter : CalculationToolLibrary, ICalculationToolLibrary
  {

    /// <summary>
    /// Both tool lists are converted anew on every read, so each access returns new adapter
    /// objects.
    /// </summary>
    CalculationTools ICalculationToolLibrary.ToolsFromNauticus { get { return Convert(base.ToolsFromNauticus, ToolSourceType.ToolsFromNauticus); } }
    CalculationTools ICalculationToolLibrary.ToolsFromLibrary { get { return Convert(base.ToolsFromLibrary, ToolSourceType.ToolsFromLibrary); } }
    public BindingList<ICalculationTool> GetToolsFromLibrary(string toolType, string toolName)
    {
      var tols = base.GetToolsFromLibrary(toolType, toolName);
      var ntols = new BindingList<ICalculationTool>();
      foreach (var tol in tols)
        ntols.Add(new CalculationToolAdapter(tol));
      return ntols;
    }
    public ICalculationTool AddTool(string originalPath, string toolName, string revisionDescription)
    {
      var exist = false;
      var newTool = new CalculationToolAdapter(originalPath, _fileHandlerFacade, toolName, revisionDescription, ref exist);
      // Returns null when the created tool has a blank Name or the constructor reported it as
      // existing.
      return (String.IsNullOrWhiteSpace(newTool.Name) || exist) ? null : newTool;
    }

    public List<ICalculationTool> GetVersions(ICalculationTool tool)
    {
      // A tool that is not a CalculationTool gives an empty list.
      var ct = tool as CalculationTool;
      var toolList = new List<ICalculationTool>();
      if (ct != null)
      {
        toolList.AddRange(base.GetVersions(ct).Select(version => new CalculationToolAdapter(version)).Cast<ICalculationTool>());

      }
      return toolList;
    }
    public void DeleteTool(ICalculationTool tool)
    {
      var t = tool as CalculationTool;
      if (t != null) base.DeleteTool(t);
    }
    /// <summary>
    /// DeleteTool accepts any CalculationTool, but Save needs a CalculationToolAdapter and ignores
    /// anything else.
    /// </summary>
    public void Save(ICalculationTool calculation, string filename)
    {
      var adCalculation = calculation as CalculationToolAdapter;
      if (adCalculation != null) base.Save(adCalculation, filename);
    }

    private CalculationTools Convert(IEnumerable<CalculationTool> calcs, ToolSourceType tooltype)
    {
      var clist = new CalculationTools();
      // Library tools are reloaded by OID through the copy constructor. Nauticus tools are rebuilt
      // from name, rule reference, local Nauticus version, tool type description and description.
      // Any other source type returns an empty list.
      if (tooltype == ToolSourceType.ToolsFromLibrary)
        foreach (var calc in calcs)
          clist.Add(new CalculationToolAdapter(calc));
      else if (tooltype == ToolSourceType.ToolsFromNauticus)
        foreach (var calc2 in calcs)
          clist.Add(new CalculationToolAdapter(calc2.Name, calc2.RuleReference, calc2.VersionNauticusToolLocal, calc2.ToolTypeDescription, calc2.Description));

      return clist;
    }

    /// <summary>
    /// These three members forward straight to the base library.
    /// </summary>
    string ICalculationToolLibrary.GetToolClrType(string name, string toolVer, out bool embedInWorkflow) { return base.GetToolClrType(name, toolVer, out embedInWorkflow); }
    void ICalculationToolLibrary.Save(byte[] content, string filename) { base.Save(content, filename); }
    void ICalculationToolLibrary.GetToolAssemblyInformation(string toolName, string toolVer, out string assemblyName, out string userControlName) { base.GetToolAssemblyInformation(toolName, toolVer, out assemblyName, out userControlName); }
  }
}
