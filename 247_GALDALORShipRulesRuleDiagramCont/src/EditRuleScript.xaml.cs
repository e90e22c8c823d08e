/*
 * Edits a rule's script inside the diagram's detail panel. InitEditor records the rule and its
 * revision id, then loads the rule's definition into the editor. Completion data comes from the
 * common namespaces, "Rules", the rulebase's namespaces and the rule's variables. btnClose_Click
 * saves only when the text has changed and both revision checks pass, then notifies the diagram
 * control so it can refresh. If saving throws, the user is asked whether to discard the changes.
 */
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using GALDALOR.BRIX.Rules;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.ShipRules.RuleDiagram.Controls;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for EditRuleScript.xaml
    /// </summary>
    public partial class EditRuleScript : UserControl
    {
        /// <summary>
        /// Must be set before InitEditor or btnClose_Click runs, because both write the status text
        /// through it.
        /// </summary>
        public EditRuleDiagramControl ParentDiagramControl { get; set; }

        public List<string> UsingNameSpaces
        {
            get { return _usingNameSpaces; }
            set { _usingNameSpaces = value; }
        }
        private List<string> _usingNameSpaces = new List<string>();

        private Rule _rule;
        /// <summary>
        /// The revision the rule had when the editor opened, checked again on close before anything
        /// is saved.
        /// </summary>
        private int _rule_revisionId;

        public EditRuleScript()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null node or rule clears _rule, so a later close saves nothing. On an exception the
        /// message carries the exception text and the window count is left unchanged.
        /// </summary>
        public void InitEditor(RuleNode rule, out string message)
        {
            if (rule != null && rule.Rule != null)
            {
                this._rule = rule.Rule;
                _rule_revisionId = rule.Rule.RevisionId;

                try
                {
                    message = "";
                    this.ParentDiagramControl.textStatus.Text = string.Empty;

                    // Copied so that adding "Rules" and the rulebase's namespaces leaves the
                    // shared CommonNamespaces list unchanged.
                    List<string> usingNameSpaces = new List<string>(AutoCompletionDictionary.CommonNamespaces);
                    usingNameSpaces.Add("Rules");
                    if (rule.Rule.Rulebase.UsingNamespaces != null)
                        usingNameSpaces.AddRange(rule.Rule.Rulebase.UsingNamespaces);

                    List<AutoCompletionData> localData = new List<AutoCompletionData>();

                    foreach (GALDALOR.BRIX.Rules.Vardec vdg in rule.Rule.Variables)
                    {
                        // Each rule variable becomes a completion entry carrying its name, a
                        // description and its type name.
                        localData.Add(new AutoCompletionData(vdg.VarName, "Local variable: " + vdg.VarTypeName + " " + vdg.VarName, vdg.VarTypeName));
                    }

                    this.editScript.InitEditor(this._rule.RuleDefinition, new AutoCompletionUtil(usingNameSpaces, localData, true));

                    EditScript.WindowCount++;
                }


                catch (Exception e)
                {
                    message = e.Message;
                    Console.WriteLine(e.Message);
                    if (e.InnerException != null) Console.WriteLine(e.InnerException.Message);

                }
            }
            else
            {
                this._rule = null;
                message = "No rule defined";
            }
        }

        internal void btnClose_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBoxResult.Yes;
            try
            {
                this.ParentDiagramControl.textStatus.Text = string.Empty;
                
                if (this._rule != null)
                {
                    string script = this.editScript.GetText();

                    // Nothing is stored when the text equals the existing definition, unless that
                    // definition is null.
                    if (this._rule.RuleDefinition == null || (script != this._rule.RuleDefinition))
                    {
                        // Looks the rule up again by name, so a revision selected in the rulebase
                        // since opening is detected.
                        Rule rule = this._rule.Rulebase.GetRule(this._rule.RuleName);

                        if (this._rule_revisionId != rule.RevisionId)
                        {
                            MessageBox.Show("To edit a specific rule revision, you must selected the revision first",
                                            "Error", MessageBoxButton.OK);
                        }
                        else if (this._rule_revisionId != this._rule.RevisionId)
                        {
                            MessageBox.Show("Error: Rule revision mismatch, changes not stored!",
                                            "Error", MessageBoxButton.OK);
                        }
                        else
                        {
                            // If EditRule throws, the parent is not notified and the decrement
                            // below is skipped; control passes to the catch block.
                            this._rule.Rulebase.EditRule(this._rule.RuleName, script);

                            this.ParentDiagramControl.ScriptWindowClosed(this._rule);
                        }
                    }
                }

                EditScript.WindowCount--;
            }
            catch (Exception ex)
            {
                this.ParentDiagramControl.textStatus.Text = ex.Message;
                 Console.WriteLine(ex.Message);
                if (ex.InnerException != null) Console.WriteLine(ex.InnerException.Message);

                // Answering No keeps the result from being Yes, so the finally block does not hide
                // the panel.
                result = MessageBox.Show("Your script contains errors, you will loose your changes if you continue!\n Do you want to Close script?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            }
            finally
            {
                if (result == MessageBoxResult.Yes)
                {
                    // Finds the GoXam node hosting this editor, which is the detail panel.
                    Northwoods.GoXam.Node btn = Northwoods.GoXam.Part.FindAncestor<Northwoods.GoXam.Node>(this);
                    if (btn != null)
                    btn.Visible = false;
                }
            }
        }
    }
}
