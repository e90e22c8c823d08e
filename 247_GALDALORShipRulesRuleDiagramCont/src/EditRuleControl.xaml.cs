/*
 * Lists the rules of a Rulebase with search and revision selection, and hosts ruleDiagramControl,
 * which actually holds the Rulebase and RulebaseManager. Standard Copy, Paste and Delete commands
 * act on the selected RuleNode in listView. Copy remembers its Rule, Paste adds a copy under a
 * free "CopyNOf" name, Delete removes the rule by name, and each change refreshes the view through
 * UpdateListView. The list comes either from a search over the manager or from the rules up to the
 * current revision. Choosing a revision in comboRevision makes it current, reloads the list and
 * clears the diagram.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.BRIX.Rules;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.RuleDiagram.Controls;

/// <summary>
/// Interaction logic for EditRuleControl.xaml
/// </summary>
public partial class EditRuleControl : UserControl, IDisposable
{
    /// <summary>
    /// Copy_CanExecute also clears this whenever no RuleNode is selected, which in turn disables
    /// Paste.
    /// </summary>
    private Rule _copyRuleItem; // used by copy paste of rules

        /// <summary>
        /// Starts all diagram events when main panel diagram is shown
        /// </summary>
        public void InitEditRuleCommands()
        {
            // The constructor calls this method. WPF re-queries the CanExecute handlers to enable
            // these commands in menus and for keyboard shortcuts.
            CommandBindings.Add(new CommandBinding(
                ApplicationCommands.Copy, Copy_Executed, Copy_CanExecute));
            CommandBindings.Add(new CommandBinding(
                ApplicationCommands.Paste, Paste_Executed, Paste_CanExecute));
            CommandBindings.Add(new CommandBinding(
                ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute));
        }



        /// <summary>
        /// Copy event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RuleNode ruleNode = listView.SelectedItem as RuleNode;
            if (ruleNode != null)
            {
                _copyRuleItem = ruleNode.Rule;
            }
            else
            {
                _copyRuleItem = null;
            }
        }

        /// <summary>
        /// Update copy context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (listView.SelectedItem is RuleNode)
            {
                e.CanExecute = true;
            }
            else
            {
                // Clearing here means a copied rule is forgotten as soon as a command re-query
                // finds no RuleNode selected.
                _copyRuleItem = null;
                e.CanExecute = false;
            }
        }

        private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string copiedName = _copyRuleItem.RuleName;

            // make name
            string newName = "Copy1Of" + copiedName;

            Rule found = Rulebase.GetRule(newName);
            if (found != null)
            {
                int idx = 2;
                while (found != null)
                {
                    newName = "Copy" + idx + "Of" + copiedName;
                    found = Rulebase.GetRule(newName);
                    ++idx;
                }
            }

            // The copy is taken from the copied rule's name, then added under the new unique
            // name.
            Rule newRule = Rulebase.CopyRule(copiedName, newName);
            Rulebase.AddRule(newRule);
            UpdateListView();
        }

        private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_copyRuleItem != null && Rulebase != null)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }

        }

        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RuleNode ruleNode = listView.SelectedItem as RuleNode;
            Rulebase.DeleteRule(ruleNode.Name);
            UpdateListView();
        }

        private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Deletion also requires more than one rule, so the last remaining rule cannot be
            // removed through this command.
            if ((listView.SelectedItem is RuleNode) && (Rulebase != null) &&
                (Rulebase.Rules.Count > 1))
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }



    /// <summary>
    /// Backed by ruleDiagramControl, so the list and the diagram always share one Rulebase. The
    /// same holds for RuleBaseManager.
    /// </summary>
    public Rulebase Rulebase
    {
        get { return ruleDiagramControl.Rulebase; }
        set
        {
            ruleDiagramControl.Rulebase = value;
        }
    }

    public RulebaseManager RuleBaseManager
    {
        get { return ruleDiagramControl.RuleBaseManager; }
        set
        {
            ruleDiagramControl.RuleBaseManager = value;
        }
    }

    public EditRuleControl()
    {
        InitializeComponent();

        InitEditRuleCommands();
        listView.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(listView_MouseDoubleClick);
        // Draws the rule list at 80% size.
        listView.LayoutTransform = new ScaleTransform(0.8, 0.8);
        // Gives the diagram control a reference back to this control.
        ruleDiagramControl.ParentRuleControl = this;

    }

    private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        RuleNode ruleNode = listView.SelectedItem as RuleNode;

        if (ruleNode != null)
        {
            // A double-click opens the selected rule in the diagram. Clicks that leave nothing
            // selected are ignored.
            UpdateDiagram(ruleNode.Rule);
        }

    }


    public void UpdateListView()
    {
        try
        {
            UpdateRuleList();
            UpdateRevisionControls();
        }
        catch (Exception ex)
        {
            // A failure while rebuilding the list or the revisions is shown in txtMesage instead
            // of being thrown to the caller.
            txtMesage.Text = ex.Message;
        }
    }

    private void UpdateRevisionControls()
    {
        comboRevision.Items.Clear();
        IRevision<Rulebase> baseline = Rulebase.Baseline;
        IRevision<Rulebase> latest = Rulebase.LatestRevision;
        IRevision<Rulebase> current = Rulebase.CurrentRevision;
        // The bounds are inclusive. For example, baseline 0 and latest 2 give three items, named
        // revision0 to revision2.
        for (int id = baseline.Id; id <= latest.Id; id ++)
        {
            IRevision<Rulebase> nextRevision = Rulebase.GetRevision(id);

            ComboBoxItem item = new ComboBoxItem();
            item.Name = "revision" + id;
            TextBlock tb = new TextBlock();
            tb.Text = nextRevision.Description;
            item.Content = tb;
            comboRevision.Items.Add(item);
        }

        if (comboRevision.Items.Count > 0)
        {
            // Combo position is treated as the revision id. If this changes the index,
            // comboRevision_SelectionChanged runs and reloads the rules and the diagram.
            comboRevision.SelectedIndex = current.Id;
            txtCurrentRevision.Text = current.Description;
        }
    }

    private void UpdateRuleList()
    {
        txtMesage.Text = "";
     
        String searchText = txtSearch.Text;
        List <Rule> rules = new List<Rule>();
        // Non-empty search text searches across the whole RulebaseManager, limited by the current
        // revision id, and shows the search message. Otherwise the rules of this Rulebase up to
        // the current revision are listed.
        if (searchText != null && searchText.Length > 0)
        {
            string message;
            rules = RuleSearchUtil.SearchRulebaseManager(rules, RuleBaseManager, searchText, out message, Rulebase.CurrentRevision.Id);

            txtMesage.Text = message;
            listView.ItemsSource = GetRuleNodes(rules);
            return;
        }
        rules = RuleSearchUtil.GetRulesToRevision(rules, Rulebase, Rulebase.CurrentRevision.Id);
        listView.ItemsSource = GetRuleNodes(rules);
    }
        
    private List<RuleNode> GetRuleNodes(List<Rule> rules)
    {
        List<RuleNode> ruleNodes = new List<RuleNode>();

        foreach (Rule rule in rules)
        {
            // Each node keeps the Rulebase alongside its rule. The Rule property is what copy and
            // double-click read back.
            RuleNode ruleNode = new RuleNode(Rulebase, rule);
            ruleNodes.Add(ruleNode);
         }

        return ruleNodes;
    }

    public void UpdateDiagram(Rule ruleItem)
    {
        ruleDiagramControl.UpdateDiagram(ruleItem);
    }
    private void ConvertRulesToJScript()
    {
        try
        {
            foreach (Rule rule in Rulebase.Rules)
            {
                // Re-submits each rule's own definition through EditRule. Any exception stops the
                // loop and shows its message instead of the count.
                rule.Rulebase.EditRule(rule.RuleName, rule.RuleDefinition);
            }
            txtMesage.Text = Rulebase.Rules.Count.ToString() + " rules converted to j-script.";
        }
        catch (Exception ex)
        {
            txtMesage.Text = ex.Message;
        }
    }

    private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {

    }

    private void newRule_Click(object sender, RoutedEventArgs e)
    {

    }

    private void deleteRule_Click(object sender, RoutedEventArgs e)
    {

    }

    public void Dispose()
    {
        // Releases the script editor nested inside the diagram control.
        ruleDiagramControl.ruleScript.editScript.Dispose();
    }


    private void txtSearch_KeyUp(object sender, KeyEventArgs e)
    {
        // Only Enter runs the search. An empty box brings back the full revision list.
        if (e.Key == Key.Enter)
        {
            UpdateListView();
        }
    }

    private void btnAddRevision_Click(object sender, RoutedEventArgs e)
    {
        // Each new revision starts with the description "New revision", which can then be edited
        // in txtCurrentRevision.
        Rulebase.CreateRevision("New revision");
        UpdateListView();
    }

    private void txtCurrentRevision_KeyUp(object sender, KeyEventArgs e)
    {
        // Each key press renames the selected revision and updates its combo text at once, so both
        // stay in step.
        IRevision<Rulebase> nextRevision = Rulebase.GetRevision(comboRevision.SelectedIndex);
        if (nextRevision != null)
        {
            nextRevision.Description = txtCurrentRevision.Text;
            ((TextBlock)((ComboBoxItem)(comboRevision.SelectedItem)).Content).Text = txtCurrentRevision.Text;
        }
    }

    private void comboRevision_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The selected combo position is passed as the revision id, in line with
        // UpdateRevisionControls.
        IRevision<Rulebase> nextRevision = Rulebase.GetRevision(comboRevision.SelectedIndex);
        if (nextRevision != null)
        {
            Rulebase.CurrentRevision = nextRevision;
            txtCurrentRevision.Text = nextRevision.Description;
            UpdateRuleList();
            UpdateDiagram(null);
        }
    }

    private void btnRemoveLast_Click(object sender, RoutedEventArgs e)
    {

    }

}
