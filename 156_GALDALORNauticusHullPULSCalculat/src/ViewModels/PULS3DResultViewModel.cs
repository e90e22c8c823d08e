/*
 * Shows PULS 3D results: a combo box picks a result type, a read-only table lists the loads and
 * eigenvalues, and a right-hand canvas shows the 3D plot. The selected type is kept as an int in
 * the model's mPULS_3DResultType. UpdateModelViewDependingOnData maps that int back to a
 * PULS3DResultTypeClass, and both GetViewport3D and GetRange switch on it. GetViewport3D chooses
 * which result arrays are drawn, and GetRange sets the colour range and scales the out-of-plane
 * factor. DoRefresh recomputes the legend text and range before handing on to the base refresh. A
 * debug data table appears only when a generic-control test is configured and SkipDebugTableData
 * is not true.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties;

using static GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model.PULSData;


using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels
{
    public class PULS3DResultViewModel : PULS3DPlotBaseViewModel
    {
        /// <summary>
        /// Has no initial value, so the property stays null until UpdateModelViewDependingOnData
        /// finds a matching type or the combo box sets it.
        /// </summary>
        private PULS3DResultTypeClass _puls3DResultType;

        #region Protected Functions
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Only PULS3DResultModel selections trigger Init, and all other selections are
            // ignored.
            if (selMessage.Selected is PULS3DResultModel)
                Init(selMessage.Selected as PULS3DResultModel);
        }

        protected override void DoRefresh(string propertyName)
        {
            // The null-conditional call leaves LegendText null when no result type is selected
            // yet.
            LegendText = PULS_3DResultType?.GetLegendText();
            // Called with isPlate true, so the stress ranges use the plate value. The MinRange and
            // MaxRange fields get the results directly, zFactor is stored on the instance, and
            // legendScale is discarded.
            GetRange(true, out MinRange, out MaxRange, out var zFactor, out var legendScale);
            this.zFactor = zFactor;

            // The range and legend are updated before the base refresh runs, so it is called with
            // the new values already in place.
            base.DoRefresh(propertyName);
            Canvas? potCanvas1 = DrawingCanvases.FirstOrDefault(p => p != null);
        }

 
        protected override bool GeneratePropertyList()
        {
            bool bRet;
            if (!(bRet = base.GeneratePropertyList()))
                PULSData.ActualItemList = CreateItemList();
            else
            {
                // Fixed literal title, not taken from the resource file.
                TopTitle = "PULS 3D Results";

                // 3D Results
                var group = new ItemGroup();
                {
                    var itemsCollection = group.ItemsCollection;
                    // The combo box binds to PULS_3DResultType and lists PULS3DResultTypeList,
                    // matching and showing items by Name. Its AutoPropertyChangeRefresh names the
                    // int field the setter writes.
                    var dataEntry = new DataEntry(Resources.ResourceManager, "PULS_3DResultType")
                    {
                        PropertyType = DataEntry.EPropertyType.ComboBox,
                        ComboBoxItemsSource = "PULS_3DResultType.PULS3DResultTypeList",
                        ComboBoxSelectedValuePath = "Name",
                        ComboBoxDisplayMemberPath = "Name",
                        Tooltip = "PULS_3DResultType.Name",
                        TooltipKind = DataEntry.ETooltipKind.TextBinding,
                        AutoPropertyChangeRefresh = "mPULS_3DResultType"
                    };
                    itemsCollection.Add(dataEntry);
                }

                // The table's NumberOfChilds of 5 matches the five column entries added after it:
                // Name, AppliedLoads, UltimateLoads, BucklingLoads and EigenValues.
                var dataEntry1 = new DataEntry(Resources.ResourceManager, "PULSData.PULS_DetailedResultsTable")
                {
                    NumberOfChilds = 5,
                    PropertyType = DataEntry.EPropertyType.Table,
                    TableIsInteractive = false
                };
                group.ItemsCollection.Add(dataEntry1);
                dataEntry1 = new DataEntry(Resources.ResourceManager, "Name")
                {
                    PropertyType = DataEntry.EPropertyType.Text,
                    TableColumnWidth = 120,
                    IsReadOnly = "true"
                };
                group.ItemsCollection.Add(dataEntry1);
                dataEntry1 = new DataEntry(Resources.ResourceManager, "AppliedLoads")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    PropertyDecimals = 3,
                    IsReadOnly = "true"
                };
                group.ItemsCollection.Add(dataEntry1);
                dataEntry1 = new DataEntry(Resources.ResourceManager, "UltimateLoads")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    PropertyDecimals = 3,
                    IsReadOnly = "true"
                };
                group.ItemsCollection.Add(dataEntry1);
                dataEntry1 = new DataEntry(Resources.ResourceManager, "BucklingLoads")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    PropertyDecimals = 3,
                    IsReadOnly = "true"
                };
                group.ItemsCollection.Add(dataEntry1);               
 
                dataEntry1 = new DataEntry(Resources.ResourceManager, "EigenValues")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    PropertyDecimals = 3,
                    IsReadOnly = "true"
                };
                group.ItemsCollection.Add(dataEntry1);

                // The right-hand side of the group holds the plot, bound to the DrawingCanvases
                // property by name and excluded from reports.
                group.ItemsCollectionRight.Add(new DataEntry()
                {
                    DrawingCanvases = "DrawingCanvases",
                    DataTitle = new DataEntry(Resources.ResourceManager, "GH_3DResultPlot"),
                    Reportable = false
                });

                PropertyList.Add(group);

                bool showDataTableInResultsView = false;
                // The debug table is turned on by any non-blank RunGenericControlTest setting.
                if (!string.IsNullOrWhiteSpace(GALDALOR.Commons.Plugin.Service.PluginServiceConfig.RunGenericControlTest))
                {
                    showDataTableInResultsView = true;
                }
                // Checked after the test setting, so SkipDebugTableData true hides the table even
                // when a test is configured.
                if (PULSCalculationsPlugin.SkipDebugTableData == true)
                {
                    showDataTableInResultsView = false;
                }


                if (showDataTableInResultsView==true)
                {   
                    group = new ItemGroup();
                    // A debug table whose five columns follow. These are built without the
                    // resource manager, and the last one is narrower at 60.
                    dataEntry1 = new DataEntry(Resources.ResourceManager, "PULSData.PULS_DataTable")
                    {
                        NumberOfChilds = 5,
                        PropertyType = DataEntry.EPropertyType.Table,
                        TableIsInteractive = false
                    };
                    group.ItemsCollection.Add(dataEntry1);
                    dataEntry1 = new DataEntry("DataString1")
                    {
                        PropertyType = DataEntry.EPropertyType.Text,
                        TableColumnWidth = 160,
                        IsReadOnly = "true"
                    };
                    group.ItemsCollection.Add(dataEntry1);
                    dataEntry1 = new DataEntry("DataString2")
                    {
                        PropertyType = DataEntry.EPropertyType.Text,
                        TableColumnWidth = 160,
                        IsReadOnly = "true"
                    };
                    group.ItemsCollection.Add(dataEntry1);
                    dataEntry1 = new DataEntry("DataString3")
                    {
                        PropertyType = DataEntry.EPropertyType.Text,
                        TableColumnWidth = 160,
                        IsReadOnly = "true"
                    };
                    group.ItemsCollection.Add(dataEntry1);
                    dataEntry1 = new DataEntry("DataString4")
                    {
                        PropertyType = DataEntry.EPropertyType.Text,
                        TableColumnWidth = 160,
                        IsReadOnly = "true"
                    };
                    group.ItemsCollection.Add(dataEntry1);
                    dataEntry1 = new DataEntry("DataString5")
                    {
                        PropertyType = DataEntry.EPropertyType.Text,
                        TableColumnWidth = 60,
                        IsReadOnly = "true"
                    };
                    group.ItemsCollection.Add(dataEntry1);
                    PropertyList.Add(group);
                }

                // The rule-info group is added in every successful case, after the optional debug
                // table.
                group = new ItemGroup() { GroupHeader = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.ResourceManager.GetString("GH_RuleInfo") };
                dataEntry1 = new DataEntry(Resources.ResourceManager, $"PULSData.RuleMessages")
                {
                    PropertyType = DataEntry.EPropertyType.Text,
                    IsReadOnly = "true"
                };
                group.ItemsCollection.Add(dataEntry1);
                PropertyList.Add(group);

                // Built last, so the item list contains every group added above.
                PULSData.ActualItemList = CreateItemList();
            }
            return bRet;
        }
        #endregion

        #region Public Constructor
        public PULS3DResultViewModel() : base()
        {
            DrawingCanvases = new ObservableCollection<Canvas>();
        }
        public PULS3DResultViewModel(PULS3DResultModel model) : base()
        {
            // The canvases are created before Init, so the refresh path started by Init can read
            // DrawingCanvases.
            DrawingCanvases = new ObservableCollection<Canvas>();
            Init(model);
        }
        #endregion
        #region Private Functions

        protected override void UpdateModelViewDependingOnData()
        {
            // Refreshes first with an empty property name, so the range is computed from the
            // stored int even before PULS_3DResultType is set.
            DoRefresh("");
            // Finds the type whose enum value equals the stored int. The setter then writes the
            // same int back and raises the change. If nothing matches, the property keeps its
            // previous value.
            foreach (var puls3DResultTypeClass in PULS3DResultTypeClass.PULS3DResultTypeList)
                if ((int)puls3DResultTypeClass.PULS3DResultType == thisModel.PULSData.mPULS_3DResultType)
                {
                    PULS_3DResultType = puls3DResultTypeClass;
                    return;
                }

        }
        #endregion

        #region Public Properties
        public PULS3DResultTypeClass PULS_3DResultType
        {
            get { return _puls3DResultType; }
            set 
            { 
                _puls3DResultType = value;
                // Stores the enum as an int in the model, which is the value GetViewport3D and
                // GetRange switch on.
                thisModel.PULSData.mPULS_3DResultType = (int)_puls3DResultType.PULS3DResultType;
                RaisePropertyChanged(nameof(PULS_3DResultType));
            }
        }

        #endregion
        #region Protected Functions
        protected override Viewport3D GetViewport3D()
        {
            Viewport3D? retVal = null;
            // Each type draws its own data array, except the four stress types. Those draw the
            // PULSDeformation geometry and pass the stress array as the last argument. An unlisted
            // type returns null.
            switch (PULSData.mPULS_3DResultType)
            {
                case (int)PULS3DResultTypeClass.EPULS3DResultType.EigenMode:
                    retVal = CreateResultDrawing(PULSData.PULSEigenModes, null, false, null);
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.ModelImperfection:
                    retVal = CreateResultDrawing(PULSData.PULSModelImperfection, null, false, null);
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.UltimateCapacityMode:
                    retVal = CreateResultDrawing(PULSData.PULSUltimateCapacityMode, null, false, null);
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.Pressure:
                    retVal = CreateResultDrawing(PULSData.PULSPressureResults, null, false, null);
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.NormalMembraneStressInX2Direction:
                    retVal = CreateResultDrawing(PULSData.PULSDeformation, null, false, PULSData.PULSNormalX2Results);
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.NormalMembraneStressInX1Direction:
                    retVal = CreateResultDrawing(PULSData.PULSDeformation, null, false, PULSData.PULSNormalX1Results);
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.ShearMembraneStresses:
                    retVal = CreateResultDrawing(PULSData.PULSDeformation, null, false, PULSData.PULSShearStresses);
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.VonMisesStresses:
                    retVal = CreateResultDrawing(PULSData.PULSDeformation, null, false, PULSData.PULSVonMises);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Starts from the base range and quarters zFactor, so a base zFactor of 1 becomes 0.25.
        /// Each case then sets the range, and any type not listed keeps the base min and max.
        /// </summary>
        protected override void GetRange(bool isPlate, out double minValue, out double maxValue, out double zFactor, out double legendScale)
        {
            base.GetRange(isPlate, out minValue, out maxValue, out zFactor, out legendScale);
            zFactor *= .25;
            switch (PULSData.mPULS_3DResultType)
            {
                case (int)PULS3DResultTypeClass.EPULS3DResultType.EigenMode:
                    // Eigen modes use a fixed range from -1 to 1.
                    minValue = -1;
                    maxValue = 1;
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.ModelImperfection:
                    // The factor is divided by a further 7 and the legend scale multiplied by 7. A
                    // base zFactor of 1 ends at 0.25/7 ≈ 0.0357.
                    zFactor *= 1.0 / 7;
                    legendScale *= 7;
                    GetMinMaxValues(PULSData.PULSModelImperfection, out minValue, out maxValue);
                    // The data minimum is dropped so the range is symmetric: a data maximum of 4
                    // gives the range [-4, 4].
                    minValue = -maxValue;
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.UltimateCapacityMode:
                    zFactor *= 1.0 / 7;
                    legendScale *= 7;
                    GetMinMaxValues(PULSData.PULSUltimateCapacityMode, out minValue, out maxValue);
                    minValue = -maxValue;
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.Pressure:
                    zFactor *= 1.0 / 7;
                    legendScale *= 7;
                    // Pressure keeps the data minimum and maximum as they are, unlike the two mode
                    // cases.
                    GetMinMaxValues(PULSData.PULSPressureResults, out minValue, out maxValue);
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.NormalMembraneStressInX2Direction:
                    if (isPlate)
                    {
                        // The normal stress ranges are ±PULSPlateMatReH for the plate and
                        // ±PULSStiffenerMatReH otherwise. A value of 355 gives [-355, 355].
                        minValue = -PULSData.PULSPlateMatReH;
                        maxValue = PULSData.PULSPlateMatReH;
                    }
                    else
                    {
                        minValue = -PULSData.PULSStiffenerMatReH;
                        maxValue = PULSData.PULSStiffenerMatReH;
                    }
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.NormalMembraneStressInX1Direction:
                    if (isPlate)
                    {
                        minValue = -PULSData.PULSPlateMatReH;
                        maxValue = PULSData.PULSPlateMatReH;
                    }
                    else
                    {
                        minValue = -PULSData.PULSStiffenerMatReH;
                        maxValue = PULSData.PULSStiffenerMatReH;
                    }
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.ShearMembraneStresses:
                    if (isPlate)
                    {
                        // The shear range is the material value divided by √3. For 355 this gives
                        // about ±204.96.
                        minValue = -PULSData.PULSPlateMatReH / Math.Sqrt(3.0);
                        maxValue = PULSData.PULSPlateMatReH / Math.Sqrt(3.0);
                    }
                    else
                    {
                        minValue = -PULSData.PULSStiffenerMatReH / Math.Sqrt(3.0);
                        maxValue = PULSData.PULSStiffenerMatReH / Math.Sqrt(3.0);
                    }
                    break;
                case (int)PULS3DResultTypeClass.EPULS3DResultType.VonMisesStresses:
                    {
                        // Von Mises stresses start at 0 and run up to the plate or stiffener
                        // material value.
                        minValue = 0;
                        if (isPlate)
                        {
                            maxValue = PULSData.PULSPlateMatReH;
                        }
                        else
                        {
                            maxValue = PULSData.PULSStiffenerMatReH;
                        }
                    }
                    break;
            }
        }
        #endregion
    }
}
