/*
 * Hosts the input and result tabs of a gear rating calculation inside one WinForms control. Every
 * input page is built around the same Data instance. Data events keep the load-case and
 * ice-extension tabs in step with the chosen calculation type. Calculate pushes the UI into Data,
 * runs Solver to fill Output, then creates or reuses the result pages and lets each one recompute.
 * One print path gathers result text and charts for the chosen load cases into RTF for WordExport.
 * The other fills placeholder tags and checkboxes in an RTF data sheet template and opens the
 * written file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Documents;
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.GearRating.Model.Calculation;
using GALDALOR.NMCP.GearRating.Win.Properties;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>
    /// The parameterless constructor builds the full UI. The bool constructor creates only the
    /// results container and reads the licence. It skips InitializeComponent and leaves Data,
    /// Output and the input pages unset, so a caller must assign Data and Output before calling
    /// Calculate.
    /// </summary>
    public class ucMasterControl : NMCPCalculationToolBase
    {
        /// <summary>
        /// Working copy of the data sheet template that the TemplateReplace overloads edit in
        /// place. It is created anew on each data sheet print, and every TemplateReplace call needs
        /// it to be non-null.
        /// </summary>
        private StringBuilder _reportBuilder;
        /// <summary>
        /// Holds the number of load-case tabs chosen by the last UpdateLoadCaseCount pass.
        /// </summary>
        private int _currentloadcasecount = 1;
        /// <summary>
        /// Unedited template text. TemplateCheckonCheckBox looks up its offsets here rather than in
        /// _reportBuilder, so those offsets are not shifted by tags replaced earlier.
        /// </summary>
        private string _dataSheetTemplateContent = "";
        /// <summary>
        /// Makes EnterTool read stored data only on the first entry for this instance.
        /// </summary>
        private bool _dataloaded;
        /// <summary>
        /// True only while UpdateFromData runs. In that window UpdateLoadCaseCount only trims
        /// load-case tabs and never inserts any.
        /// </summary>
        private bool _loadFromData;
        /// <summary>
        /// Passed to the solver, and decides whether ice results are built and printed. EnterTool
        /// refreshes it on every entry; the test constructor sets it once.
        /// </summary>
        private bool _withIceClassLicense;
        private ucContainer pageInput;
        private ucGeneral pageGeneral;
        private ucGeometry pageGeometry;
        private ucGeometryRelated pageGeometryRelated;
        private ucTool pageTool;
        private ucMaterial pageMaterial;
        private ucLubricationData pageLubricationData;
        private ucIceExtension pageIceExtension;
        /// <summary>
        /// Results container. It is created in both constructors but joins tabMain only on the
        /// first non-test Calculate.
        /// </summary>
        private ucContainer pageOutput;
        /// <summary>
        /// The result pages stay null until the first Calculate creates them.
        /// </summary>
        private ucSimple pageSimple;
        private ucFull pageFull;
        private ucLoadShare pageLoadShare;
        private ucFlash pageFlash;
        /// <summary>
        /// The hardness pages are created lazily, on the first calculation that uses OBBEBEX.
        /// </summary>
        private ucHardness pagePHardness;
        private ucHardness pageWHardness;
        /// <summary>
        /// Rebuilt on every calculation that shows ice results.
        /// </summary>
        private ucIceResult pageIceResult;
        /// <summary>
        /// Set by each Calculate from the standard in use at that moment. btnPrint_Click reads it,
        /// so printing follows the last run rather than the current inputs.
        /// </summary>
        private bool isObbebex = false;
        /// <summary>
        /// When set, Calculate skips validation, tab handling, button state and message boxes.
        /// </summary>
        private bool _testPurpose;
        /// <summary>
        /// Set by EnterTool when storage returns no stream, and cleared by Save. While it is set,
        /// IsDirty reports true without comparing any files.
        /// </summary>
        private bool _isNewInstance;

        private System.ComponentModel.IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton btnCalculate;
        private ToolStripButton btnPrint;
        private ToolStripButton btnPrintSheet;
        private SplitContainer splitContainer1;
        private NMCPTabControl tabMain;

        /// <summary>
        /// Shared input model. Each input and result page is constructed with the instance held
        /// here.
        /// </summary>
        public Data Data { get; set; }

        public Output Output { get; set; }

        /// <summary>
        /// Test accessors for the result pages. Each returns null until the first Calculate.
        /// </summary>
        public ucSimple PageSimpleTest { get { return pageSimple; } }

        public ucFull PageFullTest { get { return pageFull; } }

        public ucIceResult PageIceResultTest { get { return pageIceResult; } }

        /// <summary>
        /// Always holds ten entries, for Load #1 to #10 at index 0 to 9. Only their presence in
        /// pageInput changes, never the list itself.
        /// </summary>
        private System.Collections.Generic.List<ucContainer> pageLoads = new System.Collections.Generic.List<ucContainer>();
        private System.Collections.Generic.List<ucExternalLoad> pageExternals = new System.Collections.Generic.List<ucExternalLoad>();
        private System.Collections.Generic.List<ucInternalLoad> pageInternals = new System.Collections.Generic.List<ucInternalLoad>();

        /// <summary>
        /// Test-only constructor. It creates no UI controls, so btnPrint and tabMain remain null,
        /// which is why Calculate guards them with _testPurpose.
        /// </summary>
        public ucMasterControl(bool test)
        {
            _testPurpose = test;
            pageOutput = new ucContainer("Results");

            if (_testPurpose)
            {
                // Outside tests, EnterTool sets this flag instead.
                _withIceClassLicense = Licence.HasGearRatingIceLicence(OID);
            }
        }
        public ucMasterControl()
        {
            // This must run first, because btnPrint and tabMain are created inside it.
            InitializeComponent();
            // Printing stays disabled until a calculation has completed.
            btnPrint.Enabled = false;

            Data = new Data();
            Output = new Output();
            pageInput = new ucContainer("Input");
            pageGeneral = new ucGeneral(Data);
            pageGeometry = new ucGeometry(Data);
            pageGeometryRelated = new ucGeometryRelated(Data);
            pageTool = new ucTool(Data);
            pageMaterial = new ucMaterial(Data);
            pageIceExtension = new ucIceExtension(Data);

            // All ten load cases get their container and their external and internal pages up
            // front. Each page receives its 1-based case number i.
            for (int i = 1; i <= 10; i++)
            {
                pageLoads.Add(new ucContainer("Load #" + i.ToString()));
                pageExternals.Add(new ucExternalLoad(Data, i));
                pageInternals.Add(new ucInternalLoad(Data, i));
            }

            pageLubricationData = new ucLubricationData(Data);

            // The order of these AddPage calls fixes the input tab order. UpdateLoadCaseCount
            // later puts the ice extension back at the position after the lubrication page.
            pageInput.AddPage(pageGeneral);
            pageInput.AddPage(pageGeometry);
            pageInput.AddPage(pageGeometryRelated);
            pageInput.AddPage(pageTool);
            pageInput.AddPage(pageMaterial);
            pageInput.AddPage(pageLubricationData);
            pageInput.AddPage(pageIceExtension);

            // All ten load tabs are added here. The first resync triggered by events or by
            // UpdateFromData trims them to the needed count.
            for (int i = 1; i <= 10; i++)
            {
                var _pageload = pageLoads[i - 1];
                pageInput.AddPage(_pageload);
                _pageload.AddPage(pageExternals[i - 1]);
                _pageload.AddPage(pageInternals[i - 1]);
            }

            tabMain.TabPages.Add(pageInput);

            // The results container is added to tabMain only after the first successful non-test
            // calculation.
            pageOutput = new ucContainer("Results");

            // This replaces the blue BackColor set in InitializeComponent.
            BackColor = System.Drawing.Color.White;

            // Both events resync the load-case tabs, because Simplified forces a single case and the
            // ice class type decides whether the ice extension page is shown.
            Data.CalculationTypeChanged += _data_CalculationTypeChanged;
            Data.LoadCaseCountChanged += _data_LoadCaseCountChanged;

            // Copying load cases on the general page changes Data behind the other pages, so every
            // page is reloaded from Data.
            pageGeneral.AfterCopyLoadCases += pageGeneral_UpdateToUI;
        }

        void pageGeneral_UpdateToUI(object sender, EventArgs e)
        {
            UpdateFromData();
        }

        void _data_LoadCaseCountChanged(object sender, EventArgs e)
        {
            UpdateLoadCaseCount();
        }

        void _data_CalculationTypeChanged(object sender, EventArgs e)
        {
            UpdateLoadCaseCount();
        }

        /// <summary>
        /// Simplified calculations always get exactly one load-case tab, whatever Data.LoadCases
        /// holds. While loading from data, this only removes surplus tabs, from Load #10 down to
        /// just above the target, and never inserts any. In normal use it removes Load #2 to #10
        /// and reinserts #2 to #N, each one after its predecessor, so the tabs stay in order Load
        /// #1 to #N. Load #1 is never removed in normal use.
        /// </summary>
        private void UpdateLoadCaseCount()
        {
            // Simplified with LoadCases 4 gives 1. Any other type with LoadCases 3 gives 3.
            int targetLoadcaseCount = Data.CalculationType == CalculationType.Simplified ? 1 : Data.LoadCases;

            if (_loadFromData)
            {
                // With target 3 this removes Load #10 down to #4, top first. Tabs #1 to #3 are not
                // touched.
                for (int i = 10; i > targetLoadcaseCount; i--)
                    pageInput.RemovePage(pageLoads[i - 1]);
            }
            else
            {
                // Normal path: Load #2 to #10 are cleared before the needed ones are reinserted,
                // so no tab is left duplicated or out of order.
                for (int i = 2; i <= 10; i++)
                    pageInput.RemovePage(pageLoads[i - 1]);
            }

            if (targetLoadcaseCount > 1 && !_loadFromData)
            {
                // The second argument is the page to insert after. With target 3, #2 goes after #1
                // and then #3 after #2.
                for (int i = 2; i <= targetLoadcaseCount; i++)
                    pageInput.InsertPage(pageLoads[i - 1], pageLoads[i - 2]);
            }

            _currentloadcasecount = targetLoadcaseCount;

            // The Contains checks stop the page from being removed twice or inserted twice. Only
            // GeneralWithIceClass keeps the ice extension tab.
            if (pageInput.Contains(pageIceExtension) && Data.CalculationType != CalculationType.GeneralWithIceClass)
                pageInput.RemovePage(pageIceExtension);
            else if (!pageInput.Contains(pageIceExtension) && Data.CalculationType == CalculationType.GeneralWithIceClass)
                pageInput.InsertPage(pageIceExtension, pageLubricationData.TabIndex + 1);
        }

        /// <summary>
        /// Detaches the geometry page's leave handler when the child window closes.
        /// </summary>
        public override void CloseChildWindow()
        {
            pageGeometry.UnRegisterLeaveEvent();
        }

        /// <summary>
        /// If the calculation is modified, return true
        /// </summary>
        public override bool IsDirty
        {
            // Writes the current Data to newFileName as a side effect. It then compares that file
            // with the snapshot in originalFileName, which EnterTool or Save wrote. When
            // SaveToStream returns null, the result is not dirty.
            get
            {
                if (_isNewInstance)
                    return true;

                using (var dataStream = Data.SaveToStream())
                {

                    if (dataStream != null)
                        SaveToFile(dataStream, newFileName);
                    else
                        return false;
                }

                // The answer is the negation of Compare on the snapshot and the fresh file.
                return !Compare(originalFileName, newFileName);
            }
        }

        /// <summary>
        /// Save the Gear Rating Input to a nmcpResult file.
        /// </summary>
        /// <param name="fileName">the file name of the saved data file</param>
        public override void Save(string fileName)
        {
            // The one stream is written twice: first to the target, then to originalFileName. The
            // second write moves the IsDirty baseline to the state just saved. An empty or null
            // fileName sends the data to storage instead of a file.
            var stream = Data.SaveToStream();

            if (string.IsNullOrEmpty(fileName))
                SaveToStorage(stream);
            else
                SaveToFile(stream, fileName);

            //Save original file to temp path
            SaveToFile(stream, originalFileName);

            stream.Close();

            // Once saved, the instance counts as existing, so IsDirty goes back to comparing
            // files.
            _isNewInstance = false;
        }

        /// <summary>
        /// Pushes every page into Data first, so validation sees the current edits. On failure it
        /// shows the validator's text and returns false.
        /// </summary>
        private bool CheckData()
        {
            UpdateToData();

            string s = "";
            if (!DataUtility.CheckData(Data, out s))
            {
                string Msg = "Insufficient input";

                MessageBox.Show(s, Msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Order: reset flags, optionally prepare ISO/OBBEBEX data, validate (not in tests), set up
        /// the result tabs, solve, then let each page recompute from Output.
        /// </summary>
        public void Calculate()
        {
            // Both flags are cleared before solving. The print button stays disabled if validation
            // fails below.
            Data.CalcOK = false;
            if (!_testPurpose) btnPrint.Enabled = false;
            Data.IsIceClassExtension = false;

            // Captured once per run. Printing later reuses this value.
            isObbebex = Data.CalculationStandard == CalculationStandard.Obbebex;

            Solver solver = new Solver(Data, Output);

            // Runs only for a non-OBBEBEX standard that also applies the class rules, and it runs
            // before CheckData.
            if (!isObbebex && Data.IsIsoAndObbebexClass)
                solver.PrepareIsoObbebexData();

            // Test runs skip CheckData, and with it UpdateToData, so tests must fill Data
            // directly.
            if (!_testPurpose && !CheckData())
                return;

            // Result pages are built once, on the first calculation, and reused afterwards.
            // Hardness pages are created here only if the first run is OBBEBEX. The block further
            // down adds or removes them when the standard changes between runs.
            if (pageSimple == null)
            {
                // These four result pages are created together, once, and then reused by every
                // later run.
                pageSimple = new ucSimple(Data, Output);
                pageLoadShare = new ucLoadShare(Data, Output);
                pageFlash = new ucFlash(Data, Output);
                pageFull = new ucFull(Data, Output);
                if (isObbebex)
                {
                    pagePHardness = new ucHardness(Data, Output, DrivingMember.Pinion);
                    pageWHardness = new ucHardness(Data, Output, DrivingMember.Wheel);
                }

                // In test mode the pages exist for the test accessors but are never placed in any
                // tab.
                if (!_testPurpose)
                {
                    pageOutput.AddPage(pageSimple);
                    pageOutput.AddPage(pageFull);
                    pageOutput.AddPage(pageLoadShare);
                    pageOutput.AddPage(pageFlash);
                    if (isObbebex)
                    {
                        pageOutput.AddPage(pagePHardness);
                        pageOutput.AddPage(pageWHardness);
                    }

                    tabMain.TabPages.Add(pageOutput);
                }
            }

            // Any ice result page left from an earlier run is removed here. A new one is built
            // below when it applies.
            if (pageIceResult != null && (pageOutput.TabPages.IndexOf(pageIceResult) != -1))
            {
                pageOutput.RemovePage(pageIceResult);
            }

            // Brings the hardness tabs in line with the current standard. It creates them if the
            // first run was not OBBEBEX, and it avoids adding them twice.
            if (isObbebex)
            {
                if (pagePHardness == null) pagePHardness = new ucHardness(Data, Output, DrivingMember.Pinion);
                if (pageWHardness == null) pageWHardness = new ucHardness(Data, Output, DrivingMember.Wheel);
                if (!pageOutput.TabPages.Contains(pagePHardness))
                    pageOutput.AddPage(pagePHardness);
                if (!pageOutput.TabPages.Contains(pageWHardness))
                    pageOutput.AddPage(pageWHardness);
            }
            else
            {
                if ((pagePHardness != null) && pageOutput.TabPages.Contains(pagePHardness))
                    pageOutput.RemovePage(pagePHardness);
                if ((pageWHardness != null) && pageOutput.TabPages.Contains(pageWHardness))
                    pageOutput.RemovePage(pageWHardness);
            }

            // The solve and the page refreshes run inside a CursorKeeper using block set to the
            // wait cursor.
            using (new CursorKeeper(Cursors.WaitCursor))
            {
                // Output must be filled here before any page's Calculate reads it.
                solver.Calculate(_withIceClassLicense);

                pageSimple.Calculate();
                pageFull.Calculate();
                if (Data.CalculationType == CalculationType.GeneralWithIceClass)
                {
                    // With the UI and no licence, only a notice is shown and no ice page is
                    // created. In test mode the ice page is always built.
                    if (!_testPurpose && !_withIceClassLicense)
                    {
                        MessageBox.Show(@"The current licence-level is not valid for ice-class calculations. Only main class results will be shown.",
                                        "Nauticus Machinery Licence Check", MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }
                    else
                    {
                        // A fresh instance each run, added after the pages already in the results
                        // container.
                        pageIceResult = new ucIceResult(Data, Output);
                        pageIceResult.ShowResult();
                        pageOutput.AddPage(pageIceResult);
                    }
                }
                pageLoadShare.Calculate();
                pageFlash.Calculate();
                if (isObbebex)
                {
                    pagePHardness.Calculate();
                    pageWHardness.Calculate();
                }
            }
            // Reached only when validation passed, so Print is enabled only after a completed
            // calculation. The results tab is then brought to the front.
            if (!_testPurpose)
            {
                btnPrint.Enabled = true;
                tabMain.SelectTab(pageOutput);
            }

        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            Calculate();
        }

        /// <summary>
        /// isObbebex and the result pages come from the last Calculate, not from the current Data.
        /// Print is enabled only after a calculation has completed.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The user picks the load cases to report. Cancel leaves the report uncreated.
            var dlg = new dlgLoadcaseSelection(Data);
            if (dlg.ShowDialog() == DialogResult.Cancel)
                return;

            // These are load-case identifiers from the dialog, passed unchanged to SetLC and to
            // the report builders.
            var lets = dlg.SelectedLoadcaseIndex;

            var wordExport = new WordExport();

            // The header and footer are set with an empty string argument.
            SetDefaultHeaderAndFooter(wordExport, @"");
            var doc = new FlowDocument();

            // The main result section goes first, then one detailed section per selected case, all
            // in the same FlowDocument.
            pageFull.CreateMainResultReport(doc, lets);
            // Each chart page is switched to the load case with SetLC before GetImage, so the
            // embedded charts match that case. Hardness charts exist only for OBBEBEX; other
            // standards pass null.
            foreach (var lc in lets)
            {
                if (isObbebex)
                {
                    pagePHardness.SetLC(lc);
                    pageWHardness.SetLC(lc);
                }

                pageLoadShare.SetLC(lc);
                pageFlash.SetLC(lc);
                if (isObbebex)
                {
                    pageFull.CreateDetailedReportForEachCase(doc,
                        lc,
                        pagePHardness.GetImage(),
                        pageWHardness.GetImage(),
                        pageLoadShare.GetImage(),
                        pageFlash.GetImage());
                }
                else
                {
                    pageFull.CreateDetailedReportForEachCase(doc,
                        lc,
                        null,
                        null,
                        pageLoadShare.GetImage(),
                        pageFlash.GetImage());
                }
            }

            // The report pieces are collected as RTF strings: one for the main document and, when
            // it applies, one for the ice results. Empty conversions are dropped.
            var texts = new System.Collections.Generic.List<string>();

            var rtfText = WordExport.GetRTFData(doc);
            if (rtfText != string.Empty)
                texts.Add(rtfText);

            // The ice section needs the ice calculation type, an ice page from the last Calculate,
            // and the licence flag as it is at print time.
            if (Data.CalculationType == CalculationType.GeneralWithIceClass && pageIceResult != null)
            {
                if (_withIceClassLicense)
                {
                    var iceDoc = new FlowDocument();
                    pageIceResult.CreateIceTextResult(iceDoc, true);

                    // The four ice charts are fetched by chart name and appended in a fixed order:
                    // pinion and wheel contact stress, then pinion and wheel tooth root stress.
                    FlowDocumentReport.AddPicture(iceDoc,
                        pageIceResult.GetImage("Contact Stress Chart Pinion", FileFormat.EnhancedMetafile));

                    FlowDocumentReport.AddPicture(iceDoc,
                        pageIceResult.GetImage("Contact Stress Chart Wheel", FileFormat.EnhancedMetafile));

                    FlowDocumentReport.AddPicture(iceDoc,
                        pageIceResult.GetImage("Tooth root Stress Chart Pinion", FileFormat.EnhancedMetafile));

                    FlowDocumentReport.AddPicture(iceDoc,
                        pageIceResult.GetImage("Tooth root Stress Chart Wheel", FileFormat.EnhancedMetafile));

                    rtfText = WordExport.GetRTFData(iceDoc);
                    if (rtfText != string.Empty)
                        texts.Add(rtfText);
                }
            }

            // The file name uses the invariant-culture timestamp with '/' and ':' changed to '_',
            // giving a shape like Report_GearRating_MM_dd_yyyy HH_mm_ss.rtf in the temp folder.
            string strTempPath = Path.Combine(FileVisitor.GetTempPath(),
                                      "Report_GearRating_" +
                                      System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture).
                                          Replace('/', '_').Replace(':', '_') + ".rtf");

            // WordExport receives the list of RTF strings and the target path.
            wordExport.Open(texts, strTempPath);
        }

        /// <summary>
        /// On first entry this loads Data from storage, stores a baseline copy for IsDirty, and
        /// fills the pages. On every entry it refreshes the ice licence flags.
        /// </summary>
        public override void EnterTool()
        {
            if (!_dataloaded)
            {
                // Loads the model from the first stream that storage returns.
                Data.LoadFromStream(LoadFromStorage());

                // A second LoadFromStorage stream is written to originalFileName as the IsDirty
                // baseline. A null stream marks the calculation as new.
                using (var dataStream = LoadFromStorage())
                {
                    if (dataStream != null)
                        SaveToFile(dataStream, originalFileName);
                    else
                        _isNewInstance = true;
                }

                _dataloaded = true;
                // The true flag is passed only to the general page, so it can tell it is reloading
                // from stored data.
                UpdateFromData(true);
            }

            // Read on each entry, so a change of licence takes effect the next time the tool is
            // entered.
            pageIceExtension.GearRatingIceLicence = Licence.HasGearRatingIceLicence(Calculation.OID);
            _withIceClassLicense = Licence.HasGearRatingIceLicence(Calculation.OID);

            base.EnterTool();
        }

        /// <summary>
        /// Update the data in UI to the data module context
        /// </summary>
        public void UpdateToData()
        {
            pageGeneral.UpdateToData();
            pageGeometry.UpdateToData();
            pageGeometryRelated.UpdateToData();
            pageTool.UpdateToData();
            pageMaterial.UpdateToData(true);

            for (int i = 1; i <= 10; i++)
            {
                pageExternals[i - 1].UpdateToData();
                pageInternals[i - 1].UpdateToData();
            }

            pageLubricationData.UpdateToData();

            if (Data.CalculationType == CalculationType.GeneralWithIceClass)
                pageIceExtension.UpdateToData();
        }

        /// <summary>
        /// Fills all pages from Data. While the pages load, _loadFromData makes any load-case
        /// resync raised by Data events only trim tabs.
        /// </summary>
        public void UpdateFromData(bool isDeSerializing = false)
        {
            _loadFromData = true;

            pageGeneral.UpdateFromData(isDeSerializing);
            pageGeometry.UpdateFromData();
            // Each GearTypeChanged handler is called directly with null sender and args, so these
            // pages run their gear-type update without an event being raised.
            pageGeometry.GearTypeChanged(null, null);
            pageGeometryRelated.UpdateFromData();
            pageGeometryRelated.GearTypeChanged(null, null);
            pageTool.UpdateFromData();
            pageTool.GearTypeChanged(null, null);
            pageMaterial.UpdateFromData();

            // Matches UpdateToData: the ice extension page is read only for the ice-class type.
            if (Data.CalculationType == CalculationType.GeneralWithIceClass)
                pageIceExtension.UpdateFromData();

            for (int i = 1; i <= 10; i++)
            {
                pageExternals[i - 1].UpdateFromData();
                pageInternals[i - 1].UpdateFromData();
                // Each internal load page also runs its gear-type handler after loading.
                pageInternals[i - 1]._data_GearTypeChanged(null, null);
            }

            pageLubricationData.UpdateFromData();

            // This pass runs with the flag still set, so it only removes surplus tabs. Later Data
            // events go back to the normal remove-and-reinsert path.
            UpdateLoadCaseCount();

            _loadFromData = false;
        }

        /// <summary>
        /// StringBuilder.Replace changes every occurrence of the tag. A tag used several times in
        /// the template gets the same value in each place.
        /// </summary>
        private void TemplateReplace(string sTag, string sNew)
        {
            _reportBuilder.Replace(sTag, sNew);
        }

        /// <summary>
        /// Doubles default to 2 decimals, formatted through Utilities.Double2String.
        /// </summary>
        private void TemplateReplace(string sTag, double dVal)
        {
            TemplateReplace(sTag, dVal, 2);
        }

        private void TemplateReplace(string sTag, double dVal, int iPrec)
        {
            string sVal = Utilities.Double2String(dVal, iPrec);
            _reportBuilder.Replace(sTag, sVal);
        }

        /// <summary>
        /// Integers are written with plain ToString.
        /// </summary>
        private void TemplateReplace(string sTag, int iVal)
        {
            _reportBuilder.Replace(sTag, iVal.ToString());
        }

        /// <summary>
        /// Ticks a form checkbox in the RTF template. It finds the text between the checkbox's
        /// bookmark start and its field name in the original template, edits that copy, then swaps
        /// it into _reportBuilder.
        /// </summary>
        private void TemplateCheckonCheckBox(string checkboxName)
        {
            try
            {
                // When either marker is missing, IndexOf gives -1 and the Substring below throws.
                // The catch then leaves the checkbox as it was.
                var startIndex = _dataSheetTemplateContent.IndexOf("bkmkstart " + checkboxName);
                var endIndex = _dataSheetTemplateContent.IndexOf("ffname " + checkboxName);
                // The end marker must follow the start marker, or the negative length throws,
                // which is caught as above.
                var checkboxStr = _dataSheetTemplateContent.Substring(startIndex, endIndex - startIndex);

                var formCheckBoxIndex = checkboxStr.IndexOf("FORMCHECKBOX");
                var dataFieldIndex = checkboxStr.IndexOf("datafield");
                var formFieldIndex = checkboxStr.IndexOf("{\\*\\formfield");

                // Takes the text from a fixed offset past the datafield marker up to the formfield
                // group, and swaps its first character for "0".
                var origCheckBoxStr = checkboxStr.Substring(dataFieldIndex + 12, formFieldIndex - dataFieldIndex - 12);
                var newCheckBoxStr = "0" + origCheckBoxStr.Substring(1, origCheckBoxStr.Length - 1);

                var fixedCheckStr = new StringBuilder(checkboxStr);
                // Each edit is limited to the part of the region from the relevant marker to its
                // end, so text before that marker is left alone.
                fixedCheckStr.Replace("insrsid13448460", "insrsid13400592", formCheckBoxIndex,
                    checkboxStr.Length - formCheckBoxIndex);
                fixedCheckStr.Replace(origCheckBoxStr, newCheckBoxStr, dataFieldIndex,
                    checkboxStr.Length - dataFieldIndex);
                fixedCheckStr.Replace("ffres25", "ffres1", dataFieldIndex, checkboxStr.Length - dataFieldIndex);

                // The region text must still appear unchanged in _reportBuilder. If earlier
                // replacements altered it, this Replace matches nothing and the box stays
                // unticked. All matching copies are replaced.
                _reportBuilder.Replace(checkboxStr, fixedCheckStr.ToString());
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Validates the inputs, picks a load case, then fills every data sheet tag and checkbox.
        /// It returns false when validation fails, the dialog is cancelled, or no case is chosen.
        /// </summary>
        private bool FixTags()
        {
            if (!CheckData())
                return false;

            // Case 1 is the default. The selection dialog is shown only when there is more than
            // one load case.
            var loadData = Data.GetLoadData(1);

            if (Data.LoadCases > 1)
            {
                var dlg = new dlgSelectLoadcase(Data.LoadCases);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // A negative LoadCase from the dialog means no case was chosen. The user is
                    // told, and printing stops.
                    if (dlg.LoadCase >= 0)
                        loadData = Data.GetLoadData(dlg.LoadCase);
                    else
                    {
                        MessageBox.Show(@"Please select the load case to print", @"Print datasheet");
                        return false;
                    }
                }
                else
                    return false;
            }

            using (new CursorKeeper(Cursors.WaitCursor))
            {
                // Supplies the derived values the sheet prints, such as Kv, the stress limits, the
                // centre distance and the alpha factors.
                var model = new ClassNote_41_2(Data);

                // Precision here is 1 decimal for power and speed and 0 for torque.
                TemplateReplace("<#P#>", loadData.MaxNominalRatedPower, 1);
                TemplateReplace("<#n#>", loadData.NominalRatedSpeed, 1);
                TemplateReplace("<#T#>", loadData.MaxNominalTorque, 0);
                // Load description checkboxes are ticked only under OBBEBEX. Any other description
                // ticks none.
                if (Data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    if (loadData.CommonClassNoteData.PLoadDescription == LoadDescription.Unidirectional)
                    {
                        TemplateCheckonCheckBox(DataSheetCheckbox.UnidirLoad.Description());
                    }
                    else if (loadData.CommonClassNoteData.PLoadDescription == LoadDescription.FullLoad)
                    {
                        TemplateCheckonCheckBox(DataSheetCheckbox.FullLoad.Description());
                    }
                    else if (loadData.CommonClassNoteData.PLoadDescription ==
                        LoadDescription.OccasionalFullLoad)
                    {
                        TemplateCheckonCheckBox(DataSheetCheckbox.Occasional.Description());
                    }
                }

                TemplateReplace("<#z0#>", Data.PTeeth);
                TemplateReplace("<#z1#>", Data.WTeeth);

                // These two groups are independent: the first ticks the single or double helix box,
                // and the second ticks a box for Gleason, palloid or cyclo-palloid. Gleason and
                // the Klingelnberg types tick nothing in the first group.
                if ((Data.GearType == GearType.Cylindrical) ||
                     (Data.GearType == GearType.CylindricalInternal))
                {
                    TemplateCheckonCheckBox(DataSheetCheckbox.SingleHelix.Description());
                }
                else if (Data.GearType == GearType.CylindricalDouble)
                {
                    TemplateCheckonCheckBox(DataSheetCheckbox.DoubleHelix.Description());
                }

                if (Data.GearType == GearType.Gleason)
                {
                    TemplateCheckonCheckBox(DataSheetCheckbox.Gleason.Description());
                }
                else if (Data.GearType == GearType.KlingelnbergPalloid)
                {
                    TemplateCheckonCheckBox(DataSheetCheckbox.Palloid.Description());
                }
                else if (Data.GearType == GearType.KlingelnbergZycloPalloid)
                {
                    TemplateCheckonCheckBox(DataSheetCheckbox.CycloPalloid.Description());
                }

                if (Data.DrivingMember == DrivingMember.Pinion)
                {
                    TemplateCheckonCheckBox(DataSheetCheckbox.DrivingMemberP.Description());
                }
                else
                {
                    TemplateCheckonCheckBox(DataSheetCheckbox.DrivingMemberW.Description());
                }

                // A positive ice application factor prints "Yes" plus its value. Zero or below
                // prints "No" and a single space.
                TemplateReplace("<#Ice#>", loadData.ICEApplicationFactor > 0 ? "Yes" : "No");
                TemplateReplace("<#KA#>", loadData.ApplicationFactor);
                if (loadData.ICEApplicationFactor > 0)
                {
                    TemplateReplace("<#KAIce#>", loadData.ICEApplicationFactor);
                }
                else
                {
                    TemplateReplace("<#KAIce#>", " ");
                }
                TemplateReplace("<#KAP#>", loadData.PeakApplicationFactor);
                TemplateReplace("<#Kgamma#>", loadData.CommonClassNoteData.LoadSharingFactor);
                TemplateReplace("<#Kv#>", model.K_v_factor(loadData, 0));

                // Lookup tables are indexed by enum value minus one. For example PMaterialMethod
                // value 1 gives "Forged". A value outside 1 to the table length throws, and the
                // exception reaches the catch in btnPrintSheet_Click.
                var MatMethodName = new[] { "Forged", "Appr. forged bar", "Rolled", "Forged bar", "Cast" };
                var MatTypeName = new[] { "Case hard.", "Case hard.", "Case hard.", "Case hard.", "Gas nitr.", "Bth/gas nitr.",
                    "Ind.hrd.root", "Ind.hrd.flnk.", "Thro.hard.", "Carb.steel."};
                var strAlternatingTooth = new[] { "Stress reversal at each rotation", "Stress reversal after numerous rotations", "No reduction" };

                // Names are cut to fit their cells: pinion after 7 characters and wheel after 9,
                // each followed by ".". For example "ABCDEFGHIJ" becomes "ABCDEFG." for the
                // pinion.
                if (Data.PMaterialName.Length > 7)
                    TemplateReplace("<#MatP#>", Data.PMaterialName.Substring(0, 7) + ".");
                else
                    TemplateReplace("<#MatP#>", Data.PMaterialName);

                if (Data.WMaterialName.Length > 9)
                    TemplateReplace("<#MatW#>", Data.WMaterialName.Substring(0, 9) + ".");
                else
                    TemplateReplace("<#MatW#>", Data.WMaterialName);

                // OBBEBEX uses the short table on MaterialType. ISO with the class rules swaps in
                // a longer table indexed by the IsoObbebex material enums.
                if (Data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    TemplateReplace("<#HeatP#>", MatTypeName[((int)Data.PMaterialType) - 1]);
                    TemplateReplace("<#HeatW#>", MatTypeName[((int)Data.WMaterialType) - 1]);
                }
                else if (Data.CalculationStandard == CalculationStandard.Iso && Data.IsIsoAndObbebexClass)
                {
                    MatTypeName = new[] { "Case hard. steel", "Gas nitr. steel", "Bath/gas nitr. alloyed steel",
                        "Ind. hard. alloyed steel", "Alloyed steel", "Unalloyed steel", "Structural steel", "Cast steel",
                        "Cast iron", " " };
                    TemplateReplace("<#HeatP#>", MatTypeName[((int)Data.PMaterialTypeIsoObbebex) - 1]);
                    TemplateReplace("<#HeatW#>", MatTypeName[((int)Data.WMaterialTypeIsoObbebex) - 1]);
                }

                // Method names are filled only outside ISO, and alternating-tooth text only
                // outside OBBEBEX. The enum is read only on the branch that uses it.
                TemplateReplace("<#ForgedP#>", Data.CalculationStandard == CalculationStandard.Iso ? "" : MatMethodName[((int)Data.PMaterialMethod) - 1]);
                TemplateReplace("<#ForgedW#>", Data.CalculationStandard == CalculationStandard.Iso ? "" : MatMethodName[((int)Data.WMaterialMethod) - 1]);
                TemplateReplace("<#AlternatingToothP#>", Data.CalculationStandard == CalculationStandard.Obbebex ? "" : strAlternatingTooth[((int)Data.PAlternatingTooth) - 1]);
                TemplateReplace("<#AlternatingToothW#>", Data.CalculationStandard == CalculationStandard.Obbebex ? "" : strAlternatingTooth[((int)Data.WAlternatingTooth) - 1]);

                string strFlank;
                // Seven spaces. Several cells are padded with this string when they have no value,
                // while others get a single space or an empty string.
                string blnk = "       ";

                // Types 1 to 4 are the four entries labelled "Case hard." in MatTypeName. Shot
                // peening, case depths and, under OBBEBEX, surface hardness are printed only for
                // these types; all others get blanks.
                strFlank = ((int)Data.PMaterialType < 5)
                    ? (Data.PShotPeened ? "Y" : "N")
                    : " ";

                TemplateReplace("<#Peen0#>", strFlank);
                strFlank = ((int)Data.WMaterialType < 5)
                    ? (Data.WShotPeened ? "Y" : "N")
                    : " ";
                TemplateReplace("<#Peen1#>", strFlank);

                // The high-grade checkboxes exist only on the OBBEBEX path.
                if (Data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    if (Data.PMaterialType == MaterialType.CaseHardenedHighGrade)
                        TemplateCheckonCheckBox(DataSheetCheckbox.HighGradeP.Description());

                    if (Data.WMaterialType == MaterialType.CaseHardenedHighGrade)
                        TemplateCheckonCheckBox(DataSheetCheckbox.HighGradeW.Description());
                }

                // ISO always prints tensile strength. Otherwise only types above 7 print it: types
                // 8, 9 and 10 map to "Ind.hrd.flnk.", "Thro.hard." and "Carb.steel." in
                // MatTypeName.
                strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Utilities.Double2String(Data.PBaseMaterialTensileStrength) :
                            ((int)Data.PMaterialType > 7) ? Utilities.Double2String(Data.PBaseMaterialTensileStrength) : " ";
                TemplateReplace("<#sigma_B0#>", strFlank);

                strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Utilities.Double2String(Data.WBaseMaterialTensileStrength) :
                            ((int)Data.WMaterialType > 7) ? Utilities.Double2String(Data.WBaseMaterialTensileStrength) : " ";
                TemplateReplace("<#sigma_B1#>", strFlank);

                strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Utilities.Double2String(Data.PBaseMaterialYieldStrength) :
                            ((int)Data.PMaterialType > 7) ? Utilities.Double2String(Data.PBaseMaterialYieldStrength) : " ";
                TemplateReplace("<#sigma_y0#>", strFlank);

                strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Utilities.Double2String(Data.WBaseMaterialYieldStrength) :
                            ((int)Data.WMaterialType > 7) ? Utilities.Double2String(Data.WBaseMaterialYieldStrength) : " ";
                TemplateReplace("<#sigma_y1#>", strFlank);

                // Elastic modulus is printed only for ISO.
                strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Utilities.Double2String(Data.PElasticModule) : " ";
                TemplateReplace("<#PElasticModule#>", strFlank);
                strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Utilities.Double2String(Data.WElasticModule) : " ";
                TemplateReplace("<#WElasticModule#>", strFlank);

                TemplateReplace("<#Blnk0#>", blnk);
                TemplateReplace("<#Blnk1#>", blnk);

                // Only the unit is used. The isSurface result is not read.
                HardnessUnit hUnit;
                bool isSurface;
                hUnit = model.SurfaceHardnessUnit(DrivingMember.Pinion, out isSurface);
                TemplateReplace("<#unit_pinion#>", hUnit.Description());
                hUnit = model.SurfaceHardnessUnit(DrivingMember.Wheel, out isSurface);
                TemplateReplace("<#unit_wheel#>", hUnit.Description());

                // Under OBBEBEX the fillet and flank hardness are printed only for types 1 to 4:
                // fillet falls back to one space, flank to the seven-space filler. Other standards
                // print all four values.
                if (Data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    strFlank = ((int)Data.PMaterialType < 5) ? Utilities.Double2String(Data.PFilletSurfaceHardness) : " ";
                    TemplateReplace("<#HV_min0#>", strFlank);
                    strFlank = ((int)Data.WMaterialType < 5) ? Utilities.Double2String(Data.WFilletSurfaceHardness) : " ";
                    TemplateReplace("<#HV_min1#>", strFlank);
                    strFlank = ((int)Data.PMaterialType < 5) ? Utilities.Double2String(Data.PMinFlankSurfaceHardness) : blnk;
                    TemplateReplace("<#HV_flank0#>", strFlank);
                    strFlank = ((int)Data.WMaterialType < 5) ? Utilities.Double2String(Data.WMinFlankSurfaceHardness) : blnk;
                    TemplateReplace("<#HV_flank1#>", strFlank);
                }
                else
                {
                    TemplateReplace("<#HV_min0#>", Utilities.Double2String(Data.PFilletSurfaceHardness));
                    TemplateReplace("<#HV_min1#>", Utilities.Double2String(Data.WFilletSurfaceHardness));
                    TemplateReplace("<#HV_flank0#>", Utilities.Double2String(Data.PMinFlankSurfaceHardness));
                    TemplateReplace("<#HV_flank1#>", Utilities.Double2String(Data.WMinFlankSurfaceHardness));
                }

                // Case depth pairs, for 550, 400 and 300 HV, max and min, are printed only for
                // types 1 to 4.
                strFlank = ((int)Data.PMaterialType < 5) ? Utilities.Double2String(Data.PDepthTo550HVmax) : blnk;
                TemplateReplace("<#t_550max0#>", strFlank);
                strFlank = ((int)Data.WMaterialType < 5) ? Utilities.Double2String(Data.WDepthTo550HVmax) : blnk;
                TemplateReplace("<#t_550max1#>", strFlank);

                strFlank = ((int)Data.PMaterialType < 5) ? Utilities.Double2String(Data.PDepthTo550HVmin) : blnk;
                TemplateReplace("<#t_550min0#>", strFlank);
                strFlank = ((int)Data.WMaterialType < 5) ? Utilities.Double2String(Data.WDepthTo550HVmin) : blnk;
                TemplateReplace("<#t_550min1#>", strFlank);

                strFlank = ((int)Data.PMaterialType < 5) ? Utilities.Double2String(Data.PDepthTo400HVmax) : blnk;
                TemplateReplace("<#t_400max0#>", strFlank);
                strFlank = ((int)Data.WMaterialType < 5) ? Utilities.Double2String(Data.WDepthTo400HVmax) : blnk;
                TemplateReplace("<#t_400max1#>", strFlank);

                // The 400 HV minimum depth has a third source. Types 1 to 4 use the min depth, the
                // two nitrided types use their single 400 HV depth, and all other types get the
                // filler.
                strFlank = blnk;
                if ((int)Data.PMaterialType < 5)
                    strFlank = Utilities.Double2String(Data.PDepthTo400HVmin);
                else if (Data.PMaterialType == MaterialType.GasNitridedApprovedGrade || Data.PMaterialType == MaterialType.BathOrGasNitrided)
                    strFlank = Utilities.Double2String(Data.PDepthTo400HV);
                TemplateReplace("<#t_400min0#>", strFlank);

                strFlank = blnk;
                if ((int)Data.WMaterialType < 5)
                    strFlank = Utilities.Double2String(Data.WDepthTo400HVmin);
                else if (Data.WMaterialType == MaterialType.GasNitridedApprovedGrade || Data.WMaterialType == MaterialType.BathOrGasNitrided)
                    strFlank = Utilities.Double2String(Data.WDepthTo400HV);
                TemplateReplace("<#t_400min1#>", strFlank);

                strFlank = ((int)Data.PMaterialType < 5) ? Utilities.Double2String(Data.PDepthTo300HVmax) : blnk;
                TemplateReplace("<#t_300max0#>", strFlank);
                strFlank = ((int)Data.WMaterialType < 5) ? Utilities.Double2String(Data.WDepthTo300HVmax) : blnk;
                TemplateReplace("<#t_300max1#>", strFlank);
                strFlank = ((int)Data.PMaterialType < 5) ? Utilities.Double2String(Data.PDepthTo300HVmin) : blnk;
                TemplateReplace("<#t_300min0#>", strFlank);
                strFlank = ((int)Data.WMaterialType < 5) ? Utilities.Double2String(Data.WDepthTo300HVmin) : blnk;
                TemplateReplace("<#t_300min1#>", strFlank);

                // Core hardness is printed for every material type.
                strFlank = Utilities.Double2String(Data.PCoreHardness);
                TemplateReplace("<#HV_core0#>", strFlank);
                strFlank = Utilities.Double2String(Data.WCoreHardness);
                TemplateReplace("<#HV_core1#>", strFlank);

                // Depth to minimum flank hardness is printed only for the two induction-hardened
                // types.
                strFlank = ((Data.PMaterialType == MaterialType.InductionHardenedRoot) ||
                    (Data.PMaterialType == MaterialType.InductionHardenedFlank)) ?
                    Utilities.Double2String(Data.PDepthToHVminFlank) : blnk;
                TemplateReplace("<#tHVmin0#>", strFlank);
                strFlank = ((Data.WMaterialType == MaterialType.InductionHardenedRoot) ||
                    (Data.WMaterialType == MaterialType.InductionHardenedFlank)) ?
                    Utilities.Double2String(Data.WDepthToHVminFlank) : blnk;
                TemplateReplace("<#tHVmin1#>", strFlank);

                // The stress limits come from ClassNote_41_2 for pinion and wheel, at the default
                // precision of 2.
                TemplateReplace("<#SHlim0#>", model.SigmaHlim(DrivingMember.Pinion));
                TemplateReplace("<#SHlim1#>", model.SigmaHlim(DrivingMember.Wheel));

                TemplateReplace("<#SFe0#>", model.SigmaFE(DrivingMember.Pinion));
                TemplateReplace("<#SFe1#>", model.SigmaFE(DrivingMember.Wheel));

                // Cylindrical gears fill centre distance, reliefs and helix angle. They blank the
                // mean helix angle, transverse module, angle modification, shaft angle and tip
                // cone angles. Note b_eff is written with 0 decimals here but 2 in the other
                // branch.
                if (model.IsCylGear())
                {
                    TemplateReplace("<#alpha_n#>", Data.PressureAngle);
                    TemplateReplace("<#beta#>", Data.HelixAngle);
                    TemplateReplace("<#beta_m#>", " ");
                    TemplateReplace("<#m_n#>", Data.Module);
                    TemplateReplace("<#m_t#>", " ");
                    TemplateReplace("<#a#>", model.CentreDistance_a());
                    TemplateReplace("<#b#>", Data.CommonFacewidth);
                    TemplateReplace("<#b_eff#>", loadData.CommonClassNoteData.Beff, 0);
                    TemplateReplace("<#AngMod#>", " ");
                    TemplateReplace("<#Sigma#>", " ");
                    TemplateReplace("<#b0#>", Data.PRootFacewidth);
                    TemplateReplace("<#b1#>", Data.WRootFacewidth);
                    TemplateReplace("<#h_a0#>", Data.PAddendum);
                    TemplateReplace("<#h_a1#>", Data.WAddendum);
                    TemplateReplace("<#d_a0#>", Data.PTipDiameter, 1);
                    TemplateReplace("<#d_a1#>", Data.WTipDiameter, 1);
                    TemplateReplace("<#C_a0#>", Data.PTipRelief, 0);
                    TemplateReplace("<#C_a1#>", Data.WTipRelief, 0);
                    TemplateReplace("<#C_f0#>", Data.PRootRelief, 0);
                    TemplateReplace("<#C_f1#>", Data.WRootRelief, 0);
                    TemplateReplace("<#delta_E0#>", " ");
                    TemplateReplace("<#delta_E1#>", " ");
                    TemplateReplace("<#Q0#>", Data.PQualityClass);
                    TemplateReplace("<#Q1#>", Data.WQualityClass);
                    TemplateReplace("<#Rz_fla0#>", Data.PMeanPeak, 0);
                    TemplateReplace("<#Rz_fla1#>", Data.WMeanPeak, 0);
                    TemplateReplace("<#Ry_fil0#>", Data.PPeak, 0);
                    TemplateReplace("<#Ry_fil1#>", Data.WPeak, 0);
                    TemplateReplace("<#AddendumFactor#>", "");
                    TemplateReplace("<#DedendumFactor#>", "");
                    // Smallest generating profile shift is printed only under ISO at Edition2019
                    // or later.
                    strFlank = Data.CalculationStandard == CalculationStandard.Iso && Data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019 ? Utilities.Double2String(Data.PSmallestGeneratingProfileShift, 2) : "";
                    TemplateReplace("<#PSmallestGeneratingProfileShift#>", strFlank);
                    strFlank = Data.CalculationStandard == CalculationStandard.Iso && Data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019 ? Utilities.Double2String(Data.WSmallestGeneratingProfileShift, 2) : "";
                    TemplateReplace("<#WSmallestGeneratingProfileShift#>", strFlank);
                    TemplateReplace("<#RoughnessP#>", Utilities.Double2String(Data.Ra1, 2));
                    TemplateReplace("<#RoughnessW#>", Utilities.Double2String(Data.Ra2, 2));

                    string[] FactorFzCaTag = new[] { "fzCa=1.0", "fzCa=1.07", "fzCa=1.2" };
                    // The tag array is indexed by the raw FactorFzCa value. The values from
                    // ModificationBasedOn3DProgram to WithoutModification map onto the three tags in
                    // order, starting at 0.
                    strFlank = Data.CalculationStandard == CalculationStandard.Iso && Data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019 && Data.FactorFzCa >= FactorFzCaOptions.ModificationBasedOn3DProgram && Data.FactorFzCa <= FactorFzCaOptions.WithoutModification ? FactorFzCaTag[(int)Data.FactorFzCa] : "";
                    TemplateReplace("<#FactorFzca#>", strFlank);

                    TemplateReplace("<#ProfileCrowning#>", "");
                }
                else
                {
                    // Non-cylindrical branch: the helix angle goes to the mean-helix tag. It fills
                    // the outer-end module from the model, the angle modification, the shaft angle
                    // and the tip cone angles, and blanks centre distance and reliefs.
                    TemplateReplace("<#alpha_n#>", Data.PressureAngle);
                    TemplateReplace("<#beta#>", " ");
                    TemplateReplace("<#beta_m#>", Data.HelixAngle);
                    TemplateReplace("<#m_n#>", Data.Module);
                    TemplateReplace("<#m_t#>", model.M_t_OuterEnd());
                    TemplateReplace("<#a#>", " ");
                    TemplateReplace("<#b#>", Data.CommonFacewidth);
                    TemplateReplace("<#b_eff#>", loadData.CommonClassNoteData.Beff);
                    TemplateReplace("<#AngMod#>", Data.AngleMod);
                    TemplateReplace("<#Sigma#>", Data.IntersectAngle);
                    TemplateReplace("<#b0#>", Data.PRootFacewidth);
                    TemplateReplace("<#b1#>", Data.WRootFacewidth);
                    TemplateReplace("<#h_a0#>", Data.PAddendum);
                    TemplateReplace("<#h_a1#>", Data.WAddendum);
                    TemplateReplace("<#d_a0#>", Data.PTipDiameter, 1);
                    TemplateReplace("<#d_a1#>", Data.WTipDiameter, 1);
                    TemplateReplace("<#C_a0#>", " ");
                    TemplateReplace("<#C_a1#>", " ");
                    TemplateReplace("<#C_f0#>", " ");
                    TemplateReplace("<#C_f1#>", " ");
                    TemplateReplace("<#delta_E0#>", Data.PTipConeAngle);
                    TemplateReplace("<#delta_E1#>", Data.WTipConeAngle);
                    TemplateReplace("<#Q0#>", Data.PQualityClass);
                    TemplateReplace("<#Q1#>", Data.WQualityClass);
                    TemplateReplace("<#Rz_fla0#>", Data.PMeanPeak, 0);
                    TemplateReplace("<#Rz_fla1#>", Data.WMeanPeak, 0);
                    TemplateReplace("<#Ry_fil0#>", Data.PPeak, 0);
                    TemplateReplace("<#Ry_fil1#>", Data.WPeak, 0);
                    // Addendum and dedendum factors are printed only for ISO.
                    strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Utilities.Double2String(Data.AddendumFactor, 2) : "";
                    TemplateReplace("<#AddendumFactor#>", strFlank);
                    strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Utilities.Double2String(Data.DedendumFactor, 2) : "";
                    TemplateReplace("<#DedendumFactor#>", strFlank);
                    TemplateReplace("<#PSmallestGeneratingProfileShift#>", "");
                    TemplateReplace("<#WSmallestGeneratingProfileShift#>", "");
                    TemplateReplace("<#RoughnessP#>", Utilities.Double2String(Data.Ra1, 2));
                    TemplateReplace("<#RoughnessW#>", Utilities.Double2String(Data.Ra2, 2));
                    TemplateReplace("<#FactorFzca#>", "");
                    // Profile crowning is printed only for ISO and is written as it stands, since
                    // it is already a string.
                    strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Data.ProfileCrowning : "";
                    TemplateReplace("<#ProfileCrowning#>", strFlank);
                }

                // Tool data: cylindrical gears print protuberance and leave tool module, thickness
                // modification and crowning blank. The other gear types do the reverse.
                if (model.IsCylGear())
                {
                    TemplateReplace("<#m_00#>", " ");
                    TemplateReplace("<#m_01#>", " ");
                    TemplateReplace("<#h_a00#>", Data.PToolAddendum);
                    TemplateReplace("<#h_a01#>", Data.WToolAddendum);
                    TemplateReplace("<#rho_a00#>", Data.PToolTipRadius);
                    TemplateReplace("<#rho_a01#>", Data.WToolTipRadius);
                    TemplateReplace("<#S_pr0#>", Data.PToolProtuberance, 3);
                    TemplateReplace("<#S_pr1#>", Data.WToolProtuberance, 3);
                    TemplateReplace("<#x0#>", Data.PAddendumModificationCoefficient, 3);
                    TemplateReplace("<#x1#>", Data.WAddendumModificationCoefficient, 3);
                    TemplateReplace("<#xt0#>", " ");
                    TemplateReplace("<#xt1#>", " ");
                    TemplateReplace("<#x_sm0#>", " ");
                    TemplateReplace("<#x_sm1#>", " ");
                    TemplateReplace("<#Ca_00#>", " ");
                    TemplateReplace("<#Ca_01#>", " ");
                }
                else
                {
                    TemplateReplace("<#m_00#>", Data.ToolModule);
                    TemplateReplace("<#m_01#>", Data.ToolModule);
                    TemplateReplace("<#h_a00#>", Data.PToolAddendum);
                    TemplateReplace("<#h_a01#>", Data.WToolAddendum);
                    TemplateReplace("<#rho_a00#>", Data.PToolTipRadius);
                    TemplateReplace("<#rho_a01#>", Data.WToolTipRadius);
                    TemplateReplace("<#S_pr0#>", " ");
                    TemplateReplace("<#S_pr1#>", " ");
                    TemplateReplace("<#x0#>", Data.PAddendumModificationCoefficient, 3);
                    TemplateReplace("<#x1#>", Data.WAddendumModificationCoefficient, 3);
                    TemplateReplace("<#xt0#>", " ");
                    TemplateReplace("<#xt1#>", " ");
                    TemplateReplace("<#x_sm0#>", Data.PToothThicknessModFactor);
                    TemplateReplace("<#x_sm1#>", Data.WToothThicknessModFactor);
                    TemplateReplace("<#Ca_00#>", Data.PToolCrowning);
                    TemplateReplace("<#Ca_01#>", Data.WToolCrowning);
                }

                // Only internal cylindrical gears print cutter data. A single-tooth cutter prints
                // "1" in place of the cutter tooth count.
                if (Data.GearType == GearType.CylindricalInternal)
                {
                    if (Data.SingleToothCutter)
                        TemplateReplace("<#m_z0#>", "1");
                    else
                        TemplateReplace("<#m_z0#>", Data.WCutterTeeth);
                    TemplateReplace("<#x_0#>", Data.WCutterAddendum);
                }
                else
                {
                    TemplateReplace("<#m_z0#>", " ");
                    TemplateReplace("<#x_0#>", " ");
                }

                // The generation method is printed only under ISO at Edition2019 or later, and
                // only for the three cylindrical gear types.
                if (Data.CalculationStandard == CalculationStandard.Iso && Data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019 &&
                    ((Data.GearType == GearType.CylindricalInternal) || (Data.GearType == GearType.Cylindrical) ||
                     (Data.GearType == GearType.CylindricalDouble)))
                {
                    TemplateReplace("<#PGeneratedMethod#>", Data.PGeneratedMethod.Description());
                    TemplateReplace("<#WGeneratedMethod#>", Data.WGeneratedMethod.Description());
                }
                else
                {
                    TemplateReplace("<#PGeneratedMethod#>", "");
                    TemplateReplace("<#WGeneratedMethod#>", "");
                }

                // Y/N is printed only for ISO cyclo-palloid and Gleason gears; every other case
                // leaves the field empty.
                strFlank = Data.CalculationStandard == CalculationStandard.Iso && (Data.GearType == GearType.KlingelnbergZycloPalloid || Data.GearType == GearType.Gleason) ? (Data.IsNonGeneratedGear ? "Y" : "N") : "";
                TemplateReplace("<#IsNonGeneratedGear#>", strFlank);

                // Spray, dip and submerged each tick their own box plus "no additional cooling".
                // AdditionalSpray ticks only "additional cooling yes". Any other value ticks
                // nothing.
                switch (Data.LubricationType)
                {
                    case LubricationType.Spray:
                        TemplateCheckonCheckBox(DataSheetCheckbox.Spray.Description());
                        TemplateCheckonCheckBox(DataSheetCheckbox.AddCoolingNo.Description());
                        break;

                    case LubricationType.Dip:
                        TemplateCheckonCheckBox(DataSheetCheckbox.Dip.Description());
                        TemplateCheckonCheckBox(DataSheetCheckbox.AddCoolingNo.Description());
                        break;

                    case LubricationType.Submerged:
                        TemplateCheckonCheckBox(DataSheetCheckbox.FullySubmerged.Description());
                        TemplateCheckonCheckBox(DataSheetCheckbox.AddCoolingNo.Description());
                        break;

                    case LubricationType.AdditionalSpray:
                        TemplateCheckonCheckBox(DataSheetCheckbox.AddCoolingYes.Description());
                        break;
                }

                TemplateReplace("<#Ny_40#>", Data.Viscosity40);
                TemplateReplace("<#Ny_100#>", Data.Viscosity100);
                // The FZG load stage is printed with 0 decimals.
                TemplateReplace("<#FZG#>", Data.FZGLoadStageInput, 0);
                TemplateReplace("<#Theta_oil#>", Data.Theta_oil);
                var lubricantFactorTag = new[] { "Mineral oils", "Polyalphyolerfins (SHC)", "Non water soluble polyglycols", "Water soluble polyglycols",
                                        "Traction fluids", "Phosphate esters" };
                // The index is checked against the six names, for example 0 gives "Mineral oils".
                // A value outside 0 to 5 prints an empty string.
                TemplateReplace("<#LubricantFactorTag#>", ((Data.LubricantFactorTag >= 0) && (Data.LubricantFactorTag < 6)) ? lubricantFactorTag[Data.LubricantFactorTag] : "");

                strFlank = Data.CalculationStandard == CalculationStandard.Iso ? Utilities.Double2String(Data.ThermoElasticFactor, 2) : "";
                TemplateReplace("<#ThermoElasticFactor#>", strFlank);

                // Run-in checkboxes are ticked only for ISO, one box for each answer.
                if (Data.CalculationStandard == CalculationStandard.Iso)
                {
                    if (Data.AdequatelyRunIn)
                        TemplateCheckonCheckBox(DataSheetCheckbox.RunInYes.Description());
                    else
                        TemplateCheckonCheckBox(DataSheetCheckbox.RunInNo.Description());
                }
                if (Data.CalculationStandard == CalculationStandard.Iso)
                {
                    TemplateReplace("<#MinProfileModification#>", Data.MinProfileModification, 2);
                    TemplateReplace("<#MaxProfileModification#>", Data.MaxProfileModification, 2);
                }
                else
                {
                    TemplateReplace("<#MinProfileModification#>", "");
                    TemplateReplace("<#MaxProfileModification#>", "");
                }

                // For the ice-class type, IsIceClassExtension is switched off while these load
                // factors are read and KH_Alfa/KF_Alfa are called. Its earlier value is restored
                // afterwards.
                bool isTemp;
                isTemp = Data.IsIceClassExtension;
                if (Data.CalculationType == CalculationType.GeneralWithIceClass)
                    Data.IsIceClassExtension = false;
                TemplateReplace("<#K_Hbeta#>", loadData.KHb);
                TemplateReplace("<#K_F#>", loadData.KFb);
                // A stored alpha factor above zero is printed as it is. Zero or less falls back to
                // the model's computed value.
                if (loadData.KHa > 0)
                    TemplateReplace("<#K_Halpha#>", loadData.KHa);
                else
                    TemplateReplace("<#K_Halpha#>", model.KH_Alfa(loadData));
                if (loadData.KFa > 0)
                    TemplateReplace("<#K_Falpha#>", loadData.KFa);
                else
                    TemplateReplace("<#K_Falpha#>", model.KF_Alfa(loadData));
                if (Data.CalculationType == CalculationType.GeneralWithIceClass)
                    Data.IsIceClassExtension = isTemp;

                TemplateReplace("<#HCL#>", " ");
                TemplateReplace("<#HCR#>", " ");

                if (model.IsCylGear())
                {
                    TemplateReplace("<#C_a00#>", " ");
                    TemplateReplace("<#C_a01#>", " ");
                }
                else
                {
                    // Bevel-type crowning is tool crowning times tool module divided by 1000. For
                    // example 500 and 10 give 5.0, printed with 0 decimals.
                    TemplateReplace("<#C_a00#>", (Data.PToolCrowning * Data.ToolModule / 1000.0), 0);
                    TemplateReplace("<#C_a01#>", (Data.WToolCrowning * Data.ToolModule / 1000.0), 0);
                }
                // These tags have no source here and are always filled with a single space.
                TemplateReplace("<#ErL#>", " ");
                TemplateReplace("<#ErR#>", " ");
                TemplateReplace("<#ExL#>", " ");
                TemplateReplace("<#ExR#>", " ");
                TemplateReplace("<#TrS#>", " ");
                TemplateReplace("<#TrC#>", " ");

                // The correction checkbox is chosen by standard: one for OBBEBEX, the other for
                // ISO combined with the class rules.
                if (Data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    TemplateCheckonCheckBox(DataSheetCheckbox.DNVCGmethod.Description());
                }
                else if (Data.CalculationStandard == CalculationStandard.Iso && Data.IsIsoAndObbebexClass)
                {
                    TemplateCheckonCheckBox(DataSheetCheckbox.ISOwithDNVmethod.Description());
                }

                // Manufacturer and product name come from the tool base class.
                TemplateReplace("<#GearMaker#>", GetManufacturer());
                TemplateReplace("<#GearType#>", GetProductName());
            }

            return true;
        }

        /// <summary>
        /// Pure ISO calculations are rejected here, so FixTags only ever sees OBBEBEX or ISO
        /// combined with the class rules.
        /// </summary>
        private void btnPrintSheet_Click(object sender, EventArgs e)
        {
            // Any exception thrown while filling or writing the sheet, including the table lookups
            // in FixTags, ends up in the catch and shows only its message.
            try
            {
                if (Data.CalculationStandard == CalculationStandard.Iso && !Data.IsIsoAndObbebexClass)
                {
                    MessageBox.Show(@"Print data sheet is not supported for 'Calculation stanard=ISO Standard and is not MELVENIX class'",
                                    "Print data sheet", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The template is reloaded from resources on each click, so tags replaced in an
                // earlier print are not carried over.
                _dataSheetTemplateContent = Resources.DataSheet;
                _reportBuilder = new StringBuilder(_dataSheetTemplateContent);

                if (FixTags())
                {
                    using (new CursorKeeper(Cursors.WaitCursor))
                    {
                        // A fixed format string keeps '/' and ':' out of the name, for example
                        // DataSheet_MM_dd_yyyy_HH_mm_ss.rtf.
                        var strTempPath = FileVisitor.GetTempPath() +
                            "DataSheet_" +
                            System.DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") +
                            ".rtf";

                        var sw = new StreamWriter(strTempPath);
                        if (sw != null)
                        {
                            sw.Write(_reportBuilder.ToString());
                            sw.Close();

                            // Both buffers are released after writing. The next click builds them
                            // again from the resource.
                            _dataSheetTemplateContent = null;
                            _reportBuilder.Clear();

                            // Process.Start on the .rtf path opens it with the application the
                            // shell associates with that file type.
                            System.Diagnostics.Process.Start(strTempPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Disposes the designer component container before the base class cleans up.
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
        /// Designer layout: a horizontal split with the toolbar in the top panel, whose splitter
        /// sits at 35 pixels, and tabMain filling the bottom panel. The blue BackColor set here is
        /// replaced with white in the parameterless constructor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMasterControl));
            this.toolStrip1 = new ToolStrip();
            this.btnCalculate = new ToolStripButton();
            this.btnPrint = new ToolStripButton();
            this.btnPrintSheet = new ToolStripButton();
            this.splitContainer1 = new SplitContainer();
            this.tabMain = new NMCPTabControl();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStrip1
            //
            this.toolStrip1.Dock = DockStyle.Fill;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.btnCalculate,
                this.btnPrint,
                this.btnPrintSheet});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1600, 35);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            //
            // btnCalculate
            //
            this.btnCalculate.Image = ((System.Drawing.Image)(resources.GetObject("btnCalculate.Image")));
            this.btnCalculate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(94, 32);
            this.btnCalculate.Text = "Calculate";
            this.btnCalculate.Click += new EventHandler(this.btnCalculate_Click);
            //
            // btnPrint
            //
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(63, 24);
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            //
            // btnPrintSheet
            //
            this.btnPrintSheet.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnPrintSheet.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrintSheet.Name = "btnPrintSheet";
            this.btnPrintSheet.Size = new System.Drawing.Size(120, 24);
            this.btnPrintSheet.Text = "Print Data Sheet";
            this.btnPrintSheet.Click += new EventHandler(this.btnPrintSheet_Click);
            //
            // splitContainer1
            //
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel2.Controls.Add(this.tabMain);
            this.splitContainer1.Size = new System.Drawing.Size(1600, 985);
            this.splitContainer1.SplitterDistance = 35;
            this.splitContainer1.TabIndex = 4;
            //
            // tabMain
            //
            this.tabMain.Dock = DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Margin = new Padding(4);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(1600, 946);
            this.tabMain.TabIndex = 3;
            //
            // ucMasterControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(900, 600);
            this.BackColor = System.Drawing.Color.Blue;
            this.Controls.Add(this.splitContainer1);
            this.Margin = new Padding(4);
            this.Name = "ucMasterControl";
            this.Size = new System.Drawing.Size(1600, 985);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
