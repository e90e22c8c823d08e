/*
 * Keeps the ship model's welding defaults and welding list in step with the CSIS ship data set.
 * Property setters write through to the first CWeldingDefaults row. Assigning CsisShipData seeds
 * that row if it is missing and loads tgap, reduced weld size and yield defaults back from it.
 * Weldings added to WeldingList get CWeldings rows, removed ones get OnRemove, and each list
 * change rebuilds a static id/name selection list. Under CSR_H the tgap default is forced to 2 mm,
 * and CsisShipData must be assigned before ForceDefaultWelding is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class Weldings : WorkspaceObject
    {
        /// <summary>
        /// Resolved once in the constructor, and IsCSRH reads the current workspace through it.
        /// </summary>
        private readonly IWorkspaceService _workspaceService;

        private RelationalProperty<LengthParameter> _tgapDefault;

        private bool _reducedWeldSizeDefault;

        private RelationalList<WeldingsYieldDefault> _weldingYieldDefaults;

        public Weldings()
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        /// <summary>
        /// Returns true only when the current workspace is a PluginWorkspace whose single ShipData
        /// child has rule category CSR_H. Single throws if there are zero ShipData children or more
        /// than one.
        /// </summary>
        public bool IsCSRH()
        {

            if (_workspaceService.CurrentWorkspace is PluginWorkspace)
            {
                var res = (_workspaceService.CurrentWorkspace as PluginWorkspace).Children.OfType<ShipData>().Single();
                if (res is ShipData)
                {
                    return (res as ShipData).ApplicableRules.RuleCategory == Enums.RuleCategory.CSR_H;
                }
            }
            return false;
        }

        public LengthParameter tgapDefault
        { get {
                // Created on first read and reused afterwards.
                if (_tgapDefault == null)
                    _tgapDefault = new RelationalProperty<LengthParameter>(this, "tgapDefault", WorkspaceObject.CreateParameter<LengthParameter>);
                return _tgapDefault.Value;
            }
        }

        public string tgapDefaultExpression
        {
            get
            {
                // Under CSR_H, reading the expression also rewrites the stored value to 2 mm, so
                // this getter can change the model.
                if (IsCSRH())
                {
                    if (tgapDefault.ValueInMillimeter != 2)
                    {
                        tgapDefault.ValueInMillimeter = 2;
                    }
                }
                return tgapDefault.Expression;
            }
            set {

                // The local expression always takes the given value. Under CSR_H the data set
                // receives "2mm" instead, and without ship data or a defaults row only the local
                // value changes.
                tgapDefault.Expression = value;
                if (csisShipData != null)
                {
                    if (csisShipData.DataSet.CWeldingDefaults.Any())
                    {
                        if (IsCSRH())
                        {
                            csisShipData.DataSet.CWeldingDefaults.First().mTgap = "2mm";
                        }
                        else
                        {
                            csisShipData.DataSet.CWeldingDefaults.First().mTgap = value;
                        }
                    }
                }
            }
        }
        public bool ReducedWeldSizeDefault
        {
            get
            {
                return _reducedWeldSizeDefault;
            }
            set
            {
                // As with tgap, the new flag reaches the first CWeldingDefaults row only when ship
                // data with such a row exists.
                SetValue(ref _reducedWeldSizeDefault, value, "ReducedWeldSizeDefault");
                if (csisShipData != null)
                {
                    if (csisShipData.DataSet.CWeldingDefaults.Any())
                    {
                        csisShipData.DataSet.CWeldingDefaults.First().mReducedWeldSize = value;
                    }
                }
            }
        }

        public RelationalList<WeldingsYieldDefault> WeldingYieldDefaults
        {
            get
            {
                return _weldingYieldDefaults = _weldingYieldDefaults ?? new RelationalList<WeldingsYieldDefault>(this, "WeldingYieldDefaults", true);
            }
        }

        static CWeldingsDataTable _currentWeldingTable = null;

        CsisShipData csisShipData = null;

        [XmlIgnore] public CsisShipData CsisShipData
        {
            get
            {
                return csisShipData;
            }
            set
            {
                csisShipData = value;
                // The handler is detached before being attached again, so reassigning CsisShipData
                // does not subscribe it twice.
                WeldingList.CollectionChanged -= _weldingList_CollectionChanged;
                if (csisShipData != null)
                {
                    WeldingList.CollectionChanged += _weldingList_CollectionChanged;
                    // A missing defaults row is seeded with "2mm", no reduced weld size and yield
                    // values 305, 375 and 400, so the load below finds a row.
                    if (csisShipData.DataSet.CWeldingDefaults.Any() == false)
                    {
                        csisShipData.DataSet.CWeldingDefaults.AddCWeldingDefaultsRow("2mm", false, 305, 375, 400);
                    }
                    if (csisShipData.DataSet.CWeldingDefaults.Any())
                    {
                        var defaults = csisShipData.DataSet.CWeldingDefaults.Select() as CWeldingDefaultsRow[];
                        if (defaults.Any())
                        {
                            CWeldingDefaultsRow defaultsRow = defaults.First();

                            if (defaultsRow.IsmTgapNull() == false)
                            {
                                // tgap is set on the parameter directly, not through
                                // tgapDefaultExpression, so the row is not written back.
                                // ReducedWeldSizeDefault goes through its setter and writes the
                                // same value back to the row.
                                tgapDefault.Expression = defaultsRow.mTgap;
                            }

                            if (defaultsRow.IsmReducedWeldSizeNull() == false)
                            {
                                ReducedWeldSizeDefault = defaultsRow.mReducedWeldSize;
                            }

                            // The yield list is rebuilt from scratch, and each non-null column
                            // adds one entry with a fixed label and rule value. For example,
                            // mRehWeld235 becomes Yield "235" with WeldYieldRule 305.
                            WeldingYieldDefaults.Clear();
                            if (defaultsRow.IsmRehWeld235Null() == false)
                            {
                                WeldingYieldDefaults.Add(new WeldingsYieldDefault() { Yield = "235", WeldYieldRule = 305, WeldYield = defaultsRow.mRehWeld235, CsisShipData = csisShipData });
                            }
                            if (defaultsRow.IsmRehWeld265to355Null() == false)
                            {
                                WeldingYieldDefaults.Add(new WeldingsYieldDefault() { Yield = "265 to 355", WeldYieldRule = 375, WeldYield = defaultsRow.mRehWeld265to355, CsisShipData = csisShipData });
                            }
                            if (defaultsRow.IsmRehWeld390Null() == false)
                            {
                                WeldingYieldDefaults.Add(new WeldingsYieldDefault() { Yield = "390", WeldYieldRule = 400, WeldYield = defaultsRow.mRehWeld390, CsisShipData = csisShipData });
                            }
                        }
                    }
                }
            }
        }

        private RelationalList<Welding> _weldingList;
        /// <summary>
        /// Created on first access. The CsisShipData setter hooks its CollectionChanged so that
        /// CWeldings rows follow the list.
        /// </summary>
        public RelationalList<Welding> WeldingList { get { return _weldingList ?? (_weldingList = new RelationalList<Welding>(this, "WeldingList", true)); } }

        public static List<KeyValuePair<int, string>> WeldingSelectionList { get; private set; }

        private readonly List<string> structuralTypeList = new List<string> {
            "plate",
            "stiffener"
        };

        public List<string> StructuralTypeList
        {
            get { return structuralTypeList; }
        }

        private readonly List<string> weldingTypeList = new List<string> {
            "double cont weld"
        };

        public List<string> WeldingTypeList
        {
            get { return weldingTypeList; }
        }

        /// <summary>
        /// The as cast passes null for any child that does not implement IDataFlowSource.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            foreach (var child in GetChildren())
            {
                AddReference(child as IDataFlowSource);
            }
        }

        public void ForceDefaultWelding()
        {
            // Looks up the row with primary key 1 and, when it is absent, creates it with fixed
            // values (ReH of deposit 355, gap 2, F 1). In either case the default ends up pointing
            // at id 1.
            var welding = (CWeldingsRow)csisShipData.DataSet.CWeldings.Rows.Find(1);
            if (welding == null)
            {
                welding = (CWeldingsRow)csisShipData.DataSet.CWeldings.NewRow();
                welding.mId = 1;
                welding.mPanelName = 1;
                welding.mStructuralType = 0;
                welding.mWeldingType = 0;
                welding.mReHofDeposit = 355; 
                welding.mT_gap = 2;
                welding.mF = 1;
                welding.mLw = 0;
                welding.mS_ctr = 0;
                welding.mL_weld = 0;
                welding.mName = "Welding" + welding.mId.ToString();
                csisShipData.DataSet.CWeldings.AddCWeldingsRow(welding);
            }
            // The field is assigned directly, so the WeldingDefault setter and its SetValue call
            // are bypassed.
            weldingDefault = welding.mId;
        }

        private int weldingDefault;
        public int WeldingDefault
        {
            get { return weldingDefault; }
            set
            {
                SetValue(ref weldingDefault, value, "WeldingDefault");
            }
        }

        private void CWeldings_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            UpdateStaticWeldingSelectionList();
        }

        private void _weldingList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed Welding items are notified through OnRemove. Added ones whose dataRow is
            // still detached get a new CWeldings row built from their properties, and that row
            // replaces their dataRow.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var toBeRemoved in e.OldItems)
                {
                    if (toBeRemoved is Welding)
                    {
                        (toBeRemoved as Welding).OnRemove();
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var newItem in e.NewItems)
                {
                    if (newItem is Welding && (newItem as Welding).dataRow.RowState == DataRowState.Detached)
                    {
                        Welding newWelding = (Welding)newItem;
                        newWelding.dataRow = CsisShipData.DataSet.CWeldings.AddCWeldingsRow(newWelding.mId, newWelding.Name, newWelding.PanelName, newWelding.StructuralType, newWelding.WeldingType, newWelding.ReHofDeposit, newWelding.T_gap, newWelding.F, newWelding.Lw, newWelding.S_ctr, newWelding.L_weld);
                    }

                }
            }
            // Runs for every action, Reset, Move and Replace included.
            UpdateStaticWeldingSelectionList();
        }

        private void UpdateStaticWeldingSelectionList()
        {
            // With no ship data the static list is reset to empty.
            if (CsisShipData == null)
            {
                _currentWeldingTable = null;
                WeldingSelectionList = new List<KeyValuePair<int, string>>();
                return;
            }

            if (WeldingSelectionList == null)
            {
                WeldingSelectionList = new List<KeyValuePair<int, string>>();
            }

            _currentWeldingTable = CsisShipData.DataSet.CWeldings;

            List<KeyValuePair<int, string>> weldingSelectionList = new List<KeyValuePair<int, string>>();
            // Each entry uses the welding's mId as key and its ToString text as label, in list
            // order.
            foreach (Welding welding in _weldingList)
            {
                weldingSelectionList.Add(new KeyValuePair<int, string>(welding.mId, welding.ToString()));
            }

            WeldingSelectionList = weldingSelectionList;
        }

        public void RenumberWeldingIds()
        {
            if (csisShipData != null)
            {
                using (var undoScope = BeginUndoScope())
                {
                    // Ids first move to negatives (three weldings give -3, -2, -1) and then to 1,
                    // 2, 3, so the second pass never assigns an id another welding still holds.
                    // Both passes share one undo scope.
                    int rowId = WeldingList.Count * -1;
                    foreach (var weld in WeldingList)
                    {
                        weld.mId = rowId++;
                    }

                    rowId = 1;
                    foreach (var weld in WeldingList)
                    {
                        weld.mId = rowId++;
                    }
                    undoScope.Complete();
                }
            }
        }

        public void DeleteWelding(Welding weld)
        {
            // Null or a welding not in the list does nothing. Once CsisShipData has been assigned,
            // the removal triggers the list handler, which calls OnRemove and refreshes the
            // selection list.
            if (weld != null && _weldingList.Contains(weld))
            {
                _weldingList.Remove(weld);
            }
        }
    }
}
