/*
 * Runs one rulebase predicate from typed text and shows its boolean result and the values of its
 * return arguments. On each Execute click the handler clears the old output, loads all rulebases
 * if the Registry says they are not all loaded, compiles through its RuleEngine, parses the
 * consequent text into an argument list, and calls EvaluatePredicate with that array. The return
 * values are then read back out of the same array. A failure at any stage shows a warning box and
 * ends the click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    public partial class TestRuleTool : UserControl
    {
        private Registry _registry;

        public TestRuleTool()
        {
            InitializeComponent();
            _registry = Registry.GetInstance();
        }

        private void buttonExecute_Click(object sender, EventArgs e)
        {
            textBoxResult.Clear();
            listViewReturnArguments.Items.Clear();

            // Load all rulebases in draft and completud
            if (!_registry.AllRulebasesLoaded()) 
            {
                _registry.LoadAllRulebases();
            }

            // Compile the rules
            try
            {
                _registry.RuleEngine.Compile("Test", "Test");
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occured during compilation: " + ex.Message, "Compilation Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            List<object> consequentArguments = new List<object>();
            // Maps each return symbol to its position in consequentArguments, so its value can be
            // read back from the array after evaluation.
            Dictionary<string, int> returnArguments = new Dictionary<string, int>();

            // Format the consequent
            string rulebaseName = null;
            try
            {

                // Text before the first '(' is the rulebase name. With no '(' IndexOf gives -1,
                // Substring throws, and the catch reports an invalid consequent. For example,
                // "Rb(IN a, OUT INT total)" gives "Rb" here and "IN a, OUT INT total" as the
                // argument text.
                rulebaseName = textBoxConsequent.Text.Substring(0, textBoxConsequent.Text.IndexOf('(')).Trim();

                string arguments = textBoxConsequent.Text.Substring(textBoxConsequent.Text.IndexOf('(') + 1).Trim();
                arguments = arguments.Substring(0, arguments.IndexOf(')')).Trim();

                // Empty entries are dropped, so "Rb()" passes no arguments.
                string[] args = arguments.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                int argIndex = 0;
                foreach (string arg in args)
                {
                    string argTrimmed = arg.Trim();

                    // This is decided before the prefix is stripped. Prefix checks ignore case and
                    // need a trailing space, so "INPUT" keeps its text.
                    bool isReturnValue = argTrimmed.ToUpper().StartsWith("OUT ") || argTrimmed.ToUpper().StartsWith("RETURN ");

                    if (argTrimmed.ToUpper().StartsWith("IN "))
                    {
                        argTrimmed = argTrimmed.Substring("IN ".Length);
                    }
                    else if (argTrimmed.ToUpper().StartsWith("OUT "))
                    {
                        argTrimmed = argTrimmed.Substring("OUT ".Length);
                    }
                    else if (argTrimmed.ToUpper().StartsWith("RETURN "))
                    {
                        argTrimmed = argTrimmed.Substring("RETURN ".Length);
                    }

                    if (isReturnValue)
                    {
                        // Type and symbol will be delimited by a space
                        object returnArgumentValue = null;

                        // After its prefix, a return argument must read "type symbol". If there is
                        // only one word, index [1] throws and the whole consequent is rejected.
                        string returnArgumentType = argTrimmed.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                        string returnArgumentSymbol = argTrimmed.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[1].Trim();

                        // Only STRING and INT are accepted, ignoring case, and they pre-fill the
                        // slot with an empty string or 0. Any other type ends parsing.
                        if (string.Compare(returnArgumentType, "STRING", true) == 0)
                        {
                            returnArgumentValue = string.Empty;
                        }
                        else if (string.Compare(returnArgumentType, "INT", true) == 0)
                        {
                            returnArgumentValue = 0;
                        }
                        else
                        {
                            throw new ApplicationException("Return type not recognized: " + returnArgumentType);
                        }

                        // A repeated symbol makes Add throw, which is reported as an invalid
                        // consequent. In the example, total maps to index 1.
                        returnArguments.Add(returnArgumentSymbol, argIndex);
                        consequentArguments.Add(returnArgumentValue);
                    }
                    else
                    {
                        // Input arguments, with or without a prefix, are passed as their trimmed
                        // strings without type conversion.
                        consequentArguments.Add(argTrimmed);
                    }

                    argIndex++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid consequent format: " + ex.Message, "Invalid Consequent", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Execute the rule
            try
            {
                // The listed values are whatever each slot holds after EvaluatePredicate returns.
                // An untouched slot shows its placeholder, and null shows as an empty cell.
                object[] consequentArray = consequentArguments.ToArray();
                bool result = _registry.RuleEngine.EvaluatePredicate(rulebaseName, consequentArray);

                textBoxResult.Text = result.ToString();

                foreach (string variable in returnArguments.Keys)
                {
                    object value = consequentArray[returnArguments[variable]];

                    string valueString = string.Empty;

                    if (value != null)
                    {
                        valueString = value.ToString();
                    }

                    listViewReturnArguments.Items.Add(new ListViewItem(new string[] { variable, valueString }));

                }



            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not execute rule: " + ex.Message, "Execution Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

        }
    }
}
