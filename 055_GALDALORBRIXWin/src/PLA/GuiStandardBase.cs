using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// A look applied to controls. The standard most recently created is the one GetGuiStandard hands out.
	/// </summary>
	public abstract class GuiStandardBase : System.ComponentModel.Component
	{
		private static GuiStandardBase _current;

		protected GuiStandardBase()
		{
			_current = this;
		}

		/// <summary>
		/// Null while no standard has been created.
		/// </summary>
		public static GuiStandardBase GetGuiStandard()
		{
			return _current;
		}

		public abstract void Format(Control ctrl);

		public abstract void FormatSubControls(Control ctrl);
	}
}
