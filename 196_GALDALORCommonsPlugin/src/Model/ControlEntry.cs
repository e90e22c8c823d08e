using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Model
{
	/// <summary>
	/// All control entries have to be stored in a central location.
	/// The BrowserNode contains an IsVisibile parameter that can be set to hide/show
	/// this item.
	/// For each object type, that is returned in the BrowserNode.Object field, there has to be an
	///  associated Winforms user control showed as well when this item is selcted.
	/// AllControls contains an list of all these Control entries.
	/// The type variable indicates the type of BrowserNode.Object.
	/// The control variable contains the Winforms control responsible for viewing or editting the
	///  type object.
	/// </summary>
	public class ControlEntry : IControlEntry
	{
		/// <summary>
		/// Type of the BrowserNode.Object that this control views or edits.
		/// </summary>
		public Type ObjectType { get; }

		public IUserControl Control { get; }

		public ControlEntry(Type objectType, IUserControl control)
		{
			ObjectType = objectType;
			Control = control;
		}
	}
}
