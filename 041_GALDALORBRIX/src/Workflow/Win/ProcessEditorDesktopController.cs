/*
 * Implements the desktop controller interface with almost no behaviour of its own. Only two values
 * are kept: the user info handed to Initialise and a connection type that callers set and read.
 * Every other member returns a fixed null, empty string, false or Guid.Empty, or does nothing,
 * whatever arguments it gets.
 */
using System;

namespace GALDALOR.BRIX.Workflow.Win
{
    class ProcessEditorDesktopController : GALDALOR.BRIX.Win.PLA.IDesktopController
    {
        /// <summary>
        /// Initialise never assigns this, so it keeps the enum's default value until something sets
        /// ConnectionType.
        /// </summary>
        GALDALOR.BRIX.Basis.BFConnectionType _connectionType;
        //
        //	IDesktopController implementation
        //
        GALDALOR.BRIX.Basis.IUserInfo _userInfo;

        //----------      IDesktopController      ----------  

        #region IDesktopController

        public void Initialise(Guid contentsId, GALDALOR.BRIX.Basis.ContextPropertyCollection desktopContext, GALDALOR.BRIX.Basis.ISecurityAuth security, GALDALOR.BRIX.Basis.IUserInfo userInfo, GALDALOR.BRIX.Win.PLA.IDesktopController parentDesktopController, string[] commandLineArguments)
        {
            // Only userInfo is stored. The other arguments are dropped, so Security,
            // DesktopContext, ParentDesktopController, ContentsId and CommandLineArguments never
            // reflect what was passed here.
            _userInfo = userInfo;
        }

        public GALDALOR.BRIX.Basis.BFConnectionType ConnectionType
        {
            get { return _connectionType; }
            set { _connectionType = value; }
        }

        /// <summary>
        /// Always true, so a host that asks before closing is never held back by this controller.
        /// </summary>
        public bool CanCloseWindow()
        {
            return true;
        }

        public GALDALOR.BRIX.Basis.ContextPropertyCollection DesktopContext
        {
            get { return null; }
        }

        public GALDALOR.BRIX.Win.PLA.IDesktopController ParentDesktopController
        {
            get { return null; }
        }

        public void ActivateResourceTool(Guid resourceToolId, bool embed)
        {
          
        }

        public GALDALOR.BRIX.Basis.ISecurityAuth Security
        {
            get { return null; }
        }

        public System.Windows.Forms.ProgressBar ProgressBar
        {
            get { return null; }
        }

        /// <summary>
        /// Returns null for any id, including one passed to Initialise, because no forms are
        /// tracked.
        /// </summary>
        public System.Windows.Forms.Form GetWindow(Guid contentsId)
        {
            return null;
        }

        /// <summary>
        /// No form is created, whatever formCLRType or contentsId is given.
        /// </summary>
        public bool CreateNewWindow(string formCLRType, Guid contentsId, GALDALOR.BRIX.Basis.ContextPropertyCollection desktopContext)
        {
            return false;
        }

        public void SaveToolContext(Guid toolId, GALDALOR.BRIX.Basis.ContextPropertyCollection toolContext)
        {

        }

        /// <summary>
        /// The getter always returns an empty string, and the setter discards the value, so a title
        /// that is set cannot be read back.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                return "";
            }
            set { }
        }

        public bool ChangeState(Guid toolId, GALDALOR.BRIX.Win.PLA.ToolStateEnum newState)
        {
            return false;
        }

        public bool DeactivateCurrentItem()
        {
            return false;
        }

        public Guid ContentsId
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// The text is ignored and panelIndex is not checked against any range.
        /// </summary>
        public void SetStatusBarText(int panelIndex, string text)
        {
           
        }

        public bool DestroyWindow(Guid contentsId)
        {
            return false;
        }

        public bool ActivateItem(Guid toolId)
        {
            return false;
        }

        public void ReInitialiseWindow(Guid contentsId, GALDALOR.BRIX.Basis.ContextPropertyCollection desktopContext)
        {
        }

        /// <summary>
        /// Null until Initialise runs; after that it is whatever was passed there, which may itself
        /// be null.
        /// </summary>
        public GALDALOR.BRIX.Basis.IUserInfo UserInfo
        {
            get
            {
                return this._userInfo;
            }
        }

        /// <summary>
        /// Returns an empty string for any panel index, including negative ones.
        /// </summary>
        public string GetStatusBarText(int panelIndex)
        {
            return "";
        }

        public System.Windows.Forms.MainMenu MainMenu
        {
            get
            {
                return null;
            }
        }

        public System.Windows.Forms.Control RightTool
        {
            get
            {
                return null;
            }
        }

        public string[] CommandLineArguments
        {
            get
            {
                return null;
            }
        } 
        #endregion
    }
}
