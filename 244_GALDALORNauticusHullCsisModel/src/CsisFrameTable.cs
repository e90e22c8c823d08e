using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using Misc          = GALDALOR.Nauticus.Hull.CsisModel.Misc;
using HullPath      = GALDALOR.Nauticus.Hull.Basis.HullPath;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// CSIS_FrameTable handles all input and output to CSIS_FrameTable file.
    /// Data wrap reads whole table into internal dataset when loadData() function sets correct data location.
    /// Internal attributes can now be read and written.
    /// All data is written when executing writeData().
    /// </summary>

    public class CsisFrameTable
    {
        private static string _sourceFile = "FrameTable.xml";
        private string        _vesselId;
        private FrameTableDS  _ds;

        /// <summary>
        /// This constructor leaves the data set null until LoadData, MergeDS or a read creates one.
        /// </summary>
        public CsisFrameTable()
        { }

        public CsisFrameTable(string vesselId)
        {
            _vesselId = vesselId;
            _ds       = new FrameTableDS();

            // The vessel ID is set as the default mShipID, so rows created later are tagged with
            // this vessel without setting it explicitly.
            Misc.DefineDefaultValue(_ds, "mShipID", _vesselId);
        }

        /// <summary>
        /// Vessel identifier.
        /// </summary>
        public string VesselID
        {
            get => _vesselId;
            set => _vesselId = value;
        }

        /// <summary>
        /// Includes all content in CSIS_FrameTable.
        /// </summary>
        public FrameTableDS DataSet
        {
            get => _ds;
            set => _ds = value;
        }

        /// <summary>
        /// Default filname for CSIS frame table file is 'FrameTable.xml'.
        /// </summary>
        public static string DefaultFileName => _sourceFile;

        /// <summary>
        /// return expected filename for FrameTable file. This would be CSIS_Dir/FrameTable.xml
        /// </summary>
        /// <param name="vesselId"></param>
        /// <returns></returns>
        public static string GetDefaultFileName(string vesselId)
        {
            return Path.Combine(HullPath.CsisDir(vesselId), _sourceFile);
        }

        /// <summary>
        /// Last modified time. This reflects the original XML file.
        /// </summary>
        public DateTime LastModifiedUTC => Misc.LastModifiedUTC(_ds.Fingerprint);

        /// <summary>
        /// Reads the FrameTable file of the vessel.
        /// Returns: true) success. false) file not found
        /// </summary>
        /// <param name="vesselId"></param>
        /// <returns></returns>
        public bool LoadData(string vesselId)
        {
            _vesselId = vesselId;
            if (_ds == null) _ds = new FrameTableDS();
            Misc.DefineDefaultValue(_ds, "mShipID", _vesselId);

            string file = GetDefaultFileName(_vesselId);
            if (File.Exists(file))
            {
                ReadFile(file);
                return true;
            }

            // When no file is found, the data set is emptied. This leaves no rows from an earlier
            // vessel under the new ID.
            _ds.Clear();
            return false;
        }


        /// <summary>
        /// Imports frametable file into a new data set with the ship ID set to the given vessel.
        /// </summary>
        /// <param name="filename">Import file</param>
        /// <param name="vesselId"></param>
        /// <returns></returns>
        internal static FrameTableDS ImportFile(string filename, string vesselId)
        {
            FrameTableDS ds = new FrameTableDS();
            Misc.DefineDefaultValue(ds, "mShipID", vesselId);

            // BeginInit and EndInit bracket the read so the data set is initialised as one batch.
            ds.BeginInit();

            ds.ReadXml(filename);

            // Change ship ID
            if (ds.CFrametableTable != null                                                &&
                ds.CFrametableTable.Count                                               > 0 &&
                ds.CFrametableTable[0].mShipID                                              != vesselId)
            {
                // Every table that has an mShipID column is updated, so no child rows are left
                // pointing at the source vessel.
                foreach (DataTable table in ds.Tables)
                {
                    if (table.Columns.Contains("mShipID"))
                    {
                        foreach (var row in table.Rows)
                        {
                            ((DataRow)row)["mShipID"] = vesselId;
                        }
                    }
                }

                // Force new ID. Maybe this is a copy and will need an ID. Generate ID when this is written to file
                ds.CFrametableTable[0].C_OID = "";
            }

            ds.EndInit();
            return ds;
        }

        /// <summary>
        /// Bulk merger of data. When coping whole CSIS model.
        /// </summary>
        /// <param name="vesselId"></param>
        /// <param name="ds">FrameTable dataset</param>
        internal void MergeDS(string vesselId, FrameTableDS ds)
        {
            _vesselId = vesselId;
            if (_ds == null) _ds = new FrameTableDS();

            if (ds != null)
            {
                _ds.BeginInit();
                // Clear before Merge turns the merge into a replacement rather than a union with
                // existing rows.
                _ds.Clear();
                _ds.Merge(ds, true, MissingSchemaAction.Add);
                _ds.EndInit();
            }
        }

        /// <summary>
        /// Reads FrameTable data from CSIS_FrameTableXmlFormat.xml file.
        /// </summary>
        /// <param name="filename"></param>
        public void ReadFile(string filename)
        {
            // A vessel ID is expected before reading because CFrametable needs it to pick or
            // create a row.
            Trace.Assert(_vesselId != "", "WARNING: VesselID not defined when reading '" + filename + "'.");

            FrameTableDS ds = new FrameTableDS ();
            if (File.Exists(filename))
            {
                ds.ReadXml(filename);
            }
            else
            {
                throw new FileNotFoundException("FrameTable datafile '" + filename + "' does not exist.");
            }

            if (_ds == null) _ds = new FrameTableDS();

            _ds.BeginInit();
            _ds.Clear();
            _ds.Merge(ds, true, MissingSchemaAction.Add);
            // AcceptChanges marks the rows just read as unchanged, so only later edits show up as
            // modifications.
            _ds.AcceptChanges();
            _ds.EndInit();
        }

        /// <summary>
        /// Reads FrameTable data from URL Stream.
        /// </summary>
        /// <param name="stream">Data stream</param>
        public void ReadStream(Stream stream)
        {
            Trace.Assert(_vesselId != "", "WARNING: VesselID not defined when reading stream.");

            FrameTableDS ds = new FrameTableDS();
            ds.ReadXml(stream);

            // backward compatible fix: in very old file, first frame '0' has mFrame = 'Stern'
            if (ds.CFrameSectionTable.Select("mFrameNo = 'Stern'").Length == 0)
            {
                if (ds.CFrameSectionTable.Select("mIndex = '0'").FirstOrDefault() is FrameTableDS.CFrameSection css)
                {
                    css.mFrameNo = "Stern";
                }
            }

            if (_ds == null) _ds = new FrameTableDS();

            _ds.BeginInit();
            _ds.Clear();
            _ds.Merge(ds, true, MissingSchemaAction.Add);
            _ds.AcceptChanges();
            _ds.EndInit();
        }

        /// <summary>
        /// Writes FrameTable data into file.
        /// </summary>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="DirectoryNotFoundException"></exception>
        /// <exception cref="NotSupportedException"></exception>
        /// <exception cref="IOException"></exception>
        /// <exception cref="UnauthorizedAccessException"></exception>
        /// <exception cref="PathTooLongException"></exception>
        /// <param name="filename"></param>
        public void WriteFile(string filename)
        {
            if (_ds != null)
            {
                // Create directory
                DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(filename));
                // The directory is created if needed so WriteXml does not fail on a new vessel
                // folder.
                if (!dir.Exists) dir.Create();

                // No file may be readonly
                FileInfo fi = new FileInfo(filename);
                if (fi.Exists)
                {
                    // The read-only flag is cleared because WriteXml cannot overwrite a read-only
                    // file.
                    if (fi.IsReadOnly) fi.IsReadOnly = false;
                }

                // Update fingerprint
                Misc.UpdateFingerprint(_ds.Fingerprint, "0.0");

                // Write data
                _ds.WriteXml(filename);
                // Rows are marked unchanged only after a successful write. If WriteXml throws,
                // pending changes are kept.
                _ds.AcceptChanges();
            }
        }

        /// <summary>
        /// Writes FrameTable data into URL Stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        public void WriteStream(Stream stream)
        {
            if (_ds != null)
            {
                // Update fingerprint
                Misc.UpdateFingerprint(_ds.Fingerprint, "0.0");

                // Write data
                _ds.WriteXml(stream);
                _ds.AcceptChanges();
            }
        }

        /// <summary>
        /// Writes FrameTable data into file.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="Exception"></exception>
        public void WriteFile()
        {
            // The default path is built from the vessel ID, so an empty ID would point at the
            // wrong directory.
            if (_vesselId == null || _vesselId == "")
            {
                throw new Exception("VesselID not defined. Can't write " + "frametable" + " data file.");
            }

            string file = Path.Combine(HullPath.CsisDir(_vesselId), DefaultFileName);

            WriteFile(file);
        }

        /// <summary>
        /// Points to the current scantling hull (FrametableTable)
        /// </summary>
        public FrameTableDS.CFrametable CFrametable
        {
            get
            {
                if (_ds != null)
                {
                    // With exactly one row, that row is returned whatever its ship ID. With
                    // several rows, the row is matched on the vessel ID.
                    if (_ds.CFrametableTable.Count == 1)
                    {
                        return _ds.CFrametableTable[0];
                    }

                    if (_ds.CFrametableTable.Count > 1)
                    {
                        return (FrameTableDS.CFrametable)Misc.FindSingleRow(_ds.CFrametableTable, "mShipID", _vesselId);
                    }

                    // With no rows, a new row is added for the current vessel. Reading this
                    // property can therefore modify the data set.
                    Trace.Assert(_vesselId != "", "FrametableTable is not defined.", "A new datarow can't be created as long as vessel ID is unkonown");

                    FrameTableDS.CFrametable newRow = _ds.CFrametableTable.NewCFrametable();
                    newRow.mShipID = _vesselId;

                    _ds.CFrametableTable.AddCFrametable(newRow);

                    return newRow;
                }

                // Without a data set, this asserts and returns null. Callers then fail on member
                // access.
                Trace.Assert(false, "Data not loaded.", "CsisFrameTable have not loaded any data.");
                return null;
            }
        }

        /// <summary>
        /// Points to the coordinate grid table. Created if it does not exist.
        /// </summary>
        public FrameTableDS.CoordinateGridRow CoordinateGrid
        {
            get
            {
                if (_ds != null)
                {
                    if (_ds.CoordinateGrid.Count == 1)
                    {
                        return _ds.CoordinateGrid[0];
                    }
                    if (_ds.CoordinateGrid.Count > 1)
                    {
                        return (FrameTableDS.CoordinateGridRow) Misc.FindSingleRow(_ds.CoordinateGrid, "mShipID",
                            _vesselId);
                    }
                    Trace.Assert(_vesselId != "", "CoordinateGridTable is not defined.",
                        "A new datarow can't be created as long as vessel ID is unkonown");
                    // As with CFrametable, reading this property can add a row when none exists.
                    FrameTableDS.CoordinateGridRow newRow = _ds.CoordinateGrid.NewCoordinateGridRow();
                    newRow.mShipID = _vesselId;
                    _ds.CoordinateGrid.AddCoordinateGridRow(newRow);
                    return newRow;
                }

                Trace.Assert(false, "Data not loaded.", "CsisFrameTable have not loaded any data.");
                return null;
            }
        }

        #region Access to FrameTableDS attributes
        public bool GetBool(AttrFrameTable attributeId)
        {
            bool res = false;
            switch (attributeId)
            {
                case AttrFrameTable.IDAB_FRAME_TAB_FRAME0_AP:
                    res = CFrametable.mFrame0AP;
                    break;
                case AttrFrameTable.IDAB_FRAME_TAB_FRAME0_FWD:
                    res = CFrametable.mFrame0Fwd;
                    break;
                case AttrFrameTable.IDAB_FRAME_TAB_IS_LENGTHENED:
                    res = CFrametable.mIsLengthened;
                    break;
                default:
                    Trace.Assert(false, "CsisFrameTable.GetBool failed. Unknown attribute [" + attributeId.ToString() + "].");
                    break;
            }

            return res;
        }

        public int SetBool(AttrFrameTable attributeId, bool value)
        {
            int setAccept = 0;
            switch (attributeId)
            {
                case AttrFrameTable.IDAB_FRAME_TAB_FRAME0_AP:
                    CFrametable.mFrame0AP = value;
                    break;
                case AttrFrameTable.IDAB_FRAME_TAB_FRAME0_FWD:
                    CFrametable.mFrame0Fwd = value;
                    break;
                case AttrFrameTable.IDAB_FRAME_TAB_IS_LENGTHENED:
                    CFrametable.mIsLengthened = value;
                    break;
                default:
                    Trace.Assert(false, "CsisFrameTable.SetBool failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                    // A return value of 1 means the attribute was not set, and 0 means it was
                    // accepted. The same convention applies to every setter in this region.
                    setAccept = 1;
                    break;
            }
            return setAccept;
        }

        public  double GetDouble(AttrFrameTable attributeId)
        {
            double res = 0.0;
            switch (attributeId)
            {
                case AttrFrameTable.IDAD_FRAME_TAB_FRAME0_OFFSET:
                    res = CFrametable.mFrame0Offset;
                    break;
                case AttrFrameTable.IDAD_EXFRAME_SPACING:
                    res = CFrametable.mExFrameSpacing;
                    break;
                default:
                    Trace.Assert(false, "CsisFrameTable.GetDouble failed. Unknown attribute [" + attributeId.ToString() + "].");
                    break;
            }

            return res;
        }

        public int SetDouble(AttrFrameTable attributeId, double value)
        {
            int setAccept = 0;
            switch (attributeId)
            {
                case AttrFrameTable.IDAD_FRAME_TAB_FRAME0_OFFSET:
                    CFrametable.mFrame0Offset = value;
                    break;
                case AttrFrameTable.IDAD_EXFRAME_SPACING:
                    CFrametable.mExFrameSpacing = value;
                    break;
                default:
                    Trace.Assert(false, "CsisFrameTable.SetDouble failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                    setAccept = 1;
                    break;
            }

            return setAccept;
        }

        /// <summary>
        /// No integer attributes exist, so this getter always asserts and returns 0.
        /// </summary>
        public int GetLong(AttrFrameTable attributeId)
        {
            int res = 0;
            Trace.Assert(false, "CsisFrameTable.GetLong failed. Unknown attribute [" + attributeId.ToString() + "].");
            return res;
        }

        public int SetLong(AttrFrameTable attributeId, int value)
        {
            // No integer attributes exist, so this setter always rejects the value with 1.
            Trace.Assert(false, "CsisFrameTable.SetLong as dynamic attribute failed. [" + attributeId.ToString() + "]. ");
            return 1;
        }

        public string GetString(AttrFrameTable attributeId)
        {
            string res = "";
            switch (attributeId)
            {
                case AttrFrameTable.IDAS_EXFRAME_FIRST_NO:
                    res = CFrametable.mExFrameFirstNo;
                    break;
                case AttrFrameTable.IDAS_EXFRAME_FROM_FRAME:
                    res = CFrametable.mExFrameFromFrame;
                    break;
                case AttrFrameTable.IDAS_EXFRAME_LAST_NO:
                    res = CFrametable.mExFrameLastNo;
                    break;
                default:
                    Trace.Assert(false, "CsisFrameTable.GetString failed. Unknown attribute [" + attributeId.ToString() + "].");
                    break;
            }

            return res;
        }

        public int SetString(AttrFrameTable attributeId, string value)
        {
            int setAccept = 0;

            switch (attributeId)
            {
                case AttrFrameTable.IDAS_EXFRAME_FIRST_NO:
                    CFrametable.mExFrameFirstNo = value;
                    break;
                case AttrFrameTable.IDAS_EXFRAME_FROM_FRAME:
                    CFrametable.mExFrameFromFrame = value;
                    break;
                case AttrFrameTable.IDAS_EXFRAME_LAST_NO:
                    CFrametable.mExFrameLastNo = value;
                    break;
                default:
                    Trace.Assert(false, "CsisFrameTable.SetString failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                    setAccept = 1;
                    break;
            }
            return setAccept;
        }
        #endregion

        /// <summary>
        /// Calculate Xpos of frame.
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="xpos"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool GetPosOfFrameNo(string frame, out double xpos, out string error)
        {
            xpos    = 0.0;
            error   = "";

            double pos = csisFrameTableDSF.GetPosOfFrameNo(CFrametable, frame.TrimStart('#'));
            // The lookup reports failure by returning uint.MaxValue, not by throwing, so this
            // comparison is the only error check here.
            if (pos == uint.MaxValue)
            {
                error = "Invalid frame position input.";
                return false;
            }
            xpos = pos;
            return true;
        }

        /// <summary>
        /// Calculate xpos of frame
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public double GetPosOfFrameNo(string frame)
        {
            // Blank input maps to position 0.0 instead of failing.
            if (string.IsNullOrWhiteSpace(frame)) return 0.0;

            double pos = csisFrameTableDSF.GetPosOfFrameNo(CFrametable, frame.TrimStart('#'));
            // This is the same uint.MaxValue failure value. In this overload it is turned into an
            // exception.
            if (pos == uint.MaxValue)
            {
                throw new Exception ("Can't calculate frame position " + frame + ".");
            }
            return pos;
        }

        /// <summary>
        /// Like GetFrameNoAtPos but from e.g. frame #12+125
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public string GetClosestFrame(string frame)
        {
            // Blank input maps to frame #0.
            if (string.IsNullOrWhiteSpace(frame))   return "#0";
            // A frame with no offset or operator is already an exact frame, so it is returned
            // unchanged without a lookup.
            if (frame.IndexOfAny(new char[] { '+', '-', ' ', '\t', '*', '/' }) < 0)  return frame;

            double pos = GetPosOfFrameNo(frame);
            return GetClosestFrame(pos);
        }

        /// <summary>
        /// Like GetFrameNoAtPos but return the minimum distance between an exact frame and an extra frame
        /// e.g. pos = 985, frame = 0+976 => return #0. If in the middle => round down.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public string GetClosestFrame(double pos)
        {
            string iFrame = GetFrameNoAtPos(pos);
            // The text before the first separator is the exact base frame, and anything after it
            // is the extra offset.
            int splitAt = iFrame.IndexOfAny(new char[] { '+', ' ', '\t', '*', '/' });
            if (splitAt < 0) return iFrame;

            FrameTableDS.CFrametable cfrm   = CFrametable;
            string baseFrame                = iFrame.Substring(0, splitAt).TrimStart("#".ToCharArray());

            // The next whole frame lies one spacing further along the numbering direction. Which
            // side's spacing is used depends on whether frame 0 is referenced from AP.
            double dist                     = cfrm.mFrame0AP ? 
                    csisFrameTableDSF.GetFrameSpacingFwdOfFrame(cfrm, cfrm.GetCFrameSectionRows(), baseFrame) :
                    csisFrameTableDSF.GetFrameSpacingAftOfFrame(cfrm, cfrm.GetCFrameSectionRows(), baseFrame);
            double pos0     = csisFrameTableDSF.GetPosOfFrameNo(cfrm, baseFrame);
            double pos1     = csisFrameTableDSF.GetPosOfFrameNo(cfrm, baseFrame + "+" + dist.ToString(CultureInfo.InvariantCulture));

            string res;
            // When the position is equally far from both frames, '<=' picks pos0, the base frame.
            // For example, a gap of 1000 with pos 500 past pos0 returns the base frame.
            if (Math.Abs(pos - pos0) <= Math.Abs(pos1 - pos))
            {
                res = GetFrameNoAtPos(pos0);
            }
            else
            {
                res = GetFrameNoAtPos(pos1);
            }

            return res;
        }

        /// <summary>
        /// Get internal frame spacing at defined frame.
        /// </summary>
        /// <param name="frameNo"></param>
        /// <returns></returns>
        public double GetFrameSpacingAtFrame(string frameNo)
        {
            double spacing = csisFrameTableDSF.GetFrameSpacingAtFrame(CFrametable, CFrametable.GetCFrameSectionRows(), frameNo);
            if (spacing == uint.MaxValue)
            {
                throw new Exception ("Invalid frame position: '" + frameNo + "'");
            }
            return spacing;
        }

        /// <summary>
        /// Returns frame spacing just a frame postion aft of defined position.
        /// </summary>
        /// <param name="frameNo"></param>
        /// <returns></returns>
        public double GetFrameSpacingAftOfFrame(string frameNo)
        {
            // A leading '#' is removed before the lookup, which expects bare frame text.
            // GetFrameSpacingAtFrame passes frameNo as given.
            double spacing = csisFrameTableDSF.GetFrameSpacingAftOfFrame(CFrametable, CFrametable.GetCFrameSectionRows(), frameNo.TrimStart('#'));
            if (spacing == uint.MaxValue)
            {
                throw new Exception ("Invalid frame position: '" + frameNo + "'");
            }
            return spacing;
        }

        /// <summary>
        /// Returns frame spacing just a frame postion fwd of defined position.
        /// </summary>
        /// <param name="frameNo"></param>
        /// <returns></returns>
        public double GetFrameSpacingFwdOfFrame(string frameNo)
        {
            double spacing = csisFrameTableDSF.GetFrameSpacingFwdOfFrame(CFrametable, CFrametable.GetCFrameSectionRows(), frameNo.TrimStart('#'));
            if (spacing == uint.MaxValue)
            {
                throw new Exception ("Invalid frame position: '" + frameNo + "'");
            }
            return spacing;
        }

        /// <summary>
        /// Returns frame0 offset relative to FWD or AP.
        /// </summary>
        /// <returns></returns>
        public double GetFrame0Offset()
        {
            return csisFrameTableDSF.GetFrame0Offset(CFrametable);
        }

        /// <summary>
        /// Returns if reference (offset) for frame 0,0 is AP or FWD
        /// false = FWD :true = AP.
        /// </summary>
        /// <returns></returns>
        public bool IsFrame0RelativToAP()
        {
            return csisFrameTableDSF.IsFrame0RelativToAP(CFrametable);
        }

        /// <summary>
        /// True if frames A-Fwd
        /// </summary>
        /// <returns></returns>
        public bool IsFrameNosFwd()
        {
            return csisFrameTableDSF.IsFrameNosFwd(CFrametable);
        }

        /// <summary>
        /// Convert frame position input in xpos to position like #frame + spacing
        /// </summary>
        /// <param name="xPos"></param>
        /// <param name="frame"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool GetFrameNoAtPos(double xPos, out string frame, out string error)
        {
            frame = "";
            error = "";
            try
            {
                string roundedframe = csisFrameTableDSF.GetFrameNoAtPos(CFrametable, CFrametable.GetCFrameSectionRows(), xPos);
                // The lookup formats with three decimals. A zero fraction is dropped, so "12.000"
                // becomes "#12" while "12+125.500" is kept whole.
                if (roundedframe.EndsWith(".000"))
                {
                    frame = '#' + roundedframe.Substring(0, roundedframe.Length - 4);
                }
                else
                {
                    frame = '#' + roundedframe;
                }
            }
            catch (Exception exc)
            {
                error = exc.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Convert frame position input in xpos to position like #frame + spacing - NB! without error display
        /// </summary>
        /// <param name="xPos"></param>
        /// <returns></returns>
        public string GetFrameNoAtPos(double xPos)
        {
            string frame;
            string roundedframe = csisFrameTableDSF.GetFrameNoAtPos(CFrametable, CFrametable.GetCFrameSectionRows(), xPos);
            if (roundedframe.EndsWith(".000"))
            {
                frame = '#' + roundedframe.Substring(0, roundedframe.Length - 4);
            }
            else
            {
                frame = '#' + roundedframe;
            }

            return frame;
        }

        /// <summary>
        /// Try to evaluate position string
        /// Found out whether input are frame or mm either by proper ending or by test.
        /// Returns same frame string with or without # possibly endings mm or m.
        /// </summary>
        /// <param name="proposedXPos"></param>
        /// <param name="frame"></param>
        /// <param name="xpos"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool TryEvaluateXPosString(string proposedXPos, out string frame, out double xpos, out string error)
        {
            // prepare
            frame   = "";
            xpos    = 0;
            error   = "";

            if(proposedXPos == null || proposedXPos == "")
            {
                error = "Position is undefined";
                return false;
            }

            frame = proposedXPos;

            // send non-tested input to error
            if (frame.StartsWith("#"))
            {
                try
                {
                    return GetPosOfFrameNo(frame, out xpos, out error);
                }
                catch (Exception exc)
                {
                    error = exc.Message;
                    return false;
                }
            }

            // input without initial "#"

            double xfrme = double.NaN; // holds whole millimeters. mm = ..mm, m = convert from meter.

            if (frame.EndsWith("mm", StringComparison.CurrentCultureIgnoreCase))
            {
                frame = frame.Substring(0, frame.Length - 2);

                // Invariant culture is tried first so that '.' works as the decimal separator. If
                // that fails, the current culture is tried, so input like "12,5" is still accepted
                // where ',' is the decimal separator.
                if (!double.TryParse(frame, NumberStyles.Float, CultureInfo.InvariantCulture, out xfrme))
                {
                    if (!double.TryParse(frame, out xfrme))
                    {
                        error = "Incorrect millimeter value.";
                        return false;
                    }
                }
            }
            else if (frame.EndsWith("m", StringComparison.CurrentCultureIgnoreCase))
            {
                frame = frame.Substring(0, frame.Length - 1);

                if (!double.TryParse(frame, NumberStyles.Float, CultureInfo.InvariantCulture, out xfrme))
                {
                    if (!double.TryParse(frame, out xfrme))
                    {
                        error = "Incorrect meter value.";
                        return false;
                    }
                }

                // Metres are converted to millimetres, so "12.5m" gives 12500.
                xfrme *= 1000;
            }
            else if (double.TryParse(frame, NumberStyles.Float, CultureInfo.InvariantCulture, out xfrme) ||
                     double.TryParse(frame, out xfrme))
            {
                // A plain number below 1000 with a fractional part is read as metres and scaled to
                // millimetres, so "12.5" becomes 12500. A whole number below 1000 is taken as a
                // frame number instead, so "12" is looked up as frame #12. Values of 1000 or more
                // are kept as millimetres.
                if (xfrme < 1e3)
                {
                    if (xfrme - ((int) xfrme) != 0.0)
                    {
                        xfrme *= 1000;
                    }
                    else
                    {
                        // NaN marks the input as a frame number, which is then prefixed with '#'
                        // further down and resolved through the frame table.
                        xfrme = double.NaN;
                    }
                }
            }
            else
            {
                xfrme = double.NaN;
            }

            try
            {
                if (!double.IsNaN(xfrme))
                {
                    xpos = xfrme;
                    // xpos keeps the parsed millimetre value, and frame is rewritten to the
                    // matching frame notation.
                    return GetFrameNoAtPos(xfrme, out frame, out error);
                }

                // input without initial "#" and not readable as a position in mm or m.
                frame = "#" + frame.Trim();

                return GetPosOfFrameNo(frame, out xpos, out error);
            }
            catch (Exception exc1)
            {
                error = exc1.Message;
                return false;
            }
        }

        /// <summary>
        /// Spacing at Row
        /// </summary>
        /// <param name="row"></param>
        /// <param name="frame"></param>
        /// <param name="spacing"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool GetFrameAndSpacingAtRow(int row, out string frame, out double spacing, out string error)
        {
            bool res = false;
            frame    = "";
            spacing  = 0.0;
            error    = "";

            // Rows are numbered from 1, not 0.
            if(row < 1)
            {
                error = "NB! First row in table = 1";
                return res;
            }

            try
            {
                spacing = csisFrameTableDSF.GetSpacingAtRow(CFrametable.GetCFrameSectionRows(), row);
                // A spacing of zero or less counts as no valid row. The result stays false, and
                // error may be empty.
                if (spacing > 0.0)
                {
                    frame = csisFrameTableDSF.GetFrameNoAtRow(CFrametable.GetCFrameSectionRows(), row);
                    res = true;
                }

            }
            catch(Exception exc)
            {
                error = exc.Message;
            }

            return res;
        }

        /// <summary>
        /// GetNumberOfRowsInTable
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfRowsInTable()
        {
            int noOfRows = 0;
            try
            {
                // Any failure, for example no sections, is reported as 0 rows.
                noOfRows = csisFrameTableDSF.GetNoOfSections(CFrametable.GetCFrameSectionRows());
            }
            catch
            { }

            return noOfRows;
        }

        /// <summary>
        /// Compute checksum
        /// </summary>
        /// <returns></returns>
        public byte[] CheckSum()
        {
            // The checksum is the SHA-256 of the XML serialisation. It therefore changes with any
            // change to serialised content, including row order.
            if (_ds != null)
            {
                using (MemoryStream me = new MemoryStream())
                {
                    _ds.WriteXml(me);
                    using (SHA256 cryptoServiceProvider = SHA256.Create())
                    {
                        me.Flush();
                        // The stream is rewound because WriteXml leaves the position at the end,
                        // and hashing from there would cover no bytes.
                        me.Position = 0;
                        return cryptoServiceProvider.ComputeHash(me);
                    }
                }
            }

            // Without data, an empty array is returned. It compares equal only to another empty
            // checksum.
            return [];
        }

        /// <summary>
        /// Compare actual data set with a checksums. Return false if any difference.
        /// </summary>
        /// <param name="was"></param>
        /// <returns></returns>
        public bool CheckSumSame(byte[] was)
        {
            byte[] is1 = CheckSum();
            // A length mismatch, for example an empty checksum against 32 bytes, means the data
            // differs.
            if (is1.Length != was.Length) return false;

            for (int i = 0; i < is1.Length; i++)
            {
                if (is1[i] != was[i]) return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the position of frame section limit forward and aft from the input position.
        /// </summary>
        /// <param name="xPosInMillimeter"></param>
        /// <param name="xPosFrameAft"></param>
        /// <param name="xPosFrameFwd"></param>
        /// <returns></returns>
        public bool GetFramePosAftAndFwdOfPos (double xPosInMillimeter, out double xPosFrameAft, out double xPosFrameFwd)
        {
            // Positions here are in millimetres, the same unit TryEvaluateXPosString produces.
            return csisFrameTableDSF.GetFramePosAftAndFwdOfPos(CFrametable, CFrametable.GetCFrameSectionRows(), xPosInMillimeter, out xPosFrameAft, out xPosFrameFwd);
        }
    }
}
