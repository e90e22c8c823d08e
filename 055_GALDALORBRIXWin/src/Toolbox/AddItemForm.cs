using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Asks for one line of text, such as a new key.
	/// </summary>
	public class AddItemForm : Form
	{
		private TextBox itemTextBox = new TextBox();

		public AddItemForm()
		{
			Text = "Add item";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new System.Drawing.Size(300, 70);
			itemTextBox.SetBounds(10, 10, 280, 20);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(134, 40, 75, 23);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(215, 40, 75, 23);
			Controls.AddRange(new Control[] { itemTextBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// The text typed, without surrounding blanks.
		/// </summary>
		public string ItemText
		{
			get { return itemTextBox.Text.Trim(); }
			set { itemTextBox.Text = value; }
		}
	}
}
