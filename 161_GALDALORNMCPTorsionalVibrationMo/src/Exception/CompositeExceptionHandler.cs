/*
 * Passes each exception to every handler added through Add, in the order they were added. With
 * none added Handle does nothing, and a handler that throws stops the later ones.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Exception
{
	public class CompositeExceptionHandler : INmcpExceptionHandler
	{
		private readonly List<INmcpExceptionHandler> _listHandler = new List<INmcpExceptionHandler>();

		public void Handle(NmcpException ex)
		{
			foreach (var handler in _listHandler)
				handler.Handle(ex);
		}

		public void Add(INmcpExceptionHandler handler)
		{
			_listHandler.Add(handler);
		}
	}
}
