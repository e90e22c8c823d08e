using System.Windows.Forms;
using System.Resources;
using GALDALOR.BRIX.Explorer;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// The delegate for ItemSelected.
	/// </summary>
	public delegate void ItemSelectedEventHandler(object sender, ItemSelectedEventArgs e);

	/// <summary>
	/// The delegate for DoubleClicked.
	/// </summary>
	public delegate void ItemEventHandler(object sender, ItemEventArgs e);

	/// <summary>
	/// The delegate for cancellable item id events.
	/// </summary>
	public delegate void ItemIdCancelEventHandler(object sender, ItemIdCancelEventArgs e);

	/// <summary>
	/// Event data for ItemSelected.
	/// </summary>
	public class ItemSelectedEventArgs : System.EventArgs
	{
	}

	/// <summary>
	/// Event data carrying the item the event is about.
	/// </summary>
	public class ItemEventArgs : System.EventArgs
	{
		public ItemEventArgs(object item)
		{
			Item = item;
		}

		public object Item { get; }
	}

	/// <summary>
	/// Cancellable event data carrying the id of the selected item.
	/// </summary>
	public class ItemIdCancelEventArgs : System.ComponentModel.CancelEventArgs
	{
		public ItemIdCancelEventArgs(System.Guid itemId)
		{
			ItemId = itemId;
		}

		public System.Guid ItemId { get; }
	}
}
