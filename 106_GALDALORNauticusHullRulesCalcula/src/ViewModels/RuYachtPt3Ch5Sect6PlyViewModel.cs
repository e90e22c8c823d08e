/*
 * Drives an editing screen made of a ply table, a layer table for the chosen ply, a read-only
 * fibre and matrix reference table and a rule message area. It keeps the chosen ply, the visible
 * LayerTable and the complete FullLayerTable in step, and ties each layer to its ply through
 * PlyIndex, the ply's row position. Grid events arrive through TableSelectionChanged and
 * CanTableDeleteRow and lead to Refresh. DoRefresh then asks RulesData.Refresh whether anything
 * changed before it raises PropertyList and runs validation. Layers hold fibre and matrix types as
 * names, and UpdateModelViewDependingOnData turns those names into the objects the combo boxes
 * bind to.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using static GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model.RulesData;
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using GALDALOR.Commons.GenericDataControl.Helpers;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    public class RuYachtPt3Ch5Sect6PlyViewModel : RulesBaseViewModel<RuYachtPt3Ch5Sect6PlyModel>
    {
        /// <summary>
        /// Backing value for SelectedEntry; null stands for no selection and is read back as
        /// DependencyProperty.UnsetValue.
        /// </summary>
        private object _selectedEntry;

        /// <summary>
        /// Only a selection message that carries this view model's own model type reinitialises it;
        /// every other selection is ignored.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RuYachtPt3Ch5Sect6PlyModel)
                Init((RuYachtPt3Ch5Sect6PlyModel)selMessage.Selected);
        }

        /// <summary>
        /// Tells the two editable grids apart by their Name, so renaming either grid in the
        /// property list stops its selections from being handled here. A selection that clears the
        /// grid, with SelectedIndex -1, does nothing.
        /// </summary>
        public override void TableSelectionChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            GALDALOR.Commons.GenericDataControl.GenericThemedDataGrid dataGrid = sender as GALDALOR.Commons.GenericDataControl.GenericThemedDataGrid;
            if (dataGrid.SelectedIndex >= 0)
            {
                if (dataGrid.Name == "PlyTable")
                {
                    // Any selected row that is not a PlyResult, such as the empty add-row, counts
                    // as no ply and gives -1.
                    int selectedPly = -1;
                    if (dataGrid.SelectedItem is PlyResult)
                    {
                        selectedPly = dataGrid.SelectedIndex;
                    }
                    else
                        selectedPly = -1;

                    // Work happens only when the ply really changes: the layer view is emptied and
                    // the combo box objects are mapped again, so that reselecting the same ply
                    // does not reset its layers.
                    if (selectedPly != RulesData.CurrentPly)
                    {
                        RulesData.CurrentPly = selectedPly;
                        RulesData.LayerTable.Clear();
                        UpdateModelViewDependingOnData();
                    }
                }
                else
                    if (dataGrid.Name == "LayerTable")
                {
                    // With no ply chosen the selection is undone at once, so no layer can be
                    // edited or created without a ply to own it.
                    if (RulesData.CurrentPly < 0)
                    {
                        dataGrid.SelectedIndex = -1;
                    }
                    else
                    if (dataGrid.SelectedItem is SingleLayer)
                    {
                        System.Windows.Controls.SelectionChangedEventArgs selArg = routedEventArgs as System.Windows.Controls.SelectionChangedEventArgs;
                        // A layer that still has PlyIndex -1 and arrives without anything being
                        // deselected is treated as a newly created row. It takes the current ply
                        // index and is added once to FullLayerTable; an existing layer only has
                        // its PlyIndex rewritten to the same ply.
                        bool bLastRow = ((dataGrid.SelectedItem as SingleLayer).PlyIndex == -1) &&
                        (selArg.AddedItems.Count >= 0) &&
                        !(selArg.RemovedItems.Count > 0);
                        (dataGrid.SelectedItem as SingleLayer).PlyIndex = RulesData.CurrentPly;
                        if (bLastRow)
                            RulesData.FullLayerTable.Add(dataGrid.SelectedItem as SingleLayer);
                    }

                    // True when the only added item is the grid's new-item placeholder, meaning
                    // the user has just stepped onto the empty row at the bottom.
                    bool delayRefresh = (routedEventArgs as System.Windows.Controls.SelectionChangedEventArgs).AddedItems.Count == 1 &&
                        (routedEventArgs as System.Windows.Controls.SelectionChangedEventArgs).RemovedItems.Count == 0 &&
                        (routedEventArgs as System.Windows.Controls.SelectionChangedEventArgs).AddedItems[0] == System.Windows.Data.CollectionView.NewItemPlaceholder;
                    if (dataGrid.SelectedItem != null)
                    {
                        // A real layer always refreshes. Any other item refreshes only when the
                        // selection is not the bare placeholder step, so the row being added is
                        // not recalculated before it holds data.
                        if ((dataGrid.SelectedItem is SingleLayer) || !delayRefresh)
                            Refresh(dataGrid.Name);
                    }
                }

            }
        }

        /// <summary>
        /// Carries side effects as well as giving an answer: whenever true is returned for a
        /// selected row, FullLayerTable has already been changed. A missing selection or an unknown
        /// grid name returns true and changes nothing.
        /// </summary>
        public override bool CanTableDeleteRow(GenericThemedDataGrid dataGrid)
        {
            bool retVal = true;
            if (dataGrid.SelectedIndex >= 0)
            {
                if (dataGrid.Name == "PlyTable")
                {
                    // A ply that still owns layers cannot be deleted, because its layers would be
                    // left pointing at a row that no longer exists.
                    if (RulesData.FullLayerTable.FirstOrDefault(p => p.PlyIndex == dataGrid.SelectedIndex) != null)
                    {
                        retVal = false;
                    }
                    else
                    {
                        // correct all plies' indexes

                        int removedPly = dataGrid.SelectedIndex;
                        // Layers of later plies move down by one so their PlyIndex matches the row
                        // positions left after the deletion. Example: plies 0, 1 and 2, deleting
                        // ply 1 (with no layers) turns each layer with PlyIndex 2 into PlyIndex 1.
                        foreach (SingleLayer layer in RulesData.FullLayerTable)
                        {
                            if (layer.PlyIndex > removedPly)
                            {
                                layer.PlyIndex--;
                            }
                        }
                    }
                }
                else if (dataGrid.Name == "LayerTable")
                {
                    // Deleting a layer row also removes that layer from the full list of all
                    // plies' layers, so it does not reappear when its ply is chosen again.
                    RulesData.FullLayerTable.Remove(dataGrid.SelectedItem as SingleLayer);
                }
            }
            return retVal;
        }
        protected override void DoInit()
        {
            // The combo box objects are mapped before GetCsisData and before the property list is
            // built, and base.DoInit comes last.
            this.ChartData = new XYChartData(null);
            UpdateModelViewDependingOnData();
            RulesData.GetCsisData();
            GeneratePropertyList();

            base.DoInit();
        }

        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedEntry triggers a recalculation here; the SelectedEntry setter raises
            // this name on every assignment.
            if (e.PropertyName == "SelectedEntry")
                Refresh(e.PropertyName);
        }

        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            // RulesData.Refresh reports whether anything changed. Only then are the grids told to
            // rebind through PropertyList, and validation runs only when
            // RulesData.IsPerformValidation is set.
            if (RulesData.Refresh(thisModel, propertyName))
            {
                RaisePropertyChanged("PropertyList");

                if (RulesData.IsPerformValidation)
                    ErrorMatching(RulesData, propertyName);
            }
        }

        /// <summary>
        /// Empties the general ship data list and adds nothing back.
        /// </summary>
        private void GenerateGeneralShipDataList()
        {
            RulesData.RulesGeneralShipDataList.Clear();
        }

        protected override string CreateItemList()
        {
            // Pairs take the form name->target and are separated by semicolons. The base class
            // list is appended directly, with no separator added here.
            return ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0;n->mN_years;Delta->mDelta;TH->mRuYacht_TH;GZ->mGZ;RSA->mRSA"
                + base.CreateItemList();
        }

        protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Only a ply table change is checked. Plies are grouped by Name, every group sharing
            // one name is kept, and the groups are flattened. The last element of the flattened
            // sequence gets an "x" appended. Example: names A, B, A, B give A, A, B, B, so the
            // second B becomes "Bx" while the two A plies keep their shared name until a later
            // notification. Only one ply is renamed per notification.
            if (e.PropertyName == "PlyTable")
            {
                var res = (from p in (sender as RulesData).PlyTable
                              group p by p.Name into g
                              where g.Count() > 1
                              select g).SelectMany(g => g);
                if (res.Count() > 1)
                    res.Last().Name += "x";
            }
            base.ModelDataPropertyChanged(sender, e);

        }

        protected override bool GeneratePropertyList()
        {
            // Without the base property list no groups are built, but ActualItemList is still set
            // before false is returned.
            if (!base.GeneratePropertyList())
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }
            DataEntry de;
            ItemGroup ig = new ItemGroup() {GroupHeader = Resources.ResourceManager.GetString("") };

            // NumberOfChilds equals the 14 column entries added after this table entry in the same
            // group, from Name to Q21_m.
            de = new DataEntry(Resources.ResourceManager, "RulesData.PlyTable")
            {
                NumberOfChilds = 14,
                TableRefreshOnLostFocus = true,
                TableIsInteractive = true,
                PropertyType = DataEntry.EPropertyType.Table
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "Name")
                { PropertyType = DataEntry.EPropertyType.Text, TableColumnWidth = 120 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Wf", "Ply") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 60 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Vf", "Ply") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 60 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Thickness", "Ply") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 60 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "E11", "Ply")
                { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "E22", "Ply")
                { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "G12", "Ply")
                { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Nue12", "Ply")
                { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 60 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "RhoSpec", "Ply") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Q11_m", "Ply") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 60 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Q12_m", "Ply") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 60 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Q22_m", "Ply") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 60 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Q33_m", "Ply") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 60 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Q21_m", "Ply") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 60 };
            ig.ItemsCollection.Add(de);
            PropertyList.Add(ig);

            ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("Layer definition of ply") };

            // Six layer columns follow. The grid's selected row is bound to SelectedEntry, and
            // editing is switched on or off through RulesData.IsLayerTableReadOnly.
            de = new DataEntry(Resources.ResourceManager, "RulesData.LayerTable")
            {
                NumberOfChilds = 6,
                TableSelectedItem = "SelectedEntry",
                TableRefreshOnLostFocus = true,
                TableIsInteractive = true,
                IsReadOnly = "RulesData.IsLayerTableReadOnly",
                PropertyType = DataEntry.EPropertyType.Table
            };
            ig.ItemsCollection.Add(de);

            // The combo box stores the chosen fibre object on the layer, matched and shown by its
            // Name. UpdateModelViewDependingOnData fills this object from the layer's FibreType
            // name.
            de = new DataEntry(Resources.ResourceManager, "FibreTypeForComboBox", "Layer")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "FibreTypeForComboBox.RuYachtFibreTypeList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "FibreTypeForComboBox.Name", TooltipKind = DataEntry.ETooltipKind.TextBinding,
                TableColumnWidth = 200
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "MatrixTypeForComboBox", "Layer")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "MatrixTypeForComboBox.RuYachtMatrixTypeList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "MatrixTypeForComboBox.Name", TooltipKind = DataEntry.ETooltipKind.TextBinding,
                TableColumnWidth = 200
            };
            ig.ItemsCollection.Add(de);

            // M_Fi, Alpha and Psi refresh as soon as their value changes, not only when the cell
            // loses focus.
            de = new DataEntry(Resources.ResourceManager, "M_Fi", "Layer") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100, AutoPropertyChangeRefresh = "true" };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "Alpha", "Layer") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100, AutoPropertyChangeRefresh = "true" };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "Psi", "Layer") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100, AutoPropertyChangeRefresh = "true" };
            ig.ItemsCollection.Add(de);

            // Layer thickness is shown but cannot be typed into.
            de = new DataEntry(Resources.ResourceManager, "Thickness", "Layer")
            { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100, IsReadOnly = "true" };
            ig.ItemsCollection.Add(de);

            PropertyList.Add(ig);
            //-------------------------fibre and matrix table----------
            ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };

            // A notice entry with no resource key, placed above the reference table.
            de = new DataEntry { PropertyType = DataEntry.EPropertyType.Notice, };
            ig.ItemsCollection.Add(de);

            // Reference data only: the table is disabled, not interactive, and each of its 7
            // columns is read-only.
            de = new DataEntry(Resources.ResourceManager, "RulesData.FibreAndMatrixTable")
            {
                NumberOfChilds = 7,
                PropertyType = DataEntry.EPropertyType.Table,
                TableIsInteractive = false,
                IsEnabled = "false"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "Name")
            { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 120 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "EGlass", "Properties") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 90 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Aramid", "Properties") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 90 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "HSCarbon", "Properties") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 90 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "HMCarbon", "Properties") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 90 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Polyester", "Properties") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 90 };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "Epoxy", "Properties") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 90 };
            ig.ItemsCollection.Add(de);

            PropertyList.Add(ig);
            //-------------------------fibre and matrix table----------

            ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };

            // The rule messages go in their own group after the reference table, under the same
            // GH_RuleInfo header.
            de = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages")
            { PropertyType = DataEntry.EPropertyType.Comment, IsReadOnly = "true" };
            ig.ItemsCollection.Add(de);
            PropertyList.Add(ig);

            RulesData.ActualItemList = CreateItemList();
            return true;
        }

        /// <summary>
        /// Leaves the view model uninitialised; Init runs later, for example through a selection
        /// message.
        /// </summary>
        public RuYachtPt3Ch5Sect6PlyViewModel()
        { }

        public RuYachtPt3Ch5Sect6PlyViewModel(RuYachtPt3Ch5Sect6PlyModel model)
        {
            Init(model);
        }

        public object SelectedEntry
        {
            // WPF bindings treat UnsetValue as having no value, so an empty selection does not
            // bind null into the grid.
            get { return this._selectedEntry ?? DependencyProperty.UnsetValue; }
            set
            {
                // The placeholder row and the current value are never stored, so stepping onto the
                // add-row keeps the previous entry. The change is still raised every time, so
                // DoPropertyChanged refreshes even when nothing was stored.
                if(this._selectedEntry != value && value != System.Windows.Data.CollectionView.NewItemPlaceholder)
                {
                    this._selectedEntry = value;
                }
                RaisePropertyChanged("SelectedEntry");
            }
        }

        protected override void UpdateModelViewDependingOnData()
        {
            // Each layer takes the first fibre and matrix type whose Name equals its stored name.
            // When no name matches, the combo box property keeps whatever it held before.
            foreach (SingleLayer layer in thisModel.RulesData.LayerTable)
            {
                foreach (RuYachtFibreTypeClass ft in RuYachtFibreTypeClass.RuYachtFibreTypeList)
                {
                    if (ft.Name == layer.FibreType)
                    {
                        layer.FibreTypeForComboBox = ft;
                        break;
                    }
                }
                foreach (RuYachtMatrixTypeClass mt in RuYachtMatrixTypeClass.RuYachtMatrixTypeList)
                {
                    if (mt.Name == layer.MatrixType)
                    {
                        layer.MatrixTypeForComboBox = mt;
                        break;
                    }
                }
            }
        }

        private RuYachtFibreTypeClass _ruYachtFibreType;
        public RuYachtFibreTypeClass RuYacht_FibreType
        {
            get { return _ruYachtFibreType; }
            // Raises the change on every assignment, even when the same value is set again.
            set
            {
                _ruYachtFibreType = value;
                RaisePropertyChanged("RuYacht_FibreType");
            }
        }

        /// <summary>
        /// MCREnabled and MbEnabled are plain auto-properties and raise no change notification, so
        /// a bound view is not told when they change.
        /// </summary>
        public bool MCREnabled { get; set; }
        public bool MbEnabled { get; set; }

        /// <summary>
        /// XmlSerializer skips this property; DoInit sets it to a new XYChartData built with a null
        /// argument.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartData ChartData { get; set; }
    }
}
