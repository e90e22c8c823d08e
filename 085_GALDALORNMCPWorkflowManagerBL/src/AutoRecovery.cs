/*
 * Periodically saves every calculation listed in a toolbar combo box to its own XML file, then
 * writes an index of those files so a later session can find them. A single shared instance is
 * created on first use, and its constructor starts the timer. Nothing is written until Enabled is
 * true and Folder is non-empty. Each tick rebuilds Files, Save serializes Files to the index,
 * Clear deletes what Files names, and CheckRecoveryFiles reads the index back into RecoveryFiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using System.Xml.Serialization;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.BL.Interface;

namespace GALDALOR.NMCP.WorkflowManager.BL
{
    public class AutoRecovery
    {
        /// <summary>
        /// The constructor is private, so this is the only instance; its timer runs at the timer's
        /// default interval until Interval is assigned.
        /// </summary>
        public static AutoRecovery Current = new AutoRecovery();
        private System.Timers.Timer _timer = new System.Timers.Timer();
        private int _interval;
        public static string DefaultFolder = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery");
        private static string _autoRecoveryMainFileName = "AutoRecoveryMain.xml";

        private AutoRecovery()
        {
            this.Files = new List<AutoRecoveryFile>();
            _timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            this.Start();
        }

        /// <summary>
        /// The timer has no synchronizing object, so this runs on a thread-pool thread.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Returning here leaves the timer running, so a disabled instance keeps ticking.
            if (!Enabled || string.IsNullOrEmpty(Folder)) return;
            // Stopping during the save keeps a slow save from overlapping the next tick; the timer
            // is restarted even after an error.
            _timer.Stop();
            var folder = RecoveryFolder;
            Files.Clear();
            if (ActivatedCalcComboBox != null)
            {
                try
                {
                    var items = new List<ICalculationToolTag>();
                    var combo = ActivatedCalcComboBox.ComboBox;
                    MethodInvoker copyItems = () => { foreach (ICalculationToolTag i in ActivatedCalcComboBox.Items) items.Add(i); };
                    // The items are read on the control's UI thread into a local list, so the
                    // saves below run off that thread.
                    if (combo.InvokeRequired) combo.Invoke(copyItems); else copyItems();
                    foreach (ICalculationToolTag item in items)
                    {
                        var calc = item.Calculation;
                        // For example, project P1 and calculation Shaft give P1_Shaft.xml; two
                        // calculations with the same names share one file.
                        var fileName = calc.ProjectName + "_" + calc.CalculationName + ".xml";
                        var filePath = System.IO.Path.Combine(folder, fileName);
                        AutoRecoveryFile arFile = new AutoRecoveryFile()
                        {
                            Tool = calc.Tool,
                            LastSaved = DateTime.Now,
                            FileName = fileName,
                            FilePath = filePath
                        };
                        item.Save(filePath);
                        Files.Add(arFile);
                    }

                    // If saving any item throws, the index is skipped and the message is shown
                    // instead.
                    Save();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }

            _timer.Start();
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Save()
        {
            var folder = RecoveryFolder;
            // The folder is not created here; if it is missing, nothing is written, and
            // serialization errors are discarded.
            if (System.IO.Directory.Exists(folder))
            {
                var arMainFile = System.IO.Path.Combine(folder, _autoRecoveryMainFileName);
                try
                {
                    GALDALOR.NMCP.Common.Core.ObjectXMLSerializer<List<AutoRecoveryFile>>.Save(Files, arMainFile);
                }
                catch { }
            }
        }

        public void Clear()
        {
            // The timer stays stopped until Start is called or Interval is set, and Files keeps
            // its entries.
            _timer.Stop();
            try
            {
                foreach (var f in Files)
                {
                    if (System.IO.File.Exists(f.FilePath)) System.IO.File.Delete(f.FilePath);
                }

                var arMainFile = System.IO.Path.Combine(RecoveryFolder, _autoRecoveryMainFileName);
                if (System.IO.File.Exists(arMainFile)) System.IO.File.Delete(arMainFile);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns false when the index holds at least one entry, storing that list in
        /// RecoveryFiles; returns true when there is nothing to recover or the index cannot be
        /// read.
        /// </summary>
        public bool CheckRecoveryFiles()
        {
            var arMainFile = System.IO.Path.Combine(RecoveryFolder, _autoRecoveryMainFileName);
            if (System.IO.File.Exists(arMainFile))
            {
                try
                {
                    var list =GALDALOR.NMCP.Common.Core.ObjectXMLSerializer<List<AutoRecoveryFile>>.Load(arMainFile);
                    if (list != null && list.Count > 0)
                    {
                        RecoveryFiles = list;
                        return false;
                    }
                }
                catch { }
            }
            return true;
        }

        public bool Enabled { get; set; }

        public int Interval
        {
            get { return _interval; }
            set
            {
                this._interval = value;
                _timer.Stop();
                try
                {
                    // Interval is in minutes, so 5 gives 300000 ms; zero or negative makes the
                    // timer throw, which is caught and leaves it stopped, and values above 35791
                    // overflow int.
                    _timer.Interval = value * 60 * 1000;
                    _timer.Start();
                }
                catch (Exception)
                {
                }
            }
        }

        public string Folder { get; set; }

        /// <summary>
        /// Folder, or the default folder when Folder does not exist; the calculation files and
        /// the index are written to, deleted from and read from there.
        /// </summary>
        private string RecoveryFolder
        {
            get { return System.IO.Directory.Exists(Folder) ? Folder : DefaultFolder; }
        }

        public List<AutoRecoveryFile> Files { get; set; }

        public List<AutoRecoveryFile> RecoveryFiles { get; set; }

        public ToolStripComboBox ActivatedCalcComboBox { get; set; }
    }

    public class AutoRecoveryFile
    {
        public string Tool { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }

        public DateTime LastSaved { get; set; }

        public AutoRecoveryFile()
        {

        }
    }
}
