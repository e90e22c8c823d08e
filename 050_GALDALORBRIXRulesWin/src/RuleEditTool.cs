using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using GALDALOR.BRIX.Rules;

namespace GALDALOR.BRIX.Rules.Win
{
    public partial class RuleEditTool : System.Windows.Forms.UserControl
    {
        #region private fields
        private Registry _registry;

        private Rule _rule;
        private Rulebase _rulebase;

        #endregion

        /// <summary>
        /// User interaction event.
        /// </summary>
        public event UserInteractionEventHandler UserInteractionEvent;

        public RuleEditTool()
        {
            InitializeComponent();

            // The registry is a shared instance, so these handlers also fire while this panel is
            // not the active tab.
            _registry = Registry.GetInstance();
            _registry.BindingSourceRulebaseRules.CurrentChanged += new EventHandler(BindingSourceRulebaseRules_CurrentChanged);
            tabControlEditRule.Deselecting += new TabControlCancelEventHandler(tabControlEditRule_Deselecting);
            ruleOverviewCtrl1.RuleUpdated += new RuleOverviewCtrl.RuleUpdatedEventHandler(ruleOverviewCtrl1_RuleUpdated);
            premiseTool1.UserInteractionEvent += new UserInteractionEventHandler(premiseTool1_UserInteractionEvent);
            _registry.RulebaseManager.RuleModifiedEvent += new RuleModified(RulebaseManager_RuleModifiedEvent);
        }



        /// <summary>
        /// Reacts to modifications of a rule to update the view.
        /// 
        /// This is required to react to modifications of a rule e.g. in the BRIXDiagrammer,
        /// even if the RuleEditor is not the active tab.
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="eventInfo"></param>
        void RulebaseManager_RuleModifiedEvent(RuleObject rule, RuleEventArgs eventInfo)
        {
            // The object casts force a reference comparison, so only events for this exact rule
            // instance count, even if Rule overloads ==. Changes to the rule refresh the
            // tabs; the overview is left as is.
            if (rule == _rule
                && eventInfo.EventType == RuleEventTypes.RuleModified)
            {
                // Update each view individually.
                variableDeclarationTool1.UpdateView();
                premiseTool1.UpdateView();
                ruleActionsCtrl1.UpdateView();
            }
        }

        void premiseTool1_UserInteractionEvent(InteractionEventArgs args)
        {
            OnUserInteraction(args);
        }

        private void OnUserInteraction(InteractionEventArgs args)
        {
            // Raised only when someone has subscribed.
            if (UserInteractionEvent != null)
            {
                UserInteractionEvent(args);
            }
        }

        /// <summary>
        /// We need to update the view if we don't respond with a button.
        /// I.e. the BindingSource for rules moved on in the list.
        /// </summary>
        private void BindingSourceRulebaseRules_CurrentChanged(object sender, EventArgs e)
        {
            variableDeclarationTool1.UpdateView();
            premiseTool1.UpdateView();
            ruleActionsCtrl1.UpdateView();
        }

        void ruleOverviewCtrl1_RuleUpdated()
        {
            variableDeclarationTool1.UpdateView();
            premiseTool1.UpdateView();
            ruleActionsCtrl1.UpdateView();
        }

        /// <summary>
        /// We need to update the variables view if we leave the Variable tab.
        /// This is necessary as CTRL+folder icon does not update the Variables view.
        /// </summary>
        void tabControlEditRule_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            TabControl tc = sender as TabControl;
            if (tc != null && tc.SelectedTab == tabPageVariables)
            {
                // The variables owner is updated before the premise and actions views refresh, so
                // they see the changed variables.
                variableDeclarationTool1.UpdateVariablesOwner();
                premiseTool1.UpdateView();
                ruleActionsCtrl1.UpdateView();
            }
        }
        

        private void button1_Click(object sender, EventArgs e)
        {
            this.textBox1.DataBindings.Clear();
            // This binds to the binding source's current item, so the text follows the list
            // position rather than _rule.
            textBox1.DataBindings.Add(new Binding("Text", this._registry.BindingSourceRulebaseRules, "RuleName" ));
        }

        #region Public methods

        protected override void OnLoad(EventArgs e)
        {
            // Sub-controls get their Rule and Rulebase before base.OnLoad raises Load. Rule and
            // Rulebase must already be set here, because a null Rulebase throws at
            // GetAllNamedConsequents.
            UpdateView();
            base.OnLoad(e);
        }

        public void UpdateView()
        {
            // Clear first, because Windows Forms throws ArgumentException when a second binding
            // targets the same Text property.
            textBox1.DataBindings.Clear();
            textBox1.DataBindings.Add(new Binding("Text", this._rule, "RuleName"));
            ruleOverviewCtrl1.Rule = _rule;
            ruleOverviewCtrl1.Consequents = _rulebase.GetAllNamedConsequents();
            ruleOverviewCtrl1.UpdateView();

            premiseTool1.Rule = _rule;
            premiseTool1.Rulebase = _rulebase;
            premiseTool1.UpdateView();

            variableDeclarationTool1.Rule = _rule;
            variableDeclarationTool1.Rulebase = _rulebase;
            variableDeclarationTool1.UpdateView();

            ruleActionsCtrl1.Rule = _rule;
            ruleActionsCtrl1.Rulebase = _rulebase;
            ruleActionsCtrl1.UpdateView();
        }

        #endregion

        

        #region Public accessors

        /// <summary>
        /// Gets or sets the rule to handle.
        /// </summary>
        public Rule Rule
        {
            get { return this._rule; }
            // Setting the rule does not refresh anything; call UpdateView afterwards.
            set { this._rule = value; }
        }

        /// <summary>
        /// Gets or sets the rulebase to handle.
        /// </summary>
        public Rulebase Rulebase
        {
            get { return this._rulebase; }
            set { this._rulebase = value; }
        }
        #endregion
        
        private void buttonShowInDiagram_Click(object sender, EventArgs e)
        {
            // The diagram request always carries a list holding just this rule.
            List<Rule> rules = new List<Rule>();
            rules.Add(this._rule);
            OnUserInteraction(new InteractionEventArgs("RuleSelectionDiagram", rules));
        }
    }
}
