/*
 * Keeps a list of tug contact zones in step with the CTugContactZones table of the attached ship
 * data, and checks the expressions typed into a zone's bounds. Setting CsisShipData moves the
 * table event handlers to the new data set. InitializeSession finds the frame table and builds the
 * zone list from the table's current rows. New and deleted rows add or remove zones through table
 * events. ColumnChanging evaluates each X or Z expression before the table stores it: X text goes
 * first to the frame table and then falls back to the script evaluation used for Z. The matching
 * numeric column receives the result in metres, and ErrorMsg reports the outcome of the last
 * evaluation.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using QuantityTypes;
    using LengthParameter = GALDALOR.Commons.Plugin.Service.Model.LengthParameter;


    public class TugContactData : WorkspaceObject
	{
        /// <summary>
        /// Null until InitializeSession runs while ship data is present; the setter and the table
        /// handlers check it before use.
        /// </summary>
        private RelationalList<TugContactZone> _zoneList;
        private CsisShipData _csisShipData;
        /// <summary>
        /// First IFrameTable child of the current workspace, found by InitializeSession. EvaluateX
        /// reads it, so InitializeSession must run before any X expression is evaluated.
        /// </summary>
        private IFrameTable _frameTable;
        private string _err;

        public TugContactData()
        {
        }

        public RelationalList<TugContactZone> ZoneList
        {
            get { return _zoneList; }
        }

        public CsisShipData CsisShipData
        {
            private get
            {
                return _csisShipData;
            }
            set
            {
                // Detaches from the previous table first, so a replaced data set no longer feeds
                // this object's zone list.
                if (_csisShipData != null)
                {
                    _csisShipData.DataSet.CTugContactZones.RowDeleting -= CTugContactZones_RowDeleting;
                    _csisShipData.DataSet.CTugContactZones.RowDeleted -= CTugContactZones_RowDeleted;
                    _csisShipData.DataSet.CTugContactZones.TableNewRow -= CTugContactZones_TableNewRow;
                    _csisShipData.DataSet.CTugContactZones.ColumnChanged -= CTugContactZones_ColumnChanged;
                    _csisShipData.DataSet.CTugContactZones.ColumnChanging -= CTugContactZones_ColumnChanging;
                }

                if (_zoneList != null)
                {
                    _zoneList.Clear();
                }

                _csisShipData = value;

                if (null != _csisShipData)
                {
                    // The list is rebuilt only if InitializeSession has already created it; before
                    // that, only the event handlers are attached.
                    if (_zoneList != null)
                    {
                        _zoneList.Clear();
                        foreach (ShipDataDS.CTugContactZonesRow csisZone in CsisTable.Select())
                        {
                            _zoneList.Add(new TugContactZone(csisZone));
                        }
                    }
                    _csisShipData.DataSet.CTugContactZones.RowDeleting += CTugContactZones_RowDeleting;
                    _csisShipData.DataSet.CTugContactZones.RowDeleted += CTugContactZones_RowDeleted;
                    _csisShipData.DataSet.CTugContactZones.TableNewRow += CTugContactZones_TableNewRow;
                    _csisShipData.DataSet.CTugContactZones.ColumnChanged += CTugContactZones_ColumnChanged;
                    _csisShipData.DataSet.CTugContactZones.ColumnChanging += CTugContactZones_ColumnChanging;
                }

                // CsisTable is derived from this field, so listeners to that name are told to
                // refresh.
                RaisePropertyChanged("CsisTable");
            }

        }
        
        internal void InitializeSession()
	    {
            // The workspace is found through the service container, and its first IFrameTable
            // child is kept for converting frame-based X positions.
            var currentWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
        _frameTable = currentWorkspace.Children.OfType<IFrameTable>().FirstOrDefault();

        // Any earlier list is emptied before a new one replaces it.
        if (_zoneList != null)
        {
            _zoneList.Clear();
        }

        // Without ship data no new list is made: on a first call _zoneList stays null, and the
        // table handlers then find no zone to update.
        if (_csisShipData != null)
        {
            _zoneList = new RelationalList<TugContactZone>(this, "ZoneList");
            // Select() with no filter returns the table's current rows, so rows already marked
            // Deleted get no zone.
            foreach (ShipDataDS.CTugContactZonesRow csisZone in CsisTable.Select())
            {
                _zoneList.Add(new TugContactZone(csisZone));
            }
        }
    }



        /// <summary>
        /// Holds the rejection message from the last failed evaluation, or an empty string after a
        /// success; each assignment raises a change notification.
        /// </summary>
        public string ErrorMsg
        {
            get { return _err; }
            set
            {
                _err = value;
                RaisePropertyChanged("ErrorMsg");
            }
        }

        /// <summary>
        /// AcceptChanges commits any pending edits of the row while the deletion is starting.
        /// </summary>
        private void CTugContactZones_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            e.Row.AcceptChanges();
        }

        /// <summary>
        /// Matches the deleted row to its zone by reference. A zone is removed only when its
        /// DataFlowEntry is set; otherwise it stays in the list.
        /// </summary>
        private void CTugContactZones_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            TugContactZone z = _zoneList?.FirstOrDefault(p => p.CsisRow == (ShipDataDS.CTugContactZonesRow)e.Row);
            if (z != null && z.DataFlowEntry != null)
            {
                _zoneList.Remove(z);
            }
        }

        /// <summary>
        /// TableNewRow fires when NewRow creates a row, before the row is added to the table, so
        /// each created row gets its zone immediately.
        /// </summary>
        private void CTugContactZones_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            _zoneList?.Add(new TugContactZone((ShipDataDS.CTugContactZonesRow)e.Row));
        }

        private void CTugContactZones_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
        }

        /// <summary>
        /// Runs before a new value is stored in a row and may rewrite e.ProposedValue, which is
        /// what the table then stores. Only the four expression columns of rows that have a zone
        /// are handled here. Other columns pass through unchanged, including the numeric columns
        /// written below.
        /// </summary>
        private void CTugContactZones_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            TugContactZone z = _zoneList?.FirstOrDefault(p => p.CsisRow == e.Row);
            if (z != null)
            {
                if (e.Column.ColumnName == _csisShipData.DataSet.CTugContactZones.mXfwdExpressionColumn.ColumnName)
                {
                    string strframe;
                    double xpos;
                    string err;
                    // On success the typed text is replaced by the frame string from EvaluateX,
                    // the zone announces the new text, and the numeric column gets the position in
                    // metres. For example, a frame-table result of 12500 is stored as 12.5.
                    if (this.EvaluateX(e.ProposedValue as string, out strframe, out xpos, out err))
                    {
                        e.ProposedValue = strframe;
                        // Only raises the zone's change notification. The row itself receives the
                        // new text when this pending column change completes.
                        z.SetXfwdProperty(z.Xfwd, strframe);
                        ((ShipDataDS.CTugContactZonesRow)e.Row).mXfwd = xpos;
                    }
                    else
                    {
                        // During ColumnChanging z.Xfwd still reads the stored value, so a rejected
                        // input leaves the column as it was.
                        e.ProposedValue = z.Xfwd;
                    }
                }
                else if (e.Column.ColumnName == _csisShipData.DataSet.CTugContactZones.mXaftExpressionColumn.ColumnName)
                {
                    string strframe;
                    double xpos;
                    string err;
                    if (this.EvaluateX(e.ProposedValue as string, out strframe, out xpos, out err))
                    {
                        e.ProposedValue = strframe;
                        z.SetXaftProperty(z.Xaft, strframe);
                        ((ShipDataDS.CTugContactZonesRow)e.Row).mXaft = xpos;
                    }
                    else
                    {
                        e.ProposedValue = z.Xaft;
                    }
                }
                else if (e.Column.ColumnName == _csisShipData.DataSet.CTugContactZones.mZminExpressionColumn.ColumnName)
                {
                    double meter;
                    string err;
                    // Z columns keep the typed text as entered; only the numeric column receives
                    // the evaluated metres.
                    if (this.EvaluateZ(e.ProposedValue as string, out meter, out err))
                    {
                        z.SetZminProperty(z.Zmin, e.ProposedValue as string);
                        ((ShipDataDS.CTugContactZonesRow)e.Row).mZmin = meter;
                    }
                    else
                    {
                        e.ProposedValue = z.Zmin;
                    }
                }
                else if (e.Column.ColumnName == _csisShipData.DataSet.CTugContactZones.mZmaxExpressionColumn.ColumnName)
                {
                    double meter;
                    string err;
                    if (this.EvaluateZ(e.ProposedValue as string, out meter, out err))
                    {
                        z.SetZmaxProperty(z.Zmax, e.ProposedValue as string);
                        ((ShipDataDS.CTugContactZonesRow)e.Row).mZmax = meter;
                    }
                    else
                    {
                        e.ProposedValue = z.Zmax;
                    }
                }
            }
        }

        /// <summary>
        /// Tries the frame table first. A recognised frame string yields normalised frame text and
        /// an X position, which is divided by 1000 to match the metres returned by EvaluateZ.
        /// </summary>
        private bool EvaluateX(string value, out string frame, out double xpos, out string err)
        {
            if (_frameTable.TryEvaluateXPosString(value, out frame, out xpos, out err))
            {
                ErrorMsg = string.Empty;

                xpos = xpos / 1000;
                return true;
            }
            else
            {
                // If the frame table rejects the text, frame keeps the raw input and the text is
                // evaluated as a plain length. For example, if the script returns int 5, xpos
                // becomes 5 and the stored expression stays as typed.
                frame = value;
                return EvaluateZ(value, out xpos, out err);
            }
        }

        /// <summary>
        /// Turns an expression into metres by running it through the scripting service and
        /// converting whichever result type comes back. Every call sets ErrorMsg: empty on success,
        /// or a message naming the rejected input.
        /// </summary>
        private bool EvaluateZ(string value, out double meter, out string err)
        {
            string old = value;
            err = string.Empty;
            meter = double.NaN;
            // A blank entry counts as 0 m and is accepted without running a script.
            if (string.IsNullOrWhiteSpace(value))
            {
                meter = 0;
                return true;
            }
            try
            {
                // If the container or the scripting service can't be resolved, result is null and
                // falls to the final else branch, which gives an evaluation error.
                object result = ServiceContainer.Current?.Resolve<IScriptingService>()?.Execute(value);
                // Plain int and double results are taken as metres.
                if (result is int)
                {
                    meter = (int)result;
                    value = meter.ToString(CultureInfo.InvariantCulture) + " m";
                }
                else if (result is double)
                {
                    meter = (double)result;
                    value = meter.ToString(CultureInfo.InvariantCulture) + " m";
                }
                else if (result is Length)
                {
                    meter = ((Length)result).ConvertTo(Length.Metre);
                    value = meter.ToString(CultureInfo.InvariantCulture) + " m";
                }
                else if (result is LengthParameter)
                {
                    // Rounded to three decimals, so 1.23456 m becomes 1.235.
                    meter = Math.Round(((LengthParameter)result).ValueInMeter, 3);
                }
                else if (result is DynamicObject)
                {
                    meter = ((DynamicObject)result).GetValue().ConvertTo(Length.Metre);
                }
                else if (result is string)
                {
                    string str = (string)result;
                    // A blank string result gives NaN without setting err, so the method still
                    // returns true.
                    if (string.IsNullOrWhiteSpace(str))
                    {
                        meter = double.NaN;
                    }
                    else
                    {
                        meter = Length.Parse((string)result).ConvertTo(Length.Metre);
                    }
                }
                else
                {
                    err = "Can't evaluate expression.";
                    meter = double.NaN;
                }
            }
            catch (Exception ex)
            {
                // An InvalidOperationException whose message mentions "from expression", on input
                // containing a dot such as "Deck.Z", is reported with the scripting service's
                // missing-variable message. Other failures pass on the exception text, and meter
                // stays NaN.
                if (ex is InvalidOperationException && ex.Message.Contains("from expression") && value.Contains("."))
                {
                    err = ScriptingService.GetVariableNotExistErrorMessage(value);
                }
                else
                {
                    err = ex.Message;
                }
            }

            if (err != string.Empty)
            {
                // old keeps the input as typed, so the message reads "Input 'abc' was rejected. "
                // followed by the reason.
                ErrorMsg = "Input '" + old + "' was rejected. " + err;
                return false;
            }

            ErrorMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// Null when no ship data or data set is attached.
        /// </summary>
        public ShipDataDS.CTugContactZonesDataTable CsisTable
        {
            get
            {
                return _csisShipData?.DataSet?.CTugContactZones;
            }
        }

        /// <summary>
        /// Fixed text that doesn't depend on the zone data.
        /// </summary>
        public string Info
        {
            get
            {
                return "For the areas specified below, the Rule Calculator and Section Scantlings \nwill check plate thickness requirement and side \nlongitudinal requirement according to Pt.3 Ch.10 Sec.6 [9].";
            }
        }
    }
}
