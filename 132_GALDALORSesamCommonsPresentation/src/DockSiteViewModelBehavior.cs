/*
 * Connects an Actipro DockSite to an IViewManager in its DataContext, switched on and off through
 * the IsManaged attached property. Turning IsManaged on subscribes a set of static handlers to the
 * DockSite's events, and turning it off removes them. The handlers report the active window's
 * content and the last active document to the view manager, ask a document's view model whether
 * its window may close, and tell the view manager when a document window has closed. They also
 * name item-container windows after their view model type. A private attached list holds windows
 * to open once the DockSite has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Docking;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public static class DockSiteViewModelBehavior
    {
        //- Declarations -----------------------------------------------------------

        public static readonly DependencyProperty IsManagedProperty =
            DependencyProperty.RegisterAttached("IsManaged",
                                                typeof(bool),
                                                typeof(DockSiteViewModelBehavior),
                                                new FrameworkPropertyMetadata(false, OnIsManagedPropertyChanged));

        /// <summary>
        /// Per-DockSite list that OnDockSiteLoaded empties on load and OnDockSiteWindowUnregistered
        /// prunes. It is private, so only this class can read or set it.
        /// </summary>
        private static readonly DependencyProperty WindowsPendingOpenProperty =
            DependencyProperty.RegisterAttached("WindowsPendingOpen",
                                                typeof(IList<DockingWindow>),
                                                typeof(DockSiteViewModelBehavior),
                                                new FrameworkPropertyMetadata(null));

        //- Methods ----------------------------------------------------------------

        public static bool GetIsManaged(DockSite obj)
        {
            // A null DockSite is rejected with ArgumentNullException before GetValue is reached.
            if (obj == null) throw new ArgumentNullException("obj");
            return (bool) obj.GetValue(IsManagedProperty);
        }

        public static void SetIsManaged(DockSite obj, bool value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(IsManagedProperty, value);
        }

        //- Methods (Event Handlers) -----------------------------------------------

        private static void OnDockSiteLoaded(object sender, RoutedEventArgs e)
        {
            var dockSite = sender as DockSite;
            if (dockSite == null) return;
            var windows = dockSite.GetValue(WindowsPendingOpenProperty) as IList<DockingWindow>;
            // The value is cleared before any window opens, so a later Loaded event, such as after
            // the DockSite is re-added to the visual tree, finds nothing and reopens no windows.
            dockSite.ClearValue(WindowsPendingOpenProperty);
            if (windows == null || windows.Count == 0) return;
            foreach (DockingWindow dockingWindow in windows)
            {
                // Windows that are already open are skipped, so Open is called only on closed
                // ones.
                if (!dockingWindow.IsOpen)
                    dockingWindow.Open();
            }
        }

        private static void OnDockSiteWindowActivated(object sender, DockingWindowEventArgs e)
        {
            var dockSite = sender as DockSite;
            if (dockSite == null) return;
            var viewManager = dockSite.DataContext as IViewManager;
            if (viewManager == null) return;
            // A window whose DataContext is not an IContentViewModel sets ActiveContent to null
            // instead of keeping the previous value.
            var contentViewModel = e.Window.DataContext as IContentViewModel;
            viewManager.ActiveContent = contentViewModel;
        }

        private static void OnDockSiteLastActiveDocumentChanged(object sender,
                                                                DockingWindowPropertyChangedRoutedEventArgs e)
        {
            var dockSite = sender as DockSite;
            if (dockSite == null) return;
            var viewManager = dockSite.DataContext as IViewManager;
            if (viewManager == null) return;
            // A null new value means no document is last active any more, so ActiveDocument is
            // cleared.
            if (e.NewValue == null)
            {
                viewManager.ActiveDocument = null;
                return;
            }
            viewManager.ActiveDocument = e.NewValue.DataContext as IDocumentViewModel;
        }

        private static void OnDockSiteWindowClosed(object sender, DockingWindowEventArgs e)
        {
            var dockSite = sender as DockSite;
            if (dockSite == null) return;
            var viewManager = dockSite.DataContext as IViewManager;
            if (viewManager == null) return;
            // ActiveContent is cleared only when the DockSite has no active window left after the
            // close.
            if (dockSite.ActiveWindow == null)
            {
                viewManager.ActiveContent = null;
            }
            // Only document windows are forwarded to CloseDocument; closing other window types
            // affects only ActiveContent.
            if (e.Window is DocumentWindow)
            {
                var documentViewModel = e.Window.DataContext as IDocumentViewModel;
                if (documentViewModel != null)
                {
                    viewManager.CloseDocument(documentViewModel);
                }
            }
        }

        private static void OnDockSiteWindowClosing(object sender, DockingWindowEventArgs e)
        {
            var documentWindow = e.Window as DocumentWindow;
            if (documentWindow == null) return;
            var dockSite = sender as DockSite;
            if (dockSite == null) return;
            var viewManager = dockSite.DataContext as IViewManager;
            if (viewManager == null) return;
            var documentViewModel = documentWindow.DataContext as IDocumentViewModel;
            if (documentViewModel == null) return;
            // Setting Cancel keeps the window open when the document's view model refuses.
            // Non-document windows, and windows lacking a DockSite, view manager or document view
            // model, are never cancelled here.
            if (!documentViewModel.CanClose())
            {
                e.Cancel = true;
            }
        }

        private static void OnDockSiteWindowRegistered(object sender, DockingWindowEventArgs e)
        {
            var dockSite = sender as DockSite;
            if (dockSite == null) return;
            DockingWindow window = e.Window;
            // Only windows that act as containers for bound items are handled.
            if (window == null || !window.IsContainerForItem) return;
            // Name the window after its content view model
            if (String.IsNullOrEmpty(window.Name))
            {
                // An existing name is kept. Otherwise the window takes the runtime type name of
                // its view model, so an OutputViewModel instance gives the name "OutputViewModel".
                var viewModel = window.DataContext as IContentViewModel;
                if (viewModel != null)
                    window.Name = viewModel.GetType().Name;
            }           
        }

        private static void OnDockSiteWindowUnregistered(object sender, DockingWindowEventArgs e)
        {
            var dockSite = sender as DockSite;
            if (dockSite == null) return;
            DockingWindow window = e.Window;
            if (window == null || !window.IsContainerForItem) return;
            // Remove window from open queue if it's there
            var pendingWindows =
                dockSite.GetValue(WindowsPendingOpenProperty) as IList<DockingWindow>;
            if (pendingWindows == null)
                return;
            int index = pendingWindows.IndexOf(window);
            if (index != -1)
                pendingWindows.RemoveAt(index);
        }

        private static void OnIsManagedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockSite dockSite = d as DockSite;
            if (dockSite == null) return;
            // The callback fires only when the value actually changes, so setting true twice does
            // not subscribe the handlers twice.
            if ((bool) e.NewValue)
            {
                dockSite.Loaded += OnDockSiteLoaded;
                dockSite.WindowClosing += OnDockSiteWindowClosing;
                dockSite.WindowClosed += OnDockSiteWindowClosed;
                dockSite.WindowRegistered += OnDockSiteWindowRegistered;
                dockSite.WindowUnregistered += OnDockSiteWindowUnregistered;
                dockSite.WindowActivated += OnDockSiteWindowActivated;
                dockSite.LastActiveDocumentChanged += OnDockSiteLastActiveDocumentChanged;
            }
            else
            {
                dockSite.Loaded -= OnDockSiteLoaded;
                dockSite.WindowClosed -= OnDockSiteWindowClosed;
                dockSite.WindowClosing -= OnDockSiteWindowClosing;
                dockSite.WindowRegistered -= OnDockSiteWindowRegistered;
                dockSite.WindowUnregistered -= OnDockSiteWindowUnregistered;
                dockSite.WindowActivated -= OnDockSiteWindowActivated;
                dockSite.LastActiveDocumentChanged -= OnDockSiteLastActiveDocumentChanged;
            }
        }
    }
}
