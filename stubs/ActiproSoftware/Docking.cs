// Stand-in for ActiproSoftware's WPF Docking (not served by a registry): a dock site holding tool
// and document windows in tabbed containers laid out by split containers (made in the site when its layout
// declares none), windows that float in their own WPF window and dock back, their events and a layout
// serializer that remakes windows from the site's tool and document items, only the members callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml.Linq;

namespace ActiproSoftware.Windows.Controls
{
    public enum Side
    {
        Left,
        Top,
        Right,
        Bottom
    }
}

namespace ActiproSoftware.Windows.Controls.Docking
{
    public enum DockingWindowState
    {
        Docked,
        Document,
        AutoHide,
        Floating
    }

    /// <summary>Where a window sizes itself to its content.</summary>
    [Flags]
    public enum SizeToContentModes
    {
        None = 0,
        Docked = 1,
        Floating = 2,
        All = Docked | Floating
    }

    /// <summary>
    /// A window of a dock site: shown as a tab of a tool window or document container, or floating
    /// in a WPF window of its own.
    /// </summary>
    public class DockingWindow : ContentControl
    {
        private Window floatingWindow;
        private DockingWindowContainer lastContainer;
        private bool closingFloatingWindow;

        public DockingWindow()
        {
            CanClose = true;
            CanDock = true;
            CanSerialize = true;
            ContainerDockedSize = new Size(300, 200);
        }

        /// <summary>A window made for an item of the site's tool or document list.</summary>
        public DockingWindow(bool isContainerForItem) : this()
        {
            IsContainerForItem = isContainerForItem;
        }

        internal DockSite DockSite { get; set; }

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (value)
                    Open();
                else
                    Close();
            }
        }
        private bool isOpen;

        /// <summary>True when the window was made by the site for an item of its tool or document list.</summary>
        public bool IsContainerForItem { get; internal set; }

        /// <summary>Shown on the window's tab and floating window; a dependency property, so the site binds it to its item's.</summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(DockingWindow),
            new PropertyMetadata(null, (d, e) => ((DockingWindow)d).OnTitleChanged((string)e.NewValue)));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        private void OnTitleChanged(string value)
        {
            if (ParentContainer != null)
                ParentContainer.UpdateHeader(this);
            if (floatingWindow != null)
                floatingWindow.Title = value;
        }

        public Color TabTintColor { get; set; }

        public bool CanClose { get; set; }

        public bool CanCloseResolved
        {
            get { return CanClose; }
        }

        public bool CanSerialize { get; set; }

        public bool CanBecomeDocument { get; set; }

        public bool CanAttach { get; set; }

        public bool CanDock { get; set; }

        public bool CanStandardMdiMaximize { get; set; }

        public bool CanStandardMdiMinimize { get; set; }

        public Size ContainerDockedSize { get; set; }

        public SizeToContentModes SizeToContentModes { get; set; }

        /// <summary>The container whose tab shows the window, or null.</summary>
        public DockingWindowContainer ParentContainer { get; internal set; }

        /// <summary>The element holding the window while it floats; its parent is the floating WPF window.</summary>
        public ContentControl DockHost { get; private set; }

        public bool IsFloating
        {
            get { return floatingWindow != null; }
        }

        public DockingWindowState State
        {
            get
            {
                if (floatingWindow != null)
                    return DockingWindowState.Floating;
                return ParentContainer is TabbedMdiContainer ? DockingWindowState.Document : DockingWindowState.Docked;
            }
        }

        public bool IsActive
        {
            get { return DockSite != null && DockSite.ActiveWindow == this; }
        }

        /// <summary>Whether the window is the shown tab of its container (or floats).</summary>
        public bool IsSelected
        {
            get { return floatingWindow != null || (ParentContainer != null && ParentContainer.SelectedWindow == this); }
            set
            {
                if (value && ParentContainer != null)
                    ParentContainer.SelectedWindow = this;
            }
        }

        /// <summary>Shows the window: back in its last container, else in the first container of its kind in the site (made when it has none).</summary>
        public void Open()
        {
            if (!isOpen && floatingWindow == null && ParentContainer == null)
            {
                DockingWindowContainer container = lastContainer ?? (DockSite == null ? null : DockSite.DefaultContainerFor(this));
                if (container != null)
                    container.Windows.Add(this);
            }
            isOpen = true;
        }

        /// <summary>Closes the window unless a WindowClosing handler cancels.</summary>
        public void Close()
        {
            if (!isOpen)
                return;
            if (DockSite != null && !DockSite.RaiseClosing(this))
                return;
            Detach();
            isOpen = false;
            if (DockSite != null)
                DockSite.WindowWasClosed(this);
        }

        public void Activate()
        {
            Activate(true);
        }

        public void Activate(bool focus)
        {
            Open();
            IsSelected = true;
            if (floatingWindow != null)
                floatingWindow.Activate();
            if (DockSite != null)
                DockSite.ActivateWindow(this);
            if (focus)
                Focus();
        }

        public void Float()
        {
            Float(null, null);
        }

        public void Float(Point location)
        {
            Float(location, null);
        }

        /// <summary>Moves the window into a floating WPF window at the screen point and with the size given.</summary>
        public void Float(Point? location, Size? size)
        {
            if (floatingWindow == null)
            {
                Detach();
                DockHost = new ContentControl { Content = this };
                floatingWindow = new Window
                {
                    Content = DockHost,
                    Title = Title,
                    WindowStyle = WindowStyle.ToolWindow,
                    ShowInTaskbar = false,
                    Owner = Application.Current == null ? null : Application.Current.MainWindow
                };
                floatingWindow.Closing += OnFloatingWindowClosing;
            }
            if (location.HasValue)
            {
                floatingWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                floatingWindow.Left = location.Value.X;
                floatingWindow.Top = location.Value.Y;
            }
            if (size.HasValue)
            {
                floatingWindow.Width = size.Value.Width;
                floatingWindow.Height = size.Value.Height;
            }
            else if ((SizeToContentModes & SizeToContentModes.Floating) != 0)
            {
                floatingWindow.SizeToContent = SizeToContent.WidthAndHeight;
            }
            isOpen = true;
            floatingWindow.Show();
        }

        /// <summary>Docks the window back into its last container (or the site's first one).</summary>
        public void Dock()
        {
            if (floatingWindow != null)
                Detach();
            isOpen = false;
            Open();
        }

        /// <summary>Docks the window into the given site; the side is not laid out by this stand-in.</summary>
        public void Dock(DockSite dockSite, Side side)
        {
            if (DockSite == null)
                dockSite.Register(this);
            Dock();
        }

        /// <summary>Takes the window out of its container or floating window.</summary>
        internal void Detach()
        {
            if (ParentContainer != null)
            {
                lastContainer = ParentContainer;
                ParentContainer.Windows.Remove(this);
            }
            if (floatingWindow != null)
            {
                Window window = floatingWindow;
                floatingWindow = null;
                DockHost.Content = null;
                DockHost = null;
                closingFloatingWindow = true;
                window.Close();
                closingFloatingWindow = false;
            }
        }

        private void OnFloatingWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (closingFloatingWindow)
                return;
            e.Cancel = true;
            Close();
        }
    }

    public class ToolWindow : DockingWindow
    {
        public ToolWindow()
        {
        }

        /// <summary>The tool window container whose tab shows the window, or null.</summary>
        public new ToolWindowContainer ParentContainer
        {
            get { return base.ParentContainer as ToolWindowContainer; }
        }

        public ToolWindow(bool isContainerForItem) : base(isContainerForItem)
        {
        }

        /// <summary>A window registered with the site, not yet shown.</summary>
        public ToolWindow(DockSite dockSite)
        {
            dockSite.Register(this);
        }
    }

    public class DocumentWindow : DockingWindow
    {
        public DocumentWindow()
        {
        }

        /// <summary>A document window registered with the site and shown in its document container.</summary>
        public DocumentWindow(DockSite dockSite, string name, string title, ImageSource image, object content)
        {
            Name = name;
            Title = title;
            Content = content;
            dockSite.Register(this);
            Open();
        }
    }

    public class DockingWindowEventArgs : EventArgs
    {
        public DockingWindowEventArgs(DockingWindow window)
        {
            Window = window;
        }

        public DockingWindow Window { get; private set; }

        public bool Cancel { get; set; }
    }

    public class DockingWindowsEventArgs : EventArgs
    {
        public DockingWindowsEventArgs(IList<DockingWindow> windows)
        {
            Windows = windows;
        }

        public IList<DockingWindow> Windows { get; private set; }

        public bool Cancel { get; set; }
    }

    public class DockingWindowPropertyChangedRoutedEventArgs : RoutedEventArgs
    {
        public DockingWindowPropertyChangedRoutedEventArgs(DockingWindow oldValue, DockingWindow newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DockingWindow OldValue { get; private set; }

        public DockingWindow NewValue { get; private set; }
    }

    /// <summary>Lays its children side by side (Horizontal) or one above the other (Vertical), sharing the space.</summary>
    public class SplitContainer : UniformGrid
    {
        public SplitContainer()
        {
            Rows = 1;
        }

        public Orientation Orientation
        {
            get { return Rows == 1 ? Orientation.Horizontal : Orientation.Vertical; }
            set
            {
                Rows = value == Orientation.Horizontal ? 1 : 0;
                Columns = value == Orientation.Horizontal ? 0 : 1;
            }
        }
    }

    /// <summary>The windows of a container, kept as the container's tabs.</summary>
    public class DockingWindowCollection : Collection<DockingWindow>
    {
        private readonly DockingWindowContainer owner;

        internal DockingWindowCollection(DockingWindowContainer owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, DockingWindow item)
        {
            base.InsertItem(index, item);
            owner.Items.Insert(index, item);
            item.ParentContainer = owner;
            item.IsOpen = true;
            if (owner.SelectedItem == null)
                owner.SelectedIndex = 0;
        }

        protected override void RemoveItem(int index)
        {
            DockingWindow item = this[index];
            base.RemoveItem(index);
            owner.Items.Remove(item);
            if (item.ParentContainer == owner)
                item.ParentContainer = null;
        }

        protected override void SetItem(int index, DockingWindow item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }
    }

    /// <summary>Holds docking windows as tabs; the selected one is shown. Auto-hidden, it collapses.</summary>
    [System.Windows.Markup.ContentProperty("Windows")]
    public abstract class DockingWindowContainer : TabControl
    {
        protected DockingWindowContainer()
        {
            Windows = new DockingWindowCollection(this);
        }

        public DockingWindowCollection Windows { get; private set; }

        public DockSite DockSite
        {
            get { return DockSite.FindAncestor(this); }
        }

        public DockingWindow SelectedWindow
        {
            get { return SelectedItem as DockingWindow; }
            set { SelectedItem = value; }
        }

        public DockingWindowState State
        {
            get
            {
                if (Visibility == Visibility.Collapsed)
                    return DockingWindowState.AutoHide;
                return this is TabbedMdiContainer ? DockingWindowState.Document : DockingWindowState.Docked;
            }
        }

        /// <summary>Shows the container again and docks the floating windows that were last shown in it back into it.</summary>
        public void Dock()
        {
            Visibility = Visibility.Visible;
            DockSite site = DockSite;
            if (site == null)
                return;
            foreach (DockingWindow window in site.AllWindows.Where(w => w.IsFloating).ToList())
            {
                window.Dock();
            }
        }

        /// <summary>Hides the container out of the way; Dock shows it again.</summary>
        public void AutoHide()
        {
            Visibility = Visibility.Collapsed;
        }

        internal void UpdateHeader(DockingWindow window)
        {
            var tab = ItemContainerGenerator.ContainerFromItem(window) as TabItem;
            if (tab != null)
                tab.Header = window.Title;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var window = item as DockingWindow;
            if (window != null)
                ((TabItem)element).Header = window.Title;
        }

    }

    public class ToolWindowContainer : DockingWindowContainer
    {
        public ToolWindow SelectedToolWindow
        {
            get { return SelectedWindow as ToolWindow; }
        }
    }

    public class TabbedMdiContainer : DockingWindowContainer
    {
    }

    public class TabbedMdiHost : ContentControl
    {
        public DockSite DockSite
        {
            get { return DockSite.FindAncestor(this); }
        }
    }

    public class Workspace : ContentControl
    {
        public DockSite DockSite
        {
            get { return DockSite.FindAncestor(this); }
        }
    }

    /// <summary>
    /// Holds tool and document windows: those declared in its layout, those added to its lists and
    /// one made for each item of ToolItemsSource and DocumentItemsSource when asked for it (its title bound to the item's Title).
    /// </summary>
    public class DockSite : ContentControl
    {
        private DockingWindow lastActiveDocument;

        public DockSite()
        {
            ToolWindows = new ObservableCollection<ToolWindow>();
            DocumentWindows = new ObservableCollection<DocumentWindow>();
            ToolWindows.CollectionChanged += OnWindowsChanged;
            DocumentWindows.CollectionChanged += OnWindowsChanged;
        }

        public event EventHandler<DockingWindowEventArgs> WindowClosing;
        public event EventHandler<DockingWindowEventArgs> WindowClosed;
        public event EventHandler<DockingWindowsEventArgs> WindowsClosing;
        public event EventHandler<DockingWindowsEventArgs> WindowsClosed;
        public event EventHandler<DockingWindowEventArgs> WindowRegistered;
        public event EventHandler<DockingWindowEventArgs> WindowUnregistered;
        public event EventHandler<DockingWindowEventArgs> WindowActivated;
        public event EventHandler<DockingWindowPropertyChangedRoutedEventArgs> LastActiveDocumentChanged;

        public DockingWindow ActiveWindow { get; private set; }

        public ObservableCollection<ToolWindow> ToolWindows { get; private set; }

        public ObservableCollection<DocumentWindow> DocumentWindows { get; private set; }

        /// <summary>The open document windows.</summary>
        public IEnumerable<DocumentWindow> Documents
        {
            get { return DocumentWindows.Where(w => w.IsOpen); }
        }

        /// <summary>Whether a closed document window is unregistered (else it stays for reopening).</summary>
        public bool AreDocumentWindowsDestroyedOnClose { get; set; } = true;

        internal IEnumerable<DockingWindow> AllWindows
        {
            get { return ToolWindows.Cast<DockingWindow>().Concat(DocumentWindows); }
        }

        internal IEnumerable<DockingWindow> Windows
        {
            get { return AllWindows; }
        }

        internal static DockSite FindAncestor(DependencyObject element)
        {
            while (element != null && !(element is DockSite))
                element = LogicalTreeHelper.GetParent(element) ?? VisualTreeHelper.GetParent(element);
            return (DockSite)element;
        }

        public static readonly DependencyProperty ToolItemsSourceProperty = DependencyProperty.Register(
            "ToolItemsSource", typeof(IEnumerable), typeof(DockSite), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty DocumentItemsSourceProperty = DependencyProperty.Register(
            "DocumentItemsSource", typeof(IEnumerable), typeof(DockSite), new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>The items a tool window is made for (by ContainerFromToolItem or a layout).</summary>
        public IEnumerable ToolItemsSource
        {
            get { return (IEnumerable)GetValue(ToolItemsSourceProperty); }
            set { SetValue(ToolItemsSourceProperty, value); }
        }

        /// <summary>The items a document window is made for (by ContainerFromDocumentItem or a layout).</summary>
        public IEnumerable DocumentItemsSource
        {
            get { return (IEnumerable)GetValue(DocumentItemsSourceProperty); }
            set { SetValue(DocumentItemsSourceProperty, value); }
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var site = (DockSite)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= site.OnItemsChanged;
            if (e.NewValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += site.OnItemsChanged;
        }

        /// <summary>The window made for an item that leaves its items source closes.</summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems == null)
                return;
            foreach (DockingWindow window in AllWindows.Where(w => w.IsContainerForItem && e.OldItems.Contains(w.DataContext)).ToList())
                window.Close();
        }

        public ToolWindow ContainerFromToolItem(object item)
        {
            return (ToolWindow)ContainerFromItem(item, () => new ToolWindow(true));
        }

        public DocumentWindow ContainerFromDocumentItem(object item)
        {
            return (DocumentWindow)ContainerFromItem(item, () => new DocumentWindow { IsContainerForItem = true });
        }

        private DockingWindow ContainerFromItem(object item, Func<DockingWindow> create)
        {
            if (item == null)
                return null;
            DockingWindow window = AllWindows.FirstOrDefault(w => w.IsContainerForItem && w.DataContext == item);
            if (window == null)
            {
                window = create();
                window.DataContext = item;
                window.Content = item;
                if (item.GetType().GetProperty("Title") != null)
                    window.SetBinding(DockingWindow.TitleProperty, new System.Windows.Data.Binding("Title"));
                Register(window);
            }
            return window;
        }

        internal void Register(DockingWindow window)
        {
            if (window is ToolWindow && !ToolWindows.Contains(window))
                ToolWindows.Add((ToolWindow)window);
            else if (window is DocumentWindow && !DocumentWindows.Contains(window))
                DocumentWindows.Add((DocumentWindow)window);
        }

        /// <summary>The windows declared in the layout join the site once it is built.</summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            RegisterDeclared(this);
        }

        private void RegisterDeclared(DependencyObject element)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element).OfType<object>().ToList())
            {
                var window = child as DockingWindow;
                if (window != null)
                    Register(window);
                else if (child is DependencyObject)
                    RegisterDeclared((DependencyObject)child);
            }
        }

        private void OnWindowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (DockingWindow window in e.OldItems)
                {
                    window.Detach();
                    if (ActiveWindow == window)
                        ActiveWindow = null;
                    window.DockSite = null;
                    Raise(WindowUnregistered, window);
                }
            }
            if (e.NewItems != null)
            {
                foreach (DockingWindow window in e.NewItems)
                {
                    window.DockSite = this;
                    Raise(WindowRegistered, window);
                }
            }
        }

        /// <summary>
        /// The first container in the layout that takes this kind of window. A site that has none gets one
        /// in its own content, beside what it holds, as the site docks such windows in itself.
        /// </summary>
        internal DockingWindowContainer DefaultContainerFor(DockingWindow window)
        {
            bool forDocument = window is DocumentWindow;
            DockingWindowContainer container = FindContainer(this, forDocument);
            if (container == null)
            {
                container = forDocument ? (DockingWindowContainer)new TabbedMdiContainer() : new ToolWindowContainer();
                var split = Content as SplitContainer;
                if (split == null)
                {
                    var held = Content as UIElement;
                    split = new SplitContainer();
                    Content = split;
                    if (held != null)
                        split.Children.Add(held);
                }
                split.Children.Add(container);
            }
            return container;
        }

        private static DockingWindowContainer FindContainer(DependencyObject element, bool forDocument)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                var container = child as DockingWindowContainer;
                if (container != null && (container is TabbedMdiContainer) == forDocument)
                    return container;
                if (child is DependencyObject && !(child is DockingWindow))
                {
                    container = FindContainer((DependencyObject)child, forDocument);
                    if (container != null)
                        return container;
                }
            }
            return null;
        }

        internal void ActivateWindow(DockingWindow window)
        {
            ActiveWindow = window;
            Raise(WindowActivated, window);
            if (window is DocumentWindow && window != lastActiveDocument)
            {
                DockingWindow old = lastActiveDocument;
                lastActiveDocument = window;
                if (LastActiveDocumentChanged != null)
                    LastActiveDocumentChanged(this, new DockingWindowPropertyChangedRoutedEventArgs(old, window));
            }
        }

        /// <summary>Raises the closing events; false when a handler cancels.</summary>
        internal bool RaiseClosing(DockingWindow window)
        {
            var e = new DockingWindowsEventArgs(new[] { window });
            if (WindowsClosing != null)
                WindowsClosing(this, e);
            return !e.Cancel && !Raise(WindowClosing, window).Cancel;
        }

        internal void WindowWasClosed(DockingWindow window)
        {
            if (ActiveWindow == window)
                ActiveWindow = null;
            Raise(WindowClosed, window);
            if (WindowsClosed != null)
                WindowsClosed(this, new DockingWindowsEventArgs(new[] { window }));
            if (window.IsContainerForItem || (window is DocumentWindow && AreDocumentWindowsDestroyedOnClose))
            {
                if (window is ToolWindow)
                    ToolWindows.Remove((ToolWindow)window);
                else
                    DocumentWindows.Remove((DocumentWindow)window);
            }
        }

        private DockingWindowEventArgs Raise(EventHandler<DockingWindowEventArgs> handler, DockingWindow window)
        {
            var e = new DockingWindowEventArgs(window);
            if (handler != null)
                handler(this, e);
            return e;
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Docking.Serialization
{
    public enum DockingWindowDeserializationBehavior
    {
        None,
        RecreateContentFromDocumentItem,
        RecreateContentFromToolItem,
        LazyLoad
    }

    public enum DockSiteSerializationBehavior
    {
        StoreOpenWindows,
        StoreAllWindows,
        All,
        ToolWindowsOnly
    }

    /// <summary>
    /// Writes and reads which windows of a dock site are open, by window name, as XML: a
    /// DockSiteLayout element with the windows inside its Content element.
    /// </summary>
    public class DockSiteLayoutSerializer
    {
        public DockingWindowDeserializationBehavior DocumentWindowDeserializationBehavior { get; set; }

        public DockingWindowDeserializationBehavior ToolWindowDeserializationBehavior { get; set; }

        public DockSiteSerializationBehavior SerializationBehavior { get; set; }

        public void SaveToStream(Stream stream, DockSite dockSite)
        {
            Layout(dockSite).Save(stream);
        }

        public string SaveToString(DockSite dockSite)
        {
            return Layout(dockSite).ToString();
        }

        public void LoadFromStream(Stream stream, DockSite dockSite)
        {
            Apply(XElement.Load(stream), dockSite);
        }

        public void LoadFromString(string layout, DockSite dockSite)
        {
            Apply(XElement.Parse(layout), dockSite);
        }

        private XElement Layout(DockSite dockSite)
        {
            IEnumerable<DockingWindow> windows = dockSite.Windows.Where(w => w.CanSerialize);
            if (SerializationBehavior == DockSiteSerializationBehavior.StoreOpenWindows)
                windows = windows.Where(w => w.IsOpen);
            else if (SerializationBehavior == DockSiteSerializationBehavior.ToolWindowsOnly)
                windows = windows.OfType<ToolWindow>();
            return new XElement("DockSiteLayout", new XElement("Content", windows.Select(w =>
                new XElement(w is DocumentWindow ? "DocumentWindow" : "ToolWindow",
                             new XAttribute("Name", w.Name ?? string.Empty), new XAttribute("IsOpen", w.IsOpen)))));
        }

        private void Apply(XElement layout, DockSite dockSite)
        {
            foreach (XElement element in layout.Descendants().Where(e => e.Attribute("Name") != null))
            {
                if (SerializationBehavior == DockSiteSerializationBehavior.ToolWindowsOnly && element.Name != "ToolWindow")
                    continue;
                string name = (string)element.Attribute("Name");
                DockingWindow window = dockSite.Windows.FirstOrDefault(w => w.Name == name) ?? Recreate(element, dockSite, name);
                if (window == null)
                    continue;
                if ((bool)element.Attribute("IsOpen"))
                    window.Open();
                else
                    window.Close();
            }
        }

        /// <summary>
        /// Where the behaviour for its kind says so, a window the site does not hold is made for the items
        /// of the site's tool or document items source in turn, until one is made under the name.
        /// </summary>
        private DockingWindow Recreate(XElement element, DockSite dockSite, string name)
        {
            bool tool = element.Name == "ToolWindow";
            IEnumerable items = tool
                ? (ToolWindowDeserializationBehavior == DockingWindowDeserializationBehavior.RecreateContentFromToolItem ? dockSite.ToolItemsSource : null)
                : (DocumentWindowDeserializationBehavior == DockingWindowDeserializationBehavior.RecreateContentFromDocumentItem ? dockSite.DocumentItemsSource : null);
            if (items == null)
                return null;
            foreach (object item in items)
            {
                DockingWindow window = tool ? (DockingWindow)dockSite.ContainerFromToolItem(item) : dockSite.ContainerFromDocumentItem(item);
                if (window != null && window.Name == name)
                    return window;
            }
            return null;
        }
    }
}
