/*
 * Event data for a newly opened document and the file it came from.
 */
using System;

namespace GALDALOR.BRIX.Win.Toolbox
{
	using IDispatch = System.Object; 
	
	public class _DFramerCtlEvents_OnDocumentOpenedEvent 
	{
		public string file;
		public object document;

		public _DFramerCtlEvents_OnDocumentOpenedEvent(string file, object document) 
		{
			this.file = file;
			this.document = document;
		}
	}
}
