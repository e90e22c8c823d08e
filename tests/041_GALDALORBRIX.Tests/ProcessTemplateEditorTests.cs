/*
 * Drives the process template form as a real, shown window. OpenEditor creates the form by
 * reflection from the substitute desktop and an optional file name. SavedTemplate writes a dataset
 * with one resource tool under the root to a temporary XML file. PickTool selects that tool in the
 * form's only tree view; after that the detail controls show the tool, and radio changes write its
 * mType. Each test disposes the form with using and deletes its file in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Workflow.Win.Editor;
using NSubstitute;
using Xunit;

namespace GALDALORBRIX041.Tests
{
    /// <summary>
    /// The process template editor (ProcessTemplateForm hosting ProcessTemplateTool and its ResourceToolDetails).
    /// </summary>
    public class ProcessTemplateEditorTests
    {
        private static Form OpenEditor(params object[] fileName)
        {
            var desktop = Substitute.For<IDesktopController>();
            // The form type is looked up by name in the controller's assembly instead of being
            // referenced directly.
            var type = typeof(ProcessTemplateController).Assembly.GetType("GALDALOR.BRIX.Workflow.Win.Editor.ProcessTemplateForm");
            // The desktop always comes first. A file name, when given, becomes the second
            // constructor argument, so OpenEditor() picks the constructor that takes only the
            // desktop.
            var form = (Form)Activator.CreateInstance(type, new object[] { desktop }.Concat(fileName).ToArray());
            // Show raises Load and creates the window before the tests search its controls.
            form.Show();
            return form;
        }

        /// <summary>
        /// Walks the control tree depth first, yielding each control before its descendants, so the
        /// tree view is found however deeply it is nested.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var d in All(c))
                    yield return d;
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Passing true to Controls.Find searches all descendants. Single fails the test if the
            // name is missing or appears twice.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static ProcessTemplateController Controller(Form form)
        {
            // Controller is read by reflection because the form type is known only at run time.
            return (ProcessTemplateController)form.GetType().GetProperty("Controller").GetValue(form);
        }

        // A saved template whose root activity holds one resource tool of the given type.
        private static string SavedTemplate(string toolName, ResourceToolTypeEnum type)
        {
            // A new controller's dataset already holds a root activity, which FindRoot returns as
            // the tool's parent.
            var ds = new ProcessTemplateController().WorkflowDataSet;
            ResourceToolDSF.Create(ds, toolName, "", "report", 0, false, type, "Reports.Tool, Reports", "", false, ActivityDSF.FindRoot(ds));
            // A Guid file name keeps tests from sharing a file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            ds.WriteXml(path);
            return path;
        }

        private static DSWorkflow.CResourceTool PickTool(Form form, string toolName)
        {
            var tree = All(form).OfType<TreeView>().Single();
            Assert.Equal("Process Root", tree.Nodes[0].Text);
            // Selects the tool node one level under the root. Its Tag holds the tool row whose
            // mType the radio buttons change.
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == toolName);
            return (DSWorkflow.CResourceTool)tree.SelectedNode.Tag;
        }

        [Fact]
        public void ResourceToolPickedInTheTemplateTreeIsMadeAModelessForm()
        {
            var path = SavedTemplate("Report", ResourceToolTypeEnum.ModalControl);
            try
            {
                using (var form = OpenEditor(path))
                {
                    var tool = PickTool(form, "Report");

                    Assert.Equal("Report", Find<TextBox>(form, "textBoxName").Text);
                    Assert.True(Find<RadioButton>(form, "radioButtonModal").Checked);
                    Assert.True(Find<RadioButton>(form, "radioButtonIsTool").Checked);
                    // Switching both groups, mode first and then kind, is expected to store
                    // ModelessForm in the row.
                    Find<RadioButton>(form, "radioButtonModeless").Checked = true;
                    Find<RadioButton>(form, "radioButtonForm").Checked = true;
                    Assert.Equal((int)ResourceToolTypeEnum.ModelessForm, tool.mType);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ToolTypeIsUnknownUntilBothModeAndKindArePicked()
        {
            var path = SavedTemplate("Shell", ResourceToolTypeEnum.ShellInvoke);
            try
            {
                using (var form = OpenEditor(path))
                {
                    var tool = PickTool(form, "Shell");

                    // A type the radios cannot show (shell invoke) leaves both groups unchecked.
                    Assert.DoesNotContain(new[] { "radioButtonModal", "radioButtonModeless", "radioButtonIsTool", "radioButtonForm" }, n => Find<RadioButton>(form, n).Checked);
                    Find<RadioButton>(form, "radioButtonModal").Checked = true;
                    // With only the mode picked, the type stays Unknown; it becomes ModalForm once
                    // the kind is picked as well.
                    Assert.Equal((int)ResourceToolTypeEnum.Unknown, tool.mType);
                    Find<RadioButton>(form, "radioButtonForm").Checked = true;
                    Assert.Equal((int)ResourceToolTypeEnum.ModalForm, tool.mType);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TemplateOpenedFromItsFileIsNamedAfterIt()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                new ProcessTemplateController().WorkflowDataSet.WriteXml(path);
                using (var form = OpenEditor(path))
                {
                    // The caption is the full path the template was opened from, and a template
                    // freshly loaded from file is not dirty.
                    Assert.Equal(path, form.Text);
                    Assert.False(Controller(form).IsDirty);
                }
                // A new template is unsaved and named by its document number.
                using (var form = OpenEditor())
                {
                    Assert.True(Controller(form).IsDirty);
                    // DocumentName is read by reflection, as Controller is; the first new document
                    // is expected to be numbered 0.
                    Assert.Equal("Process Template 0", form.GetType().GetProperty("DocumentName").GetValue(form));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
