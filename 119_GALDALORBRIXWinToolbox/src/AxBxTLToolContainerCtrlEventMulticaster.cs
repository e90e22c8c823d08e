using Interop.BxTLToolContainer;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	///Help for Class AxBxTLToolContainerCtrlEventMulticaster
	/// </summary>
	/// <remarks>
	///Detailed description for Class AxBxTLToolContainerCtrlEventMulticaster 
	/// </remarks>
internal class AxBxTLToolContainerCtrlEventMulticaster: _BxTLToolContainerCtrlEvents    {

	    //private variables
		private AxBxTLToolContainerCtrl parent;

	    //constructors and destructors
		public AxBxTLToolContainerCtrlEventMulticaster(AxBxTLToolContainerCtrl parent)
		{
			// Keeps the host control so that events arriving from the tool container ActiveX can
			// be forwarded to it; no event members are shown on this sink.
			this.parent = parent;
		}
    }
}
