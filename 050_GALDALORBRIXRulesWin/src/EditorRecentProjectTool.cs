/*
 * Shows the most recently used rule project files in a grid and lets the user create, open, load,
 * delete or save a project under a new name. BindData copies the registry's MRU path list into a
 * one-column DataTable, which reaches the grid through the BindingSource. CurrentMRUProject reads
 * the selected row's path back out. Every load goes through LoadProject(string), which asks to
 * save pending changes, unloads rulebases, tables and interfaces, opens the file, updates the MRU
 * list and raises ProjectChanged.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Win.Properties;

namespace GALDALOR.BRIX.Rules.Win
{
    public partial class EditorRecentProjectTool : UserControl
    {
        /// <summary>
        /// The DataTable column and the grid column's DataPropertyName both use this name, so they
        /// must match or the grid shows empty cells.
        /// </summary>
        private const string FilenamePropertyName = "FileName";

        /// <summary>
        /// Raised only after LoadProject(string) has opened a project, and always with a null
        /// sender.
        /// </summary>
        public event EventHandler ProjectChanged;

        public EditorRecentProjectTool()
        {
            InitializeComponent();
            // Every toolbar button is dispatched from this single ItemClicked handler, which
            // compares the clicked item against each button field.
            toolStripProjects.ItemClicked += toolStripProjects_ItemClicked;
            dataGridViewProjects.DoubleClick += dataGridViewProjects_DoubleClick;
            // Turning off auto-generation keeps the grid to the one designer column, which is
            // bound to the DataTable by name.
            dataGridViewProjects.AutoGenerateColumns = false;
            ColumnFileName.DataPropertyName = FilenamePropertyName;
            _registry = Registry.GetInstance();
            _manager = _registry.RuleProjectManager;            
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skipping this in the designer keeps the registry and file system from being touched
            // at design time.
            if (DesignMode == false)
            {
                BindData();
            
                //Open a project if one is not already opened. Priority: 
                    //command line source file name, 
                    //registry recent MRU, 
                    //none
                if (_registry.RuleProjectManager.CurrentProject == null)
                {
                    if (!String.IsNullOrEmpty(_registry.CommandLineRuleProjectFile))
                    {
                        LoadProject(_registry.CommandLineRuleProjectFile);
                    }
                    else
                    {
                        var mru = _registry.GetMRUProjects();
                        // With a null or empty MRU list, nothing is opened; otherwise element 0 is
                        // treated as the most recent entry.
                        if (mru != null && mru.Length > 0)
                        {
                            LoadProject(mru[0]);
                        }
                    }
                }

            }
        }

        private void toolStripProjects_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == toolStripButtonNew)
            {
                NewProject();
            }
            else if (e.ClickedItem == toolStripButtonOpen)
            {
                OpenProject();
            }
            else if (e.ClickedItem == toolStripButtonLoad)
            {
                LoadProject();
            }
            else if (e.ClickedItem == toolStripButtonDelete)
            {
                DeleteProject();
            }
            else if (e.ClickedItem == toolStripButtonSaveAs)
            {
                SaveProjectAs();
            }
        }

        /// <summary>
        /// A double-click on a row does the same as the Load Project button.
        /// </summary>
        void dataGridViewProjects_DoubleClick(object sender, EventArgs e)
        {
            LoadProject();
        }

        RuleProjectManager _manager;
        string[] _mruProjects;
        Registry _registry;

        /// <summary>
        /// Returns without a dialog when no project is open. The file path is the chosen location
        /// joined with the project name, whose extension is replaced. For example, location C:\P
        /// and name Alpha.v2 give C:\P\Alpha.ruleproj.
        /// </summary>
        private void SaveProjectAs()
        {
            //Save current project under new name and directory

            var man = _registry.RuleProjectManager;
            if (man.CurrentProject == null)
                return;
            
            var win = new NewProjectDialog();
            win.Text = "Save Project";
            win.ProjectName = man.CurrentProject.Name;
            if (win.ShowDialog() == DialogResult.OK)
            {
                if (!System.IO.Directory.Exists(win.ProjectLocation))
                {
                    var msg = "The specified directory " + win.ProjectLocation + " does not exist. Do you want to create it?";
                    // Declining to create the directory abandons the save entirely.
                    if (System.Windows.Forms.MessageBox.Show(msg, "Invalid Directory", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK)
                        return;
                    System.IO.Directory.CreateDirectory(win.ProjectLocation);
                }
                var file = System.IO.Path.Combine(win.ProjectLocation, System.IO.Path.ChangeExtension(win.ProjectName, ".ruleproj"));
                man.CurrentProject.SaveProjectAs(win.ProjectName, file);
                // The MRU list is updated first so that the BindData call below re-reads it and
                // shows the new file.
                _registry.UpdateMRUProjects(file);
                BindData(); 
            }          
        }

        /// <summary>
        /// Deletes the selected project file from disk after a Yes/No confirmation. Only
        /// UnauthorizedAccessException is caught and reported; any other exception from File.Delete
        /// propagates to the caller.
        /// </summary>
        private void DeleteProject()
        {
            var path = CurrentMRUProject;
            // Rows whose file is missing, or an empty list, make this a silent no-op.
            if (path != null && System.IO.File.Exists(path))
            {
                
                if (System.Windows.Forms.MessageBox.Show("Delete rule project?", "Confirm", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        System.IO.File.Delete(path);
                        
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        System.Windows.Forms.MessageBox.Show("Cannot delete rule project: " + e.Message, "Delete Project Failed", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    BindData();
                }
            }
        }

        private void LoadProject()
        {
            var path = CurrentMRUProject;
            // A missing file is skipped without a message; rebinding afterwards picks up the MRU
            // order changed by the load.
            if (path != null && System.IO.File.Exists(path))
            {
                LoadProject(path);
                BindData();
            }            
        }

        /// <summary>
        /// The save prompt comes first so that Cancel leaves the current project fully loaded.
        /// Unloading happens before OpenProject so items from the old project do not mix with the
        /// new one.
        /// </summary>
        private void LoadProject(string path)
        {
            DialogResult result;
            _registry.SaveAllChanges(true, out result);
            if (result == DialogResult.Cancel)
                return;

            _registry.RulebaseManager.UnloadAllRulebases();
            _registry.RuleTableManager.UnloadAllTables();
            _registry.RuleInterfaceManager.UnloadAllInterfaces();

            var man = _registry.RuleProjectManager;
            man.OpenProject(path);
           
            _registry.UpdateMRUProjects(path);
            _registry.LoadAllRulebasesTablesAndInterfaces();
            // Subscribers receive a fresh EventArgs and a null sender, not this control.
            OnProjectChanged(new EventArgs());
        }

        private void OpenProject()
        {
            var open = new OpenFileDialog();
            open.Filter = "Rule projects (*.ruleproj)|*.ruleproj"; 
            // The filter and CheckFileExists mean only an existing file with the .ruleproj
            // extension can be returned.
            open.CheckFileExists = true;
            if (open.ShowDialog() == DialogResult.OK)
            {
                LoadProject(open.FileName);        
                BindData();
            }
        }

       /// <summary>
       /// The missing directory is created before the save-changes prompt, so cancelling that
       /// prompt can still leave a new empty directory behind.
       /// </summary>
       private void NewProject()
       {
           var win = new NewProjectDialog();
           if (win.ShowDialog() == DialogResult.OK)
           {
               if (!System.IO.Directory.Exists(win.ProjectLocation))
               {
                   var msg = "The specified directory " + win.ProjectLocation + " does not exist. Do you want to create it?";
                   if (System.Windows.Forms.MessageBox.Show(msg, "Invalid Directory", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK)
                       return;

                   System.IO.Directory.CreateDirectory(win.ProjectLocation);
               }

               DialogResult result;
               _registry.SaveAllChanges(true, out result);
               if (result == DialogResult.Cancel)
                   return;

               _registry.RulebaseManager.UnloadAllRulebases();
               _registry.RuleTableManager.UnloadAllTables();
               _registry.RuleInterfaceManager.UnloadAllInterfaces();

               var file = System.IO.Path.Combine(win.ProjectLocation, System.IO.Path.ChangeExtension(win.ProjectName, ".ruleproj"));
               var man = _registry.RuleProjectManager;
               var project = man.NewProject(win.ProjectName, file);
               // Code generation targets are relative paths built with the platform separator,
               // such as CodeGen\Rules\CSharp on Windows.
               project.SetRbCSharpTarget(@"CodeGen" + System.IO.Path.DirectorySeparatorChar + @"Rules" + System.IO.Path.DirectorySeparatorChar + @"CSharp");
               project.SetRbCPlusPlusTarget(@"CodeGen" + System.IO.Path.DirectorySeparatorChar + @"Rules" + System.IO.Path.DirectorySeparatorChar + @"Cpp");
               project.SetIfCSharpTarget(@"CodeGen" + System.IO.Path.DirectorySeparatorChar + @"Interfaces" + System.IO.Path.DirectorySeparatorChar + @"CSharp");
               project.SetIfCPlusPlusTarget(@"CodeGen" + System.IO.Path.DirectorySeparatorChar + @"Interfaces" + System.IO.Path.DirectorySeparatorChar + @"Cpp");
               project.SetGeneralNamespace("Temp.Namespace");
               _registry.UpdateMRUProjects(file);
               // The new project is written straight from its XML. Unlike LoadProject, this path
               // does not raise ProjectChanged.
               System.IO.File.WriteAllText(file, man.CurrentProject.ProjectXML.OuterXml);
               BindData();
           }
       }

       /// <summary>
       /// Builds a new DataSet on every call. If the registry returns null, the grid keeps its
       /// previous binding and the button states are not refreshed.
       /// </summary>
       private void BindData()
       {
           _mruProjects = _registry.GetMRUProjects();
           if (_mruProjects != null)
           {
               var data = new DataSet();
               var table = data.Tables.Add("MRU");
               table.Columns.Add(FilenamePropertyName);

               foreach (var mru in _mruProjects)
               {
                   var row = table.NewRow();
                   row[FilenamePropertyName] = mru;
                   table.Rows.Add(row);
               }
               
               bindingSourceMRUProjects.DataSource = table;
               dataGridViewProjects.DataSource = bindingSourceMRUProjects;

               if (bindingSourceMRUProjects.Count > 0)
               {
                   // Setting the position to 0 selects the first, most recent row; on an empty
                   // list Current stays null, so Load and Delete do nothing.
                   bindingSourceMRUProjects.Position = 0;
               }

               UpdateToolStripButtons();
           }
       }

       private void OnProjectChanged(EventArgs args)
       {
           if (ProjectChanged != null)
           {
               ProjectChanged(null, args);
           }
       }

       private void UpdateToolStripButtons()
       {
           // Load and Delete are enabled only when exactly one row is selected, so zero or several
           // selected rows disable both.
           toolStripButtonLoad.Enabled = dataGridViewProjects.SelectedRows.Count == 1;
           toolStripButtonDelete.Enabled = dataGridViewProjects.SelectedRows.Count == 1;
       }

       private string CurrentMRUProject
       {
           get
           {
               // Returns null when the list is empty or not yet bound, because Current is then not
               // a DataRowView.
               var current = bindingSourceMRUProjects.Current as DataRowView;
               if (current == null)
                   return null;
               var value = (string)current.Row[FilenamePropertyName];
               return value;
           }
       }

       private void dataGridViewProjects_SelectionChanged(object sender, EventArgs e)
       {
           // Keeps the Load and Delete buttons in step with every selection change, including
           // those caused by rebinding.
           UpdateToolStripButtons();
       }

       private void toolStripButtonNew_Click(object sender, EventArgs e)
       {

       }


    }
}
