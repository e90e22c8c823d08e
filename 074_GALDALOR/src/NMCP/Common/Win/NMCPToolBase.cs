/*
 * Base user control that implements ITool with neutral defaults: leaving and state changes are
 * allowed, shortcuts are empty, and the alias and type strings are empty. Only EnterTool,
 * BeforeLeave, AfterLeave, SwitchToPage and DisablePages can be overridden.
 */
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.NMCP.Common.Win
{
    public class NMCPToolBase : UserControl, ITool
    {
        #region ITool Members

        public virtual void EnterTool() { }
        public virtual bool BeforeLeave() { return true; }
        public virtual void AfterLeave() { }
        public bool BeforeStateChange(ToolStateEnum newState) { return true; }
        public void AfterStateChange() { }
        public void AfterRightToolActivate() { }

        /// <summary>
        /// Returns a new empty array on every read.
        /// </summary>
        public NavigationItem[] Shortcuts { get { return new NavigationItem[0]; } }
        public ShortCutVisualisationEnum ShortcutsVisualisation { get { return ShortCutVisualisationEnum.FlatHorizontalToolBar; } }
        public string SecurityServiceAlias { get { return string.Empty; } }
        public string RightToolCLRType { get { return string.Empty; } }

        #endregion

        public virtual void SwitchToPage(string pageName) { }

        public virtual void DisablePages(params string[] pageNames) { }
    }
}
