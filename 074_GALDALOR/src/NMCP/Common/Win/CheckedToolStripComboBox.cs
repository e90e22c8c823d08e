/*
 * Replaces the combo box's own drop-down with a ToolStripDropDown that hosts a CheckedListBox.
 * When the inner ComboBox starts to drop down, it is closed and the checked list is shown below it
 * instead. Items and check states live only in the list. The ComboBox holds at most one item: the
 * checked texts joined by ValueSeparator. That item is rebuilt on every ItemCheck, after the
 * single-selection and no-selection rules are applied.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Tool strip combo box whose drop-down is a checked list; the text shows the checked items
    /// joined by <see cref="ValueSeparator"/>.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class CheckedToolStripComboBox : ToolStripComboBox
    {
        /// <summary>
        /// Holds the real items and check states; Items, CheckedItems and the check methods all
        /// forward here.
        /// </summary>
        private readonly CheckedListBox _list = new CheckedListBox { BorderStyle = BorderStyle.None };

        private readonly ToolStripDropDown _dropDown = new ToolStripDropDown { AutoClose = true };

        public CheckedToolStripComboBox()
        {
            // DropDownList keeps the user from typing, so the text can only come from the one
            // joined item.
            DropDownStyle = ComboBoxStyle.DropDownList;
            _dropDown.Items.Add(new ToolStripControlHost(_list) { AutoSize = false, Margin = Padding.Empty });
            _list.ItemCheck += List_ItemCheck;
            // Raises this item's DropDownClosed when the checked list closes, since the native
            // drop-down is never left open.
            _dropDown.Closed += (s, e) => OnDropDownClosed(EventArgs.Empty);
            ComboBox.DropDown += (s, e) => ShowCheckedList();
        }

        /// <summary>
        /// Raised before an item's check state changes.
        /// </summary>
        public event ItemCheckEventHandler ItemCheck;

        /// <summary>
        /// False: checking an item unchecks the others.
        /// </summary>
        public bool AllowMultipleSelection { get; set; } = true;

        /// <summary>
        /// False: the last checked item cannot be unchecked by the user.
        /// </summary>
        public bool AllowNoSelection { get; set; } = true;

        public string ValueSeparator { get; set; } = ", ";

        public bool CheckOnClick
        {
            get { return _list.CheckOnClick; }
            set { _list.CheckOnClick = value; }
        }

        public string DisplayMember
        {
            get { return _list.DisplayMember; }
            set { _list.DisplayMember = value; }
        }

        public new CheckedListBox.ObjectCollection Items => _list.Items;

        public CheckedListBox.CheckedItemCollection CheckedItems => _list.CheckedItems;

        public CheckedListBox.CheckedIndexCollection CheckedIndices => _list.CheckedIndices;

        public void SetItemChecked(int index, bool value)
        {
            _list.SetItemChecked(index, value);
        }

        public void SetItemCheckState(int index, CheckState value)
        {
            _list.SetItemCheckState(index, value);
        }

        public bool GetItemChecked(int index)
        {
            return _list.GetItemChecked(index);
        }

        public CheckState GetItemCheckState(int index)
        {
            return _list.GetItemCheckState(index);
        }

        private void ShowCheckedList()
        {
            // The native list is cancelled first so only the hosted checked list appears.
            ComboBox.DroppedDown = false;
            _list.Width = Math.Max(DropDownWidth, Width);
            // Shows between 4 and 15 rows plus 4 pixels: 2 items give 4 rows, 30 items give 15
            // rows and the list scrolls.
            _list.Height = Math.Min(Math.Max(Items.Count, 4), 15) * _list.ItemHeight + 4;
            // The host has AutoSize off, so it is sized by hand to the list.
            _dropDown.Items[0].Size = _list.Size;
            _dropDown.Show(ComboBox, 0, ComboBox.Height);
        }

        private void List_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Only applies while the drop-down is visible, so code can still uncheck the last item
            // while it is closed. When the state is kept checked, ItemCheck is not raised and the
            // text is not rebuilt.
            if (e.NewValue == CheckState.Unchecked && !AllowNoSelection && _list.CheckedIndices.Count == 1
                && _list.CheckedIndices[0] == e.Index && _dropDown.Visible)
            {
                e.NewValue = CheckState.Checked;
                return;
            }

            // Subscribers see the change before other items are unchecked, and a NewValue they set
            // is what the rest of this handler uses.
            ItemCheck?.Invoke(this, e);
            if (e.NewValue == CheckState.Checked && !AllowMultipleSelection)
            {
                // The indices are copied first because each SetItemChecked changes CheckedIndices
                // and re-enters this handler for that uncheck.
                foreach (int i in _list.CheckedIndices.Cast<int>().Where(i => i != e.Index).ToList())
                {
                    _list.SetItemChecked(i, false);
                }
            }

            // ItemCheck comes before the state changes, so the changing item is judged by
            // e.NewValue and the others by their current state.
            var texts = Enumerable.Range(0, _list.Items.Count)
                .Where(i => i == e.Index ? e.NewValue == CheckState.Checked : _list.GetItemChecked(i))
                .Select(i => _list.GetItemText(_list.Items[i]));
            ComboBox.Items.Clear();
            string text = string.Join(ValueSeparator, texts);
            // With nothing checked, the combo keeps no item and shows empty text.
            if (text.Length > 0)
            {
                ComboBox.Items.Add(text);
                ComboBox.SelectedIndex = 0;
            }
        }
    }
}
