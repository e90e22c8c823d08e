using System;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Carries the latest authentication ticket.
	/// </summary>
	public class TicketChangedEventArgs : EventArgs
	{
		public TicketChangedEventArgs(string ticket)
		{
			Ticket = ticket;
		}

		public string Ticket { get; private set; }
	}
}
