/*
 * Event data for a pending document close; a handler sets cancel to true to stop it.
 */
using System;

namespace GALDALOR.BRIX.Win.Toolbox
{
	using IDispatch = System.Object; 
	
	public class _DFramerCtlEvents_BeforeDocumentClosedEvent 
	{
		public object document;
		public bool cancel;

		public _DFramerCtlEvents_BeforeDocumentClosedEvent(object document, bool cancel) 
		{
			this.document = document;
			this.cancel = cancel;
		}
	}
}
