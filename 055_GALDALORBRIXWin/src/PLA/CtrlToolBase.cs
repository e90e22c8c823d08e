using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// Base for tools directed by an IController: the controller is handed over by the desktop (or
	/// the hosting tool), and the tool's two-phase Before/After calls accept by default.
	/// </summary>
	public class CtrlToolBase : UserControl, ICtrlTool
	{
		private IController _controller;

		public virtual IController Controller
		{
			get { return _controller; }
			set { _controller = value; }
		}

		/// <summary>
		/// The tool can start only once it has a controller.
		/// </summary>
		public virtual bool Initialise() { return Controller != null; }

		public virtual void EnterTool() { }

		public virtual bool BeforeLeave() { return true; }

		public virtual void AfterLeave() { }

		public virtual bool BeforeStateChange(ToolStateEnum newState) { return true; }

		public virtual void AfterStateChange() { }

		public virtual NavigationItem[] Shortcuts { get { return new NavigationItem[0]; } }

		public virtual ShortCutVisualisationEnum ShortcutsVisualisation { get { return ShortCutVisualisationEnum.FlatHorizontalToolBar; } }

		public virtual string SecurityServiceAlias { get { return string.Empty; } }

		public virtual string RightToolCLRType { get { return string.Empty; } }

		public virtual void AfterRightToolActivate() { }
	}
}
