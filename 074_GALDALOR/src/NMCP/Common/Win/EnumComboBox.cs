/*
 * Combo box that holds ComboItemWrapper text/value pairs and maps a data binding between the
 * stored value and the selected item. AddEnumString adds items and widens the drop-down to fit the
 * longest text. On the first binding context change, Format and Parse are hooked on each binding
 * present at that moment. Format selects the item whose value string matches the bound value, and
 * Parse writes the selected item's value back. GetSelectedValue and the Select overloads work on
 * int values or on display text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    public class EnumComboBox : ComboBox
    {
        private const int DROPDOWNWIDTH_TOLERANCE = 100;
		private bool _bound = false;
        private IContainer components;

        public EnumComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The longest text is read before the add, so the width is recomputed only when the new
        /// text is longer; e.g. existing "Low" plus new "Medium" remeasures, while new "Hi" leaves
        /// DropDownWidth unchanged.
        /// </summary>
        public void AddEnumString(string text, object tag)
        {
            var longestString = GetStringWithMaxLength();
            Items.Add(new ComboItemWrapper(text, tag));
            if (text.Length > longestString.Length)
            {
                longestString = text;
                var graphics = CreateGraphics();
                // Width is the measured pixel width of the text in the control's font plus a fixed
                // 100-pixel margin.
                DropDownWidth = (int)graphics.MeasureString(longestString, Font).Width + DROPDOWNWIDTH_TOLERANCE;
            }
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            // _bound makes the hookup run once, so later context changes don't attach the handlers
            // again; bindings added after the first change are never hooked.
            if (!_bound) {
                _bound = true;
                foreach (Binding bind in DataBindings) {
                    bind.Format += new ConvertEventHandler(bind_Format);
                    bind.Parse += new ConvertEventHandler(bind_Parse);
                }
            }
        }

        /// <summary>
        /// Control to source: the bound value becomes the selected item's stored value; with
        /// nothing selected e.Value passes through unchanged.
        /// </summary>
        private void bind_Parse(object sender, ConvertEventArgs e)
        {
            var selectedItem = (ComboItemWrapper)this.SelectedItem;
            if (selectedItem != null)
            {
                e.Value = selectedItem.Value;
            }
        }

        /// <summary>
        /// Source to control: values match by their ToString text, the first match is selected, and
        /// with no match the current selection stays.
        /// </summary>
        private void bind_Format(object sender, ConvertEventArgs e)
        {
            foreach( ComboItemWrapper item in this.Items )
            {
                if( item.Value.ToString() == e.Value.ToString() )
                {
                    this.SelectedItem = item;
                    return;
                }
            }
        }

        public int GetSelectedValue()
        {
            // A stored value of 0 gives the same result as no selection; otherwise the stored
            // value must be a boxed int for the cast.
            if (this.SelectedItem == null)
                return 0;
            return (int)((ComboItemWrapper)this.SelectedItem).Value;
        }

        /// <summary>
        /// Selects the first item whose value, unboxed as int, equals val; with no match the
        /// selection is left as it was.
        /// </summary>
        public void Select(int val)
        {
            int total = this.Items.Count;
            for( int i=0; i<total; i++)
            {
                ComboItemWrapper tmp = (ComboItemWrapper)this.Items[i];
                if ((int)tmp.Value == val)
                {
                    this.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Same search as the int overload, matched on display text.
        /// </summary>
        public void Select(string val)
        {
            int total = this.Items.Count;
            for (int i = 0; i < total; i++)
            {
                ComboItemWrapper tmp = (ComboItemWrapper)this.Items[i];
                if (tmp.Text.ToString() == val)
                {
                    this.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Null or empty texts are skipped, and an empty list yields an empty string, so the first
        /// non-empty text added always sets the width.
        /// </summary>
        private string GetStringWithMaxLength()
        {
            var longestString = string.Empty;
            foreach (ComboItemWrapper item in Items)
            {
                if (!string.IsNullOrEmpty(item.Text) && item.Text.Length > longestString.Length)
                {
                    longestString = item.Text;
                }
            }

            return longestString;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
