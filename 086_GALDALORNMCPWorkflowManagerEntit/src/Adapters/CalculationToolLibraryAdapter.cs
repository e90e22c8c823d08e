/*
 * Exposes a CalculationToolLibrary through the ICalculationToolLibrary interface. The constructor
 * creates one library per adapter, so two adapters hold separate library objects. Every property
 * and method passes its arguments to that library and returns its result unchanged.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class CalculationToolLibraryAdapter : ICalculationToolLibrary
  {
    private CalculationToolLibrary _library;

    #region Constructors
    public CalculationToolLibraryAdapter()
    {
      _library = new CalculationToolLibrary();
    }
    #endregion

    #region Properties
    public CalculationTools ToolsFromNauticus
    {
      get { return _library.ToolsFromNauticus; }
    }

    public CalculationTools ToolsFromLibrary
    {
      get { return _library.ToolsFromLibrary; }
    }
    #endregion

    #region Methods
    public ICalculationTool AddTool(string originalPath, string toolName, string revisionDescription)
    {
      return _library.AddTool(originalPath, toolName, revisionDescription);
    }

    public void DeleteTool(ICalculationTool tool)
    {
      _library.DeleteTool(tool);
    }

    /// <summary>
    /// Results come back only through the two out parameters, which the library assigns; the
    /// adapter adds no handling for a toolName and toolVer pair that matches nothing.
    /// </summary>
    public void GetToolAssemblyInformation(string toolName, string toolVer, out string assemblyName, out string userControlName)
    {
      _library.GetToolAssemblyInformation(toolName, toolVer, out assemblyName, out userControlName);
    }

    public String GetToolClrType(string name, string toolVer, out bool embedInWorkflow)
    {
      return _library.GetToolClrType(name, toolVer, out embedInWorkflow);
    }

    /// <summary>
    /// The result is a BindingList, which raises ListChanged events, so a control bound to it
    /// updates when items are added to or removed from that list.
    /// </summary>
    public BindingList<ICalculationTool> GetToolsFromLibrary(String toolType, String toolName)
    {
      return _library.GetToolsFromLibrary(toolType, toolName);
    }

    public List<ICalculationTool> GetVersions(ICalculationTool tool)
    {
      return _library.GetVersions(tool);
    }

    /// <summary>
    /// This overload stores raw content bytes under filename, while the next one stores a
    /// calculation tool; the compiler picks between them by the type of the first argument.
    /// </summary>
    public void Save(byte[] content, string filename)
    {
      _library.Save(content, filename);
    }

    public void Save(ICalculationTool calculation, string filename)
    {
      _library.Save(calculation, filename);
    }
    #endregion

  }
}
