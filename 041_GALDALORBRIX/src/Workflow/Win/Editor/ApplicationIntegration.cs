using System.Windows.Forms;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow.Win.Editor
{
	/// <summary>
	/// Edits how an activity or a resource tool starts its application: the CLR type of the tool it runs
	/// and that tool's configuration, and for an activity also its help tool. The fields are bound to the
	/// current record of the binding source it is given.
	/// </summary>
	internal class ApplicationIntegration : UserControl
	{
		private readonly TextBox textBoxCLRType = new TextBox();
		private readonly TextBox textBoxConfig = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };
		private readonly TextBox textBoxHelpCLRType = new TextBox();
		private readonly Label labelHelpCLRType;
		private BindingSource bindingSource;

		public ApplicationIntegration()
		{
			const int x = 115;
			Controls.Add(new Label { Text = "CLR type:", AutoSize = true, Left = 1, Top = 8 });
			Controls.Add(new Label { Text = "Configuration:", AutoSize = true, Left = 1, Top = 64 });
			labelHelpCLRType = new Label { Text = "Help CLR type:", AutoSize = true, Left = 1, Top = 36 };
			Controls.Add(labelHelpCLRType);
			foreach (var box in new[] { textBoxCLRType, textBoxHelpCLRType, textBoxConfig })
			{
				box.Left = x;
				box.Width = 336;
				box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				Controls.Add(box);
			}
			textBoxCLRType.Top = 5;
			textBoxHelpCLRType.Top = 33;
			textBoxConfig.Top = 61;
			textBoxConfig.Height = 120;
		}

		/// <summary>A resource tool has no help tool of its own, so its help type is neither shown nor bound.</summary>
		public bool IsResourceTool { get; set; }

		/// <summary>The context of the tool hosting the control.</summary>
		public ContextPropertyCollection ToolContext { get; set; }

		/// <summary>The records edited; the fields follow its current record.</summary>
		public BindingSource BindingSource
		{
			get { return bindingSource; }
			set
			{
				bindingSource = value;
				labelHelpCLRType.Visible = textBoxHelpCLRType.Visible = !IsResourceTool;
				Bind(textBoxCLRType, "mCLRType");
				Bind(textBoxConfig, "mConfig");
				textBoxHelpCLRType.DataBindings.Clear();
				if (!IsResourceTool)
					Bind(textBoxHelpCLRType, "mHelpCLRType");
			}
		}

		private void Bind(TextBox box, string column)
		{
			box.DataBindings.Clear();
			if (bindingSource != null)
				box.DataBindings.Add("Text", bindingSource, column).DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
		}
	}
}
