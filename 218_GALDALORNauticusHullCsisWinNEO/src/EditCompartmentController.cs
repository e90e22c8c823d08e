using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Controller of the compartment and load editors. It keeps a temporary, flat table with one row per
    /// compartment (the columns of CCompartment, CCompAttr and CCompGeometryAttr, and those of the
    /// compartment load attributes of the current loading condition); the editors change that table, and
    /// UpdateOriginalTables writes the changed cells back into the ship's CompAndLoadsDS.
    /// </summary>
    public class EditCompartmentController : IController
    {
        private const string IdColumn = "CCompartment_Id";
        private DataTable _tempCompTable;
        // the original table each temporary column comes from
        private readonly Dictionary<string, DataTable> _sourceTables = new Dictionary<string, DataTable>();
        // the cells changed in the temporary table: compartment id and column
        private readonly List<KeyValuePair<int, string>> _changedCells = new List<KeyValuePair<int, string>>();

        private CsisShip _selectedShip;
        private GALDALOR.Nauticus.Hull.Model.Ship _shipHM;

        /// <summary>The ship whose compartments and loads are edited.</summary>
        public CsisShip SelectedShip
        {
            get => _selectedShip;
            set { _selectedShip = value; _shipHM = null; }
        }

        /// <summary>The hull model of the selected ship, built on first use.</summary>
        public GALDALOR.Nauticus.Hull.Model.Ship ShipHM
        {
            get
            {
                if (_shipHM == null)
                {
                    _shipHM = new GALDALOR.Nauticus.Hull.Model.Ship();
                    _shipHM.CsisShip = _selectedShip;
                    _shipHM.Init();
                }
                return _shipHM;
            }
        }

        /// <summary>A dry cargo ship whose class notations give it a long centre cargo hold.</summary>
        public bool IsDryCargoMultiPurposeVesselWithLongCargoHold
        {
            get
            {
                bool isLongCentreCargoHold = _selectedShip?.ShipData.CVesselClassNotationsAttr.IsmLongCentreCargoHoldNull() == false &&
                                             _selectedShip.ShipData.CVesselClassNotationsAttr.mLongCentreCargoHold;
                return isLongCentreCargoHold && ShipHM.ApplicableRules?.IsDryCargo == true;
            }
        }

        /// <summary>The ship whose compartments and loads are edited.</summary>
        public CsisShip Ship
        {
            get => SelectedShip;
            set => SelectedShip = value;
        }

        private ShipDataDS.CVesselClassNotationsAttr Notations => SelectedShip.ShipData.CVesselClassNotationsAttr;

        /// <summary>The ship's rule category code (see RuleCategories).</summary>
        public int RuleCategory => Notations.IsmRuleCategoryNull() ? 0 : Notations.mRuleCategory;

        /// <summary>The ship's bulk carrier notation code (mBulkCarrier), 0 for none.</summary>
        public int ClassNotationBulkCarrier => Notations.IsmBulkCarrierNull() ? 0 : Notations.mBulkCarrier;

        public bool ClassNotationCSRCombinationCarrier => !Notations.IsmCombinationCarrierNull() && Notations.mCombinationCarrier;

        public bool ClassNotationContainerCarrier => !Notations.IsmContainerNull() && Notations.mContainer;

        public bool ClassNotationLiquefiedGasTanker => !Notations.IsmTankerNull() && Notations.mTanker == (int)Tankers.Types.LiquefiedGas;

        public bool IsDryCargoShip => SelectedShip.ShipData.IsDryCargo();

        /// <summary>The compartments are modelled on one side and mirrored to the other.</summary>
        public bool IsSymmetricModel => IsSymmetricCompartments;

        /// <summary>The host's dialogs for the heavy unit loads' supports and accelerations, and for the hull girder curves.</summary>
        public IHeavyUnitLoadSupportPoints HeavyUnitLoadSupportPointsDialog { get; set; }
        public IHeavyUnitLoadAcceleration HeavyUnitLoadAccelerationDialog { get; set; }
        public IHullGirderLoadSelector HullGirderLoadsDialogue { get; set; }

        public IHullGirderLoadSelector GetNewHullGirderLoadsDialogue() => HullGirderLoadsDialogue;

        /// <summary>The tank plan's view case, whose pens colour the load types; none without a tank plan.</summary>
        public TankplanViewCase CurrentTankplanViewCase { get; set; }

        /// <summary>Raised when the editor selects compartments in the cross-section model.</summary>
        public event EventHandler<CompartmentSelectedEventArgs> CsisCompSelected;

        /// <summary>Tells CsisCompSelected the compartments selected in the cross-section model.</summary>
        public void RaiseCsisCompartmentSelected(object sender)
        {
            var ids = CrossSectionComponent?.Commands.SelectedObjects.Where(s => s.Filter == EnumSelectType.Compartment).Select(s => s.Selected.ToString()).ToList();
            CsisCompSelected?.Invoke(sender, new CompartmentSelectedEventArgs(ids ?? new List<string>()));
        }

        /// <summary>Tells the cross-section model's views that the load tables changed, so they check the loads again.</summary>
        public void ValidateLoads()
        {
            CrossSectionComponent?.Commands.NotifyTableInfoChanged();
        }

        /// <summary>
        /// The fe factors of the fatigue loading conditions follow the ship's trading pattern: isUpdated tells
        /// whether there are fatigue conditions whose factors the new pattern changes.
        /// </summary>
        public void UpdateFatigueFeFactor(out bool isUpdated)
        {
            isUpdated = DataSet.CLoadConditionTable.Any(lc => lc.RowState != DataRowState.Deleted && !lc.IsmTypeNull() && lc.mType == (int)GALDALOR.Nauticus.Hull.CsisModel.Enums.ConditionTypeEnum.Fatigue);
            if (isUpdated)
                ValidateLoads();
        }

        /// <summary>A compartment that mirrors one on the other side of a symmetric cross-section model.</summary>
        public bool IsStarboardSideCompartment(CompAndLoadsDS.CCompartment comp)
        {
            return CrossSectionComponent?.CrossSectionExtents != null &&
                   CrossSectionComponent.CrossSectionExtents.Cast<MCrossSectionExtent>().SelectMany(e => e.CrossSections.Cast<MCrossSection>())
                       .SelectMany(s => s.Compartments.Cast<GALDALOR.Obrezo.Hull.CrossSection.MCompartment>())
                       .Any(c => c.CSISCompID == comp.CCompartment_Id && c.IsMirrorObject);
        }

        public string SelectedVesselId => SelectedShip?.VesselID;

        /// <summary>The cross-section model of the ship; it tells which compartments mirror each other.</summary>
        public CrossSectionComponent CrossSectionComponent { get; set; }

        /// <summary>The loading condition whose compartment loads fill the load attribute columns.</summary>
        public CompAndLoadsDS.CLoadCondition CurrentLoadCondition { get; set; }

        /// <summary>The cross-section component already holds the ship's model: BeforeEnter does not load it.</summary>
        public bool SkipLoadCSComponent { get; set; }

        /// <summary>The folder of the FE analysis the editor serves.</summary>
        public string NEOAnalaysisPath { get; set; }

        /// <summary>The FE model's aft and forward target bulkheads (mm) from the general settings.</summary>
        public double AftTargetBhdFromGeneralSettings { get; set; }
        public double FwdTargetBhdFromGeneralSettings { get; set; }

        /// <summary>Whether the ship's geometry parts and compartments are modelled on one side only and mirrored.</summary>
        public bool IsSymmetricGeometryParts { get; set; }
        public bool IsSymmetricCompartments { get; set; }

        private CompAndLoadsDS DataSet => SelectedShip.CompAndLoads.DataSet;

        /// <summary>
        /// Prepares the editing: loads the ship's cross-section model (unless SkipLoadCSComponent) and
        /// builds the temporary compartment table. Refuses without a ship.
        /// </summary>
        public bool BeforeEnter()
        {
            if (SelectedShip?.CompAndLoads == null)
                return false;
            if (!SkipLoadCSComponent)
            {
                if (CrossSectionComponent == null)
                    CrossSectionComponent = new CrossSectionComponent { Ship = SelectedShip };
                CrossSectionComponent.LoadCrossectionExtents();
            }
            CreateTemporaryCompartmentTable();
            AddCompLoadLinkColumns();
            return true;
        }

        /// <summary>
        /// The compartment load grid shows a load attribute row with its loading condition (LoadConditionID, its
        /// C_OID; LoadConditionLC, its name) and its compartment (CompartmentName): computed columns through the
        /// load, which the dataset does not store.
        /// </summary>
        public void AddCompLoadLinkColumns()
        {
            DataTable loads = DataSet.CCompLoadTable, attrs = DataSet.CCompLoadAttrTable;
            if (attrs.Columns.Contains("LoadConditionID"))
                return;
            DataSet.Relations.Add("CCompartment_CCompLoad", DataSet.CCompartmentTable.Columns["C_OID"], loads.Columns["rCompartment"], false);
            loads.Columns.Add("LoadConditionID", typeof(string), "Parent(CLoadCondition_CCompLoad).C_OID");
            loads.Columns.Add("LoadConditionLC", typeof(string), "Parent(CLoadCondition_CCompLoad).mName");
            loads.Columns.Add("CompartmentName", typeof(string), "Parent(CCompartment_CCompLoad).mName");
            foreach (string column in new[] { "LoadConditionID", "LoadConditionLC", "CompartmentName" })
                attrs.Columns.Add(column, typeof(string), "Parent(CCompLoad_CCompLoadAttr)." + column);
        }

        /// <summary>The CSIS id of the compartment the host had selected; it is selected again once the tool is entered.</summary>
        public string SelectedCompartmentId { get; set; }

        /// <summary>After the tool is entered, the compartment the host had selected is the cross-section model's selection.</summary>
        public void AfterEnter()
        {
            int id;
            if (CrossSectionComponent == null || !int.TryParse(SelectedCompartmentId, out id))
                return;
            CrossSectionComponent.Commands.SelectedObjects.Clear();
            CrossSectionComponent.Commands.AddSelected(id, EnumSelectType.Compartment);
        }

        /// <summary>Ends the editing: the temporary table and the changes not written back are dropped.</summary>
        public void Leave()
        {
            _tempCompTable = null;
            _changedCells.Clear();
        }

        /// <summary>The folder of the selected vessel.</summary>
        public string GetRootDirectory()
        {
            return HullPath.VesselDir(SelectedVesselId);
        }

        /// <summary>The folder the FE tools keep their settings in: Setup in the FE analysis folder, else in the vessel's folder.</summary>
        public string GetSetupDirectory()
        {
            return System.IO.Path.Combine(string.IsNullOrEmpty(NEOAnalaysisPath) ? GetRootDirectory() : NEOAnalaysisPath, "Setup");
        }

        /// <summary>Creates the FE analysis folder and its settings folder where missing.</summary>
        public void InitializeFEActivityDirectories()
        {
            System.IO.Directory.CreateDirectory(GetSetupDirectory());
        }

        /// <summary>Builds the temporary table's columns from the compartment tables and fills it.</summary>
        public void CreateTemporaryCompartmentTable()
        {
            _tempCompTable = new DataTable("TempCompartments");
            _sourceTables.Clear();
            _changedCells.Clear();
            AddColumns(DataSet.CCompartmentTable);
            AddColumns(DataSet.CCompAttrTable);
            AddColumns(DataSet.CCompGeometryAttrTable);
            _tempCompTable.PrimaryKey = new[] { _tempCompTable.Columns[IdColumn] };
            UpdateTempCompDataTable();
        }

        public DataTable GetTemporaryCompartmentTable()
        {
            return _tempCompTable;
        }

        /// <summary>Refills the temporary table from the original tables; changes not yet written back are lost.</summary>
        public void UpdateTempCompDataTable()
        {
            _tempCompTable.Rows.Clear();
            _changedCells.Clear();
            foreach (CompAndLoadsDS.CCompartment comp in DataSet.CCompartmentTable)
            {
                if (comp.RowState == DataRowState.Deleted || comp.RowState == DataRowState.Detached)
                    continue;
                DataRow row = _tempCompTable.NewRow();
                foreach (DataColumn col in _tempCompTable.Columns)
                {
                    DataRow source = SourceRow(comp, _sourceTables[col.ColumnName], false);
                    row[col] = source == null ? DBNull.Value : source[col.ColumnName];
                }
                _tempCompTable.Rows.Add(row);
            }
            _tempCompTable.AcceptChanges();
        }

        /// <summary>
        /// Adds the columns of the compartment load attributes to the temporary table (once) and fills them
        /// from the loads of the current loading condition; compartments without a load there get empty cells.
        /// </summary>
        public void UpdateTemporaryCompLoadAttrColumns()
        {
            // the temporary table stands only while the editor is entered: outside it there is nothing to refresh
            if (_tempCompTable == null)
                return;
            DataTable attrTable = DataSet.CCompLoadAttrTable;
            AddColumns(attrTable);
            foreach (DataRow row in _tempCompTable.Rows)
            {
                CompAndLoadsDS.CCompartment comp = DataSet.CCompartmentTable.FindByCCompartment_Id((int)row[IdColumn]);
                DataRow attr = comp == null ? null : SourceRow(comp, attrTable, false);
                foreach (KeyValuePair<string, DataTable> column in _sourceTables)
                    if (column.Value == attrTable)
                        row[column.Key] = attr == null ? DBNull.Value : attr[column.Key];
            }
            _tempCompTable.AcceptChanges();
        }

        /// <summary>
        /// Takes the value the editor put in a temporary row's column as a change of the compartment, and
        /// gives the compartment's mirror (the same compartment on the other side of a symmetric section)
        /// the same value.
        /// </summary>
        public void SetTemporaryAttribute(CompAndLoadsDS.CCompartment comp, DataRow row, string columnName)
        {
            _changedCells.Add(new KeyValuePair<int, string>(comp.CCompartment_Id, columnName));
            int mirrorId = MirrorCompartmentId(comp.CCompartment_Id);
            if (mirrorId < 0)
                return;
            DataRow mirrorRow = _tempCompTable.Rows.Find(mirrorId);
            if (mirrorRow == null)
                return;
            mirrorRow[columnName] = row[columnName];
            _changedCells.Add(new KeyValuePair<int, string>(mirrorId, columnName));
        }

        /// <summary>Writes the changed cells of the temporary table into the original tables.</summary>
        public void UpdateOriginalTables()
        {
            foreach (KeyValuePair<int, string> cell in _changedCells)
            {
                DataRow row = _tempCompTable.Rows.Find(cell.Key);
                CompAndLoadsDS.CCompartment comp = DataSet.CCompartmentTable.FindByCCompartment_Id(cell.Key);
                if (row == null || comp == null)
                    continue;
                DataRow target = SourceRow(comp, _sourceTables[cell.Value], true);
                if (target != null && !Equals(target[cell.Value], row[cell.Value]))
                    target[cell.Value] = row[cell.Value];
            }
            _changedCells.Clear();
            _tempCompTable.AcceptChanges();
        }

        private void AddColumns(DataTable table)
        {
            foreach (DataColumn col in table.Columns)
            {
                if (_tempCompTable.Columns.Contains(col.ColumnName) || col.Expression != "")
                    continue;
                _tempCompTable.Columns.Add(col.ColumnName, col.DataType);
                _sourceTables[col.ColumnName] = table;
            }
        }

        // the row of the table that belongs to the compartment: the compartment itself, its attribute rows,
        // or the attributes of its load in the current loading condition
        private DataRow SourceRow(CompAndLoadsDS.CCompartment comp, DataTable table, bool create)
        {
            if (table == DataSet.CCompartmentTable)
                return comp;
            if (table == DataSet.CCompAttrTable)
            {
                CompAndLoadsDS.CCompAttr attr = comp.GetCCompAttrRows().FirstOrDefault();
                if (attr == null && create)
                    attr = CompartmentsDSF.NewCCompAttr(comp);
                return attr;
            }
            if (table == DataSet.CCompGeometryAttrTable)
            {
                CompAndLoadsDS.CCompGeometryAttr attr = comp.GetCCompGeometryAttrRows().FirstOrDefault();
                if (attr == null && create)
                    attr = CompartmentsDSF.NewCCompGeometryAttr(comp);
                return attr;
            }
            if (CurrentLoadCondition == null || comp.IsC_OIDNull())
                return null;
            CompAndLoadsDS.CCompLoad load = CurrentLoadCondition.GetCCompLoadRows().FirstOrDefault(l => !l.IsrCompartmentNull() && l.rCompartment == comp.C_OID);
            return load == null ? null : CompartmentLoadsDSF.CCompLoadAttr(load, create);
        }

        /// <summary>The position (mm) of a frame number ("#12") in the ship's frame table.</summary>
        public double PosOfFrameNo(string frameNo)
        {
            return csisFrameTableDSF.FrameNoToMM(Ship.FrameTable.CFrametable, frameNo);
        }

        /// <summary>The frame number ("#12", "#12.5") at a position (mm) in the ship's frame table.</summary>
        public string FrameNoOfPos(double posIn_mm)
        {
            string frameNo = "#" + csisFrameTableDSF.GetFrameNoAtPos(Ship.FrameTable.CFrametable, Ship.FrameTable.CFrametable.GetCFrameSectionRows(), posIn_mm);
            return frameNo.EndsWith(".000") ? frameNo.Replace(".000", "") : frameNo;
        }

        // the CSIS id of the compartment that mirrors the given one in the cross-section model, or -1
        private int MirrorCompartmentId(int compId)
        {
            if (CrossSectionComponent?.CrossSectionExtents == null)
                return -1;
            foreach (MCrossSectionExtent extent in CrossSectionComponent.CrossSectionExtents)
                foreach (MCrossSection section in extent.CrossSections)
                    foreach (GALDALOR.Obrezo.Hull.CrossSection.MCompartment comp in section.Compartments)
                        if (comp.CSISCompID == compId && comp.mirrorCSISCompID > 0 && comp.mirrorCSISCompID != compId)
                            return comp.mirrorCSISCompID;
            return -1;
        }

        /// <summary>The ship's dry cargo strength notation (HC(A), HC(B) ...); the FE bulk dialogs pick the class notation from it.</summary>
        public GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoStrengthNotations.Types DryCargoStrengthNotation => SelectedShip.ShipData.GetDryCargoStrength();

        /// <summary>The ore carrier notation is set.</summary>
        public bool ClassNotationOreCarrier => !Notations.IsmOreNull() && Notations.mOre;

        /// <summary>The society's IACS-harmonised rules apply (the FE editor then shows displacement and water plane area).</summary>
        public bool IsIACS => ShipHM.ApplicableRules?.IsMelvenix_IACS == true;

        /// <summary>The FE analysis model is a bulk data (.bdf) file, not a GeniE model; set by the host with the analysis.</summary>
        public bool IsBdf { get; set; }

        /// <summary>The workspace's message window the FE tools report to; set by the host, may be null.</summary>
        public GALDALOR.Common.IPluginWorkspaceMessageWindow MessageWindow { get; set; }
    }
}
