using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// The FE analysis loading conditions tool that the FE plugin puts in its window: it holds the load condition and
    /// compartment loads editor of the selected FE analysis and passes entering and leaving on to it. The host gives
    /// every tool in it the controller.
    /// </summary>
    public class FEMLoadConditionsTool : CtrlToolBase
    {
        protected readonly FEMLoadCondAndCompLoadsCtrl LoadsCtrl = new FEMLoadCondAndCompLoadsCtrl { Dock = DockStyle.Fill, UsedFromDialog = true };

        public FEMLoadConditionsTool()
        {
            Controls.Add(LoadsCtrl);
        }

        /// <summary>The FE analysis whose loading conditions are edited.</summary>
        public string FeAnalysisName { get; private set; }

        public Guid FeAnalysisId { get; private set; }

        /// <summary>Makes the given FE analysis the edited one; <paramref name="reEnter"/> reloads the editor at once.</summary>
        public void SetCurrentFeAnalysis(string name, Guid id, bool reEnter)
        {
            FeAnalysisName = name;
            FeAnalysisId = id;
            LoadsCtrl.FeAnalysisId = id;
            if (reEnter && Enabled)
            {
                EnterTool();
            }
        }

        public void SetReadOnly(bool readOnly) { LoadsCtrl.SetReadOnly(readOnly); }

        public override void EnterTool() { LoadsCtrl.EnterTool(); }

        public override bool BeforeLeave() { return LoadsCtrl.BeforeLeave(); }

        public override void AfterLeave() { LoadsCtrl.AfterLeave(); }
    }
}
