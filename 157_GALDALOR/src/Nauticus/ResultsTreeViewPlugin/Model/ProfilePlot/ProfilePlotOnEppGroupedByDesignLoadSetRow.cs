/*
 * Holds one EPP row of a profile-plot table: the panel and plate identity, the EPP id, and a
 * dictionary of plot values keyed by column property name. The indexer lets a grid read a numeric
 * cell by that key and gives null when the row has no value for it. The two static metadata sets
 * list the identity columns that come before the value columns.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnEppGroupedByDesignLoadSetRow : Observable, IProfilePlotOnEppRow
    {
        /// <summary>
        /// Same identity columns as the set below, but its script-id comparers read from
        /// ProfilePlotOnEppWithTwoValuesRow, so this set sorts rows of that type.
        /// </summary>
        public static IEnumerable<IColumnMetaData> MetaData_TwoValuesRow = new[]
        {
            new CustomColumnMetaData("PanelScriptID", typeof(string))
            {
                ColumnVisibility = ColumnVisibilityEnum.Hidden
            },
            new CustomColumnMetaData("PanelName", typeof(string)) { DisplayName = "Panel" },
            new CustomColumnMetaData("PlateScriptID", typeof(string))
            {
                CustomComparer = new ScriptIdComparer<ProfilePlotOnEppWithTwoValuesRow>(c => c.PlateScriptID),
                ColumnVisibility = ColumnVisibilityEnum.Hidden
            },
            new CustomColumnMetaData("PlateName", typeof(string)) { DisplayName = "Plate" },
            new CustomColumnMetaData("EppId", typeof(string))
            {
                CustomComparer = new ScriptIdComparer<ProfilePlotOnEppWithTwoValuesRow>(c => c.EppId)
            },
        };

        /// <summary>
        /// The grouped facade puts this set ahead of its per-key value columns. The hidden
        /// script-id columns keep their comparers, so rows can still be sorted by id.
        /// </summary>
        public static IEnumerable<IColumnMetaData> MetaData_DesignLoadSetRow = new[]
        {
            new CustomColumnMetaData("PanelScriptID", typeof(string))
            {
                ColumnVisibility = ColumnVisibilityEnum.Hidden
            },
            new CustomColumnMetaData("PanelName", typeof(string)) { DisplayName = "Panel", },
            new CustomColumnMetaData("PlateScriptID", typeof(string))
            {
                CustomComparer = new ScriptIdComparer<ProfilePlotOnEppGroupedByDesignLoadSetRow>(c => c.PlateScriptID),
                ColumnVisibility = ColumnVisibilityEnum.Hidden
            },
            new CustomColumnMetaData("PlateName", typeof(string)) { DisplayName = "Plate" },
            new CustomColumnMetaData("EppId", typeof(string))
            {
                CustomComparer = new ScriptIdComparer<ProfilePlotOnEppGroupedByDesignLoadSetRow>(c => c.EppId)
            },
        };

        public string PanelScriptID { get; }
        public string PanelName { get; }
        public string PlateScriptID { get; }
        public string PlateName { get; }
        public string EppId { get; }
        /// <summary>
        /// The keys are the compound-key property names that the facade's ToRow builds, with no
        /// surrounding brackets.
        /// </summary>
        public IReadOnlyDictionary<string, ProfilePlotValueWithCoordinatesInMeters> PlotData { get; }

        public ProfilePlotOnEppGroupedByDesignLoadSetRow(
            string panelScriptID,
            string panelName,
            string plateId,
            string plateName,
            string eppId,
            IReadOnlyDictionary<string, ProfilePlotValueWithCoordinatesInMeters> plotData
        )
        {
            this.PanelScriptID = panelScriptID;
            this.PanelName = panelName;
            this.PlateScriptID = plateId;
            this.PlateName = plateName;
            this.EppId = eppId;
            this.PlotData = plotData;
        }

        /// <summary>
        /// Only StartValue is read here; the facade sets EndValue to the same number. A key missing
        /// from PlotData gives null, which leaves an empty cell rather than a zero.
        /// </summary>
        public double? this[string key] =>
            PlotData.GetSomeValueOrNone(key) is Some<ProfilePlotValueWithCoordinatesInMeters>(var plotData)
                ? plotData.StartValue
                : (double?)null;
    }
}
