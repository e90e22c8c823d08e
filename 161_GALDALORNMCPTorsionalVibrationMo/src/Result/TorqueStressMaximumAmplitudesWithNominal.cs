/*
 * Adds nominal and synthesized vibratory values element by element to give peak torque (Qpeak) and
 * composite stress. It reports both as text for the current load case. The constructor loads four
 * arrays: nominal and synthesis torque, and nominal and synthesis stress. It converts the torque
 * pair as MomentOfForce and the stress pair as VibratoryStress, then forms the sums once.
 * GetTextResult returns a title block followed by a torque block and a stress block built from
 * those sums. ResultManager adds this result only when no Stiffness element is a Mesh. The result
 * is shown only for text output outside free analysis.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class TorqueStressMaximumAmplitudesWithNominal : Result
    {
        public double[] NorminalTorque { get; private set; }
        public double[] VibratoryTorque { get; private set; }
        /// <summary>
        /// Nominal + vibratory
        /// </summary>
        public double[] CompositeTorquePeak { get; set; }
        public double[] NorminalStress { get; private set; }
        public double[] VibratoryStress { get; private set; }
        /// <summary>
        /// Nominal + vibratory
        /// </summary>
        public double[] CompositeStress { get; set; }

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="resultFolder"></param>
        /// <param name="context"></param>
        public TorqueStressMaximumAmplitudesWithNominal(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Vibratory torque comes from the same SynthesisTorque.bin that the synthesis result
            // uses, read for the same operating-mode and load-case indices.
            NorminalTorque = Model.DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "NominalTorque.bin");
            VibratoryTorque = Model.DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisTorque.bin");
            ResultHelper.ConvertDoubleArray<MomentOfForce>(NorminalTorque);
            ResultHelper.ConvertDoubleArray<MomentOfForce>(VibratoryTorque);
            NorminalStress = Model.DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "NominalStress.bin");
            VibratoryStress = Model.DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisStress.bin");
            // The nominal stress uses the VibratoryStress conversion too, so both operands of each
            // stress sum go through the same unit type before they are added.
            ResultHelper.ConvertDoubleArray<VibratoryStress>(NorminalStress);
            ResultHelper.ConvertDoubleArray<VibratoryStress>(VibratoryStress);

            // Must run after all four arrays are loaded and converted, because the sums use the
            // converted values.
            FormCompositeTorqueStress();
        }

        #endregion

        /// <summary>
        /// composite torque and stress values:
        /// the nominal torque plus the vibratory torque amplitude gives "Qpeak",
        /// the nominal stress plus the vibratory stress amplitude gives the composite stress.
        /// </summary>
        private void FormCompositeTorqueStress()
        {
            // Both result arrays are sized from the nominal inputs.
            CompositeTorquePeak = new double[NorminalTorque.Length];
            CompositeStress = new double[NorminalStress.Length];
            // The loop length comes from NorminalTorque alone. VibratoryTorque, NorminalStress and
            // VibratoryStress must each be at least that long, or indexing throws
            // IndexOutOfRangeException.
            for (int i = 0; i < NorminalTorque.Length; i++)
            {
                // Worked example: a nominal value of 120 plus a vibratory amplitude of 30 gives a
                // peak of 150 at that index.
                this.CompositeTorquePeak[i] = NorminalTorque[i] + VibratoryTorque[i];
                this.CompositeStress[i] = NorminalStress[i] + VibratoryStress[i];
            }
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            List<TextResultBlock> result = new List<TextResultBlock>();
            LoadCase currentLoadcase = GetCurrentLoadcase(context);
            TextResultBlock titleBlock = new TextResultBlock
            {
                Title = GetTextResultTitle(context, true),
                Content = string.Empty
            };
            result.Add(titleBlock);

            // Same three-block layout as the maximum-amplitude result. Here the blocks show the
            // composite sums instead of the synthesized amplitudes alone.
            TextResultBlock torqueBlock = new TextResultBlock { Title = "Torque Amplitudes With Nominal Value".ToUpper() + Environment.NewLine };
            // Without a current load case, the torque and stress blocks are kept but blanked, so
            // three blocks are always returned.
            if (currentLoadcase == null)
                torqueBlock.Title = torqueBlock.Content = string.Empty;
            else
                torqueBlock.Content = GetTextImpl(currentLoadcase, CompositeTorquePeak, "Qpeak", string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName()), 0);
            result.Add(torqueBlock);

            TextResultBlock stressBlock = new TextResultBlock { Title = "Stress Amplitudes With Nominal Value".ToUpper() };
            if (currentLoadcase == null)
                stressBlock.Title = stressBlock.Content = string.Empty;
            else
                stressBlock.Content = GetTextImpl(currentLoadcase, CompositeStress, "Stress", string.Format("[{0}]", Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName()), 0);
            result.Add(stressBlock);

            return result;
        }


        public override string GetResultName()
        {
            return "Torque and stress amplitudes with nominal value (maximum)";
        }

        public override bool IsResultVisiable()
        {
            if (Context == null)
                return false;

            // Visible only when a context exists, output is text and the analysis is not free
            // analysis.
            return (!Context.IsFreeAnalysis) && Context.IsTextResult;
        }

        /// <summary>
        /// Is need shaft data
        /// </summary>
        public override ResultNeedContextEnum NeedShaft
        {
            // No shaft or speed selection is needed, because every stiffness in the load case is
            // reported.
            get { return ResultNeedContextEnum.No; }
        }

        /// <summary>
        /// Is need speed data
        /// </summary>
        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }
    }
}
