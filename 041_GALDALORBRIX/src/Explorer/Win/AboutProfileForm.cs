/*
 * A fixed-size dialog that shows four profile properties in one label. OnLoad formats the text
 * once when the form loads, so the caller must set the properties before showing the form. The
 * single Close button both accepts and cancels the dialog.
 */
using System.Windows.Forms;

namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// Shows the name, version and group of the loaded profile and where it was loaded from.
	/// </summary>
	public class AboutProfileForm : Form
	{
		private readonly Label labelText;

		public AboutProfileForm()
		{
			Text = "About Profile";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(360, 130);
			labelText = new Label { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(336, 76) };
			Button buttonClose = new Button { Text = "&Close", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(273, 95) };
			Controls.Add(labelText);
			Controls.Add(buttonClose);
			AcceptButton = buttonClose;
			CancelButton = buttonClose;
		}

		public string ProfileName { get; set; }
		public string ProfileVersion { get; set; }
		public string ProfileGroup { get; set; }
		public string LoadedFrom { get; set; }

		protected override void OnLoad(System.EventArgs e)
		{
			// A property left null shows as an empty value on its line.
			labelText.Text = string.Format("Profile: {0}\nVersion: {1}\nGroup: {2}\nLoaded from: {3}", ProfileName, ProfileVersion, ProfileGroup, LoadedFrom);
			base.OnLoad(e);
		}
	}
}
