using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.Plugin.Container.Services
{
    /// <summary>
    /// Service to view windows on top of the main window
    /// </summary>
    public interface IDockDialogService
    {
        /// <summary>
        /// Show the window
        /// </summary>
        /// <param name="control">control to show in the window</param>
        /// <param name="title">title to show in the header for the window</param>
        /// <param name="canDock">can document be docked</param>
        /// <param name="autosize">resizeable document</param>
        /// <returns></returns>
        bool ShowFloating(UserControl control, string title, bool canDock = false, bool autosize = false);

        /// <summary>
        /// Show the window with a fixed size
        /// </summary>
        /// <param name="control">control to show in the window</param>
        /// <param name="title">title to show in the header for the window</param>
        /// <param name="size">size of the window</param>
        /// <param name="canDock">can document be docked</param>
        /// <param name="autosize">resizeable document</param>
        /// <returns></returns>
        bool ShowFloating(UserControl control, string title, Size size, bool canDock = false, bool autosize = false);

        /// <summary>
        /// Show the window
        /// </summary>
        /// <param name="control">control to show in the window</param>
        /// <param name="title">title to show in the header for the window</param>
        /// <param name="name">unique name of window</param>
        /// <param name="size">size of the window</param>
        /// <param name="canDock">can document be docked</param>
        /// <param name="autosize">resizeable document</param>
        /// <returns></returns>
        bool ShowFloating(UserControl control, string title, string name, Size size, bool canDock = false, bool autosize = false);

        /// <summary>
        /// Show the window with a fixed size
        /// </summary>
        /// <param name="control">control to show in the window</param>
        /// <param name="title">title to show in the header for the window</param>
        /// <param name="size">size of the window</param>
        /// <param name="pointOnMainWindow">position on the mainwindow of the window</param>
        /// <param name="canDock">can document be docked</param>
        /// <param name="autosize">resizeable document</param>
        /// <returns></returns>
        bool ShowFloating(UserControl control, string title, Size size, Point pointOnMainWindow, bool canDock = false, bool autosize = false);

        /// <summary>
        /// Show the window
        /// </summary>
        /// <param name="control">control to show in the window</param>
        /// <param name="title">title to show in the header for the window</param>
        /// <param name="name">unique name of window</param>
        /// <param name="size">size of the window</param>
        /// <param name="pointOnMainWindow">position on the mainwindow of the window</param>
        /// <param name="canDock">can document be docked</param>
        /// <param name="autosize">resizeable document</param>
        /// <returns></returns>
        bool ShowFloating(UserControl control, string title, string name, Size size, Point pointOnMainWindow, bool canDock = false, bool autosize = false);

        /// <summary>
        /// Show a document with  the provided control in the provided dock direction.
        /// </summary>
        /// <param name="control">the control to use</param>
        /// <param name="title">the title of the window</param>
        /// <param name="name">the unique name of window</param>
        /// <param name="dockDirection">the dock direction to use</param>
        /// <returns></returns>
        bool ShowDocked(UserControl control, string title, string name, Side dockDirection);
        
        /// <summary>
        /// Activate the window
        /// </summary>
        /// <param name="title">the title used in creating the window</param>
        /// <param name="focus">if true then focus to inside of window</param>
        /// <returns>true if successfull; otherwise returns false</returns>
        bool Activate(string title, bool focus = false);

        /// <summary>
        /// Activate the control this way if the TabbedMdiWindow is FloatingWindow.
        /// Otherwise, the TabbedMdiWindow cannot get the focus.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        bool ActivateWindowByName(string name, bool focus = false);

        /// <summary>
        /// Activates a document window found by its unique name rather than by its title,
        /// optionally moving focus inside it.
        /// </summary>
        bool ActivateDocumentWindowByName(string name, bool focus = false);

        /// <summary>
        /// Activate the window - this is asynchronous
        /// </summary>
        /// <param name="title">title of window to activate</param>
        /// <param name="focus">if true then focus to inside of window</param>
        /// <returns>true if successfull; otherwise returns false</returns>
        Task<bool> BeginActivate(string title, bool focus=false);

        /// <summary>
        /// Close the window
        /// </summary>
        /// <param name="title">title of window to close</param>
        void Close(string title);

        /// <summary>
        /// Close all windows
        /// </summary>
        void CloseAll();

        /// <summary>
        /// Verify if any window with the title exists
        /// </summary>
        /// <param name="title">title of window to process</param>
        /// <returns>true if any window with title exists</returns>
        bool Any(string title);

        /// <summary>
        /// Get the 0,0 location of a window
        /// </summary>
        Nullable<Point> GetLocation(string title);

        /// <summary>
        /// Event is fired when an window in the application is activated or deactivated.
        /// </summary>
        event System.EventHandler<WindowChangedEventArgs>  WindowChanged;

        /// <summary>
        /// Event that occurs when a dockable window tied to dialog service is closed.
        /// </summary>
        event System.EventHandler<DockingWindowsEventArgs> WindowClosed;
    }
}
