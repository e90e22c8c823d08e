/*
 * Lists a rulebase's rules in a Windows Forms grid and lets the user add, delete, edit or diagram
 * them. The grid is bound through a BindingSource to Rulebase.Rules, which is attached when the
 * control loads. Add and delete change the rulebase directly and then rebind the grid. Edit and
 * diagram requests are raised through UserInteractionEvent for the host to handle.
 */
using System;using System.Collections.Generic;using System.ComponentModel;using System.Data;using System.Drawing;using System.Text;using System.Windows.Forms;using GALDALOR.BRIX.Rules;
namespace GALDALOR.BRIX.Rules.Win {public partial class RulebaseListTool:UserControl {const string PropertyNameRuleName="RuleName";const string PropertyNameConsequent="ConsequentDisplayString";Rulebase _rulebase;Registry _registry;BindingSource _bindingSource;public event UserInteractionEventHandler UserInteractionEvent;
public RulebaseListTool() {InitializeComponent();this.toolStrip1.ItemClicked+=new ToolStripItemClickedEventHandler(toolStrip1_ItemClicked);this.dataGridViewRules.DoubleClick+=new EventHandler(dataGridViewRules_DoubleClick);_registry=Registry.GetInstance();
// Columns are tied to Rule properties by name and auto-generation is off, so the grid shows only
// these two columns.
ColumnName.DataPropertyName=RulebaseListTool.PropertyNameRuleName;ColumnConsequent.DataPropertyName=RulebaseListTool.PropertyNameConsequent;dataGridViewRules.AutoGenerateColumns=false;_bindingSource=new BindingSource();}private void dataGridViewRules_DoubleClick(object sender,EventArgs e) {
// OnLoad binds the rules only if Rulebase was set beforehand; a new rule starts with empty strings
// and false, and the registry is told after the rulebase gains it.
List<Rule> rules=GetSelectedRules();if (rules.Count>0) {EditRule(rules[0]);}}protected override void OnLoad(EventArgs e) {base.OnLoad(e);if (_rulebase!=null) {_bindingSource.DataSource=_rulebase.Rules;}UpdateView();}private void EditRule(Rule rule) {OnUserInteraction(new InteractionEventArgs("Rule",rule));}private void DeleteRules(List<Rule> rules) {if (Common.ConfirmDelete("selected rules")) {foreach (Rule rule in rules) {_rulebase.DeleteRule(rule.RuleName);}UpdateView();}}private void AddRule() {RuleAddDialog dlg=new RuleAddDialog();if (dlg.ShowDialog()==DialogResult.OK) {Rule rule=Rulebase.CreateRule(dlg.RuleName,string.Empty,string.Empty,false);_rulebase.AddRule(rule);_registry.UpdateRulebaseRules();UpdateView();}}private List<Rule> GetSelectedRules() {
List<Rule> rules=new List<Rule>();foreach(DataGridViewRow row in this.dataGridViewRules.SelectedRows){rules.Add(row.DataBoundItem as Rule);}return rules;}private void toolStrip1_ItemClicked(object sender,ToolStripItemClickedEventArgs e) {
if (e.ClickedItem==this.toolStripButtonAdd) {AddRule();} else if (e.ClickedItem==this.toolStripButtonDelete) {List<Rule> rules=GetSelectedRules();DeleteRules(rules);} else if (e.ClickedItem==this.toolStripButtonEdit) {
// Edit is enabled only when exactly one row is selected, so the first selected rule is the one
// edited.
List<Rule> rules=GetSelectedRules();EditRule(rules[0]);}}private void OnUserInteraction(InteractionEventArgs args) {if (UserInteractionEvent!=null) {UserInteractionEvent(args);}}private void UpdateView() {_bindingSource.SuspendBinding();
// Clearing and resetting DataSource makes the grid re-read the rule list after additions or
// deletions.
this.dataGridViewRules.DataSource=null;this.dataGridViewRules.DataSource=_bindingSource;_bindingSource.ResumeBinding();UpdateToolStripButtons();}public Rulebase Rulebase {get {return _rulebase;}set {_rulebase=value;}}private void dataGridViewRules_SelectionChanged(object sender,EventArgs e) {
// Delete and diagram accept several rules, so they need at least one selected row.
UpdateToolStripButtons();}private void UpdateToolStripButtons() {this.toolStripButtonEdit.Enabled=(this.dataGridViewRules.SelectedRows.Count==1);this.toolStripButtonDelete.Enabled=(this.dataGridViewRules.SelectedRows.Count>0);this.toolStripButtonShowDiagram.Enabled=(this.dataGridViewRules.SelectedRows.Count>0);
}private void toolStripButtonShowDiagram_Click(object sender,EventArgs e) {List<Rule> rules=new List<Rule>();foreach (DataGridViewRow row in this.dataGridViewRules.SelectedRows) {rules.Add((Rule) (row.DataBoundItem));}
// The diagram request carries every selected rule as one list.
OnUserInteraction(new InteractionEventArgs("RuleSelectionDiagram",rules));}}};
