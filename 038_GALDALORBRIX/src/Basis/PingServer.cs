using System;
using System.Net.NetworkInformation;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Tells whether a server answers a ping within the timeout (milliseconds).
	/// </summary>
	public class PingServer
	{
		public string Server { get; set; }

		public int Timeout { get; set; }

		/// <summary>
		/// An empty server name, an unknown host or any ping failure counts as offline.
		/// </summary>
		public bool IsOnline()
		{
			if (string.IsNullOrEmpty(Server))
				return false;
			try
			{
				using (Ping ping = new Ping())
					return ping.Send(Server, Timeout).Status == IPStatus.Success;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
