/*
 * Provides the relative shaft torques of every mode as text and a normalised relative-deflection
 * chart for the selected orders, shown only in free analysis. The constructor writes this folder's
 * mode count into the shared data model. GetRelativeTorque copies the raw byte data into a flat
 * array of nf - 1 rows with one value per shaft, GetAllRelativeTorqueResult cuts it into one list
 * per mode, and GetTextResult prints those with stiffness-element columns. GetChartResult instead
 * reads deflections through RelativeDeflectionResult, drops the viscous damper ring rows and
 * scales each selected order by its largest absolute value.
 */
using System.Collections.Generic;

using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System;
using System.Linq;
using System.Drawing.Drawing2D;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Relative torque result
    /// </summary>
    public class RelativeTorqueResult : Result
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultFolder"></param>
        public RelativeTorqueResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Changes shared state: every construction overwrites NaturalFrequencyAmount in the
            // current data model with this folder's count.
            TvcDataModel.Current.Data.NaturalFrequencyAmount = GetNf();
        }

        /// <summary>
        /// Get relative torque data
        /// </summary>
        /// <returns></returns>
        public double[] GetRelativeTorque()
        {
            int nf = GetNf();
            int shaft = GetShaft();
            if (nf == 0 || shaft == 0)
            {
                return null;
            }
            // E.g. nf 5 and 3 shafts give 12 doubles; Buffer.BlockCopy fills them from
            // RelativeTorqueByte, counting in bytes.
            double[] data = new double[(nf - 1) * shaft];
            Buffer.BlockCopy(RelativeTorqueByte, 0, data, 0, RelativeTorqueByte.Length);
            return data;
        }

        /// <summary>
        /// Get relativeTorque result (includes all nf-1)
        /// </summary>
        /// <returns>relativeTorque result</returns>
        public List<List<double>> GetAllRelativeTorqueResult()
        {
            List<List<double>> sourceList = new List<List<double>>();

            int nf = GetNf() - 1;
            int shaft = GetShaft();

            if (IsArrayEmpty(GetRelativeTorque()))
            {
                sourceList.Clear();
                return sourceList;
            }
            for (int n = 0; n < nf; n++)
            {
                List<double> subList = new List<double>(shaft);
                // Row n holds values n*shaft to (n+1)*shaft - 1; with 3 shafts, row 2 holds
                // elements 6 to 8.
                for (int m = n * shaft; m < (n + 1) * shaft; m++)
                {
                    subList.Add(GetRelativeTorque()[m]);
                }
                sourceList.Add(subList);
            }
            return sourceList;
        }

        #region Overrides of Result

        public override string GetResultName()
        {
            return "Relative shaft torques";
        }
        #endregion

        #region Overrides of Result

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            var elements = TvcDataModel.Current.GetElements<Stiffness>();
            List<List<double>> relativeTorques = GetAllRelativeTorqueResult();

            // GetDescriptionData below fills the Org and Dst columns of this header for each
            // stiffness element.
            var list = this.GetModeShapeRelavantResult(elements, relativeTorques, "Shaft no.     Org     Dst\n");
            if (list != null)
            {
                list.Insert(0, new TextResultBlock()
                {
                    Title = GetTextResultTitle(context, true, this.GetResultName().ToUpper()),
                    Content = string.Empty
                });
            }
            return list;
        }
        #endregion

        #region Overrides of Result

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            var elements = TvcDataModel.Current.GetElements<Inertia>();

            var chart = new RelativeDeflectionResult(this.ResultFolder, context);
            List<List<double>> relativeDeflections = chart.GetAllRelativeDeflections();
            List<string> orderList = new List<string>();

            int arrayLength = relativeDeflections.Count;

            List<Element> finalElementList;
            List<List<double>> finalOrderList;

            // Returns the element list and per-order rows left after the viscous damper ring is
            // removed; both the x data and the y data come from these outputs.
            this.RemoveViscousDamperRing(elements, relativeDeflections, arrayLength, out finalElementList, out finalOrderList);

            var xData = new List<List<double>>
            {
                finalElementList.Select(item => (double)item.Index).ToList()
            };
            var yData = new List<List<double>>();

            // k is the series position, advancing once per selected order in the order the
            // dictionary yields its values.
            int k = 0;
            foreach (string order in context.SelectedOrders.Values)
            {
                orderList.Add(order);
                yData.Add(new List<double>());

                // Order strings are taken as 1-based mode numbers, e.g. "2" selects row 1;
                // Convert.ToInt32 throws FormatException on a non-numeric string.
                int index = Convert.ToInt32(order) - 1;

                // Each series is divided by the largest absolute value in its row, so its peak
                // becomes 1 or -1; e.g. a row of [-4, 1, 2] gives [-1, 0.25, 0.5].
                double maxData = Math.Max(Math.Abs(finalOrderList[index].Max()), Math.Abs(finalOrderList[index].Min()));

                for (int i = 0; i < finalOrderList[k].Count; i++)
                {
                    yData[k].Add((finalOrderList[index][i]) / maxData);
                }
                k++;
            }

            var _chartXTitle = new List<string> { "Node number" };
            List<bool> isCriteriaLines = SetDefaultIsCriteriaLines(orderList);
            return new ChartResultBlock()
            {
                Title = GetChartResultTitle(context, false, false, false, true),
                XData = xData,
                YData = yData,
                AxisXTitle = _chartXTitle,
                AxisYTitle = "Relative deflections",
                SerieName = orderList,
                DefaultStyle = DashStyle.Solid,
                AxisYFormat = this.AxisYFormat,
                AxisYDecimals = this.AxisYDecimals,
                IsAutoAxisYScale = this.IsAutoAxisYScale,
                IsCriteriaLines = isCriteriaLines
            };
        }
        #endregion

        #region Overrides of Result

        protected override string GetDescriptionData(Element element)
        {
            var st = element as Stiffness;
            if (st != null)
            {
                // Org is right-aligned in 3 characters and Dst in 8, lining up under the header;
                // e.g. Org 1 and Dst 12 give "  1      12". Elements that are not stiffness
                // elements get an empty column.
                return st.InertiaIndexOrg.ToString().PadLeft(3) + st.InertiaIndexDst.ToString().PadLeft(8);
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion

        #region Overrides of Result

        public override bool IsResultVisiable()
        {
            if (IsArrayEmpty(GetRelativeTorque()))
            {
                return false;
            }
            if (this.Context == null)
            {
                return false;
            }
            // Unlike natural frequencies, free analysis alone is enough, so this result is visible
            // for both text and chart output.
            if (this.Context.IsFreeAnalysis)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Overrides of Result

        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }

        /// <summary>
        /// Several orders may be selected at once, each becoming one chart series.
        /// </summary>
        public override ResultNeedContextEnum NeedOrder
        {
            get { return ResultNeedContextEnum.Multiple; }
        }

        #endregion
    }
}
