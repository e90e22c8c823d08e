using System;
using System.IO;
using System.Data;

using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Holds connection information of a CSIS ship.  
    /// </summary>
    public class CsisShip
    {
        #region Class Instance Attribute Declarations
        private string _vesselId;
        private bool _fileLoaded;
        protected CsisCompAndLoads _compAndLoads;
        protected CsisFrameTable _frameTable;
        protected CsisShipData _shipData;
        #endregion

        #region Constructors - Public
        /// <summary>
        /// This constructor leaves all three parts null; LoadData or ImportData creates them. Until
        /// then the Save methods skip all work because the vessel id is empty.
        /// </summary>
        public CsisShip() 
        { 
            this._vesselId = ""; 
        }
        
        /// <summary>
        /// Creates all three parts for the given id without reading any files.
        /// </summary>
        public CsisShip(string vesselId)
        {
            this._vesselId = vesselId;
            this._shipData = new CsisShipData(this._vesselId);
            this._frameTable = new CsisFrameTable(this._vesselId);
            this._compAndLoads = new CsisCompAndLoads(this._vesselId);
        }
        #endregion

        /// <summary>
        /// Replace entire CsisShipData object. Use with caution.
        /// </summary>
        /// <param name="shipData"></param>
        public void SetShipData(CsisShipData shipData)
        {
            this._shipData = shipData;
        }

        /// <summary>
        /// Replace entire CsisFrameTable object. Use with caution.
        /// </summary>
        /// <param name="frameTable"></param>
        public void SetFrameTable(CsisFrameTable frameTable)
        {
            this._frameTable = frameTable;
        }

        /// <summary>
        /// Replace entire CsisCompAndLoads object. Use with caution.
        /// </summary>
        /// <param name="compAndLoads"></param>
        public void SetCompAndLoads(CsisCompAndLoads compAndLoads)
        {
            this._compAndLoads = compAndLoads;
        }

        /// <summary>
        /// Check if there are any saved files for this vesselId
        /// </summary>
        /// <param name="vesselId">vesselID to check</param>
        /// <returns>true if there is data for this vesselId</returns>
        public bool IsDataAvailable(string vesselId)
        {
            // Returns true as soon as any one of the three files exists, so a vessel with only
            // some of its files still counts as having data.
            string csisDir = HullPath.CsisDir(vesselId);
            string shipDataPath = Path.Combine(csisDir, CsisShipData.DefaultFileName);
            if (File.Exists(shipDataPath))
                return true;

            string shipDataFramesPath = Path.Combine(csisDir, CsisFrameTable.DefaultFileName);
            if (File.Exists(shipDataFramesPath))
                return true;

            string compAndLoadsPath = Path.Combine(csisDir, CsisCompAndLoads.DefaultFileName);
            if (File.Exists(compAndLoadsPath))
                return true;

            // no files for this vesselId were found
            return false;
        }
        /// <summary>
        /// True if file exists and successfully loaded
        /// </summary>
        public bool IsDataLoadedFromFile { get { return _fileLoaded; } }
        /// <summary>
        /// Load CSIS data from .DSF files.
        /// If Data file are not found and defaults did not exist, generate new,
        /// empty data sets. 
        /// </summary>
        /// <param name="vesselId">Hull is responsible for defining the vesselId that uniquely identifies each vessel's associated data related to hullform</param>
        /// <returns>Returns True if the Data was loaded from disk. If this vesselId was not on disk, this
        /// method loads either default data or creates an empty DataSet and it returns False.</returns>
        public bool LoadData(string vesselId)
        {
            // On any failure all three parts are set to null before rethrowing, so no half-loaded
            // mix of old and new data stays behind, and callers must expect null parts afterwards.
            try
            {
                // The vessel id is set before loading and is not restored if loading throws.
                _vesselId = vesselId;

                // Don't construct new objects unless needed, because they load very slowly
                if (_compAndLoads == null)
                    _compAndLoads = new CsisCompAndLoads();
                else
                    _compAndLoads.DataSet.Clear();

                // Existing objects are cleared and reused rather than rebuilt, following the note
                // above about slow construction.
                if (_frameTable == null)
                    _frameTable = new CsisFrameTable();
                else
                    _frameTable.DataSet.Clear();

                if (_shipData == null)
                    _shipData = new CsisShipData();
                else
                    _shipData.DataSet.Clear();

                // Only the ship data result decides IsDataLoadedFromFile; the frame table and
                // compartments loads are not checked for success.
                _fileLoaded = _shipData.LoadData(_vesselId);

                _frameTable.LoadData(_vesselId);
                _compAndLoads.LoadData(_vesselId);

                // Migration needs all three DataSets loaded first, because it works on this whole
                // ship.
                MigrateShipDSF.MigrateToCurrentVersion(this);
            }
            catch
            {
                // clear out all the CSIS object data sets. 
                _compAndLoads = null; 
                _frameTable = null;
                _shipData = null;
                throw;
            }
            return _fileLoaded;
        }

        /// <summary>
        /// Imports data from Excel 'export' files and merges the data into the CsisShip's DataSets.
        /// </summary>
        /// <param name="vesselId">Vessel for which the import will occur</param>
        /// <param name="vesselName">Name of the vessel, or the marker for skipping the CLOK import.</param>
        /// <param name="shipDataFile">Source file contain the data for the source Csis.shipData table.</param>
        /// <param name="frameTableFile">Source file contain the data for the source Csis.frameData table.</param>
        /// <param name="compAndLoadsFile">Source file contain the data for the source Csis.compAndLoads table.</param>
        public void ImportData(string vesselId, string vesselName, string shipDataFile, string frameTableFile, string compAndLoadsFile)
        {
            _vesselId = vesselId;
            // An empty path means "do not import this file"; a path to a file that does not exist
            // is skipped the same way further down, leaving that DataSet null.
            var shipdatafile = (shipDataFile == "") ? null : new FileInfo(shipDataFile);
            var frametablefile = (frameTableFile == "") ? null : new FileInfo(frameTableFile);
            var complilsfile = (compAndLoadsFile == "") ? null : new FileInfo(compAndLoadsFile);
            bool import_clok = true;
            // "__NoCLOK" is a marker, not a name: it switches off the pairing check below and the
            // vessel id is used as the name instead.
            if (vesselName == "__NoCLOK")
            {
                import_clok = false;
                vesselName = vesselId;
            }
            // Create empty DataSets if there were none previously there
            if (this._compAndLoads == null)
                this._compAndLoads = new CsisCompAndLoads();
            if (this._frameTable == null)
                this._frameTable = new CsisFrameTable();
            if (this._shipData == null)
                this._shipData = new CsisShipData();

            CompAndLoadsDS clds = null;
            FrameTableDS ftds = null;
            ShipDataDS sds = null;
            
            // Load the DataSet from whatever was defined for the given filename
            if (shipdatafile != null && shipdatafile.Exists)
            {
                sds = CsisShipData.ImportFile(shipdatafile.FullName, _vesselId, vesselName);
            }

           if (frametablefile != null && frametablefile.Exists)
           {
               ftds = CsisFrameTable.ImportFile(frametablefile.FullName, _vesselId);
           }
           if (complilsfile != null && complilsfile.Exists)
           {
               clds = CsisCompAndLoads.ImportFile(complilsfile.FullName, _vesselId);
           }
            // Either file alone may be imported when it is version "11.0"; an older
            // compartments-and-loads file needs its ship data file imported in the same call,
            // because both are merged before migration runs.
            if (sds == null && clds != null && clds.Fingerprint.Version != "11.0")
                throw new ApplicationException("Can't import old version of compartments and loads without importing corresponding shipdata file.");
            // The reverse pairing rule for an older ship data file; it is waived when the vessel
            // name was "__NoCLOK", since the caller then asked to skip the compartments-and-loads
            // import.
            if (clds == null && sds != null && sds.Fingerprint.Version != "11.0" && import_clok)
                throw new ApplicationException("Can't import old version of shipdata file without importing corresponding compartments and loads file.");

            // Each MergeDS is called even when its imported DataSet is null, so what it does with
            // null decides whether existing data is kept.
            this._shipData.MergeDS(this._vesselId, sds);
            this._frameTable.MergeDS(this._vesselId, ftds);
            this._compAndLoads.MergeDS(this._vesselId, clds);
            // Migration runs after all three merges so it sees the combined data, the same order
            // LoadData uses.
            MigrateShipDSF.MigrateToCurrentVersion(this);
        }
        /// <summary>
        /// Edit out vesselid stored in vesselid and mShipid columns of csis data.
        /// CHANGES DATA IN CSIS AND DOES NOT SAVE IT.
        /// </summary>
        /// <param name="newVesselId">New vesselId - must not be blank</param>
        public void ChangeVesselId(string newVesselId)
        {
            // A blank id is rejected before anything changes, so a failed call leaves the ship
            // untouched.
            if (string.IsNullOrWhiteSpace(newVesselId))
            {
                throw new Exception("New VesselId can't be blank.");
            }
            _vesselId = newVesselId;
            // Unlike the frame table and ship data, compartments and loads are rewritten even when
            // they already carry the new id.
            if (_compAndLoads != null)
            {
                _compAndLoads.VesselID = newVesselId;
                // in theory all tables have a column named mShipID, but not all will have any rows.
                try {
                    foreach (DataTable tbl in _compAndLoads.DataSet.Tables)
                    {
                        if (tbl.Columns.Contains("mShipID"))
                        {
                            // Select() returns a copy of the rows as an array, so assigning values
                            // inside the loop does not change the collection being iterated.
                            foreach (DataRow drow in tbl.Select())
                            {
                                // Null mShipID values are left null; only rows that carry an id
                                // get the new one.
                                if (!drow.IsNull("mShipID"))
                                    drow["mShipID"] = newVesselId;
                            }
                        }
                    }
                }
                catch {}
            }
            if (_frameTable != null)
            {
                // The frame table is left alone, including its savepoint reference, when its id
                // already matches.
                if (_frameTable.VesselID != newVesselId)
                {
                    _frameTable.VesselID = newVesselId;
                    try {
                        // Clearing C_OID inside the try means it is skipped if an earlier row
                        // update throws.
                        foreach (DataTable tbl in _frameTable.DataSet.Tables)
                        {
                            if (tbl.Columns.Contains("mShipID"))
                            {
                                foreach (DataRow drow in tbl.Select())
                                {
                                    if (!drow.IsNull("mShipID"))
                                        drow["mShipID"] = newVesselId;
                                }
                            }
                        }
                        // frametb will need a new savepoint reference
                        this._frameTable.CFrametable.C_OID = "";
                    }
                    catch {}
                }
            }
            if (_shipData != null)
            {
                if (_shipData.VesselId != newVesselId)
                {
                    _shipData.VesselId = newVesselId;
                    try {
                        foreach (DataTable tbl in _shipData.DataSet.Tables)
                        {
                            if (tbl.Columns.Contains("mShipID"))
                            {
                                foreach (DataRow drow in tbl.Select())
                                {
                                    if (!drow.IsNull("mShipID"))
                                        drow["mShipID"] = newVesselId;
                                }
                            }
                        }
                    }
                    catch {}
                }
            }
        }

        
        [Obsolete("Method 'LoadDefaultData' does nothing", true)]
        public void LoadDefaultData(string vesselId) { }


        /// <summary>
        /// If model has ever been saved, overwrities file in original csis? folder location with same filename.
        /// Error messaging/logging handled up the call tree.
        /// </summary>
        public void SaveShipData()
        {
            // An empty vessel id means no target folder is known, so nothing is written. A null id
            // passes this check.
            if (_vesselId != "") this._shipData.WriteFile();
        }

        /// <summary>
        /// Overwrites file in original csis? folder location.
        /// Error messaging/logging handled up the call tree.
        /// </summary>
        public void SaveFrameTable()
        {
            if(_vesselId != "") this._frameTable.WriteFile();
        }

        /// <summary>
        ///  Overwrites file in original csis? folder location.
        ///  Error messaging/logging handled up the call tree.
        /// </summary>
        public void SaveCompAndLoads()
        {
            if (_vesselId != "") this._compAndLoads.WriteFile();
        }

        /// <summary>
        /// Saves Data to original csis? folder location. Error messaging/logging handled up the call tree.
        /// </summary>
        public void SaveAll(bool forceSave)
        {
            // When forceSave is false only parts with pending DataSet changes are written;
            // forceSave writes all three. This assumes all three parts exist.
            if (_vesselId != "")
            {
                // Save ShipData
                if (_shipData.DataSet.HasChanges() || forceSave)
                    SaveShipData();

                // Save FrameTable
                if (_frameTable.DataSet.HasChanges() || forceSave)
                    SaveFrameTable();

                // Save CompAndLoads
                if (_compAndLoads.DataSet.HasChanges() || forceSave)
                    SaveCompAndLoads();
            }
            return;
        }

        /// <summary>
        /// Check for DataSet changes
        /// </summary>
        /// <returns>True if any of the DataSets have meaningful changes</returns>
        public bool HasChanges()
        {
            // Reading DesignMode does nothing with its value, but it throws if _shipData or its
            // DataSet is null, so the null checks below never see a null ship data DataSet.
            _ = _shipData.DataSet.DesignMode;

            // HasChanges counts pending rows of any kind, including added and deleted ones.
            if (_shipData.DataSet != null && _shipData.DataSet.HasChanges())
                return true;
            if (_frameTable.DataSet != null && _frameTable.DataSet.HasChanges())
                return true;
            if (_compAndLoads.DataSet != null && _compAndLoads.DataSet.HasChanges())
                return true;
            return false;
        }

        /// <summary>
        /// Returns the last time that any of the CSIS data files related to this vesselID was written.
        /// All three CSIS data files are checked, and the latest write time reported.
        /// </summary>
        public DateTime GetLastWriteTime()
        {
            // MinValue is returned when there is no vessel id or none of the three files exist, so
            // callers can test for "never written".
            DateTime lastWriteTime = DateTime.MinValue;   // initialize to minimum value
            if (_vesselId != null && _vesselId != "")
            {
                // Use file info for each of the CSIS data files to determin their last write time stamp.
                var infoShip = new FileInfo(CsisShipData.GetDefaultFileName(_vesselId));
                // The three write times are compared and the newest kept, e.g. ship data at 10:00,
                // frames at 12:00, and a missing compartments file give 12:00.
                var infoFrame = new FileInfo(CsisFrameTable.GetDefaultFileName(_vesselId));
                var infoComp = new FileInfo(CsisCompAndLoads.GetDefaultFileName(_vesselId));

                // Update the latest time if we find newer information.
                // Note that if the file doesn't exist the LastWriteTime evaluates to the time the file system was first used on the computer.
                // Since that is greater than MinValue we need to check to see if the file exists.
                if (infoShip.Exists && infoShip.LastWriteTime > lastWriteTime)
                    lastWriteTime = infoShip.LastWriteTime;
                if (infoFrame.Exists && infoFrame.LastWriteTime > lastWriteTime)
                    lastWriteTime = infoFrame.LastWriteTime;
                if (infoComp.Exists && infoComp.LastWriteTime > lastWriteTime)
                    lastWriteTime = infoComp.LastWriteTime;
            }

            return lastWriteTime;
        }

        public string ClassNotationInfo()
        {
            // Any exception from the lookup is swallowed and shown as an empty string, so "" means
            // either no notation info or a failure.
            try { return ClassNotations.ClassNotationInfo(this); }
            catch { }
            return "";
        }

        public string VesselID { get { return _vesselId; } }

        /// <summary>
        /// Read-only in so far as DataSet cannot be replaced.
        /// </summary>
        public CsisShipData ShipData { get { return _shipData; } }
        /// <summary>
        /// Read-only in so far as DataSet cannot be replaced.
        /// </summary>
        public CsisFrameTable FrameTable { get { return _frameTable; } }
        /// <summary>
        /// Read-only in so far as DataSet cannot be replaced.
        /// </summary>
        public CsisCompAndLoads CompAndLoads { get { return _compAndLoads; } }

        /// <summary>
        /// These accessors pass straight through to the ship data part and throw if it has not been
        /// created yet.
        /// </summary>
        public bool GetBool(AttrShip attributeId) { return _shipData.GetBool(attributeId); }
        public int SetBool(AttrShip attributeId, bool value) { return _shipData.SetBool(attributeId, value); }
        public int GetLong(AttrShip attributeId) { return _shipData.GetLong(attributeId); }
        public int SetLong(AttrShip attributeId, int value) { return _shipData.SetLong(attributeId, value); }
        public double GetDouble(AttrShip attributeId) { return _shipData.GetDouble(attributeId); }
        public int SetDouble(AttrShip attributeId, double value) { return _shipData.SetDouble(attributeId, value); }
        public string GetString(AttrShip attributeId) { return _shipData.GetString(attributeId); }
        public int SetString(AttrShip attributeId, string value) { return _shipData.SetString(attributeId, value); }

        /// <summary>
        /// The same pass-through for the frame table part, with the same need for it to exist.
        /// </summary>
        public bool GetBool(AttrFrameTable attributeId) { return _frameTable.GetBool(attributeId); }
        public int SetBool(AttrFrameTable attributeId, bool value) { return _frameTable.SetBool(attributeId, value); }
        public int GetLong(AttrFrameTable attributeId) { return _frameTable.GetLong(attributeId); }
        public int SetLong(AttrFrameTable attributeId, int value) { return _frameTable.SetLong(attributeId, value); }
        public double GetDouble(AttrFrameTable attributeId) { return _frameTable.GetDouble(attributeId); }
        public int SetDouble(AttrFrameTable attributeId, double value) { return _frameTable.SetDouble(attributeId, value); }
        public string GetString(AttrFrameTable attributeId) { return _frameTable.GetString(attributeId); }
        public int SetString(AttrFrameTable attributeId, string value) { return _frameTable.SetString(attributeId, value); }

        /// <summary>
        /// This is static, so the setting applies to every CsisShip in the process, not just one
        /// ship.
        /// </summary>
        public static bool SkipWritingFingerprints { get; set; }
    }
}
