/*
 * Shows the icons of an icon library in a grid and lets admin users add, replace and delete .ico
 * files. OnLoad and RefreshFromDb start a BackgroundWorker whose ListIcons calls
 * StaticIconMember.Reload off the UI thread; IconLoaded then sorts the result by file name and
 * binds it through bindIcons. The add-file dialog and drag-drop both feed files to AddIcon, which
 * updates _library and the bound _icons list, after which SortIcons rebinds the grid. Each change
 * is followed by BackgroundSaving.Save. On close, the shared StaticIconMember.Icons image list is
 * updated from the library this form loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.NMCP.Common.Win;
using static GALDALOR.NMCP.WorkflowManager.BL.Utility;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.ComponentModel;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class AdminIcons : Form
    {
        /// <summary>
        /// Assigned in ListIcons from StaticIconMember.Reload; stays null until a load returns a
        /// library.
        /// </summary>
        private IIconLibrary _library;
        /// <summary>
        /// The list bound to bindIcons, sorted by FileName after every load and every add.
        /// </summary>
        private List<IIconLibraryItem> _icons;
        /// <summary>
        /// Set in OnLoad from LogonUser; it controls the toolbar buttons and whether a drop adds
        /// files.
        /// </summary>
        private bool _isAdminUser;
        /// <summary>
        /// Replaced by each OnLoad or RefreshFromDb call; OnClosed cancels and disposes the current
        /// one.
        /// </summary>
        private BackgroundWorker iconWorker;

        #region Form lifecycle

        public AdminIcons()
        {
            InitializeComponent();
            CellStyles.FormatDialog(this, false, false);
            NMCPDataGridView.FormatDataGridView(gridIcons, true, true, true);
            gridIcons.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            // Confirms before the grid removes a row by keyboard delete.
            gridIcons.UserDeletingRow += gridIcons_UserDeletingRow;
        }

        /// <summary>
        /// Answering No sets Cancel, so the grid keeps the row; Yes lets the row go and tells the
        /// library.
        /// </summary>
        private void gridIcons_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete selected icons?", "Delete icons", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (e.Row.DataBoundItem != null && e.Row.DataBoundItem.GetType() == typeof(IIconLibraryItem))
                    _library.RemoveIcon((IIconLibraryItem)e.Row.DataBoundItem);
            }
            else
                e.Cancel = true;
        }

        /// <summary>
        /// Runs on the worker thread, so it only touches the library and the event args, not
        /// controls. Cancellation is checked after the list is built, so a cancel only marks the
        /// run as cancelled. If Reload returns null, Result stays null and IconLoaded binds
        /// nothing.
        /// </summary>
        private void ListIcons(object sender, DoWorkEventArgs args)
        {
            BackgroundWorker w = sender as BackgroundWorker;
            if (w != null)
            {
                _library = StaticIconMember.Reload();

                if (_library != null)
                {
                    List<IIconLibraryItem> icons = _library.Icons.ToList();
                    args.Result = icons;
                    if (w.CancellationPending)
                        args.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs from RunWorkerCompleted on the UI thread. Cancelled is tested before Result because
        /// reading Result of a cancelled run throws InvalidOperationException.
        /// </summary>
        private void IconLoaded(RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Admin Icon", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cursor = Cursors.Default;
            }
            else if (!e.Cancelled)
            {
                if (e.Result is List<IIconLibraryItem>)
                {
                    _icons = (List<IIconLibraryItem>) e.Result;
                    _icons.Sort((IIconLibraryItem i1, IIconLibraryItem i2) => { return i1.FileName.CompareTo(i2.FileName); });

                    // Rebinding to the new list and refreshing the grid shows the reloaded icons;
                    // Refresh is enabled again only after a successful list, since OnLoad disables
                    // it.
                    bindIcons.DataSource = _icons;
                    gridIcons.Invalidate();
                    gridIcons.ResetBindings();
                    gridIcons.Refresh();
                    btnRefresh.Enabled = true;
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Returns an empty string on success, otherwise one message line. For example "logo.png"
        /// returns "logo.png - Only *.ico files can be added to the icon library." The extension
        /// test lowercases first, so "A.ICO" is accepted.
        /// </summary>
        private string AddIcon(string filePath)
        {
            string result = "";

            if (Path.GetExtension(filePath).ToLower() != ".ico")
                result = Path.GetFileName(filePath) + " - Only *.ico files can be added to the icon library.";
            else
            {
                if (!_library.IconIsInLibrary(filePath))
                {
                    IIconLibraryItem itm = _library.AddIcon(filePath);
                    if (itm == null)
                        result = Path.GetFileName(filePath) + " - The file could not be added as an icon.";
                    else
                    {
                        // Detaches the grid from the list before it grows; SortIcons rebinds it
                        // once all files are processed.
                        bindIcons.DataSource = null;
                        _icons.Add(itm);
                    }
                }
                else
                    result = Path.GetFileName(filePath) + " - The icon is already in the library.";
            }

            return result;
        }

        private void btnAddIcon_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog
            {
                CheckFileExists = true,
                DefaultExt = ".ico",
                Filter = "Icons (*.ico)|*.ico|All files (*.*)|*.*||",
                Multiselect = true,
                SupportMultiDottedExtensions = true,
                Title = "Add icons",
            };
            dlg.RestoreDirectory = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Util.UnlockOpenFileDialog(dlg);
                var msg = "";
                string[] files = dlg.FileNames;
                // Files are added in name order, and failures are gathered into one message
                // instead of one box per file.
                Array.Sort(files);
                
                foreach (string file in files)
                {
                    string result = AddIcon(file);
                    if (result != "")
                        msg = msg + result + "\r\n";
                }

                SortIcons();

                if (msg != "")
                    MessageBox.Show(msg, "Add icon",MessageBoxButtons.OK,MessageBoxIcon.Warning);

                // Saves first, then reloads from the database so the grid shows the stored state.
                BackgroundSaving.Save("Amin Icons - Add Icon");
                RefreshFromDb();
            }
        }

        private void btnDeleteIcon_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete selected icons?", "Delete icons", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Each selected row is removed from the library and the grid, with a save after
                // each bound item.
                foreach (DataGridViewRow row in gridIcons.SelectedRows)
                {
                    IIconLibraryItem itm = row.DataBoundItem as IIconLibraryItem;
                    if (itm != null)
                    {
                        _library.RemoveIcon(itm);
                        BackgroundSaving.Save("Amin Icons - Delete Icon");
                    }

                    gridIcons.Rows.Remove(row);
                }
            }
        }

        private void SortIcons()
        {
            _icons.Sort((IIconLibraryItem i1, IIconLibraryItem i2) => { return i1.FileName.CompareTo(i2.FileName); });
            bindIcons.DataSource = _icons;
        }

        /// <summary>
        /// Only admins can add by dropping. With three dropped files of which one is a .png, the
        /// warning reports 1 file, and AddIcon is called for the two .ico files.
        /// </summary>
        private void gridIcons_DragDrop(object sender, DragEventArgs e)
        {
            if (_isAdminUser && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                Array.Sort(files);
                int wrongnames = 0;
                foreach (string file in files)
                {
                    if (Path.GetExtension(file).ToLower() != ".ico")
                        ++wrongnames;
                }

                if (wrongnames > 0)
                    MessageBox.Show("There are " + wrongnames + " image files which are not of the *.ico type.\nThese files will not be added to the icon library.", "Add icon", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                var msg = "";
                foreach (string file in files)
                {
                    if (Path.GetExtension(file).ToLower() == ".ico")
                    {
                        string result = AddIcon(file);
                        if (result != "")
                            msg = msg + result + "\r\n";
                    }
                }

                SortIcons();

                if (msg != "")
                    MessageBox.Show(msg, "Add icon", MessageBoxButtons.OK,MessageBoxIcon.Warning);

                BackgroundSaving.Save("Amin Icons - Add Icon");
            }
        }

        /// <summary>
        /// Shows the copy cursor for any file drop; the admin and extension checks happen in
        /// gridIcons_DragDrop.
        /// </summary>
        private void gridIcons_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshFromDb();
        }

        /// <summary>
        /// Same worker setup as OnLoad; the new worker replaces the one held in iconWorker.
        /// </summary>
        void RefreshFromDb()
        {
            Cursor = Cursors.WaitCursor;
            iconWorker = new BackgroundWorker();
            iconWorker.WorkerSupportsCancellation = true;
            iconWorker.DoWork += ListIcons;

            iconWorker.RunWorkerCompleted += (object s, RunWorkerCompletedEventArgs args) =>
            {
                IconLoaded(args);
            };

            iconWorker.RunWorkerAsync();
        }
        private void btnReplaceIcon_Click(object sender, EventArgs e)
        {
            // Current is the row the binding source points at; the cast yields null when nothing
            // is current, which the next test handles.
            IIconLibraryItem itm = (IIconLibraryItem)bindIcons.Current;

            if (itm != null)
            {
                OpenFileDialog dlg = new OpenFileDialog
                {
                    CheckFileExists = true,
                    DefaultExt = ".ico",
                    Filter = "Icons (*.ico)|*.ico|All files (*.*)|*.*||",
                    Multiselect = false,
                    SupportMultiDottedExtensions = true,
                    Title = "Add icons",
                };
                dlg.RestoreDirectory = true;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Util.UnlockOpenFileDialog(dlg);
                    // The item's image changes in place, so Invalidate is enough to repaint it
                    // without rebinding.
                    itm.ReplaceIcon(dlg.FileName);
                    gridIcons.Invalidate();
                    BackgroundSaving.Save("Amin Icons - Replace Icon");
                }
            }
        }

        /// <summary>
        /// Delete and Replace need both a current row and an admin user.
        /// </summary>
        private void bindIcons_CurrentChanged(object sender, EventArgs e)
        {
            var rowSelected = bindIcons.Current != null;
            btnDeleteIcon.Enabled = rowSelected && _isAdminUser;
            btnReplaceIcon.Enabled = rowSelected && _isAdminUser;
        }

        /// <summary>
        /// Cancelling the worker stops a pending load from being bound after the form is gone.
        /// </summary>
        private void OnClosed(object sender, FormClosedEventArgs e)
        {
            Cursor = Cursors.Default;

            if (iconWorker != null)
            {
                iconWorker.CancelAsync();
                iconWorker.Dispose();
                iconWorker = null;
            }

            // Removing the previous library's keys before adding the current ones keeps each icon
            // key mapped to the image from this form's library.
            if (StaticIconMember.Iconlib != null)// remove icons of the previous icon library from the static icon list.
            {
                foreach (IIconLibraryItem i in StaticIconMember.Iconlib.Icons)
                    if (i.Icon != null)
                        StaticIconMember.Icons.Images.RemoveByKey(i.ImageKey);
            }

            if (_library != null)// copy icons in current version of icon library to the static icon library.
            {
                foreach (IIconLibraryItem i in _library.Icons)
                    if (i.Icon != null)
                        StaticIconMember.Icons.Images.Add(i.ImageKey, i.Icon);
            }
        }

        /// <summary>
        /// The worker starts before _isAdminUser is set, but its completion runs on the UI thread
        /// after this method returns, so the admin flag is ready when rows are bound.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            iconWorker = new BackgroundWorker();
            iconWorker.WorkerSupportsCancellation = true;
            iconWorker.DoWork += ListIcons;

            iconWorker.RunWorkerCompleted += (object s, RunWorkerCompletedEventArgs args) =>
            {
                IconLoaded(args);
            };

            iconWorker.RunWorkerAsync();

            _isAdminUser = LogonUser.IsOrgAdmin || LogonUser.IsToolAdmin;
            btnAddIcon.Enabled = _isAdminUser;
            btnReplaceIcon.Enabled = _isAdminUser;
            btnDeleteIcon.Enabled = _isAdminUser;
            // Stays disabled until IconLoaded binds a successful result.
            btnRefresh.Enabled = false;
        }

#endregion
    }
}
