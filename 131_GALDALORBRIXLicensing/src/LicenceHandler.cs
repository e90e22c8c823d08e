// Stand-in for the BRIX licence handler, which checks licences out of the maker's licence server.
// No licence server can be had here, so every check-out is refused (handle 0 with the reason).
namespace GALDALOR.BRIX.Licensing
{
	public class LicenceHandler
	{
		private static readonly LicenceHandler _instance = new LicenceHandler();

		public static LicenceHandler LicenceHandlerInstance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Always refused: returns the handle 0.
		/// </summary>
		public long CheckOut(string context, string name, double version, out string message)
		{
			message = "No licence server is available for '" + name + "'.";
			return 0;
		}

		/// <summary>
		/// Nothing is ever checked out, so there is nothing to check in.
		/// </summary>
		public bool CheckIn(long handle, out string message)
		{
			message = handle == 0 ? string.Empty : "Unknown licence handle.";
			return handle == 0;
		}

		public long RemainingDays(long handle, string name, double version, int warningDays, out string message)
		{
			message = string.Empty;
			return 0;
		}
	}
}
