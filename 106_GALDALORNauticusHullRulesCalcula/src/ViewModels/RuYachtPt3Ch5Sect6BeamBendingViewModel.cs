/*
 * Runs the input and result form for a beam bending check on a laminated beam with six ply-layer
 * tables: pad, inner skin, outer skin, vertical webs, web bonding and capping. DoInit prepares the
 * view model in a fixed order: new chart data, then combo-box items and stored names put back onto
 * every layer row, then CSIS data, then the grouped entry list the generic data control renders.
 * User edits return through DoPropertyChanged and TableSelectionChanged, and both call Refresh.
 * DoRefresh asks RulesData.Refresh to recompute and, only when that reports a change, raises
 * PropertyList and may run validation. Six selected-entry properties hold each table's current row
 * and never store the new-row placeholder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using static GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model.RulesData;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// The view model reads and writes both thisModel.RulesData and RulesData. The six layer
    /// tables, the boundary condition and the coefficient outputs are all reached through paths
    /// into that data.
    /// </summary>
    public class RuYachtPt3Ch5Sect6BeamBendingViewModel : RulesBaseViewModel<RuYachtPt3Ch5Sect6BeamBendingModel>
    {
        /// <summary>
        /// The field is static, so every instance of this view model shares one image object.
        /// BeamConnectionImage exposes it, and the Geometric properties group binds to it by that
        /// property name.
        /// </summary>
        private static readonly BitmapImage BitmapBeamConnection =
            new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RulesPlugin;component/Resources/Images/BitmapBeamConnection.png"));

        /// <summary>
        /// These fields hold the current row of each layer table, one per table. Each stays null
        /// until a real row is assigned, and its getter then returns DependencyProperty.UnsetValue
        /// instead of null.
        /// </summary>
        private object _padSelectedEntry;
        private object _innerSkinSelectedEntry;
        private object _outerSkinSelectedEntry;
        private object _websVerticalSelectedEntry;
        private object _webBondingSelectedEntry;
        private object _cappingSelectedEntry;
        /// <summary>
        /// This field is filled in UpdateModelViewDependingOnData by matching mBoundaryCondition,
        /// and it changes through the BoundaryCondition setter, which writes the choice back into
        /// the rules data.
        /// </summary>
        private BoundaryConditionTypeClass _boundaryCondition;

        /// <summary>
        /// Only a selection message whose Selected object is this page's model type reinitialises
        /// the view model. Selecting any other object leaves the current model and the entry list
        /// as they are.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RuYachtPt3Ch5Sect6BeamBendingModel)
                Init((RuYachtPt3Ch5Sect6BeamBendingModel)selMessage.Selected);
        }

        /// <summary>
        /// Handles selection changes in the data grids. For the six layer tables with a selected
        /// item, it calls Refresh with the grid name unless the change was a non-PlyLayer move into
        /// the new-row line. base.TableSelectionChanged runs afterwards for every grid, whether or
        /// not a refresh happened.
        /// </summary>
        public override void TableSelectionChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            GenericThemedDataGrid tableView = sender as GenericThemedDataGrid;
            if (tableView.Items.Count >= 0)
            {
                // newAdded is true only when the user moves into the blank new-row line and
                // nothing was deselected. Clicking from row A to row B gives AddedItems 1 and
                // RemovedItems 1, so it is false. Clicking the placeholder with nothing selected
                // gives 1, 0 and the placeholder, so it is true.
                bool newAdded =
                    (routedEventArgs as SelectionChangedEventArgs).AddedItems.Count == 1
                    && (routedEventArgs as SelectionChangedEventArgs).RemovedItems.Count == 0
                    && (routedEventArgs as SelectionChangedEventArgs).AddedItems[0] ==
                    CollectionView.NewItemPlaceholder;

                // The grid names checked here match the layer-table properties registered in
                // GeneratePropertyList (RulesData.PadLayerTable and the rest). A new layer table
                // added there needs its name here too, or selecting in it triggers no refresh.
                if ((tableView.Name == "PadLayerTable" 
                        || tableView.Name == "InnerSkinLayerTable"
                        || tableView.Name == "OuterSkinLayerTable"
                        || tableView.Name == "WebsVerticalLayerTable"
                        || tableView.Name == "WebBondingLayerTable"
                        || tableView.Name == "CappingLayerTable")
                    && null != tableView.SelectedItem)
                {
                    // The only case skipped is a placeholder move whose selected item is not a
                    // PlyLayer. The grid name, for example "CappingLayerTable", goes to Refresh as
                    // the property name, and DoRefresh hands it on to RulesData.Refresh.
                    if (tableView.SelectedItem is PlyLayer || false == newAdded)
                    {
                        Refresh(tableView.Name);
                    }
                }
            }
            base.TableSelectionChanged(sender, routedEventArgs);
        }

        /// <summary>
        /// ChartData is replaced with an empty instance on every init. The combo-box items are
        /// attached to the rows before GeneratePropertyList builds the entries, so the grids that
        /// bind to them find them already set. base.DoInit runs last, after the entry list exists.
        /// </summary>
        protected override void DoInit()
        {
            ChartData = new XYChartData();

            UpdateModelViewDependingOnData();
            RulesData.GetCsisData();
            GeneratePropertyList();
            base.DoInit();
        }

        /// <summary>
        /// Only property names ending in SelectedEntry start a recomputation, which here means the
        /// six table selection properties raised by their setters. Names such as PropertyList or
        /// BoundaryCondition are not acted on here.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.EndsWith("SelectedEntry"))
            {
                Refresh(e.PropertyName);
            }
        }

        /// <summary>
        /// base.DoRefresh runs first. RulesData.Refresh then recomputes for the given property and
        /// returns whether anything changed. On false, no notification is raised and no validation
        /// runs. On true, PropertyList is raised so bound entries reread their values, and
        /// ErrorMatching checks the data only while IsPerformValidation is set.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            if (RulesData.Refresh(thisModel, propertyName))
            {
                RaisePropertyChanged("PropertyList");
                if (RulesData.IsPerformValidation)
                {
                    ErrorMatching(this.RulesData, propertyName);
                }
            }
        }

        /// <summary>
        /// Empties RulesData.RulesGeneralShipDataList, leaving no general ship data entries in that
        /// list.
        /// </summary>
        private void GenerateGeneralShipDataList()
        {
            RulesData.RulesGeneralShipDataList.Clear();
        }

        /// <summary>
        /// Builds the semicolon-separated list of label-&gt;member pairs that GeneratePropertyList
        /// stores in RulesData.ActualItemList. In "CB-&gt;mCB", the label CB names the member mCB.
        /// The base class list is appended directly after "RSA-&gt;mRSA" with no character added
        /// between them.
        /// </summary>
        protected override string CreateItemList()
        {
            string list = ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0;n->mN_years;"
                + "Delta->mDelta;TH->mRuYacht_TH;GZ->mGZ;RSA->mRSA";
            
            list += base.CreateItemList();

            return list;
        }

        /// <summary>
        /// Passes model property changes straight to the base class. This page adds no handling of
        /// its own for them.
        /// </summary>
        protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelDataPropertyChanged(sender, e);
        }

        /// <summary>
        /// If the base class generates nothing new, only ActualItemList is refreshed and false is
        /// returned, so the groups already in PropertyList stay unchanged. Otherwise five groups
        /// are built and added in this order: Beam properties, Geometric properties, Layer
        /// definitions, Coefficients and Properties, and rule info. The method then returns true.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            if (!base.GeneratePropertyList())
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }

            /*---------------------------*/
            // Beam Particulars
            var PropEntryGeometryGroup = new ItemGroup
            {
                GroupHeader = "Beam properties"
            };
            {
                // Each entry key is a path from this view model. Keys starting with "RulesData."
                // point into the rules data, while "BoundaryCondition" below binds the view-model
                // property. AutoPropertyChangeRefresh "true" asks for a refresh when the numeric
                // value changes.
                var entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_UnsupportedL")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                // Load width is another numeric input that triggers a refresh on change. It shares
                // this group with the unsupported length, curvature and design pressure.
                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_LoadWidth")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                // Both selection and display use each item's Name. The chosen item comes back
                // through the BoundaryCondition setter, which stores its enum as an int in
                // mBoundaryCondition. This entry's AutoPropertyChangeRefresh names
                // mBoundaryCondition rather than "true", unlike the numeric entries around it.
                entry = new DataEntry(Resources.ResourceManager, "BoundaryCondition")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "BoundaryCondition.BoundaryConditionTypeList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "BoundaryCondition.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    AutoPropertyChangeRefresh = "mBoundaryCondition",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                // Curvature and the design pressure below are plain numeric inputs in the rules
                // data, and each triggers a refresh when edited.
                entry = new DataEntry(Resources.ResourceManager, "RulesData.mCurvature")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mPDesign")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            PropertyList.Add(PropEntryGeometryGroup);

            /*---------------------------*/
            // Beam Dimensions
            PropEntryGeometryGroup = new ItemGroup
            {
                GroupHeader = "Geometric properties"
            };
            // The right-hand column shows the beam connection picture through BeamConnectionImage.
            // The entry is marked not reportable and has no resource key or property type of its
            // own.
            PropEntryGeometryGroup.ItemsCollectionRight.Add(new DataEntry { Image = "BeamConnectionImage", Reportable = false });

            {
                // These five geometric dimensions are numeric inputs written into the rules data,
                // and each refreshes on change. Skin core thickness, stringer core height and
                // width, capping width and web bonding width feed the section calculation.
                var entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_SkinCoreT")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_StringerCoreH")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_StringerCoreW")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_CappingW")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_WebBondingW")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            PropertyList.Add(PropEntryGeometryGroup);

            /*---------------------------*/
            // Layer definitions
            PropEntryGeometryGroup = new ItemGroup
            {
                GroupHeader = "Layer definitions"
            };
            {
                // NumberOfChilds is 8, the number of column entries added right after this table
                // entry: name, plies, orientation, pad ply width, thickness, total thickness,
                // strain and stress. Adding or removing a column means changing this count too.
                // TableSelectedItem binds the row selection to PadSelectedEntry, whose name ending
                // triggers DoPropertyChanged.
                var entry = new DataEntry(Resources.ResourceManager,
                    "RulesData.PadLayerTable")
                {
                    NumberOfChilds = 8,
                    PropertyType = DataEntry.EPropertyType.Table,
                    TableSelectedItem = "PadSelectedEntry",
                    TableRefreshOnLostFocus = true,
                    TableIsInteractive = true,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                // The ply name column is a combo over RuYachtPlyNameList, which
                // RuYachtPlyNameClass.Init fills from RulesData.PlyTable during
                // UpdateModelViewDependingOnData. Each row's choice is held in its
                // PlyNameForComboBox.
                entry = new DataEntry(Resources.ResourceManager, "PlyNameForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "PlyNameForComboBox.RuYachtPlyNameList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "PlyNameForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                // The number of plies is the only editable numeric column apart from the pad
                // width, and it refreshes when changed. The thickness, total thickness, strain and
                // stress columns after it are read-only results.
                entry = new DataEntry(Resources.ResourceManager,
                    "NoOfPlies")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                // The orientation column picks from RuYachtOrientationTypeList.
                // UpdateModelViewDependingOnData sets each row's OrientationForComboBox to match
                // its stored PlyOrientation value.
                entry = new DataEntry(Resources.ResourceManager, "OrientationForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "OrientationForComboBox.RuYachtOrientationTypeList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "OrientationForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                // This width column exists only in the pad table, which is why the pad table has
                // eight children and the skin tables seven.
                entry = new DataEntry(Resources.ResourceManager,
                    "PadPlyWidth")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                // Ply thickness, total thickness, strain and stress are read-only outputs filled
                // by the recalculation. Only their column widths differ between tables.
                entry = new DataEntry(Resources.ResourceManager,
                    "PlyThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyTotalThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStrain")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStress")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            {
                // The inner skin table has seven columns: the pad layout without the width column,
                // and with a 200-wide thickness column. Its selection goes to
                // InnerSkinSelectedEntry.
                var entry = new DataEntry(Resources.ResourceManager,
                    "RulesData.InnerSkinLayerTable")
                {
                    NumberOfChilds = 7,
                    PropertyType = DataEntry.EPropertyType.Table,
                    TableSelectedItem = "InnerSkinSelectedEntry",
                    TableRefreshOnLostFocus = true,
                    TableIsInteractive = true,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "PlyNameForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "PlyNameForComboBox.RuYachtPlyNameList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "PlyNameForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "NoOfPlies")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "OrientationForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "OrientationForComboBox.RuYachtOrientationTypeList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "OrientationForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 200,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyTotalThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStrain")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStress")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            {
                // The outer skin table has the same seven-column layout as the inner skin, with
                // its selection bound to OuterSkinSelectedEntry.
                var entry = new DataEntry(Resources.ResourceManager,
                    "RulesData.OuterSkinLayerTable")
                {
                    NumberOfChilds = 7,
                    PropertyType = DataEntry.EPropertyType.Table,
                    TableSelectedItem = "OuterSkinSelectedEntry",
                    TableRefreshOnLostFocus = true,
                    TableIsInteractive = true,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "PlyNameForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "PlyNameForComboBox.RuYachtPlyNameList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "PlyNameForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "NoOfPlies")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "OrientationForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "OrientationForComboBox.RuYachtOrientationTypeList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "OrientationForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 200,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyTotalThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStrain")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStress")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            {
                // The vertical webs table has six columns. It has no stress column, and its strain
                // column is built with the extra argument "Shear" and a width of 200.
                var entry = new DataEntry(Resources.ResourceManager,
                    "RulesData.WebsVerticalLayerTable")
                {
                    NumberOfChilds = 6,
                    PropertyType = DataEntry.EPropertyType.Table,
                    TableSelectedItem = "WebsVerticalSelectedEntry",
                    TableRefreshOnLostFocus = true,
                    TableIsInteractive = true,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "PlyNameForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "PlyNameForComboBox.RuYachtPlyNameList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "PlyNameForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "NoOfPlies")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "OrientationForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "OrientationForComboBox.RuYachtOrientationTypeList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "OrientationForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 200,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyTotalThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStrain", "Shear")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 200,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            {
                // The web bonding table uses the seven-column skin layout, with its selection
                // bound to WebBondingSelectedEntry.
                var entry = new DataEntry(Resources.ResourceManager,
                    "RulesData.WebBondingLayerTable")
                {
                    NumberOfChilds = 7,
                    PropertyType = DataEntry.EPropertyType.Table,
                    TableSelectedItem = "WebBondingSelectedEntry",
                    TableRefreshOnLostFocus = true,
                    TableIsInteractive = true,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "PlyNameForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "PlyNameForComboBox.RuYachtPlyNameList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "PlyNameForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "NoOfPlies")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "OrientationForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "OrientationForComboBox.RuYachtOrientationTypeList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "OrientationForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 200,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyTotalThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStrain")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStress")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            {
                // The capping table uses the same seven-column layout, with its selection bound to
                // CappingSelectedEntry.
                var entry = new DataEntry(Resources.ResourceManager,
                    "RulesData.CappingLayerTable")
                {
                    NumberOfChilds = 7,
                    PropertyType = DataEntry.EPropertyType.Table,
                    TableSelectedItem = "CappingSelectedEntry",
                    TableRefreshOnLostFocus = true,
                    TableIsInteractive = true,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "PlyNameForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "PlyNameForComboBox.RuYachtPlyNameList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "PlyNameForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "NoOfPlies")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    AutoPropertyChangeRefresh = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "OrientationForComboBox")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "OrientationForComboBox.RuYachtOrientationTypeList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "OrientationForComboBox.Name",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    TableColumnWidth = 100,
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 200,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyTotalThickness")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStrain")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager,
                    "PlyStress")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 100,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            // All six layer tables, each followed by its column entries, sit in the one Layer
            // definitions group.
            PropertyList.Add(PropEntryGeometryGroup);

            // Coefficients and properties
            PropEntryGeometryGroup = new ItemGroup
            {
                GroupHeader = "Coefficients and Properties"
            };
            {
                // All six entries in this group are read-only computed values from the rules data,
                // updated by RulesData.Refresh rather than typed in.
                var entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_L1")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_Beff")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRplateRc")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRplateRelative")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_Emean")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);

                entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_Icorr")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            PropertyList.Add(PropEntryGeometryGroup);

            /*---------------------------*/
            // RuleMessages
            PropEntryGeometryGroup = new ItemGroup
            {
                GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo")
            };
            {
                // Rule messages appear as a read-only comment entry bound to
                // RulesData.RuleMessages.
                var entry = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages")
                {
                    PropertyType = DataEntry.EPropertyType.Comment,
                    IsReadOnly = "true"
                };
                PropEntryGeometryGroup.ItemsCollection.Add(entry);
            }
            PropertyList.Add(PropEntryGeometryGroup);

            // ActualItemList is set on both return paths, so it reflects CreateItemList whether or
            // not new groups were built.
            RulesData.ActualItemList = CreateItemList();

            return true; // new stuff was generated
        }

        /// <summary>
        /// Creates the view model with no model. A model arrives later, for example when
        /// DoSelectionChanged receives one and calls Init.
        /// </summary>
        public RuYachtPt3Ch5Sect6BeamBendingViewModel()
        { }

        /// <summary>
        /// Creates the view model and passes the given model straight to base.Init.
        /// </summary>
        public RuYachtPt3Ch5Sect6BeamBendingViewModel(RuYachtPt3Ch5Sect6BeamBendingModel model)
        {
            base.Init(model);
        }

        /// <summary>
        /// Bindings can only read this property, since its setter is private and does nothing. It
        /// returns the shared static image every time.
        /// </summary>
        public BitmapImage BeamConnectionImage { get
            {
                return BitmapBeamConnection;
            }
        private set { } }

        /// <summary>
        /// The getter gives DependencyProperty.UnsetValue instead of null until a row has been
        /// stored. The setter compares by reference and never stores null or the new-row
        /// placeholder, so the last real row is kept. It still raises PadSelectedEntry whenever the
        /// value differs, which reaches DoPropertyChanged. Example: with row 2 stored, clicking the
        /// placeholder keeps row 2 and raises the notification.
        /// </summary>
        public object PadSelectedEntry
        {
            get
            {
                return _padSelectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                if (_padSelectedEntry != value)
                {
                    if (value != CollectionView.NewItemPlaceholder && null != value)
                    {
                        _padSelectedEntry = value;
                    }
                    RaisePropertyChanged("PadSelectedEntry");
                }
            }
        }

        /// <summary>
        /// Works like PadSelectedEntry: assigning the row already stored raises nothing, because
        /// the notification is raised only inside the difference check.
        /// </summary>
        public object InnerSkinSelectedEntry
        {
            get
            {
                return _innerSkinSelectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                if (_innerSkinSelectedEntry != value)
                {
                    if (value != CollectionView.NewItemPlaceholder && null != value)
                    {
                        _innerSkinSelectedEntry = value;
                    }
                    RaisePropertyChanged("InnerSkinSelectedEntry");
                }
            }
        }

        /// <summary>
        /// Stores values like the pad and inner skin properties, but raises OuterSkinSelectedEntry
        /// on every set. That includes assigning the same row again, or null, so DoPropertyChanged
        /// refreshes each time.
        /// </summary>
        public object OuterSkinSelectedEntry
        {
            get
            {
                return _outerSkinSelectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                if (_outerSkinSelectedEntry != value) 
                {
                    if (value != CollectionView.NewItemPlaceholder && null != value)
                    {
                        _outerSkinSelectedEntry = value;
                    }
                }
                RaisePropertyChanged("OuterSkinSelectedEntry");
            }
        }

        /// <summary>
        /// Works like OuterSkinSelectedEntry: real rows are stored, null and the placeholder are
        /// not, and the notification is raised on every set.
        /// </summary>
        public object WebsVerticalSelectedEntry
        {
            get
            {
                return _websVerticalSelectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                if (_websVerticalSelectedEntry != value)
                {
                    if (value != CollectionView.NewItemPlaceholder && null != value)
                    {
                        _websVerticalSelectedEntry = value;
                    }
                }
                RaisePropertyChanged("WebsVerticalSelectedEntry");
            }
        }

        /// <summary>
        /// Works like OuterSkinSelectedEntry for the web bonding table, raising its notification on
        /// every set.
        /// </summary>
        public object WebBondingSelectedEntry
        {
            get
            {
                return _webBondingSelectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                if (_webBondingSelectedEntry != value)
                {
                    if (value != CollectionView.NewItemPlaceholder && null != value)
                    {
                        _webBondingSelectedEntry = value;
                    }
                }
                RaisePropertyChanged("WebBondingSelectedEntry");
            }
        }

        /// <summary>
        /// Works like OuterSkinSelectedEntry for the capping table, raising its notification on
        /// every set.
        /// </summary>
        public object CappingSelectedEntry
        {
            get
            {
                return _cappingSelectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                if (_cappingSelectedEntry != value)
                {
                    if (value != CollectionView.NewItemPlaceholder && null != value)
                    {
                        _cappingSelectedEntry = value;
                    }
                }
                RaisePropertyChanged("CappingSelectedEntry");
            }
        }

        /// <summary>
        /// Copies every table's ply or core names into lists, calls RuYachtPlyNameClass.Init with
        /// RulesData.PlyTable, then writes the names back. The write-back pairs names with rows by
        /// position, so each table must hold the same rows in the same order as when read. It then
        /// sets BoundaryCondition and, for the six beam tables, each row's orientation and ply-name
        /// combo items.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            List<string> padPlyList = new List<string>();
            foreach (PlyLayer item in thisModel.RulesData.PadLayerTable)
            {
                padPlyList.Add(item.PlyName);
            }

            List<string> innerSkinPlyList = new List<string>();
            foreach (PlyLayer item in thisModel.RulesData.InnerSkinLayerTable)
            {
                innerSkinPlyList.Add(item.PlyName);
            }

            List<string> outerSkinPlyList = new List<string>();
            foreach (PlyLayer item in thisModel.RulesData.OuterSkinLayerTable)
            {
                outerSkinPlyList.Add(item.PlyName);
            }

            List<string> websVerticalPlyList = new List<string>();
            foreach (PlyLayer item in thisModel.RulesData.WebsVerticalLayerTable)
            {
                websVerticalPlyList.Add(item.PlyName);
            }

            List<string> webBondingPlyList = new List<string>();
            foreach (PlyLayer item in thisModel.RulesData.WebBondingLayerTable)
            {
                webBondingPlyList.Add(item.PlyName);
            }

            List<string> cappingPlyList = new List<string>();
            foreach (PlyLayer item in thisModel.RulesData.CappingLayerTable)
            {
                cappingPlyList.Add(item.PlyName);
            }

            // The core, inner and outer layer tables are not shown on this page, but their names
            // are saved and written back around the Init call in the same way.
            List<string> coreList = new List<string>();
            foreach (CoreLayer item in thisModel.RulesData.CoreLayerTable)
            {
                coreList.Add(item.CoreName);
            }

            List<string> innerList = new List<string>();
            foreach (PlyLayer item in thisModel.RulesData.InnerLayerTable)
            {
                innerList.Add(item.PlyName);
            }

            List<string> outerList = new List<string>();
            foreach (PlyLayer item in thisModel.RulesData.OuterLayerTable)
            {
                outerList.Add(item.PlyName);
            }

            // The ply name list used by every ply-name combo is rebuilt here, between saving and
            // restoring the names, so the lookups further down match against the fresh list.
            RuYachtPlyNameClass.Init(RulesData.PlyTable);

            int i = 0;
            // This loop casts each pad row to PadPlyLayer, while the read loop used PlyLayer.
            // Every row of PadLayerTable must be a PadPlyLayer, or foreach throws
            // InvalidCastException.
            foreach (PadPlyLayer item in thisModel.RulesData.PadLayerTable)
            {
                item.PlyName = padPlyList[i++];
            }

            i = 0;
            foreach (PlyLayer item in thisModel.RulesData.InnerSkinLayerTable)
            {
                item.PlyName = innerSkinPlyList[i++];
            }

            i = 0;
            foreach (PlyLayer item in thisModel.RulesData.OuterSkinLayerTable)
            {
                item.PlyName = outerSkinPlyList[i++];
            }

            i = 0;
            foreach (PlyLayer item in thisModel.RulesData.WebsVerticalLayerTable)
            {
                item.PlyName = websVerticalPlyList[i++];
            }

            i = 0;
            foreach (PlyLayer item in thisModel.RulesData.WebBondingLayerTable)
            {
                item.PlyName = webBondingPlyList[i++];
            }

            i = 0;
            foreach (PlyLayer item in thisModel.RulesData.CappingLayerTable)
            {
                item.PlyName = cappingPlyList[i++];
            }

            i = 0;
            foreach (CoreLayer item in thisModel.RulesData.CoreLayerTable)
            {
                item.CoreName = coreList[i++];
            }

            i = 0;
            foreach (PlyLayer item in thisModel.RulesData.InnerLayerTable)
            {
                item.PlyName = innerList[i++];
            }

            i = 0;
            foreach (PlyLayer item in thisModel.RulesData.OuterLayerTable)
            {
                item.PlyName = outerList[i++];
            }

            // The stored int is cast to the enum and compared. For example, mBoundaryCondition 2
            // selects the item whose BoundaryConditionType has value 2. Assigning through the
            // property writes the same int back and raises the change. If no item matches, the
            // setter is not called and the previous selection stays.
            foreach (BoundaryConditionTypeClass item in BoundaryConditionTypeClass.BoundaryConditionTypeList)
            {
                if ((BoundaryConditionTypeClass.EBoundaryConditionType)thisModel.RulesData.mBoundaryCondition == item.BoundaryConditionType)
                {
                    BoundaryCondition = item;
                    break;
                }
            }

            // For each pad row, the orientation item is the one whose enum equals the row's stored
            // PlyOrientation, and if none matches the previous item is kept. The ply name uses an
            // exact, case-sensitive string match against Name.
            foreach (PadPlyLayer ply in thisModel.RulesData.PadLayerTable)
            {
                foreach (RuYachtOrientationTypeClass item in RuYachtOrientationTypeClass.RuYachtOrientationTypeList)
                {
                    if ((RuYachtOrientationTypeClass.ERuYachtOrientationType)ply.PlyOrientation == item.RuYachtOrientationType)
                    {
                        ply.OrientationForComboBox = item;
                        break;
                    }
                }

                foreach (RuYachtPlyNameClass item in RuYachtPlyNameClass.RuYachtPlyNameList)
                {
                    if (item.Name == ply.PlyName)
                    {
                        ply.PlyNameForComboBox = item;
                        break;
                    }
                }
                // The fallback applies only while the row has no item. It takes the first ply
                // name, or null when the list is empty. A row that already had an item from an
                // earlier init keeps it even if its name no longer matches.
                if (null == ply.PlyNameForComboBox)
                {
                    ply.PlyNameForComboBox = RuYachtPlyNameClass.RuYachtPlyNameList?.FirstOrDefault();
                }
            }

            // The same orientation and ply-name matching as the pad loop, applied to the inner
            // skin rows.
            foreach (PlyLayer ply in thisModel.RulesData.InnerSkinLayerTable)
            {
                foreach (RuYachtOrientationTypeClass item in RuYachtOrientationTypeClass.RuYachtOrientationTypeList)
                {
                    if ((RuYachtOrientationTypeClass.ERuYachtOrientationType)ply.PlyOrientation == item.RuYachtOrientationType)
                    {
                        ply.OrientationForComboBox = item;
                        break;
                    }
                }

                foreach (RuYachtPlyNameClass item in RuYachtPlyNameClass.RuYachtPlyNameList)
                {
                    if (item.Name == ply.PlyName)
                    {
                        ply.PlyNameForComboBox = item;
                        break;
                    }
                }
                if (null == ply.PlyNameForComboBox)
                {
                    ply.PlyNameForComboBox = RuYachtPlyNameClass.RuYachtPlyNameList?.FirstOrDefault();
                }
            }

            // The same matching applied to the outer skin rows.
            foreach (PlyLayer ply in thisModel.RulesData.OuterSkinLayerTable)
            {
                foreach (RuYachtOrientationTypeClass item in RuYachtOrientationTypeClass.RuYachtOrientationTypeList)
                {
                    if ((RuYachtOrientationTypeClass.ERuYachtOrientationType)ply.PlyOrientation == item.RuYachtOrientationType)
                    {
                        ply.OrientationForComboBox = item;
                        break;
                    }
                }

                foreach (RuYachtPlyNameClass item in RuYachtPlyNameClass.RuYachtPlyNameList)
                {
                    if (item.Name == ply.PlyName)
                    {
                        ply.PlyNameForComboBox = item;
                        break;
                    }
                }
                if (null == ply.PlyNameForComboBox) 
                {
                    ply.PlyNameForComboBox = RuYachtPlyNameClass.RuYachtPlyNameList?.FirstOrDefault();
                }
            }

            // The same matching applied to the vertical web rows.
            foreach (PlyLayer ply in thisModel.RulesData.WebsVerticalLayerTable)
            {
                foreach (RuYachtOrientationTypeClass item in RuYachtOrientationTypeClass.RuYachtOrientationTypeList)
                {
                    if ((RuYachtOrientationTypeClass.ERuYachtOrientationType)ply.PlyOrientation == item.RuYachtOrientationType)
                    {
                        ply.OrientationForComboBox = item;
                        break;
                    }
                }

                foreach (RuYachtPlyNameClass item in RuYachtPlyNameClass.RuYachtPlyNameList)
                {
                    if (item.Name == ply.PlyName)
                    {
                        ply.PlyNameForComboBox = item;
                        break;
                    }
                }
                if (null == ply.PlyNameForComboBox)
                {
                    ply.PlyNameForComboBox = RuYachtPlyNameClass.RuYachtPlyNameList?.FirstOrDefault();
                }
            }

            // The same matching applied to the web bonding rows.
            foreach (PlyLayer ply in thisModel.RulesData.WebBondingLayerTable)
            {
                foreach (RuYachtOrientationTypeClass item in RuYachtOrientationTypeClass.RuYachtOrientationTypeList)
                {
                    if ((RuYachtOrientationTypeClass.ERuYachtOrientationType)ply.PlyOrientation == item.RuYachtOrientationType)
                    {
                        ply.OrientationForComboBox = item;
                        break;
                    }
                }

                foreach (RuYachtPlyNameClass item in RuYachtPlyNameClass.RuYachtPlyNameList)
                {
                    if (item.Name == ply.PlyName)
                    {
                        ply.PlyNameForComboBox = item;
                        break;
                    }
                }
                if (null == ply.PlyNameForComboBox)
                {
                    ply.PlyNameForComboBox = RuYachtPlyNameClass.RuYachtPlyNameList?.FirstOrDefault();
                }
            }

            // The same matching applied to the capping rows, the last table this view model maps
            // onto combo-box items.
            foreach (PlyLayer ply in thisModel.RulesData.CappingLayerTable)
            {
                foreach (RuYachtOrientationTypeClass item in RuYachtOrientationTypeClass.RuYachtOrientationTypeList)
                {
                    if ((RuYachtOrientationTypeClass.ERuYachtOrientationType)ply.PlyOrientation == item.RuYachtOrientationType)
                    {
                        ply.OrientationForComboBox = item;
                        break;
                    }
                }

                foreach (RuYachtPlyNameClass item in RuYachtPlyNameClass.RuYachtPlyNameList)
                {
                    if (item.Name == ply.PlyName)
                    {
                        ply.PlyNameForComboBox = item;
                        break;
                    }
                }
                if (null == ply.PlyNameForComboBox)
                {
                    ply.PlyNameForComboBox = RuYachtPlyNameClass.RuYachtPlyNameList?.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The combo-box choice reaches the rules data only through this setter, which stores the
        /// item's enum as an int in mBoundaryCondition. Callers must pass a non-null item, since
        /// the setter reads BoundaryConditionType from it.
        /// </summary>
        public BoundaryConditionTypeClass BoundaryCondition
        {
            get { return _boundaryCondition; }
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
        /// XmlIgnore keeps ChartData out of XmlSerializer output. DoInit replaces it with a new
        /// empty instance each time.
        /// </summary>
        [XmlIgnore]
        public XYChartData ChartData { get; set; }
    }
}
