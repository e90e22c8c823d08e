/*
 * Shows user controls as floating or docked Actipro tool windows in a DockSite, keyed by their
 * title. Every ShowFloating overload settles on a size and a point, either the location last
 * remembered for that title or a spot near the mouse, and then calls ShowWindow. ShowWindow closes
 * any window that already has the title, creates the tool window, keeps it on a screen using DPI
 * scaling, and records the title. Close and the DockSite's closing event save each floating
 * window's position relative to the main window and its size, and later windows with the same
 * title reuse them. A category change, or a workspace change with the New action, closes all
 * recorded windows, and DockSite must be assigned before any window can be shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Docking;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using Size = System.Windows.Size;
using OBBEBEX.One.Graphics.Desktop;

namespace GALDALOR.Commons.Plugin.Container.Services
{
    public class DockDialogService : IDockDialogService
    {
        /// <summary>
        /// Titles of windows opened through ShowWindow; Close only acts on titles in this set, so
        /// tool windows added elsewhere to the DockSite are left alone.
        /// </summary>
        private readonly HashSet<string> _knownWindows;
        /// <summary>
        /// Last category name seen; CategoryChanged closes everything only when an incoming name
        /// differs from this one.
        /// </summary>
        private string _currentCategory;
        private DockSite _dockSite;
        /// <summary>
        /// Default placement is the mouse position in main-window coordinates, shifted 50 left and
        /// 50 down, e.g. a mouse at (300,200) gives (250,250).
        /// </summary>
        private Point DefaultDialogPoint
        {
            get
            {
                Point pt = Mouse.GetPosition(Application.Current.MainWindow);
                pt.Offset(-50, 50);
                return pt;
            }
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event EventHandler<WindowChangedEventArgs> WindowChanged = (a, c) => { };
        /// <summary>
        /// Last location per title, relative to the main window's top-left in device-independent
        /// units, filled by SaveLocationAndSize.
        /// </summary>
        Dictionary<string,Point> _lastDialogLocation = new Dictionary<string,Point>();
        /// <summary>
        /// Last rendered size per title, reused when a caller passes Size.Empty without autosize.
        /// </summary>
        Dictionary<string, Size> _lastDialogSize = new Dictionary<string,Size>();
        /// <summary>
        /// Name of the previously activated tool window, passed as the second argument of
        /// WindowChanged.
        /// </summary>
        private string _lastActiveToolWindowName;

        public DockDialogService(IEventAggregator eventAggregator)
        {

            // A missing aggregator is logged with a message box shown and then rejected.
            if (eventAggregator==null)
            {
                LogService.Error("DockDialogService failed to subscrite to EventAggregator.", ShowMessageBox:true);
                throw new ArgumentNullException(nameof(eventAggregator));
            }
            this._knownWindows = new HashSet<string>();
            eventAggregator.Subscribe<CategoryChanged>(CategoryChanged);
            eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }
        public DockSite DockSite
        {
            get { return this._dockSite;}
            // Handlers are detached from the previous site before the new one is stored, so a
            // replaced site no longer calls into this service.
            set
            {
                if (this._dockSite != null)
                {
                    this._dockSite.WindowsClosing -= DockSiteOnWindowsClosing;
                    this._dockSite.WindowActivated -= DockSiteOnWindowActivated;
                }
                this._dockSite = value;
                if (value!=null)
                {
                    this._dockSite.WindowsClosing += DockSiteOnWindowsClosing;
                    this._dockSite.WindowActivated += DockSiteOnWindowActivated;
                }
            }
        }

        private void DockSiteOnWindowActivated(object sender, DockingWindowEventArgs e)
        {
            // Only tool windows raise WindowChanged, with the new name first and the previous name
            // second; the previous name is updated after raising.
            if (e.Window is ToolWindow)
            {
                this.WindowChanged((sender), new WindowChangedEventArgs(((FrameworkElement) e.Window).Name, _lastActiveToolWindowName));
                _lastActiveToolWindowName = ((FrameworkElement) e.Window).Name;
            }
        }

        /// <summary>
        /// Subscriptions go straight to the current DockSite: handlers added while no site is set
        /// are dropped, and replacing the site does not move them.
        /// </summary>
        public event EventHandler<DockingWindowsEventArgs> WindowClosed
        {
            add
            {
                if (DockSite != null)
                {
                    DockSite.WindowsClosed += value;
                }
            }
            remove
            {
                if (DockSite != null)
                {
                    DockSite.WindowsClosed -= value;
                }
            }
        }

        private void DockSiteOnWindowsClosing(object sender, DockingWindowsEventArgs e)
        {
            // Saving before the windows close lets a later window with the same title reopen where
            // this one was.
            foreach (ToolWindow window in e.Windows.OfType<ToolWindow>())
            {
                SaveLocationAndSize(window);
            }
        }

        private System.Windows.Threading.Dispatcher Dispatcher => DockSite.Dispatcher;

        public bool ShowFloating(UserControl control, string title, bool canDock = false, bool autosize = false)
        {
            // Size.Empty lets ShowWindow fall back to a remembered size or to sizing by content.
            return ShowFloating(control, title,Size.Empty, canDock, autosize);
        }

        public bool ShowFloating(UserControl control, string title, Size size, bool canDock = false, bool autosize = false)
        {
            // A location remembered for this title takes precedence over the mouse-based default.
            if (_lastDialogLocation.ContainsKey(title))
            {
                return ShowFloating(control, title, size, _lastDialogLocation[title], canDock, autosize);   
            }
            return ShowFloating(control,title,size,DefaultDialogPoint, canDock, autosize);
        }

        public bool ShowFloating(UserControl control, string title, string name, Size size, bool canDock = false,
            bool autosize = false)
        {
            if (_lastDialogLocation.ContainsKey(title))
            {
                return this.ShowWindow(control, title, name, size, _lastDialogLocation[title], canDock, autosize) != null;
            }

            return this.ShowWindow(control, title, name, size, DefaultDialogPoint, canDock, autosize) != null;
        }

        public bool ShowFloating(UserControl control, string title, Size size, Point pointOnMainWindow, bool canDock = false, bool autosize = false)
        {
            return this.ShowWindow(control, title, null, size, pointOnMainWindow, canDock, autosize) != null;
        }

        public bool ShowFloating(UserControl control, string title, string name, Size size, Point pointOnMainWindow,
            bool canDock = false, bool autosize = false)
        {
            return this.ShowWindow(control, title, name, size, pointOnMainWindow, canDock, autosize) != null;
        }

        /// <summary>
        /// Name precedence is the explicit name, then "Wnd" plus the title's letters and digits,
        /// then "Wnd" plus a new GUID's letters and digits. For example, the title "Edit Item #2"
        /// gives "WndEditItem2", and a title such as "---" falls through to the GUID.
        /// </summary>
        private string GetToolWindowName(string name, string title)
        {
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }

            if (!string.IsNullOrEmpty(title))
            {
                string str = new string((title.Where(c => char.IsLetterOrDigit(c)).ToArray()));
                if (!string.IsNullOrEmpty(str))
                {
                    return "Wnd" + str;
                }
            }

            return "Wnd" + new string((Guid.NewGuid().ToString().Where(c => char.IsLetterOrDigit(c)).ToArray()));
        }

        /// <summary>
        /// Returns null when no DockSite is set, when the title is blank, or when an exception is
        /// logged.
        /// </summary>
        private ToolWindow ShowWindow(UserControl control, string title, string name, Size size, Point pointOnMainWindow,
            bool canDock = false, bool autosize = false)
        {
            if (DockSite == null || string.IsNullOrWhiteSpace(title))
            {
                return null;
            }
            bool useMousePos = false;
            try
            {
                // Closing first keeps one window per title and saves the old window's place for
                // the new one.
                Close(title);

                // Holding only Ctrl ignores both the requested and the remembered size and lets
                // the window float without an explicit position.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    size = Size.Empty;
                    useMousePos = true;
                }
                else if (size.IsEmpty && !autosize && _lastDialogSize.ContainsKey(title))
                {
                    // A remembered size is used only when the caller gave none and autosize is
                    // off.
                    size = _lastDialogSize[title];
                }

                // The window can only float, or dock when canDock is set, and it is left out of
                // layout serialization.
                var toolWindow = new ToolWindow(true)
                {
                    Content = control,
                    Title = title,
                    CanAttach = false,
                    CanBecomeDocument = false,
                    CanDock = canDock,
                    CanStandardMdiMaximize = false,
                    CanStandardMdiMinimize = false,
                    CanSerialize = false,
                    CanClose = true,
                    Name = GetToolWindowName(name, title)
                };

                // The window is added to the site before it is floated or docked.
                DockSite.ToolWindows.Add(toolWindow);
                Point positionOnScreen = Application.Current.MainWindow.PointToScreen(pointOnMainWindow);
                var screens = new WpfScreens();
                var dpi = VisualTreeHelper.GetDpi(Application.Current.MainWindow);
                if (!useMousePos)
                {
                    
                    // MovePositionInside works in physical pixels, so the size is scaled by DPI
                    // and an empty size is checked as 400x400; the result is then divided back to
                    // device-independent units. For example, at 150% a 200x100 size is checked as
                    // 300x150, and a position clamped to (900,600) becomes (600,400).
                    screens.MovePositionInside(ref positionOnScreen, size.IsEmpty ? new Size(400, 400) : new Size(size.Width*dpi.DpiScaleX, size.Height*dpi.DpiScaleY));
                    positionOnScreen.X /= dpi.DpiScaleX;
                    positionOnScreen.Y /= dpi.DpiScaleY;

                }
                
                if (size.IsEmpty)
                {
                    // With no size, the floating window is sized to its content.
                    toolWindow.SizeToContentModes = SizeToContentModes.Floating;
  
                    if (useMousePos)
                    {
                        toolWindow.Float();
                    }
                    else
                    {
                        toolWindow.Float(positionOnScreen);
                        // Once floating, the content-based size is known, so the position is
                        // checked again against it and the window is refloated only when
                        // MovePositionInside returns true.
                        Point point =
                            new Point(positionOnScreen.X * dpi.DpiScaleX,
                                positionOnScreen.Y * dpi.DpiScaleY);

                        if (screens.MovePositionInside(ref point, new Size(
                            toolWindow.ContainerDockedSize.Width * dpi.DpiScaleX,
                            toolWindow.ContainerDockedSize.Height*dpi.DpiScaleY)))
                        {
                            point.X /= dpi.DpiScaleX;
                            point.Y /= dpi.DpiScaleY;
                            toolWindow.Float(point);
                        }

                    }

                    if (autosize)
                    {
                        // The hosting Window sizes itself to its content, and after rendering, if
                        // it is active, it is moved onto a screen based on its desired size.
                        var window = Window.GetWindow(toolWindow);
                        window.ContentRendered += (s, e) =>
                        {
                            if (window.IsActive)
                            {
                                var wndPos = window.PointToScreen(new Point(0, 0));
                                var wndSize = window.DesiredSize;
                                if (screens.MovePositionInside(ref wndPos, new Size(wndSize.Width*dpi.DpiScaleX, wndSize.Height*dpi.DpiScaleY)))
                                {
                                    window.Left = wndPos.X/dpi.DpiScaleX;
                                    window.Top = wndPos.Y/ dpi.DpiScaleY;

                                }
                            }
                        };



                        window.SizeToContent = SizeToContent.WidthAndHeight;
                    }
                }
                else
                {
                    // An explicit size is applied together with the screen position.
                    toolWindow.Float(new Point?(positionOnScreen), new Size?(size));
                 
                }
               


                toolWindow.Activate();
                // Titles are recorded only after the window is created and activated without
                // error.
                _knownWindows.Add(title);
                return toolWindow;

            }
            catch (Exception ex)
            {
                LogService.Error("Fail to open dock dialog.", MethodBase.GetCurrentMethod(), ex, true);
            }
            return null;
        }

        /// <summary>
        /// The window is first created floating at the default point with docking allowed and then
        /// docked on the given side; it returns false if creation failed.
        /// </summary>
        public bool ShowDocked(UserControl control, string title, string name, ActiproSoftware.Windows.Controls.Side dockDirection)
        {
            var window = ShowWindow(control, title, name, Size.Empty, DefaultDialogPoint, true);
            if (window == null)
                return false;

            window.Dock(DockSite, dockDirection);
            return true;
        }

        public void CloseAll()
        {
            // A copy is iterated because Close removes titles from the set.
            this._knownWindows.ToList().ForEach(this.Close);
        }

        public void Close(string title)
        {
            // Unknown titles are ignored, and a known title is removed even when no window with it
            // is found.
            if (!this._knownWindows.Remove(title))
                return;

            ToolWindow window = GetWindow(title);
            if (window == null)
                return;
            // The position is saved and any disposable content is disposed before the window
            // leaves the site.
            SaveLocationAndSize(window);
            (window.Content as IDisposable)?.Dispose();
            DockSite.ToolWindows.Remove(window);

        }

        private void SaveLocationAndSize(ToolWindow window)
        {
            // Only a window that is active, open, floating and still in the site is recorded;
            // otherwise earlier values are kept.
            if (window.IsActive && window.IsOpen && window.IsFloating && DockSite.ToolWindows.Contains(window))
            {
                var wnd = (window.DockHost.Parent as Window);
                if (wnd != null)
                {
                    var dpi = VisualTreeHelper.GetDpi(Application.Current.MainWindow);
                    var positionOnScreen = wnd.PointToScreen(new Point(0, 0));
                    var mainPos = Application.Current.MainWindow.PointToScreen(new Point(0, 0));
                    // The screen offset from the main window's top-left is converted from pixels,
                    // matching the pointOnMainWindow coordinates that ShowWindow expects.
                    var point = new Point((positionOnScreen.X - mainPos.X)/dpi.DpiScaleX, (positionOnScreen.Y - mainPos.Y) / dpi.DpiScaleX);
                    if (this._lastDialogLocation.ContainsKey(window.Title))
                    {
                        this._lastDialogLocation[window.Title] = point;
                    }
                    else
                    {
                        this._lastDialogLocation.Add(window.Title, point);
                    }

                    if (this._lastDialogSize.ContainsKey(window.Title))
                    {
                        this._lastDialogSize[window.Title] = wnd.RenderSize;
                    }
                    else
                    {
                        this._lastDialogSize.Add(window.Title, wnd.RenderSize);
                    }
                }
                
            }
        }

        /// <summary>
        /// This checks every tool window in the site, including ones not opened through this
        /// service.
        /// </summary>
        public bool Any(string title)
        {
            return GetWindow(title) != null;
        }
        public bool Activate(string title, bool focus = true)
        {
            return this.Activate(GetWindow(title), focus);
        }

        /// <summary>
        /// Tool windows are matched by Name here, while the document variant below matches by
        /// Title.
        /// </summary>
        public bool ActivateWindowByName(string name, bool focus = false)
        {
            var window = this.DockSite?.ToolWindows.SingleOrDefault(a=>a.Name==name);

            return this.Activate(window, focus);
        }

        public bool ActivateDocumentWindowByName(string name, bool focus = false)
        {
            var window = this.DockSite?.Documents.SingleOrDefault(a => a.Title == name);

            return this.Activate(window, focus);
        }


        /// <summary>
        /// Returns false for a missing window, and true without reactivating when it is already
        /// active.
        /// </summary>
        private bool Activate(DockingWindow window, bool focus)
        {
            if (window == null)
                return false;
            if (window == DockSite.ActiveWindow)
                return true;
            window.Activate(focus);
            return true;
        }

        /// <summary>
        /// Activation is queued at Loaded priority so it runs after pending layout; the result is
        /// the bool from Activate.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> BeginActivate(string title, bool focus = false)
        {
            if (Dispatcher == null)
                return false;
            System.Windows.Threading.DispatcherOperation task = this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Func<bool>)(() => this.Activate(title, focus)), new object[0]);
            await task;
            return (bool)task.Result;
        }
        /// <summary>
        /// SingleOrDefault yields null when no window has the title and throws when several do.
        /// </summary>
        private ToolWindow GetWindow(string title)
        {
            DockSite dockSite = DockSite;
            if (dockSite == null)
                return  null;
            return dockSite.ToolWindows.SingleOrDefault(a => a.Title == title);
        }

        /// <summary>
        /// Null when nothing has been saved for the title.
        /// </summary>
        public Point? GetLocation(string title)
        {
            if (_lastDialogLocation.ContainsKey(title))
            {
                return this._lastDialogLocation[title];
            }
            return null;
        }

        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            // Only a New workspace closes the windows; other actions are ignored.
            if (workspaceChanged.Action == WorkspaceChangeAction.New)
            {
                CloseAll();
            }
        }

        public void CategoryChanged(CategoryChanged categoryChanged)
        {
            // Repeating the same category does nothing, and a switch closes all windows before
            // storing the new name.
            if (this._currentCategory != categoryChanged.CategoryName)
            {
                CloseAll();
                this._currentCategory = categoryChanged.CategoryName;
            }
        }



    }
}
