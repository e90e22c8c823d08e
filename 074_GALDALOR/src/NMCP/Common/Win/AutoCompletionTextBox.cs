/*
 * When the user types '.', the box passes the expression before the caret to
 * AutoCompletionProvider and shows the distinct symbol ids it returns. They appear in a ListBox
 * placed just below the caret. The list is a sibling in the box's parent, so it only shows once
 * the box has a parent. While the list is open, OnKeyDown steers it. InsertSelected and CloseList
 * reset StartMatchingIndex and give focus back to the box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Brix.Scripting;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// A script input box that offers the members of the expression before the caret after a '.'
    /// (from AutoCompletionProvider) in a list; Enter or Tab inserts the chosen member, Escape closes
    /// the list. IsVisible tells whether the list is open.
    /// </summary>
    public class AutoCompletionTextBox : RichTextBox
    {
        /// <summary>
        /// The list is added to the box's parent rather than to the box, so its Location is in the
        /// parent's coordinates.
        /// </summary>
        private readonly ListBox _list = new ListBox { Visible = false, Height = 120, Width = 240, TabStop = false };

        public AutoCompletionTextBox()
        {
            Multiline = true;
            ScrollBars = RichTextBoxScrollBars.Both;
            _list.DoubleClick += (s, e) => InsertSelected();
        }

        public IAutoComplete AutoCompletionProvider { get; set; }

        /// <summary>
        /// Position of the text the list is completing (after the '.'), -1 when none.
        /// </summary>
        public int StartMatchingIndex { get; set; } = -1;

        public bool IsVisible
        {
            get { return _list.Visible; }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The list is only added when it is not already in the current parent.
            if (Parent != null && _list.Parent != Parent)
                Parent.Controls.Add(_list);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // BeginInvoke defers the lookup until the key press is processed, so the '.' is
            // already in Text and SelectionStart is just after it.
            if (e.KeyChar == '.' && AutoCompletionProvider != null)
                BeginInvoke(new Action(ShowCompletions));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (IsVisible)
            {
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                {
                    // Moves are clamped to the list: Up on index 0 gives -1 and is ignored.
                    int next = _list.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                    if (next >= 0 && next < _list.Items.Count)
                        _list.SelectedIndex = next;
                    // SuppressKeyPress keeps these keys from moving the caret or adding a line
                    // while the list is open.
                    e.Handled = e.SuppressKeyPress = true;
                    return;
                }
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                {
                    InsertSelected();
                    e.Handled = e.SuppressKeyPress = true;
                    return;
                }
                if (e.KeyCode == Keys.Escape)
                {
                    CloseList();
                    e.Handled = e.SuppressKeyPress = true;
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        private void ShowCompletions()
        {
            string expression = Text.Substring(0, SelectionStart);
            // The expression starts after the last newline, ';', space or '('. For "x = foo.bar."
            // with the caret at the end, the last space is at 3, so "foo.bar." is passed. With
            // none of these, -1 + 1 gives the whole text.
            int lineStart = expression.LastIndexOfAny(new[] { '\n', ';', ' ', '(' }) + 1;
            var symbols = AutoCompletionProvider.GetCompletionAlternatives(expression.Substring(lineStart)).Select(s => s.Id).Distinct().ToArray();
            // With no symbols, nothing changes, including a list that is already open.
            if (symbols.Length == 0)
                return;
            _list.Items.Clear();
            _list.Items.AddRange(symbols);
            _list.SelectedIndex = 0;
            // Uses the position of the character before the caret, the '.', and Math.Max keeps a
            // caret at 0 from giving -1.
            var caret = GetPositionFromCharIndex(Math.Max(0, SelectionStart - 1));
            // Adds the box's Left and Top because the list lives in the parent, then one font
            // height plus 2 pixels to sit below the line.
            _list.Location = new System.Drawing.Point(Left + caret.X, Top + caret.Y + Font.Height + 2);
            StartMatchingIndex = SelectionStart;
            _list.Visible = true;
            _list.BringToFront();
        }

        private void InsertSelected()
        {
            if (_list.SelectedItem != null && StartMatchingIndex >= 0)
            {
                string member = _list.SelectedItem.ToString();
                // Replaces what was typed since the '.': with StartMatchingIndex 8 and the caret
                // at 10, two characters give way to the member. A caret before the start gives
                // length 0, a plain insert.
                int length = Math.Max(0, SelectionStart - StartMatchingIndex);
                Text = Text.Remove(StartMatchingIndex, length).Insert(StartMatchingIndex, member);
                SelectionStart = StartMatchingIndex + member.Length;
            }
            // The list closes even when nothing was inserted.
            CloseList();
        }

        private void CloseList()
        {
            _list.Visible = false;
            StartMatchingIndex = -1;
            // Focus returns to the box, which matters after a double-click on the list.
            Focus();
        }
    }
}
