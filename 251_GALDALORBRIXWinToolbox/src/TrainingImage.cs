using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// The banner a navigation bar shows while the program runs in training mode.
	/// </summary>
	public class TrainingImage : Label
	{
		public TrainingImage()
		{
			Text = "TRAINING";
			TextAlign = ContentAlignment.MiddleCenter;
			Font = new Font("Verdana", 10F, FontStyle.Bold);
			ForeColor = Color.White;
			BackColor = Color.Firebrick;
			Dock = DockStyle.Top;
			Height = 24;
		}
	}
}
