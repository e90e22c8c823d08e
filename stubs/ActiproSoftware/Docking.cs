// Stand-in for ActiproSoftware's WPF Docking (not served by a registry): a dock site holding tool
// and document windows, their events and a layout serializer, only the members callers use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace ActiproSoftware.Windows.Controls.Docking
{
    /// <summary>A window of a dock site; open windows are listed by the site.</summary>
    public class DockingWindow : ContentControl
    {
        internal DockSite DockSite { get; set; }

        public bool IsOpen { get; private set; }

        /// <summary>True when the window was made by the site for an item of its tool or document list.</summary>
        public bool IsContainerForItem { get; internal set; }

        public void Open()
        {
            IsOpen = true;
        }

        internal void Close()
        {
            if (DockSite == null)
            {
                IsOpen = false;
                return;
            }
            DockSite.CloseWindow(this);
        }

        public void Activate()
        {
            Open();
            if (DockSite != null)
                DockSite.ActivateWindow(this);
        }

        internal void SetClosed()
        {
            IsOpen = false;
        }
    }

    public class ToolWindow : DockingWindow
    {
    }

    public class DocumentWindow : DockingWindow
    {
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

    /// <summary>
    /// Holds tool and document windows; a window is made for each item of ToolItemsSource and
    /// DocumentItemsSource when asked for it.
    /// </summary>
    public class DockSite : Control
    {
        private readonly List<DockingWindow> windows = new List<DockingWindow>();
        private DockingWindow lastActiveDocument;

        public event EventHandler<DockingWindowEventArgs> WindowClosing;
        public event EventHandler<DockingWindowEventArgs> WindowClosed;
        public event EventHandler<DockingWindowEventArgs> WindowRegistered;
        public event EventHandler<DockingWindowEventArgs> WindowUnregistered;
        public event EventHandler<DockingWindowEventArgs> WindowActivated;
        public event EventHandler<DockingWindowPropertyChangedRoutedEventArgs> LastActiveDocumentChanged;

        public DockingWindow ActiveWindow { get; private set; }

        internal IEnumerable<DockingWindow> Windows
        {
            get { return windows; }
        }

        public ToolWindow ContainerFromToolItem(object item)
        {
            return (ToolWindow)ContainerFromItem(item, () => new ToolWindow());
        }

        public DocumentWindow ContainerFromDocumentItem(object item)
        {
            return (DocumentWindow)ContainerFromItem(item, () => new DocumentWindow());
        }

        private DockingWindow ContainerFromItem(object item, Func<DockingWindow> create)
        {
            if (item == null)
                return null;
            DockingWindow window = windows.FirstOrDefault(w => w.IsContainerForItem && w.DataContext == item);
            if (window == null)
            {
                window = create();
                window.DataContext = item;
                window.Content = item;
                window.IsContainerForItem = true;
                window.DockSite = this;
                windows.Add(window);
                Raise(WindowRegistered, window);
            }
            return window;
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

        internal void CloseWindow(DockingWindow window)
        {
            if (Raise(WindowClosing, window).Cancel)
                return;
            window.SetClosed();
            if (ActiveWindow == window)
                ActiveWindow = null;
            Raise(WindowClosed, window);
            if (window.IsContainerForItem)
            {
                windows.Remove(window);
                Raise(WindowUnregistered, window);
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
        RecreateContentFromToolItem
    }

    public enum DockSiteSerializationBehavior
    {
        StoreOpenWindows,
        StoreAllWindows
    }

    /// <summary>
    /// Writes and reads which windows of a dock site are open, by window name, as XML.
    /// </summary>
    public class DockSiteLayoutSerializer
    {
        public DockingWindowDeserializationBehavior DocumentWindowDeserializationBehavior { get; set; }

        public DockingWindowDeserializationBehavior ToolWindowDeserializationBehavior { get; set; }

        public DockSiteSerializationBehavior SerializationBehavior { get; set; }

        public void SaveToStream(Stream stream, DockSite dockSite)
        {
            IEnumerable<DockingWindow> windows = dockSite.Windows;
            if (SerializationBehavior == DockSiteSerializationBehavior.StoreOpenWindows)
                windows = windows.Where(w => w.IsOpen);
            var layout = new XElement("DockSiteLayout", windows.Select(w =>
                new XElement(w is DocumentWindow ? "DocumentWindow" : "ToolWindow",
                             new XAttribute("Name", w.Name ?? string.Empty), new XAttribute("IsOpen", w.IsOpen))));
            layout.Save(stream);
        }

        public void LoadFromStream(Stream stream, DockSite dockSite)
        {
            XElement layout = XElement.Load(stream);
            foreach (XElement element in layout.Elements())
            {
                string name = (string)element.Attribute("Name");
                DockingWindow window = dockSite.Windows.FirstOrDefault(w => w.Name == name);
                if (window == null)
                    continue;
                if ((bool)element.Attribute("IsOpen"))
                    window.Open();
                else
                    window.Close();
            }
        }
    }
}
