/*
 * Shows the results of a stiffened-panel PULS calculation as a read-only property form beside a 3D
 * plot of one selected result type. A selection message carrying a PULSStiffened3DResultModel
 * starts Init in the base class. GeneratePropertyList builds the result tables and notices, and
 * DoRefresh sets the legend and plot range before the base class redraws. The chosen result type
 * is stored as an integer in the model's PULSData, and both GetViewport3D and GetRange switch on
 * that integer. Changing PULS_Stiffened3DResultType therefore changes which arrays are drawn and
 * how they are scaled.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SelectionChanged = GALDALOR.Commons.Plugin.Messages.SelectionChanged;
using PluginServiceConfig = GALDALOR.Commons.Plugin.Service.PluginServiceConfig;
using static GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.PULSCalculationsPlugin;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels
{
    /// <summary>
    /// View model for the stiffened-panel 3D result page, built on the shared PULS 3D plot base
    /// that supplies Init, the canvases, the range fields and the refresh cycle.
    /// </summary>
    public class PULSStiffened3DResultViewModel : PULS3DPlotBaseViewModel
    {
        /// <summary>
        /// Backing field for the result type chosen in the combo box; the setter also mirrors it
        /// into the model as an integer.
        /// </summary>
        private PULSStiffened3DResultTypeClass _pulsStiffened3DResultType;

        #region Protected Methods
        /// <summary>
        /// Reacts only to selections of a stiffened 3D result model and ignores all other selected
        /// objects, so the page keeps its current model when something else is picked.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is PULSStiffened3DResultModel)
            {
                // The model is passed on as its PULS3DBaseModel base type, which is what the
                // shared Init expects.
                base.Init(selMessage.Selected as PULS3DBaseModel);
            }
        }

        /// <summary>
        /// Runs before the base refresh so the base class redraws with a legend and colour range
        /// that match the current result type.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            // First make sure correct legendtext is assigned
            LegendText = PULS_Stiffened3DResultType?.GetLegendText();
            double zFactor, legendScale;
            // Asks for the plate range (isPlate is true), so stress results are limited by the
            // plate yield value and not the stiffener's. The min and max go straight into the
            // MinRange and MaxRange fields, and legendScale is not kept.
            GetRange(true, out MinRange, out MaxRange, out zFactor, out legendScale);
            // The scaled z factor from GetRange is copied into the field that the base drawing
            // reads.
            this.zFactor = zFactor;
            // Called last, so the base refresh sees the legend text, range and z factor set above.
            base.DoRefresh(propertyName);
            var dummy = DrawingCanvases.FirstOrDefault(p => p != null);
        }

        /// <summary>
        /// Builds the left-hand result groups and the right-hand 3D plot entry. In every case it
        /// ends by rebuilding PULSData.ActualItemList from the current property list.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // When the base list cannot be built, the item list is still refreshed before
            // returning false, and none of the result groups below are added.
            if (!base.GeneratePropertyList())
            {
                PULSData.ActualItemList = CreateItemList();
                return false;
            }

            TopTitle = "PULS 3D Results";
            var calculationResults = new ItemGroup();
            // Combo box for the result type: its items come from the static type list and are
            // matched by Name. Changing it refreshes on the model field
            // mPULS_Stiffened3DResultType.
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager,
                "PULS_Stiffened3DResultType")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "PULS_Stiffened3DResultType.PULS3DResultTypeList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "PULS_Stiffened3DResultType.Name",
                TooltipKind = DataEntry.ETooltipKind.TextBinding,
                AutoPropertyChangeRefresh = "mPULS_Stiffened3DResultType"
            });

            // NumberOfChilds is 7, and the seven entries added next (Name through UltimateLoads_2)
            // belong to this table; keep the count and those entries in step when a column is
            // added or removed.
            var pulsDetailedResultsTable = new DataEntry(Resources.ResourceManager,
                "PULSData.PULS_DetailedResultsTable")
            { NumberOfChilds = 7, PropertyType = DataEntry.EPropertyType.Table, TableIsInteractive = false };
            calculationResults.ItemsCollection.Add(pulsDetailedResultsTable);
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Name")
            { PropertyType = DataEntry.EPropertyType.Text, TableColumnWidth = 100, IsReadOnly = "true" });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "AppliedLoads")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 3,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "UltimateLoads")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 110,
                PropertyDecimals = 3,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "BucklingLoads")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 3,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "EigenValues",
                "Local")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
                PropertyDecimals = 3,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "EigenValuesGlobal")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
                PropertyDecimals = 3,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "UltimateLoads_2")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 110,
                PropertyDecimals = 3,
                IsReadOnly = "true"
            });
            // The three notices follow the seven table entries and are added to the group as
            // separate notice entries.
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "PULSUltimateNotice1")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "PULSUltimateNotice2")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "PULSUltimateNotice3")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            });

            // NumberOfChilds is 8, matching the eight entries from Name to UsageFactor that
            // follow.
            var pulsStressControlLimitStatesTable = new DataEntry(Resources.ResourceManager,
                "PULSData.PULS_StressControlLimitStatesTable")
            { NumberOfChilds = 8, PropertyType = DataEntry.EPropertyType.Table, TableIsInteractive = false };
            calculationResults.ItemsCollection.Add(pulsStressControlLimitStatesTable);
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Name")
            { PropertyType = DataEntry.EPropertyType.Text, TableColumnWidth = 50, IsReadOnly = "true" });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Lambda")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 2,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Pressure")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 3,
                IsReadOnly = "true"
            });
            // The stress columns show no decimals, while Lambda and UsageFactor show two and
            // Pressure shows three.
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Sigma1")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 0,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Sigma2_1")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 0,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Sigma2_2")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 0,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Tau1_2")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 0,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "UsageFactor")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 2,
                IsReadOnly = "true"
            });
            // Added after the eight table entries, so this numeric value is a separate entry and
            // not a table column.
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager,
                "PULSData.PULSFailStressControlLimitState")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            });

            // NumberOfChilds is 3, matching the Name, Absolute_mm and Relative entries that
            // follow. The wide Name column (450) leaves room for long row labels.
            var pulsWeakestLinkDisplacementsTable = new DataEntry(Resources.ResourceManager,
                "PULSData.PULS_WeakestLinkDisplacementsTable")
            { NumberOfChilds = 3, PropertyType = DataEntry.EPropertyType.Table, TableIsInteractive = false };
            calculationResults.ItemsCollection.Add(pulsWeakestLinkDisplacementsTable);
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Name")
            { PropertyType = DataEntry.EPropertyType.Text, TableColumnWidth = 450, IsReadOnly = "true" });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Absolute_mm")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 1,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "Relative")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 100,
                PropertyDecimals = 0,
                IsReadOnly = "true"
            });
            // This sum and the two notices after it come after the three table entries and stay
            // outside the table.
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "PULSData.PULSWeakestLinkSumPercent")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "PULSWeakestLinkNotice")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            });
            calculationResults.ItemsCollection.Add(new DataEntry(Resources.ResourceManager,
                "PULSData.PULSStrengtheningAction")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            });
            // The right-hand column holds the 3D plot. It binds by name to the DrawingCanvases
            // collection and is excluded from reports.
            calculationResults.ItemsCollectionRight.Add(new DataEntry
            {
                DrawingCanvases = "DrawingCanvases",
                DataTitle = new DataEntry(Resources.ResourceManager, "GH_3DResultPlot"),
                Reportable = false
            });

            // Only the calculation results group is added to the property list here.
            PropertyList.Add(calculationResults);

            var ruleInfo = new ItemGroup
            {
                GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo")
            };
            ruleInfo.ItemsCollection.Add(new DataEntry(Resources.ResourceManager, "PULSData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            });

            // The item list is rebuilt from PropertyList after all groups are added, so it
            // reflects the full set of entries.
            PULSData.ActualItemList = CreateItemList();

            return true;
        }
        #endregion

        /// <summary>
        /// Three scale factors that replace the base class default geometry scaling for this
        /// stiffened-panel plot.
        /// </summary>
        protected override double[] GeometryScale { get; set; } = { 0.6d, 2d, 1d };

        /// <summary>
        /// The canvas collection is created before anything else, so the right-hand plot entry has
        /// a collection to bind to even when no model has been set yet.
        /// </summary>
        public PULSStiffened3DResultViewModel()
        {
            DrawingCanvases = new ObservableCollection<Canvas>();
        }

        /// <summary>
        /// Creates the canvas collection before Init, so it already exists while the model is being
        /// set up.
        /// </summary>
        public PULSStiffened3DResultViewModel(PULSStiffened3DResultModel model)
        {
            DrawingCanvases = new ObservableCollection<Canvas>();
            Init(model);
        }

        /// <summary>
        /// Refreshes the drawing first, then restores the combo box selection from the integer
        /// stored in the model.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            DoRefresh(string.Empty);
            // Picks the list entry whose enum value equals the stored integer. If none matches,
            // the current selection is left as it is.
            foreach (var p in PULSStiffened3DResultTypeClass.PULS3DResultTypeList)
            {
                if ((int)p.PULS3DResultType == thisModel.PULSData.mPULS_Stiffened3DResultType)
                {
                    // Going through the property setter writes the same integer back to the model
                    // and raises the change notice, so the combo box shows the stored type.
                    PULS_Stiffened3DResultType = p;
                    break;
                }
            }
            
        }
        /// <summary>
        /// Selected result type. The setter reads value.PULS3DResultType, so it expects a non-null
        /// entry from PULS3DResultTypeList.
        /// </summary>
        public PULSStiffened3DResultTypeClass PULS_Stiffened3DResultType
        {
            get => _pulsStiffened3DResultType;
            set
            {
                _pulsStiffened3DResultType = value;
                // Stores the choice as an integer in the model's PULS data; GetViewport3D and
                // GetRange switch on that integer, so the drawing follows this value.
                thisModel.PULSData.mPULS_Stiffened3DResultType = (int)_pulsStiffened3DResultType.PULS3DResultType;
                RaisePropertyChanged("PULS_Stiffened3DResultType");
            }
        }

        /// <summary>
        /// Builds the 3D scene for the stored result type by choosing plate and web arrays from
        /// PULSData and passing them to CreateResultDrawing. An unknown type value returns null.
        /// </summary>
        protected override Viewport3D GetViewport3D()
        {
            Viewport3D vp3DTotal = null;
            double[,] webStress = null;
            switch (PULSData.mPULS_Stiffened3DResultType)
            {
                // Local cases pass the separately stored web array as the only web entry, with the
                // third argument true.
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalEigenMode:
                    vp3DTotal = CreateResultDrawing(PULSData.PULSEigenModes, new List<double[,]> { PULSData.PULSWebEigenModes }, true);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalEigenMode:
                    // Global and total cases get the web data from GetWebFromPlate on the same
                    // plate array, with the third argument false.
                    var plateData = PULSData.GetWebFromPlate(PULSData.PULSEigenModesGlobal);
                    vp3DTotal = CreateResultDrawing(PULSData.PULSEigenModesGlobal, plateData, false);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalModelImperfection:
                    vp3DTotal = CreateResultDrawing(PULSData.PULSModelImperfection, new List<double[,]> { PULSData.PULSWebImperfection }, true);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalModelImperfection:
                    var plateData1 = PULSData.GetWebFromPlate(PULSData.PULSModelImperfectionGlobal);
                    vp3DTotal = CreateResultDrawing(PULSData.PULSModelImperfectionGlobal, plateData1, false);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalUltimateCapacityMode:
                    vp3DTotal = CreateResultDrawing(PULSData.PULSUltimateCapacityMode, new List<double[,]> { PULSData.PULSWebCapacityMode }, true);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalUltimateCapacityMode:
                    var plateData2 = PULSData.GetWebFromPlate(PULSData.PULSUltimateCapacityModeGlobal);
                    vp3DTotal = CreateResultDrawing(PULSData.PULSUltimateCapacityModeGlobal, plateData2, false);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.TotalUltimateCapacityMode:
                    var plateData3 = PULSData.GetWebFromPlate(PULSData.PULSUltimateCapacityModeTotal);
                    vp3DTotal = CreateResultDrawing(PULSData.PULSUltimateCapacityModeTotal, plateData3, false);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalPressure:
                    vp3DTotal = CreateResultDrawing(PULSData.PULSPressureResults, new List<double[,]> { PULSData.PULSPressureWebLocal }, true);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalPressure:
                    var plateData4 = PULSData.GetWebFromPlate(PULSData.PULSPressureResultsGlobal);
                    vp3DTotal = CreateResultDrawing(PULSData.PULSPressureResultsGlobal, plateData4, false);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.TotalPressure:
                    var plateData5 = PULSData.GetWebFromPlate(PULSData.PULSPressureResultsTotal);
                    vp3DTotal = CreateResultDrawing(PULSData.PULSPressureResultsTotal, plateData5, false);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.NormalMembraneStressInX1Direction:
                    // For the stress results, PULSDeformation supplies the shape and the fourth
                    // argument supplies the values. Only the X1 case passes the real web stress
                    // array.
                    vp3DTotal = CreateResultDrawing(PULSData.PULSDeformation, new List<double[,]> { PULSData.PULSWebStress }, false, PULSData.PULSNormalX1Results);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.NormalMembraneStressInX2Direction:
                    // For X2 stresses the web gets a new, zero-filled array of the same size as
                    // PULSWebStress, so the web shape is drawn with zero values. When
                    // PULSWebStress is null, the list holds a single null entry.
                    if (PULSData.PULSWebStress != null)
                    {
                        webStress = new double[PULSData.PULSWebStress.GetLength(0), PULSData.PULSWebStress.GetLength(1)];
                    }

                    vp3DTotal = CreateResultDrawing(PULSData.PULSDeformation, new List<double[,]> { webStress }, false, PULSData.PULSNormalX2Results);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.ShearMembraneStresses:
                    // Shear uses the same zero-filled web array as X2: the web geometry is kept
                    // and its values are zero.
                    if (PULSData.PULSWebStress != null)
                    {
                        webStress = new double[PULSData.PULSWebStress.GetLength(0), PULSData.PULSWebStress.GetLength(1)];
                    }

                    vp3DTotal = CreateResultDrawing(PULSData.PULSDeformation, new List<double[,]> { webStress }, false, PULSData.PULSShearStresses);
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.VonMisesStresses:
                    // The web value for von Mises is the absolute value of each web stress. For
                    // example, a web stress of -120 becomes 120, which fits the 0..ReH range set
                    // in GetRange.
                    double[,] vonmises = null;
                    if (PULSData.PULSWebStress != null)
                    {
                        vonmises = new double[PULSData.PULSWebStress.GetLength(0), PULSData.PULSWebStress.GetLength(1)];
                        for (int i = 0; i < PULSData.PULSWebStress.GetLength(0); i++)
                        {
                            for (int j = 0; j < PULSData.PULSWebStress.GetLength(1); j++)
                            {
                                vonmises[i, j] = Math.Abs(PULSData.PULSWebStress[i, j]);
                            }
                        }
                    }
                    // As in the other stress cases, the list holds a null web entry when no web
                    // stress exists.
                    vp3DTotal = CreateResultDrawing(PULSData.PULSDeformation, new List<double[,]> { vonmises }, false, PULSData.PULSVonMises);
                    break;
                default:
                    break;
            }
            return vp3DTotal;
        }
        
        /// <summary>
        /// Starts from the base range and z factor, scales the z factor by the panel size, and then
        /// replaces the min and max with a range suited to the selected result type.
        /// </summary>
        protected override void GetRange(bool isPlate, out double minValue, out double maxValue, out double zFactor, out double legendScale)
        {
            base.GetRange(isPlate, out minValue, out maxValue, out zFactor, out legendScale);
            // The weird scaling is made in order to generate realistic drawing if panels are long
            // and if a lot of buckling modes are present
            double meanLength = Math.Sqrt(PULSData.PULSL1 * PULSData.PULSL2) / 1000.0;

            // Uses the base min and max before the switch replaces them. With max 0.5, min -0.5
            // and meanLength 2.0, relativeMax is 1.0 / 2.0 = 0.5.
            var relativeMax = Math.Abs(maxValue - minValue) / meanLength;
            // With relativeMax 0.5 the factor is 100 / 1.5, so zFactor is multiplied by about
            // 66.7. A larger spread relative to panel size flattens the plot. Equal min and max
            // give relativeMax 0, and in double arithmetic the division gives positive infinity.
            zFactor *= 100.0 / (relativeMax * 3.0);

            switch (PULSData.mPULS_Stiffened3DResultType)
            {
                // Eigenmodes use a fixed symmetric range of -1 to 1, whatever the data values are.
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalEigenMode:
                    minValue = -1;
                    maxValue = 1;
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalEigenMode:
                    minValue = -1;
                    maxValue = 1;
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalModelImperfection:
                    // The data minimum is dropped, and the range is made symmetric about zero from
                    // the plate maximum.
                    GetMinMaxValues(PULSData.PULSModelImperfection, out minValue, out maxValue);
                    minValue = -maxValue;
                    // The z factor is divided by 7 and the legend scale multiplied by 7, so the
                    // plot is flattened by the same factor that the legend is scaled up.
                    zFactor *= 1/7d;
                    legendScale *= 7;
                    // Take the max from stiffener and web
                    if (PULSData.PULSWebImperfection != null)
                    {
                        // The web maximum widens the range only if it is larger. For example, a
                        // plate max of 3 and a web max of 5 give a range of -5 to 5. The web
                        // minimum is not used.
                        GetMinMaxValues(PULSData.PULSWebImperfection, out double wnMinValue, out double wnMaxValue);
                        maxValue = Math.Max(maxValue, wnMaxValue);
                        minValue = -maxValue;
                    }
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalModelImperfection:
                    // The global imperfection range is symmetric from the plate maximum alone and
                    // gets the same 1/7 z and 7× legend scaling as the local case.
                    GetMinMaxValues(PULSData.PULSModelImperfectionGlobal, out minValue, out maxValue);
                    zFactor *= 1 / 7d;
                    legendScale *= 7;
                    minValue = -maxValue;
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalUltimateCapacityMode:
                    // The local ultimate capacity range is handled like the local imperfection: a
                    // symmetric plate range, 1/7 z and 7× legend scaling, widened by the web
                    // maximum if present.
                    GetMinMaxValues(PULSData.PULSUltimateCapacityMode, out minValue, out maxValue);
                    minValue = -maxValue;
                    zFactor *= 1 / 7d;
                    legendScale *= 7;
                    // Take the max from stiffener and web
                    if (PULSData.PULSWebCapacityMode != null)
                    {
                        GetMinMaxValues(PULSData.PULSWebCapacityMode, out double wnMinValue, out double wnMaxValue);
                        maxValue = Math.Max(maxValue, wnMaxValue);
                        minValue = -maxValue;
                    }

                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalUltimateCapacityMode:
                    // The global and total ultimate capacity ranges are symmetric from the data
                    // maximum, but unlike the local case the z factor and legend scale are left
                    // unchanged.
                    GetMinMaxValues(PULSData.PULSUltimateCapacityModeGlobal, out minValue, out maxValue);
                    minValue = -maxValue;
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.TotalUltimateCapacityMode:
                    GetMinMaxValues(PULSData.PULSUltimateCapacityModeTotal, out minValue, out maxValue);
                    minValue = -maxValue;
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalPressure:
                    // The local pressure range keeps the actual data min and max unless a web
                    // array exists. Only then is it made symmetric from the larger of the two
                    // maxima.
                    GetMinMaxValues(PULSData.PULSPressureResults, out minValue, out maxValue);
                    zFactor *= 1 / 7d;
                    legendScale *= 7;
                    // Take the max from stiffener and web
                    if (PULSData.PULSPressureWebLocal != null)
                    {
                        GetMinMaxValues(PULSData.PULSPressureWebLocal, out double wnMinValue, out double wnMaxValue);
                        maxValue = Math.Max(maxValue, wnMaxValue);
                        minValue = -maxValue;
                    }

                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalPressure:
                    // The global and total pressure ranges keep the data min and max as they are,
                    // without making them symmetric, and get the 1/7 z and 7× legend scaling.
                    GetMinMaxValues(PULSData.PULSPressureResultsGlobal, out minValue, out maxValue);
                    zFactor *= 1 / 7d;
                    legendScale *= 7;
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.TotalPressure:
                    GetMinMaxValues(PULSData.PULSPressureResultsTotal, out minValue, out maxValue);
                    zFactor *= 1 / 7d;
                    legendScale *= 7;
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.NormalMembraneStressInX1Direction:
                    // Normal stress ranges span ± the yield value of the part being drawn: the
                    // plate's when isPlate is true, the stiffener's otherwise. DoRefresh always
                    // asks for the plate range.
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
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.NormalMembraneStressInX2Direction:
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
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.ShearMembraneStresses:
                    if (isPlate)
                    {
                        // Shear stress is limited to yield divided by √3. For example, a yield
                        // value of 355 gives about ±204.96.
                        minValue = -PULSData.PULSPlateMatReH / Math.Sqrt(3);
                        maxValue = PULSData.PULSPlateMatReH / Math.Sqrt(3);
                    }
                    else
                    {
                        minValue = -PULSData.PULSStiffenerMatReH / Math.Sqrt(3);
                        maxValue = PULSData.PULSStiffenerMatReH / Math.Sqrt(3);
                    }
                    break;
                case (int)PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.VonMisesStresses:
                    // Von Mises values start at zero, since the web values passed for this case
                    // are absolute values, and go up to the yield value of the plate or stiffener.
                    minValue = 0;
                    if (isPlate)
                        maxValue = PULSData.PULSPlateMatReH;
                    else
                        maxValue = PULSData.PULSStiffenerMatReH;
                    break;
                default:
                    break;
            }
            
        }
    }
}
