/*
 * Dialog that edits a machinery function's long name, short name and icon, and shows a live
 * preview of the combined name. The icon list starts with a built-in default entry followed by the
 * library icons. OK is disabled before an existing function's values are loaded, so the
 * text-change handler decides both the OK state and the preview. The caller reads the choices from
 * the public properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Win.Properties;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class frmAddFunction : Form
    {
        public frmAddFunction(IMachineryFunction func, IEnumerable<IIconLibraryItem> icons)
        {
            InitializeComponent();

            CellStyles.FormatDialog(this, true, true);

            // The built-in entry's key equals the getter's fallback, so a stored DefaultFunction
            // key selects this entry.
            comboIcon.Items.Add(new ComboItem(
                "Default folder",
                Resources.Function_in_NPS,
                "DefaultFunction",
                "DefaultFunction"));

            foreach (var icon in icons)
            {
                // Library items are keyed by ImageKey, the value compared when a stored icon key
                // is reselected.
                comboIcon.Items.Add(new ComboItem(icon.FileName, icon.Icon, icon.ImageKey, icon));
            }

            // Disabled before the names are filled in, because the assignments below raise
            // TextChanged, which re-enables OK only if the long name is non-empty.
            btnOK.Enabled = false;
            Text = "Add function";
            if (func != null)
            {
                Text = "Modify function";

                txtFunctionLongName.Text = func.DisplayName;
                txtFunctionShortName.Text = func.ShortName;

                // A key with no matching item leaves the combo without a selection, and the getter
                // then reports DefaultFunction.
                SelectedIconKey = func.IconKey;
            }
        }

        public sealed override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        public string SelectedFunctionLongName
        {
            get { return txtFunctionLongName.Text; }
            set { txtFunctionLongName.Text = value; }
        }

        public string SelectedFunctionShortName
        {
            get { return txtFunctionShortName.Text; }
            set { txtFunctionShortName.Text = value; }
        }

        public ComboItem SelectedIcon
        {
            get
            {
                if (comboIcon.SelectedItem == null)
                    return null;
                return (ComboItem)comboIcon.SelectedItem;
            }
        }

        public string SelectedIconKey
        {
            get
            {
                string _value = "DefaultFunction";
                if (SelectedIcon != null)
                {
                    _value = SelectedIcon.IconKey;
                }

                return _value;
            }
            set
            {
                foreach (ComboItem item in comboIcon.Items)
                {
                    // The first item in the sorted list whose IconKey equals value wins, so later
                    // duplicates are never selected.
                    if (item.IconKey == value)
                    {
                        comboIcon.SelectedItem = item;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by both name boxes, so the preview follows either edit. Example: short name PMP
        /// and long name Main pump give PMP Main pump, while an empty short name leaves a leading
        /// space.
        /// </summary>
        private void txtFunctionLongName_TextChanged(object sender, EventArgs e)
        {
            // Only the long name is required; the short name is labelled as not mandatory.
            btnOK.Enabled = txtFunctionLongName.Text.Length > 0;
            txtPreview.Text = $"{txtFunctionShortName.Text} {txtFunctionLongName.Text}";
        }
    }
}
