/*
 * Rebuilds a vessel's cross-section extents and transverse bulkheads by replaying JavaScript
 * journal files through a script host, and moves FEA relative-deflection results between in-memory
 * tables and an XML dataset. A load starts with InitCOM setting Ship. LoadCrossectionExtentsOpt
 * then clears the lists and sets Commands.JournalPath. It runs PreCommands.js, one script per
 * position row and one per transverse structure row, then PostCommands.js, and finally re-resolves
 * each extent's frame range. LoadFeaResultsXml reads the results file into FEAResultDS and replays
 * the script of each FEA position. SaveFeaResults copies table cells into FeaResult rows keyed by
 * seven values and writes the dataset back. Every replay passes through RunScriptHost, which
 * records failures in Errors instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Data;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using Message = GALDALOR.Common.Message;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// The fixed GUID and the AutoDual class interface expose the public members to COM clients
    /// under a stable identity. Changing the GUID changes the identity that COM clients bind to.
    /// </summary>
    [Guid("80134009-B77F-43a0-82CC-FDC544737379")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CrossSectionComponent : HullComponent
    {
        #region Global variables
        /// <summary>
        /// Scripts reach this collection as CrossSection.Commands and as a global. It holds
        /// JournalPath, the current selections and the FEA position factory, and Init points its
        /// CSComponent back at this component.
        /// </summary>
        public CommandCollectionCS Commands;
        /// <summary>
        /// Only ever disposed, and only when non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Written as the first ScriptVersion(...) call of every journal file this class generates.
        /// </summary>
        private string _scriptVersion = "1.001"; // Script given to functions in Commands.cs

        #endregion Global variables

        #region Constructors / Init

        /// <summary>
        /// Sets every property to an empty default first. Init then replaces the null lists with
        /// fresh ones, so this order must stay: moving Init above these lines would let the nulls
        /// overwrite its lists.
        /// </summary>
        public CrossSectionComponent()
        {
            StartPath = "";
            XPos = 0;
            FEAResultDS = null;
            GeneralPanels = null;
            FeaResultsPositions = null;
            TransBulkheadExtents = null;
            // The only list created here rather than in Init, and ClearAll never clears it.
            CrossSectionGeometryExtents = new List<MCrossSectionExtentGeometry>();
            CrossSectionExtents = null;
            UseTankPlan = true;
            Ship = null;


            // Replaces the null collections assigned just above with empty lists, a new Commands
            // and an empty result dataset.
            Init();

            InitializeComponent();
        }

        /// <summary>
        /// Same defaults as the parameterless constructor, plus registration with the container, so
        /// disposing the container disposes this component.
        /// </summary>
        public CrossSectionComponent(System.ComponentModel.IContainer container)
        {
            StartPath = "";
            XPos = 0;
            FEAResultDS = null;
            GeneralPanels = null;
            FeaResultsPositions = null;
            TransBulkheadExtents = null;
            CrossSectionGeometryExtents = new List<MCrossSectionExtentGeometry>();
            CrossSectionExtents = null;
            UseTankPlan = true;
            Ship = null;

            // Registration happens before Init, so the container holds the component even if
            // initialization later throws.
            container.Add(this);

            Init();

            InitializeComponent();
        }

        /// <summary>
        /// Must run before Regenerate, LoadFeaResultsXml or SaveFeaResults, because each of them
        /// reads Ship. Loading a second vessel replaces Ship but leaves the extent lists as they
        /// are until the next regeneration clears them.
        /// </summary>
        public void InitCOM(string vesselId)
        {

            Ship = new CsisShip();
            Ship.LoadData(vesselId);
        }

        /// <summary>
        /// Creates all lists and the command collection. Commands.CSComponent must be set so that
        /// commands run from scripts can reach this component's lists.
        /// </summary>
        private void Init()
        {
            CrossSectionExtents = new List<MCrossSectionExtent>();
            TransBulkheadExtents = new List<MCrossSectionExtent>();
            FeaResultsPositions = new List<MCrossSectionExtent>();
            GeneralPanels = new List<MCrossSectionExtent>();
            Commands = new CommandCollectionCS
            {
                CSComponent = this
            };
            FEAResultDS = new AnalysisModelDS();
        }
        #endregion Constructors / Init

        #region Properties

        /// <summary>
        /// Defaults to true in both constructors; nothing in this class reads it.
        /// </summary>
        public bool UseTankPlan
        {
            get; set;
        }

        /// <summary>
        /// Null until InitCOM runs. LoadCrossectionExtentsOpt returns early while it is null, but
        /// most other members dereference it directly.
        /// </summary>
        public CsisShip Ship
        {
            get; set;
        }

        /// <summary>
        /// Collection of CrossSectionextents
        /// </summary>
        public List<MCrossSectionExtent> CrossSectionExtents
        {
            get; private set;
        }

        /// <summary>
        /// Created once in the constructors and never cleared by ClearAll.
        /// </summary>
        public List<MCrossSectionExtentGeometry> CrossSectionGeometryExtents
        {
            get; private set;
        }
        /// <summary>
        /// Filled by LoadTransverseBulkhead and cleared by ClearAll. ReplaceTypTransStruct swaps
        /// entries in place.
        /// </summary>
        public List<MCrossSectionExtent> TransBulkheadExtents
        {
            get; private set;
        }
        /// <summary>
        /// Cleared at the start of each FEA results reload. The save methods read the first cross
        /// section of every entry, so each position needs at least one cross section with its
        /// tables.
        /// </summary>
        public List<MCrossSectionExtent> FeaResultsPositions
        {
            get; private set;
        }
        /// <summary>
        /// Created in Init and not touched elsewhere in this class.
        /// </summary>
        public List<MCrossSectionExtent> GeneralPanels
        {
            get; private set;
        }
        /// <summary>
        /// Shared by LoadFeaResultsXml, which refills it in place, saveFeaResultRow, which edits
        /// its FeaResult rows, and WriteFile, which serialises it.
        /// </summary>
        public AnalysisModelDS FEAResultDS
        {
            get; set;
        }


        #endregion Properties

        #region Public Methodes

        /// <summary>
        /// Errors are collected in Errors rather than thrown, so callers must inspect Errors after
        /// the call. The command list is emptied first so the replayed scripts start from an empty
        /// history.
        /// </summary>
        public void Regenerate()
        {
            try
            {
                Errors.Clear();
                Commands.CommandList.Clear();
                /// Anything in there needs to load up from journal files
                LoadCrossectionExtents();
            }
            catch (Exception e)
            {
                // Exceptions raised by individual scripts are already caught in RunScriptHost;
                // only failures in the load logic itself land here.
                Errors.Add(new Message(e));
            }
        }
        /// <summary>
        /// Deletes each extent's tables before dropping the extents. It then resets the selection
        /// and the current panel, cross section and extent, so Commands holds no references to
        /// removed objects. FeaResultsPositions, GeneralPanels and the geometry extents are left
        /// untouched.
        /// </summary>
        public void ClearAll()
        {
            foreach (MCrossSectionExtent mex in CrossSectionExtents)
                mex.DeleteAllTables();

            CrossSectionExtents.Clear();
            TransBulkheadExtents.Clear();
            Commands.SelectedObjects.Clear();
            Commands.CurrentPanel = null;
            Commands.CurrentCrossSection = null;
            Commands.CurrentCrossSectionExtent = null;
        }

        /// <summary>
        /// Builds a separate dataset without touching any component state. A missing file yields an
        /// empty dataset, while an unreadable file throws from ReadFile.
        /// </summary>
        public static AnalysisModelDS LoadFeaResultXmlKGV(string vesselId)
        {
            AnalysisModelDS tempFEAResultDS = new AnalysisModelDS();

            string filename = AnalysisModelFacade.GetFullPath(vesselId);
            if (!File.Exists(filename))
                return tempFEAResultDS;

            ReadFile(filename, tempFEAResultDS);

            return tempFEAResultDS;
        }
        /// <summary>Load result data from Sesam model to AnalysisModelDS(tempFEAResultDS)</summary>
        public bool LoadFeaResultsXml()
        {
            // Recreates FEAResultDS when it is null, so the method also works after FEAResultDS
            // was set to null from outside.
            if (FEAResultDS == null)
                FEAResultDS = new AnalysisModelDS();
            // Ship must be set; the results file lives at a path derived from the vessel id.
            string filename = AnalysisModelFacade.GetFullPath(Ship.VesselID);
            if (File.Exists(filename))
            {
                // Cleared before the replay so that reloading does not add duplicate positions.
                FeaResultsPositions.Clear();
                // An alias rather than a copy, so ReadFile refills FEAResultDS itself.
                AnalysisModelDS tempFEAResultDS = FEAResultDS;
                ReadFile(filename, tempFEAResultDS);
                if (tempFEAResultDS != null)   // no data
                {
                    // For each usable position row, a position is created from ScriptID,
                    // rScantling and Name. Its journal <ScriptID>.js is then replayed from
                    // JournalPath when present, so JournalPath must already be set by a previous
                    // extent load.
                    foreach (AnalysisModelDS.CrossSectionPositionRow row in tempFEAResultDS.CrossSectionPosition.Rows)
                    {
                        // Fields of deleted rows cannot be read in ADO.NET, so deleted and
                        // detached rows are skipped.
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            // All three fields are needed to create a position; rows missing any
                            // one of them are skipped silently.
                            if (!row.IsScriptIDNull() && !row.IsrScantlingNull() && !row.IsNameNull())
                            {
                                // The script is replayed only when the position could be created.
                                if (Commands.CreateFeaResultsPosition(row.ScriptID, row.rScantling, row.Name))
                                {
                                    string fn = Commands.JournalPath + row.ScriptID + ".js";
                                    if (HullCommandBase.JournalFileExist(fn))
                                        RunScriptHost(fn);
                                }
                            }
                        }
                    }
                    // True whenever the file existed and was read, even if it contained no
                    // position rows.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // False when there is no results file for the vessel.
                return false;
            }
        }

        /// <summary>
        /// Reads into a throw-away dataset first, so a missing file or a ReadXml failure throws
        /// before the target is cleared. The target is then cleared and merged with preserveChanges
        /// and MissingSchemaAction.Add, which adds tables and columns missing from its schema.
        /// AcceptChanges marks every row Unchanged, so later edits show up as Modified, Added or
        /// Deleted.
        /// </summary>
        private static void ReadFile(string filename, AnalysisModelDS tempFEAResultDS)
        {
            // read new data...
            AnalysisModelDS tempds = new AnalysisModelDS();
            // Callers check for the file themselves, but this check makes the method throw
            // FileNotFoundException with the path rather than fail inside ReadXml.
            if (File.Exists(filename))
                tempds.ReadXml(filename);
            else
                throw new FileNotFoundException("FEA results datafile '" + filename + "' does not exist.");
            // BeginInit and EndInit bracket the clear, merge and accept steps as one load of the
            // target dataset.
            tempFEAResultDS.BeginInit();
            tempFEAResultDS.Clear();
            // ..and merge...
            tempFEAResultDS.Merge(tempds, true, MissingSchemaAction.Add);
            tempFEAResultDS.AcceptChanges();
            tempFEAResultDS.EndInit();
        }

        /// <summary>Save result data from MTables to AnalysisModelDS</summary>
        public void SaveFeaResults()
        {

            // The table set depends on the ship's rule notation. The CSRBulk branch saves aft and
            // fwd tables using fixed column positions. The other two branches parse column names,
            // and the 1A1 branch also saves the double hull bending stress table.
            if (Ship.ShipData.IsCSRBulk())
            {

                saveRelativeDeflectionsFromMTableToDS_CSRBulk("aft");
                saveRelativeDeflectionsFromMTableToDS_CSRBulk("fwd");

            }
            else if (Ship.ShipData.Is1A1())
            {

                saveRelativeDeflectionsFromMTableToDS_MELVENIX1A1("aft");
                saveRelativeDeflectionsFromMTableToDS_MELVENIX1A1("fwd");
                saveRelativeDeflectionsFromMTableToDS_MELVENIX1A1("stress");

            }
            else
            {
                saveRelativeDeflectionsFromMTableToDS_CSR_H("aft");
                saveRelativeDeflectionsFromMTableToDS_CSR_H("fwd");
            }
            // The check comes after the tables were copied into FEAResultDS. On failure the
            // dataset keeps those changes, but nothing is written.
            if (Ship.VesselID == null || Ship.VesselID == "")
                throw new Exception("VesselID not defined. Can't write ship data file.");

            // Same path that LoadFeaResultsXml reads from, so a save followed by a load
            // round-trips through one file.
            string filename = AnalysisModelFacade.GetFullPath(Ship.VesselID);
            WriteFile(filename);
        }

        /// <summary>
        /// Delegates unchanged to the name-parsing variant, so the aft and fwd tables are handled
        /// identically for both notations.
        /// </summary>
        private void saveRelativeDeflectionsFromMTableToDS_CSR_H(string hotSpotPos)
        {
            saveRelativeDeflectionsFromMTableToDS_MELVENIX1A1(hotSpotPos);
        }

        /// <summary>
        /// For every FEA position this saves one table of its first cross section: "aft", "fwd" or
        /// "stress". Any other argument or a missing table throws. Each table row names a panel in
        /// cell 0 and a stiffener in cell 1, and each non-header column name splits into a load
        /// condition and a load case.
        /// </summary>
        private void saveRelativeDeflectionsFromMTableToDS_MELVENIX1A1(string hotSpotPos)
        {
            foreach (MCrossSectionExtent mex in FeaResultsPositions)
            {

                MTable relDispTable = null;

                if (hotSpotPos == "aft")
                    relDispTable = mex.CrossSections[0].RelDispAftTable;
                else if (hotSpotPos == "fwd")
                    relDispTable = mex.CrossSections[0].RelDispFwdTable;
                else if (hotSpotPos == "stress")
                    relDispTable = mex.CrossSections[0].DblHullBendStressTable;
                else
                    throw new ApplicationException("Unknown argument to saveRelativeDeflectionsFromMTableToDS_MELVENIX1A1: " + hotSpotPos);

                // A position whose cross section lacks the table stops the whole save, including
                // the positions after it.
                if (relDispTable == null)
                {
                    throw new ApplicationException("Undefined table for " + hotSpotPos);
                }

                MTableInfo ti = relDispTable.TableInfo;

                foreach (MRow mrow in relDispTable.Rows)
                {
                    // Remains 0 when the panel or the stiffener is not found in the first cross
                    // section.
                    int useInCalculationValue = 0;

                    string row_panelId = mrow.Cells[0].ToString();
                    string row_stiffId = mrow.Cells[1].ToString();

                    /// Search for the "current" panel.
                    foreach (MPanel mp in mex.CrossSections[0].Panels)
                    {
                        // Only the first panel with a matching id is searched; the break below
                        // ends the panel search even if no stiffener matched.
                        if (mp.ScriptId == row_panelId)
                        {
                            foreach (MStiffener ms in mp.Stiffeners)
                            {

                                if (ms.ScriptId == row_stiffId)
                                {
                                    // The flag stored with every result of this row is 1 only when
                                    // the stiffener has relative displacements.
                                    if (ms.HasRelativeDisplacements)
                                    {
                                        useInCalculationValue = 1;
                                        break;
                                    }
                                    else
                                    {
                                        useInCalculationValue = 0;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }

                    foreach (MColumn mc in ti.Columns)
                    {
                        // Header columns hold the panel and stiffener ids and produce no result
                        // rows.
                        if (mc.ColumnType != MEnumColumnType.Header)
                        {
                            // Example: a column named "LC 1 h1" splits into words ["LC","1","h1"],
                            // giving the load case "h1" and the load condition "LC 1". Any earlier
                            // word equal to the last word is dropped as well, so "h1 x h1" gives
                            // the condition "x".
                            var words = mc.Name.Split(' ');
                            var lastWord = words[words.Length - 1];

                            string name = string.Empty;
                            foreach (var w in words)
                            {
                                if (w != lastWord)
                                {
                                    name = name + w + " ";
                                }
                            }
                            // Removes the trailing space that the loop appends after the last kept
                            // word.
                            name = name.TrimEnd(' ');

                            // Cells are read by column name. A null cell passes a null deflection,
                            // which deletes any stored row for this key.
                            if (mrow.Cells[mc.Name] != null)
                            {
                                double relDisplValue;
                                // A cell that does not parse leaves relDisplValue at 0, so
                                // unparsable text is saved as 0.
                                double.TryParse(mrow.Cells[mc.Name].ToString(), out relDisplValue);
                                saveFeaResultRow(mex.ScriptId, row_panelId, row_stiffId, hotSpotPos, name, lastWord, false, relDisplValue, useInCalculationValue);
                            }
                            else
                            {
                                // The weather-side flag is always false in this variant.
                                saveFeaResultRow(mex.ScriptId, row_panelId, row_stiffId, hotSpotPos, name, lastWord, false, null, useInCalculationValue);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same panel and stiffener lookup as the name-parsing variant, but columns map to load
        /// condition, sea state and weather side by absolute position. Any argument other than
        /// "aft" selects the fwd table, and there is no check for a missing table.
        /// </summary>
        private void saveRelativeDeflectionsFromMTableToDS_CSRBulk(string hotSpotPos)
        {
            foreach (MCrossSectionExtent mex in FeaResultsPositions)
            {

                MTable relDispTable = null;

                if (hotSpotPos == "aft")
                    relDispTable = mex.CrossSections[0].RelDispAftTable;
                else
                    relDispTable = mex.CrossSections[0].RelDispFwdTable;

                MTableInfo ti = relDispTable.TableInfo;

                foreach (MRow mrow in relDispTable.Rows)
                {
                    int useInCalculationValue = 0;

                    string row_panelId = mrow.Cells[0].ToString();
                    string row_stiffId = mrow.Cells[1].ToString();
                    // Search for the "current" panel.
                    foreach (MPanel mp in mex.CrossSections[0].Panels)
                    {
                        if (mp.ScriptId == row_panelId)
                        {
                            // Search for current stiff in panel instead.
                            foreach (MStiffener ms in mp.Stiffeners)
                            {
                                if (ms.ScriptId == row_stiffId)
                                {
                                    if (ms.HasRelativeDisplacements)
                                    {
                                        useInCalculationValue = 1;
                                        break;
                                    }
                                    else
                                    {
                                        useInCalculationValue = 0;
                                        break;
                                    }

                                }
                            }
                            break;
                        }
                    }

                    // Counts every column, header columns included, so the mapping depends on each
                    // column's absolute position in the table.
                    var colIndex = 0;
                    foreach (MColumn mc in ti.Columns)
                    {

                        if (mc.ColumnType != MEnumColumnType.Header)
                        {
                            // Indices are passed 1-based. The load condition becomes "0" to "3",
                            // or "-1" outside the mapped ranges; such a column is still saved with
                            // "-1" and an empty sea state.
                            string l = getLCFromCellIndex(colIndex + 1).ToString();
                            string s = getSeaStateFromCellIndex(colIndex + 1);
                            bool w = getWeatherSideFromCellIndex(colIndex + 1);

                            // Unlike the name-parsing variant, null cells are skipped here, so
                            // existing rows for those keys are kept rather than deleted.
                            if (mrow.Cells[mc.Name] != null)
                            {
                                double relDisplValue;
                                double.TryParse(mrow.Cells[mc.Name].ToString(), out relDisplValue);
                                saveFeaResultRow(mex.ScriptId, row_panelId, row_stiffId, hotSpotPos, l, s, w, relDisplValue, useInCalculationValue);
                            }
                        }
                        colIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 when the notation field is null. The value decides how getLCFromCellIndex maps
        /// columns.
        /// </summary>
        public int ClassNotationBulkCarrier
        {
            get
            {
                int bulkCarrier = 0;
                if (!Ship.ShipData.CVesselClassNotationsAttr.IsmBulkCarrierNull())
                {
                    bulkCarrier = Ship.ShipData.CVesselClassNotationsAttr.mBulkCarrier;
                }
                return bulkCarrier;
            }
        }

        /// <summary>
        /// Columns form blocks of 13 starting at 1-based indices 5, 18, 31 and 44. When the
        /// notation value equals 13, the four blocks map to 0, 1, 2 and 3; otherwise the first
        /// three map to 0, 2 and 3, and index 44 and beyond give -1. Example: index 20 gives 1 with
        /// notation 13 and 2 without it.
        /// </summary>
        private int getLCFromCellIndex(int colIndex)
        {

            if (ClassNotationBulkCarrier == 13)
            {
                if (colIndex > 4 && colIndex < 18)
                {
                    return 0;
                }
                else if (colIndex >= 18 && colIndex < 31)
                {
                    return 1;
                }
                else if (colIndex >= 31 && colIndex < 44)
                {
                    return 2;
                }
                else if (colIndex >= 44 && colIndex < 57)
                {
                    return 3;
                }
            }
            else
            {
                if (colIndex > 4 && colIndex < 18)
                {
                    return 0;
                }
                else if (colIndex >= 18 && colIndex < 31)
                {
                    return 2;
                }
                else if (colIndex >= 31 && colIndex < 44)
                {
                    return 3;
                }
            }

            // Indices 1 to 4 and anything past the mapped blocks fall through to -1.
            return -1;
        }

        /// <summary>
        /// Within each 13-column block the order is h1, h2, f1 and f2 (one column each), then r1,
        /// r2, p1 and p2 (two columns each), then static. Example: index 37 is offset 6 in the
        /// block starting at 31, which falls on the first column of the r2 pair and gives "r2".
        /// </summary>
        private string getSeaStateFromCellIndex(int colIndex)
        {
            if (colIndex == 5 || colIndex == 18 || colIndex == 31 || colIndex == 44)
                return "h1";

            if (colIndex == 6 || colIndex == 19 || colIndex == 32 || colIndex == 45)
                return "h2";

            if (colIndex == 7 || colIndex == 20 || colIndex == 33 || colIndex == 46)
                return "f1";

            if (colIndex == 8 || colIndex == 21 || colIndex == 34 || colIndex == 47)
                return "f2";

            if ((colIndex == 9 || colIndex == 10) || (colIndex == 22 || colIndex == 23) || (colIndex == 35 || colIndex == 36) || (colIndex == 48 || colIndex == 49))
                return "r1";

            if ((colIndex == 11 || colIndex == 12) || (colIndex == 24 || colIndex == 25) || (colIndex == 37 || colIndex == 38) || (colIndex == 50 || colIndex == 51))
                return "r2";

            if ((colIndex == 13 || colIndex == 14) || (colIndex == 26 || colIndex == 27) || (colIndex == 39 || colIndex == 40) || (colIndex == 52 || colIndex == 53))
                return "p1";

            if ((colIndex == 15 || colIndex == 16) || (colIndex == 28 || colIndex == 29) || (colIndex == 41 || colIndex == 42) || (colIndex == 54 || colIndex == 55))
                return "p2";

            if (colIndex == 17 || colIndex == 30 || colIndex == 43 || colIndex == 56)
                return "static";

            // An empty sea state means the index lies outside every block.
            return "";
        }

        /// <summary>
        /// True for the second column of each r1, r2, p1 or p2 pair. Example: index 22 (first r1
        /// column of the second block) gives false, and 23 gives true.
        /// </summary>
        private bool getWeatherSideFromCellIndex(int colIndex)
        {

            if (colIndex == 10 ||
            colIndex == 12 ||
            colIndex == 14 ||
            colIndex == 16 ||
            colIndex == 23 ||
            colIndex == 25 ||
            colIndex == 27 ||
            colIndex == 29 ||
            colIndex == 36 ||
            colIndex == 38 ||
            colIndex == 40 ||
            colIndex == 42 ||
            colIndex == 49 ||
            colIndex == 51 ||
            colIndex == 53 ||
            colIndex == 55)
                return true;

            return false;
        }
        /// <summary>
        /// Upserts one FeaResult row. An existing row is updated when a value is given and deleted
        /// when the value is null. A missing row is inserted when a value is given, and nothing
        /// happens when both the row and the value are absent.
        /// </summary>
        private void saveFeaResultRow(string crossSectionPosID, string panelID, string stiffID, string hotSpotPos, string loadCondition, string loadCase, bool isWeatherSide, double? relDispl, int useInCalculation)
        {
            AnalysisModelDS ResultDS = FEAResultDS;
            // Returns without error when there is no dataset to write into.
            if (ResultDS == null)
                return;
            // Rows.Find matches these values against the primary key columns in key order. The
            // order here must match the FeaResult key: condition, case, hot spot, panel,
            // stiffener, position, weather side.
            object[] argkey = new object[7] { loadCondition, loadCase, hotSpotPos, panelID, stiffID, crossSectionPosID, isWeatherSide };
            AnalysisModelDS.FeaResultRow analysisModelRow = ResultDS.FeaResult.Rows.Find(argkey) as AnalysisModelDS.FeaResultRow;
            if (analysisModelRow != null)   // update row
            {
                if (relDispl != null)
                {
                    // Assigns only when the value differs.
                    if (analysisModelRow.RelativeDeflection != relDispl.Value)
                        analysisModelRow.RelativeDeflection = relDispl.Value;

                    // A null flag is overwritten as well as a differing one.
                    if (analysisModelRow.IsuseInCalculationNull() || analysisModelRow.useInCalculation != useInCalculation)
                    {
                        analysisModelRow.useInCalculation = useInCalculation;
                    }
                    return;
                }
                else
                {
                    // Marks the row deleted; it leaves the table when the changes are accepted
                    // after the write.
                    analysisModelRow.Delete();
                    return;
                }
            }
            else if (relDispl != null) // insert row
            {
                // Parameter order differs from the key order above: the deflection value comes
                // first and the flag comes last.
                ResultDS.FeaResult.AddFeaResultRow(
                    relDispl.Value,
                    loadCondition,
                    loadCase,
                    hotSpotPos,
                    panelID,
                    stiffID,
                    crossSectionPosID,
                    isWeatherSide,
                    useInCalculation
                    );
            }
        }

        private void WriteFile(string filename)
        {
            // Writes nothing when the dataset has no CrossSectionPosition rows, even if FeaResult
            // rows changed.
            if (FEAResultDS != null && FEAResultDS.CrossSectionPosition.Count > 0)
            {
                // Creates the results directory on first save.
                DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(filename));
                if (!di.Exists)
                    di.Create();
                FileInfo f = new FileInfo(filename);
                if (f.Exists && f.IsReadOnly)
                {
                    // The default button is No. Answering No returns without writing and without
                    // AcceptChanges, so the pending changes remain in the dataset.
                    if (MessageBox.Show("Overwrite read only file? " + f.FullName, "Save file", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        return;
                    else
                        f.IsReadOnly = false;
                }
                // Overwrites the whole file with the current dataset.
                FEAResultDS.WriteXml(filename);

                // Marks the dataset Unchanged so the next save starts from the saved state.
                FEAResultDS.AcceptChanges(); // all changes have been saved!
            }
        }

        /// <summary>
        /// Appends a transverse bulkhead extent, creates its journal with default commands if the
        /// journal is missing, and replays it. If the row has no reference point, it then takes one
        /// from the last cross section of the last bulkhead extent.
        /// </summary>
        public void LoadTransverseBulkhead(ShipDataDS.CTypTransStructRow row, string tbhdName, string ScriptIDP)
        {
            TransBulkheadExtents.Add(new MCrossSectionExtent
            {
                ScriptId = ScriptIDP,
                Name = tbhdName,
                ReadOnly = false,
                IsTransverseBulkhead = true,
            });

            // ScriptIDP names both the journal file and a JavaScript variable inside it, so it
            // must be usable as a script identifier.
            string fn = this.Commands.JournalPath + ScriptIDP + ".js";
            if (!HullCommandBase.JournalFileExist(fn))
            {
                HullCommandBase.JournalFileCreate(fn);
                // The generated script selects the extent and creates a cross section with id
                // "<id>_<id>" at position 0. It then adds the lower stool, the upper stool and the
                // main panel, in that order.
                HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.ScriptVersion(\"" + _scriptVersion + "\");");
                HullCommandBase.JournalFileWrite(fn, "var " + ScriptIDP + " = CrossSection.Commands.SelectExtent(\"" + ScriptIDP + "\",\"false\");");
                // Example: ScriptIDP "TB1" gives the cross-section id "TB1_TB1".
                string csId = ScriptIDP + "_" + ScriptIDP;
                HullCommandBase.JournalFileWrite(fn, "var " + csId + " = CrossSection.Commands.CreateTransverseBulkheadCrossSection(" + ScriptIDP + ", \"" + csId + "\"," + 0.0 + ");"); // Create a TBHD Extent CrossSection
                HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateTBhdLowerStool(" + csId + ");");
                HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateTBhdUpperStool(" + csId + ");");
                HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateTBhdMainPanel(" + csId + ");");
            }
            // Runs the script whether it was just generated or already existed.
            RunScriptHost(fn);

            // Uses the last list entry, which is the extent appended above unless the script added
            // more.
            if (TransBulkheadExtents.Count > 0)
            {
                MCrossSectionExtent mce = TransBulkheadExtents[TransBulkheadExtents.Count - 1];
                if (mce.CrossSections.Count > 0)
                {
                    MCrossSection mcs = mce.CrossSections[mce.CrossSections.Count - 1];
                    // An existing reference point in the row is kept; only a null one is filled,
                    // cast to int.
                    if (row.IsmReferencePointNull())
                        row.mReferencePoint = (int)mcs.referencePoint;
                }
            }
        }

        /// <summary>
        /// Runs the full load, including PostCommands.js.
        /// </summary>
        public void LoadCrossectionExtents()
        {
            LoadCrossectionExtentsOpt(false);
        }

        /// <summary>
        /// Hidden from COM, so COM clients use the parameterless LoadCrossectionExtents.
        /// </summary>
        [ComVisible(false)]
        public void LoadCrossectionExtentsOpt(bool skipPostCommand)
        {
            // Without a ship nothing is cleared or loaded.
            if (Ship == null)
                return;

            string journalPath;
            // An empty filter and sort with CurrentRows return the non-deleted rows in table
            // order. Both row sets are taken before ClearAll.
            ShipDataDS.CCrossSectPositionsRow[] rows = (ShipDataDS.CCrossSectPositionsRow[])
                Ship.ShipData.DataSet.CCrossSectPositions.Select("", "", DataViewRowState.CurrentRows);

            var tranStructRows = (ShipDataDS.CTypTransStructRow[])Ship.ShipData.DataSet.CTypTransStruct.Select("", "", DataViewRowState.CurrentRows);
            // Converts bulkhead names to x positions and x positions to frame numbers for the
            // extent ranges.
            CsisCmdBase csisCmdBase = new CsisCmdBase { Ship = Ship };

            // Clears the lists and the selection before any script runs, so scripts rebuild the
            // extents from scratch.
            ClearAll();

            ///  Get location of journal files to restore
            journalPath = GALDALOR.Nauticus.Hull.Basis.HullPath.VesselDir(Ship.VesselID);
            // Ensures a trailing backslash before appending the folder. Example: "Ships\\A"
            // becomes "Ships\\A\\CrossSections\\".
            if (!journalPath.EndsWith("\\"))
                journalPath += "\\";

            journalPath += "CrossSections\\";
            // Set even when there are no rows, so CreateScriptFile and LoadFeaResultsXml find the
            // folder afterwards.
            Commands.JournalPath = journalPath;
            // With no rows of either kind, loading stops after clearing; neither the pre nor the
            // post script runs.
            if (rows.Length == 0 && tranStructRows.Length == 0)
                return;

            // The folder is created together with the first PreCommands.js, so the per-extent
            // journals can be written into it afterwards.
            string csScript = Commands.JournalPath + "PreCommands.js";
            if (!HullCommandBase.JournalFileExist(csScript))
            {
                DirectoryInfo di = new DirectoryInfo(journalPath);
                if (!di.Exists)
                    di.Create();
                HullCommandBase.JournalFileCreate(csScript);
                HullCommandBase.JournalFileWrite(csScript, "CrossSection.Commands.ScriptVersion(\"" + _scriptVersion + "\");");
                HullCommandBase.JournalFileWrite(csScript, "// Script anything you want to happen before the individual <extent>.js is executed");
            }
            // Runs before any extent script.
            RunScriptHost(csScript);

            /// Loop through all exsisting extent templates
            foreach (ShipDataDS.CCrossSectPositionsRow csri in rows)
            {
                // Rows with neither a script id nor a name are skipped. Rows with only a name get
                // a generated id written back into the ship data.
                if (csri.IsmScriptIDNull() || csri.mScriptID == null || csri.mScriptID == "")
                {
                    if (csri.IsmNameNull() || csri.mName == null || csri.mName == "")
                        continue;
                    else
                    {
                        /// in transition period we create new IDs
                        csri.mScriptID = MPilotObject.GetUniqueScriptID(csri.mName);
                    }
                }

                /// Get data
                string csName = csri.mName;
                // csScriptId names the extent, its journal file and the script variable that
                // refers to the extent.
                string csScriptId = "";
                if (!csri.IsmScriptIDNull() && !string.IsNullOrEmpty(csri.mScriptID))
                {
                    csScriptId = csri.mScriptID;
                }
                else
                {
                    csScriptId = MPilotObject.GetUniqueScriptID(csri.mName);
                    csri.mScriptID = csScriptId;
                }

                // Each end is resolved the same way. A value containing "#" is kept as a frame
                // reference. Any other non-empty value is treated as a bulkhead name, converted to
                // an x position and then to a frame number. A null or empty value gives "".
                string fromFrame = "";
                string toFrame = "";

                if (!csri.IsmPosStartNull() && csri.mPosStart != null)
                {
                    // If we have scriptPositions, use those
                    if (csri.mPosStart.Contains("#"))
                    {
                        fromFrame = csri.mPosStart;
                    }
                    // If no script positions, use the old method of connecting frames and bulkeheads
                    else if (csri.mPosStart != "")
                    {
                        double xInCs = csisCmdBase.PosOfBulkhead(csri.mPosStart);
                        // A bulkhead position of 0 gives an empty frame instead of the frame at 0.
                        fromFrame = (xInCs == 0) ? "" : csisCmdBase.FrameNoOfPos(xInCs);
                    }
                    else
                        fromFrame = "";
                }

                if (!csri.IsmPosEndNull() && csri.mPosEnd != null)
                {
                    if (csri.mPosEnd.Contains("#"))
                    {
                        toFrame = csri.mPosEnd;
                    }
                    else if (csri.mPosEnd != "")
                    {
                        double xInCs = csisCmdBase.PosOfBulkhead(csri.mPosEnd);
                        toFrame = (xInCs == 0) ? "" : csisCmdBase.FrameNoOfPos(xInCs);
                    }
                    else
                        toFrame = "";
                }

                // Added to CrossSectionExtents before its script runs, so the script replays
                // against an extent already in the list.
                var cse = new MCrossSectionExtent
                {
                    ScriptId = csScriptId,
                    Name = csName,
                    Extent =
                        {
                            FromFrameNo = fromFrame,
                            ToFrameNo = toFrame
                        },
                    ReadOnly = false,
                };
                CrossSectionExtents.Add(cse);

                /// read cross sections if exist
                bool rcs = true;
                // rcs ends up true when the journal exists, or when a default journal is generated
                // below.
                string fn = Commands.JournalPath + csScriptId + ".js";
                if (!HullCommandBase.JournalFileExist(fn))
                {
                    // With no journal and an empty cross-section type, nothing is generated or
                    // run, and the extent stays without cross sections.
                    rcs = false;

                    if (!csri.IsmCrossSectionTypeNull() && csri.mCrossSectionType.Length > 0)
                    {
                        rcs = true; // do not create when mCrossSectionType is empty
                        // The candidate id is checked against the ids of cross sections already
                        // loaded from earlier extents.
                        string initCSID = MPilotObject.GetUniqueScriptID(CrossSectionExtents.SelectMany(ex => ex.CrossSections, (ex, cs) => cs.ScriptId).ToArray(), "Scantlings"); // no longer used for anything important.

                        // The default journal selects the extent, creates one cross section with
                        // id "<extent>_<initCSID>" and assigns the frame range. It then calls the
                        // geometry, inner bottom side, girder, stringer, topside tank,
                        // longitudinal bulkhead and deck commands in that order, each with the
                        // same frames.
                        HullCommandBase.JournalFileCreate(fn);
                        HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.ScriptVersion(\"" + _scriptVersion + "\");");
                        HullCommandBase.JournalFileWrite(fn, "var " + csScriptId + " = CrossSection.Commands.SelectExtent(\"" + csScriptId + "\",\"false\");");
                        // Create a CrossSection and some panels & stiffeners
                        var csId = csScriptId + "_" + initCSID;
                        HullCommandBase.JournalFileWrite(fn, "var " + csId + " = CrossSection.Commands.CreateCrossSection(" + csScriptId + ", \"" + initCSID + "\");");
                        HullCommandBase.JournalFileWrite(fn, csScriptId + ".CrossSection(\"" + initCSID + "\").AddExtent(\"" + fromFrame + "\", \"" + toFrame + "\");");
                        HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateOSGeometry(" + csId + ", \"" + fromFrame + "\", \"" + toFrame + "\");");
                        HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateInnerBottomSide(" + csId + ", \"" + fromFrame + "\", \"" + toFrame + "\");");
                        HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateBottomGirders(" + csId + ", \"" + fromFrame + "\", \"" + toFrame + "\");");
                        HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateSideStringers(" + csId + ", \"" + fromFrame + "\", \"" + toFrame + "\");");
                        HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateTopSideTank(" + csId + ", \"" + fromFrame + "\", \"" + toFrame + "\");");
                        HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateLongBulkheadsFromCS(" + csId + ", \"" + fromFrame + "\", \"" + toFrame + "\");");
                        HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.CreateDecksFromCS(" + csId + ", \"" + fromFrame + "\", \"" + toFrame + "\");");
                    }
                }
                if (rcs)
                {
                    // Runs the journal whether it existed or was just generated.
                    RunScriptHost(fn);
                }

            }

            // Stops at the first row without a name; any transverse structure rows after it are
            // not loaded.
            foreach (ShipDataDS.CTypTransStructRow tts in tranStructRows)
            {
                if (tts.IsmNameNull() || tts.mName == null || tts.mName == "")
                    break;
                // Load ScriptID/Name
                string csName = tts.mName;
                string newId = "";
                if (!tts.IsmScriptIDNull() && tts.mScriptID != null && tts.mScriptID != "")
                {
                    // The stored id goes through GetUniqueScriptID, and the result is written back
                    // to the row only when it differs.
                    newId = MPilotObject.GetUniqueScriptID(tts.mScriptID);
                    if (newId != tts.mScriptID)  // Remeber to save it back
                        tts.mScriptID = newId;
                }
                else
                {
                    newId = MPilotObject.GetUniqueScriptID(tts.mName);
                    tts.mScriptID = newId;
                }

                // Each bulkhead is loaded and replayed as soon as its id is settled.
                LoadTransverseBulkhead(tts, csName, newId);

            }

            // Passing true skips PostCommands.js completely, including its generation.
            if (!skipPostCommand)
            {
                // Jounalize that all extent cross sections have been loaded
                string csSettings = Commands.JournalPath + "PostCommands.js";
                if (!HullCommandBase.JournalFileExist(csSettings))
                {
                    // The default post script creates compartments first and the tank plan second.
                    HullCommandBase.JournalFileCreate(csSettings);
                    HullCommandBase.JournalFileWrite(csSettings, "CrossSection.Commands.ScriptVersion(\"" + _scriptVersion + "\");");
                    HullCommandBase.JournalFileWrite(csSettings, "CrossSection.Commands.CreateCompartments();");
                    HullCommandBase.JournalFileWrite(csSettings, "CrossSection.Commands.CreateTankPlan();");
                }
                RunScriptHost(csSettings);
            }

            // After all scripts have run, each extent's frame range is recomputed from its row,
            // overwriting whatever the scripts assigned. The same "#", bulkhead-name and
            // empty-value rules as above apply.
            foreach (ShipDataDS.CCrossSectPositionsRow row in rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    // Adjust Extent positions
                    if (!row.IsmScriptIDNull() && !row.IsmPosStartNull() && !row.IsmPosEndNull())
                    {
                        // Find corresponding Extent object
                        foreach (MCrossSectionExtent csex in CrossSectionExtents)
                        {
                            // Matching is exact and case-sensitive, unlike ReplaceExtent.
                            if (csex.ScriptId == row.mScriptID)
                            {
                                double filePosFrom = 0.0;
                                double filePosTo = 0.0;
                                if (row.mPosStart.Contains("#"))
                                {
                                    csex.Extent.FromFrameNo = row.mPosStart;
                                }
                                else if (row.mPosStart != "")
                                {
                                    filePosFrom = csisCmdBase.PosOfBulkhead(row.mPosStart);
                                    csex.Extent.FromFrameNo = (filePosFrom == 0) ? "" : csisCmdBase.FrameNoOfPos(filePosFrom);
                                }
                                else
                                {
                                    csex.Extent.FromFrameNo = "";
                                }
                                if (row.mPosEnd.Contains("#"))
                                {
                                    csex.Extent.ToFrameNo = row.mPosEnd;
                                }
                                else if (row.mPosEnd != "")
                                {
                                    filePosTo = csisCmdBase.PosOfBulkhead(row.mPosEnd);
                                    csex.Extent.ToFrameNo = (filePosTo == 0) ? "" : csisCmdBase.FrameNoOfPos(filePosTo);
                                }
                                else
                                {
                                    csex.Extent.ToFrameNo = "";
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a minimal journal that only selects the extent, and does not run it.
        /// Commands.JournalPath must already be set by a load.
        /// </summary>
        public void CreateScriptFile(string scriptIDP)
        {
            var fn = Commands.JournalPath + scriptIDP + ".js";
            if (!HullCommandBase.JournalFileExist(fn))
            {
                HullCommandBase.JournalFileCreate(fn);
                HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.ScriptVersion(\"" + _scriptVersion + "\");");
                HullCommandBase.JournalFileWrite(fn, "var " + scriptIDP + " = CrossSection.Commands.SelectExtent(\"" + scriptIDP + "\",\"false\");");
            }
        }
        /// <summary>
        /// Needs Ship, because the vessel directory comes from its id.
        /// </summary>
        public void ResetScript(string scriptIDP, bool isTypTransStruct)
        {
            var vesselID = GALDALOR.Nauticus.Hull.Basis.HullPath.VesselDir(Ship.VesselID);
            ResetScript(scriptIDP, isTypTransStruct, vesselID);
        }
        /// <param name="vesselDirWithId">output from: GALDALOR.Nauticus.Hull.Basis.HullPath.VesselDir(VesselId)</param>
        public void ResetScript(string scriptIDP, bool isTypTransStruct, string vesselDirWithId)
        {
            // Builds the same <vessel dir>\\CrossSections\\<id>.js path as the load. The file is
            // created and given the version line followed by one XML import call: the extent
            // import or, for transverse structures, the structure import.
            var fn = System.IO.Path.Combine(vesselDirWithId, "CrossSections", scriptIDP + ".js");
            HullCommandBase.JournalFileCreate(fn);
            HullCommandBase.JournalFileWrite(fn, "CrossSection.Commands.ScriptVersion(\"" + _scriptVersion + "\");");
            if (!isTypTransStruct)
            {
                HullCommandBase.JournalFileWrite(fn, "var " + scriptIDP + " = CrossSection.Commands.ImportCrossSectionExtentXML(\"" + scriptIDP + "\");");
            }
            else
            {
                HullCommandBase.JournalFileWrite(fn, "var " + scriptIDP + " = CrossSection.Commands.ImportTypTransStructXML(\"" + scriptIDP + "\");");
            }
        }

        /// <summary>
        /// Reads the whole script and runs it in a host that exposes this component as the
        /// "CrossSection" property and Commands as a global. That is why generated scripts call
        /// CrossSection.Commands.X.
        /// </summary>
        public void RunScriptHost(string scriptFile)
        {
            // Switched off for the replay and restored in finally, even when reading or running
            // the script fails.
            Commands.DoJournalize = false;
            string script = null;
            try
            {
                // A missing or unreadable file throws here and is recorded in Errors like a script
                // failure.
                using (StreamReader sr = new StreamReader(scriptFile))
                {
                    script = sr.ReadToEnd();
                }

                // create a script host instance to process our script
                HullScriptHost scriptHost = new HullScriptHost();
                // The host is given this component, the namespace, the "CrossSection" property and
                // the Commands global before the script runs, so scripts can resolve them.
                scriptHost.HullComponent = this;
                scriptHost.AddNameSpace("GALDALOR.Nauticus.Hull.CrossSection");

                scriptHost.AddProperty("CrossSection", typeof(CrossSectionComponent), this);
                scriptHost.AddGlobal(Commands);

                scriptHost.RunScript(script);
            }
            catch (MelvenixException dex)
            {
                // Both catch blocks record the exception as a message and rethrow nothing, so the
                // remaining scripts of a load still run.
                if (Errors != null)
                {
                    Errors.Add(new Message(dex));
                }
            }
            catch (Exception ex)
            {
                if (Errors != null)
                {
                    Errors.Add(new Message(ex));
                }
            }
            finally
            {
                Commands.DoJournalize = true;
            }
        }

        #endregion Public Methods

        #region Public standalone properties

        /// <summary>
        /// Set to 0 by the constructors and not read in this class.
        /// </summary>
        public double XPos { get; set; }
        /// <summary>
        /// Set to an empty string by the constructors and not read in this class.
        /// </summary>
        public string StartPath { get; set; }

        #endregion Public standalone properties

        #region Standalone Propertie

        /// <summary>
        /// The getter always returns null and the setter ignores its value.
        /// </summary>
        public string SelectedVesselId
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Requires Ship to be set.
        /// </summary>
        public string LoadedVesselId
        {
            get { return Ship.VesselID; }
        }

        /// <summary>
        /// Matches ids case-insensitively. The new extent is inserted at the old index and the old
        /// one removed, so the list order is kept; the break right after leaves the loop before the
        /// modified list is enumerated again. Example: [A,B,C] with "b" becomes [A,N,B,C], then
        /// [A,N,C]. When no id matches, the extent is appended.
        /// </summary>
        public void ReplaceExtent(string scriptIDP, MCrossSectionExtent newExtent)
        {
            bool got = false;
            int pos = 0;
            foreach (MCrossSectionExtent mex in CrossSectionExtents)
            {
                if (mex.ScriptId.ToLower() == scriptIDP.ToLower())
                {
                    got = true;
                    CrossSectionExtents.Insert(pos, newExtent);
                    CrossSectionExtents.Remove(mex);
                    break;
                }
                pos++;
            }
            if (!got)
                CrossSectionExtents.Add(newExtent);
        }
        /// <summary>
        /// Same in-place replacement as ReplaceExtent, applied to the transverse bulkhead list.
        /// </summary>
        public void ReplaceTypTransStruct(string scriptIDP, MCrossSectionExtent newExtent)
        {
            bool got = false;
            int pos = 0;
            foreach (MCrossSectionExtent mex in TransBulkheadExtents)
            {
                if (mex.ScriptId.ToLower() == scriptIDP.ToLower())
                {
                    got = true;
                    TransBulkheadExtents.Insert(pos, newExtent);
                    TransBulkheadExtents.Remove(mex);
                    break;
                }
                pos++;
            }
            if (!got)
                TransBulkheadExtents.Add(newExtent);
        }

        /// <summary>
        /// Returns the latest of the ship's own write time and the write times of the .js files
        /// directly inside the journal folder. Without a ship or a vessel id the result is
        /// DateTime.MinValue.
        /// </summary>
        public DateTime GetLastWriteTime()
        {
            DateTime dt = DateTime.MinValue;

            if (Ship != null && Ship.VesselID != null && Ship.VesselID != "")
            {
                dt = Ship.GetLastWriteTime();
                if (Commands != null && Commands.JournalPath != null && Commands.JournalPath != "")
                {
                    var di = new DirectoryInfo(Commands.JournalPath);
                    // A folder that does not exist yet simply contributes nothing.
                    if (di.Exists)
                    foreach (FileInfo fi in di.GetFiles("*.js", SearchOption.TopDirectoryOnly))
                    {
                        if (fi.LastWriteTime > dt)
                            dt = fi.LastWriteTime;
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Converts the frame number to an x position first. If that fails, it returns null with
        /// the frame table's error text.
        /// </summary>
        public MCrossSection GetCSAtPos(string xPos, out string err)
        {
            double x;
            if (!Ship.FrameTable.GetPosOfFrameNo(xPos, out x, out err))
                return null;
            return GetCSAtPos(x, out err);
        }

        /// <summary>
        /// Returns the first cross section with an extent whose range contains x, with start frames
        /// given 0.1 of tolerance and end frames excluded. Example: for the range [1000, 2000), x =
        /// 999.95 matches and x = 2000 does not. Extents whose frames cannot be resolved are
        /// skipped, and transverse bulkheads are not searched.
        /// </summary>
        public MCrossSection GetCSAtPos(double x, out string err)
        {
            foreach (MCrossSectionExtent ex in CrossSectionExtents)
            {
                foreach (MCrossSection cs in ex.CrossSections)
                {
                    foreach (MExtent mex in cs.Extents)
                    {
                        double x0, x1;
                        if (Ship.FrameTable.GetPosOfFrameNo(mex.FromFrameNo, out x0, out err) &&
                            Ship.FrameTable.GetPosOfFrameNo(mex.ToFrameNo, out x1, out err) &&
                            x >= x0 - 0.1 &&
                            x < x1)
                            return cs;
                    }
                }
            }
            err = "No cross section is found at " + x + " mm.";
            return null;
        }

        /// <summary>
        /// An exact hit uses no start tolerance. Otherwise the result is the cross section whose
        /// nearer range end lies closest to x, with ties keeping the earlier one. Example: for
        /// ranges [0,1000) and [2000,3000) and x = 1200, the distances are 200 and 800, so the
        /// first range wins.
        /// </summary>
        public MCrossSection GetCSAtPosOrClosest(double x, out string err)
        {
            err = "";
            MCrossSection closestCS = null;
            // Starts far above any real distance, so the first resolvable extent always becomes
            // the initial candidate.
            double delta = 9.999e+100;
            foreach (MCrossSectionExtent cse in CrossSectionExtents)
            {
                foreach (MCrossSection cs in cse.CrossSections)
                {
                    foreach (MExtent ex in cs.Extents)
                    {
                        double x0, x1;
                        if (Ship.FrameTable.GetPosOfFrameNo(ex.FromFrameNo, out x0, out err) &&
                            Ship.FrameTable.GetPosOfFrameNo(ex.ToFrameNo, out x1, out err))
                        {
                            if (x >= x0 && x < x1)
                                return cs;
                            double d = Math.Min(Math.Abs(x - x0), Math.Abs(x - x1));
                            if (d < delta)
                            {
                                closestCS = cs;
                                delta = d;
                            }
                        }
                    }
                }
            }
            // err is set only when no extent could be resolved at all.
            if (closestCS == null)
                err = "No cross section is found at " + x + " mm.";
            return closestCS;
        }

        /// <summary>
        /// Collects cross-section ids from both ordinary and transverse bulkhead extents, so the
        /// new id is unique across both lists.
        /// </summary>
        public string GetUniqueScantlingScriptId()
        {
            var uniqueIDList = new List<string>();
            foreach (MCrossSectionExtent csExt in CrossSectionExtents)
            {
                foreach (MCrossSection cs in csExt.CrossSections)
                {
                    uniqueIDList.Add(cs.ScriptId);
                }
            }
            foreach (MCrossSectionExtent csExt in TransBulkheadExtents)
            {
                foreach (MCrossSection cs in csExt.CrossSections)
                {
                    uniqueIDList.Add(cs.ScriptId);
                }
            }
            return MPilotObject.GetUniqueScriptID(uniqueIDList.ToArray(), "Scantlings"); // will give Scantlings 2 if a cs exists with the name "Scantlings" ..or leave the parameter empty
        }

        /// <summary>
        /// Maps compartment ids to 3D compartments. Each 3D compartment is entered under its own id
        /// and under the id of each of its cells' 2D compartments. The first entry for an id wins,
        /// so later duplicates are ignored.
        /// </summary>
        internal Dictionary<int, MCompartment3D> csisIdComp3dDictionary()
        {
            Dictionary<int, MCompartment3D> result = new Dictionary<int, MCompartment3D>();
            foreach (MCrossSectionExtent cse in CrossSectionExtents)
            {
                foreach (MCompartment3D comp3D in cse.Compartments3D)
                {
                    if (!result.ContainsKey(comp3D.CSISCompID))
                        result.Add(comp3D.CSISCompID, comp3D);
                    foreach (MCell3D cell3D in comp3D.Cells3D)
                    {
                        if (!result.ContainsKey(cell3D.Cell2D.Compartment.CSISCompID))
                            result.Add(cell3D.Cell2D.Compartment.CSISCompID, comp3D);
                    }
                }
            }
            return result;
        }

        #endregion Standalone Properties

        /// <summary>
        /// Disposes the container contents only on explicit disposal, then lets the base class
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Empty; nothing is added to components.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
