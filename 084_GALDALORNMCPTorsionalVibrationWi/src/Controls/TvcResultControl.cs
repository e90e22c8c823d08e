/*
 * A WinForms toolbar control that holds the current result selection (operating mode, load cases,
 * shafts, masses, orders, speeds and the like) and serves as the IResultContext handed to the
 * result loaders, the result window and the options dialog. InitializeResultCtrl must run first:
 * it stores the result folder, element lists and chart settings, loads results through
 * UpdateCalculationResult, then pushes the operating modes into the result window and options
 * dialog. The toolbar handlers print to an RTF document, add the current selection to the report
 * list, and toggle zoom, chart settings and peak-value annotations. Several handlers cast this to
 * TvcChartResultCtrl or TvcTextResultCtrl, so their behaviour depends on which derived control is
 * running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.FindWorstMisfiring;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using GALDALOR.NMCP.TorsionalVibration.Win.Dialogs;
using GALDALOR.NMCP.TorsionalVibration.Win.View;
using GALDALOR.NMCP.TorsionalVibration.Win.Properties;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    public class TvcResultControl : UserControl, IResultContext
    {
        #region Variables and Properties

        protected string _resultFolder;
        /// <summary>
        /// One manager for the whole lifetime of the control; the same instance is handed to the
        /// result window in UpdateResultOption and btnResultSetting_Click, so both read the same
        /// loaded results.
        /// </summary>
        protected readonly ResultManager _resultMgr = new ResultManager();
        protected Result _result;
        protected RelativeDeflectionResult _relativeDeflection;
        protected RelativeTorqueResult _relativeTorque;
        protected TorsionalStressResult _torsionalStress;
        protected NaturalFrequencyResult _naturalFrequency;
        /// <summary>
        /// Starts as an empty list and is replaced by the caller's list in InitializeResultCtrl.
        /// </summary>
        protected IList<Element> _allNodes = new List<Element>();
        protected IList<Element> _allLinks = new List<Element>();
        private GlobalChartSettings _globalChartSettings;

        /// <summary>
        /// Used by btnPrint_Click for the RTF header and footer; it is separate from the MainTool
        /// property, which report handling and the mass-elastic screenshot use.
        /// </summary>
        public TorsionalVibrationTool TorsionalVibrationTool;

        /// <summary>
        /// The options dialog and result window are created once and reused; every open
        /// re-initializes them instead of creating new ones.
        /// </summary>
        private readonly DlgResultOptions _dlgOptions = new DlgResultOptions();
        private readonly TvcResultWindow _resultWindow = new TvcResultWindow();
        private bool _showAnnotation;
        private List<OperatingMode> _operatingModes ;

        /// <summary>
        /// Every selection collection starts empty rather than null, so the result loaders can read
        /// this context before the user has picked anything.
        /// </summary>
        public TvcResultControl()
        {
            InitializeComponent();

            SelectedCategory = string.Empty;
            SelectedWorstMisfiringResults = string.Empty;
            SelectedShafts = new Dictionary<int, int>();
            SelectedMasses = new Dictionary<int, int>();
            SelectedCylinders = new Dictionary<int, int>();
            SelectedEngines = new Dictionary<int, int>();
            SelectedGenerators = new Dictionary<int, int>();
            SelectedLoadCases = new Dictionary<int, int>();
            SelectedOrders = new Dictionary<int, string>();
            SelectedSpeed = new Dictionary<int, double>();
            SelectedOperatingMode = new OperatingMode();
            SelectedMotors = new Dictionary<int, int>();
            SelectedGasTurbines = new Dictionary<int, int>();
            SelectedSteamTurbines = new Dictionary<int, int>();
            _operatingModes = new List<OperatingMode>();
        }

        /// <summary>
        /// Re-resolves the selected mode against the current data model. Index is 1-based, so Index
        /// 3 maps to OperatingModes[2]; an index that ViewHelper reports as invalid falls back to
        /// the first enabled mode.
        /// </summary>
        public void UpdateOperatingModeContext()
        {
            if (SelectedOperatingMode == null) return;
            SelectedOperatingMode = ViewHelper.IsInvalidOperatingMode(SelectedOperatingMode.Index)
                ? TvcDataModel.Current.Data.EnabledOperatingModes[0]
                : TvcDataModel.Current.Data.OperatingModes[SelectedOperatingMode.Index - 1];
        }

        public TorsionalVibrationTool MainTool { get; set; }

        public string SelectedCategory { get; set; }

        public string SelectedWorstMisfiringResults { get; set; }

        public OperatingMode SelectedOperatingMode { get; set; }

        public Dictionary<int, int> SelectedShafts { get; set; }

        public Dictionary<int, int> SelectedMasses { get; set; }

        public Dictionary<int, int> SelectedEngines { get; set; }

        public Dictionary<int, int> SelectedCylinders { get; set; }

        public Dictionary<int, int> SelectedGenerators { get; set; }

        public Dictionary<int, string> SelectedOrders { get; set; }

        public Dictionary<int, int> SelectedLoadCases { get; set; }

        public Dictionary<int, double> SelectedSpeed { get; set; }

        public Dictionary<int, int> SelectedMotors { get; set; }

        public Dictionary<int, int> SelectedGasTurbines { get; set; }

        public Dictionary<int, int> SelectedSteamTurbines { get; set; }

        public bool IsTimeDomainResult { get; set; }

        public bool IsCommonResult { get; set; }

        public bool IsFreeAnalysis { get; set; }

        public bool IsTextResult { get; set; }

        public bool IsNominalSpeedLimit { get; set; }

        public bool IsNominalStressTorque { get; set; }

        public bool IsActualRotationalSpeed { get; set; }

        public double UserDefinedMaxFrequency { get; set; }

        public double UserDefineSpeedStep { get; set; }

        public bool ShowAnnotation
        {
            get { return _showAnnotation; }
            set { _showAnnotation = value; }
        }

        public bool AcceptanceCriteriaError { get; set; }

        /// <summary>
        /// The setter also forwards the list to the result window, so both always share the same
        /// mode list.
        /// </summary>
        public List<OperatingMode> OperatingModes
        {
            get { return _operatingModes; }
            set
            {
                _operatingModes = value;
                ResultWindow.OperatingModes = value;
            }
        }

        public TvcResultWindow ResultWindow
        {
            get { return _resultWindow; }
        }

        public ResultManager ResultMgr
        {
            get { return _resultMgr; }
        }

        public DlgResultOptions DlgOptions
        {
            get { return _dlgOptions; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads all result sets for the current selection. Result objects are built from the
        /// folder and this context, so the selection properties must already hold their final
        /// values when this runs.
        /// </summary>
        protected void UpdateCalculationResult()
        {
            UpdateOperatingModeContext();
            if (SelectedOperatingMode != null)
            {
                // A disabled mode is replaced by the first enabled one, and the load-case
                // selection is reset to the single entry {0: 0}; if no mode is enabled, the loop
                // does nothing and the disabled mode stays selected.
                if (!SelectedOperatingMode.Enable)
                {
                    foreach (var operatingMode in TvcDataModel.Current.Data.EnabledOperatingModes)
                    {
                        SelectedOperatingMode = operatingMode;
                        SelectedLoadCases.Clear();
                        SelectedLoadCases.Add(0,0);
                        break;
                    }
                }

                /*LoadResultMgr*/
                _resultMgr.UpdateResults(_resultFolder, this);
                // Each typed result is created after the manager update and reads its data from
                // the same folder with this context.
                _result = new Result(_resultFolder, this);
                _relativeDeflection = new RelativeDeflectionResult(_resultFolder, this);
                _relativeTorque = new RelativeTorqueResult(_resultFolder, this);
                _torsionalStress = new TorsionalStressResult(_resultFolder, this);
                _naturalFrequency = new NaturalFrequencyResult(_resultFolder, this);
            }
        }

        /// <summary>
        /// Order matters: the chart settings reach the result window before results load, and
        /// OperatingModes is set before the dialog's Initialize, which receives that list.
        /// </summary>
        public void InitializeResultCtrl(string resultFolder,
            List<OperatingMode> operatingModes,
            IList<Element> allNodes,
            IList<Element> allLinks,
            TorsionalVibrationTool torsionalVibrationTool,
            GlobalChartSettings globalChartSettings)
        {
            TorsionalVibrationTool = torsionalVibrationTool;

            _globalChartSettings = globalChartSettings;

            _resultFolder = resultFolder;

            _allNodes = allNodes;
            _allLinks = allLinks;

            _resultWindow.GlobalChartSettings = _globalChartSettings;

            UpdateCalculationResult();

            OperatingModes = operatingModes;

            _dlgOptions.InitializeSetting(this);

            _dlgOptions.Initialize(_resultFolder, OperatingModes, _globalChartSettings);
            _dlgOptions.SetDefaultValue();

            // The annotation flag and the button's checked state both come from the persisted user
            // setting, so the choice survives restarts.
            _showAnnotation =
                btnAnnotations.Checked = Settings.Default.ShowAnnotations ;

            UpdateButtonsVisibilityInChartResultPanel();
        }

        /// <summary>
        /// To update the state of buttons
        /// </summary>
        /// <param name="isEnable"></param>
        public void UpdateControlStatus(bool isEnable)
        {
            // The chained assignment enables or disables nine buttons at once, including the
            // result window's refresh button; the annotations button's enabled state can be
            // changed again later by UpdateButtonsVisibilityInChartResultPanel.
            btnCreateReport.Enabled =
                btnResultSetting.Enabled =
                    btnShowResultDialog.Enabled = btnPrint.Enabled = btnAddToReport.Enabled =
                        ResultWindow.btnRefresh.Enabled = btnZoom.Enabled =
                            btnAnnotations.Enabled = btnGlobalChartSettings.Enabled = isEnable;
        }

        /// <summary>
        /// Rebinds this context to the options dialog and the result window without reloading
        /// results.
        /// </summary>
        public void UpdateResultOption()
        {
            _dlgOptions.InitializeSetting(this);
            _dlgOptions.RefreshUpdateResultOption();
            _resultWindow.ResultContext = this;
            _resultWindow.ResultMgr = _resultMgr;
        }

        /// <summary>
        /// The flag is first set to the argument and then inverted, so it ends up matching what is
        /// visible: with isShowing true the window is hidden and IsShowing ends false.
        /// </summary>
        public void RefreshResultWindow(bool isShowing)
        {
            ResultWindow.IsShowing = isShowing;

            if (isShowing)
                ResultWindow.Hide();
            else
                ResultWindow.Show();

            ResultWindow.IsShowing = !ResultWindow.IsShowing;
        }

        /// <summary>
        /// Hides the window only if it is marked as showing and clears the flag to match.
        /// </summary>
        public void ClearResultWindow()
        {
            if (ResultWindow.IsShowing)
            {
                ResultWindow.Hide();
                ResultWindow.IsShowing = !ResultWindow.IsShowing;
            }
        }

        public virtual void ClearResult()
        {
        }

        #region

        /// <summary>
        /// When the model contains a diesel engine, criteria are computed for the first one found,
        /// for every enabled load case of every enabled mode. Worst-misfiring search runs only for
        /// load cases that request it, and the barred speed range is computed for all of them;
        /// without a diesel engine these steps are skipped.
        /// </summary>
        private void btnResultSetting_Click(object sender, EventArgs e)
        {
            var dieselEngine = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().FirstOrDefault();
            if (dieselEngine != null)
            {
                foreach (OperatingMode operatingMode in TvcDataModel.Current.Data.EnabledOperatingModes)
                {
                    foreach (LoadCase loadCase in operatingMode.EnabledLoadCaseList)
                    {
                        var criteriaResult = new CriteriaResult(operatingMode, loadCase, dieselEngine);
                        criteriaResult.UpdateCriteriaResult();
                        if (loadCase.FindWorstMisfiring)
                        {
                            new FindWorstMisfiringHandler(_resultFolder, TvcDataModel.Current, operatingMode, loadCase, criteriaResult).FindWorstMisfiringResult();
                        }
                        new FindBarredSpeedRangeHandler(_resultFolder, TvcDataModel.Current, operatingMode, loadCase, criteriaResult).GetBarredSpeedRangeSetting();
                    }
                }
            }

            _dlgOptions.InitializeSetting(this);

            //Initialize the Options dialog
            try
            {
                _dlgOptions.Initialize(_resultFolder, OperatingModes,_globalChartSettings);
                _dlgOptions.RestoreRecordCheckedItems();
                _dlgOptions.StartPosition = FormStartPosition.CenterScreen;
            }
            catch
            {
            }
            _dlgOptions.Show();

            _resultWindow.ResultContext = this;
            _resultWindow.ResultMgr = _resultMgr;

            UpdateButtonsVisibilityInChartResultPanel();
        }

        /// <summary>
        /// Annotations are shown only for categories where a peak value applies, and never for free
        /// analysis, time-domain or text results; the global chart settings button is hidden for
        /// any free-analysis or text result.
        /// </summary>
        public void UpdateButtonsVisibilityInChartResultPanel()
        {
            btnAnnotations.Enabled = ResultHelper.IsValidForShowPeakValue(this);

            btnAnnotations.Visible = ResultHelper.IsShowPeakValueRelevantResult(SelectedCategory)
                                     && !IsFreeAnalysis
                                     && !IsTimeDomainResult
                                     && !IsTextResult;

            btnGlobalChartSettings.Visible = !IsFreeAnalysis && !IsTextResult && !ResultHelper.IsFreeAnalysisResult(SelectedCategory);
        }


        /// <summary>
        /// Results are refreshed only when the window is being shown, not when it is hidden.
        /// </summary>
        private void btnShowResultWindow_Click(object sender, EventArgs e)
        {
            if (ResultWindow.IsShowing)
            {
                ResultWindow.Hide();
            }
            else
            {
                ResultWindow.Show();
                ResultWindow.RefreshResult();
            }

            ResultWindow.IsShowing = !ResultWindow.IsShowing;
        }

        
        /// <summary>
        /// Builds an RTF document and opens it. For a chart control with a non-empty image, a
        /// separate printer-mode TvcChartResultCtrl receives a copy of this context, reloads the
        /// results and renders the image, so the on-screen chart is left unchanged. Otherwise the
        /// text control's RTF is copied in, and for the "Input data (all data)" category the
        /// mass-elastic system screenshot is appended on a new page.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            /*Prepare document*/
            var rtfBuilder = new RTFBuilder {DocumentTextSize = 16};
            rtfBuilder.AddFont("Courier New");
            rtfBuilder.AddFont("Calibri");
            rtfBuilder.MainFont = new RTFFont("Courier New");
            TorsionalVibrationTool.SetDefaultHeaderAndFooter(rtfBuilder, string.Empty);


            /*Controls specific switch*/
            var chartCtrl = this as TvcChartResultCtrl;
            if (chartCtrl != null)
            {
                if (chartCtrl.ChartImage != null && chartCtrl.ChartImage.Length > 0)
                {
                    var resultCtrl = new TvcChartResultCtrl(true, true, TvcDataModel.Current.Data.AspectRatio);
                    ViewHelper.StoreResultContext(this, resultCtrl);
                    resultCtrl.ToPrinter = true;
                    resultCtrl.UseColorPrinter = true;
                    resultCtrl.ResultMgr.UpdateResults(_resultFolder, this);
                    resultCtrl.SetChartResult(_globalChartSettings);

                    // PrintResult supplies the headline, the optional acceptance-criteria text and
                    // the image alt text for the current selection.
                    var printResult = new PrintResult(this);
                    ViewHelper.StoreResultContext(this, printResult);
                    rtfBuilder.AddHeadline(printResult.Title);
                    if (!String.IsNullOrEmpty(printResult.AcceptanceCriteriaInfo))
                    {
                        rtfBuilder.AddText(printResult.AcceptanceCriteriaInfo,false,20,new RTFFont("Calibri"));
                    }
                    rtfBuilder.AddImage(resultCtrl.ChartImage, RTFAlignment.Center, printResult.AltText);
                }
            }
            else
            {
                var textResultCtrl = this as TvcTextResultCtrl;
                if (textResultCtrl.TextResult != null)
                {
                    rtfBuilder.AddHeadline(SelectedCategory);
                    var resultBuilder = textResultCtrl.RTFBuilder;
                    TorsionalVibrationTool.SetDefaultHeaderAndFooter(resultBuilder, string.Empty);
                    rtfBuilder.AddUniSpaceText(resultBuilder.RichText);
                    if (SelectedCategory == "Input data (all data)")
                    {
                        var memoryStream = MainTool.Modeller.GetPrintImage();
                        if (memoryStream != null)
                        {
                            //Add mass-elastic system screen shot
                            rtfBuilder.AddPageBreak();
                            rtfBuilder.AddHeadline("Mass-elastic system");
                            rtfBuilder.AddImage(memoryStream, RTFAlignment.Center, "Mass-elastic system");
                        }
                    }
                }
            }

            /*Open Word*/
            var reportFile = Path.Combine(
                FileVisitor.GetTempPath(),
                "Report_TorsionalVibration_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");

            if (!rtfBuilder.Open(reportFile))
            {
                MessageBox.Show("Failed to open the report: " + reportFile, "Open report"
                    , MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// The first click turns zooming on and the next resets the view to 100%; nothing happens
        /// unless a chart image exists.
        /// </summary>
        private void btnZoom_Click(object sender, EventArgs e)
        {
            var chartCtrl = this as TvcChartResultCtrl;
            if (chartCtrl != null)
            {
                if (chartCtrl.ChartImage != null && chartCtrl.ChartImage.Length > 0)
                {
                    var chart = chartCtrl.chartResult;
                    if (!chart.Zoom)
                    {
                        /*Enable zooming (auto detect if there's somethign to zoom; please note it does nothing 
                         when it was already enabled from a previous action)*/
                        chart.Zoom = true;
                    }
                    else
                    {
                        /*Force zooming to 100% (ChartFX doesn't have some 'undo zoom' command (double-clicking will also not work 
                         if you used the mouse scoll-wheel event for zooming).*/
                        chart.ZoomToPercentage(100);
                    }
                }
            }
        }


        /// <summary>
        /// The preview callback redraws with unsaved settings. On OK the settings are saved and the
        /// chart is redrawn from the stored settings object; on cancel the chart is redrawn from
        /// the stored settings to discard the preview. The cast assumes this is a chart control.
        /// </summary>
        private void btnGlobalChartSettings_Click(object sender, EventArgs e)
        {
            var dialog = new DlgGlobalChartSettingWpf(IsTimeDomainResult, _globalChartSettings, TvcDataModel.Current);

            // 预览回调
            dialog.PreviewAction = previewSettings =>
            {
                ((TvcChartResultCtrl)this).SetChartResult(previewSettings);
            };

            if (dialog.ShowDialog() == true)
            {
                dialog.SaveToSettings();
                ((TvcChartResultCtrl)this).SetChartResult(_globalChartSettings);
            }
            else
            {
                ((TvcChartResultCtrl)this).SetChartResult(_globalChartSettings);
            }
        }

        /// <summary>
        /// Toggles and persists the setting first, then syncs the field and button state, then
        /// redraws so the chart reflects the new flag.
        /// </summary>
        private void btnAnnotations_Click(object sender, EventArgs e)
        {
            Settings.Default.ShowAnnotations = !Settings.Default.ShowAnnotations;
            Settings.Default.Save();
            _showAnnotation =
                btnAnnotations.Checked = Settings.Default.ShowAnnotations;
            ((TvcChartResultCtrl)this).SetChartResult(_globalChartSettings);
        }

        /// <summary>
        /// Same dialog flow as the global settings button, but on cancel no redraw is made, so the
        /// chart keeps what the last preview drew.
        /// </summary>
        private void btnChartResultSetting_Click(object sender, EventArgs e)
        {
            var dialog = new DlgGlobalChartSettingWpf(IsTimeDomainResult, _globalChartSettings, TvcDataModel.Current);

            // 预览回调
            dialog.PreviewAction = previewSettings =>
            {
                ((TvcChartResultCtrl)this).SetChartResult(previewSettings);
            };

            if (dialog.ShowDialog() == true)
            {
                dialog.SaveToSettings();
                ((TvcChartResultCtrl)this).SetChartResult(_globalChartSettings);
            }
        }

        /// <summary>
        /// Builds a report entry from the current selection and skips it when no category is chosen
        /// or the load-case index is zero or less.
        /// </summary>
        private void btnAddToReport_Click(object sender, EventArgs e)
        {
            var printResult = new PrintResult(this);
            ViewHelper.StoreResultContext(this, printResult);

            if (String.IsNullOrEmpty(printResult.SelectedCategory)) return; // Not selected a result, so exit

            if (printResult.LoadcaseIndex <= 0) return; // sanity check for rubbish selections

            //If the result has already been added to the report, delete it first.
            for (int i = 0; i < MainTool.PrintResults.Count; i++)
            {
                if (MainTool.PrintResults[i].IsEqualTo(printResult, false))
                {
                    MainTool.PrintResults.RemoveAt(i);
                    break;
                }
            }

            //Add print result.
            MainTool.PrintResults.Add(printResult);

            // The report list is saved right away after every addition.
            MainTool.Save(string.Empty);
        }

        #endregion Menu Actions

        /// <summary>
        /// Raised by the report-generator button; the owning view decides what happens.
        /// </summary>
        public event EventHandler CreateReport;

        private void btnCreateReport_Click(object sender, EventArgs e)
        {
            CreateReport(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies one icon from the ChartFX command toolbar strip onto the global chart settings
        /// button; other commands are ignored.
        /// </summary>
        public void AddIconsToToolbar()
        {
            if (this is TvcChartResultCtrl && ((TvcChartResultCtrl) this).chartResult != null)
            {
                var commands = ((TvcChartResultCtrl) this).chartResult.Commands;
                var image = commands.Image;
                foreach (Command command in commands)
                {
                    switch (command.ID)
                    {
                        case 29522:
                            btnGlobalChartSettings.Image = GetIconFromChartFxToolbar(image, command.ImageIndex);
                            break;                    
                    }
                }
            }
        }

        /// <summary>
        /// Text results have no chart, so the chart-only buttons are hidden.
        /// </summary>
        public void HideButtonsForTextResultCtrl()
        {
            btnZoom.Visible = false;
            btnGlobalChartSettings.Visible = false;
            btnAnnotations.Visible = false;
        }

        /// <summary>
        /// Cuts one 16×16 tile out of a horizontal icon strip; for index 3 the source rectangle
        /// starts at x = 48 and ends at x = 63.
        /// </summary>
        private static Image GetIconFromChartFxToolbar(Image toolbarImage, int index)
        {
            var bitmap = new Bitmap(16, 16);
            var g = Graphics.FromImage(bitmap);
            g.DrawImage(toolbarImage, new Rectangle(0, 0, 16, 16),
                new Rectangle(index * 16, 0, 16, 16), GraphicsUnit.Pixel);
            g.Dispose();
            return bitmap;
        }

        #endregion

        #region

        /// <summary>
        /// Disposes the designer component container, which owns the tooltip, before the base
        /// control is disposed.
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
        /// Designer-generated layout; the AddRange order sets the left-to-right button order, and
        /// the images for btnZoom and btnAnnotations are read from the resource keys "btnZoom" and
        /// "Annotation".
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TvcResultControl));
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            btnAddToReport = new System.Windows.Forms.ToolStripButton();
            btnPrint = new System.Windows.Forms.ToolStripButton();
            btnCreateReport = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            btnResultSetting = new System.Windows.Forms.ToolStripButton();
            btnShowResultDialog = new System.Windows.Forms.ToolStripButton();
            btnZoom = new System.Windows.Forms.ToolStripButton();
            btnGlobalChartSettings = new System.Windows.Forms.ToolStripButton();
            btnAnnotations = new System.Windows.Forms.ToolStripButton();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            btnAddToReport,
            btnPrint,
            btnCreateReport,
            toolStripSeparator1,
            btnResultSetting,
            btnShowResultDialog,
            btnZoom,
            btnGlobalChartSettings,
            btnAnnotations});
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            toolStrip1.Size = new System.Drawing.Size(150, 25);
            toolStrip1.TabIndex = 4;
            toolStrip1.Text = "toolStrip1";
            // 
            // btnAddToReport
            // 
            btnAddToReport.Image = (System.Drawing.Image)resources.GetObject("btnAddToReport.Image");
            btnAddToReport.Name = "btnAddToReport";
            btnAddToReport.Size = new System.Drawing.Size(23, 22);
            btnAddToReport.ToolTipText = "Add to report";
            btnAddToReport.Click += new System.EventHandler(btnAddToReport_Click);
            // 
            // btnPrint
            // 
            btnPrint.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.Report_Template_256;
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new System.Drawing.Size(23, 22);
            btnPrint.ToolTipText = "Print preview (send to Word)";
            btnPrint.Click += new System.EventHandler(btnPrint_Click);
            // 
            // btnCreateReport
            // 
            btnCreateReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnCreateReport.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.btnPrint;
            btnCreateReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnCreateReport.Name = "btnCreateReport";
            btnCreateReport.Size = new System.Drawing.Size(23, 22);
            btnCreateReport.Text = "Show report generator";
            btnCreateReport.Click += new System.EventHandler(this.btnCreateReport_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnResultSetting
            // 
            btnResultSetting.Image = (System.Drawing.Image)resources.GetObject("btnResultSetting.Image");
            btnResultSetting.Name = "btnResultSetting";
            btnResultSetting.Size = new System.Drawing.Size(23, 22);
            btnResultSetting.ToolTipText = "Result menu (show dialog)";
            btnResultSetting.Click += new System.EventHandler(btnResultSetting_Click);
            // 
            // btnShowResultDialog
            // 
            btnShowResultDialog.Image = (System.Drawing.Image)resources.GetObject("btnShowResultDialog.Image");
            btnShowResultDialog.Name = "btnShowResultDialog";
            btnShowResultDialog.Size = new System.Drawing.Size(23, 22);
            btnShowResultDialog.ToolTipText = "Show/Hide result window";
            btnShowResultDialog.Click += new System.EventHandler(btnShowResultWindow_Click);
            // 
            // btnZoom
            // 
            btnZoom.CheckOnClick = true;
            btnZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnZoom.Image = (System.Drawing.Image)resources.GetObject("btnZoom");
            btnZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnZoom.Name = "btnZoom";
            btnZoom.Size = new System.Drawing.Size(23, 22);
            btnZoom.Text = "toolStripButton1";
            btnZoom.ToolTipText = "Zoom";
            btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // btnGlobalChartSettings
            // 
            btnGlobalChartSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnGlobalChartSettings.Image = (System.Drawing.Image)resources.GetObject("btnGlobalChartSettings.Image");
            btnGlobalChartSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnGlobalChartSettings.Name = "btnGlobalChartSettings";
            btnGlobalChartSettings.Size = new System.Drawing.Size(23, 22);
            btnGlobalChartSettings.Text = "toolStripButton1";
            btnGlobalChartSettings.ToolTipText = "Global chart setting";
            btnGlobalChartSettings.Click += new System.EventHandler(this.btnGlobalChartSettings_Click);
            // 
            // btnAnnotations
            // 
            btnAnnotations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnAnnotations.Image = (System.Drawing.Image)resources.GetObject("Annotation");
            btnAnnotations.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnAnnotations.Name = "btnAnnotations";
            btnAnnotations.Size = new System.Drawing.Size(23, 22);
            btnAnnotations.Text = "Annotation On/Off";
            btnAnnotations.ToolTipText = "Show peak value";
            btnAnnotations.Click += new System.EventHandler(this.btnAnnotations_Click);
            // 
            // TvcResultControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(toolStrip1);
            Name = "TvcResultControl";
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The first four buttons are public so that other code can reach them directly.
        /// </summary>
        public System.Windows.Forms.ToolStripButton btnShowResultDialog;
        public System.Windows.Forms.ToolStripButton btnAddToReport;
        public System.Windows.Forms.ToolStripButton btnPrint;
        public System.Windows.Forms.ToolStripButton btnResultSetting;
        private System.Windows.Forms.ToolStripButton btnZoom;
        private System.Windows.Forms.ToolStripButton btnGlobalChartSettings;
        private System.Windows.Forms.ToolStripButton btnAnnotations;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCreateReport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        #endregion
    }
}
