/*
 * Represents one table row per stiffener, wrapping the stiffener concept with a map from column
 * name to plotted value and exposing panel, stiffener number and profile name for the fixed
 * leading columns.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnStiffenerRow : Observable, IRowWithReference
    {
        /// <summary>
        /// Leading column definitions shared by every stiffener profile-plot table; the column
        /// names match the row properties they display, and the panel column sorts through a script
        /// id comparer on PanelName.
        /// </summary>
        public static IEnumerable<IColumnMetaData> MetaData =
            new[]
            {
                new CustomColumnMetaData("PanelName", typeof (string))
                {
                    DisplayName = "Panel",
                    CustomComparer = new ScriptIdComparer<ProfilePlotOnStiffenerRow>(c => c.PanelName),
                    Description = "Panel name"
                },
                new CustomColumnMetaData("StiffenerNumber", typeof (string))
                {
                    DisplayName = "Stiffener",
                    Description = "Stiffener number"
                },
                new CustomColumnMetaData("ProfileName", typeof (string))
                {
                    DisplayName = "Profile",
                    Description = "Stiffener profile type and dimension"
                }
            };

        public IReadOnlyDictionary<string, double> PlotData { get; }

        public Stiffener Stiffener { get; }

        public IReferencable<System.Guid> Referencable => Stiffener;

        public System.Guid Id => Stiffener.Id;

        /// <summary>
        /// Walks from the stiffener to its parent group and then to that group's panel.
        /// </summary>
        public string PanelName => Stiffener.ParentGroup.ParentPanel.Name;

        public int StiffenerNumber => Stiffener.IdNo;

        /// <summary>
        /// Taken from the first profile property entry only.
        /// </summary>
        public string ProfileName => Stiffener.ProfilePropertyEntries[0].Properties.ProfileName;

        public ProfilePlotOnStiffenerRow(Stiffener stiffener, IReadOnlyDictionary<string, double> plotData)
        {
            Stiffener = stiffener;
            PlotData = plotData;
        }

        /// <summary>
        /// Keys are the unbracketed column property names used in PlotData; a missing key yields
        /// null rather than an exception.
        /// </summary>
        public double? this[string key]
        {
            get
            {
                var someValue = PlotData.GetSomeValueOrNone(key);
                return someValue is Some<double> ? someValue.Value : (double?)null;
            }
        }
    }
}
