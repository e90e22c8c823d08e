// Stand-in for Telerik RadControls for WinForms (Telerik.WinControls): the element base classes, written from
// their callers in 050. An element holds its text, tag, image, margin, alignment and children, and raises
// Click when its host control reports a click on it; the host controls (RadTabStrip, RadPanelBar) draw them.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public class RadElement
    {
        private readonly RadElementCollection _children;

        public RadElement()
        {
            _children = new RadElementCollection(this);
        }

        public event EventHandler Click;

        private string _text = string.Empty;

        /// <summary>Raised when Text changes, so the host can redraw the element.</summary>
        internal event EventHandler TextChanged;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                if (TextChanged != null)
                    TextChanged(this, EventArgs.Empty);
            }
        }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public bool CanFocus { get; set; }
        public Padding Margin { get; set; }
        public ContentAlignment Alignment { get; set; }
        public bool StretchHorizontally { get; set; } = true;
        public bool StretchVertically { get; set; } = true;
        public RadElement Parent { get; internal set; }
        public RadElementCollection Children { get { return _children; } }

        /// <summary>Raises Click with this element as sender, as the host does when the element is clicked.</summary>
        public void PerformClick()
        {
            if (Enabled && Click != null)
                Click(this, EventArgs.Empty);
        }
    }

    public class RadItem : RadElement
    {
    }

    public class RadElementCollection : Collection<RadElement>
    {
        private readonly RadElement _owner;

        public RadElementCollection(RadElement owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, RadElement item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }
    }

    /// <summary>Items of a host control; Changed tells the host to rebuild its view.</summary>
    public class RadItemCollection : Collection<RadItem>
    {
        public event EventHandler Changed;

        public void AddRange(RadItem[] items)
        {
            foreach (RadItem item in items)
                Add(item);
        }

        protected override void InsertItem(int index, RadItem item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        protected override void SetItem(int index, RadItem item) { base.SetItem(index, item); OnChanged(); }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
