using GALDALOR.BRIX.Components.Controls.FGrid;
using GALDALOR.BRIX.Components.ExtendedNodes.Common;
using GALDALOR.BRIX.Components.WorkflowUpdate;
using GALDALOR.Brix.Scripting.Helpers;
using GALDALOR.BRIX.Rules;
using GALDALOR.NMCP.Common.Calculation.Interface;
using GALDALOR.NMCP.Common.Core.Diagnostics;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit.Graphics;
using GALDALOR.NMCP.Common.Unit.Units;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Win.CustomComponent;
using GALDALOR.NMCP.Common.Win.Helpers;
using GALDALOR.NMCP.Common.Win.NextGenCommonControl;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.Model.Special;
using GALDALOR.NMCP.ShaftAlignment.Win.CustomControls;
using GALDALOR.NMCP.ShaftAlignment.Win.Graphs;
using GALDALOR.NMCP.ShaftAlignment.Win.MVVM.View;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.GlobalNode.Model;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Update;
using GALDALOR.NMCP.WorkflowManager.Utils;
using System.Windows.Forms;
using Chart_WF = GALDALOR.NMCP.Common.Win.Chart_WF;
using ChartControl = GALDALOR.NMCP.Common.Win.Chart_WF.Chart.ChartControl;
using DataSeries = GALDALOR.NMCP.Common.Win.Chart_WF.Chart.DataSeries;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    public partial class AlignmentTool : NMCPCalculationToolBase, IDataModelManager
    {
        #region Internal types

        /// <summary>
        /// A result selected for display.
        /// </summary>
        public struct CheckedResult
        {
            /// <summary>
            /// Zero-based position of the operating condition the result belongs to. A
            /// default-constructed value has 0 here, which is also the first real condition. A zero
            /// index alone cannot show that nothing was selected.
            /// </summary>
            public int OperatingConditionIndex;
            /// <summary>
            /// Name of the selected result. In a default-constructed value it is null, so compare
            /// by name with care.
            /// </summary>
            public string ResultName;
            /// <summary>
            /// Tells whether the selection is shown as a chart (true) or as text (false). The same
            /// name and condition can then be stored once for each form. Because this is a struct,
            /// each copy holds its own values, and default equality compares all three fields.
            /// </summary>
            public bool IsChartResult;
        }

        /// <summary>
        /// Result view mode.
        /// </summary>
        enum ResultViewMode
        {
            /// <summary>
            /// Chart and text in vertical
            /// </summary>
            ChartAndTextVertical,

            /// <summary>
            /// Chart and text in horizontal
            /// </summary>
            ChartAndTextHorizontal,

            /// <summary>
            /// Chart and chart in horizontal
            /// </summary>
            ChartAndChartHorizontal,

            /// <summary>
            /// Text and text in horizontal
            /// </summary>
            TextAndTextHorizontal,

            /// <summary>
            /// Chart result
            /// </summary>
            OnlyChart,

            /// <summary>
            /// Text result
            /// </summary>
            OnlyText
        }

        #endregion
    }
}
