/*
 * Contract for the desktop host that tools talk to. It covers the window title, status bar panels,
 * main menu and progress bar, and windows that are created, reinitialised, fetched and destroyed
 * by a contents Guid. It also activates tools and changes their state by tool Guid, and carries
 * the user, security, connection type and command-line arguments supplied at initialisation.
 */
using GALDALOR.BRIX.Basis;
using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.PLA
{
    public interface IDesktopController
    {
        string WindowTitle { get; set;}

        string GetStatusBarText(int panelIndex);
        void SetStatusBarText(int panelIndex, string text);

        /// <summary>
        /// The form is named by a CLR type string and keyed by contentsId, and that same Guid is
        /// what ReInitialiseWindow, GetWindow and DestroyWindow take.
        /// </summary>
        bool CreateNewWindow(string formCLRType, Guid contentsId, ContextPropertyCollection desktopContext);

        void ReInitialiseWindow(Guid contentsId, ContextPropertyCollection desktopContext);

        bool DestroyWindow(Guid contentsId);

        Form GetWindow(Guid contentsId);

        MainMenu MainMenu { get;}
        ProgressBar ProgressBar { get;}

        Guid ContentsId { get;}

        ContextPropertyCollection DesktopContext { get;}

        IDesktopController ParentDesktopController {get;}

        void Initialise(Guid contentsId, ContextPropertyCollection desktopContext, 
            ISecurityAuth security, IUserInfo userInfo, IDesktopController parentDesktopController, string[] commandLineArguments);

        void ActivateResourceTool(Guid resourceToolId, bool embed);

        bool ActivateItem(Guid toolId);

        bool DeactivateCurrentItem();

        bool ChangeState(Guid toolId, ToolStateEnum newState);

        void SaveToolContext(Guid toolId, ContextPropertyCollection toolContext);

        bool CanCloseWindow();

        BFConnectionType ConnectionType { get; set;}
        IUserInfo UserInfo { get; }
        ISecurityAuth Security { get; }
        Control RightTool { get; }
        string[] CommandLineArguments { get; }
    }
}
