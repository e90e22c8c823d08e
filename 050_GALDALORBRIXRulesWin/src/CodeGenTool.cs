/*
 * A panel with one button that builds the open project into code and prints the outcome in a
 * read-only box below it. The button's handler calls Build, which reads the open project from the
 * shared Registry singleton and checks that it has a rulebase class name. It then makes sure every
 * rulebase file of the project is in memory and asks a RuleDataInterfaceExecutionEngine for the
 * interfaces build and then the rules build. Every outcome, including a failure, comes back as a
 * message string, so the handler only has to show the text.
 */
using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Builds the project's data interfaces and rules into assemblies with the project's rulebase
    /// class name, and shows what happened.
    /// </summary>
    public class CodeGenTool : UserControl
    {
        private readonly TextBox _textBoxOutput = new TextBox();

        public CodeGenTool()
        {
            Button build = new Button { Text = "Build interfaces and rules", AutoSize = true, Dock = DockStyle.Top };
            build.Click += delegate { _textBoxOutput.Text = Build(); };
            _textBoxOutput.Multiline = true;
            _textBoxOutput.ReadOnly = true;
            _textBoxOutput.ScrollBars = ScrollBars.Both;
            _textBoxOutput.Dock = DockStyle.Fill;
            // The fill box is added before the top-docked button, so the button takes its strip
            // first and the box fills what is left.
            Controls.Add(_textBoxOutput);
            Controls.Add(build);
        }

        private static string Build()
        {
            Registry registry = Registry.GetInstance();
            RuleProject project = registry.RuleProjectManager.CurrentProject;
            if (project == null)
                return "No project is open.";
            // BuildRules needs this class name, so a missing one stops the build before any
            // rulebase is loaded.
            string rbClassName = project.GetRbClassname();
            if (String.IsNullOrEmpty(rbClassName))
                return "ERROR: No rulebase class name set. Please go to Settings page to set rulebase class name";
            try
            {
                // Only missing rulebase files are read, so rulebases already open keep their
                // in-memory state when the build starts.
                if (!registry.AllRulebasesLoaded())
                    registry.LoadAllRulebases();
                RuleDataInterfaceExecutionEngine engine = new RuleDataInterfaceExecutionEngine(registry.RuleInterfaceManager, registry.RuleEngine);
                // The names come from the project name, so a project named Sales gives
                // "SalesInterfaces" and "SalesRules".
                engine.BuildDataInterfaces(project.Name + "Interfaces", true);
                engine.BuildRules(project.Name + "Rules", rbClassName, true);
                return "Interfaces and rules built.";
            }
            catch (Exception ex)
            {
                // Any failure from loading or either build step ends up here, and only the
                // exception's message is shown.
                return "*** ERROR: " + ex.Message;
            }
        }
    }
}
