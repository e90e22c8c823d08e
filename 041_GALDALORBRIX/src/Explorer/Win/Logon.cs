/*
 * A sign-in dialog whose options are plain flags that OnShown reads when the form is first shown.
 * OnShown then makes the user name read-only unless ChangeUser is true, picks the message line and
 * sets the focus. Changing a flag while the dialog is open has no effect on it. UserName and
 * Password read and write the text boxes directly, and OK or Cancel close the dialog with their
 * dialog result.
 */
using System.Windows.Forms;

namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// The sign-in dialog: user name and password. The user name is fixed unless ChangeUser is
	/// set; a retry or error note is shown above the fields when asked for.
	/// </summary>
	public class Logon : Form
	{
		private readonly TextBox textBoxUserName;
		private readonly TextBox textBoxPassword;
		private readonly Label labelMessage;
		/// <summary>
		/// Defaults to true, so the user name stays editable unless a caller turns this off.
		/// </summary>
		private bool _changeUser = true;
		private bool _showRetryMessage;
		private bool _showError;
		private bool _focusPassword;

		public Logon()
		{
			Text = "Log on";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new System.Drawing.Size(320, 140);
			labelMessage = new Label { Location = new System.Drawing.Point(12, 8), Size = new System.Drawing.Size(296, 20) };
			Label labelUser = new Label { Text = "&User name:", Location = new System.Drawing.Point(12, 37), AutoSize = true };
			textBoxUserName = new TextBox { Location = new System.Drawing.Point(100, 34), Width = 208 };
			Label labelPassword = new Label { Text = "&Password:", Location = new System.Drawing.Point(12, 67), AutoSize = true };
			// The password is masked with the system password character.
			textBoxPassword = new TextBox { Location = new System.Drawing.Point(100, 64), Width = 208, UseSystemPasswordChar = true };
			Button buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(152, 104) };
			Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(233, 104) };
			Controls.AddRange(new Control[] { labelMessage, labelUser, textBoxUserName, labelPassword, textBoxPassword, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		public string UserName
		{
			get { return textBoxUserName.Text; }
			set { textBoxUserName.Text = value; }
		}

		public string Password
		{
			get { return textBoxPassword.Text; }
			set { textBoxPassword.Text = value; }
		}

		public bool ChangeUser
		{
			get { return _changeUser; }
			set { _changeUser = value; }
		}

		public bool ShowRetryMessage
		{
			get { return _showRetryMessage; }
			set { _showRetryMessage = value; }
		}

		public bool ShowError
		{
			get { return _showError; }
			set { _showError = value; }
		}

		public bool FocusPassword
		{
			get { return _focusPassword; }
			set { _focusPassword = value; }
		}

		protected override void OnShown(System.EventArgs e)
		{
			textBoxUserName.ReadOnly = !_changeUser;
			// The error note wins over the retry note when both flags are set; with neither flag
			// set the line is cleared.
			if (_showError)
				labelMessage.Text = "The user name or password is not valid.";
			else if (_showRetryMessage)
				labelMessage.Text = "Please enter your password again.";
			else
				labelMessage.Text = string.Empty;
			// The focus goes to the password box when FocusPassword is set, otherwise to the user
			// name.
			if (_focusPassword)
				textBoxPassword.Focus();
			else
				textBoxUserName.Focus();
			base.OnShown(e);
		}
	}
}
