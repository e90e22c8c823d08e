/*
 * Gives an interactive console that parses and evaluates expressions against the current rule
 * project, echoing input and results into a read-only text box. Lines entered with Enter are
 * buffered in _expression. Shift+Enter or Run passes the buffer plus the current line to _Run.
 * _Run parses the text, copies the listed using namespaces into the RuleEngine, checks three
 * project settings, builds the data-interface and rule assemblies, and evaluates in
 * _evaluationContext. The namespace list starts with the designer entries plus the project's using
 * lists, and the add and remove buttons edit it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Expressions;
using System.Collections;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Win.Testing
{
    public partial class InteractiveTestingTool : UserControl
    {
        /// <summary>
        /// This context is created once and reused, so namespaces set in one run remain when a
        /// later run has an empty list.
        /// </summary>
        private IContext _evaluationContext;
        private Registry _registry;
        /// <summary>
        /// Holds lines buffered with Enter. Concatenation treats its initial null as empty, and the
        /// buffer is cleared once a parse succeeds.
        /// </summary>
        private string _expression;

        public InteractiveTestingTool()
        {
            InitializeComponent();
            _registry = Registry.GetInstance();

            _evaluationContext = new Context();
            _InitializeUsingNamespaces();
        }

        /// <summary>
        /// Appends the project's general, interface and rulebase using lists after the designer's
        /// System and System.Collections.Generic entries. Names already present are skipped, and a
        /// null or empty array adds nothing.
        /// </summary>
        private void _InitializeUsingNamespaces()
        {
            RuleProject currentProject = Registry.GetInstance().RuleProjectManager.CurrentProject;

            // Add general using statements to list
            string[] generalUsings = Registry.GetInstance().RuleProjectManager.CurrentProject.GetGeneralCSharpUsings();
            if ((generalUsings != null) && (generalUsings.Length > 0))
            {
                foreach (string item in generalUsings)
                {
                    if (!usingNamespacesListbox.Items.Contains(item))
                    {
                        usingNamespacesListbox.Items.Add(item);

                    }
                }
            }


            // Add Interface using statements to list
            string[] interfaceUsings = Registry.GetInstance().RuleProjectManager.CurrentProject.GetInterfaceCSharpUsings();
            if ((interfaceUsings != null) && (interfaceUsings.Length > 0))
            {
                foreach (string item in interfaceUsings)
                {
                    if (!usingNamespacesListbox.Items.Contains(item))
                    {
                        usingNamespacesListbox.Items.Add(item);

                    }

                }
            }


            // Add Rulebase using statements to list
            string[] rulebaseUsings = Registry.GetInstance().RuleProjectManager.CurrentProject.GetRulebaseCSharpUsings();
            if ((rulebaseUsings != null) && (rulebaseUsings.Length > 0))
            {
                foreach (string item in rulebaseUsings)
                {
                    if (!usingNamespacesListbox.Items.Contains(item))
                    {
                        usingNamespacesListbox.Items.Add(item);

                    }
                }
            }
        }
         
        /// <summary>
        /// Returns early when there is no parent form or when visible is an empty string (null
        /// passes). Otherwise it makes button the accept button if visible differs from selected,
        /// and calls ResetAcceptButton if they match.
        /// </summary>
        private void UpdateButtonAsAcceptButton(Button button, string visible, string selected)
        {
            Form parentForm = this.ParentForm;

            if (parentForm == null)
                return;
            
            if (visible != null && visible.Length == 0)
                return;
            

            if (visible != selected)
                SetAcceptButton(button);
            else
                ResetAcceptButton();
        }

        private void SetAcceptButton(Button button)
        {
            Form parentForm = this.ParentForm;

            if (parentForm != null)
                parentForm.AcceptButton = button;
        }

        private void ResetAcceptButton()
        {
            Form parentForm = this.ParentForm;
        }

        private void _Run()
        {
            string errorText = "";

           
            // Buffered lines are joined without a separator, so entering "1 +" and then "2" gives
            // "1 +2". A parse error is reported before any build step and leaves the buffer
            // intact.
            string expr = _expression + expressionComboBox.Text;
            GALDALOR.BRIX.Rules.Expressions.ExpressionParser expressionParser = new ExpressionParser();
            try
            {
                expressionParser.Parse(expr);
            }
            catch (System.Exception ex)
            {
                errorText = string.Format("*** ERROR: {0}{1}", ex.Message, Environment.NewLine);
                _OutputResult(errorText);
                return;
            }

        
            // The echo comes only after a successful parse. The buffer is then cleared, so a later
            // failure drops the buffered lines, while the combo box text remains.
            _OutputResult("\t<" + expr);

            // Reset expression
            _expression = "";

            List<string> compiledNamespaces = new List<string>();
            // Add using statements from the UI to the context
            foreach (string ns in usingNamespacesListbox.Items)
            {
                compiledNamespaces.Add(ns);
            }

           

            RuleEngine ruleEngine = Registry.GetInstance().RuleEngine;
            // A namespace is added to the engine's list only if absent. Removing it from the list
            // box later does not take it out of the engine.
            foreach (string ns in compiledNamespaces)
            {
                if (!ruleEngine.UsingNamespaces.Contains(ns))
                {
                    ruleEngine.UsingNamespaces.Add(ns);
                }
            }

            // All three settings must be non-empty. The first missing one is reported and the run
            // stops before anything is built.
            string rbClassName = Registry.GetInstance().RuleProjectManager.CurrentProject.GetRbClassname();
            if(String.IsNullOrEmpty(rbClassName)){
                _OutputResult("ERROR: No rulebase class name set. Please go to Settings page to set rulebase class name");
                return;
            }

            string rbNamespace = Registry.GetInstance().RuleProjectManager.CurrentProject.GetRbNamespace();
            if (String.IsNullOrEmpty(rbNamespace))
            {
                _OutputResult("ERROR: No rulebase namespace name set. Please go to Settings page to specify the rulebase namespace");
                return;
            }


            string ifNamespace = Registry.GetInstance().RuleProjectManager.CurrentProject.GetIfNamespace();
            if (String.IsNullOrEmpty(ifNamespace))
            {
                _OutputResult("ERROR: No interface namespace name set. Please go to Settings page to specify the interface namespace");
                return;
            }


            

            RuleInterfaceManager interfaceManager = Registry.GetInstance().RuleInterfaceManager;
            // Data interfaces are built before the rules. An exception from either build is
            // written out and ends the run.
            RuleDataInterfaceExecutionEngine engine = new RuleDataInterfaceExecutionEngine(interfaceManager, ruleEngine);
            try
            {
                engine.BuildDataInterfaces("TestInterfaceAssembly", false);
            }
            catch (System.Exception ex)
            {
                errorText = string.Format("*** ERROR: {0}{1}", ex.Message, Environment.NewLine);
                _OutputResult(errorText);
                return;
            }

            try
            {
                engine.BuildRules("TestInterfaceRulesAssembly", rbClassName, false);
            }
            catch (System.Exception ex)
            {
                errorText = string.Format("*** ERROR: {0}{1}", ex.Message, Environment.NewLine);
                _OutputResult(errorText);
                return;
            }

            // inject using statements into context
            if (compiledNamespaces.Count > 0)
            {
                // Assigned only when the list is non-empty; otherwise the context keeps its
                // earlier namespaces.
                _evaluationContext.UsingNamespaces = compiledNamespaces;
                
            }

            object result = null;
            try
            {
                result = expressionParser.Evaluate(_evaluationContext);
            }
            catch (System.Exception ex)
            {
                errorText = string.Format("*** ERROR: {0}{1}", ex.Message, Environment.NewLine);
                _OutputResult(errorText);
                return;
            }

            // A null result prints nothing. The input box is cleared only when the whole run
            // succeeds.
            if (result != null)
            {
                _OutputResult(">", result);
            }

            expressionComboBox.ResetText();
        }

        private void runButton_Click(object sender, EventArgs e)
        {
            _Run();
        }

        /// <summary>
        /// Appends a line only for non-empty text, then moves the caret to the end so the newest
        /// output scrolls into view.
        /// </summary>
        private void _OutputResult(string prefix, string resultString)
        {
            if(!string.IsNullOrEmpty(resultString)){
                outputTextbox.Text += prefix + resultString + Environment.NewLine;

                // Scroll to end
                outputTextbox.Select(outputTextbox.Text.Length - 1, 0);
                outputTextbox.ScrollToCaret();
            }
        }

        private void _OutputResult(string resultString)
        {
            _OutputResult("", resultString);
        }

      
        /// <summary>
        /// The string test must come before IEnumerable, because a string is enumerable and "ab"
        /// would otherwise print as "{ a, b }". Other collections print on one line, so 1, null and
        /// 3 become "{ 1, null, 3 }".
        /// </summary>
        private void _OutputResult(string prefix, object result)
        {

            if (result == null)
            {
                // The string literal binds to the string overload, not back to this one.
                _OutputResult(prefix, "null");
            }

            else if (result is string)
            {
                _OutputResult(prefix, result.ToString());
            }

            else if (result is IEnumerable)
            {
                outputTextbox.Text += prefix + "{ ";
                int index = 0;
                foreach (object o in (IEnumerable)result)
                {
                    if (index > 0)
                        outputTextbox.Text += ", ";
                    outputTextbox.Text += (o == null) ? "null" : o.ToString();
                    index++;
                }
                outputTextbox.Text += " }" + Environment.NewLine;

                // Scroll to end
                outputTextbox.Select(outputTextbox.Text.Length - 1, 0);
                outputTextbox.ScrollToCaret();


            }

            else
                _OutputResult(prefix, result.ToString());
        }


        private void expressionComboBox_TextChanged(object sender, EventArgs e)
        {

        }

        private void expressionComboBox_Enter(object sender, EventArgs e)
        {
        }

        private void expressionComboBox_Leave(object sender, EventArgs e)
        {
        }

        private void expressionComboBox_Validated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only Return is handled. With Shift it runs the buffer plus the current text. Without
        /// Shift it appends the current text to the buffer, echoes it with a "&lt;&lt;" marker, and
        /// clears the box.
        /// </summary>
        private void expressionComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (e.Shift)
                    {
                        _Run();
                    }
                    else
                    {
                        string txt = expressionComboBox.Text;
                        _expression += txt;
                        _OutputResult("\t<<\t" + txt);
                        expressionComboBox.ResetText();
                    }
                    break;
               
            }
        }

        /// <summary>
        /// Adds the name without the duplicate check the initial load uses.
        /// </summary>
        private void addNamespaceBtn_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(namespaceTxt.Text)){
                usingNamespacesListbox.Items.Add(namespaceTxt.Text);
                namespaceTxt.Clear();
            }
        }

        /// <summary>
        /// The removed name goes back into the text box so it can be edited and added again.
        /// </summary>
        private void removeNamespaceBtn_Click(object sender, EventArgs e)
        {
            if(usingNamespacesListbox.SelectedItem != null) {
                string selectedTxt = usingNamespacesListbox.SelectedItem.ToString();
                usingNamespacesListbox.Items.Remove(usingNamespacesListbox.SelectedItem);
                namespaceTxt.Text = selectedTxt;
            }
        }


    }
}
