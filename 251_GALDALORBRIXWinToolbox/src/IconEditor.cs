using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Edits the icon key of a record (the name of the icon in the icon resources): a label and a text box
	/// whose left edge lines up with the input column of the form around it.
	/// </summary>
	public class IconEditor : UserControl
	{
		private readonly Label labelIcon = new Label { Text = "Icon:", AutoSize = true, Left = 1, Top = 8 };
		private readonly TextBox textBoxIcon = new TextBox { Top = 5, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };

		/// <summary>Raised when the icon key changes, so a binding updates its record at once.</summary>
		public event EventHandler IconKeyChanged;

		public IconEditor()
		{
			Controls.Add(labelIcon);
			Controls.Add(textBoxIcon);
			LocationXInputFields = 115;
			textBoxIcon.TextChanged += (s, e) => IconKeyChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The icon key being edited.</summary>
		public string IconKey
		{
			get { return textBoxIcon.Text; }
			set { textBoxIcon.Text = value ?? string.Empty; }
		}

		/// <summary>The x of the input fields; the icon box runs from there to the right edge.</summary>
		public int LocationXInputFields
		{
			get { return textBoxIcon.Left; }
			set
			{
				textBoxIcon.Left = value;
				textBoxIcon.Width = Math.Max(20, Width - value);
			}
		}
	}
}
