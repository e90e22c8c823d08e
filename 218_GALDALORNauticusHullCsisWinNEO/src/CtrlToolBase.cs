using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// The controller that directs a tool: it prepares the tool's data before the tool is entered and
    /// drops it when the tool is left.
    /// </summary>
    public interface IController
    {
        bool BeforeEnter();
        void Leave();
    }

    /// <summary>
    /// Base of the editor tools: a user control directed by its controller. The host enters the tool
    /// once its controller is ready, and asks it before leaving; by default a tool accepts.
    /// </summary>
    public class CtrlToolBase : UserControl
    {
        private IController _controller;

        public virtual IController Controller
        {
            get { return _controller; }
            set { _controller = value; }
        }

        public virtual void EnterTool() { }

        public virtual bool BeforeLeave() { return true; }

        public virtual void AfterLeave() { }
    }
}
