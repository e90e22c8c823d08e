/*
 * A dialog holding three settings for a process tool: a program path, its argument text and a
 * lifetime flag. The caller fills the properties before ShowDialog and reads them back after OK.
 * Each property reads and writes its control directly, so the values are the live control contents
 * and nothing is checked or trimmed.
 */
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Asks for the program a ProcessTool runs, its arguments and whether it may outlive the tool.
	/// </summary>
	public class ProcessToolConfigureForm : Form
	{
		private TextBox applicationTextBox = new TextBox();
		private TextBox argumentsTextBox = new TextBox();
		private CheckBox extendedLifetimeCheckBox = new CheckBox();

		public ProcessToolConfigureForm()
		{
			Text = "Configure process tool";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new System.Drawing.Size(400, 130);
			Label appLabel = new Label();
			appLabel.Text = "Application:";
			appLabel.SetBounds(10, 12, 80, 20);
			applicationTextBox.SetBounds(95, 10, 295, 20);
			Label argLabel = new Label();
			argLabel.Text = "Arguments:";
			argLabel.SetBounds(10, 40, 80, 20);
			argumentsTextBox.SetBounds(95, 38, 295, 20);
			extendedLifetimeCheckBox.Text = "Process may outlive the tool";
			extendedLifetimeCheckBox.SetBounds(95, 64, 295, 20);
			Button ok = new Button();
			ok.Text = "OK";
			// OK and Cancel close the form through their DialogResult alone. No check runs first,
			// so an empty application path is accepted.
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(234, 98, 75, 23);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(315, 98, 75, 23);
			Controls.AddRange(new Control[] { appLabel, applicationTextBox, argLabel, argumentsTextBox, extendedLifetimeCheckBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string ApplicationPath
		{
			get { return applicationTextBox.Text; }
			set { applicationTextBox.Text = value; }
		}

		public string ApplicationArguments
		{
			get { return argumentsTextBox.Text; }
			set { argumentsTextBox.Text = value; }
		}

		public bool ExtendedProcessLifetime
		{
			get { return extendedLifetimeCheckBox.Checked; }
			set { extendedLifetimeCheckBox.Checked = value; }
		}
	}
}
