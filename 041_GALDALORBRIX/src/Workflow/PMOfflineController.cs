using System;
using System.Threading;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// State of the asynchronous offline operation of a PMOfflineController.
	/// </summary>
	public enum AsyncStateEnum
	{
		Idle,
		Ongoing,
		Stopping
	}

	/// <summary>
	/// Takes the processes in ProcessOIDs offline, brings them online or discards their offline
	/// changes on a worker thread, reporting message and progress to the owning tool.
	/// </summary>
	public class PMOfflineController : PMActivityListController, IOfflineProgress
	{
		public enum OperationEnum
		{
			Unknown,
			CheckOut,
			CheckIn,
			Discard,
			ForceDiscard
		}

		private readonly Control _owner;
		private Guid[] _processOIDs = new Guid[0];
		private bool _processesChanged;
		private AsyncStateEnum _asynchState = AsyncStateEnum.Idle;
		private string _progressMessage = string.Empty;
		private int _progress;
		private volatile bool _cancel;
		private bool _heededCancel;

		public event EventHandler AsynchStateChanged;
		public event EventHandler ProgressMessageChanged;
		public event EventHandler ProgressChanged;

		/// <summary>
		/// The owner is the control the events are raised on, so its handlers may touch the UI.
		/// </summary>
		public PMOfflineController(Control owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// The root activities of the processes to work on; setting them drops the loaded rows.
		/// </summary>
		public Guid[] ProcessOIDs
		{
			get { return _processOIDs; }
			set
			{
				_processOIDs = value ?? new Guid[0];
				_ds = null;
			}
		}

		/// <summary>
		/// True once an operation has changed at least one process.
		/// </summary>
		public bool ProcessesChanged
		{
			get { return _processesChanged; }
		}

		/// <summary>
		/// The root activities of ProcessOIDs, fetched on first read.
		/// </summary>
		public DSWorkflow TypedDataSet
		{
			get
			{
				if (_ds == null)
				{
					IWorkflow facade = ClientFacade;
					if (facade != null && _processOIDs.Length > 0)
						MergeDataSet(facade.GetActivitiesByIds(_processOIDs) ?? new DSWorkflow());
				}
				return WorkflowDataSet;
			}
		}

		public bool AsynchOperationActive
		{
			get { return _asynchState != AsyncStateEnum.Idle; }
		}

		public AsyncStateEnum AsynchState
		{
			get { return _asynchState; }
		}

		#region IOfflineProgress

		public string ProgressMessage
		{
			get { return _progressMessage; }
			set
			{
				_progressMessage = value;
				Raise(ProgressMessageChanged);
			}
		}

		public int Progress
		{
			get { return _progress; }
			set
			{
				_progress = Math.Max(0, Math.Min(100, value));
				Raise(ProgressChanged);
			}
		}

		public bool Cancel
		{
			get { return _cancel; }
		}

		public bool HeededCancel
		{
			get { return _heededCancel; }
			set { _heededCancel = value; }
		}

		#endregion

		/// <summary>
		/// Starts the operation on a worker thread; does nothing while one is running.
		/// </summary>
		public void Start(OperationEnum operation)
		{
			if (AsynchOperationActive || operation == OperationEnum.Unknown)
				return;

			_cancel = false;
			_heededCancel = false;
			SetState(AsyncStateEnum.Ongoing);
			Thread worker = new Thread(delegate() { Run(operation); });
			worker.IsBackground = true;
			worker.Start();
		}

		/// <summary>
		/// Asks the running operation to stop after the current process.
		/// </summary>
		public void Stop()
		{
			if (_asynchState != AsyncStateEnum.Ongoing)
				return;
			_cancel = true;
			SetState(AsyncStateEnum.Stopping);
		}

		/// <summary>
		/// Runs the operation on every process in turn; the first failure ends the run with its
		/// message. Returns true when all processes were handled.
		/// </summary>
		public bool Run(OperationEnum operation)
		{
			bool ok = true;
			try
			{
				OfflineCoordinator coordinator = new OfflineCoordinator(DesktopController.UserInfo);
				IWorkflow facade = ClientFacade;
				for (int i = 0; i < _processOIDs.Length && ok; i++)
				{
					if (_cancel)
					{
						_heededCancel = true;
						ProgressMessage = "Cancelled.";
						break;
					}

					string errorMessage;
					ok = RunOne(coordinator, facade, operation, _processOIDs[i], out errorMessage);
					if (!ok)
						ProgressMessage = errorMessage;
					Progress = (i + 1) * 100 / _processOIDs.Length;
				}
				if (ok && !_heededCancel)
					ProgressMessage = "Done.";
			}
			catch (Exception e)
			{
				ok = false;
				ProgressMessage = e.Message;
			}
			finally
			{
				SetState(AsyncStateEnum.Idle);
			}
			return ok;
		}

		private bool RunOne(OfflineCoordinator coordinator, IWorkflow facade, OperationEnum operation, Guid rootOID, out string errorMessage)
		{
			DSWorkflow newDs = null;
			bool offline = IsExplorerOffline;
			DSWorkflow ds = offline ? null : facade.GetProcess(rootOID, true);
			DSWorkflow.CActivity root = ds == null ? null : ds.CActivityTable.FindByC_OID(rootOID);
			IOffline behaviour = CreateBehaviour(root, offline);

			bool ok;
			switch (operation)
			{
				case OperationEnum.CheckOut:
					if (root == null)
					{
						errorMessage = "The process could not be found";
						return false;
					}
					ok = coordinator.CheckOut(behaviour, facade, ds, root, out errorMessage, this, out newDs);
					break;
				case OperationEnum.CheckIn:
					ok = coordinator.CheckIn(behaviour, facade, rootOID, out errorMessage, this, out newDs);
					break;
				case OperationEnum.Discard:
					ok = coordinator.Discard(behaviour, facade, rootOID, out errorMessage, this, out newDs);
					break;
				case OperationEnum.ForceDiscard:
					ok = offline
						? coordinator.ForceDiscardOffline(behaviour, rootOID, out errorMessage, this)
						: coordinator.ForceDiscardOnline(facade, ds, rootOID, out errorMessage, this, out newDs);
					break;
				default:
					errorMessage = "No operation";
					return false;
			}

			if (ok)
				_processesChanged = true;
			return ok;
		}

		private IOffline CreateBehaviour(DSWorkflow.CActivity root, bool offline)
		{
			if (root == null || root.rCProjectInfo == null || root.rCProjectInfo.IsNull("mClientBehaviourCLRType"))
				return null;
			IOffline behaviour = BasisCommon.CreateObjectFromType(root.rCProjectInfo.mClientBehaviourCLRType) as IOffline;
			if (behaviour != null)
				behaviour.Initialise(DesktopController.UserInfo, offline ? BFConnectionType.Offline : BFConnectionType.Direct);
			return behaviour;
		}

		private void SetState(AsyncStateEnum state)
		{
			_asynchState = state;
			Raise(AsynchStateChanged);
		}

		/// <summary>
		/// Raises on the owner's thread when it has a window, else on the calling thread.
		/// </summary>
		private void Raise(EventHandler handler)
		{
			if (handler == null)
				return;
			if (_owner != null && _owner.IsHandleCreated && _owner.InvokeRequired)
				_owner.BeginInvoke(handler, this, EventArgs.Empty);
			else
				handler(this, EventArgs.Empty);
		}
	}
}
