/*
 * Two dialog pieces live here. RuleAddDialog passes its single name box and a check.
 * NameDialogLayout places the labels and fields in a two-column table above a right-to-left row of
 * OK and Cancel. OK has no DialogResult of its own. Its click runs the check and sets the form's
 * DialogResult to OK only when the check returns null, so the dialog stays open while a warning is
 * shown. Cancel closes the form directly through its DialogResult.
 */
using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Asks for the name of a new rule; OK needs a non-empty name.
    /// </summary>
    public class RuleAddDialog : Form
    {
        private readonly TextBox _textBoxName = new TextBox();

        public RuleAddDialog()
        {
            Text = "Add Rule";
            // The check trims first, so a name made only of spaces is refused with a warning.
            // RuleName trims the same way, so the caller receives exactly the text that passed the
            // check.
            NameDialogLayout.Build(this, "Rule name", _textBoxName, delegate { return _textBoxName.Text.Trim().Length > 0 ? null : "Enter a rule name."; });
        }

        public string RuleName
        {
            get { return _textBoxName.Text.Trim(); }
        }
    }

    /// <summary>
    /// The layout shared by the small naming dialogs: labelled fields above OK and Cancel. OK closes
    /// the dialog only when the check returns no message.
    /// </summary>
    internal static class NameDialogLayout
    {
        public static void Build(Form form, string label, Control field, Func<string> check)
        {
            Build(form, new[] { label }, new[] { field }, check);
        }

        /// <summary>
        /// Labels and fields are paired by index. The loop runs over labels, so fields must be at
        /// least as long as labels.
        /// </summary>
        public static void Build(Form form, string[] labels, Control[] fields, Func<string> check)
        {
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            for (int i = 0; i < labels.Length; i++)
            {
                layout.Controls.Add(new Label { Text = labels[i], AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                fields[i].Dock = DockStyle.Fill;
                layout.Controls.Add(fields[i], 1, i);
            }
            Button ok = new Button { Text = "OK" };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += delegate
            {
                string message = check();
                if (message == null)
                    form.DialogResult = DialogResult.OK;
                else
                    MessageBox.Show(message, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            form.Controls.Add(layout);
            form.Controls.Add(buttons);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            // The height grows by 30 per field row: one field gives 420 by 80, and two fields give
            // 420 by 110.
            form.ClientSize = new System.Drawing.Size(420, 50 + 30 * labels.Length);
        }
    }
}
