/*
 * Provides bulk search and text-edit tools over the JavaScript rule definitions held by a
 * RulebaseManager, writing every result as a line in richTextBox1 through AppendText. Menu
 * handlers read textBox1 and textBox2, then find rules by plain substring, by whole-word regex, or
 * by the name that follows the "function" keyword. Several handlers widen that set with
 * AppendRulesWithSameFunctionName and GetAllDependentRules. Edits splice text into a bracketed
 * parameter list and store it with Rulebase.EditRule. The rulebaseManager property must be set
 * before the window loads; most handlers do nothing while it is null.
 */
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace GALDALOR.ShipRules.RuleDiagram.Controls.Utilities
{
    /// <summary>
    /// Interaction logic for RulesModUtilityWindow.xaml
    /// </summary>
    public partial class RulesModUtilityWindow : Window
    {            


        /// <summary>
        /// Keyword used to locate a rule's function header; most lookups compare it
        /// case-insensitively, but GetFunctionName and GetIndexOfFunctionDefinition match it
        /// case-sensitively.
        /// </summary>
        private const string FUNCTION_STRING = "function";

        public RulesModUtilityWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // rulebaseManager is read here without a null check, so it has to be assigned before
            // the window is shown.
            status1.Content = rulebaseManager.LoadedRules.Count.ToString() + " rules loaded.";
        }

        public Rulebase rulebase { get; set; }
        /// <summary>
        /// Source of every rule searched or edited here; while it is null, most handlers return at
        /// once.
        /// </summary>
        public RulebaseManager rulebaseManager { get; set; }

        private void MenuItem_ValidateRuleOids(object sender, RoutedEventArgs e)
        {
            // Reads each rulebase's file from disk rather than the loaded rules, so it checks the
            // oids as they are stored in the files.
            if (rulebaseManager == null) return;

            Dictionary<Guid, Rule> rulesFound = new Dictionary<Guid, Rule>();
            richTextBox1.Document.Blocks.Clear();
            Cursor = Cursors.Wait;

            List<Guid> found = new List<Guid>();
            // dupList maps an oid to its total number of occurrences; the first repeat stores 2 to
            // count the first sighting as well, so three ruledefs sharing one oid end with a value
            // of 3.
            Dictionary<Guid, int> dupList = new Dictionary<Guid, int>();

            foreach (KeyValuePair<string, Rulebase> kp in rulebaseManager.Rulebases)
            {
                string rbFile = kp.Value.Filename;

                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.Load(kp.Value.Filename);
                // "//ruledef" selects ruledef elements at any depth, and the duplicate check spans
                // all files, not just each file on its own.
                System.Xml.XmlNodeList nodeList = xmlDocument.SelectNodes("//ruledef");

                foreach (System.Xml.XmlNode node in nodeList)
                {
                    var attributeOid = node.Attributes.GetNamedItem("oid");
                    // A ruledef without an oid attribute, or with text that is not a GUID, throws
                    // here, and the exception leaves the handler.
                    Guid oid = new Guid(attributeOid.Value.ToString());
                    if (found.Contains(oid))
                    {
                        if (dupList.Keys.Contains(oid))
                            dupList[oid] = dupList[oid] + 1;
                        else
                            dupList.Add(oid, 2);
                    }
                    else
                        found.Add(oid);
                }
            }

            if (dupList.Count > 0)
            {
                AppendText("DUPLICATED GUIDS FOUND!");
                foreach (Guid oid in dupList.Keys)
                {
                    AppendText("oid: " + oid.ToString() + "  is identical for " + dupList[oid].ToString() + " rules.");
                }
            }
            else AppendText("No duplicated oid's found.");
            Cursor = null;
        }

        /// <summary>
        /// Lists the rules whose text contains the textBox1 word as a whole word, then counts the
        /// rules that depend on them through function calls, directly or transitively.
        /// </summary>
        private void MenuItem_FindUseOfVariable(object sender, RoutedEventArgs e)
        {
            string searchText = textBox1.Text;
            if (rulebaseManager == null) return;

            List<string> functionNames = new List<string>();
            richTextBox1.Document.Blocks.Clear();
            Cursor = Cursors.Wait;

            List<Rule> controlRules = new List<Rule>();
            List<Rule> rulesFound = FindRulesThatContainsWholeWord(searchText);

            AppendText("\nUsed in " + rulesFound.Count.ToString() + " primary rules:");

            int originalCount = rulesFound.Count;
            List<Rule> dependentRulesStart = new List<Rule>(rulesFound);

            int dependentCount = dependentRulesStart.Count;
            // The budget is passed by ref, so it caps the total number of GetAllDependentRules
            // calls across the whole recursion at 500, not the depth of a single branch.
            int maxRecursive = 500;
            List<Rule> allDependentRules = GetAllDependentRules(dependentRulesStart, ref maxRecursive);

            // Merges the dependents into the start list without duplicates, so Total is the size
            // of the union of primary and dependent rules.
            foreach (var rule in allDependentRules)
            {
                if (!dependentRulesStart.Contains(rule))
                    dependentRulesStart.Add(rule);
            }

            AppendText("These rules are used by total " + allDependentRules.Count.ToString() + " other rules. Total=" + dependentRulesStart.Count.ToString());

            GetFunctionName(dependentRulesStart);


            Cursor = null;

        }

        private void MenuItem_Find(object sender, RoutedEventArgs e)
        {
            if (rulebaseManager == null) return;

            string searchText = textBox1.Text;
            int found = 0;
            richTextBox1.Document.Blocks.Clear();
            Cursor = Cursors.Wait;

            foreach (Rule r in rulebaseManager.LoadedRules)
            {
                if (r.RuleExpressionSyntax == ExpressionType.JavaScript)
                {
                    if (r.RuleDefinition.Contains(searchText))
                    {
                        // Splitting on '\n' leaves any '\r' at the end of each line; the Trim
                        // below removes it before the line is shown.
                        string[] lines = r.RuleDefinition.Split('\n');
                        for (int i = 0; i < lines.Length; i++)
                        {
                            if (lines[i].Contains(searchText))
                            {
                                found++;
                                AppendText(r.RuleName + " line " + i.ToString() + "\t:" + lines[i].Trim());
                            }
                        }
                    }

                }
                else AppendText("Not all rules were in javascript syntax.");
            }
            AppendText("Found " + found.ToString() + " occurenses.");
            Cursor = null;

        }
        /// <summary>
        /// Collects the distinct tokens that begin with the search text. For "vessel." in "a =
        /// vessel.Length+1", the token runs to the first delimiter and yields "vessel.Length".
        /// </summary>
        private void MenuItem_FindBeginWith(object sender, RoutedEventArgs e)
        {
            if (rulebaseManager == null) return;

            string searchText = textBox1.Text;
            List<string> found = new List<string>();
            richTextBox1.Document.Blocks.Clear();
            Cursor = Cursors.Wait;

            foreach (Rule r in rulebaseManager.LoadedRules)
            {
                if (r.RuleExpressionSyntax == ExpressionType.JavaScript)
                {
                    if (r.RuleDefinition.Contains(searchText))
                    {
                        int next = 0;
                        while ((next = r.RuleDefinition.IndexOf(searchText, next)) >= 0)
                        {
                            // pos is the first delimiter at or after the match. It is -1 when no
                            // delimiter follows, and equals next when the search text itself
                            // starts with a delimiter.
                            int pos = r.RuleDefinition.IndexOfAny(" =&();/+-\t\r\n,".ToCharArray(), next);
                            // Only a non-empty token goes through the duplicate check; the else
                            // branch adds the rest of the definition without that check.
                            if (pos > next)
                            {
                                string word = r.RuleDefinition.Substring(next, pos - next);
                                if (!found.Contains(word))
                                    found.Add(word);

                            }
                            else
                                found.Add(r.RuleDefinition.Substring(next));
                            // Skipping past the whole match means that overlapping occurrences
                            // inside it are not reported.
                            next += searchText.Length;
                        }
                    }
                }
                else AppendText("Not all rules were in javascript syntax.\n");
            }
            // The default string comparer is culture-sensitive, so the order follows the current
            // culture, not ordinal order.
            found.Sort();
            foreach (string s in found) AppendText(s);

            AppendText("\nFound " + found.Count.ToString() + " occurenses.\n");
            Cursor = null;

        }
        /// <summary>
        /// Produces two lists: rules whose name contains the text, and the result of searching the
        /// manager for the text followed by "(", which is printed as uses of the rule.
        /// </summary>
        private void MenuItem_FindRule(object sender, RoutedEventArgs e)
        {
            if (rulebaseManager == null) return;

            string searchString = textBox1.Text;
            List<string> functionNames = new List<string>();
            richTextBox1.Document.Blocks.Clear();
            Cursor = Cursors.Wait;

            List<Rule> rulesFound = new List<Rule>();
            string message;
            rulesFound = FindRules(rulebaseManager, searchString, out message);

            AppendText("\nFound " + rulesFound.Count.ToString() + " rules matching '" + searchString + "':");
            if (!string.IsNullOrWhiteSpace(message))
                AppendText(message);
            foreach (Rule rule in rulesFound)
                AppendText(rule.RuleName);

            // The list is emptied first because it is passed into the search as the collection to
            // fill.
            rulesFound.Clear();
            rulesFound = RuleSearchUtil.SearchRulebaseManager(rulesFound, rulebaseManager, searchString + "(", out message);
            AppendText("\nFound " + rulesFound.Count.ToString() + " use of rule:");
            foreach (Rule rule in rulesFound)
                AppendText(rule.RuleName);

            Cursor = null;
        }
        /// <summary>
        /// Name matching is case-sensitive. Non-JavaScript rules are skipped, and message holds one
        /// notice however many of them there are.
        /// </summary>
        private static List<Rule> FindRules(RulebaseManager rulebaseManager, string searchString, out string message)
        {
            List<Rule> rules = new List<Rule>();
            message = "";

            foreach (Rule rule in rulebaseManager.LoadedRules)
            {
                if (rule.RuleExpressionSyntax == ExpressionType.JavaScript)
                {
                    if (rule.RuleName.Contains(searchString))
                        rules.Add(rule);
                }
                else message = "Not all rules were in javascript syntax";
            }
            return rules;
        }
        private void MenuItem_AddParamter(object sender, RoutedEventArgs e)
        {
            // textBox1 holds the text that selects the primary rules, and textBox2 holds the
            // parameter in "name:Type" form.
            string functionName = textBox1.Text;
            string addPara = textBox2.Text;
            int modifiedcount = 0;

            // Text without ':' is cleared whichever button is pressed, so AddParamter only reports
            // the affected rules and edits nothing.
            if (addPara.Contains(':') == false && addPara.Length > 0)
            {
                MessageBox.Show("Unknown format of parameter (B). No parameter will be added.", "Add Paramter", MessageBoxButton.YesNo);
                addPara = "";
            }

            AddParamter(functionName, addPara);
        }
        private void MenuItem_AddALLParamters(object sender, RoutedEventArgs e)
        {
            int modCount = 0;

            // The run continues only when the first two dialogs are answered Yes and the third is
            // answered No.
            if (MessageBox.Show("ERRU SIKKER PÅ HVA DU GJØR!!?????", "SINNSYK OPERASJON!", MessageBoxButton.YesNo) == MessageBoxResult.No) return;
            if (MessageBox.Show("Helt sikker?", "SINNSYK OPERASJON!", MessageBoxButton.YesNo) == MessageBoxResult.No) return;
            if (MessageBox.Show("Du er gal!", "SINNSYK OPERASJON!", MessageBoxButton.YesNo) == MessageBoxResult.Yes) return;

            // Each call clears the output and asks for its own confirmation, so only the last
            // call's log stays visible.
            modCount += AddParamter("bucklinginf.", "bucklinginf:HSR_Ch6_Sc3_Buckling_Interface");
            // Each pair selects rules by a member-access prefix and adds a parameter with the same
            // name, e.g. rules using "vessel." get "vessel:INSHIPGEN".
            modCount += AddParamter("HSRPlating.", "HSRPlating:HSRPlatingType");
            modCount += AddParamter("stiffener.", "stiffener:RULEST");
            modCount += AddParamter("HSRStiffener.", "HSRStiffener:HSRStiffenerType");
            modCount += AddParamter("HSRDesignLoads.", "HSRDesignLoads:HSRDesignLoadsType");
            modCount += AddParamter("ruleSS.", "ruleSS:RuleSectionScantlings");
            modCount += AddParamter("rhullgir.", "rhullgir:RHULLGIR");
            modCount += AddParamter("rpldef.", "rpldef:RULEPL");
            modCount += AddParamter("rlsdef.", "rlsdef:RLOAD_SCENARIO");
            modCount += AddParamter("lo.", "lo:RLOADS");
            modCount += AddParamter("HSRCommon.", "HSRCommon:HSRCommonType");
            modCount += AddParamter("vessel.", "vessel:INSHIPGEN");

            AppendText("\nTOTAL " + modCount.ToString() + " MODIFICATION DONE.\n");
        }
        /// <summary>
        /// Builds the set of rules to change in three steps: rules containing the search text,
        /// every rule defining the same function names, and then all transitive callers. After
        /// confirmation it prepends the parameter to each rule's own function header and inserts
        /// the variable name into calls to any function in the set. Returns function edits plus
        /// call edits, or 0 when nothing is confirmed.
        /// </summary>
        private int AddParamter(string searchString, string addPara)
        {
            int modifiedcount = 0;

            if (rulebaseManager == null) return modifiedcount;

            List<string> functionNames = new List<string>();
            richTextBox1.Document.Blocks.Clear();
            Cursor = Cursors.Wait;
            List<Rule> allFound = new List<Rule>();



            // FindRulesThatContains throws as soon as it meets a non-JavaScript rule, and the
            // exception leaves this method.
            Dictionary<Rule, string> rulesFound = FindRulesThatContains(searchString);
            AppendText("\nFound " + rulesFound.Count.ToString() + " primary rules:");

            int originalCount = rulesFound.Count;
            foreach (Rule r in rulesFound.Keys)
            {
                // Pads each sample to the search length plus 10 so that the rule names after the
                // tab line up.
                AppendText("(" + rulesFound[r].ToString().Trim().PadRight(searchString.Length + 10) + ")\t" + r.RuleName);
            }

            List<Rule> controlRules = new List<Rule>(rulesFound.Keys.ToArray());
            // Mutates controlRules in place; rulesFound keeps only the primary hits.
            AppendRulesWithSameFunctionName(controlRules);
            AppendText("\nFound " + rulesFound.Count.ToString() + " primary rules with all functions:");


            int maxRecursive = 500;
            List<Rule> dependentRules = GetAllDependentRules(controlRules, ref maxRecursive);

            foreach (var rule in dependentRules)
            {
                if (!controlRules.Contains(rule))
                    controlRules.Add(rule);
            }

            AppendText("\nFound total " + controlRules.Count.ToString() + " rules to modify.");

            GetFunctionName(controlRules);

            if (!string.IsNullOrWhiteSpace(addPara))
            {
                if (MessageBox.Show("Found total " + controlRules.Count.ToString() + " rules to modify.\nSure you want to add parameter '" + addPara + "'?", "Modify", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    int modifiedFunctionsCount = 0;
                    int modifiedCallsCount = 0;
                    int indexParaName = addPara.IndexOf(':');
                    // The variable is the text before ':', e.g. "vessel:INSHIPGEN" gives "vessel".
                    // If ':' is at index 0, the name is empty and AddParameterToRuleCalls leaves
                    // every call unchanged.
                    string variableName = indexParaName > 0 ? addPara.Substring(0, indexParaName).Trim() : "";

                    // The names are taken before any edit, so a header changed in this loop still
                    // matches every name in the set.
                    List<string> calledFunctionNames = GetFunctionName(controlRules);

                    foreach (Rule r in controlRules)
                    {
                        // Each rule has its own try: a failure is logged and the loop goes on, but
                        // when the header edit throws, that rule's call edits are skipped as well.
                        try
                        {
                            AddParameterToFunction(r, addPara);
                            modifiedFunctionsCount++;

                            modifiedCallsCount += AddParameterToRuleCalls(r, calledFunctionNames, variableName);
                        }
                        catch (Exception ex)
                        {
                            AppendText(ex.Message);
                        }
                    }
                    AppendText("MODIFICATION DONE: " + modifiedFunctionsCount.ToString() + " function changed and " + modifiedCallsCount.ToString() + " calls modified.");
                    modifiedcount = modifiedFunctionsCount + modifiedCallsCount;
                }
            }
            Cursor = null;
            return modifiedcount;
        }

        /// <summary>
        /// Scans only after the first "{" that follows the first "function", so the rule's own
        /// header is not touched. An occurrence counts as a call when the text from one character
        /// before it up to the next "(", trimmed of delimiters, equals the name. The variable goes
        /// first in the argument list: "calc(a)" becomes "calc(vessel, a)" and "calc()" becomes
        /// "calc(vessel)".
        /// </summary>
        private int AddParameterToRuleCalls(Rule rule, List<string> funcList, string variableName)
        {
            if (string.IsNullOrWhiteSpace(variableName)) return 0;


            string ruleDefinition = rule.RuleDefinition;
            int count = 0;
            int funcStart = ruleDefinition.IndexOf(FUNCTION_STRING, StringComparison.InvariantCultureIgnoreCase);
            if (funcStart < 0) return 0;
            funcStart = ruleDefinition.IndexOf("{", funcStart);
            if (funcStart < 0) return 0;

            foreach (string funcName in funcList)
            {
                int next = funcStart;
                // The insert lands after next, so earlier positions stay valid; advancing by 1
                // moves the scan on past each occurrence.
                while ((next = ruleDefinition.IndexOf(funcName, next)) >= 0)
                {
                    int startBracket = ruleDefinition.IndexOf("(", next);
                    int startBracket2 = ruleDefinition.IndexOf("(", next + funcName.Length);
                    int endBracket = ruleDefinition.IndexOf(")", next + funcName.Length);
                    // True when the character before the occurrence is a Unicode separator such as
                    // a space; only such non-matching occurrences are reported below.
                    var x = char.IsSeparator(ruleDefinition, next - 1);
                    if (startBracket2 >= 0)
                    {
                        // The slice starts one character early so that a letter before the name
                        // stays in it: "recalc(" trims to "recalc", which does not equal "calc",
                        // so that occurrence is not treated as a call.
                        string subRuleDef = ruleDefinition.Substring(next - 1, startBracket2 - next + 1);
                        string actualFuncName = subRuleDef.Trim(" ,\t\n()+-*/{".ToArray());
                        if (actualFuncName == funcName)
                        {
                            // The argument text runs from the bracket to the first ")" after the
                            // name; blank means an empty list, so no comma is added.
                            if (string.IsNullOrWhiteSpace(ruleDefinition.Substring(startBracket2 + 1, endBracket - startBracket2 - 1).Trim()))
                                ruleDefinition = ruleDefinition.Insert(startBracket2 + 1, variableName);
                            else
                                ruleDefinition = ruleDefinition.Insert(startBracket2 + 1, variableName + ", ");
                            count++;
                        }
                        else if (x)
                        {
                            AppendText("PS: Not changed: " + actualFuncName + " in " + rule.RuleName);
                        }
                    }
                    next += 1;
                }
            }
            // The definition is written back only when at least one call was changed.
            if (count > 0)
                rule.Rulebase.EditRule(rule.RuleName, ruleDefinition);
            return count;
        }

        /// <summary>
        /// Requires a JavaScript rule with exactly one case-insensitive "function" anywhere in its
        /// text; otherwise it throws, and the caller logs the exception.
        /// </summary>
        private void AddParameterToFunction(Rule rule, string addPara)
        {
            if (rule.RuleExpressionSyntax != ExpressionType.JavaScript) throw new Exception("Function definition not found in rule " + rule.RuleName);

            int funcStart = rule.RuleDefinition.IndexOf(FUNCTION_STRING, StringComparison.InvariantCultureIgnoreCase);

            if (funcStart < 0) throw new Exception("Function definition not found in rule " + rule.RuleName);
            if (rule.RuleDefinition.IndexOf(FUNCTION_STRING, funcStart + 1, StringComparison.InvariantCultureIgnoreCase) >= 0)
                throw new Exception("Multiple definition of 'Function' found in rule " + rule.RuleName);

            // The search starts two characters past the keyword, so in "function f(x)" it begins
            // exactly at "(".
            int startBracket = rule.RuleDefinition.IndexOf("(", funcStart + FUNCTION_STRING.Length + 2, StringComparison.InvariantCultureIgnoreCase);
            int endBracket = rule.RuleDefinition.IndexOf(")", funcStart + FUNCTION_STRING.Length + 2, StringComparison.InvariantCultureIgnoreCase);
            string newRuleDef;
            // An empty list gets the bare parameter; otherwise the parameter goes in front of the
            // existing ones: "function f(a:T)" becomes "function f(vessel:INSHIPGEN, a:T)".
            if (string.IsNullOrWhiteSpace(rule.RuleDefinition.Substring(startBracket + 1, endBracket - startBracket - 1).Trim()))
                newRuleDef = rule.RuleDefinition.Insert(startBracket + 1, addPara);
            else
                newRuleDef = rule.RuleDefinition.Insert(startBracket + 1, addPara + ", ");

            rule.Rulebase.EditRule(rule.RuleName, newRuleDef);
        }


        /// <summary>
        /// Finds rules by whole-word match of textBox1 and, after confirmation, replaces every
        /// whole-word occurrence with textBox2. A blank replacement changes nothing.
        /// </summary>
        private void MenuItem_ReplaceWholeWord(object sender, RoutedEventArgs e)
        {
            if (rulebaseManager == null) return;
            Cursor = Cursors.Wait;

            string searchString = textBox1.Text;
            string replaceString = textBox2.Text;
            int modifiedcount = 0;


            List<Rule> rulesFound = FindRulesThatContainsWholeWord(searchString);

            if (!string.IsNullOrWhiteSpace(replaceString))
            {
                if (MessageBox.Show("Found total " + rulesFound.Count.ToString() + " rules to modify.\nSure you want to replace '" + searchString + "' with '" + replaceString + "'?", "Modify", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    foreach (Rule r in rulesFound)
                    {
                        // The pattern uses \b boundaries around the escaped word, matching the
                        // search used to find these rules.
                        string newRuleDef = Regex.Replace(r.RuleDefinition, @"\b" + Regex.Escape(searchString) + @"\b", replaceString);

                        if (r.RuleDefinition != newRuleDef)
                        {
                            r.Rulebase.EditRule(r.RuleName, newRuleDef);
                            modifiedcount++;
                        }
                        else
                            AppendText("Hmmmm");
                    }
                    AppendText("MODIFICATION DONE: " + modifiedcount.ToString() + " rules changed.");
                }
            }

            Cursor = null;

        }
        /// <summary>
        /// Extends the list in place with every loaded rule whose header declares a function name
        /// already present in it; each name costs one full scan of the loaded rules.
        /// </summary>
        private void AppendRulesWithSameFunctionName(List<Rule> rules)
        {
            List<string> functionNames = GetFunctionName(rules);

            foreach (string functionName in functionNames)
            {
                List<Rule> funcRules = FindRulesWithFunctionName(functionName);
                foreach (Rule funcRule in funcRules)
                {
                    if (!rules.Contains(funcRule))
                        rules.Add(funcRule);
                }
            }
        }

        /// <summary>
        /// Returns the rules whose function body mentions the function name of any input rule,
        /// together with their same-name siblings, leaving out the inputs, and then recurses on the
        /// newly found set. For example, if B calls A and C calls B, then [A] yields B, the
        /// recursion on [B] yields C, and any A it returns is dropped, giving [B, C].
        /// </summary>
        private List<Rule> GetAllDependentRules(List<Rule> rules, ref int maxRecursive)
        {
            List<Rule> dependentRules = new List<Rule>();

            // Pre-decrement: the call that finds the budget at 1 returns empty, so a budget of 500
            // allows 499 searches.
            if (--maxRecursive <= 0) return dependentRules;

            foreach (Rule rule in rules)
            {
                string functionName = GetFunctionName(rule);

                foreach (Rule maybeDependent in rulebaseManager.LoadedRules)
                {
                    // The match is a plain substring, so the name "calc" also matches a body that
                    // contains "recalc".
                    if (functionBodyContains(maybeDependent, functionName))
                    {
                        List<Rule> newDepExpressRules = new List<Rule>();
                        newDepExpressRules.Add(maybeDependent);
                        AppendRulesWithSameFunctionName(newDepExpressRules);

                        foreach (Rule newDepRule in newDepExpressRules)
                        {
                            if (!rules.Contains(newDepRule) && !dependentRules.Contains(newDepRule))
                                dependentRules.Add(newDepRule);
                        }
                    }
                }
            }
            // Recursion happens only when new rules were found; the shared budget bounds it when
            // rules keep turning up in one another's results.
            if (dependentRules.Count > 0)
            {
                foreach (Rule r in GetAllDependentRules(dependentRules, ref maxRecursive))
                {
                    if (!dependentRules.Contains(r) && !rules.Contains(r))
                        dependentRules.Add(r);
                }
            }

            return dependentRules;
        }

        /// <summary>
        /// Searches from the first "{" after the function keyword to the end of the definition. It
        /// throws, rather than returning false, when GetIndexOfFunctionDefinition finds no function
        /// or several.
        /// </summary>
        private bool functionBodyContains(Rule rule, string text)
        {
            int fstart = GetIndexOfFunctionDefinition(rule);

            if (fstart < 0) return false;
            fstart = rule.RuleDefinition.IndexOf("{", fstart);
            if (fstart < 0) return false;
            fstart = rule.RuleDefinition.IndexOf(text, fstart);
            if (fstart < 0) return false;
            return true;
        }
        /// <summary>
        /// Returns distinct names in first-seen order, and throws if any rule lacks the keyword.
        /// </summary>
        private List<string> GetFunctionName(List<Rule> rules)
        {
            List<string> names = new List<string> { };
            foreach (Rule r in rules)
            {
                string fn = GetFunctionName(r);
                if (!names.Contains(fn)) names.Add(fn);
            }
            return names;
        }

        /// <summary>
        /// Case-sensitive search; the name is the trimmed text between the keyword and the next
        /// "(", so "function calc (a)" gives "calc". With no "(" after the keyword, the length is
        /// negative and Substring throws.
        /// </summary>
        private string GetFunctionName(Rule rule)
        {
            int index = rule.RuleDefinition.IndexOf(FUNCTION_STRING);


            if (index >= 0)
            {
                index += FUNCTION_STRING.Length;
                int nextBracket = rule.RuleDefinition.IndexOf("(", index);
                int length = nextBracket - index;

                return rule.RuleDefinition.Substring(index, length).Trim();
            }

            throw new ApplicationException("Funtion not defined");
        }

        /// <summary>
        /// Maps each JavaScript rule containing the text to a sample around the first hit, and
        /// throws on the first non-JavaScript rule.
        /// </summary>
        private Dictionary<Rule, string> FindRulesThatContains(string searchString)
        {
            Dictionary<Rule, string> result = new Dictionary<Rule, string>();

            foreach (Rule rule in rulebaseManager.LoadedRules)
            {
                if (rule.RuleExpressionSyntax == ExpressionType.JavaScript)
                {
                    int start = rule.RuleDefinition.IndexOf(searchString);
                    if (start >= 0)
                    {
                        if (!result.Keys.Contains(rule))
                        {
                            // The sample starts 5 characters early and is 10 characters longer
                            // than the search text, clamped to the definition. For "lo." found at
                            // index 2, the start becomes 0 and the length 13.
                            start = start - 5;
                            int length = searchString.Length + 10;
                            if (start < 0) start = 0;
                            if (length + start > rule.RuleDefinition.Length)
                                length = rule.RuleDefinition.Length - start;
                            string sample = rule.RuleDefinition.Substring(start, length);
                            result.Add(rule, sample);
                        }
                        else throw new ApplicationException("Rule already found.");
                    }
                }
                else throw new ApplicationException("Not all rules were in javascript syntax.");
            }
            return result;
        }
        /// <summary>
        /// Whole-word search that throws on the first non-JavaScript rule. \b needs a word/non-word
        /// change, so "vessel." matches in "vessel.Length" but not before a space, as in "vessel.
        /// x".
        /// </summary>
        private List<Rule> FindRulesThatContainsWholeWord(string searchString)
        {
            List<Rule> result = new List<Rule>();

            foreach (Rule rule in rulebaseManager.LoadedRules)
            {
                if (rule.RuleExpressionSyntax == ExpressionType.JavaScript)
                {
                    // The plain IndexOf is a cheap pre-filter before the regex. The search word is
                    // escaped, so "." or "(" in it are matched literally.
                    if (rule.RuleDefinition.IndexOf(searchString) >= 0 && System.Text.RegularExpressions.Regex.IsMatch(rule.RuleDefinition, @"\b" + System.Text.RegularExpressions.Regex.Escape(searchString) + @"\b"))
                    {
                        if (!result.Contains(rule))
                        {
                            result.Add(rule);
                        }
                        else throw new ApplicationException("Rule already found.");
                    }
                }
                else throw new ApplicationException("Not all rules were in javascript syntax.");
            }
            return result;
        }
        /// <summary>
        /// Returns the JavaScript rules whose header line declares funcName, comparing
        /// case-sensitively. Lines are split on space, tab and "(", so "function calc(a)" gives
        /// "function", "calc", "a)". A null manager gives an empty list, and a non-JavaScript rule
        /// throws.
        /// </summary>
        private List<Rule> FindRulesWithFunctionName(string funcName)
        {
            List<Rule> rules = new List<Rule>();

            if (rulebaseManager != null)
            {
                string searchString = funcName;
                foreach (Rule rule in rulebaseManager.LoadedRules)
                {
                    if (rule.RuleExpressionSyntax == ExpressionType.JavaScript)
                    {
                        // A cheap substring check before the lines of each definition are split.
                        if (rule.RuleDefinition.Contains(searchString))
                        {
                            // get first word after 'function'!
                            string[] lines = rule.RuleDefinition.Split('\n');
                            for (int i = 0; i < lines.Length; i++)
                            {
                                if (lines[i].IndexOf(FUNCTION_STRING, StringComparison.InvariantCultureIgnoreCase) >= 0)
                                {
                                    var words = lines[i].Split(new char[] { ' ', '\t', '(' }, StringSplitOptions.RemoveEmptyEntries);
                                    bool foundfunction = false;
                                    foreach (var word in words)
                                    {
                                        if (foundfunction)
                                        {
                                            if (string.Compare(word, funcName) == 0)
                                            {
                                                rules.Add(rule);
                                                break;
                                            }
                                            else
                                                continue;
                                        }
                                        else if (string.Compare(word, FUNCTION_STRING, true) == 0) // true: ignore case_
                                        {
                                            foundfunction = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else throw new Exception("Not all rules were in javascript syntax.");
                }
            }
            return rules;
        }
        private void AppendText(string text)
        {
            // Each call adds its own paragraph, so every message is on its own line.
            richTextBox1.Document.Blocks.Add(new Paragraph(new Run(text)));
        }


        private void MenuItem_Replace(object sender, RoutedEventArgs e)
        {

        }


        private void MenuItem_RemoveParameter(object sender, RoutedEventArgs e)
        {
            // As with adding, textBox1 names the function and textBox2 holds the full "name:Type"
            // parameter; text without ':' is cleared, so only the listing runs.
            string functionName = textBox1.Text;
            string removePara = textBox2.Text;
            int modifiedcount = 0;

            if (removePara.Contains(':') == false && removePara.Length > 0)
            {
                MessageBox.Show("Unknown format of parameter (B). No parameter will be removed.", "Remove Parameter", MessageBoxButton.OK);
                removePara = "";
            }

            RemoveParamter(functionName, removePara);
        }

        /// <summary>
        /// Removes a parameter from the header of each rule defining functionName, then from calls
        /// in other rules that use the name as a whole word. Returns headers changed plus call
        /// occurrences processed.
        /// </summary>
        private int RemoveParamter(string functionName, string parameterDef)
        {
            int modifiedcount = 0;
            if (rulebaseManager == null) return modifiedcount;

            List<string> functionNames = new List<string>();
            richTextBox1.Document.Blocks.Clear();
            Cursor = Cursors.Wait;
            List<Rule> allFound = new List<Rule>();

            List<Rule> controlRules = FindRulesWithFunctionName(functionName);
            // This whole-word search also finds the defining rules, because the name occurs in
            // their own header; they are excluded when calls are edited.
            List<Rule> usedIn = FindRulesThatContainsWholeWord(functionName);


            AppendText("\nFound " + controlRules.Count.ToString() + " primary rules:");

            int originalCount = controlRules.Count;
            foreach (Rule r in controlRules)
                AppendText("\t" + r.RuleName);

            AppendText("\nCalled directly from " + usedIn.Count.ToString() + " rules.");


            if (!string.IsNullOrWhiteSpace(parameterDef))
            {
                if (MessageBox.Show("Sure you want to remove parameter '" + parameterDef + "'?", "Modify", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    int count = 0;
                    int callModCount = 0;
                    int indexParaName = parameterDef.IndexOf(':');
                    // Calls are matched by the part before ':', while headers are matched by the
                    // full parameter definition.
                    string variableName = indexParaName > 0 ? parameterDef.Substring(0, indexParaName).Trim() : "";
                    GetFunctionName(controlRules);

                    // Each rule has its own try, so one failure is logged without stopping the
                    // others.
                    foreach (Rule r in controlRules)
                    {
                        try
                        {
                            RemoveParameterFromFunction(r, parameterDef);
                            count++;
                        }
                        catch (Exception ex)
                        {
                            AppendText(ex.Message);
                        }

                    }
                    foreach (Rule r in usedIn)
                    {
                        try
                        {
                            if (!controlRules.Contains(r))
                                callModCount += RemoveParameterFromCall(r, functionName, variableName);
                        }
                        catch (Exception ex)
                        {
                            AppendText(ex.Message);
                        }
                    }



                    AppendText("MODIFICATION DONE: " + count.ToString() + " function changed and " + callModCount.ToString() + " calls modified.");
                    modifiedcount = count + callModCount;
                }
            }
            Cursor = null;
            return modifiedcount;
        }

        /// <summary>
        /// Throws when the rule has no function keyword or has several outside the interface layout
        /// that GetIndexOfFunctionDefinition accepts.
        /// </summary>
        private void RemoveParameterFromFunction(Rule rule, string parameterDef)
        {
            int fstart = GetIndexOfFunctionDefinition(rule);
            if (fstart >= 0)
            {
                string newRuleDef = RemoveParameter(rule.RuleDefinition, parameterDef, ref fstart);
                rule.Rulebase.EditRule(rule.RuleName, newRuleDef);
            }
            else throw new ApplicationException("Function not defined");
        }

        /// <summary>
        /// Takes the first "(" at or after index and the next ")", splits on commas, and drops
        /// every part whose trimmed text equals the trimmed definition. "(vessel:INSHIPGEN, a:T)"
        /// without "vessel:INSHIPGEN" becomes "(a:T)". The text is returned unchanged when either
        /// bracket is missing.
        /// </summary>
        private static string RemoveParameter(string ruleDef, string parameterDef, ref int index)
        {
            int startBracket = ruleDef.IndexOf('(', index);
            if (startBracket < 0) return ruleDef;
            int endBracket = ruleDef.IndexOf(')', startBracket);
            if (endBracket < 0) return ruleDef;

            string presentParam = ruleDef.Substring(startBracket + 1, endBracket - startBracket - 1);

            string[] partsOfPara = presentParam.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder newpara = new StringBuilder();
            // Every kept part is trimmed and rejoined with ", ", so "(a,b)" is rewritten as "(a,
            // b)" even when nothing is removed.
            foreach (string part in partsOfPara)
            {
                // Matching is by the whole trimmed part, so a definition of "a:T" drops "a:T"
                // but not "xa:T".
                if (part.Trim() != parameterDef.Trim())
                    newpara.Append(part.Trim() + ", ");
            }
            string replacePara = "";
            if (newpara.Length > 0)
                replacePara = newpara.Remove(newpara.Length - 2, 2).ToString();

            // Replaces only the parameter text between these brackets.
            string rbDef = ruleDef.Substring(0, startBracket + 1) + replacePara + ruleDef.Substring(endBracket);

            // Leaves index at the closing bracket of the rewritten list.
            index = startBracket + replacePara.Length + 1;
            return rbDef;
        }

        /// <summary>
        /// Matches "function" as a whole, case-sensitive word. One match returns its index. With
        /// several matches, the first must lie between the first and second "{" of a rule with more
        /// than two "{", and it must be the only match in that range. Any other layout throws.
        /// </summary>
        private int GetIndexOfFunctionDefinition(Rule rule)
        {

            MatchCollection mc = Regex.Matches(rule.RuleDefinition, @"\bfunction\b");

            if (mc.Count == 1)
            {
                return mc[0].Index;
            }
            if (mc.Count > 1)
            {
                // Check if the rule has interface definition. If so the syntax should be: 
                // { Interface }
                // Function
                MatchCollection bracket = Regex.Matches(rule.RuleDefinition, "{");
                if (bracket.Count > 2)
                {
                    if (mc[0].Index > bracket[0].Index && mc[0].Index < bracket[1].Index)
                    {
                        List<int> otherfunctions = new List<int>();
                        for (int i = 0; i < mc.Count; i++)
                        {
                            if (mc[i].Index > bracket[0].Index && mc[i].Index < bracket[1].Index)
                            {
                                otherfunctions.Add(mc[i].Index);
                            }
                        }
                        if (otherfunctions.Count == 1)
                            return otherfunctions[0];
                    }
                }
                throw new Exception("Multiple functions found in rule " + rule.RuleName);
            }
            throw new Exception("Function not found in rule " + rule.RuleName);
        }

        /// <summary>
        /// Throws through GetIndexOfFunctionDefinition when the rule has no function or several,
        /// and the caller logs it. count counts occurrences processed, not lists actually changed.
        /// </summary>
        private int RemoveParameterFromCall(Rule rule, string functionName, string variableName)
        {
            int count = 0;
            string ruleDefinition = rule.RuleDefinition;
            int funcStart = GetIndexOfFunctionDefinition(rule);

            // The function name is escaped, so "." or "(" in it are matched literally.
            MatchCollection mc = Regex.Matches(ruleDefinition, @"\b" + Regex.Escape(functionName) + @"\b");
            for (int i = 0; i < mc.Count; i++)
            {
                // Matches again on the edited text because each removal shifts later positions;
                // the i-th match of the new text is the next one to handle.
                int next = Regex.Matches(ruleDefinition, @"\b" + Regex.Escape(functionName) + @"\b")[i].Index;
                ruleDefinition = RemoveParameter(ruleDefinition, variableName, ref next);
                count++;

            }

            // The rule is written back only if some list text changed.
            if (ruleDefinition != rule.RuleDefinition)
                rule.Rulebase.EditRule(rule.RuleName, ruleDefinition);
            return count;
        }

        private void MenuItem_UnusedParameters(object sender, RoutedEventArgs e)
        {
            // The textBox2 filter is applied before the output is cleared.
            Dictionary<string, List<Rule>> unused = FindUnusedParametersInFunctions(textBox2.Text.Trim());

            richTextBox1.Document.Blocks.Clear();
            richTextBox1.Refresh();
            Cursor = Cursors.Wait;

            if (unused.Keys.Count == 0)
                AppendText("No unused found.");
            else
            {
                foreach (var para in unused.Keys)
                {
                    AppendText(para + " is unused in:");
                    foreach (var r in unused[para])
                    {
                        AppendText("\t" + r.RuleName);
                    }
                }
            }
            Cursor = null;

        }
        /// <summary>
        /// Records a parameter when its name does not appear as a whole word in the body of the
        /// rule or of any rule with the same function name. Parameters starting with "out " are
        /// skipped. Keys are the full parameter text, and each checked parameter must contain ':'.
        /// </summary>
        private Dictionary<string, List<Rule>> FindUnusedParametersInFunctions(string onlyPara)
        {
            Dictionary<string, List<Rule>> unused = new Dictionary<string, List<Rule>>();


            foreach (Rule rule in rulebaseManager.LoadedRules)
            {
                ruleInfo ri = new ruleInfo(rule);
                foreach (string para in ri.FunctionParameters)
                {
                    if (!para.StartsWith("out "))
                    {
                        // A blank filter checks every parameter; otherwise the parameter text must
                        // contain the filter as a substring.
                        if (String.IsNullOrWhiteSpace(onlyPara) || para.Contains(onlyPara))
                        {
                            string varName = para.Substring(0, para.IndexOf(':')).Trim();
                            // The name goes into the pattern unescaped.
                            if (Regex.Matches(ri.Body(), @"\b" + varName + @"\b").Count == 0)
                            {
                                if (!IsUsedParameter(ri.FuncName, para))
                                {
                                    if (unused.Keys.Contains(para))
                                    {
                                        if (!unused[para].Contains(rule))
                                            unused[para].Add(rule);
                                    }
                                    else
                                    {
                                        unused.Add(para, new List<Rule>());
                                        unused[para].Add(rule);
                                    }
                                }

                            }
                        }
                    }
                }


            }

            return unused;
        }

        /// <summary>
        /// Scans every loaded rule with the same function name, including the one being checked,
        /// and returns true at the first body that uses the variable.
        /// </summary>
        private bool IsUsedParameter(string funcName, string para)
        {

            foreach (Rule rule in rulebaseManager.LoadedRules)
            {
                ruleInfo ri = new ruleInfo(rule);
                if (ri.FuncName == funcName)
                {
                    string varName = para.Substring(0, para.IndexOf(':')).Trim();
                    if (Regex.Matches(ri.Body(), @"\b" + varName + @"\b").Count > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Lists the members accessed as "param.member" through the parameters of the function
        /// named in textBox1. It follows calls to "_OK" functions into other rules and shows
        /// members that are assigned separately.
        /// </summary>
        private void MenuItem_FindUseOfStructs(object sender, RoutedEventArgs e)
        {
            Dictionary<string, List<string>> param = new Dictionary<string, List<string>>();
            Dictionary<string, List<string>> usedInternally = new Dictionary<string, List<string>>();
            richTextBox1.Document.Blocks.Clear();

            List<Rule> controlRules = FindRulesWithFunctionName(textBox1.Text.Trim());
            AppendText(controlRules.Count.ToString() + " rules found");

            foreach (Rule r in controlRules)
            {
                ruleInfo ri = new ruleInfo(r);
                foreach (string para in ri.FunctionParameters)
                {
                    // Parameters starting with "out" are left out, and each parameter text gets
                    // its own list of members.
                    if (!param.Keys.Contains(para) && !para.StartsWith("out"))
                        param.Add(para, new List<string>());
                }
            }
            // One visited list is shared by all walks, so each rule is examined at most once in
            // total.
            List<Rule> checkedRules = new List<Rule>();
            foreach (Rule r in controlRules)
            {
                FindStructUse(r, param, usedInternally, checkedRules);
            }
            foreach (string s in param.Keys)
            {
                AppendText("Following members of " + s + " is used from rule " + textBox1.Text.Trim());
                foreach (string m in param[s])
                    AppendText("\t" + m);
            }
            if (usedInternally.Keys.Count > 0)
            {
                foreach (string s in usedInternally.Keys)
                {
                    if (usedInternally[s].Count > 0)
                    {
                        AppendText("Following is assigned internally:");
                        foreach (string m in usedInternally[s])
                            AppendText("\t" + m);
                    }
                }
            }
            AppendText(checkedRules.Count.ToString() + " rules evaluated.");


        }

        /// <summary>
        /// Marks the rule as visited, then splits each "var." occurrence in its body into
        /// assignments and reads. "vessel.L=5;" yields the token "vessel.L=5", which is stored as
        /// "vessel.L" under assigned; "x = vessel.L;" yields "vessel.L" under used.
        /// </summary>
        private void FindStructUse(Rule rule, Dictionary<string, List<string>> used, Dictionary<string, List<string>> assignedInternally, List<Rule> checkedRules)
        {
            ruleInfo ri = new ruleInfo(rule);
            string body = ri.Body();

            if (checkedRules.Contains(rule)) return;
            checkedRules.Add(rule);

            foreach (string usedPara in used.Keys)
            {
                string varName = usedPara.Substring(0, usedPara.IndexOf(':')).Trim();

                MatchCollection mc = Regex.Matches(body, @"\b" + varName + @"\.");
                foreach (Match m in mc)
                {
                    // The token ends at the first delimiter, so "=" without spaces stays inside it
                    // and marks an assignment.
                    int endOfWord = body.IndexOfAny(new char[] { ' ', ',', '\t', '\n', ')', '(', ';', '+', '-', '*', '/' }, m.Index);

                    string foundStructMember = body.Substring(m.Index, endOfWord - m.Index);
                    foundStructMember = foundStructMember.Trim();
                    int endOfMember = foundStructMember.IndexOf("=");
                    if (endOfMember >= 0)
                    {
                        foundStructMember = foundStructMember.Substring(0, endOfMember);

                        if (!assignedInternally.Keys.Contains(usedPara))
                        {
                            assignedInternally.Add(usedPara, new List<string>());
                        }

                        if (!assignedInternally[usedPara].Contains(foundStructMember))
                        {
                            assignedInternally[usedPara].Add(foundStructMember);
                        }
                    }
                    else
                    {
                        if (!used[usedPara].Contains(foundStructMember))
                        {
                            used[usedPara].Add(foundStructMember);
                        }
                    }
                }
            }

            List<string> functions = new List<string>();
            // Finds names ending in "_OK" directly followed by "(", which are treated as calls to
            // follow.
            MatchCollection mcf = Regex.Matches(body, @"\b[a-z,A-z]{1,99}_OK\(");
            foreach (Match m in mcf)
            {
                int endOfWord = body.IndexOfAny(new char[] { ' ', ',', '\t', '\n', ')', '(', ';', '+', '-', '*', '/' }, m.Index);
                string funcname = body.Substring(m.Index, endOfWord - m.Index);
                if (!funcname.Contains('=')) // assigment to variable ....._OK=1; 
                    functions.Add(funcname.Trim());
            }

            // Recursion into each rule that defines a called function; the visited list stops
            // cycles.
            foreach (string funcname in functions)
            {
                foreach (Rule r in FindRulesWithFunctionName(funcname))
                {
                    FindStructUse(r, used, assignedInternally, checkedRules);
                }
            }



        }
    }




}
