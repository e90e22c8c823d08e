/*
 * Hosts the editor tabs for rulebases, tables, interfaces and task models, and routes the
 * application and revision commands to project actions on the Registry it borrows from
 * browserControl. Creating or opening a project first clears every tab and unloads every manager
 * through UnloadAll, then builds or loads the project and refreshes the revision view and browser.
 * Each tab is named from a kind prefix plus its tab text, so opening the same item again selects
 * the existing tab instead of adding a second one. Switching between two task view tabs deselects
 * the old session and saves changes before the new tab selects its session and redraws. The
 * command bindings exist only after InitDiagramCommands has run, and the revision handlers need
 * InitializeRevisionViewModel to have set the DataContext.
 */
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.RuleDiagram.Controls.Revisions;
using GALDALOR.ShipRules.RuleDiagram.Controls.Utilities;
using GALDALOR.ShipRules.RuleDiagram.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for DiagramMainControl.xaml
    /// </summary>
    public partial class DiagramMainControl : UserControl
    {
        /// <summary>
        /// Binds the standard New, Open and Save commands so their usual key gestures reach this
        /// control. ListRules is the only binding here with a can-execute handler, so it stays
        /// disabled until a rulebase is loaded.
        /// </summary>
        public void InitDiagramCommands()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.New, NewExecuted));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, OpenExecuted));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, SaveExecuted));

            CommandBindings.Add(new CommandBinding(RevisionCommands.AddRevision, AddRevision));
            CommandBindings.Add(new CommandBinding(RevisionCommands.EditCurrent, EditCurrentRevision));
            CommandBindings.Add(new CommandBinding(RevisionCommands.RemoveCurrent, RemoveCurrentRevision));

            CommandBindings.Add(new CommandBinding(RulebaseCommands.ListRules, ListAllRules, CanListAllRules));
        }

        private void NewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // A save dialog is used because the project file is created rather than picked. If the
            // dialog is cancelled nothing is unloaded or changed.
            SaveFileDialog dlg = new SaveFileDialog()
            {
                AddExtension = true,
                DefaultExt = "ruleproj",
                Filter = "Rule project files (*.ruleproj, *.table)|*.ruleproj",
            };

            // Starts the dialog in the current project's folder when a project is open; otherwise
            // the dialog's default folder is used.
            if (Registry.RuleProjectManager.CurrentProject != null)
            {
                dlg.InitialDirectory = Registry.RuleProjectManager.CurrentProject.ProjectDirectory;
            }

            if (dlg.ShowDialog() == true)
            {
                string filename = dlg.FileName;
                // The file name without extension becomes the project name, e.g.
                // "C:\Work\Hull.ruleproj" gives "Hull".
                string name = Path.GetFileNameWithoutExtension(filename);
                UnloadAll();
                // Create a new project
                var ruleProject = Registry.RuleProjectManager.NewProject(name, filename);
                // The code generation targets are relative paths joined with the platform
                // separator, e.g. "CodeGen\Rules\CSharp" on Windows.
                ruleProject.SetRbCSharpTarget("CodeGen" + Path.DirectorySeparatorChar + "Rules" + Path.DirectorySeparatorChar + "CSharp");
                ruleProject.SetRbCPlusPlusTarget("CodeGen" + Path.DirectorySeparatorChar + "Rules" + Path.DirectorySeparatorChar + "Cpp");
                ruleProject.SetIfCSharpTarget("CodeGen" + Path.DirectorySeparatorChar + "Interfaces" + Path.DirectorySeparatorChar + "CSharp");
                ruleProject.SetIfCPlusPlusTarget("CodeGen" + Path.DirectorySeparatorChar + "Interfaces" + Path.DirectorySeparatorChar + "Cpp");
                ruleProject.SetGeneralNamespace("Temp.Namespace");
                Registry.UpdateMRUProjects(filename);
                // Writes the current project's XML straight to the chosen file, so the project
                // exists on disk as soon as it is created.
                File.WriteAllText(filename, Registry.RuleProjectManager.CurrentProject.ProjectXML.OuterXml);

            }

        }


        private void OpenExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog()
            {
                AddExtension = true,
                DefaultExt = "ruleproj",
                Filter = "Rule project files (*.ruleproj, *.table)|*.ruleproj",
            };

            if (Registry.RuleProjectManager.CurrentProject != null)
            {
                dlg.InitialDirectory = Registry.RuleProjectManager.CurrentProject.ProjectDirectory;
            }

            if (dlg.ShowDialog() == true)
            {
                // Keeps the previous override cursor so it can be restored on both the cancel
                // return and the normal end of the open.
                Cursor cursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;

                // Save the current project if required
                if (MessageBox.Show("Do you want to save changes?", "Save Changes", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    MessageBoxResult result;
                    // If saving ends with Cancel, the open is abandoned before anything is
                    // unloaded, so the old project stays intact. Answering No to the prompt skips
                    // saving entirely.
                    Registry.SaveAllChanges(false, out result, true);
                    if (result == MessageBoxResult.Cancel)
                    {
                        Mouse.OverrideCursor = cursor;
                        return;
                    }
                }
                string filename = dlg.FileName;
                // The order matters. OpenProject sets CurrentProject, which the revision manager
                // needs for its directory and name. After that the revision view, the browser and
                // the title are refreshed from the new state.
                UnloadAll();
                // Open the new project
                Registry.RuleProjectManager.OpenProject(filename);
                Registry.LoadAllRulebasesTablesAndInterfaces();
                Registry.RevisionManager.SetCurrentProject(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, Registry.RuleProjectManager.CurrentProject.Name);
                _revisionViewModel.UpdateRevisionView();

                Registry.UpdateMRUProjects(filename);
                browserControl.BindData();
                Application.Current.MainWindow.Title = "Contoso Rule Editor: " + filename;
                // Resets the script window count that CanSaveExecuted checks, since the old
                // project's script windows no longer count.
                EditScript.WindowCount = 0;
                Mouse.OverrideCursor = cursor;
            }

        }

        /// <summary>
        /// Clears the tabs first, then unloads rulebases, tables, interfaces and task models, and
        /// finally calls Registry.NewInstance, leaving no editor attached to the old content.
        /// </summary>
        private void UnloadAll()
        {
            mainTabControl.Items.Clear();
            Registry.RulebaseManager.UnloadAllRulebases();
            Registry.RuleTableManager.UnloadAllTables();
            Registry.RuleInterfaceManager.UnloadAllInterfaces();
            Registry.TaskModelManager.UnloadAllTaskModels();
            Registry.NewInstance();
        }


        /// <summary>
        /// NotifySave runs first so each task view pushes its edits and the settings are stored
        /// before SaveAllChanges writes the project. The save result is not used here.
        /// </summary>
        private void SaveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            NotifySave();
            MessageBoxResult result;
            Registry.SaveAllChanges(false, out result, true);
        }

        /// <summary>
        /// Disables saving while EditScript.WindowCount reports any open script window, e.g. a
        /// count of 1 gives false.
        /// </summary>
        private void CanSaveExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            if (EditScript.WindowCount > 0)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }

        private void CanListAllRules(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Registry.RulebaseManager.Rulebases.Count > 0;
        }

        /// <summary>
        /// Writes a report of the loaded rulebases to a user-chosen file, starting in the Documents
        /// folder.
        /// </summary>
        private void ListAllRules(object sender, ExecutedRoutedEventArgs e)
        {
            // Configure save file dialog box
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            dlg.Filter = "HTML file |*.html|CSV file |*.csv|All Files (*.*)|*.*";
            // FilterIndex is 1-based, so 1 selects the first pair in the filter string, the HTML
            // entry.
            dlg.FilterIndex = 1; // default file-type: HTML-file
            if (dlg.ShowDialog() == true)
            {
                Registry.GenerateRulebaseReport(dlg.FileName, true);
            }
        }

        private void AddRevision(object sender, ExecutedRoutedEventArgs e)
        {
            // DataContext must already be the RevisionViewModel set by
            // InitializeRevisionViewModel; any other value makes this cast throw.
            var viewModel = (RevisionViewModel)DataContext;

            var revision = new RevisionWindow(viewModel.GetAllRevisionsFromLoadedRulebases(), viewModel.GetAllRevisionsFromLoadedTaskModels());
            if (revision.ShowDialog() == true)
            {
                // A false result is reported as a duplicate revision name.
                if (!viewModel.TryAddRevision(revision.Revision))
                {
                    MessageBox.Show("Revision with given name already exists.", "Revision already exists", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }


        private void EditCurrentRevision(object sender, ExecutedRoutedEventArgs e)
        {
            var viewModel = (RevisionViewModel)DataContext;

            // Pass selected revision to clone it.
            var revision = new RevisionWindow(viewModel.SelectedRevision, viewModel.GetAllRevisionsFromLoadedRulebases(), viewModel.GetAllRevisionsFromLoadedTaskModels());
            if (revision.ShowDialog() == true)
            {
                if (!viewModel.TryUpdateRevision(revision.Revision))
                {
                    MessageBox.Show("Could not update.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }


        private void RemoveCurrentRevision(object sender, ExecutedRoutedEventArgs e)
        {
            var viewModel = (RevisionViewModel)DataContext;
            // Acts only when the command parameter is a RevisionItemView and the user confirms. A
            // null or different parameter does nothing.
            if (e.Parameter != null)
            {
                var itemView = e.Parameter as RevisionItemView;
                if (itemView != null && MessageBox.Show($"Do you really want to remove \"{itemView.Item.RevisionDescription}\" revision?", "Confirm deletion", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    viewModel.TryRemoveRevision(itemView);
                }
            }
        }

        public RuleProject CurrentProject { get; set; }
        /// <summary>
        /// Read from browserControl on every access, so the tabs and the browser always share one
        /// Registry instance.
        /// </summary>
        public Registry Registry
        {
            get
            {
                return browserControl.Registry;
            }
        }

        private RevisionViewModel _revisionViewModel;

        /// <summary>
        /// Must run before the revision command handlers, which cast DataContext, and before
        /// OpenExecuted, which calls _revisionViewModel.
        /// </summary>
        private void InitializeRevisionViewModel()
        {
            _revisionViewModel = new RevisionViewModel(Registry);

            DataContext = _revisionViewModel;
        }

        public void AddTableTabNew(string tabText, string fileName)
        {
            // Tab text beginning with "<Error>" is ignored, so no tab is opened for such an entry.
            if (tabText.StartsWith("<Error>"))
            {
                return;
            }
            string name = "TabTable" + tabText;

            // An existing tab with the same name is selected by the lookup and the method returns
            // without building a second editor.
            if (SelectTabFromItemId(name) != null)
            {
                return;
            }

            TabItem item = AddTab(tabText);
            item.Name = name;

            // The tab item is created before this lookup. If no table matches the file, the item
            // is never added to the tab control.
            var table = Registry.GetTableFromFilename(fileName);
            if (table != null)
            {
                if (table.ExpressionSyntax != ExpressionType.JavaScript)
                {
                    MessageBoxResult convertResult =
                    System.Windows.MessageBox.Show("This rulebase will be converted to JavaScript format! \nDo you want to continue?",
                    "Convert to Javascript format ?", MessageBoxButton.YesNo, MessageBoxImage.Information);

                    // On Yes the table is converted and saved to the project directory combined
                    // with fileName. A failed save only shows the message, and the tab still
                    // opens. On No the table opens in its current syntax.
                    if (convertResult == MessageBoxResult.Yes)
                    {
                        table.ConvertTo(ExpressionType.JavaScript);
                        if (!table.SaveAsXML(Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, fileName), out string message))
                        {
                            MessageBox.Show(message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
              
                    }
                }
                TableEditorControl tableEditor = new TableEditorControl() { TableFile = fileName, ProjectDirectory = Registry.RuleProjectManager.CurrentProject.ProjectDirectory, Table = table };
                item.Content = tableEditor;
                // Count before Add is the index the new item will get, e.g. three open tabs put
                // the new one at index 3, which is then selected.
                int index = mainTabControl.Items.Count;
                mainTabControl.Items.Add(item);
                mainTabControl.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Unlike the table and rule tabs, no null check is made on the interface lookup. The tab
        /// is always added, and GenerateDiagram runs after the view is set as the tab content.
        /// </summary>
        public void AddInterfaceTab(string tabText, string fileName)
        {
            string name = "TabInterface" + tabText;

            if (SelectTabFromItemId(name) != null)
            {
                return;
            }

            TabItem item = AddTab(tabText);
            item.Name = name;

            DataTypesControl diagramView = new DataTypesControl()
            {
                RuleInterface = Registry.GetInterfaceFromFilename(fileName),
                Registry = Registry
            };

            item.Content = diagramView;
            diagramView.GenerateDiagram();

            int index = mainTabControl.Items.Count;
            mainTabControl.Items.Add(item);
            mainTabControl.SelectedIndex = index;
        }

        /// <summary>
        /// Does a linear search by exact Name and selects any match as a side effect, so callers
        /// that return early still bring that tab to the front. Returns null when no tab has the
        /// name.
        /// </summary>
        private TabItem SelectTabFromItemId(string tabName)
        {

            foreach (TabItem tabItem in mainTabControl.Items)
            {
                if (tabItem.Name == tabName)
                {
                    mainTabControl.SelectedItem = tabItem;
                    return tabItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Disposes every tab content that implements IDisposable. The tabs themselves stay in the
        /// tab control.
        /// </summary>
        public void NotifyClosing()
        {
            Cursor = Cursors.Wait;
            foreach (TabItem tabItem in mainTabControl.Items)
            {
                if (tabItem.Content is IDisposable)
                {
                    (tabItem.Content as IDisposable).Dispose();
                }
            }
        }

        /// <summary>
        /// Calls Handle_Save on every task view tab, then stores the application settings.
        /// </summary>
        private void NotifySave()
        {
            foreach (TabItem tabItem in mainTabControl.Items)
            {
                if (tabItem != null)
                {
                    TaskViewControl taskCtrl = tabItem.Content as TaskViewControl;
                    if (taskCtrl != null)
                    {
                        taskCtrl.Handle_Save();
                    }
                }
            }
            Controls.Properties.Settings.Default.Save();
        }

        public void AddRuleTab(string tabText, string fileName)
        {
            // Any exception while building the tab is written to the console, with its inner
            // message when there is one, and is then swallowed. A failed load therefore leaves no
            // tab and no error dialog.
            try
            {
                string name = "TabRuleBase" + tabText;

                if (SelectTabFromItemId(name) != null)
                {
                    return;
                }

                TabItem item = AddTab(tabText);
                item.Name = name;

                EditRuleControl editRule = new EditRuleControl() { Rulebase = Registry.GetRulebaseFromFilename(fileName) };

                // An unknown rulebase file returns here before the prepared tab item is added.
                if (editRule.Rulebase == null)
                {
                    return;
                }
                
                if (editRule.Rulebase.RulebaseExpressionSyntax != ExpressionType.JavaScript)
                {
                    MessageBoxResult convertResult =
                    MessageBox.Show("This rulebase will be converted to JavaScript format! \nDo you want to continue?",
                    "Convert to Javascript format ?", MessageBoxButton.YesNo, MessageBoxImage.Information);

                    if (convertResult == MessageBoxResult.Yes)
                    {
                        editRule.Rulebase.ConvertTo(ExpressionType.JavaScript);                      
                        // The rulebase saves through its own Save, while the table branch in
                        // AddTableTabNew passes an explicit path to SaveAsXML.
                        if (!editRule.Rulebase.Save(out string message))
                        {
                            MessageBox.Show(message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }

                    }
                }
                // The manager and content are set before UpdateListView, so the list is filled
                // while the editor is already in its tab.
                editRule.RuleBaseManager = Registry.RulebaseManager;
                item.Content = editRule;
                editRule.UpdateListView();
                int index = mainTabControl.Items.Count;
                mainTabControl.Items.Add(item);
                mainTabControl.SelectedIndex = index;
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
                if(e.InnerException != null)
                {
                    Console.WriteLine(e.InnerException.Message);
                }
            }
        }

        private TabItem AddTab(string tabText)
        {
            var tabItem = new TabItem();

            // TryFindResource returns null when "TabStyle" is not found, which leaves the tab with
            // its default style.
            tabItem.Style = (Style)TryFindResource("TabStyle");

            var header = new TextBlock { Text = tabText + "   " };
            tabItem.Header = header;

            return tabItem;
        }

        /// <summary>
        /// Expects the event source to be a Button inside a tab header. Walks up to the owning
        /// TabItem, disposes its content if it is disposable, then removes the tab.
        /// </summary>
        private void BtnCloseClick(object sender, RoutedEventArgs e)
        {

            Button btn = (Button)e.Source;
            TabItem tab = GetParentTabItem(btn);
            IDisposable tc = tab.Content as IDisposable;
            if (tc != null)
            {
                tc.Dispose();
            }
            mainTabControl.Items.Remove(tab);
        }


        /// <summary>
        /// Walks up the visual tree recursively until it finds a TabItem. It returns null once it
        /// passes the root, where GetParent yields null.
        /// </summary>
        private TabItem GetParentTabItem(DependencyObject child)
        {
            if (child == null) return null;

            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject is TabItem)
                return (TabItem)parentObject;
            else
                return GetParentTabItem(parentObject);
        }

        public void AddTaskTab(string tabText, string fileName, string scriptFileName)
        {
            string name = "TabTaskmodel" + tabText;

            // If the task model is already open, only its script file and session are switched and
            // no new tab is added.
            TabItem item = SelectTabFromItemId(name);
            if (item != null)
            {
                TaskViewControl taskView = (TaskViewControl)item.Content;
                taskView.CurrentScriptFileName = scriptFileName;
                taskView.SelectSessionByFileName(scriptFileName);
                return;
            }

            item = AddTab(tabText);
            item.Name = name;

            TaskViewControl diagramView = new TaskViewControl() { MainControl = this };

            TaskDiagramModel diagramModel = Registry.GetTaskModelFromFilename(fileName);
            // When the Registry has no model for the file, a new one is registered with the task
            // model manager and given a root ModelView of size M, so the view always gets a model.
            if (diagramModel == null)
            {
                diagramModel = new TaskDiagramModel() { FilePath = fileName };
                Registry.TaskModelManager.DiagramModels.Add(diagramModel);          
                diagramModel.RootModelView = new ModelView(diagramModel, ModelView.EnumModelViewSize.M);
            }

            diagramView.Registry = this.Registry;
            diagramView.ModelView = diagramModel.RootModelView;
            item.Content = diagramView;
            // Set before the tab is selected because MainTabControlSelectionChanged reads
            // CurrentScriptFileName when a task view tab becomes selected.
            diagramView.CurrentScriptFileName = scriptFileName;

            int index = mainTabControl.Items.Count;
            mainTabControl.Items.Add(item);
            mainTabControl.SelectedIndex = index;

            diagramView.UpdateRevisionControls();
        }

        public void TreeItemTagChanged(string item, string newTag)
        {
            this.browserControl.TreeItemTagChanged(item, newTag);
        }

        private void MainTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Events whose first added item is not a TabItem are ignored, so only real tab
            // switches reach the session logic below.
            if (e.AddedItems.Count <= 0) return;
            if (!(e.AddedItems[0] is TabItem))
                return; // User clicked on the tab context menu.

            var cursor = Cursor;

            try
            {
                TabItem newTabItem = (TabItem)e.AddedItems[0];
                TaskViewControl oldTaskCtrl = null;
                TaskViewControl newTaskCtrl = newTabItem.Content as TaskViewControl;

                if (e.RemovedItems.Count > 0)
                {
                    oldTaskCtrl = ((TabItem)e.RemovedItems[0]).Content as TaskViewControl;
                }

                // The wait cursor is shown only when a task view tab is being left or entered. The
                // finally block restores the earlier cursor either way.
                if (oldTaskCtrl != null || newTaskCtrl!=null)
                {
                    Cursor = Cursors.Wait;
                }

                if (oldTaskCtrl != null)
                {
                    if (newTaskCtrl != null)
                    {
                        // Moving from one task view to a different one deselects the old session
                        // and saves all changes. Reselecting the same control leaves the old
                        // session untouched.
                        if (oldTaskCtrl != newTaskCtrl)
                        {
                            oldTaskCtrl.UnSelectSession();

                            MessageBoxResult result;
                            Registry.SaveAllChanges(true, out result, false);
                        }
                    }
                    else
                    {
                        // Leaving a task view for another tab kind only deselects its session,
                        // without saving.
                        oldTaskCtrl.UnSelectSession();
                    }
                }

                // Any task view that becomes selected reselects its current script session and
                // regenerates its diagram.
                if (newTaskCtrl != null)
                {
                    newTaskCtrl.SelectSessionByFileName(newTaskCtrl.CurrentScriptFileName);
                    newTaskCtrl.GenerateDiagram();
                }
            }
            finally
            {
                Cursor = cursor;
            }
        }

        public bool ToolBarVisible
        {
            get
            {
                return toolBar.Visibility == Visibility.Visible;
            }

            set
            {
                // A false value collapses the toolbar, so it takes no layout space; the getter
                // reports true only for Visible.
                toolBar.Visibility = value? Visibility.Visible : Visibility.Collapsed;
            }
        }
        
    }
}
