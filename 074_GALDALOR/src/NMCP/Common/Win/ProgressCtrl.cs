using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// The message list of a calculation: one row per message with its kind; warnings and errors
    /// can be cleared before a new run.
    /// </summary>
    public class ProgressCtrl : UserControl
    {
        private readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };

        public ProgressCtrl()
        {
            _list.Columns.Add("Type", 80);
            _list.Columns.Add("Message", 600);
            Controls.Add(_list);
        }

        /// <summary>
        /// Adds a message; with scrollToItem the list shows it.
        /// </summary>
        public void AddItemToListView(string message, bool scrollToItem, Core.ProgressMessageType type)
        {
            var item = new ListViewItem(new[] { type.ToString(), message }) { Tag = type };
            _list.Items.Add(item);
            if (scrollToItem)
                item.EnsureVisible();
        }

        /// <summary>
        /// Removes the warnings and errors, keeping the information rows.
        /// </summary>
        public void ClearWarningItems()
        {
            for (int i = _list.Items.Count - 1; i >= 0; i--)
            {
                if ((Core.ProgressMessageType)_list.Items[i].Tag != Core.ProgressMessageType.Information)
                    _list.Items.RemoveAt(i);
            }
        }
    }
}
