/*
 * Receives the native framer control's event calls through _DFramerCtlEvents and forwards each one
 * to the managed AxFramerControl. Each call wraps its arguments in the matching event object and
 * passes the parent as sender. For close, save and file-command events, the incoming cancel flag
 * is stored in the event object and the handlers run. The possibly changed flag is then written
 * back through the ref parameter, so a handler can veto the action.
 */
using System;
using Interop.DSOFramer;

using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// AxFramerControlEventMulticaster dispatches events from the native
	/// ActiveX control to dynamically bound handlers on the managed AxFramerControl.
	/// </summary>
	public class AxFramerControlEventMulticaster :_DFramerCtlEvents 
	{
		/// <summary>
		/// Control whose Raise methods receive every forwarded event; it is set once in the
		/// constructor.
		/// </summary>
		private AxFramerControl parent;
		
		public AxFramerControlEventMulticaster(AxFramerControl parent) 
		{
			this.parent = parent;
		}
		
		#region IDFramerCtlEvents Members

		public virtual void OnPrintPreviewExit() 
		{
			EventArgs e = new EventArgs();
			this.parent.RaiseOnOnPrintPreviewExit(this.parent, e);
		}

		public virtual void BeforeDocumentSaved(object document, string location, ref bool cancel) 
		{
			_DFramerCtlEvents_BeforeDocumentSavedEvent e = new _DFramerCtlEvents_BeforeDocumentSavedEvent(document, location, cancel);
			this.parent.RaiseOnBeforeDocumentSaved(this.parent, e);
			// Returns the handlers' decision to the native caller; without this line, setting
			// cancel in a handler would change nothing.
			cancel = e.cancel;
		}
		public virtual void BeforeDocumentClosed(object document, ref bool cancel) 
		{
			_DFramerCtlEvents_BeforeDocumentClosedEvent e = new _DFramerCtlEvents_BeforeDocumentClosedEvent(document, cancel);
			this.parent.RaiseOnBeforeDocumentClosed(this.parent, e);
			cancel = e.cancel;
		}

		public virtual void OnActivationChange(bool fGoingActive) 
		{
			_DFramerCtlEvents_OnActivationChangeEvent e = new _DFramerCtlEvents_OnActivationChangeEvent(fGoingActive);
			this.parent.RaiseOnOnActivationChange(this.parent, e);
		}

		public virtual void OnDocumentClosed() 
		{
			EventArgs e = new EventArgs();
			this.parent.RaiseOnOnDocumentClosed(this.parent, e);
		}

		public virtual void OnDocumentOpened(string file, object document)  
		{
			_DFramerCtlEvents_OnDocumentOpenedEvent e = new _DFramerCtlEvents_OnDocumentOpenedEvent(file, document);
			this.parent.RaiseOnOnDocumentOpened(this.parent, e);
		}


		public virtual void OnFileCommand(Interop.DSOFramer.dsoFileCommandType item, ref bool cancel) 
		{
			_DFramerCtlEvents_OnFileCommandEvent e = new _DFramerCtlEvents_OnFileCommandEvent(item, cancel);
			this.parent.RaiseOnOnFileCommand(this.parent, e);
			cancel = e.cancel;
		}
		#endregion
	}
}
