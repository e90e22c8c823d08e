/*
 * Backs a WPF input view for a layered composite panel with inner plies, a core and outer plies.
 * It turns the model's RulesData into grouped DataEntry rows and keeps combo-box objects in step
 * with the integer codes and names stored in the model. It sends edits back through Refresh for
 * recalculation. DoInit sets the order: it first rebuilds the combo objects from stored data, then
 * loads CSIS data, builds the property list and finally makes sure the core table has a row.
 * Selection changes in the inner and outer ply grids, and changes of any property ending in
 * SelectedEntry, each call Refresh with the grid or property name.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using static GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model.RulesData;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    public class RuYachtPt3Ch5Sect6PanelBendingViewModel : RulesBaseViewModel<RuYachtPt3Ch5Sect6PanelBendingModel>
    {
        /// <summary>
        /// Loaded once from a pack URI and shared by every instance; the "HexagonalCellsImage"
        /// entry in the Panel dimensions group binds to it through the instance property below.
        /// </summary>
        private static readonly BitmapImage BitmapHexagonalCells = new BitmapImage(new System.Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RulesPlugin;component/Resources/Images/HexagonalCells.png"));
        
        /// <summary>
        /// Last real rows picked in the three layer grids; the public SelectedEntry properties
        /// decide which incoming values are stored here.
        /// </summary>
        private object _innerSelectedEntry;
        private object _coreSelectedEntry;
        private object _outerSelectedEntry;
        /// <summary>
        /// Combo-box objects for core direction and boundary condition; the model itself stores
        /// only their enum values as ints, and the matching properties copy each new choice back.
        /// </summary>
        private RuYachtDirectionTypeClass _ruYacht_Coredirection;
        private BoundaryConditionTypeClass _boundaryCondition;

        /// <summary>
        /// Selection messages for any other object type are ignored, so this view model is only
        /// re-initialized for a model of its own type.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RuYachtPt3Ch5Sect6PanelBendingModel)
            {
                Init(selMessage.Selected as RuYachtPt3Ch5Sect6PanelBendingModel);
            }
        }

        /// <summary>
        /// Reacts to row selection only in the grids named InnerLayerTable and OuterLayerTable,
        /// passing the grid name to Refresh; the core grid and others go straight to the base
        /// handler.
        /// </summary>
        public override void TableSelectionChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            GenericThemedDataGrid thisControl = sender as GenericThemedDataGrid;

            if (thisControl.Items.Count >= 0)
            {
                // True when the only change is that the DataGrid's blank new-row line became
                // selected with nothing deselected. For example, first clicking the new-row line
                // gives AddedItems = [placeholder] and RemovedItems = [], so this is true. Moving
                // from a real row to that line has one removed item, so this is false.
                bool isNewRowsPlaceholder = ((routedEventArgs as SelectionChangedEventArgs).AddedItems.Count == 1 &&
                                              (routedEventArgs as SelectionChangedEventArgs).RemovedItems.Count == 0 &&
                                              (routedEventArgs as SelectionChangedEventArgs).AddedItems[0] == CollectionView.NewItemPlaceholder);
                
                if (thisControl.Name == "InnerLayerTable" || thisControl.Name == "OuterLayerTable")
                {
                    if (thisControl.SelectedItem != null)
                    {
                        // Refreshes for a real ply row, or for any change that is not the bare
                        // placeholder case; a first click on the new-row line alone, whose
                        // selected item is not a PlyLayer, triggers no recalculation.
                        if (thisControl.SelectedItem is PlyLayer || !isNewRowsPlaceholder)
                        {
                            Refresh(thisControl.Name);
                        }
                    }
                }
            }
            // Runs for every grid, whether or not a refresh happened above.
            base.TableSelectionChanged(sender, routedEventArgs);
        }

        /// <summary>
        /// The order matters. The combo objects must be rebuilt from stored names and codes before
        /// GeneratePropertyList binds entries to them. The core table gets its default row only
        /// after the list exists. ChartData is replaced on every init, so chart content does not
        /// carry over between models.
        /// </summary>
        protected override void DoInit()
        {
            ChartData = new XYChartData();
            UpdateModelViewDependingOnData();
            RulesData.GetCsisData();
            GeneratePropertyList();
            GenerateCoreTableData();
            base.DoInit();
        }

        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matches InnerSelectedEntry, CoreSelectedEntry and OuterSelectedEntry, the names the
            // three table entries use as TableSelectedItem; renaming one of those properties drops
            // it from this refresh path.
            if (e.PropertyName.EndsWith("SelectedEntry"))
            {
                Refresh(e.PropertyName);
            }
        }

        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            // RulesData.Refresh reports whether anything changed. Only then is PropertyList
            // re-announced to the view, and only then, if validation is switched on, are errors
            // matched for the same property.
            if (RulesData.Refresh(thisModel, propertyName))
            {
                RaisePropertyChanged("PropertyList");

                if(RulesData.IsPerformValidation) ErrorMatching(RulesData, propertyName);
            }
        }

        private void GenerateGeneralShipDataList()
        {
            RulesData.RulesGeneralShipDataList.Clear();
        }

        private void GenerateCoreTableData()
        {
            // Ensures the core grid, which is not interactive so users cannot add rows, always
            // shows at least one CoreLayer to edit; an existing row is left alone.
            if (RulesData.CoreLayerTable.Count == 0)
            {
                RulesData.CoreLayerTable.Add(new CoreLayer());
            }
        }

        protected override string CreateItemList()
        {
            // Semicolon-separated pairs of display label and RulesData member, such as
            // "L->mScantLen" or "RSA->mRSA", placed in front of whatever the base class supplies.
            return ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0;n->mN_years;Delta->mDelta;TH->mRuYacht_TH;GZ->mGZ;RSA->mRSA" +
                base.CreateItemList();
        }

        protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelDataPropertyChanged(sender, e);
        }
        protected override bool GeneratePropertyList()
        {
            // When the base refuses to build the list, no groups are added, but ActualItemList is
            // still set so it matches the success path.
            if (!base.GeneratePropertyList())
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }
            DataEntry tempDataEntry;
            
            // Panel dimensions
            ItemGroup itemGroup = new ItemGroup() { GroupHeader = "Panel dimensions" };
            // Placed in the right-hand column of the group and kept out of reports; the Image
            // string is the name of the view model property that holds the bitmap.
            itemGroup.ItemsCollectionRight.Add(new DataEntry() { Image = "HexagonalCellsImage", Reportable = false});
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_CompositeSy") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_CompositeSx") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            // Binds to the RuYacht_CoreDirection property rather than a RulesData field. Items
            // come from the type's static list, matched by Name, and AutoPropertyChangeRefresh
            // names the model field that the property setter writes.
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RuYacht_CoreDirection") { PropertyType = DataEntry.EPropertyType.ComboBox, ComboBoxItemsSource = "RuYacht_CoreDirection.RuYachtDirectionTypeList", ComboBoxSelectedValuePath = "Name", ComboBoxDisplayMemberPath = "Name", Tooltip = "RuYacht_CoreDirection.Name", TooltipKind = DataEntry.ETooltipKind.TextBinding, AutoPropertyChangeRefresh = "mRuYacht_CoreDirection"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            // Follows the same pattern as core direction: the combo binds to the BoundaryCondition
            // object and the setter stores the enum value in mBoundaryCondition.
            tempDataEntry = new DataEntry(Resources.ResourceManager, "BoundaryCondition") { PropertyType = DataEntry.EPropertyType.ComboBox, ComboBoxItemsSource = "BoundaryCondition.BoundaryConditionTypeList", ComboBoxSelectedValuePath = "Name", ComboBoxDisplayMemberPath = "Name", Tooltip = "BoundaryCondition.Name", TooltipKind = DataEntry.ETooltipKind.TextBinding, AutoPropertyChangeRefresh = "mBoundaryCondition"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mCurvature") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mPDesign") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            
            PropertyList.Add(itemGroup);

            // Composite definitions
            itemGroup = new ItemGroup() { GroupHeader = "Composite definitions (strain and stress calculated at outer skin of ply)" };
            // NumberOfChilds is 7 and exactly seven column entries follow: ply name, number of
            // plies, orientation, ply thickness, total thickness, strain and stress. Keep the
            // count in step with the columns when editing. The selected row is bound to
            // OuterSelectedEntry.
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.OuterLayerTable") { NumberOfChilds = 7, PropertyType = DataEntry.EPropertyType.Table, TableSelectedItem = "OuterSelectedEntry", TableRefreshOnLostFocus = true, TableIsInteractive = true };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            // Column bound to the per-row PlyNameForComboBox object that
            // UpdateModelViewDependingOnData restores from the stored PlyName.
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyNameForComboBox") { PropertyType = DataEntry.EPropertyType.ComboBox, ComboBoxItemsSource = "PlyNameForComboBox.RuYachtPlyNameList", ComboBoxSelectedValuePath = "Name", ComboBoxDisplayMemberPath = "Name", Tooltip = "PlyNameForComboBox.Name", TooltipKind = DataEntry.ETooltipKind.TextBinding, TableColumnWidth = 100L};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            // One of the two editable numeric columns in a ply row, next to the combos; the four
            // columns after it are read-only results.
            tempDataEntry = new DataEntry(Resources.ResourceManager, "NoOfPlies") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 120L, AutoPropertyChangeRefresh = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "OrientationForComboBox") { PropertyType = DataEntry.EPropertyType.ComboBox, ComboBoxItemsSource = "OrientationForComboBox.RuYachtOrientationTypeList", ComboBoxSelectedValuePath = "Name", ComboBoxDisplayMemberPath = "Name", Tooltip = "OrientationForComboBox.Name", TooltipKind = DataEntry.ETooltipKind.TextBinding, TableColumnWidth = 100L};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyThickness") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyTotalThickness") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyStrain") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyStress") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            
            // The core grid has four columns and is not interactive, unlike the two ply grids;
            // only its name combo and thickness are editable, while both shear strengths are
            // read-only.
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.CoreLayerTable") { NumberOfChilds = 4, PropertyType = DataEntry.EPropertyType.Table, TableSelectedItem = "CoreSelectedEntry", TableRefreshOnLostFocus = true, TableIsInteractive = false };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "CoreNameForComboBox") { PropertyType = DataEntry.EPropertyType.ComboBox, ComboBoxItemsSource = "CoreNameForComboBox.RuYachtCoreNameList", ComboBoxSelectedValuePath = "Name", ComboBoxDisplayMemberPath = "Name", Tooltip = "CoreNameForComboBox.Name", TooltipKind = DataEntry.ETooltipKind.TextBinding, TableColumnWidth = 200L};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "CoreThickness") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 120L, AutoPropertyChangeRefresh = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "ShearStrengthL") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 200L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "ShearStrengthT") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 200L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);

            // Repeats the outer ply column set exactly, with the selection bound to
            // InnerSelectedEntry instead; a change to one ply column layout should be made in both
            // places.
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.InnerLayerTable") { NumberOfChilds = 7, PropertyType = DataEntry.EPropertyType.Table, TableSelectedItem = "InnerSelectedEntry", TableRefreshOnLostFocus = true, TableIsInteractive = true };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyNameForComboBox") { PropertyType = DataEntry.EPropertyType.ComboBox, ComboBoxItemsSource = "PlyNameForComboBox.RuYachtPlyNameList", ComboBoxSelectedValuePath = "Name", ComboBoxDisplayMemberPath = "Name", Tooltip = "PlyNameForComboBox.Name", TooltipKind = DataEntry.ETooltipKind.TextBinding, TableColumnWidth = 100L};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "NoOfPlies") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 120L, AutoPropertyChangeRefresh = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "OrientationForComboBox") { PropertyType = DataEntry.EPropertyType.ComboBox, ComboBoxItemsSource = "OrientationForComboBox.RuYachtOrientationTypeList", ComboBoxSelectedValuePath = "Name", ComboBoxDisplayMemberPath = "Name", Tooltip = "OrientationForComboBox.Name", TooltipKind = DataEntry.ETooltipKind.TextBinding, TableColumnWidth = 100L};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyThickness") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyTotalThickness") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyStrain") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "PlyStress") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 100L, IsReadOnly = "true"};
            itemGroup.ItemsCollection.Add(tempDataEntry);
            PropertyList.Add(itemGroup);

            // sectional loads
            itemGroup = new ItemGroup() { GroupHeader = "Sectional Loads" };
            // Results only; all three sectional load values are read-only and are filled in by
            // RulesData after a refresh.
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_Mbmax") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_Fqmax") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_Fqmax2nd") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            PropertyList.Add(itemGroup);

            // RUYACHT Elements
            itemGroup = new ItemGroup() { GroupHeader = "Panel facts" };
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRplateRelative") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRplateRc") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_CompositePlateField") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mAspectRatio") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mAspectRatioCorrected") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            // Shown with the combo-box editor but read-only, so it displays the computed flag
            // without letting the user change it.
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mIsTransverseGlobalLoadAbsorption") { PropertyType = DataEntry.EPropertyType.ComboBox, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_CompositeBeta1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_CompositeBeta2") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_CompositeAlpha") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_CompositeGamma1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_CompositeGamma2") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_Emean") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            
            PropertyList.Add(itemGroup);

            // Rule output message
            itemGroup = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };
            tempDataEntry = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages") { PropertyType = DataEntry.EPropertyType.Comment, IsReadOnly = "true" };
            itemGroup.ItemsCollection.Add(tempDataEntry);
            PropertyList.Add(itemGroup);
            
            // Set only after all groups are built, on the success path.
            RulesData.ActualItemList = CreateItemList();
            return true;
        }

        /// <summary>
        /// The parameterless form leaves the model unset until a matching selection message reaches
        /// DoSelectionChanged and calls Init.
        /// </summary>
        public RuYachtPt3Ch5Sect6PanelBendingViewModel() { }
        public RuYachtPt3Ch5Sect6PanelBendingViewModel(RuYachtPt3Ch5Sect6PanelBendingModel model) { Init(model); }

        public BitmapImage HexagonalCellsImage { get; private set; } = BitmapHexagonalCells;

        /// <summary>
        /// Returns DependencyProperty.UnsetValue instead of null, so a binding sees "no value"
        /// before any row was picked.
        /// </summary>
        public object InnerSelectedEntry
        {
            get { return _innerSelectedEntry ?? DependencyProperty.UnsetValue; }
            set
            {
                // A null or new-row placeholder is not stored, so the last real ply row stays
                // current, but the change is still raised so the bound grid re-reads the kept
                // selection.
                if (_innerSelectedEntry != value)
                {
                    if ((value != CollectionView.NewItemPlaceholder) && (value != null))
                    {
                        _innerSelectedEntry = value;
                    }
                    RaisePropertyChanged("InnerSelectedEntry");
                }
            }
        }

        public object CoreSelectedEntry
        {
            get { return _coreSelectedEntry ?? DependencyProperty.UnsetValue; }
            set
            {
                // Unlike the ply grids, null is accepted here and clears the core selection; only
                // the placeholder is rejected.
                if (_coreSelectedEntry != value)
                {
                    if (value != CollectionView.NewItemPlaceholder)
                    {
                        _coreSelectedEntry = value;
                    }
                    RaisePropertyChanged("CoreSelectedEntry");
                }
            }
        }

        public object OuterSelectedEntry
        {
            get { return _outerSelectedEntry ?? DependencyProperty.UnsetValue; }
            set
            {
                // Same filtering as the inner setter, but the notification is raised on every set,
                // even when the value is unchanged.
                if (_outerSelectedEntry != value)
                {
                    if ((value != CollectionView.NewItemPlaceholder) && (value != null))
                    {
                        _outerSelectedEntry = value;
                    }
                }
                RaisePropertyChanged("OuterSelectedEntry");
            }
        }

        /// <summary>
        /// Rebuilds view-side state from stored model data. The row names of all nine layer tables
        /// are captured before the name catalogues are re-initialized from PlyTable and CoreTable.
        /// They are then written back row by row, so each row keeps its old name whatever Init
        /// does. After that, the int codes are turned back into combo objects.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            List<string> coreNameList = new List<string>();
            foreach (var data in thisModel.RulesData.CoreLayerTable)
            {
                coreNameList.Add(data.CoreName);
            }
            List<string> innerPlyNameList = new List<string>();
            foreach (var data in thisModel.RulesData.InnerLayerTable)
            {
                innerPlyNameList.Add(data.PlyName);
            }
            List<string> outerPlyNameList = new List<string>();
            foreach (var data in thisModel.RulesData.OuterLayerTable)
            {
                outerPlyNameList.Add(data.PlyName);
            }
            List<string> padPlyNameList = new List<string>();
            foreach (var data in thisModel.RulesData.PadLayerTable)
            {
                padPlyNameList.Add(data.PlyName);
            }
            List<string> innerSkinPlyNameList = new List<string>();
            foreach (var data in thisModel.RulesData.InnerSkinLayerTable)
            {
                innerSkinPlyNameList.Add(data.PlyName);
            }
            List<string> outerSkinPlyNameList = new List<string>();
            foreach (var data in thisModel.RulesData.OuterSkinLayerTable)
            {
                outerSkinPlyNameList.Add(data.PlyName);
            }
            List<string> webVertikalPlyNameList = new List<string>();
            foreach (var data in thisModel.RulesData.WebsVerticalLayerTable)
            {
                webVertikalPlyNameList.Add(data.PlyName);
            }
            List<string> webBondingPlyNameList = new List<string>();
            foreach (var data in thisModel.RulesData.WebBondingLayerTable)
            {
                webBondingPlyNameList.Add(data.PlyName);
            }
            List<string> cappingPlyNameList = new List<string>();
            foreach (var data in thisModel.RulesData.CappingLayerTable)
            {
                cappingPlyNameList.Add(data.PlyName);
            }
            
            // Re-initializes the ply and core name catalogues that the name combos list, from
            // RulesData's PlyTable and CoreTable.
            RuYachtPlyNameClass.Init(RulesData.PlyTable);
            RuYachtCoreNameClass.Init(RulesData.CoreTable);

            // Restores names by position, which relies on each table still having the same rows in
            // the same order as when the names were captured.
            int i = 0;
            foreach (var data in thisModel.RulesData.CoreLayerTable)
            {
                data.CoreName = coreNameList[i];
                i++;
            }
            i = 0;
            foreach (var data in thisModel.RulesData.InnerLayerTable)
            {
                data.PlyName = innerPlyNameList[i];
                i++;
            }
            i = 0;
            foreach (var data in thisModel.RulesData.OuterLayerTable)
            {
                data.PlyName = outerPlyNameList[i];
                i++;
            }
            i = 0;
            foreach (var data in thisModel.RulesData.PadLayerTable)
            {
                data.PlyName = padPlyNameList[i];
                i++;
            }
            i = 0;
            foreach (var data in thisModel.RulesData.InnerSkinLayerTable)
            {
                data.PlyName = innerSkinPlyNameList[i];
                i++;
            }
            i = 0;
            foreach (var data in thisModel.RulesData.OuterSkinLayerTable)
            {
                data.PlyName = outerSkinPlyNameList[i];
                i++;
            }
            i = 0;
            foreach (var data in thisModel.RulesData.WebsVerticalLayerTable)
            {
                data.PlyName = webVertikalPlyNameList[i];
                i++;
            }
            i = 0;
            foreach (var data in thisModel.RulesData.WebBondingLayerTable)
            {
                data.PlyName = webBondingPlyNameList[i];
                i++;
            }
            i = 0;
            foreach (var data in thisModel.RulesData.CappingLayerTable)
            {
                data.PlyName = cappingPlyNameList[i];
                i++;
            }
            
            // Refresh Boundary condition
            foreach (BoundaryConditionTypeClass bc in BoundaryConditionTypeClass.BoundaryConditionTypeList)
            {
                if (bc.BoundaryConditionType == (BoundaryConditionTypeClass.EBoundaryConditionType)thisModel.RulesData.mBoundaryCondition)
                {
                    BoundaryCondition = bc;
                    break;
                }
            }
            foreach (RuYachtDirectionTypeClass item in RuYachtDirectionTypeClass.RuYachtDirectionTypeList)
            {
                if (item.RuYachtDirectionType == (RuYachtDirectionTypeClass.ERuYachtDirectionType)thisModel.RulesData.mRuYacht_CoreDirection)
                {
                    RuYacht_CoreDirection = item;
                    break;
                }
            }

            // Only the outer, core and inner tables get combo objects; the pad, skin, web and
            // capping tables above have just their names restored.
            foreach (PlyLayer item in thisModel.RulesData.OuterLayerTable)
            {
                foreach (RuYachtOrientationTypeClass item2 in RuYachtOrientationTypeClass.RuYachtOrientationTypeList)
                {
                    // Casts the stored int orientation to the enum and picks the matching item.
                    // With no match, OrientationForComboBox keeps whatever it held.
                    if (item2.RuYachtOrientationType == (RuYachtOrientationTypeClass.ERuYachtOrientationType)item.PlyOrientation)
                    {
                        item.OrientationForComboBox = item2;
                        break;
                    }
                }
                foreach (RuYachtPlyNameClass item2 in RuYachtPlyNameClass.RuYachtPlyNameList)
                {
                    if (item2.Name == item.PlyName)
                    {
                        item.PlyNameForComboBox = item2;
                        break;
                    }
                }
                // A stored name missing from the catalogue falls back to the first catalogue
                // entry, and to null if the catalogue is empty.
                if (item.PlyNameForComboBox == null)
                {
                    item.PlyNameForComboBox =
                        RuYachtPlyNameClass.RuYachtPlyNameList?.FirstOrDefault();
                }
            }
            foreach (CoreLayer item in thisModel.RulesData.CoreLayerTable)
            {
                foreach (RuYachtCoreNameClass item2 in RuYachtCoreNameClass.RuYachtCoreNameList)
                {
                    if (item2.Name == item.CoreName)
                    {
                        item.CoreNameForComboBox = item2;
                        break;
                    }
                }
                // Uses the same fallback for cores: an unknown CoreName gets the first core in the
                // catalogue.
                if (item.CoreNameForComboBox == null)
                {
                    item.CoreNameForComboBox =
                        RuYachtCoreNameClass.RuYachtCoreNameList?.FirstOrDefault();
                }
            }
            // Handles the inner plies exactly as the outer plies above, so orientation and name
            // are restored the same way in both grids.
            foreach (PlyLayer item in thisModel.RulesData.InnerLayerTable)
            {
                foreach (RuYachtOrientationTypeClass item2 in RuYachtOrientationTypeClass.RuYachtOrientationTypeList)
                {
                    if (item2.RuYachtOrientationType == (RuYachtOrientationTypeClass.ERuYachtOrientationType)item.PlyOrientation)
                    {
                        item.OrientationForComboBox = item2;
                        break;
                    }
                }
                foreach (RuYachtPlyNameClass item2 in RuYachtPlyNameClass.RuYachtPlyNameList)
                {
                    if (item2.Name == item.PlyName)
                    {
                        item.PlyNameForComboBox = item2;
                        break;
                    }
                }
                if (item.PlyNameForComboBox == null)
                {
                    item.PlyNameForComboBox =
                        RuYachtPlyNameClass.RuYachtPlyNameList?.FirstOrDefault();
                }
            }
        }

        public RuYachtDirectionTypeClass RuYacht_CoreDirection
        {
            get { return _ruYacht_Coredirection; }
            // Requires a non-null item, because the setter reads its enum to store the int code in
            // mRuYacht_CoreDirection for the calculation.
            set
            {
                _ruYacht_Coredirection = value;
                thisModel.RulesData.mRuYacht_CoreDirection = (int)_ruYacht_Coredirection.RuYachtDirectionType;
                RaisePropertyChanged("RuYacht_CoreDirection");
            }
        }
        public BoundaryConditionTypeClass BoundaryCondition
        {
            get { return _boundaryCondition; }
            // Also requires a non-null item; the chosen boundary condition's enum is stored as an
            // int in mBoundaryCondition.
            set
            {
                _boundaryCondition = value;
                thisModel.RulesData.mBoundaryCondition = (int)_boundaryCondition.BoundaryConditionType;
                RaisePropertyChanged("BoundaryCondition");
            }
        }
        public bool MCREnabled { get; set; }
        public bool MbEnabled { get; set; }
        /// <summary>
        /// Excluded when the model is serialized with XmlSerializer; DoInit recreates it instead.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartData ChartData { get; set; }
    }
}
