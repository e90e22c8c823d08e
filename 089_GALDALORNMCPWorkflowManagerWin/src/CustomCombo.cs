/*
 * Combo box that draws each ComboItem itself: the icon at the left, capped at 16x16 pixels,
 * followed by the text. Items are sorted by their ToString text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public class CustomCombo : ComboBox
    {
        public CustomCombo()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            Sorted = true;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();

            // The index is -1 when there is no item to draw, and then only the background is
            // painted.
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                var selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
                // The cast throws if an item is not a ComboItem.
                var item = (ComboItem) Items[e.Index];
                var img = item.Icon;
                var w = img == null ? 0 : img.Width > 16 ? 16 : img.Width;
                var h = img == null ? 0 : img.Height > 16 ? 16 : img.Height;
                if (img != null)
                {
                    e.Graphics.DrawIcon(img, new Rectangle(e.Bounds.X, e.Bounds.Y, w, h));
                }
                // The text starts 4 px to the right of the icon and is centred vertically; a 20 px
                // bound with a 14 px font gives an offset of 3. It is white when selected and
                // black otherwise.
                e.Graphics.DrawString(item.Text, e.Font, selected ? Brushes.White : Brushes.Black, e.Bounds.X + w + 4, e.Bounds.Y + (e.Bounds.Height - e.Font.Height) / 2);
            }
        }
    }
}
