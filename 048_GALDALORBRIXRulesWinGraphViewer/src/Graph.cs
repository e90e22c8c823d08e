/*
 * Hosts a read-only GoDiagram view that draws a rulebase as a graph and lets the user zoom, print,
 * switch display style and filter, and pick rules. All drawing goes through
 * GraphLayout.ProcessSelectedRules. The complete diagram passes it the root rules found by
 * RuleFinder, and the filtered view passes it the rules held in ruleSelection. The view's
 * selection and deselection handlers keep ruleSelection in step with the user's clicks, using
 * Ctrl/Shift flags set by the key handlers, and raise OnRuleSelectionChange. Double-clicks and the
 * context menu's Edit Rule item raise OnRuleEdit for the rule under the cursor. Paths that look
 * rules up in the rulebase draw nothing, or an empty diagram, until LoadRulebase has set it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Northwoods.Go;
using GALDALOR.BRIX.Rules;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    public partial class Graph : UserControl, IRuleGraphInterface
    {
        #region Private Fields
        /// <summary>
        /// Set only by LoadRulebase. The complete-diagram paths and the name-based DisplaySelection
        /// check it for null before use.
        /// </summary>
        Rulebase rulebase;
        RulebaseManager rulebaseManager;

        /// <summary>
        /// Rule name to drawn object. It is replaced with an empty dictionary on each full redraw
        /// and reload.
        /// </summary>
        Dictionary<string, GoObject> rulesOnDiagram = new Dictionary<string, GoObject>();
        /// <summary>
        /// Per-x record of the largest y seen, read and raised by CompareHeight. It is reset to
        /// empty on reload and on the full redraws that clear the document.
        /// </summary>
        Dictionary<int, int> verticalTracks = new Dictionary<int, int>();

        /// <summary>
        /// Starts as RuleRule. The context menu and the two forced-style draw methods change it,
        /// and every GraphLayout call receives it.
        /// </summary>
        GraphStyle selectedGraphStyle = GraphStyle.RuleRule;
        /// <summary>
        /// Starts at the enum's default value. The menu switches it between Focus and Complete, and
        /// RefreshRuleDiagram reads it to pick the redraw path.
        /// </summary>
        FilterType selectedFilterType;
        #endregion

        #region Private Auxilliary GoViews
        /// <summary>
        /// Created on the first ShowOverview call. It is nulled again when its window closes, so a
        /// later call builds a fresh one.
        /// </summary>
        private GoOverview _overview = null;
        private Form _overviewForm;
        #endregion

        #region Private Vars
        /// <summary>
        /// The rule targeted by the context click or double-click. Both edit paths clear it after
        /// raising, or failing to raise, OnRuleEdit.
        /// </summary>
        private Rule _selectedRule;
        /// <summary>
        /// Rules the user has picked, keyed by RuleName so the same rule can't be held twice. This
        /// is what the Focus filter draws.
        /// </summary>
        private Dictionary<string, Rule> ruleSelection = new Dictionary<string, Rule>();

        /// <summary>
        /// Set by RegisterKeyDown and cleared by UnregisterKey. While either flag is set, a click
        /// adds to ruleSelection instead of replacing it.
        /// </summary>
        private bool _isShiftKeySelected = false;
        private bool _isControlKeySelected = false;
        /// <summary>
        /// Handed to every new GraphLayout. A change only shows after the next redraw.
        /// </summary>
        private Brush _privateRuleColour = null;
        #endregion

        public Graph()
        {
            InitializeComponent();
        }

        #region Public Properties
        public FilterType SelectedFilterType
        {
            get { return selectedFilterType; }
            set { selectedFilterType = value; }
        }

        public GraphStyle SelectedGraphStyle
        {
            get { return selectedGraphStyle; }
            set { selectedGraphStyle = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a new, empty list on every call.
        /// </summary>
        public List<string> SelectRuleBase()
        {
            List<string> selectedRuleBaseNames = new List<string>();

            return selectedRuleBaseNames;
        }

        /// <summary>
        /// Rebuilds the document from exactly the given rules, then selects their drawn objects in
        /// the view. Clearing and drawing happen inside one view transaction.
        /// </summary>
        public void DisplaySelection(List<Rule> selectedRules)
        {
            GoDocument doc = goView.Document;
            goView.StartTransaction();
            doc.Clear();
            // A fresh layout per call, so RulesOnGraph holds only objects drawn by this call.
            GraphLayout gl = new GraphLayout(this._privateRuleColour);
            gl.ProcessSelectedRules(selectedRules, this.selectedGraphStyle, doc);
            // A rule is selected only if the layout drew it under its RuleName. A rule the layout
            // skipped is silently not selected.
            foreach (Rule r in selectedRules)
            {
                if (gl.RulesOnGraph.ContainsKey(r.RuleName))
                {
                    // The double cast through object lets the RulesOnGraph value be converted to
                    // GoObject whatever its declared type.
                    goView.Selection.Add((GoObject)(object)gl.RulesOnGraph[r.RuleName]);
                }
            }
            goView.RescaleToFit();
            goView.FinishTransaction("Display Selection Complete");
        }

        /// <summary>
        /// Resolves names against the loaded rulebase and skips unknown ones. Example: with only
        /// "A" in the rulebase, ["A","X"] draws just A. With no rulebase loaded the list stays
        /// empty, and the diagram is cleared to nothing.
        /// </summary>
        public void DisplaySelection(List<string> selectedRules)
        {
            List<Rule> selection = new List<Rule>();
            if (this.rulebase != null)
            {
                foreach (string rule in selectedRules)
                {
                    // GetRule is called twice per name: once to test for null and once to fetch.
                    if (this.rulebase.GetRule(rule) != null)
                    {
                        selection.Add(this.rulebase.GetRule(rule));
                    }
                }
            }
            this.DisplaySelection(selection);
        }

        #endregion

        #region Event Handling
        /// <summary>
        /// OnRuleEdit is raised with RuleEditEventArgs carrying the rule to edit, by double-click
        /// and by the Edit Rule menu item.
        /// </summary>
        public delegate void RuleEditHandler(object o, RuleEditEventArgs re);
        public event EventHandler OnRuleEdit;
        /// <summary>
        /// OnRuleSelectionChange is raised with RuleSelectionEventArgs listing the rule nodes
        /// currently selected in the view.
        /// </summary>
        public delegate void RuleSelectionHandler(object o, RuleSelectionEventArgs rse);
        public event EventHandler OnRuleSelectionChange;

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Draws the Focus view from ruleSelection, in the dictionary's enumeration order. An empty
        /// selection yields an empty diagram.
        /// </summary>
        private void DisplaySelection()
        {
            List<Rule> selectedRules = new List<Rule>();

            foreach (string r in this.ruleSelection.Keys)
            {
                selectedRules.Add(this.ruleSelection[r]);
            }
            this.DisplaySelection(selectedRules);
        }

        /// <summary>
        /// Swaps in a new rulebase and manager, drops all per-diagram state including the user's
        /// selection, and always draws the complete diagram whatever filter is set.
        /// </summary>
        public void LoadRulebase(Rulebase rb, RulebaseManager rbm)
        {
            rulebase = rb;
            this.rulebaseManager = rbm;
            // Clear display
            rulesOnDiagram = new Dictionary<string, GoObject>();
            verticalTracks = new Dictionary<int, int>();
            ruleSelection = new Dictionary<string, Rule>();
            rulesOnDiagram = new Dictionary<string, GoObject>();
            DrawCompleteDiagram();
        }


        /// <summary>
        /// Redraws using the current filter. Complete draws from the rulebase roots, and any other
        /// filter value draws only ruleSelection.
        /// </summary>
        public void RefreshRuleDiagram()
        {
            if (this.selectedFilterType == FilterType.Complete)
            {
                // No filter, so don't display the selected rules
                DrawCompleteDiagram();
            }
            else
            {
                DisplaySelection();
            }
        }


        /// <summary>
        /// Resets state, including ruleSelection, then adds the root rules to the existing document
        /// without clearing it first. In RuleConsequent style it only computes the roots and adds
        /// nothing.
        /// </summary>
        private void RefreshRuleDiagramInternal()
        {
            if (rulebase != null)
            {
                // Clear display
                rulesOnDiagram = new Dictionary<string, GoObject>();
                verticalTracks = new Dictionary<int, int>();
                ruleSelection = new Dictionary<string, Rule>();
                GoDocument doc = goView.Document;
                goView.StartTransaction();
                Dictionary<string, Rule> rootRules = new Dictionary<string, Rule>();
                if (selectedGraphStyle == GraphStyle.RuleRule)
                {
                    List<Rule> selectedRules = new List<Rule>();
                    rootRules = new RuleFinder().GetRootRules(rulebase);
                    foreach (string r in rootRules.Keys)
                    {
                        // Keys come from the same dictionary being enumerated, so this test is
                        // always true.
                        if (rootRules.ContainsKey(r))
                        {
                            selectedRules.Add(rootRules[r]);
                        }
                    }

                    GraphLayout gl = new GraphLayout(this._privateRuleColour);

                    gl.ProcessSelectedRules(selectedRules, this.selectedGraphStyle, doc);
                }
                else if (selectedGraphStyle == GraphStyle.RuleConsequent)
                {
                    rootRules = new RuleFinder().GetRootRules(rulebase);
                }
                goView.FinishTransaction("Finished Drawing Diagram");
            }
        }



        // Draws the complete diagram
        private void DrawCompleteDiagram()
        {
            // With a null or empty rulebase nothing runs, including Document.Clear, so whatever
            // was drawn before stays on screen.
            if (rulebase != null && rulebase.Rules.Count > 0)
            {
                // Clear display
                Dictionary<string, Rule> rootRules = new Dictionary<string, Rule>();
                rulesOnDiagram = new Dictionary<string, GoObject>();
                // The document is cleared before the transaction starts, so the clear is not part
                // of the recorded drawing transaction.
                goView.Document.Clear();
                goView.StartTransaction();
                // Only root rules are passed in. GraphLayout is expected to reach the remaining
                // rules from them, given the style.
                rootRules = new RuleFinder().GetRootRules(rulebase);

                List<Rule> selectedRules = new List<Rule>();
                foreach (string r in rootRules.Keys)
                {
                    selectedRules.Add(rootRules[r]);
                }

                GraphLayout gl = new GraphLayout(this._privateRuleColour);
                gl.ProcessSelectedRules(selectedRules, selectedGraphStyle, goView.Document);

                // Fits the whole drawing into the view after layout so the user sees the full
                // diagram.
                goView.RescaleToFit();
                goView.FinishTransaction("Finished Drawing Diagram");
            }
        }

        // This displays the complete rule-consequent diagram
        private void DrawCompleteRuleConsequentDiagram()
        {
            // Full redraw that forces the style to RuleConsequent before laying out. Unlike
            // DrawCompleteDiagram it does not rescale the view afterwards.
            if (rulebase != null && rulebase.Rules.Count > 0)
            {
                // Clear display
                Dictionary<string, Rule> rootRules = new Dictionary<string, Rule>();
                rulesOnDiagram = new Dictionary<string, GoObject>();
                verticalTracks = new Dictionary<int, int>();
                GoDocument doc = goView.Document;
                goView.Document.Clear();
                goView.StartTransaction();
                rootRules = new RuleFinder().GetRootRules(rulebase);

                List<Rule> selectedRules = new List<Rule>();
                foreach (string r in rootRules.Keys)
                {
                    selectedRules.Add(rootRules[r]);
                }

                // Style is stored on the control, so later refreshes and menu toggles continue in
                // Rule-Consequent style.
                this.selectedGraphStyle = GraphStyle.RuleConsequent;
                GraphLayout gl = new GraphLayout(this._privateRuleColour);
                gl.ProcessSelectedRules(selectedRules, selectedGraphStyle, doc);

                goView.FinishTransaction("Finished Drawing Diagram");
            }
        }

        /// <summary>
        /// Full redraw that forces RuleRule style and also clears ruleSelection. Here the document
        /// is cleared inside the transaction.
        /// </summary>
        private void DrawCompleteRuleRuleDiagram()
        {
            if (rulebase != null && rulebase.Rules.Count > 0)
            {
                // Clear display
                verticalTracks = new Dictionary<int, int>();
                ruleSelection = new Dictionary<string, Rule>();
                rulesOnDiagram = new Dictionary<string, GoObject>();
                GoDocument doc = goView.Document;
                goView.StartTransaction();
                goView.Document.Clear();
                // Because the style is set here, the RuleRule branch below is the one that runs.
                this.selectedGraphStyle = GraphStyle.RuleRule;
                Dictionary<string, Rule> rootRules = new Dictionary<string, Rule>();
                if (selectedGraphStyle == GraphStyle.RuleRule)
                {
                    rootRules = new RuleFinder().GetRootRules(rulebase);
                    List<Rule> selectedRules = new List<Rule>();
                    rootRules = new RuleFinder().GetRootRules(rulebase);
                    foreach (string r in rootRules.Keys)
                    {
                        if (rootRules.ContainsKey(r))
                        {
                            selectedRules.Add(rootRules[r]);
                        }
                    }

                    GraphLayout gl = new GraphLayout(this._privateRuleColour);
                    gl.ProcessSelectedRules(selectedRules, this.selectedGraphStyle, doc);
                }
                else if (selectedGraphStyle == GraphStyle.RuleConsequent)
                {
                    rootRules = new RuleFinder().GetRootRules(rulebase);
                }
                goView.FinishTransaction("Finished Drawing Diagram");
            }
        }

        /// <summary>
        /// Raises the stored height for track x to y only when y is larger, and only for tracks
        /// already present. Example: with {3:10}, (3,15) makes it 15, (3,5) leaves it, and (4,7) is
        /// ignored.
        /// </summary>
        private void CompareHeight(int x, int y)
        {
            if (verticalTracks.ContainsKey(x))
            {
                if (y > verticalTracks[x])
                {
                    verticalTracks[x] = y;
                }
            }
        }




        /// <summary>
        /// Returns false on every call.
        /// </summary>
        private bool DoesRuleReferToOtherRulebase(Rule rule)
        {
            bool referencesOtherRulebases = false;

            return referencesOtherRulebases;
        }


        /// <summary>
        /// Single Click handler for every context-menu item. It dispatches on item.Name, so
        /// renaming an item in the designer breaks its action. The DisplayStyle and Filter parent
        /// items have no case and do nothing.
        /// </summary>
        private void RulebaseContextMenuClick(object sender, EventArgs e)
        {
            // ToolStripMenuItem derives from ToolStripDropDownItem, so every menu item passes this
            // cast. Separators never raise Click here.
            ToolStripDropDownItem item = sender as ToolStripDropDownItem;
            if (item != null)
            {
                switch (item.Name)
                {
                    case "EditRule": FireEditRuleEvent(sender, e);
                        break;
                    case "zoomInMenuItem":
                    case "ZoomIn": this.ZoomIn();
                        break;
                    case "zoomOutMenuItem":
                    case "ZoomOut": this.ZoomOut();
                        break;
                    case "ZoomExtents": this.ZoomToExtents();
                        break;
                    // Redraws only when the style actually changes. Picking the current style
                    // again is a no-op.
                    case "RuleRule": if (this.selectedGraphStyle == GraphStyle.RuleConsequent)
                        {
                            this.selectedGraphStyle = GraphStyle.RuleRule;

                            if (this.selectedFilterType == FilterType.Complete)
                            {
                                this.DrawCompleteDiagram();
                            }
                            else
                            {
                                this.DisplaySelection();

                            }
                        }
                        break;
                    case "RuleConsequent": if (this.selectedGraphStyle == GraphStyle.RuleRule)
                        {
                            this.selectedGraphStyle = GraphStyle.RuleConsequent;
                            if (this.selectedFilterType == FilterType.Complete)
                            {
                                this.DrawCompleteDiagram();
                            }
                            else
                            {
                                this.DisplaySelection();

                            }
                        }

                        break;
                    // Switches to the Focus filter, then redraws from ruleSelection on every
                    // click, even when Focus was already set.
                    case "Selection": if (this.selectedFilterType == FilterType.Complete)
                        {
                            this.selectedFilterType = FilterType.Focus;
                        }
                        this.DisplaySelection(); //this only graphs the selected rule(s)
                        break;
                    // Always redraws the full diagram, even if the filter was already Complete.
                    case "Complete": if (this.selectedFilterType == FilterType.Focus)
                        {
                            this.selectedFilterType = FilterType.Complete;
                        }
                        this.DrawCompleteDiagram();
                        break;
                    case "Overview": this.ShowOverview();
                        break;
                    case "printMenuItem":
                    case "Print": this.Print();
                        break;
                    case "printPreviewMenuItem":
                    case "PrintPreview": this.PrintPreview();
                        break;

                }
            }
        }

        /// <summary>
        /// Raises OnRuleEdit for the context-clicked rule, or shows a message when the click was
        /// not on a rule node. Either way the target is cleared, so a second Edit needs a new
        /// context click.
        /// </summary>
        protected void FireEditRuleEvent(object sender, EventArgs e)
        {
            if (_selectedRule != null)
            {
                if (OnRuleEdit != null)
                {
                    OnRuleEdit(this, new RuleEditEventArgs(this._selectedRule));
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("The chosen element is not editable");
            }
            this._selectedRule = null;
        }

        /// <summary>
        /// Keeps one overview window per control. The first call builds it, and later calls just
        /// bring it forward until it is closed.
        /// </summary>
        public void ShowOverview()
        {
            if (this._overview == null)
            {
                this._overview = new GoOverview();
                this._overview.Name = "Rule Viewer Overview";
                this._overview.BackColor = Color.White;
                // The overview draws the document at one eighth of its size, and it follows goView
                // through Observed.
                this._overview.DocScale = .125F;
                this._overview.DragsRealtime = true;
                this._overview.ShowsNegativeCoordinates = false;
                this._overview.TabIndex = 1;
                this._overview.BackColor = this.goView.BackColor;
                this._overview.Dock = System.Windows.Forms.DockStyle.Fill;
                this._overview.Observed = this.goView;

                this._overviewForm = new Form();
                this._overviewForm.Text = "Overview";
                // The window is owned only when the view's direct parent is a Form. Otherwise it
                // floats unowned.
                if (this.goView.Parent is Form)
                {
                    this._overviewForm.Owner = (Form)this.goView.Parent;
                }
                this._overviewForm.Controls.Add(this._overview);
                this._overviewForm.Location = new Point(200, 200);
                this._overviewForm.Size = new Size(200, 200);
                this._overviewForm.ShowInTaskbar = false;

                // Hooking Closed lets OverviewForm_Closed drop the references, so the next
                // ShowOverview rebuilds the window instead of touching a disposed one.
                this._overviewForm.Closed += new EventHandler(this.OverviewForm_Closed);
                this._overviewForm.Show();
            }
            else
            {
                this._overviewForm.BringToFront();
            }
        }



        /// <summary>
        /// Clears the overview references only when the closing form is the current overview
        /// window.
        /// </summary>
        protected void OverviewForm_Closed(object sender, EventArgs evt)
        {
            if (sender == this._overviewForm)
            {
                this._overviewForm = null;
                this._overview = null;
            }
        }


        #endregion

        /// <summary>
        /// Draws the complete diagram in Rule-Rule style, whatever the filter setting.
        /// </summary>
        private void ruleRuleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DrawCompleteRuleRuleDiagram();
        }

        /// <summary>
        /// Draws the complete diagram in Rule-Consequent style, whatever the filter setting.
        /// </summary>
        private void ruleConsequentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DrawCompleteRuleConsequentDiagram();

        }

        /// <summary>
        /// Records the rule under a right-clicked node and puts one fresh Edit Rule item at the top
        /// of the context menu. Any earlier one is removed first, so repeated right-clicks never
        /// stack copies.
        /// </summary>
        private void goView_ObjectContextClicked(object sender, GoObjectEventArgs e)
        {
            // DraggingObject is the object GoDiagram moves when this part is dragged. Using it
            // maps a click on a node's inner shape or label to the node itself.
            if (e.GoObject.DraggingObject is IGraphNode)
            {
                IGraphNode gn = e.GoObject.DraggingObject as IGraphNode;
                this._selectedRule = gn.Rule;
            }
            foreach (ToolStripItem tsi in rulebaseContextMenu.Items)
            {
                if (tsi is ToolStripMenuItem && tsi.Name == "EditRule")
                {
                    rulebaseContextMenu.Items.Remove(tsi);
                    break;
                }
            }
            ToolStripMenuItem editRule = new ToolStripMenuItem();
            editRule.Name = "EditRule";
            editRule.Text = "Edit Rule";
            rulebaseContextMenu.Items.Insert(0, editRule);
            editRule.Click += new EventHandler(RulebaseContextMenuClick);
            // Control.MousePosition is in screen coordinates, which is what this Show overload
            // uses.
            rulebaseContextMenu.Show(Control.MousePosition.X, Control.MousePosition.Y);
        }

        /// <summary>
        /// Double-clicking a rule node raises OnRuleEdit directly. A double-click elsewhere shows
        /// the not-editable message unless a rule was still pending from a context click.
        /// </summary>
        private void ObjectDoubleClicked(object sender, GoObjectEventArgs e)
        {
            if (e.GoObject.DraggingObject is IGraphNode)
            {
                IGraphNode gn = e.GoObject.DraggingObject as IGraphNode;
                this._selectedRule = gn.Rule;
            }
            if (_selectedRule != null)
            {
                if (OnRuleEdit != null)
                {
                    OnRuleEdit(this, new RuleEditEventArgs(this._selectedRule));
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("The chosen element is not editable");
            }
            this._selectedRule = null;
        }

        /// <summary>
        /// Updates ruleSelection for a newly selected rule node, then reports every rule node in
        /// the view's current selection. Without Ctrl or Shift the previous picks are dropped
        /// first. A rule already in ruleSelection leaves it unchanged.
        /// </summary>
        private void OnObjectSelection(object sender, GoSelectionEventArgs e)
        {
            if ((e.GoObject is RuleGraphNode) || (e.GoObject is ConsequentGraphNode))
            {
                IGraphNode node = e.GoObject as IGraphNode;
                node.UpdateBrush(true);
                if (!ruleSelection.ContainsKey(node.Rule.RuleName))
                {
                    if (this._isControlKeySelected)
                    {
                        ruleSelection.Add(node.Rule.RuleName, node.Rule);
                    }
                    else if (this._isShiftKeySelected)
                    {
                        ruleSelection.Add(node.Rule.RuleName, node.Rule);
                    }
                    else
                    {
                        ruleSelection.Clear();
                        ruleSelection.Add(node.Rule.RuleName, node.Rule);
                    }
                }
            }

            // The event lists what the view has selected, which can differ from ruleSelection, for
            // example after a plain click on an already-held rule.
            List<Rule> selectedRules = new List<Rule>();
            foreach (GoObject o in this.goView.Selection)
            {
                if ((o is RuleGraphNode) || (o is ConsequentGraphNode))
                {
                    IGraphNode node = o as IGraphNode;
                    selectedRules.Add(node.Rule);
                }
            }
            if (OnRuleSelectionChange != null)
            {
                OnRuleSelectionChange(this, new RuleSelectionEventArgs(selectedRules));
            }
        }

        //the object selection is reset
        private void OnObjectDeselection(object sender, GoSelectionEventArgs e)
        {
            bool updateSelectedRules = false;
            // Only rule and consequent nodes are handled. Deselecting links or other objects does
            // nothing here.
            if ((e.GoObject is RuleGraphNode) || (e.GoObject is ConsequentGraphNode))
            {
                // A plain click elsewhere un-highlights every node in every GraphColumn across all
                // layers, then re-highlights the parents of whatever remains selected.
                // ruleSelection itself is left as it was.
                if ((this._isShiftKeySelected == false) && (this._isControlKeySelected == false))
                {
                    //shift and control keys are deselected
                    foreach (GoLayer layer in this.goView.Document.Layers)
                    {
                        foreach (GoObject o in layer)
                        {
                            if (o.ParentNode is GraphColumn)
                            {
                                GraphColumn gc = o.ParentNode as GraphColumn;
                                foreach (IGraphNode gn in gc)
                                {
                                    gn.UpdateBrush(false);
                                }
                            }
                        }
                    }
                    // The selection-change event fires only once the view has nothing selected, so
                    // a deselect that is part of a new selection doesn't report an intermediate
                    // state.
                    if (this.goView.Selection.Count == 0)
                    {
                        updateSelectedRules = true;
                    }
                    //sets the objects of the graph node to selection brush
                    foreach (GoObject g in this.goView.Selection)
                    {
                        if (g.Parent is IGraphNode)
                        {
                            IGraphNode n = g.Parent as IGraphNode;
                            n.UpdateBrush(true);
                        }
                    }
                }
                else
                {
                    // When an object is deselected while Ctrl or Shift is held down
                    if (this.goView.Selection.Count == 0)
                    {
                        updateSelectedRules = true;
                    }
                    // With Ctrl or Shift held, only the deselected node loses its highlight and
                    // its rule is removed from ruleSelection.
                    IGraphNode node = e.GoObject as IGraphNode;
                    node.UpdateBrush(false);
                    if (ruleSelection.ContainsKey(node.Rule.RuleName))
                    {
                        ruleSelection.Remove(node.Rule.RuleName);
                    }
                }
                if (updateSelectedRules)
                {
                    List<Rule> selectedRules = new List<Rule>();
                    foreach (GoObject o in this.goView.Selection)
                    {
                        if ((o is RuleGraphNode) || (o is ConsequentGraphNode))
                        {
                            IGraphNode node = o as IGraphNode;
                            selectedRules.Add(node.Rule);
                        }
                    }

                    if (OnRuleSelectionChange != null)
                    {
                        OnRuleSelectionChange(this, new RuleSelectionEventArgs(selectedRules));
                    }
                }

            }
        }

        // Registers that the user has pressed Ctrl or Shift
        // This ensures that multiple selections can be made
        private void RegisterKeyDown(object sender, KeyEventArgs e)
        {
            // Sets the flags from the modifier state. Either the Ctrl or Shift modifier, or the
            // Shift key itself, turns multi-select on.
            if (e.Control)
            {
                this._isControlKeySelected = true;
            }
            if (e.Shift)
            {
                this._isShiftKeySelected = true;
            }

            if (e.KeyCode == Keys.ShiftKey)
            {
                this._isShiftKeySelected = true;
            }
        }

        // Final key up event, this unregisters the Ctrl or Shift key being pressed
        private void UnregisterKey(object sender, KeyEventArgs e)
        {
            // No modifiers left down clears both flags. The later checks also clear a flag whose
            // modifier is reported on this key-up.
            if (e.Modifiers == 0)
            {
                this._isControlKeySelected = false;
                this._isShiftKeySelected = false;
            }
            if (e.Control)
            {
                this._isControlKeySelected = false;
            }
            if (e.Shift)
            {
                this._isShiftKeySelected = false;
            }

            if (e.KeyCode == Keys.ShiftKey)
            {
                this._isShiftKeySelected = false;
            }

        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {

        }

        private void goView1_BackgroundContextClicked(object sender, GoInputEventArgs e)
        {
            this.rulebaseContextMenu.Show(e.MouseEventArgs.X, e.MouseEventArgs.Y);
        }



        private void rulebaseContextMenu_Opening(object sender, CancelEventArgs e)
        {

        }

        public void Print()
        {
            this.goView.Print();
        }

        public void PrintPreview()
        {
            this.goView.PrintPreview();
        }

        public void ZoomIn()
        {
            // Scales up by 1/0.9 and rounds to two decimals. Example: 1.0 becomes 1.11. At very
            // small scales the rounding can return the same value, as 0.04 / 0.9 ≈ 0.044 gives
            // 0.04.
            float scale = (float)(Math.Round((this.goView.DocScale / 0.9F)*100))/100 ;
            this.goView.DocScale = scale;
        }

        public void ZoomOut()
        {
            // Scales down by 0.9 and rounds to two decimals. Example: 1.0 goes to 0.9, then 0.81.
            // At 0.01 the rounding (0.009 gives 0.01) keeps the scale there.
            float scale = (float)(Math.Round((this.goView.DocScale * 0.9F)*100))/100;
            this.goView.DocScale = scale;
        }

        public void ZoomToExtents()
        {
            this.goView.RescaleToFit();
        }

        /// <summary>
        /// Returns a new list, so callers can change it without affecting ruleSelection.
        /// </summary>
        public List<Rule> SelectedRules
        {
            get { return new List<Rule>(this.ruleSelection.Values); }
        }

        public Brush PrivateRuleColour
        {
            get { return _privateRuleColour; }
            set { _privateRuleColour = value; }
        }
    }
}
