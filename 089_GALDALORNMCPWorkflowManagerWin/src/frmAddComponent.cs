/*
 * Dialog that collects a component's name, type and icon key, either for a new component or to
 * edit an existing one. The constructor fills the icon list from the library items and, when given
 * a component, preloads its values. After OK closes the dialog, the caller reads the results
 * through the public properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class frmAddComponent : Form
    {
        /// <summary>
        /// Passing null for comp leaves the fields empty and keeps the designer title. icons is
        /// enumerated, so a null sequence throws.
        /// </summary>
        public frmAddComponent(IComponent comp, IEnumerable<IIconLibraryItem> icons)
        {
            InitializeComponent();

            CellStyles.FormatDialog(this, true, true);

            foreach(var icon in icons)
            {
                // Each item keeps its library entry in the tag, which SelectedIconKey reads and
                // matches on. The combo is sorted, so items appear alphabetically whatever order
                // the library gives.
                comboComponentIcon.Items.Add(new ComboItem(icon.FileName, icon.Icon, icon.FileName, icon));
            }

            if (comp != null)
            {
                Text = "Modify component";

                // Setting the name raises TextChanged, which enables OK when the stored name is
                // non-empty.
                txtComponentName.Text = comp.ProductName;
                comboComponentType.Text = comp.Category;
                comboComponentIcon.Text = comp.IconKey;

                // Selects the item whose library entry has this ImageKey. If none matches, the
                // selection stays as the Text assignment above left it.
                SelectedIconKey = comp.IconKey;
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

        public string ComponentName
        {
            get { return txtComponentName.Text; }
        }

        private ComboItem SelectedIcon
        {
            get
            {
                if (comboComponentIcon.SelectedItem == null)
                    return null;
                return (ComboItem)comboComponentIcon.SelectedItem;
            }
        }

        public string SelectedIconKey
        {
            get
            {
                // Returned when no icon is selected.
                string _iconname = "DefaultComponent";
                if (SelectedIcon != null)
                {
                    // Items added by the constructor always carry a library entry, so their
                    // ImageKey is returned. IconKey is only used for items without a tag.
                    _iconname = SelectedIcon.Tag != null ? ((IIconLibraryItem)SelectedIcon.Tag).ImageKey : SelectedIcon.IconKey;
                }
                return _iconname;
            }
            set
            {
                foreach (ComboItem item in comboComponentIcon.Items)
                {
                    var icon = item.Tag as IIconLibraryItem;
                    if (icon != null && icon.ImageKey == value)
                    {
                        comboComponentIcon.SelectedItem = item;
                        return;
                    }
                }
            }
        }
        public string ComponentType
        {
            get { return comboComponentType.Text; }
        }
        public string Manufacturer
        {
            get { return comboManufacturer.Text; }
        }
        public string Designer
        {
            get { return comboDesigner.Text; }
        }

        private void  txtComponentName_TextChanged(object sender, EventArgs e)
        {
            // OK stays disabled, its designer default, until at least one character is typed.
            // Whitespace counts as a character.
            btnOK.Enabled = txtComponentName.Text.Length > 0;
        }

      
    }
}
