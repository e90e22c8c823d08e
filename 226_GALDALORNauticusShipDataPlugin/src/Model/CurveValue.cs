using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using CCurveValues = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CCurveValues;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// This class holds Curve value in datatable which contains, mFrame (string), mXAP (double), mValueByRule (double), mValueByUser (double), mIsUserDefined (bool)
    /// </summary>
	[Serializable]
	public class CurveValue : WorkspaceObject
	{
		#region Methods/Properties       
		/// <summary>
		/// Resolve the undo redo service
		/// </summary>
		private IUndoRedoService undoRedoService => ServiceContainer.Current.Resolve<IUndoRedoService>();

		/// <summary>
		/// Initializes a new instance of the <see cref="CurveValue"/> class with a CcurveValues row
		/// </summary>
		/// <param name="curveValueRow"></param>
		public CurveValue(CCurveValues curveValueRow) : this()
		{
			// With no row, all fields stay at their defaults and no row is linked. Setters that
			// write to the row then skip that step.
			if (curveValueRow == null)
			{
				return; // as long as we're rocking a default constructor which serialization apparently does by default, we can have undefined underlying table..
			}
			CurveValueRow = curveValueRow;
			_mFrame = curveValueRow.mFrame;
			_mXAP = curveValueRow.mXAP;
			_mValueByRule = curveValueRow.mValueByRule;
			_mValueByUser = curveValueRow.mValueByUser;
			_mIsUserDefined = curveValueRow.mIsUserDefined;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CurveValue"/> class required for deserialization because default constructor is required...
		/// </summary>
		public CurveValue()
		{
			ScriptableName = "CurveValue";
		}

		/// <summary>
		/// The ship data CurveValue row
		/// </summary>
		public CCurveValues CurveValueRow { get => _cCurveValueRow; set => _cCurveValueRow = value; }

		/// <summary>
		/// Gets or sets the frame number
		/// </summary>
		public string MFrame
		{
			get
			{
				return _mFrame;
			}

			set
			{
				//Prevent calling callback twice.
				if (_mFrame == value)
				{
					return;
				}
				// The sister is looked up before the change because Sister matches on frame
				// number, and after the new frame is stored the old partner would no longer be
				// found.
				var sisterSlave = SisterSlave();
				using (var scope = BeginUndoScope())
				{
					// CheckFrameInput may assign MXAP. The flag stops the MXAP setter from
					// deriving a frame from the position and re-entering this setter.
					isMFrameChanging = true;
					CheckFrameInput(ref value);
					isMFrameChanging = false;

					// CheckFrameInput may have replaced value with the frame text from the frame
					// table, so the row and the slave sister get that text rather than the raw
					// input.
					if (SetValue(ref _mFrame, value, PropertyChangedFlags.None))
					{
						if (_cCurveValueRow != null)
						{
							_cCurveValueRow.mFrame = value;
						}
						if (sisterSlave != null)
						{
							sisterSlave.MFrame = value;
						}
					}
					scope.Complete();
				}
			}
		}

		/// <summary>
		/// Gets or sets the x-ap position in meters
		/// </summary>
		public double? MXAP
		{
			get
			{
				return _mXAP;
			}

			set
			{
				if (_mXAP == value)
				{
					return;
				}
				using (var scope = BeginUndoScope())
				{
					if (SetValue(ref _mXAP, value, PropertyChangedFlags.None))
					{
						// The frame table works in millimetres and MXAP is in metres. For example,
						// 12.5 m is looked up at 12500.
						if (!isMFrameChanging && FrameTable != null && value != null)
						{
							MFrame = FrameTable.GetFrameNoAtPos(value.Value * 1000);
						}
						// A null position leaves the row's old mXAP in place, because the row
						// column takes a plain double.
						if (IsCsisRowOK() && value != null)
						{
							_cCurveValueRow.mXAP = value.Value;
						}
					}
					scope.Complete();
				}
			}
		}


		/// <summary>
		/// Gets or set Value by user
		/// </summary>
		public double? MValueByUser
		{
			get
			{
				return _mValueByUser;
			}

			set
			{
				// As with MXAP, a null leaves the row value unchanged.
				if (SetValue(ref _mValueByUser, value, PropertyChangedFlags.None) && IsCsisRowOK() && value != null)
				{
					_cCurveValueRow.mValueByUser = (double)value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the user value has been set by the user
		/// </summary>
		public bool MIsUserDefined
		{
			get
			{
				return _mIsUserDefined;
			}

			set
			{
				if (SetValue(ref _mIsUserDefined, value, PropertyChangedFlags.None) && _cCurveValueRow != null)
				{
					_cCurveValueRow.mIsUserDefined = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value by rule for the curve value
		/// </summary>
		public double? MValueByRule
		{
			get
			{
				return _mValueByRule;
			}

			set
			{
				if (SetValue(ref _mValueByRule, value, PropertyChangedFlags.None) && _cCurveValueRow != null && value != null)
				{
					_cCurveValueRow.mValueByRule = (double)value;
				}
			}
		}

		/// <summary>
		/// Sets fields via new csis row.
		/// </summary>
		/// <param name="curveValues"></param>
		public void SetNewCurveValues(CCurveValues curveValues)
		{
			_cCurveValueRow = curveValues;
			// The frame goes into the field directly so the MFrame setter does not push it to the
			// sister or open an undo scope.
			_mFrame = _cCurveValueRow.mFrame;
			// The position is rounded to 3 decimals (whole millimetres), e.g. 12.34567 becomes
			// 12.346. Assigning through MXAP may replace the frame with the one the frame table
			// gives for that position.
			MXAP = Math.Round(_cCurveValueRow.mXAP, 3, MidpointRounding.AwayFromZero);
			MValueByRule = _cCurveValueRow.mValueByRule;
			MValueByUser = _cCurveValueRow.mValueByUser;
			MIsUserDefined = _cCurveValueRow.mIsUserDefined;
		}

		/// <summary>
		/// Checks if csis row exists, and that it ins intact, eg. its initialized, not deleted or detached.
		/// </summary>
		public bool IsCsisRowOK()
		{
			if (_cCurveValueRow == null)
				return false;

			if (_cCurveValueRow.RowState == DataRowState.Deleted || _cCurveValueRow.RowState == DataRowState.Detached)
			{
				// Trace.Fail reports the state. Callers still get false and skip the write.
				Trace.Fail("CurveValue is deleted or detached!");
				return false;
			}
			return true;
		}
        #endregion
        #region Implementation of DataModelBase
        protected override void OnAttached()
		{
			base.OnAttached();
			if (_cCurveValueRow != null)
			{
				// A Deleted row means this value is being re-attached by undo or redo.
				// RejectChanges brings the row back.
				if (_cCurveValueRow.RowState == DataRowState.Deleted)       // COVER RE-DO PATH
				{
					// restore
					_cCurveValueRow.RejectChanges();
					var res = _cCurveValueRow.CMomentAndShearForceCurves.RowState;      // Just for debug..
					// A negative parent id marks a row re-created from the undo stack. It is
					// deleted again and left unaccepted, and no field values are written to it.
					if (_cCurveValueRow.CMomentAndShearForceCurves_Id < 0)          // create from undo-stack - negative value indicates undo. Otherwise new point from mouse click gets this id.
					{
						_cCurveValueRow.Delete();
						return;                     // do not fixate with accept changes...
					}
					// The fields are written back only when they differ from the restored row.
					// mValueByRule is not part of this comparison or the sync.
					if (_cCurveValueRow.mXAP == MXAP && _cCurveValueRow.mFrame == MFrame && _cCurveValueRow.mValueByUser == MValueByUser && _cCurveValueRow.mIsUserDefined == MIsUserDefined)
					{
						// no need to sumbit new value to curve value as keep drag check
					}
					else
					{
						// sync state to ship data...
						_cCurveValueRow.mXAP = MXAP ?? 0;
						_cCurveValueRow.mFrame = MFrame;
						_cCurveValueRow.mValueByUser = MValueByUser ?? 0;
						_cCurveValueRow.mIsUserDefined = MIsUserDefined;
					}
				}
				else if (_cCurveValueRow.RowState == DataRowState.Detached)
				{
					Trace.Fail("Detached row. Please restore CurveValue row!");
					return;
				}
				else if (_cCurveValueRow.RowState == DataRowState.Added)    // REDO PATH
				{
					// A master point that has no partner after redo gets a new point added to the
					// slave curve, so both curves keep matching points.
					if ((this.GetParent() as Curve) is { IsMasterOfPair: true } && Sister == null)
					{
						var sCurve = (this.GetParent() as Curve)!.SisterCurve!;
						(sCurve.CurveValues as IList<CurveValue>).Add(sCurve.NewCurveValue());
					}
				}
			}
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			if (_cCurveValueRow != null && _cCurveValueRow.Table.IsInitialized)
			{
				// Deleting an Added row detaches it. Accepting it first makes Delete leave it in
				// the Deleted state, so OnAttached can bring it back with RejectChanges on undo or
				// redo.
				if (_cCurveValueRow.RowState == DataRowState.Added)
				{
					_cCurveValueRow.AcceptChanges();
				}
				if (_cCurveValueRow.RowState != DataRowState.Deleted)
				{
					_cCurveValueRow.Delete();
				}

				// The sister is resolved after the row is deleted but while this value is still
				// under its parent, because Sister looks through the parent curve.
				var sisterCurveValue = Sister;
				if (sisterCurveValue != null)
				{
					var sisterCurve = sisterCurveValue.GetParent() as Curve;
					// Only a slave's point is removed here, so removal flows from the master to
					// the slave and not back.
					if (sisterCurve!.IsSlaveOfPair)
					{
						(sisterCurve.CurveValues as ICollection<CurveValue>).Remove(sisterCurveValue);
					}
				}
			}
		}

		protected override void OnDetached()
		{
			base.OnDetached();
		}
		protected override void OnDeserialized()
		{
			base.OnDeserialized();
		}
		#endregion Implementation of DataModelBase




		#region Sisters

		/// <summary>
		/// 	This method helps to identify the sister CurveValue which matches the Frame number.
		/// </summary>
		public CurveValue Sister
		{
			get
			{
				var curveVals = ((this.GetParent() as Curve)?.SisterCurve?.CurveValues)?.Where(p => p.MFrame == MFrame);

				if (curveVals == null)
					return null;

				// When several sister points share this frame, the one at the same index in the
				// sister curve is taken.
				if (curveVals.Count() > 1)
				{
					var index = (this.GetParent() as Curve).CurveValues.IndexOf(this);
					var sCurve = (this.GetParent() as Curve).SisterCurve;
					return curveVals.FirstOrDefault(o => sCurve.CurveValues.IndexOf(o) == index);
				}
				else
					return curveVals.FirstOrDefault();
			}
		}

		/// <summary>
		/// 	Returns the sister CurveValue if its curve is the slave of the pair, otherwise null.
		/// </summary>
		private CurveValue SisterSlave()
		{
			var sister = Sister;
			return (sister?.GetParent() as Curve)?.IsSlaveOfPair == true ? sister : null;
		}

		public double? SisterMValueByUser
		{
			get => Sister?.MValueByUser;
			set
			{
				if (Sister != null)
				{
					Sister.MValueByUser = value;
				}
				else
				{
					// With no sister yet, the pasted value is kept here so it is not lost.
					SisterMValueByUser_BackupFromPaste = value;
				}
			}
		}

		public double? SisterMValueByUser_BackupFromPaste { get; set; }

		public double? SisterMValueByRule
		{
			get => Sister?.MValueByRule;
			set
			{
				if (Sister != null)
				{
					Sister.MValueByRule = value;
				}
			}
		}

		public void RaiseSisterHasChanged()
		{
			//Weird way to force the UI to update. Uses string to compare on, so that is why we have done this.
			RaisePropertyChanged(nameof(SisterMValueByUser));
		}
		#endregion Sisters

		#region privateMethods






		public bool HaveSiser() => Sister != null;


		private void CheckFrameInput(ref string value)
		{
			// The frame table returns the position in millimetres. For example, 12500 becomes 12.5
			// m for MXAP.
			if (FrameTable != null && FrameTable.TryEvaluateXPosString(value, out value, out var xPos, out _))
				MXAP = xPos / 1000;
		}

		private IFrameTable FrameTable
		{
			get
			{
				if (_frameTable == null)
					_frameTable = GetFrameTable();

				return _frameTable;
			}
		}

		private IFrameTable GetFrameTable()
		{
			// The frame table is the first FrameTable among the current workspace's children. The
			// result is cached in _frameTable, so a later workspace change is not picked up.
			var currentWorkspace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace;
			var frameTable = currentWorkspace?.Children.FirstOrDefault(concept => concept is GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable);
			return frameTable as IFrameTable;
		}
		#endregion privateMethods


		#region Fields

		private string _mFrame;

		private bool _mIsUserDefined;

		private double? _mValueByRule;

		private double? _mValueByUser;

		private double? _mXAP;

		private CCurveValues _cCurveValueRow;
		private bool isMFrameChanging;
		private IFrameTable _frameTable;
		#endregion Fields
	}
}
