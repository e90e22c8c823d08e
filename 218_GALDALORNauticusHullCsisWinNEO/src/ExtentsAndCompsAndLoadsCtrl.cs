using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// The compartments-and-loads tool that the hosts put in a window: it holds the load condition and compartment
    /// loads editor and passes entering and leaving on to it. The host gives every tool in it the controller.
    /// </summary>
    public class ExtentsAndCompsAndLoadsCtrl : CtrlToolBase
    {
        protected readonly LoadCondAndCompLoadsCtrl LoadsCtrl = new LoadCondAndCompLoadsCtrl { Dock = DockStyle.Fill };

        public ExtentsAndCompsAndLoadsCtrl()
        {
            Controls.Add(LoadsCtrl);
        }

        /// <summary>The tool is shown by the compartments-and-loads editor (not by another tool's dialog).</summary>
        public bool UsedFromCompAndLoadsEditor { get; set; }

        public bool UsedFromDialog
        {
            get { return LoadsCtrl.UsedFromDialog; }
            set { LoadsCtrl.UsedFromDialog = value; }
        }

        public override void EnterTool() { LoadsCtrl.EnterTool(); }

        public override bool BeforeLeave() { return LoadsCtrl.BeforeLeave(); }

        public override void AfterLeave() { LoadsCtrl.AfterLeave(); }
    }

    /// <summary>
    /// The compartments-and-loads tab of the tank plan editor: the tool above, which the host can lock while the data
    /// is shared with other users, and whose grids it commits when changes are applied.
    /// </summary>
    public class SetArrangementTab : ExtentsAndCompsAndLoadsCtrl
    {
        public bool IsReadOnly { get; private set; }

        /// <summary>Set by the host when the tab is hidden and its changes are applied or dropped.</summary>
        public bool IsLeaving { get; set; }

        public void SetReadOnly(bool readOnly)
        {
            IsReadOnly = readOnly;
            LoadsCtrl.SetReadOnly(readOnly);
        }

        /// <summary>Commits the cells still being edited, so that the ship's data holds them.</summary>
        public void UpdateShipDsFromGrids() { LoadsCtrl.UpdateShipDsFromGrids(); }
    }
}
