using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Shows a message in place of a tool. The context key "DescriptionKey" names the key that holds the text.
	/// </summary>
	public class DescriptionTool : SimpleToolBase
	{
		public const string DescriptionKey = "DescriptionKey";
		private Label descriptionLabel = new Label();

		public DescriptionTool()
		{
			descriptionLabel.Dock = DockStyle.Fill;
			Controls.Add(descriptionLabel);
		}

		public string Description
		{
			get { return descriptionLabel.Text; }
		}

		public override void EnterTool()
		{
			string key = BxContext.GetStringValueFromContext(DescriptionKey, ToolContext, string.Empty);
			descriptionLabel.Text = key.Length == 0 ? string.Empty : BxContext.GetStringValueFromContext(key, ToolContext, string.Empty);
			base.EnterTool();
		}
	}
}
