using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A tab control that FunGuiStandard recognises and formats (hot tracking, white pages).
	/// </summary>
	public class FunTabControl : TabControl
	{
	}
}
