/*
 * Holds the text, icon, icon key and optional tag of one entry in an owner-drawn combo box.
 * ToString returns the text, so a sorted ComboBox orders entries by it.
 */
using System.Drawing;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public class ComboItem
    {
        public ComboItem(string text, Icon icon, string iconkey)
        {
            Text = text;
            Icon = icon;
            IconKey = iconkey;
        }
        /// <summary>
        /// The three-argument constructor leaves Tag null.
        /// </summary>
        public ComboItem(string text, Icon icon, string iconkey,object tag)
        {
            Text = text;
            Icon = icon;
            IconKey = iconkey;
            Tag = tag;
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Text associated with this item.
        /// </summary>
        public string Text { get; private set; }
        /// <summary>
        /// Icon associated with this item.
        /// </summary>
        public Icon Icon { get; private set; }
        public string IconKey { get; private set; }
        public object Tag { get; private set; }
    }
}
