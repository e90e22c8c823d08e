using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.NMCP.Common.MVVM
{
    /// <summary>
    /// WPF screen that the explorer hosts as a tool. As NMCPToolBase for Windows Forms tools:
    /// leaving and state changes are always allowed, there are no shortcuts, and the page hooks
    /// do nothing until a derived tool overrides them.
    /// </summary>
    public class MVVMTool : System.Windows.Controls.UserControl, ITool
    {
        #region ITool Members

        public virtual void EnterTool() { }
        public virtual bool BeforeLeave() { return true; }
        public virtual void AfterLeave() { }
        public bool BeforeStateChange(ToolStateEnum newState) { return true; }
        public void AfterStateChange() { }
        public void AfterRightToolActivate() { }

        public NavigationItem[] Shortcuts { get { return new NavigationItem[0]; } }
        public ShortCutVisualisationEnum ShortcutsVisualisation { get { return ShortCutVisualisationEnum.FlatHorizontalToolBar; } }
        public string SecurityServiceAlias { get { return string.Empty; } }
        public string RightToolCLRType { get { return string.Empty; } }

        #endregion

        public virtual void SwitchToPage(string pageName) { }

        public virtual void DisablePages(params string[] pageNames) { }
    }
}
