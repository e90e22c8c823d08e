/*
 * Lets the user choose engine excitation data either from a file on disk or from the engine
 * excitation library, and hands the choice back as a file path in FileName. The constructor loads
 * the library once and splits its entries by firing type; the flag passed in picks which of the
 * two lists the grid shows. The two radio handlers switch which input is enabled. OK reads that
 * enabled state to pick its branch: a disk file is checked against the supported formats, while a
 * library entry is exported to a temporary text file whose path becomes FileName.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model.Properties;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    public partial class DlgSelectExcitationData : Form
    {
        /// <summary>
        /// Library handle created with the instance; its Files collection is only filled once
        /// GetFilesFromDataBase has been called.
        /// </summary>
        readonly IExcitationLibrary _engineLibrary = ObjectContainer.GenerateExcitationLibrary(WorkflowManager.Models.ExcitationLibraryType.EngineExcitation);
        private readonly bool _isNormalFiring;
        /// <summary>
        /// Filled once in the constructor and then reused, so rebinding the grid shows the same
        /// entries without querying the library again.
        /// </summary>
        private List<IEngineExcitationFile> _normalFiringFiles = new List<IEngineExcitationFile>();
        private List<IEngineExcitationFile> _misFiringFiles = new List<IEngineExcitationFile>();

        #region 窗体接口
        public DlgSelectExcitationData(bool isNormalFiring)
        {
            InitializeComponent();
            CellStyles.FormatDialog(this, true, true);
            NMCPDataGridView.FormatDataGridView(dgvExcitationLibrary, false, true, true);
            this.StartPosition = FormStartPosition.CenterScreen;
            this._isNormalFiring = isNormalFiring;
            // Must run before Files is enumerated below, or the two lists stay empty.
            _engineLibrary.GetFilesFromDataBase();
            foreach (IEngineExcitationFile file in _engineLibrary.Files)
            {
                // Matching is exact and case-sensitive; entries whose FiringType is neither string
                // go into neither list and never appear in the grid.
                if (file.FiringType == "NORMAL FIRING")
                {
                    _normalFiringFiles.Add(file);
                }
                else if (file.FiringType == "MISFIRING")
                {
                    _misFiringFiles.Add(file);
                }
            }            
            // The designer sets neither radio button as checked, so at first the path box and the
            // grid are both enabled and the grid already shows the list for the requested firing
            // type.
            engineExcitationFileBindingSource.DataSource = GetExcitationFiles();
        }

        /// <summary>
        /// Output read by the caller after the dialog closes with OK: a validated disk path, a
        /// temporary file exported from the library, or an empty string after Clear.
        /// </summary>
        public string FileName { get; set; }
        #endregion

        #region 窗体方法     
        /// <summary>
        /// get excitation files from library
        /// </summary>
        /// <returns></returns>
        private List<IEngineExcitationFile> GetExcitationFiles()
        {
            // Returns the stored list itself rather than a copy, so the binding source works on
            // the constructor's list.
            if (this._isNormalFiring == true)
            {
                return this._normalFiringFiles;
            }
            else
            {
                return this._misFiringFiles;
            }
        }

        private void radioBtnFromFile_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when the button is unchecked; that case is left to the
            // other radio button's handler.
            if (!radioBtnFromFile.Checked)
            {
                return;
            }
            txtFilePath.Enabled = true;
            btnSelectFile.Enabled = true;
            dgvExcitationLibrary.Enabled = false;
            // Unbinding empties the grid, so BindingSource.Current is null while file mode is
            // active.
            engineExcitationFileBindingSource.DataSource = null;
        }

        private void btnRadioLibrary_CheckedChanged(object sender, EventArgs e)
        {
            // Set before the unchecked guard so the example buttons come back on when Library is
            // unchecked, not only go off when it is checked.
            this.btnExample.Enabled = !this.btnRadioLibrary.Checked;
            this.btnPressureExample.Enabled = !this.btnRadioLibrary.Checked;
            if (!btnRadioLibrary.Checked)
            {
                return;
            }
            txtFilePath.Enabled = false;
            btnSelectFile.Enabled = false;
            dgvExcitationLibrary.Enabled = true;
            engineExcitationFileBindingSource.DataSource = GetExcitationFiles();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Closes with OK but an empty path, which lets the caller tell clearing apart from
            // Cancel.
            FileName = string.Empty;
            DialogResult = DialogResult.OK;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            bool isSuccess = true;
            // Path-box state decides the branch; before either radio is used both inputs are
            // enabled, and this first branch wins.
            if (txtFilePath.Enabled)
            {
                string fPath = txtFilePath.Text;
                if (!File.Exists(fPath))
                {
                    MessageBox.Show(string.Format("The file: {0} does not exist.", fPath), "Excitation Library", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returns without setting DialogResult, so the dialog stays open for another
                    // try.
                    return;
                }

                //n1.98.0018: add check for file
                ToolUtility.SupportedExciationFileFormat.Clear();
                // The shared format list is cleared and refilled before every check so it holds
                // exactly these five readers; the last one depends on this dialog's firing flag.
                ToolUtility.SupportedExciationFileFormat.Add(new WorkflowManager.Models.MANBWExcitationFile());
                ToolUtility.SupportedExciationFileFormat.Add(new WorkflowManager.Models.NauticusExcitationFile());
                ToolUtility.SupportedExciationFileFormat.Add(new WorkflowManager.Models.MeasuredExcitationFile());
                ToolUtility.SupportedExciationFileFormat.Add(new WorkflowManager.Models.WartsilaSwitzerlandExcitationFile());
                ToolUtility.SupportedExciationFileFormat.Add(new MANBw4StrokeExcitaitionFile(_isNormalFiring));
                // On a failed check isSuccess turns false and the dialog stays open with FileName
                // unchanged.
                if (!ToolUtility.CheckExcitationFile(fPath))
                {
                    isSuccess = false;
                }
                else
                {
                    FileName = fPath;
                }
            }
            else if (dgvExcitationLibrary.Enabled)
            {
                // If no row is current, or the export below returns null, FileName keeps its
                // previous value and the dialog still closes with OK.
                IEngineExcitationFile selectedFile = engineExcitationFileBindingSource.Current as IEngineExcitationFile;

                if (selectedFile != null)
                {
                    try
                    {
                        byte[] data = _engineLibrary.ExportNauticusByteContent(selectedFile);
                        if (data != null)
                        {
                            // Bytes are decoded with the system default code page, then written
                            // back through StreamWriter's default UTF-8 encoding.
                            string contentStr = Encoding.Default.GetString(data);

                            // Named after the entry's ID, so picking the same library entry again
                            // overwrites the same temporary file.
                            string filePath = Path.Combine(Path.GetTempPath(), selectedFile.ID + ".txt");
                            using (StreamWriter sw = new StreamWriter(filePath))
                            {
                                sw.Write(contentStr);
                            }
                            FileName = filePath;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any failure while exporting or writing keeps the dialog open.
                        MessageBox.Show("Failed to load excitation file from library.\r\n" + ex.Message, "Excitation Library", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            if (isSuccess)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.RestoreDirectory = true;
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                Util.UnlockOpenFileDialog(openFileDialog);
                txtFilePath.Text = openFileDialog.FileName;
            } 
        }

        private void btnExample_Click(object sender, EventArgs e)
        {
            // Returns early in library mode; these buttons are also disabled there by the Library
            // radio handler.
            if (!this.txtFilePath.Enabled)
            {
                return;
            }

            string fileName = "Nauticus Normal Firing Format.txt";
            string content = string.Empty;
            if (this._isNormalFiring == true)
            {
                content = Resources.normal_converted;
            }
            else
            {
                fileName = "Nauticus Misfiring Format.txt";
                content = Resources.misfiring_converted;
            }
            // Writing the example also puts its path in the path box, so pressing OK afterwards
            // validates the example file itself.
            this.ShowExampleInNotepad(fileName, content);
        }

        private void btnPressureExample_Click(object sender, EventArgs e)
        {
            if (!this.txtFilePath.Enabled)
            {
                return;
            }

            // Defaults are set for normal firing and replaced in the misfiring branch.
            string fileName = "Nauticus cylinder pressure -normal.txt";
            string content = string.Empty;
            if (this._isNormalFiring == true)
            {
                content = Resources.Nauticus_cylinder_pressure__normal;
            }
            else
            {
                fileName = "Nauticus cylinder pressure -misfiring.txt";
                content = Resources.Nauticus_cylinder_pressure__misfiring;
            }
            this.ShowExampleInNotepad(fileName, content);
        }
        #endregion

        /// <summary>
        /// show example file for user in notepad
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="content"></param>
        private void ShowExampleInNotepad(string fileName, string content)
        {
            string filePath = Path.Combine(Path.GetTempPath(), fileName);
            // An existing read-only copy would make File.Delete fail, so it is made writable
            // first.
            if (File.Exists(filePath))
            {
                FileVisitor.MakeFileWritable(filePath);
                File.Delete(filePath);
            }
            File.WriteAllText(filePath, content);
            this.txtFilePath.Text = filePath;
            // Notepad is started as a separate process and the dialog does not wait for it.
            Process.Start("notepad.exe", filePath);
        }
    }
}
