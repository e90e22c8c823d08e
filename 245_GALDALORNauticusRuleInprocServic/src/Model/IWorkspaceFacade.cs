using System.IO;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
  /// <summary>
  ///   Interface for a facade accessing items from the workspace.
  /// </summary>
  public interface IWorkspaceFacade
  {
    /// <summary>
    ///   Gets the current workspace item selected.
    /// </summary>
    IWorkspaceItem CurrentItem { get; }

    /// <summary>
    ///   Gets the shipdata.
    /// </summary>
    GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData ShipData { get; }

    /// <summary>
    ///   Gets the framtable.
    /// </summary>
    GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable FrameTable { get; }

    /// <summary>
    ///   Gets the CompAndLoads.
    /// </summary>
    CompAndLoads CompartmentsAndLoads { get; }

    /// <summary>
    ///   Gets the Girder And Bulkheads.
    /// </summary>
    GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads GirdersAndBulkheads { get; }

    /// <summary>
    ///   Gets the working directory.
    /// </summary>
    DirectoryInfo WorkspaceDirectory { get; }
  }
}
