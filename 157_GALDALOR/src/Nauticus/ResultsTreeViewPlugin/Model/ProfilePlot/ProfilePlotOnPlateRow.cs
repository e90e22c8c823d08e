/*
 * One row of the plate profile-plot table. It wraps a plate and its values by column name, and
 * gives the names of the plate, its parent group and that group's parent panel for the three fixed
 * columns.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
  using System;
  using System.Collections.Generic;
  using GALDALOR.Commons.ModelCore;
  using GALDALOR.Commons.StructuralModel.Model;
  using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;

  public class ProfilePlotOnPlateRow : Observable, IRowWithReference
  {
    public IReadOnlyDictionary<string, double> PlotData { get; }

    public Plate Plate { get; }

    public IReferencable<Guid> Referencable => Plate;
    public Guid Id => Plate.Id;
    /// <summary>
    /// Reads through ParentGroup and ParentPanel, so the plate must have both set.
    /// </summary>
    public string PanelName => Plate.ParentGroup.ParentPanel.Name;
    public string StrakeName => Plate.ParentGroup.Name;
    public string PlateName => Plate.Name;

    public ProfilePlotOnPlateRow(Plate plate, IReadOnlyDictionary<string, double> plotData)
    {
      Plate = plate;
      PlotData = plotData;
    }

    /// <summary>
    /// Value column lookup. It returns null unless the lookup yields a Some, so a missing key gives
    /// an empty cell rather than an exception.
    /// </summary>
    public double? this[string key] =>
      PlotData.GetSomeValueOrNone(key) is Some<double> some ? some.Value : default(double?);
  }
}
