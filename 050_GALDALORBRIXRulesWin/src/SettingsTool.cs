/*
 * Edits the current rule project's code-generation settings: general namespace and
 * usings/includes, the rulebase namespace, class name, base type, target directories and
 * usings/includes, and the interface namespace, target directories and usings/includes. OnLoad
 * fills every text box from the Registry's current project through BindData, with _isBinding
 * raised so the fill reports no changes. Each text box's Leave handler writes its value back into
 * the project and raises SettingsModified. SaveData writes all fields at once and then persists
 * the project. The browse buttons turn a chosen folder into a path relative to the project.
 */
using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    public partial class SettingsTool : UserControl
    {
        /// <summary>
        /// Backing delegate for SettingsModified; it is invoked only through OnSettingsModified,
        /// which holds it back while BindData is filling the controls.
        /// </summary>
        private EventHandler _settingsModified;
        public event EventHandler SettingsModified
        {
            add
            {

                // Add and remove lock on this control, so concurrent subscribe and unsubscribe
                // calls cannot lose one another's change to the combined delegate.
                lock (this)
                {
                    _settingsModified += value;
                }
            }
            remove
            {

                lock (this)
                {
                    _settingsModified -= value;
                }
            }
        }

        /// <summary>
        /// Set once in the constructor; every read and write goes through its
        /// RuleProjectManager.CurrentProject at the moment of the call, so whichever project is
        /// current then is the one edited.
        /// </summary>
        private Registry _registry;
        /// <summary>
        /// True only while BindData runs; OnSettingsModified checks it so the programmatic fill is
        /// not reported as a user change.
        /// </summary>
        private bool _isBinding = false;

        public SettingsTool()
        {
            InitializeComponent();
            _registry = Registry.GetInstance();
        }
         
        /// <summary>
        /// Binding runs on load rather than in the constructor, so the boxes show the project that
        /// is current when the control loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            BindData();
        }

        /// <summary>
        /// Forwards to subscribers only when at least one is attached and no bind is in progress.
        /// </summary>
        private void OnSettingsModified(object sender, EventArgs e)
        {
            if (_settingsModified != null && !_isBinding)
            {
                _settingsModified(sender, e);
            }
        }

        /// <summary>
        /// Copies each setting of the current project into its text box, overwriting whatever the
        /// boxes held.
        /// </summary>
        private void BindData()
        {
            _isBinding = true;

            textBoxNamespace.Text = _registry.RuleProjectManager.CurrentProject.GetGeneralNamespace();
            textBoxRbCPlusPlusTarget.Text = _registry.RuleProjectManager.CurrentProject.GetRbCPlusPlusTarget();
            textBoxRbCSharpTarget.Text = _registry.RuleProjectManager.CurrentProject.GetRbCSharpTarget();
            textBoxRbNamespace.Text = _registry.RuleProjectManager.CurrentProject.GetRbNamespace();
            textBoxIfCPlusPlusTarget.Text = _registry.RuleProjectManager.CurrentProject.GetIfCPlusPlusTarget();
            textBoxIfCSharpTarget.Text = _registry.RuleProjectManager.CurrentProject.GetIfCSharpTarget();
            textBoxIfNamespace.Text = _registry.RuleProjectManager.CurrentProject.GetIfNamespace();
            textBoxClassname.Text = _registry.RuleProjectManager.CurrentProject.GetRbClassname();
            textBoxBaseType.Text = _registry.RuleProjectManager.CurrentProject.GetRbBaseType();

            // List settings are joined into one multiline string for display; SaveData and the
            // Leave handlers split the text back with Registry.MultilineStringToStrings.
            textBoxGeneralCSharp.Text = Registry.StringsToMultilineString(_registry.RuleProjectManager.CurrentProject.GetGeneralCSharpUsings());
            textBoxGeneralCPlusPlus.Text = Registry.StringsToMultilineString(_registry.RuleProjectManager.CurrentProject.GetGeneralCPlusPlusIncludes());

            textBoxRbCSharp.Text = Registry.StringsToMultilineString(_registry.RuleProjectManager.CurrentProject.GetRulebaseCSharpUsings());
            textBoxRbCPlusPlus.Text = Registry.StringsToMultilineString(_registry.RuleProjectManager.CurrentProject.GetRulebaseCPlusPlusIncludes());

            textBoxIfCSharp.Text = Registry.StringsToMultilineString(_registry.RuleProjectManager.CurrentProject.GetInterfaceCSharpUsings());
            textBoxIfCPlusPlus.Text = Registry.StringsToMultilineString(_registry.RuleProjectManager.CurrentProject.GetInterfaceCPlusPlusIncludes());
          
            _isBinding = false;
        }

        /// <summary>
        /// Writes every field into the current project whether or not it changed, then saves the
        /// project. It does not raise SettingsModified.
        /// </summary>
        public bool SaveData()
        {

            bool res = true;

            _registry.RuleProjectManager.CurrentProject.SetGeneralNamespace( textBoxNamespace.Text);
            _registry.RuleProjectManager.CurrentProject.SetRbCPlusPlusTarget(textBoxRbCPlusPlusTarget.Text);
            _registry.RuleProjectManager.CurrentProject.SetRbCSharpTarget(textBoxRbCSharpTarget.Text);
            _registry.RuleProjectManager.CurrentProject.SetRbNamespace(textBoxRbNamespace.Text);
            _registry.RuleProjectManager.CurrentProject.SetIfCPlusPlusTarget(textBoxIfCPlusPlusTarget.Text);
            _registry.RuleProjectManager.CurrentProject.SetIfCSharpTarget(textBoxIfCSharpTarget.Text);
            _registry.RuleProjectManager.CurrentProject.SetIfNamespace(textBoxIfNamespace.Text);
            _registry.RuleProjectManager.CurrentProject.SetRbClassname(textBoxClassname.Text);
            _registry.RuleProjectManager.CurrentProject.SetRbBaseType(textBoxBaseType.Text);

            _registry.RuleProjectManager.CurrentProject.SetGeneralCSharpUsings(Registry.MultilineStringToStrings(textBoxGeneralCSharp.Text));
            _registry.RuleProjectManager.CurrentProject.SetGeneralCPlusPlusIncludes(Registry.MultilineStringToStrings(textBoxGeneralCPlusPlus.Text));

            _registry.RuleProjectManager.CurrentProject.SetRbCSharpUsings(Registry.MultilineStringToStrings(textBoxRbCSharp.Text));
            _registry.RuleProjectManager.CurrentProject.SetRbCPlusPlusIncludes(Registry.MultilineStringToStrings(textBoxRbCPlusPlus.Text));

            _registry.RuleProjectManager.CurrentProject.SetIfCSharpUsings(Registry.MultilineStringToStrings(textBoxIfCSharp.Text));
            _registry.RuleProjectManager.CurrentProject.SetIfCPlusPlusIncludes(Registry.MultilineStringToStrings(textBoxIfCPlusPlus.Text));

          
            // Only SaveProject is guarded; an exception from one of the setters above reaches the
            // caller instead of the message box. When saving fails, the project in memory keeps
            // the new values and the method returns false.
            try
            {
                _registry.RuleProjectManager.CurrentProject.SaveProject();
            }
            catch (Exception e)
            {
                MessageBox.Show("Could not save settings: " + e.Message, "Save Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                res = false;
            }
            return (res);
        }

        /// <summary>
        /// Opens a folder browser starting at the project directory. On OK, the chosen folder is
        /// returned as a path relative to the project path, computed by
        /// RuleProjectManager.RelativePath. Cancelling returns previousPath unchanged, so the box
        /// keeps its value.
        /// </summary>
        private string GetRelativeTargetString(string previousPath)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = _registry.RuleProjectManager.CurrentProject.ProjectDirectory;
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                String relativePath = RuleProjectManager.RelativePath(_registry.RuleProjectManager.CurrentProject.ProjectPath, fbd.SelectedPath);
                return (relativePath);
            }
            return (previousPath);
        }

        /// <summary>
        /// Setting Text here does not raise Leave, so the project is updated later: by SaveData, or
        /// by the box's Leave handler if the box gains and then loses focus.
        /// </summary>
        private void buttonBrowseRbCSharp_Click(object sender, EventArgs e)
        {
            textBoxRbCSharpTarget.Text = GetRelativeTargetString(textBoxRbCSharpTarget.Text);
        }

        private void buttonBrowseRbCPlusPlus_Click(object sender, EventArgs e)
        {
            textBoxRbCPlusPlusTarget.Text = GetRelativeTargetString(textBoxRbCPlusPlusTarget.Text);
        }

        private void buttonBrowseIfCSharp_Click(object sender, EventArgs e)
        {
            textBoxIfCSharpTarget.Text = GetRelativeTargetString(textBoxIfCSharpTarget.Text);
        }

        private void buttonBrowseIfCPlusPlus_Click(object sender, EventArgs e)
        {
            textBoxIfCPlusPlusTarget.Text = GetRelativeTargetString(textBoxIfCPlusPlusTarget.Text);
        }

        /// <summary>
        /// Single-line fields are written and reported only when the text differs from the stored
        /// value under string.Compare, which is case-sensitive. For example, stored "Rules" and
        /// typed "rules" count as a change. Leaving the box unedited raises nothing.
        /// </summary>
        private void textBoxNamespace_Leave(object sender, EventArgs e)
        {
            if (string.Compare(_registry.RuleProjectManager.CurrentProject.GetGeneralNamespace(), textBoxNamespace.Text) != 0)
            {
                _registry.RuleProjectManager.CurrentProject.SetGeneralNamespace(textBoxNamespace.Text);
                OnSettingsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Multiline list fields are written and reported on every Leave, even when unedited,
        /// because the handler makes no comparison against the stored list.
        /// </summary>
        private void textBoxGeneralCSharp_Leave(object sender, EventArgs e)
        {
            _registry.RuleProjectManager.CurrentProject.SetGeneralCSharpUsings(Registry.MultilineStringToStrings(textBoxGeneralCSharp.Text));
            OnSettingsModified(this, new EventArgs());
        }

        /// <summary>
        /// Same unconditional write-and-notify for the general C++ include list.
        /// </summary>
        private void textBoxGeneralCPlusPlus_Leave(object sender, EventArgs e)
        {
            _registry.RuleProjectManager.CurrentProject.SetGeneralCPlusPlusIncludes(Registry.MultilineStringToStrings(textBoxGeneralCPlusPlus.Text));
            OnSettingsModified(this, new EventArgs());
        }

        /// <summary>
        /// Compared, then written and reported only on a difference, like the namespace field.
        /// </summary>
        private void textBoxClassname_Leave(object sender, EventArgs e)
        {
            if (string.Compare(_registry.RuleProjectManager.CurrentProject.GetRbClassname(), textBoxClassname.Text) != 0)
            {
                _registry.RuleProjectManager.CurrentProject.SetRbClassname(textBoxClassname.Text);
                OnSettingsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Rulebase C# target directory. It may hold text typed by hand or a relative path filled
        /// in by the browse button.
        /// </summary>
        private void textBoxRbCSharpTarget_Leave(object sender, EventArgs e)
        {
            if (string.Compare(_registry.RuleProjectManager.CurrentProject.GetRbCSharpTarget(), textBoxRbCSharpTarget.Text) != 0)
            {
                _registry.RuleProjectManager.CurrentProject.SetRbCSharpTarget(textBoxRbCSharpTarget.Text);
                OnSettingsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Rulebase C++ target directory, with the same compare-then-write rule.
        /// </summary>
        private void textBoxRbCPlusPlusTarget_Leave(object sender, EventArgs e)
        {
            if (string.Compare(_registry.RuleProjectManager.CurrentProject.GetRbCPlusPlusTarget(), textBoxRbCPlusPlusTarget.Text) != 0)
            {
                _registry.RuleProjectManager.CurrentProject.SetRbCPlusPlusTarget(textBoxRbCPlusPlusTarget.Text);
                OnSettingsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Rulebase C# using list; written and reported on every Leave.
        /// </summary>
        private void textBoxRbCSharp_Leave(object sender, EventArgs e)
        {
            _registry.RuleProjectManager.CurrentProject.SetRbCSharpUsings(Registry.MultilineStringToStrings(textBoxRbCSharp.Text));
            OnSettingsModified(this, new EventArgs());
        }

        /// <summary>
        /// Rulebase C++ include list; written and reported on every Leave.
        /// </summary>
        private void textBoxRbCPlusPlus_Leave(object sender, EventArgs e)
        {
            _registry.RuleProjectManager.CurrentProject.SetRbCPlusPlusIncludes(Registry.MultilineStringToStrings(textBoxRbCPlusPlus.Text));
            OnSettingsModified(this, new EventArgs());
        }

        /// <summary>
        /// Interface C# target directory, written only when it differs from the stored value.
        /// </summary>
        private void textBoxIfCSharpTarget_Leave(object sender, EventArgs e)
        {
            if (string.Compare(_registry.RuleProjectManager.CurrentProject.GetIfCSharpTarget(), textBoxIfCSharpTarget.Text) != 0)
            {
                _registry.RuleProjectManager.CurrentProject.SetIfCSharpTarget(textBoxIfCSharpTarget.Text);
                OnSettingsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Interface C++ target directory, with the same compare-then-write rule.
        /// </summary>
        private void textBoxIfCPlusPlusTarget_Leave(object sender, EventArgs e)
        {
            if (string.Compare(_registry.RuleProjectManager.CurrentProject.GetIfCPlusPlusTarget(), textBoxIfCPlusPlusTarget.Text) != 0)
            {
                _registry.RuleProjectManager.CurrentProject.SetIfCPlusPlusTarget(textBoxIfCPlusPlusTarget.Text);
                OnSettingsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Interface C# using list; written and reported on every Leave.
        /// </summary>
        private void textBoxIfCSharp_Leave(object sender, EventArgs e)
        {
            _registry.RuleProjectManager.CurrentProject.SetIfCSharpUsings(Registry.MultilineStringToStrings(textBoxIfCSharp.Text));
            OnSettingsModified(this, new EventArgs());
        }

        /// <summary>
        /// Interface C++ include list; written and reported on every Leave.
        /// </summary>
        private void textBoxIfCPlusPlus_Leave(object sender, EventArgs e)
        {
            _registry.RuleProjectManager.CurrentProject.SetIfCPlusPlusIncludes(Registry.MultilineStringToStrings(textBoxIfCPlusPlus.Text));
            OnSettingsModified(this, new EventArgs());
        }

        /// <summary>
        /// Rulebase namespace, kept apart from the general namespace, with the same
        /// compare-then-write rule.
        /// </summary>
        private void textBoxRbNamespace_Leave(object sender, EventArgs e)
        {
            if (string.Compare(_registry.RuleProjectManager.CurrentProject.GetRbNamespace(), textBoxRbNamespace.Text) != 0)
            {
                _registry.RuleProjectManager.CurrentProject.SetRbNamespace(textBoxRbNamespace.Text);
                OnSettingsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Interface namespace, also kept apart from the general namespace.
        /// </summary>
        private void textBoxIfNamespace_Leave(object sender, EventArgs e)
        {
            if (string.Compare(_registry.RuleProjectManager.CurrentProject.GetIfNamespace(), textBoxIfNamespace.Text) != 0)
            {
                _registry.RuleProjectManager.CurrentProject.SetIfNamespace(textBoxIfNamespace.Text);
                OnSettingsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Rulebase base type, written and reported only when it differs from the stored value.
        /// </summary>
        private void textBoxBaseType_Leave(object sender, EventArgs e)
        {
            if (string.Compare(_registry.RuleProjectManager.CurrentProject.GetRbBaseType(), textBoxBaseType.Text) != 0)
            {
                _registry.RuleProjectManager.CurrentProject.SetRbBaseType(textBoxBaseType.Text);
                OnSettingsModified(this, new EventArgs());
            }
        }
    }
}
