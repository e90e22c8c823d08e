/*
 * Event data for a file command; a handler sets cancel to true to stop the command.
 */
namespace GALDALOR.BRIX.Win.Toolbox
{
	public class _DFramerCtlEvents_OnFileCommandEvent 
	{
		public Interop.DSOFramer.dsoFileCommandType item;
		public bool cancel;

		public _DFramerCtlEvents_OnFileCommandEvent(Interop.DSOFramer.dsoFileCommandType item, bool cancel) 
		{
			this.item = item;
			this.cancel = cancel;
		}
	}
}
