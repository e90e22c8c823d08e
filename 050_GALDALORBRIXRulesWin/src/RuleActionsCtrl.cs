/*
 * Hosts an action editor that fills the control and lets a rule's pre-, true- and false-action
 * sets be edited against the rule's and rulebase's variables. Callers assign Rulebase and Rule,
 * then call UpdateView to load them into the editor. Any later edit reported by the editor marks
 * the current rule dirty.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace GALDALOR.BRIX.Rules.Win
{
  public class RuleActionsCtrl : UserControl
    {
        public RuleActionsCtrl()
        {
            InitializeComponent();
            _registry = Registry.GetInstance();
            editActionsTool1.ActionModified += new EditActionsTool.ActionModifiedEventHandler(editActionsTool1_ActionModified);
        }


        public event EventHandler ActionAdded;

        /// <summary>
        /// Flags the current rule as changed whenever the editor reports an action edit, so Rule
        /// must already be assigned by then.
        /// </summary>
        void editActionsTool1_ActionModified(EditActionsTool.ActionEventArgs e)
        {
            _rule.ForceDirty();
        }



        private void OnActionAdded()
        {
            // Checks for subscribers first, since raising an event with none attached would throw.
            if (ActionAdded != null)
            {
                ActionAdded(this, new EventArgs());
            }
        }

        #region WinForms controls
        private EditActionsTool editActionsTool1;
        #endregion

        #region Private data

        private Rulebase _rulebase;
        private Rule _rule;
        private Registry _registry;
        
        #endregion

        #region Initialization
        private void InitializeComponent()
        {
            this.editActionsTool1 = new EditActionsTool();
            this.SuspendLayout();
            // editActionsTool1
            this.editActionsTool1.Dock = DockStyle.Fill;
            this.editActionsTool1.Location = new System.Drawing.Point(0, 0);
            this.editActionsTool1.Name = "editActionsTool1";
            this.editActionsTool1.Size = new System.Drawing.Size(658, 563);
            this.editActionsTool1.TabIndex = 0;
            this.Controls.Add(this.editActionsTool1);
            this.Font = new System.Drawing.Font("Verdana", 8.25f);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "RuleActionsCtrl";
            this.Size = new System.Drawing.Size(658, 563);
            this.ResumeLayout(false);
        }
        #endregion

        #region Public Properties

        public Rulebase Rulebase
        {
            get
            {
                return _rulebase;
            }
            set
            {
                _rulebase = value;
            }
        }

        public Rule Rule
        {
            get
            {
                return _rule;
            }
            set
            {
                _rule = value;
            }
        }


        #endregion

        #region Public functions

        public void UpdateView()
        {
            // Both Rule and Rulebase must be set before this call, since both are dereferenced.
            // The editor receives the rule's own action lists, shows all three sections and is
            // given no formula.
            editActionsTool1.ConfigureTool(
                true, // show pre-actions
                true, // show true-actions
                true, // show false-actions
                this._rule.PreActions, // current set of pre-acctions to edit
                this._rule.TrueActions, // current set of true-actions to edit
                this._rule.FalseActions, // current set of false-actions to edit
                _rule.Variables, // Variables for this rule
                _rulebase.Variables, // Variables for this rulebase
                null, // No formula
                _rulebase.RulebaseExpressionSyntax);
        }
        #endregion

    }
}
