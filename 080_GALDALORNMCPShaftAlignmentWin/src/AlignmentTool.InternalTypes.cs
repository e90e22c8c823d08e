using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;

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
