/*
 * Backs a dialog that attaches a SIN file and its load cases to one cross-section position in the
 * analysis dataset it shares with the CrossSectionComponent. The constructor first builds the
 * load-condition list and the scantling choices. It then either finds the existing position row by
 * script id (edit mode) or adds a new position row with one child load-case row per load
 * condition. Every edit goes straight into the shared dataset. Save copies position values onto
 * stiffener rows and commits with AcceptChanges, while RejectChanges rolls back everything since
 * the last commit, including rows the constructor added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Common;
using System.IO;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class AttachSinFileDlgModel
    {

        private readonly CrossSectionComponent _csc;
        private readonly string _scriptId;
        /// <summary>
        /// True when a script id was passed in; it decides for the object's whole life whether Save
        /// adds stiffener rows or updates existing ones.
        /// </summary>
        private readonly bool _isInEditMode;

        /// <summary>
        /// Load condition names for the ship; CreateNewResultCasesDataTable makes one load-case row
        /// per entry.
        /// </summary>
        private List<string> _loadConditionList;
        private readonly AnalysisModelFacade _analysisModelFacade;

        /// <summary>
        /// The same instance as _csc.FEAResultDS, so changes made here are seen by the component
        /// and are committed or rolled back together with everything else in it.
        /// </summary>
        private AnalysisModelDS _ds;
        /// <summary>
        /// The position row being edited or created; the Get methods return an empty string while
        /// it is null.
        /// </summary>
        private AnalysisModelDS.CrossSectionPositionRow _crossSectionPositionRow;
        /// <summary>
        /// Two-column table (Text, ScriptID) listing every cross-section of the component as a
        /// scantling choice.
        /// </summary>
        private DataTable _scantlings;

        public AttachSinFileDlgModel(CrossSectionComponent crossSectionComponent, string scriptId)
        {
            _csc = crossSectionComponent;
            _scriptId = scriptId;
            _isInEditMode = (scriptId != null);

            // The facade wraps the same dataset and is used only to add the new position row.
            _analysisModelFacade = new AnalysisModelFacade(_csc.FEAResultDS);

            // Must run before CreateNewModel, because the new position row takes
            // SelectedScantlingScriptId, which InitializeModel sets.
            InitializeModel();

            if (IsInInEditMode)
            {
                OpenModel();
            }
            else
            {
                CreateNewModel();
            }
        }

        public CrossSectionComponent CrossSectionComponent
        {
            get { return _csc; }
        }

        public bool IsInInEditMode
        {
            get { return _isInEditMode; }
        }

        public List<string> LoadConditionList
        {
            get
            {
                return _loadConditionList;
            }
        }

        public AnalysisModelDS.CrossSectionPositionRow CrossSectionPositionRow
        {
            get
            {
                return _crossSectionPositionRow;
            }
        }

        public AnalysisModelDS DataSet
        {
            get
            {
                return _ds;
            }
        }

        public DataTable Scantlings
        {
            get
            {
                return _scantlings;
            }
        }

        /// <summary>
        /// Starts as the first scantling's ScriptID or empty; it is read only when the constructor
        /// creates a new position row, so setting it later does not change that row's rScantling.
        /// </summary>
        public string SelectedScantlingScriptId
        {
            get;
            set;
        }

        public string GetScriptId()
        {
            if (_crossSectionPositionRow == null)
            {
                return "";
            }
            return _crossSectionPositionRow.ScriptID;
        }

        public string GetScantlingsScriptId()
        {
            if (_crossSectionPositionRow == null)
            {
                return "";
            }
            return _crossSectionPositionRow.rScantling;
        }

        public string GetName()
        {
            if (_crossSectionPositionRow == null)
            {
                return "";
            }
            return _crossSectionPositionRow.Name;
        }

        public string GetSinFilePath()
        {
            if (_crossSectionPositionRow == null)
            {
                return "";
            }
            return _crossSectionPositionRow.SINFile;
        }

        private void OpenModel()
        {
            // Linear search by ScriptID; the first matching row wins.
            foreach (AnalysisModelDS.CrossSectionPositionRow  row in _ds.CrossSectionPosition.Rows)
            {
                if (row.ScriptID == _scriptId)
                {
                    _crossSectionPositionRow = row;
                    break;
                }
            }

            // Check if a SIN file is set but no longer exists
            if (!_crossSectionPositionRow.IsSINFileNull() && !File.Exists(_crossSectionPositionRow.SINFile))
            {
                // Remove existing loadcase rows in dataset
                if (_csc.Ship.ShipData.IsCSRBulk())
                {
                    // Matching rows are collected first and deleted in a second loop so the table
                    // is not changed while it is being enumerated.
                    List<AnalysisModelDS.CSRBulkLoadCasesRow> LoadCasesToDelete = new List<AnalysisModelDS.CSRBulkLoadCasesRow>();
                    foreach (AnalysisModelDS.CSRBulkLoadCasesRow row in _ds.CSRBulkLoadCases)
                    {
                        if (row.CrossSectionPosition_ScriptID == _crossSectionPositionRow.ScriptID)
                        {
                            LoadCasesToDelete.Add(row);
                        }
                    }
                    foreach (AnalysisModelDS.CSRBulkLoadCasesRow row in LoadCasesToDelete)
                    {
                        row.Delete();
                    }
                }
                else if (_csc.Ship.ShipData.Is1A1())
                {
                    // Same two-pass delete for the 1A1 load-case table.
                    List<AnalysisModelDS.MELVENIX1A1LoadCasesRow> LoadCasesToDelete = new List<AnalysisModelDS.MELVENIX1A1LoadCasesRow>();
                    foreach (AnalysisModelDS.MELVENIX1A1LoadCasesRow row in _ds.MELVENIX1A1LoadCases)
                    {
                        if (row.CrossSectionPosition_ScriptID == _crossSectionPositionRow.ScriptID)
                        {
                            LoadCasesToDelete.Add(row);
                        }
                    }
                    foreach (AnalysisModelDS.MELVENIX1A1LoadCasesRow row in LoadCasesToDelete)
                    {
                        row.Delete();
                    }
                }
                else if (_csc.Ship.ShipData.IsCSR_H() || _csc.Ship.ShipData.IsGALRETO())
                {
                    // Single quotes are doubled so the id stays a valid string literal in the
                    // Select filter, e.g. A'B becomes A''B; a null id filters on an empty string.
                    string escapedScriptId = (_crossSectionPositionRow.ScriptID ?? "").Replace("'", "''");
                    // Select returns an array snapshot, so its rows can be deleted inside this
                    // loop.
                    foreach (DataRow dataRow in _ds.CSRH_LoadCases.Select("CrossSectionPosition_ScriptID = '" + escapedScriptId + "'"))
                    {
                        AnalysisModelDS.CSRH_LoadCasesRow row = (AnalysisModelDS.CSRH_LoadCasesRow)dataRow;
                        row.Delete();
                    }
                }
                // Blank load-case rows are recreated for every load condition, so a position whose
                // SIN file vanished starts again with empty load cases.
                CreateNewResultCasesDataTable(_crossSectionPositionRow);

            }
        }

        private void InitializeModel()
        {
            this._ds = _csc.FEAResultDS; // Get reference to the list of results

            // Without a dataset an error is recorded and the load-condition list, scantlings and
            // selection stay unset.
            if (_ds == null)
            {
                _csc.Errors.Add(new Message("Error: Loadcases were not saved. Dataset is corrupt.", "", MessageType.Error, null));
                return;
            }

            _loadConditionList = RelDeflUtil.LoadConditionTypes_Fatigue(_csc.Ship); // Get load conditions for this ship
            _scantlings = new DataTable();
            _scantlings.Columns.Add("Text");
            _scantlings.Columns.Add("ScriptID");
            // One scantling entry per cross-section in every extent; each frame range is appended
            // to the name, e.g. name A with extents 10-20 and 30-40 gives "A (10-20) (30-40)".
            foreach (MCrossSectionExtent mCrossSectionExtent in _csc.CrossSectionExtents)
            {
                foreach (MCrossSection item in mCrossSectionExtent.CrossSections)
                {
                    string name = item.Name;
                    foreach (MExtent extent in item.Extents)
                    {
                        name += " (" + extent.FromFrameNo + "-" + extent.ToFrameNo + ")";

                    }
                    _scantlings.Rows.Add(new Object[] { name, item.ScriptId });
                }

            }

            this.SelectedScantlingScriptId = string.Empty;
            if (_scantlings.Rows.Count > 0)
            {
                // Column 1 is ScriptID, so the first listed cross-section becomes the default
                // choice.
                SelectedScantlingScriptId = (string)_scantlings.Rows[0][Scantlings.Columns[1]];
            }

        }

        private void CreateNewModel()
        {
            _crossSectionPositionRow = CreateNewRelDispSetDataTable();
            CreateNewResultCasesDataTable(_crossSectionPositionRow); // Create either CSRBulk or 1A1 specific child rows of the new RelDispSet
        }

        private AnalysisModelDS.CrossSectionPositionRow CreateNewRelDispSetDataTable()
        {
            // The row gets the selected scantling id and unit "m"; because Save keeps coordinates
            // unscaled only for "mm", new rows divide stiffener coordinates by 1000 unless the
            // unit is changed.
            return _analysisModelFacade.AddCrossSectionPositionRow(null, "", SelectedScantlingScriptId, "m", 100.0, 0.0, 0.0, 0.0, "");
        }

        // Creates either CSRBulk or 1A1 or CSR_H, MELVENIX Rv5 specific DataRows as required based on _loadConditionList
        private void CreateNewResultCasesDataTable(AnalysisModelDS.CrossSectionPositionRow relDispSet)
        {
            // i numbers CSRBulk rows 0, 1, 2 in load-condition order; the other rule types store
            // the load condition name instead, and a ship matching none of the types gets no rows.
            int i = 0;
            foreach (string loadCondition in _loadConditionList)
            {
                if (_csc.Ship.ShipData.IsCSRBulk())
                {
                    _ds.CSRBulkLoadCases.AddCSRBulkLoadCasesRow("", "", "", "", "", "", "", "", i, relDispSet, "");
                    i++; // Load cases are defined in sequence 0,1,2,3
                }

                else if (_csc.Ship.ShipData.Is1A1())
                {
                    _ds.MELVENIX1A1LoadCases.AddMELVENIX1A1LoadCasesRow("", "", "", relDispSet, loadCondition);
                }

                else if (_csc.Ship.ShipData.IsCSR_H() || _csc.Ship.ShipData.IsGALRETO())
                {
                    _ds.CSRH_LoadCases.AddCSRH_LoadCasesRow("", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", loadCondition, relDispSet);
                }

            }
        }

        /// <summary>
        /// Any exception is added to _csc.Errors instead of being thrown, and AcceptChanges is then
        /// skipped, so the changes stay pending for RejectChanges.
        /// </summary>
        public void Save()
        {
            try
            {
                // For a new position, one stiffener row is added for every stiffener of the
                // cross-section whose ScriptId equals rScantling; if none matches, no rows are
                // added.
                if (!IsInInEditMode)
                {
                    
                    foreach (MCrossSectionExtent mCrossSectionExtent in _csc.CrossSectionExtents)
                    {
                        foreach (MCrossSection mCrossSection in mCrossSectionExtent.CrossSections)
                        {
                            if (mCrossSection.ScriptId == _crossSectionPositionRow.rScantling)
                            {
                                // Null position values fall back to 0.0 and a null tolerance to
                                // 100.0, the same defaults as the edit-mode branch below.
                                double XAft = _crossSectionPositionRow.IsXAftNull() ? 0.0 : _crossSectionPositionRow.XAft;
                                double XTbhd = _crossSectionPositionRow.IsXTbhdNull() ? 0.0 : _crossSectionPositionRow.XTbhd;
                                double XFwd = _crossSectionPositionRow.IsXFwdNull() ? 0.0 : _crossSectionPositionRow.XFwd;
                                double Tolerance = _crossSectionPositionRow.IsToleranceNull() ? 100.0 : _crossSectionPositionRow.Tolerance;

                                foreach (MPanel mPanel in mCrossSection.Panels)
                                {
                                    foreach (MStiffener mStiffener in mPanel.Stiffeners)
                                    {

                                        
                                           // Coordinates are kept as they are when Unit is "mm"
                                           // and divided by 1000 otherwise; e.g. Y = 2500 with
                                           // Unit "m" is stored as 2.5.
                                           double y = (_crossSectionPositionRow.Unit == "mm" ? mStiffener.Position.Y : mStiffener.Position.Y/1000.0);
                                           double z = (_crossSectionPositionRow.Unit == "mm" ? mStiffener.Position.Z : mStiffener.Position.Z / 1000.0);

                                           _ds.Stiffener.AddStiffenerRow(mStiffener.ScriptId, mPanel.ScriptId, _crossSectionPositionRow, XAft,
                                               XTbhd, XFwd,
                                              y, 
                                               z,
                                               Tolerance);
                                    }
                                }
                            }
                            
                        }
                    }
                }
                else
                {
                    // Add values to Stiffeners
                    foreach (DataRow dataRow in _ds.Stiffener.Select())
                    {
                        AnalysisModelDS.StiffenerRow row = (AnalysisModelDS.StiffenerRow)dataRow;

                        // Updates only the stiffener rows of this cross-section position that have
                        // all three references set.
                        if (!row.IsrCrossSectionPositionNull() && !row.IsrPanelNull() && !row.IsrStiffenerNull()
                            && row.rCrossSectionPosition == _crossSectionPositionRow.ScriptID)
                        {
                            // Only the copied position values are refreshed; the stored Y and Z
                            // coordinates are left unchanged.
                            row.XAft = _crossSectionPositionRow.IsXAftNull() ? 0.0 : _crossSectionPositionRow.XAft;
                            row.XTbhd = _crossSectionPositionRow.IsXTbhdNull() ? 0.0 : _crossSectionPositionRow.XTbhd;
                            row.XFwd = _crossSectionPositionRow.IsXFwdNull() ? 0.0 : _crossSectionPositionRow.XFwd;
                            row.Tolerance = _crossSectionPositionRow.IsToleranceNull() ? 100.0 : _crossSectionPositionRow.Tolerance;
                        }
                    }
                }
                // This commits every pending change in the whole dataset, including the load-case
                // deletions from OpenModel, so a later RejectChanges cannot undo them.
                _ds.AcceptChanges();
            }
            catch (Exception e)
            {
                _csc.Errors.Add(new Message(e));
            }
        }

        /// <summary>
        /// Rolls back every uncommitted change in the shared dataset, not only this position's
        /// rows.
        /// </summary>
        public void RejectChanges()
        {
            _ds.RejectChanges();
        }

    }
}
