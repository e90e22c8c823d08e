/*
 * Mirrors the current workspace's message log into an observable collection for a list view and
 * keeps the list selection in step with the workspace selection. MessagesListChanged is marshalled
 * to the UI dispatcher, where the log is re-read and the collection rebuilt through a filter.
 * Selecting a message whose reference is an IErrorInfo selects that object in the workspace and
 * publishes SelectionChanged with this instance as sender. An incoming SelectionChanged from
 * another sender selects the matching message. The sender check keeps the two paths from
 * triggering each other.
 */
using GALDALOR.Common;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    public class MessagesViewModel : Observable
    {
        public delegate void ScrollIntoViewHandler(object selected);

		/// <summary>
		/// Assigned by the view. SelectionChanged calls it for each matching message, so it must be
		/// set before a match arrives.
		/// </summary>
		public ScrollIntoViewHandler ScrollIntoView { get; set; } = null;

		private Message _selectedMessage = null;

		public Message SelectedMessage
		{
			get
			{
				return _selectedMessage;
			}

			set
			{
				_selectedMessage = value;

				if (_selectedMessage != null)
				{
					// Only a message whose reference is an IErrorInfo changes the workspace
					// selection; any other message only updates this property.
					if (_selectedMessage.ReferenceObject is IErrorInfo)
					{
						PluginWorkspace workspace = PluginWorkspace.CurrentInstance();
						workspace.SelectionContext.SetSelected(_selectedMessage.ReferenceObject);

						_eventAggregator.Publish(
							new GALDALOR.Commons.Plugin.Messages.SelectionChanged
						    {
							    Sender = this,
							    Item = workspace.CurrentItem,
							    Selected = _selectedMessage.ReferenceObject
						    });
					}
				}

				RaisePropertyChanged("SelectedMessage");
			}
		}

		public MessageLog MessageLog { get; set; }

		public ObservableCollection<Message> MessageCollection
		{
			get
			{
				return this._messageCollection;
			}
		}

		private IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
		private IEventAggregator _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

		private ObservableCollection<Message> _messageCollection = new ObservableCollection<Message>();
		private Dispatcher _dispatcher;

		public MessagesViewModel(Dispatcher dispatcher)
		{
			this._dispatcher = dispatcher;
			var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
			eventAggregator.Subscribe<MessagesListChanged>(MessagesListChanged);
			eventAggregator.Subscribe<GALDALOR.Commons.Plugin.Messages.SelectionChanged>(SelectionChanged);
		}

		public bool ShowSystemErrors
		{
			get
			{
				return PluginWorkspace.ShowSystemErrors;
			}
			set
			{
				// The flag is static on PluginWorkspace, so it is shared by everything that reads
				// it. The current workspace, if there is one, is then notified that its message
				// list changed.
				PluginWorkspace.ShowSystemErrors = value;
				PluginWorkspace workspace = this._workspaceService.CurrentWorkspace as PluginWorkspace;
				workspace?.NotifyMessageListChanged();
				this.RaisePropertyChanged("ShowSystemErrors");
			}
		}

		private void SelectionChanged(GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
		{
			if (selMessage.Sender == this || MessageLog == null)
				return;

			PluginWorkspace workspace = this._workspaceService.CurrentWorkspace as PluginWorkspace;
			IErrorInfo errInfo = workspace.SelectionContext.Selected as IErrorInfo;

			// When the selection is a graphics Model, the error info comes from its Tag instead.
			var selModel = workspace.SelectionContext.Selected as OBBEBEX.One.Graphics.Model;
			if (selModel != null)
			{
				errInfo = selModel.Tag as IErrorInfo;
			}

			if (errInfo != null)
			{
				// Each matching message is selected and scrolled to in turn, so the last match in
				// the log ends up selected. Setting SelectedMessage publishes SelectionChanged
				// again with this instance as sender, which this handler ignores.
				foreach (var msg in MessageLog)
				{
					IErrorInfo msgErrInfo = msg.ReferenceObject as IErrorInfo;
					if (msgErrInfo != null && msgErrInfo.IsIdentical(errInfo))
					{
						SelectedMessage = msg;
						ScrollIntoView(_selectedMessage);
					}
				}
			}
		}

		private void MessagesListChanged(MessagesListChanged changed)
		{
			// BeginInvoke returns at once; the rebuild runs later on the dispatcher's thread, so
			// the collection is changed only there.
			this._dispatcher.BeginInvoke((Action)(() =>
									   {
										   MessagesListChangedDispatched(changed);
									   }));
		}

		private void MessagesListChangedDispatched(MessagesListChanged changed)
		{
			IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
			PluginWorkspace workspace = workspaceService.CurrentWorkspace as PluginWorkspace;

			// Re-read on every change, so a new current workspace is picked up; the value is null
			// when that workspace is not a PluginWorkspace.
			this.MessageLog = workspace?.MessageLog;

			UpdateMessages();
		}

		public void ClearMessages()
		{
			IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
			PluginWorkspace workspace = workspaceService.CurrentWorkspace as PluginWorkspace;

			workspace?.MessageLog.Clear();

			UpdateMessages();
		}

		public void UpdateMessages()
		{
			// Rebuilt from scratch each time. Null entries and types other than Error, Warning and
			// Information are dropped, and messages with the Description "System Error" are hidden
			// unless ShowSystemErrors is set. A message already in the collection is not added
			// twice.
			_messageCollection.Clear();

			if (MessageLog != null)
			{
				List<Message> mesg = MessageLog.FindAll(x => x != null && (x.Type == MessageType.Error || x.Type == MessageType.Warning || x.Type == MessageType.Information));

				if (mesg.Count > 0)
				{
					foreach (var mes in mesg)
					{
						if (PluginWorkspace.ShowSystemErrors || mes.Description != "System Error")
						{
							if (!_messageCollection.Contains(mes))
								_messageCollection.Add(mes);
						}
					}
				}
			}
		}
	}
}
