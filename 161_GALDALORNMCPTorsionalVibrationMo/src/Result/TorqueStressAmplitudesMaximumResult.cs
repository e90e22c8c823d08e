/*
 * Text-only result that lists the five largest synthesized vibratory torque amplitudes and the
 * five largest synthesized stress amplitudes for the current load case. The constructor loads
 * SynthesisStress.bin and SynthesisTorque.bin for the context's operating mode and load case and
 * passes each array through the matching unit conversion. GetTextResult then returns a title
 * block, a torque block and a stress block, each formatted by GetTextImpl with a count of 5. The
 * result is visible only for text output outside free analysis, and it asks for no shaft or speed
 * selection.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class TorqueStressAmplitudesMaximumResult : Result
    {
        public double[] SynthesisStress { get; private set; }

        public double[] SynthesisTorque { get; private set; }

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="resultFolder"></param>
        /// <param name="context"></param>
        public TorqueStressAmplitudesMaximumResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Stress is converted as VibratoryStress and torque as MomentOfForce, so each block is
            // labelled with its own display unit.
            SynthesisStress = Model.DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisStress.bin");
            ResultHelper.ConvertDoubleArray<VibratoryStress>(SynthesisStress);

            SynthesisTorque = Model.DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisTorque.bin");
            ResultHelper.ConvertDoubleArray<MomentOfForce>(SynthesisTorque);
        }

        #endregion

        #region ShowResult


        /// <summary>
        /// Get Text result
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            List<TextResultBlock> result = new List<TextResultBlock>();
            LoadCase currentLoadcase = GetCurrentLoadcase(context);
            TextResultBlock titleBlock = new TextResultBlock
            {
                Title = GetTextResultTitle(context, true),
                Content = string.Empty
            };
            // The title block carries only the load-case heading from GetTextResultTitle; its
            // content is empty.
            result.Add(titleBlock);

            // The newline after the torque title separates it from its rows. The stress title
            // below has none.
            TextResultBlock torqueBlock = new TextResultBlock { Title = "Maximum vibratory torque amplitudes | Top 5".ToUpper() + Environment.NewLine };
            // Without a current load case, both data blocks are still added but blanked, so the
            // list always holds three blocks.
            if (currentLoadcase == null)
                torqueBlock.Title = torqueBlock.Content = string.Empty;
            else
                torqueBlock.Content = GetTextImpl(currentLoadcase, SynthesisTorque, "Torque", string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName()), 5);
            result.Add(torqueBlock);

            TextResultBlock stressBlock = new TextResultBlock { Title = "Maximum vibratory stress amplitudes | Top 5".ToUpper() };
            if (currentLoadcase == null)
                stressBlock.Title = stressBlock.Content = string.Empty;
            else
                stressBlock.Content = GetTextImpl(currentLoadcase, SynthesisStress, "Stress", string.Format("[{0}]", Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName()), 5);
            result.Add(stressBlock);

            return result;
        }


        /// <summary>
        /// Get the name of the result
        /// </summary>
        /// <returns></returns>
        public override string GetResultName()
        {
            return "Torque and stress amplitudes (maximum)";
        }

        /// <summary>
        /// Whether it is available result in current condition.
        /// </summary>
        /// <returns></returns>
        public override bool IsResultVisiable()
        {
            if (Context == null)
                return false;

            // Needs a context, text output and a non-free analysis; chart mode never shows this
            // result.
            return (!Context.IsFreeAnalysis) && Context.IsTextResult;
        }

        /// <summary>
        /// Is need shaft data
        /// </summary>
        public override ResultNeedContextEnum NeedShaft
        {
            // Neither shaft nor speed selection is needed, because the ranking runs over the whole
            // load case.
            get { return ResultNeedContextEnum.No; }
        }

        /// <summary>
        /// Is need speed data
        /// </summary>
        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }
        #endregion

    }
}
