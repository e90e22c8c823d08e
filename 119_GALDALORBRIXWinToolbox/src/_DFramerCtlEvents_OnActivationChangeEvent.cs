/*
 * Event data telling whether the framer control is becoming active.
 */
namespace GALDALOR.BRIX.Win.Toolbox
{
	public class _DFramerCtlEvents_OnActivationChangeEvent 
	{
		public bool fGoingActive;

		public _DFramerCtlEvents_OnActivationChangeEvent(bool fGoingActive) 
		{
			this.fGoingActive = fGoingActive;
		}
	}
}
