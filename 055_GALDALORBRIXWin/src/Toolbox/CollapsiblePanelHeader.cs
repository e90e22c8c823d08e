using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// The header strip of a CollapsiblePanel. It draws nothing itself: the panel paints it through its Paint event.
	/// </summary>
	public class CollapsiblePanelHeader : Control
	{
		public CollapsiblePanelHeader()
		{
			SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			TabStop = true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}
	}
}
