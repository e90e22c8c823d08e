/*
 * Declares a store of calculation tools with two read-only collections, one for tools from
 * Nauticus and one for library tools. It can add, delete, save and list versions of tools.
 */
using System.Collections.Generic;
using System.ComponentModel;


namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface ICalculationToolLibrary
    {
        CalculationTools ToolsFromNauticus { get; }

        CalculationTools ToolsFromLibrary { get; }

        /// <summary>
        /// The tool name and version string select the entry; embedInWorkflow comes back next to
        /// the type name.
        /// </summary>
        string GetToolClrType(string name, string toolVer, out bool embedInWorkflow);

        BindingList<ICalculationTool> GetToolsFromLibrary(string toolType, string toolName);

        ICalculationTool AddTool(string originalPath, string toolName, string revisionDescription);

        List<ICalculationTool> GetVersions(ICalculationTool tool);

        void DeleteTool(ICalculationTool tool);

        void Save(byte[] content, string filename);
        void Save(ICalculationTool calculation, string filename);

        void GetToolAssemblyInformation(string toolName, string toolVer, out string assemblyName, out string userControlName);
    }
}
