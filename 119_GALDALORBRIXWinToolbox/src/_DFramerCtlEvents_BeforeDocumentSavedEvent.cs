/*
 * Event data for a pending document save and its target location; cancel is read back after the
 * handlers run.
 */
using System;

namespace GALDALOR.BRIX.Win.Toolbox
{
	using IDispatch = System.Object; 
	
	public class _DFramerCtlEvents_BeforeDocumentSavedEvent 
	{
		public object document;
		public string location;
		public bool cancel;

		public _DFramerCtlEvents_BeforeDocumentSavedEvent(object document, string location, bool cancel) 
		{
			this.document = document;
			this.location = location;
			this.cancel = cancel;
		}
	}
}
