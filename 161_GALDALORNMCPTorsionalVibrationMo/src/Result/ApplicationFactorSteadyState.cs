/*
 * Computes the ice-impact application factor KA_Ice along one selected shaft and plots it. The
 * constructor loads nominal and synthesis torque and adds them element by element into
 * CompositeTorqueUpper. GetChartResult extracts the composite torque for the selected shaft
 * through a shared helper and divides each point by the torque that shaft carries at its
 * transferred MCR power, giving one series. No chart is produced without a load case or for
 * time-domain or no-case ice settings, and the result is never shown in text mode.
 */
using ChartFX.WinForms;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class ApplicationFactorSteadyState : Result
    {
        public double[] NorminalTorque { get; private set; }

        public double[] VibratoryTorque { get; private set; }

        /// <summary>
        /// Holds nominal plus vibratory torque per entry. Unlike the two source arrays, it has a
        /// public setter.
        /// </summary>
        public double[] CompositeTorqueUpper { get; set; }

        public ApplicationFactorSteadyState(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            NorminalTorque = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "NominalTorque.bin");
            VibratoryTorque = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisTorque.bin");
            FormCompositeTorque();
        }

        private void FormCompositeTorque()
        {
            // Both arrays must be loaded, and VibratoryTorque must be at least as long as
            // NorminalTorque, or this loop throws. For example, nominal 50000 plus vibratory 12000
            // gives 62000.
            CompositeTorqueUpper = new double[NorminalTorque.Length];
            for (int i = 0; i < NorminalTorque.Length; i++)
            {
                CompositeTorqueUpper[i] = NorminalTorque[i] + VibratoryTorque[i];
            }
        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            var elements = TvcDataModel.Current.GetElements<Stiffness>();

            // 解释：TvcDataModel.Current.Data.Propeller.CalculatedRpmRatio单指柴油机侧到螺旋桨侧的速比，其值会跟随计算改变，因此此处不采用；
            var theoreticalPropellerRpm = TvcDataModel.Current.Data.Propeller.SpeedMCR.ConvertTo(GALDALOR.NMCP.Common.Unit.RotationalSpeed.rpm);
            // The propeller's ratio is the reference that each shaft's own ratio is divided by
            // below.
            var rpmRatio = TvcDataModel.Current.Data.Propeller.RpmRatio;

            //get related masses xaxis
            List<string> axisXTitle;
            List<List<double>> yData = new List<List<double>> { };
            List<List<double>> yDatas = new List<List<double>> { };
            List<List<double>> xdatas = new List<List<double>> { };
            List<string> serieName = new List<string> { };
            string xAxisUnit = GetXaxisUnit(context);
            string yaxisUnit = "[-]";

            LoadCase currentLoadcase = GetCurrentLoadcase(context);
            if (currentLoadcase == null)
            {
                return null;
            }
            // KA_Ice is charted only when the ice analysis is not time domain and an ice
            // excitation pattern other than "No Case" is set.
            if (currentLoadcase.IceCalculationAnalysisMethod == "Time domain"
                || currentLoadcase.LoadCaseIce.IceExcitationPattern == "No Case")
            {
                return null;
            }

            // The second argument is the number of entries per stiffness element: 300 composite
            // values over 3 elements gives 100. The series names the helper adds are dropped
            // below.
            GetTorqueStressPowerlossSynthesisChartData(context.SelectedShafts.Values.ToList(), CompositeTorqueUpper.Length / elements.Count, CompositeTorqueUpper, 0, null, null, yaxisUnit, ref serieName, ref yDatas);
            xdatas = GetXData(context, elements, NorminalTorque, xAxisUnit, out axisXTitle);

            serieName.Clear();

            // NeedShaft is One, so the first selected shaft is the one used. Its value is 1-based,
            // hence the -1 when indexing the elements.
            int omindex = context.SelectedShafts.Values.ToList()[0];
            var aimNodeDescription = elements[omindex - 1];
            Stiffness aimNodeDescriptionStiffness = aimNodeDescription as Stiffness;

            if (aimNodeDescriptionStiffness != null)
            {
                var aimShaftRatio = aimNodeDescriptionStiffness.RpmRatio;
                // Scales the propeller MCR speed by the ratio of the two ratios: 100 rpm with a
                // shaft ratio of 5 and a propeller ratio of 1 gives 500 rpm.
                var shaftRPM = theoreticalPropellerRpm * (aimShaftRatio / rpmRatio);
                for (int i = 0; i < yDatas[0].Count; i++)
                {
                    // P·30/(π·n) divides power by angular speed, turning kW and rpm into kN·m;
                    // 1000 kW at 500 rpm gives about 19.1 kN·m. The factor 1000 below turns this
                    // into N·m, so a composite value of 38200 becomes 2.0.
                    var transferMcrTorque = aimNodeDescriptionStiffness.TransferredMcrPower.ConvertTo(GALDALOR.NMCP.Common.Unit.RateOfEnergy.kW) * 30 / (shaftRPM * Math.PI);
                    yDatas[0][i] = yDatas[0][i] / (1000 * transferMcrTorque);
                }
            }

            if (aimNodeDescriptionStiffness != null)
            {
                serieName.Add("KA" + "_Ice" + " " + omindex + " - " + aimNodeDescriptionStiffness.Description);
            }

            yData.AddRange(yDatas);

            AdjustAxisY(yaxisUnit, false, yData);

            var isCriteriaLines = SetDefaultIsCriteriaLines(serieName);
            //fill in the chart result block
            ChartResultBlock chartResultBlock = new ChartResultBlock()
            {
                Title = GetChartResultTitle(context, true, true, false, true),
                XData = xdatas,
                YData = yData,
                AxisXTitle = axisXTitle,
                AxisYTitle = "Application factor KA_Ice " + yaxisUnit + " ",
                SerieName = serieName,
                DefaultStyle = DashStyle.Solid,
                AxisYFormat = AxisYFormat,
                AxisYDecimals = AxisYDecimals,
                IsCriteriaLines = isCriteriaLines
            };
            return chartResultBlock;
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                return ResultNeedContextEnum.One;
            }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }

        public override string GetResultName()
        {
            return "Application factor of ice impacting";
        }

        public override bool IsResultVisiable()
        {
            // Chart only: text mode and free analysis both hide it.
            if (Context == null || Context.IsTextResult)
                return false;

            if (!Context.IsFreeAnalysis)
                return true;

            return false;
        }
    }
}
