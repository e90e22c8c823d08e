/*
 * Builds the main window in code, with the project browser in the left pane of a split and the
 * tabbed views in the right one. Each menu item and each browser action opens a view by passing an
 * action constant to ViewsTool1.AddItem. Project state is read from the Registry singleton, which
 * the menu checks, Save All and closing all go through. When the form loads it opens the Projects
 * view, and closing waits for the user's answer about unsaved changes.
 */
using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// The rule editor window: the project browser on the left, the tabbed views on the right, and
    /// the menus that open the project-wide views. Closing asks to save pending changes.
    /// </summary>
    public class MainForm : Form
    {
        private readonly ProjectBrowserTool _projectBrowserTool;
        private readonly ViewsTool1 _viewsTool;
        private readonly Registry _registry;
        private readonly SplitContainer _split;

        public MainForm()
        {
            // The registry is fetched first, because the menu handlers and
            // CommandLineRuleProjectFile read it.
            _registry = Registry.GetInstance();
            Text = "Brix Rule Editor";
            ClientSize = new System.Drawing.Size(1200, 800);

            _projectBrowserTool = new ProjectBrowserTool { Dock = DockStyle.Fill };
            _viewsTool = new ViewsTool1 { Dock = DockStyle.Fill };
            _split = new SplitContainer { Dock = DockStyle.Fill };
            _split.Panel1.Controls.Add(_projectBrowserTool);
            _split.Panel2.Controls.Add(_viewsTool);
            // Browser actions open views in the same way as the menus, but they pass the browser's
            // sender instead of null.
            _projectBrowserTool.UserAction += projectBrowserTool_UserAction;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            // The Projects view works without an open project, so it skips the check that
            // AddViewItem makes.
            file.DropDownItems.Add("&Projects", null, delegate { _viewsTool.AddItem(null, Constants.ActionTypeProjects); });
            file.DropDownItems.Add("&Save", null, delegate { _viewsTool.SaveActiveTab(); });
            // Save All writes without asking first.
            file.DropDownItems.Add("Save &All", null, delegate { SaveAll(); });
            file.DropDownItems.Add("E&xit", null, delegate { Close(); });
            ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
            AddViewItem(tools, "S&ettings", Constants.ActionTypeSettings);
            AddViewItem(tools, "&Code Generation", Constants.ActionTypeCodeGen);
            AddViewItem(tools, "S&earch", Constants.ActionTypeSearch);
            AddViewItem(tools, "&Test Rule", Constants.ActionTypeTest);
            AddViewItem(tools, "Generate &Report", Constants.ActionTypeGenerateReport);
            AddViewItem(tools, "&Interactive Testing", Constants.ActionTypeInteractiveTesting);
            menu.Items.Add(file);
            menu.Items.Add(tools);

            // The fill split is added first, so the strip and menu that are added after it take
            // their space before it fills the rest.
            Controls.Add(_split);
            Controls.Add(_viewsTool.ViewsToolStrip);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        /// <summary>
        /// The project file named on the command line; the Recent Projects view opens it at start.
        /// </summary>
        public string CommandLineRuleProjectFile
        {
            get { return _registry.CommandLineRuleProjectFile; }
            set { _registry.CommandLineRuleProjectFile = value; }
        }

        private void AddViewItem(ToolStripMenuItem menu, string text, string action)
        {
            // These views work on the open project, so they open only once there is one.
            menu.DropDownItems.Add(text, null, delegate
            {
                // The check runs at click time, because a project can be opened after the menu is
                // built.
                if (_registry.RuleProjectManager.CurrentProject == null)
                    MessageBox.Show("Open a project first.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    _viewsTool.AddItem(null, action);
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The split already has the form's width by load time, so the 300-pixel left pane
            // fits.
            _split.SplitterDistance = 300;
            // Opening the Projects view at start is what brings up a project named on the command
            // line.
            _viewsTool.AddItem(null, Constants.ActionTypeProjects);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            DialogResult result;
            // With true the user is asked first. Cancel, whether chosen by the user or set because
            // a save failed, keeps the window open. Yes and No both let it close.
            _registry.SaveAllChanges(true, out result);
            e.Cancel = (result == DialogResult.Cancel);
            base.OnFormClosing(e);
        }

        private void SaveAll()
        {
            DialogResult result;
            // No prompt is shown here. The result is false when nothing was dirty, and also when
            // any save failed, and the tabs update their modified marks from it.
            bool saved = _registry.SaveAllChanges(false, out result);
            _viewsTool.UpdateTabPageModifiedStates(saved);
        }

        private void projectBrowserTool_UserAction(object sender, string type)
        {
            // The browser's sender is passed on so the view can open the item that was acted on.
            _viewsTool.AddItem(sender, type);
        }
    }
}
