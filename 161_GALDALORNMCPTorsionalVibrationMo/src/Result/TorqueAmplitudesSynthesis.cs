/*
 * Loads the synthesized torque amplitudes for the context's operating mode and load case from
 * SynthesisTorque.bin. It shows them either as a text table over the speed list or as a chart of
 * the selected shafts. The array holds one block of values per Stiffness element, and both the
 * chart path and GetTopFiveIndex split it by the stiffness count. ChartTitle and TextTitle are
 * virtual so a derived class can relabel the output. The result is hidden during free analysis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using Element = GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class TorqueAmplitudesSynthesis : Result
    {
        /// <summary>
        /// Flat array, one block per Stiffness element, passed through the MomentOfForce conversion
        /// in the constructor. The setter is protected so derived classes can load different data
        /// into it.
        /// </summary>
        public double[] SynthesisTorque { get; protected set; }

        public TorqueAmplitudesSynthesis(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Loaded once at construction with the operating-mode and load-case indices the base
            // class took from the context. Later changes to the context do not reload it.
            this.SynthesisTorque = Model.DataModel.Utility.LoadResultFromFileToDouble(this.ResultFolder, this.OmIndex, this.LoadCaseIndex, "SynthesisTorque.bin");
            ResultHelper.ConvertDoubleArray<MomentOfForce>(this.SynthesisTorque);

            // Starts with an empty series-name list rather than null.
            this.SeriaName = new List<string>();
        }

        #region Implementation of abstract methods

        /// <summary>
        /// Get Text result
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            List<TextResultBlock> result = new List<TextResultBlock>();
            TextResultBlock textBlock = new TextResultBlock
            {
                Title = GetTextResultTitle(context, true, string.Format(TextTitle + " [{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName()))
            };
            // When no current load case exists, the block stays in the result with empty title and
            // content, so the method always returns exactly one block.
            LoadCase currentLoadcase = GetCurrentLoadcase(context);
            if (currentLoadcase == null)
                textBlock.Title = textBlock.Content = string.Empty;
            else
            {
                // Speeds are sampled using the user-defined speed step and fed into the synthesis
                // table together with the torque array and its unit label.
                List<double> speedX = GetSpeedList(currentLoadcase, context.UserDefineSpeedStep);
                StringBuilder sb = GetTorqueStressPowerlossSynthesis(currentLoadcase, this.SynthesisTorque, string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName()), speedX);
                textBlock.Content = sb.ToString();
            }

            result.Add(textBlock);
            return result;
        }


        /// <summary>
        /// Get the chart result
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            // The stiffness count is needed to split the flat torque array into per-stiffness
            // blocks.
            IList<Element> stiffnesses = TvcDataModel.Current.GetElements<Stiffness>();
            List<List<double>> yData = new List<List<double>>();
            List<string> serieNames = new List<string>();
            string xAxisUnit = GetXaxisUnit(context);
            string torqueUnit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());

            // Returns no chart at all, not an empty one, when the load case is missing.
            if (GetCurrentLoadcase(context) == null)
                return null;
            // Points per stiffness come from integer division. For example, 300 values and 3
            // stiffness elements give 100 points each. Offset 0 starts at the beginning of the
            // array.
            GetTorqueStressPowerlossSynthesisChartData(context.SelectedShafts.Values.ToList(), this.SynthesisTorque.Length / stiffnesses.Count, this.SynthesisTorque, 0, null, null, torqueUnit, ref serieNames, ref yData);
            List<string> axisTitle;
            // The X data and axis title come from the same array and stiffness list, in the unit
            // that GetXaxisUnit chose.
            List<List<double>> xOrders = GetXData(context, stiffnesses, this.SynthesisTorque, xAxisUnit, out axisTitle);

            AdjustAxisY(torqueUnit, false, yData);
            // Every series starts with a criteria-line flag. SetStiffnessCriteria receives y data,
            // names and flags by ref, so all three lists must stay the same length.
            List<bool> isCriteriaLines = SetDefaultIsCriteriaLines(serieNames);
            SetStiffnessCriteria(ref yData, ref serieNames, ref isCriteriaLines);

            // The Y axis title shows the display unit "[kN*m]" as "[kNm]"; any other unit string
            // appears unchanged.
            return new ChartResultBlock
            {
                Title = GetChartResultTitle(context, true, false, false, true),
                XData = xOrders,
                YData = yData,
                AxisXTitle = axisTitle,
                AxisYTitle = ChartTitle + (torqueUnit == "[kN*m]"? "[kNm]" : torqueUnit),
                SerieName = serieNames,
                DefaultStyle = System.Drawing.Drawing2D.DashStyle.Solid,
                AxisYFormat = this.AxisYFormat,
                AxisYDecimals = this.AxisYDecimals,
                IsAutoAxisYScale = this.IsAutoAxisYScale,
                IsCriteriaLines = isCriteriaLines
            };
        }
        #endregion

        public virtual string ChartTitle
        {
            get
            {
                return "Torque amplitude ";
            }
        }

        public virtual string TextTitle
        {
            get
            {
                return "SYNTHESIS OF TORQUE AMPLITUDE";
            }

        }

        /// <summary>
        /// Get the name of the result
        /// </summary>
        /// <returns></returns>
        public override string GetResultName()
        {
            return "Torque amplitudes (synthesis)";
        }

        /// <summary>
        /// Is need shaft data
        /// </summary>
        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                // The answer depends on the Context currently assigned. Text output needs no shaft
                // selection, while the chart allows several shafts.
                if (this.Context.IsTextResult)
                    return ResultNeedContextEnum.No;
                return ResultNeedContextEnum.Multiple;
            }
        }

        public override IList<int> GetTopFiveIndex(IResultContext context, IList<int> listAllShaft)
        {
            IList<Element> stiffnesses = TvcDataModel.Current.GetElements<Stiffness>();
            List<List<double>> yData = new List<List<double>>();
            List<string> serieNames = new List<string>();
            string torqueUnit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());

            // Returns null when no load case exists. When the torque array is null, yData stays
            // empty and is still handed to GetTopFiveFromYData.
            if (GetCurrentLoadcase(context) == null)
                return null;
            if (this.SynthesisTorque != null)
            {
                // Builds the same series as the chart, but over every shaft passed in rather than
                // only the selected ones, so that the top five can be picked from all of them.
                GetTorqueStressPowerlossSynthesisChartData(listAllShaft, this.SynthesisTorque.Length / stiffnesses.Count, this.SynthesisTorque, 0, null, null, torqueUnit, ref serieNames, ref yData);
            }

            return GetTopFiveFromYData(yData);
        }

        /// <summary>
        /// Is need speed data
        /// </summary>
        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }

        public override bool IsResultVisiable()
        {
            // Hidden when no context is set and during free analysis. Otherwise it is visible for
            // both text and chart output.
            if (Context == null)
                return false;

            return !this.Context.IsFreeAnalysis;
        }

        public override List<List<double>> StiffnessAcceptanceCriteria
        {
            get
            {
                // Returns the base class's TorqueOrHeatCriteria as this result's stiffness
                // acceptance criteria.
                return this.TorqueOrHeatCriteria;
            }
        }

    }
}
