using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Holds every loaded result of one calculation run. A curve loaded through
    /// LoadCurveResultFromFile is stored as the same object in its category list and in
    /// _curveResults, so both views see the same data. Text reports are stored only in
    /// _textResults, keyed by result name and operating condition.
    /// </summary>
    public class Results
    {
        /// <summary>
        /// Filter labels in a fixed order: all results first, then open shaft only, then closed
        /// shaft only.
        /// </summary>
        public static readonly string[] ResultFilterItems = new string[] { "All available results", "Only open shaft results", "Only closed shaft results"};
        private readonly DataModel _dataModel;
        /// <summary>
        /// Base folder of the solver output. GetResultPath combines it with _resultFolderPrefix and
        /// appends the condition number. Both stay null in the first two constructors, which makes
        /// every result path an empty string.
        /// </summary>
        private readonly string _solverOutputPath;
        private readonly string _resultFolderPrefix;
        /// <summary>
        /// Condition indices chosen for shaft generator output; within this class they are only
        /// stored and returned.
        /// </summary>
        private List<int> _shaftGeneratorSelectedConditionIndices;
        public List<int> ShaftGeneratorSelectedConditionIndices
        {
            get { return _shaftGeneratorSelectedConditionIndices; }
            set { _shaftGeneratorSelectedConditionIndices = value; }
        }
        /// <summary>
        /// False when no model is attached. Otherwise it follows the model setting and is handed to
        /// the bearing load and tail shaft clearance reports, which use it to pick the reference
        /// for vertical offsets.
        /// </summary>
        private bool _verticalOffsetRefShaftCenter => _dataModel != null && _dataModel.UseShaftCenterAsBearingVerticalOffsetRef;

        /// <summary>
        /// Returned by the text lookups when no stored report matches, or when the matching report
        /// text is empty.
        /// </summary>
        public const string EmptyTextResult = "Result not available";
        /// <summary>
        /// A new instance starts out dirty; within this class only the Dirty property reads or
        /// changes the flag.
        /// </summary>
        private bool _dirty = true;
        /// <summary>
        /// Every condition passed to the full constructor, active or not, in the order it was
        /// given.
        /// </summary>
        private readonly List<OperatingCondition> _conditions = new List<OperatingCondition>();
        /// <summary>
        /// One curve list per chart category, filled by LoadCurveResultFromFile with one
        /// CurveResult for each condition whose file existed and produced at least one series.
        /// GetListAndFileNameForGraphicalResult maps category strings onto these lists.
        /// GetChartResult indexes them by list position, so position k is the k-th condition that
        /// produced a curve, not condition number k.
        /// </summary>
        private readonly List<CurveResult> _deflectionsVertical = new List<CurveResult>();
        private readonly List<CurveResult> _deflectionsHorizontal = new List<CurveResult>();
        private readonly List<CurveResult> _deflectionsOpenShaft = new List<CurveResult>();
        private readonly List<CurveResult> _deflectionsOptimization = new List<CurveResult>();
        private readonly List<CurveResult> _flangeDiagram = new List<CurveResult>();
        private readonly List<CurveResult> _flangeDiagramOptimization = new List<CurveResult>();
        private readonly List<CurveResult> _momentsVertical = new List<CurveResult>();
        private readonly List<CurveResult> _momentsHorizontal = new List<CurveResult>();
        private readonly List<CurveResult> _momentsOpenShaft = new List<CurveResult>();
        private readonly List<CurveResult> _stressesVertical = new List<CurveResult>();
        private readonly List<CurveResult> _stressesHorizontal = new List<CurveResult>();
        private readonly List<CurveResult> _stressesOpenShaft = new List<CurveResult>();
        /// <summary>
        /// Main jack load curves, read from the plain jack load plot file. GetChartResult also uses
        /// this list as the companion "without" curves when it builds the comparison chart.
        /// </summary>
        private readonly List<CurveResult> _jackLoads = new List<CurveResult>();
        /// <summary>
        /// Curves from the jack load plot file without magnetic force. This is the primary list for
        /// the comparison category "\rJack loads - With vs. Without Magnetic Force".
        /// </summary>
        private readonly List<CurveResult> _jackLoadsWithoutMagneticForce = new List<CurveResult>();
        private readonly List<CurveResult> _whirlingForward = new List<CurveResult>();
        private readonly List<CurveResult> _whirlingReverse = new List<CurveResult>();
        private readonly List<CurveResult> _axialModeShapes = new List<CurveResult>();
        private readonly List<CurveResult> _campbellDiagram = new List<CurveResult>();
        /// <summary>
        /// Bar-chart curves for "\rBearing reactions in vertical". No plot file exists for them;
        /// they are built from the already parsed bearing reactions, with x as the row ordinal and
        /// y as the load.
        /// </summary>
        private readonly List<CurveResult> _bearingLoadBar = new List<CurveResult>();
        /// <summary>
        /// Gap and sag rows of all conditions in load order. Each row carries its condition, and
        /// GetGapSagResult filters on that condition.
        /// </summary>
        private readonly List<GapSagResultChart> _gapsAndSags = new List<GapSagResultChart>();
        private readonly List<OilFilmPressureResultChart> _oilFilmPressureResults = new List<OilFilmPressureResultChart>();
        private readonly List<ASTBLubricationCriteriaResultChart> _astbLubricationCriteriaResults = new List<ASTBLubricationCriteriaResultChart>();
        private readonly List<ResultantBearingForceChart> _resultantBearingForce = new List<ResultantBearingForceChart>();
        private readonly List<ShaftDrawingResultChart> _shaftDrawings = new List<ShaftDrawingResultChart>();
        /// <summary>
        /// Every formatted report of the run. Several result objects receive this list in their
        /// constructors. Lookups by name and condition return the first entry that matches.
        /// </summary>
        private readonly List<TextResult> _textResults = new List<TextResult>();
        /// <summary>
        /// All chart curves of all categories. IsGraphicResultsExist and
        /// GetAvailableGraphicResultTypes search this list instead of the per-category lists.
        /// </summary>
        private readonly List<CurveResult> _curveResults = new List<CurveResult>();
        /// <summary>
        /// One BearingReactionsResult per reaction file that yielded loads. The bearing reaction
        /// bar chart takes the first entry stored for a condition.
        /// </summary>
        private readonly List<BearingReactionsResult> _bearingLoads = new List<BearingReactionsResult>();
        private readonly List<BearingRelativeSlopeResult> _bearingRelativeSlopes = new List<BearingRelativeSlopeResult>();
        /// <summary>
        /// Filled only by LoadShaftGeneratorReactions; GetShaftGeneratorForCondition filters it by
        /// condition number.
        /// </summary>
        private readonly List<ShaftGeneratorResult> _shaftGeneratorResults = new List<ShaftGeneratorResult>();

        /// <summary>
        /// Initialize a Result class for test.
        /// </summary>
        public Results()
        {
        }

        /// <summary>
        /// Initialize a Result class
        /// </summary>
        /// <param name="model">Dataobject</param>
        public Results(DataModel model)
        {
            // Only the model is set. Both paths stay null and the condition list stays empty, so
            // nothing is loaded and every result path resolves to an empty string.
            _dataModel = model;
        }

        /// <summary>
        /// Initialize a Result class
        /// </summary>
        /// <param name="model">DataModel</param>
        /// <param name="operatingConditions">List of operation conditions</param>
        /// <param name="startPath">Main path to output</param>
        /// <param name="relativePath">Path to result folder for calculation</param>
        /// <param name="hasShaftAlignmentLicense">Whether the results over all conditions are loaded as well</param>
        public Results(DataModel model, IEnumerable<OperatingCondition> operatingConditions, string startPath, string relativePath, bool hasShaftAlignmentLicense = false)
        {

            // The two path parts are kept so that later calls such as GetWhirlingAxialRpms and
            // GetNearestBearingStatusOfJack can reopen files after construction.
            _dataModel = model;
            _solverOutputPath = startPath;
            _resultFolderPrefix = relativePath;

            // Inactive conditions are copied as well, so OperatingConditions always mirrors the
            // caller's full list, even though only active conditions get results below.
            foreach (var item in operatingConditions)
            {
                _conditions.Add(item);
            }

            // Only active conditions are loaded, one after another, each with the same fixed
            // sequence of loaders.
            foreach (var itemoc in operatingConditions.Where(c => c.Active))
            {
                // Each curve call resolves its category to a file in the condition folder and
                // quietly returns when the file is absent. A partial solver run therefore yields a
                // partial set of charts, with no error.
                LoadCurveResultFromFile(itemoc, "\rDeflections - vertical");
                LoadCurveResultFromFile(itemoc, "\rDeflections - horizontal");
                // Must come after the vertical deflections: the optimization loader copies the
                // vertical deflection curve stored at position oc.Index - 1 into its second
                // series.
                LoadCurveResultFromFile(itemoc, "\rDeflections - vertical - optimization");
                LoadCurveResultFromFile(itemoc, "\rMoments - vertical");
                LoadCurveResultFromFile(itemoc, "\rMoments - horizontal");
                LoadCurveResultFromFile(itemoc, "\rStresses - vertical");
                LoadCurveResultFromFile(itemoc, "\rStresses - horizontal");
                LoadCurveResultFromFile(itemoc, "\rJack loads");
                LoadCurveResultFromFile(itemoc, "\rJack loads - With vs. Without Magnetic Force");
                LoadCurveResultFromFile(itemoc, "\rWhirling vibration mode forward");
                LoadCurveResultFromFile(itemoc, "\rWhirling vibration mode reverse");
                LoadCurveResultFromFile(itemoc, "\rAxial vibration mode shape");
                LoadCurveResultFromFile(itemoc, "Campbell Diagram");
                LoadCurveResultFromFile(itemoc, "\rFlange diagram");
                LoadCurveResultFromFile(itemoc, "\rFlange diagram - optimization");
                // Open-shaft curves are attempted only for conditions that ModelUtilities reports
                // as having an open flange.
                if (ModelUtilities.HasOpenFlange(_dataModel, itemoc))
                {
                    LoadCurveResultFromFile(itemoc, "\rDeflections - vertical - open shaft");
                    LoadCurveResultFromFile(itemoc, "\rMoments - vertical - open shaft");
                    LoadCurveResultFromFile(itemoc, "\rStresses - vertical- open shaft");
                }

                // The text loaders below each add their report to _textResults only when the
                // matching file exists. The exceptions are the compressed input table and the
                // material list, which are built from the model alone.
                LoadStateOfPlaneResults(itemoc);
                LoadBearingReactionsAndDeflections(itemoc);
                LoadShaftGeneratorReactionsSummary(itemoc);
                // Runs after LoadBearingReactionsAndDeflections. The bar chart can then take the
                // loads already parsed into _bearingLoads for this condition instead of reading
                // the reaction files again.
                LoadCurveResultFromFile(itemoc, "\rBearing reactions in vertical");

                LoadBearingLoadResult(itemoc);
                LoadGapAndSag(itemoc);
                LoadJackLoadsAndCorrectionFactors(itemoc);
                LoadWhirlingAndAxialVibrationResult(itemoc);
                LoadReactionInfluenceNumber(itemoc);
                LoadOptimizationResult(itemoc);
                LoadAxialVibrationNaturalFrequency(itemoc);
                LoadMaterialList(itemoc);
                // LoadOilFilmResult sets oc.IsOilFilmAnalysis, and LoadOilFilmPressureChart checks
                // that flag, so swapping these two calls would always drop the pressure chart.
                LoadOilFilmResult(itemoc);
                LoadOilFilmPressureChart(itemoc);
                // Sets oc.IsValidLubricationAnalysis. IsGraphicResultsExist later reads that flag
                // for the lubrication chart.
                LoadLubricationResult(itemoc);
                LoadInputDataComressedData(itemoc);
                LoadTailShaftBearingClearanceResult(itemoc);
            }

            // Results that span all conditions are built only when this flag is set. They receive
            // the whole condition sequence, inactive conditions included.
            if (hasShaftAlignmentLicense)
            {
                LoadBearingReactionsAllCondition(operatingConditions);
                LoadShaftGeneratorReactionsSelectedConditions(operatingConditions);
            }
            // Always built. One shared InputDataAllData object is attached under the same name to
            // every condition.
            LoadInputDataAllData(operatingConditions);
        }

        /// <summary>
        /// Returns the folder of the given condition number, or an empty string when the instance
        /// was built without paths.
        /// </summary>
        public string pathForOilFilmSurfaceChart(int condition)
        {
            return GetResultPath(condition);
        }

        /// <summary>
        /// Returns true at the first condition flagged as failed; an empty array gives false.
        /// </summary>
        private bool HasVerticalReactionCalcFailed(OperatingCondition[] conditions)
        {
            foreach (var oc in conditions)
            {
                if (oc.IsCalculationFailed)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a single table of vertical bearing reactions over all conditions, then attaches
        /// that same table to every condition. The failure checks come first and skip file reading
        /// entirely, so a failed run shows only the message.
        /// </summary>
        private void LoadBearingReactionsAllCondition(IEnumerable<OperatingCondition> operatingConditions)
        {
            // Reuses the caller's array when one was passed, which avoids enumerating the sequence
            // a second time.
            var operatingConditionsArray = operatingConditions as OperatingCondition[] ?? operatingConditions.ToArray();

            var res = new BearingReactionsAllConditionsResult(_dataModel, operatingConditionsArray,
                "Bearing reactions in vertical (all conditions)", _textResults);

            // An open-shaft calculation failure produces one message, attached only to the first
            // condition in the array.
            if (_dataModel.HasOpenShaftConditionCalculationFail)
            {
                _textResults.Add(new TextResult("Bearing reactions in vertical (all conditions)",
                    "Result is not available due to open shaft condition calculation fail.\nPlease check the warning message in 'Output' page.",
                    res, operatingConditionsArray[0]));
                return;
            }

            // When any condition failed, the message is added once per condition, so whichever
            // condition the user picks shows it.
            if (HasVerticalReactionCalcFailed(operatingConditionsArray))
            {
                foreach (OperatingCondition oc in operatingConditionsArray)
                {
                    _textResults.Add(new TextResult("Bearing reactions in vertical (all conditions)",
                        "Result is not available due to one or several operating condition(s) calculation failed.\nPlease check the warning message in 'Output' page.",
                        res, oc));
                }
                return;
            }
            

            foreach (OperatingCondition oc in operatingConditionsArray)
            {
                string resPath = GetResultPath(oc.Index);
                // Conditions with an open flange read the open-shaft reaction file. All others
                // read the ordinary vertical file, because "Bearing reactions in vertical (all
                // conditions)" maps to the same file name as "Bearing reactions in vertical".
                string fileName = ModelUtilities.HasOpenFlange(_dataModel, oc)
                    ? GetFileNameForTextResult("Bearing reactions in vertical - open shaft")
                    : GetFileNameForTextResult("Bearing reactions in vertical (all conditions)");
                fileName = Path.Combine(resPath, fileName);

                // A condition without its file simply contributes no rows; the table is still
                // produced from the other conditions.
                if (!File.Exists(fileName))
                {
                    continue;
                }

                XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
                // The first Read consumes the XML declaration. The loop then visits every node,
                // and only elements that carry attributes are treated as data rows.
                myXmlTextReader.Read();
                while (myXmlTextReader.Read())
                {
                    myXmlTextReader.MoveToElement();

                    // Generator elements are skipped here; generator data is read separately by
                    // ReadShaftGeneratorXmlData.
                    if (!myXmlTextReader.HasAttributes || myXmlTextReader.Name == "Generator")
                    {
                        continue;
                    }

                    bool isTempSuppert = false;
                    // Open-shaft files identify the bearing with BearingIndex, the others with
                    // Index. When that attribute is missing, a SupportIndex attribute marks the
                    // row as a temporary support.
                    string idAttribute = (ModelUtilities.HasOpenFlange(_dataModel, oc))
                        ? myXmlTextReader.GetAttribute("BearingIndex")
                        : myXmlTextReader.GetAttribute("Index");

                    if (idAttribute == null)
                    {
                        idAttribute = myXmlTextReader.GetAttribute("SupportIndex");
                        if (idAttribute != null)
                        {
                            isTempSuppert = true;
                        }
                    }

                    if (idAttribute != null)
                    {
                        int index = int.Parse(UnitQuantity.FixDecimalSeparator(idAttribute.Trim()));

                        // Indices of 10001 and above are stator rows, not bearings. Their position
                        // is parsed in meters and shown as "Length (large)" in the user's chosen
                        // unit.
                        if (index >= 10001)
                        {
                            double po = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Position").Trim()));
                            double ld = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Load").Trim()));

                            string po_display = UnitSettingMgr.GetDisplayNumber(po * Length.Meter, "Length (large)");

                            res.AddResultRow("Stator", po_display, ld, oc.Index);
                        }
                        else
                        {
                            // Temporary supports add no row to this table. For bearings, an index
                            // within range of BearingIndex() is first translated through it; an
                            // index beyond that range is used directly as the bearing number. For
                            // example, with BearingIndex() = [2, 4, 7], index 2 becomes 4 and
                            // Bearings[3] supplies the description and position.
                            if (!isTempSuppert && (index <= _dataModel.BearingIndex().Count))
                                index = _dataModel.BearingIndex()[index - 1]; //bearing index, not element index


                            double ldVertical = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Load").Trim()));

                            Bearing currentBearing = (!isTempSuppert) ? _dataModel.Bearings[index - 1] : null;

                            if (!isTempSuppert)
                            {
                                string desc = currentBearing.Description;
                                string position = UnitSettingMgr.GetDisplayNumber(currentBearing.Position, "Length (large)");
                                res.AddResultRow(desc, position, ldVertical, oc.Index);
                            }
                        }
                    }

                }
                myXmlTextReader.Close();


            }

            // The rich text is generated once, after all files are read, and that same text and
            // res object are attached to each condition.
            foreach (OperatingCondition oc in operatingConditionsArray)
            {
                _textResults.Add(new TextResult("Bearing reactions in vertical (all conditions)",
                    res.GetRichTextResult(), res, oc));
            }

        }

        /// <summary>
        /// No file is read. The table is built from the model and the conditions, and one object is
        /// shared by every condition's entry.
        /// </summary>
        private void LoadInputDataAllData(IEnumerable<OperatingCondition> operatingConditions)
        {
            var operatingConditionsArray = operatingConditions as OperatingCondition[] ?? operatingConditions.ToArray();

            InputDataAllData res = new InputDataAllData(_dataModel, operatingConditionsArray, "Input data - all data");

            foreach (OperatingCondition oc in operatingConditionsArray)
            {
                _textResults.Add(new TextResult("Input data - all data",
                    res.GetRichTextResult(), res, oc));
            }
        }

        /// <summary>
        /// Built from the model alone, once per active condition, so each condition gets its own
        /// identical table object.
        /// </summary>
        private void LoadInputDataComressedData(OperatingCondition oc)
        {
            InputDataCompressedTable res = new InputDataCompressedTable("Input data - compressed table", _dataModel);
            _textResults.Add(new TextResult("Input data - compressed table",
                res.GetRichTextResult(), res, oc));
        }


        /// <summary>
        /// The oil film summary is plain text. Whether the file exists decides
        /// oc.IsOilFilmAnalysis, which LoadOilFilmPressureChart and IsGraphicResultsExist rely on.
        /// </summary>
        private void LoadOilFilmResult(OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);
            string fileName = GetFileNameForTextResult("Oil film summary");
            fileName = Path.Combine(resPath, fileName);

            if (!File.Exists(fileName))
            {
                oc.IsOilFilmAnalysis = false;
                return;
            }

            oc.IsOilFilmAnalysis = true;
            OilFilmResult res = new OilFilmResult(oc, "Oil film summary");

            // The whole file is kept as raw content; OilFilmResult does all the formatting.
            StreamReader sr = new StreamReader(fileName);
            res.Content = sr.ReadToEnd();
            sr.Close();
            
            _textResults.Add(new TextResult("Oil film summary",
               res.GetRichtTextResult(false), res, oc));
       }

        /// <summary>
        /// Checks the plain-text output for marker phrases. Any marker leaves
        /// oc.IsValidLubricationAnalysis false and stores an explanatory message instead of the
        /// formatted result.
        /// </summary>
        private void LoadLubricationResult(OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);
            string fileName = GetFileNameForTextResult("Required minimum shaft rotational speed");
            fileName = Path.Combine(resPath, fileName);

            if (!File.Exists(fileName))
            {
                oc.IsValidLubricationAnalysis = false;
                return;
            }

            OilFilmResult res = new OilFilmResult(oc, "Required minimum shaft rotational speed");

            StreamReader sr = new StreamReader(fileName);
            res.Content = sr.ReadToEnd();

            sr.Close();
            sr.Dispose();


            // The check for both markers must come first. The two single-marker checks below would
            // otherwise catch such a file and show only half of the explanation.
            if (res.Content.Contains("No bearing groups") && res.Content.Contains("KinematicViscosity is Zero"))
            {
                _textResults.Add(new TextResult("Required minimum shaft rotational speed",
                    "Result not available. \n" +
                    "- The stern tube bearing should be modeled according to \n" +
                    "  MELVENIX Rule Pt.4 Ch.4 Sec.1 F407:Aft stern tube bearing lubrication criteria.\n" +
                    "- The stern tube bearing should be grouped. \n" +
                    "- Kinematic viscosity of stern tube bearing should be defined.",
                    res, oc));

                oc.IsValidLubricationAnalysis = false;
                return;
            }


            if (res.Content.Contains("No bearing groups"))
            {
                _textResults.Add(new TextResult("Required minimum shaft rotational speed",
                    "Result not available. \n" +
                    "- The stern tube bearing should be modeled according to \n" +
                    "  MELVENIX Rule Pt.4 Ch.4 Sec.1 F407:Aft stern tube bearing lubrication criteria.\n" +
                    "- The stern tube bearing should be grouped.",
                    res, oc));

                oc.IsValidLubricationAnalysis = false;
                return;
            }

            if (res.Content.Contains("KinematicViscosity is Zero"))
            {
                _textResults.Add(new TextResult("Required minimum shaft rotational speed",
                    "Result not available. \n" +
                    "- Kinematic viscosity of stern tube bearing should be defined. ",
                    res, oc));
                oc.IsValidLubricationAnalysis = false;
                return;
            }

            // Reports an aft stern tube bearing that was modeled with more than one support point,
            // which the lubrication check cannot evaluate.
            if (res.Content.Contains("Multiple support points"))
            {
                _textResults.Add(new TextResult("Required minimum shaft rotational speed",
                       "Result is not available as the after stern tube bearing is not modeled correctly  \n" +
                       "according to the MELVENIX rule requirement.\n" +
                       "Please refer to user manual or relevant MELVENIX rule for reference.", res, oc));

                oc.IsValidLubricationAnalysis = false;
                return;
            }

            // Only a file containing none of the marker phrases sets the flag, registers a chart
            // entry for this condition and stores the formatted text.
            oc.IsValidLubricationAnalysis = true;
            _astbLubricationCriteriaResults.Add(new ASTBLubricationCriteriaResultChart() { OperatingCondition = oc });


            _textResults.Add(new TextResult("Required minimum shaft rotational speed",
                res.GetRichtTextResult(true), res, oc));
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes made by a caller affect this
        /// instance.
        /// </summary>
        public List<OperatingCondition> OperatingConditions => _conditions;
        public bool Dirty { get => _dirty; set => _dirty = value; }
        [XmlIgnore]
        public DataModel DataModel => _dataModel;

        /// <summary>
        /// Like the other list properties, this returns the live internal list, which callers can
        /// read or change directly.
        /// </summary>
        public List<TextResult> TextResults
        {
            get { return _textResults; }
        }

        public List<CurveResult> CurveResults
        {
            get { return _curveResults; }
        }

        public List<GapSagResultChart> GapSagResults
        {
            get
            {
                return _gapsAndSags;
            }
        }

        public List<OilFilmPressureResultChart> OilFilmPressureResults
        {
            get { return _oilFilmPressureResults; }
        }

        public List<ASTBLubricationCriteriaResultChart> ASTBLubricationCriteriaResults
        {
            get { return _astbLubricationCriteriaResults; }
        }

        public List<ResultantBearingForceChart> ResultantBearingForceResults
        {
            get { return _resultantBearingForce; }
        }

        public List<ShaftDrawingResultChart> ShaftDrawingResults => _shaftDrawings;

        /// <summary>
        /// Filters by condition number (OperatingCondition.Index), not by list position, and
        /// returns a new list on each call.
        /// </summary>
        public List<BearingReactionsResult> GetBearingLoadsForCondition(int condition)
        {
            return _bearingLoads.Where(bl => bl.OperatingCondition.Index == condition).ToList();
        }

        public List<ShaftGeneratorResult> GetShaftGeneratorForCondition(int condition)
        {
            return _shaftGeneratorResults.Where(bl => bl.OperatingCondition.Index == condition).ToList();
        }

        /// <summary>
        /// Reads natural frequencies for a vibration chart category directly from the condition
        /// folder. The forward whirling file is the default. The reverse whirling and axial
        /// categories switch files, so any other category string also gets the forward file.
        /// </summary>
        public List<double> GetWhirlingAxialRpms(string category, OperatingCondition oc)
        {
            List<double> rpms = new List<double>();

            string resPath = GetResultPath(oc.Index);

            string fileName = GetFileNameForTextResult("Whirling natural frequency - forward");

            if (category == "\rWhirling vibration mode reverse")
            {
                fileName = GetFileNameForTextResult("Whirling natural frequency - reverse");
            }
            else if (category == "\rAxial vibration mode shape")
            {
                fileName = GetFileNameForTextResult("Axial vibration natural frequency");
            }

            fileName = Path.Combine(resPath, fileName);

            if (File.Exists(fileName))
            {
                XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
                myXmlTextReader.Read();
                while (myXmlTextReader.Read())
                {
                    myXmlTextReader.MoveToElement();
                    if (!myXmlTextReader.HasAttributes)
                    {
                        continue;
                    }

                    // Whirling files supply RevolutionsPerMinute and the axial file supplies
                    // NaturalFrequency. Elements without the relevant attribute are skipped rather
                    // than read as zero.
                    string perSec = myXmlTextReader.GetAttribute("RevolutionsPerMinute");

                    if (category == "\rAxial vibration mode shape")
                    {
                        perSec = myXmlTextReader.GetAttribute("NaturalFrequency") ;
                    }

                    if (perSec == null)
                    {
                        continue;
                    }

                    double val = double.Parse(UnitQuantity.FixDecimalSeparator(perSec.Trim()));

                    // Axial values are divided by the condition's whirling vibration order when
                    // that order is above 1. For example, 300 with order 3 gives 100, while order
                    // 1 or less leaves the value unchanged.
                    if (category == "\rAxial vibration mode shape" && oc.WhirlingVibrationOrder > 1)
                    {
                        val = val/oc.WhirlingVibrationOrder;
                    }
                        
                    rpms.Add(val);
                }
                // A missing file returns an empty list, not null.
                myXmlTextReader.Close();
            }

            return rpms;
        }

        /// <summary>
        /// Finds the nearest-bearing status of one jack in the category's chart file. The category
        /// must be one that GetListAndFileNameForGraphicalResult accepts, or that call throws.
        /// Categories without a chart file return an empty name, so File.Exists fails and the
        /// result is the empty string.
        /// </summary>
        public string GetNearestBearingStatusOfJack(OperatingCondition oc, string category, int jackIndex)
        {
            string resPath = GetResultPath(oc.Index);
            string fileName;
            string BearingStatus = "";
            string unitOnXaxis;
            string unitOnYaxis;
            List<CurveResult> curveResultList;
            GetListAndFileNameForGraphicalResult(category, out curveResultList, out fileName,
                out unitOnXaxis, out unitOnYaxis);
            fileName = Path.Combine(resPath, fileName);

            if (File.Exists(fileName))
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.Load(fileName);
                // Selects Point elements anywhere in the document whose JackIndex attribute equals
                // the given number.
                XmlNodeList nodelist = doc.SelectNodes(String.Format("//Point[@JackIndex={0}]", jackIndex));
                if (nodelist != null && nodelist.Count > 0)
                {
                    XmlAttributeCollection attri = nodelist[0].Attributes;
                    // Only the first matching point counts. When no point matches or the file is
                    // absent, the empty string set above is returned.
                    if (attri != null) BearingStatus = attri["NearestBearingStatus"].Value.Trim();
                }
            }
            return BearingStatus;
        }

        /// <summary>
        /// Checks whether a chart can be shown for one condition. First it looks for a stored curve
        /// with the same name and condition number that has at least one series. Failing that, it
        /// consults the flags or lists of categories that are not stored as curves.
        /// </summary>
        public bool IsGraphicResultsExist(string category, OperatingCondition oc)
        {
            var exist = _curveResults.Any(cr => cr.OperatingCondition != null && cr.OperatingCondition.Index == oc.Index && cr.Name == category && cr.Series.Count > 0);

            if (exist)
            {
                return true;
            }

            // The oil film chart is judged by the condition flag alone, not by whether a pressure
            // chart entry was stored.
            if (category == "\rASTB oil film pressure" && oc.IsOilFilmAnalysis)
            {
                return true;
            }

            if (category == "\rRequired minimum shaft rotational speed" && oc.IsValidLubricationAnalysis)
            {
                return true;
            }

            if (category == "\rGap and sag in flanges and shrink fits")
            {
                if (_gapsAndSags.Any(t => t.OperatingCondition.Index == oc.Index))
                    return true;
            }

            if(category == "\rBearing loads seen from aftward")
            {
                if(_resultantBearingForce.Any(t => t.OperatingCondition.Index == oc.Index))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Produces display-ready chart data. listConditionsIndex gives positions in the category's
        /// curve list, listConditions (after filtering) controls how many of them are read, and
        /// listFrequencies selects modes, curves or jacks. The y series are returned, with the
        /// matching x series in xdatas. The loops below build series for every chosen curve; the
        /// final part picks the requested subset for vibration, Campbell and jack charts.
        /// </summary>
        public List<List<double>> GetChartResult(List<int> listConditions, List<int> listConditionsIndex,
            List<int> listFrequencies, string category,
            out List<List<double>> xdatas, out List<int> changedConditions, out string xUnit, out string yUnit)
        {
            List<List<double>> ydatasTemp = new List<List<double>>();
            List<List<double>> ydatas = new List<List<double>>();
            List<List<double>> xdatasTemp = new List<List<double>>();
            xUnit = "";
            yUnit = "";

            // CheckConditions may drop conditions. changedConditions reports the list that was
            // kept, and the loops use its count while still reading positions from
            // listConditionsIndex in their original order.
            listConditions = CheckConditions(category, listConditions);
            changedConditions = listConditions;

            xdatas = new List<List<double>>();

            List<CurveResult> curveResultList;
            GetListAndFileNameForGraphicalResult(category, out curveResultList);

            // The category mapping returns no list for bearing reaction bars, so the bar curves
            // are taken from _bearingLoadBar.
            if (category == "\rBearing reactions in vertical")
            {
                curveResultList = _bearingLoadBar;
            }

            List<CurveResult> jackLoadsWithoutFM = null;

            // For the comparison chart, the main curves come from _jackLoadsWithoutMagneticForce
            // and each companion series is taken from _jackLoads at the same list position and
            // series number.
            if (category == "\rJack loads - With vs. Without Magnetic Force")
            {
                jackLoadsWithoutFM = _jackLoads;
            }

            // With no stored curves, every output stays empty and the selection steps below run on
            // empty lists.
            if (curveResultList.Count > 0)
            {
                for (int j = 0; j < listConditions.Count; j++)
                {
                    int index = listConditionsIndex[j];
                    int nSeries = curveResultList[index].SeriesCount;

                    for (int h = 0; h < nSeries; h++)
                    {
                        List<double> xdata = new List<double>();
                        // Flange diagrams store their series back to back in equal blocks. For
                        // example, with 10 X values and 2 series, series 0 takes values 0 to 4 and
                        // series 1 takes values 5 to 9.
                        if (category == "\rFlange diagram - optimization" || category == "\rFlange diagram")
                        {

                            for (int i = 0; i < curveResultList[index].Xdata.Count / nSeries; i++)
                            {
                                xdata.Add(curveResultList[index].Xdata[h * curveResultList[index].Xdata.Count / nSeries + i]);
                            }

                            xdatas.Add(xdata);
                        }
                        else if (category == "\rJack loads" || category == "\rJack loads - With vs. Without Magnetic Force")
                        {
                            // Jack curves keep a point count per series in Points. X lists are
                            // built only when frequencies are given, and a curve is skipped when
                            // it reports more series than it has point counts.
                            if (listFrequencies != null && listFrequencies.Count > 0)
                            {
                                List<int> nPoints = curveResultList[index].Points;
                                int start = 0;

                                if (nSeries > nPoints.Count)
                                {
                                    continue;
                                }

                                // The start of a series is the sum of the earlier point counts.
                                // For example, with Points [3, 4], series 1 starts at 3 and takes
                                // 4 values.
                                for (int k = 0; k < h; k++)
                                {
                                    start += nPoints[k];
                                }

                                for (int i = 0; i < nPoints[h]; i++)
                                {
                                    xdata.Add(curveResultList[index].Xdata[start + i]);
                                }

                                xdatas.Add(xdata);

                                // In the comparison chart each main series is followed by its
                                // companion, so xdatas alternates main, companion, main,
                                // companion.
                                if (category == "\rJack loads - With vs. Without Magnetic Force" && jackLoadsWithoutFM != null && jackLoadsWithoutFM.Count > 0)
                                {
                                    List<double> jackLoadsWithout = GetXData(jackLoadsWithoutFM, index, h);
                                    xdatas.Add(jackLoadsWithout);
                                }
                            }
                        }
                        else if (category == "Campbell Diagram")
                        {
                            //each colum is a curve
                            int nData = curveResultList[index].Xdata.Count / nSeries;

                            // The Campbell diagram uses the same equal-block layout as the flange
                            // diagram: curve h takes block h.
                            for (int i = 0; i < curveResultList[index].Xdata.Count / nSeries; i++)
                            {
                                xdata.Add(curveResultList[index].Xdata[i + h * nData]);
                            }

                            xdatas.Add(xdata);
                        }
                        else
                        {
                            // For all other categories, every series reuses the first block of X
                            // values, so the same x list is added once per series.
                            for (int i = 0; i < curveResultList[index].Xdata.Count / nSeries; i++)
                            {
                                xdata.Add(curveResultList[index].Xdata[i]);
                            }

                            xdatas.Add(xdata);

                        }
                    }
                }

                //Y DATA
                for (int j = 0; j < listConditions.Count; j++)
                {
                    int index = listConditionsIndex[j];

                    int nseries = curveResultList[index].SeriesCount;

                    List<double> ydata = curveResultList[index].Ydata;

                    // The copy keeps the stored curve in solver units, since only ydataTemp is
                    // converted to display units.
                    List<double> ydataTemp = new List<double>(ydata.ToArray());

                    for (int i = 0; i < ydata.Count; i++)
                    {
                        if (category == "\rDeflections - horizontal" || category == "\rDeflections - vertical"
                            || category == "\rDeflections - vertical - open shaft" ||
                            category == "\rJack loads" || category == "\rDeflections - vertical - optimization")
                        {
                            // Deflections and jack loads were multiplied by 1000 when loaded, so
                            // they are read here as millimeters and shown in the "Length (very
                            // small)" unit.
                            ydataTemp[i] = UnitSettingMgr.GetDisplayAmount(ydata[i] * Length.Millimeter, "Length (very small)");

                            yUnit = UnitSettingMgr.GetUnitHeaderName("Length (very small)");
                        }

                        if (category == "\rMoments - horizontal" || category == "\rMoments - vertical - open shaft"
                            || category == "\rMoments - vertical")
                        {
                            ydataTemp[i] = UnitSettingMgr.GetDisplayAmount(ydata[i] * MomentOfForce.NewtonMeter, "Bending moment");

                            yUnit = UnitSettingMgr.GetUnitHeaderName("Bending moment");
                        }

                        if (category == "\rStresses - horizontal" || category == "\rStresses - vertical" ||
                            category == "\rStresses - vertical- open shaft")
                        {
                            ydataTemp[i] = UnitSettingMgr.GetDisplayAmount(ydata[i] * (Pressure.Pa / UnitSettingMgr.MPa) * UnitSettingMgr.MPa, "Bending stress");

                            yUnit = UnitSettingMgr.GetUnitHeaderName("Bending stress");
                        }

                        // Flange diagrams only set the axis label here; their y values are
                        // converted in the block split further below.
                        if (category == "\rFlange diagram - optimization" || category == "\rFlange diagram")
                        {
                            yUnit = UnitSettingMgr.GetUnitHeaderName("Forces and loads");

                        }

                        if (category == "\rBearing reactions in vertical")
                        {
                            ydataTemp[i] = UnitSettingMgr.GetDisplayAmount(ydata[i] * Force.Newton, "Forces and loads");

                            yUnit = UnitSettingMgr.GetUnitHeaderName("Forces and loads");

                        }

                    }

                    // Vibration mode shapes are split into equal blocks, one per mode, without any
                    // unit conversion. For example, 20 values and 4 modes give blocks of 5.
                    if (category == "\rWhirling vibration mode forward" || category == "\rWhirling vibration mode reverse" || category == "\rAxial vibration mode shape")

                    {
                        //xdatas has been added
                        for (int i = 0; i < nseries; i++)
                        {
                            List<double> tempydata = new List<double>(ydata.Count / nseries);
                            for (int k = 0; k < ydata.Count / nseries; k++)
                            {
                                tempydata.Add(ydata[i * ydata.Count / nseries + k]);
                            }
                            ydatasTemp.Add(tempydata);
                        }
                    }
                    else if (category == "Campbell Diagram")
                    {
                        //xdatas has been added
                        for (int i = 0; i < nseries; i++)
                        {
                            List<double> tempydata = new List<double>(ydata.Count / nseries);
                            for (int k = 0; k < ydata.Count / nseries; k++)
                            {
                                tempydata.Add(UnitSettingMgr.GetDisplayAmount(ydata[i * ydata.Count / nseries + k] * RotationalSpeed.rpm, "Rotational speed"));
                            }
                            ydatasTemp.Add(tempydata);
                        }

                        yUnit = "[cpm]";
                    }
                    else if (category == "\rJack loads" || category == "\rJack loads - With vs. Without Magnetic Force")
                    {
                        List<int> nPoints = curveResultList[index].Points;
                        for (int i = 0; i < nseries; i++)
                        {
                            if (nseries > nPoints.Count)
                            {
                                continue;
                            }
                            List<double> tempydata = new List<double>();
                            int start = 0;

                            for (int k = 0; k < i; k++)
                            {
                                start += nPoints[k];
                            }

                            for (int k = 0; k < nPoints[i]; k++)
                            {
                                tempydata.Add(UnitSettingMgr.GetDisplayAmount(ydata[start + k] * Length.Millimeter, "Length (very small)"));
                            }

                            ydatasTemp.Add(tempydata);

                            if (category == "\rJack loads - With vs. Without Magnetic Force" && jackLoadsWithoutFM != null && jackLoadsWithoutFM.Count > 0)
                            {
                                List<double> jackLoadsWithout = GetYData(jackLoadsWithoutFM, index, i);
                                ydatasTemp.Add(jackLoadsWithout);
                            }
                        }

                    }
                    else if (category == "\rFlange diagram - optimization" || category == "\rFlange diagram")
                    {
                        //xdatas has been added
                        for (int i = 0; i < nseries; i++)
                        {
                            List<double> tempydata = new List<double>(ydata.Count / nseries);
                            for (int k = 0; k < ydata.Count / nseries; k++)
                            {
                                tempydata.Add(UnitSettingMgr.GetDisplayAmount(ydata[i * ydata.Count / nseries + k] * Force.Newton, "Forces and loads"));
                            }
                            ydatasTemp.Add(tempydata);
                        }
                    }
                    else if (category == "\rDeflections - vertical - optimization")
                    {
                        //xdatas has been added
                        for (int i = 0; i < nseries; i++)
                        {
                            List<double> tempydata = new List<double>(ydata.Count / nseries);
                            for (int k = 0; k < ydata.Count / nseries; k++)
                            {
                                tempydata.Add(UnitSettingMgr.GetDisplayAmount(ydata[i * ydata.Count / nseries + k] * Length.Millimeter, "Length (very small)"));
                            }
                            ydatasTemp.Add(tempydata);
                        }
                    }

                    else
                    {

                        // Every other category yields one converted y list per condition, holding
                        // all of its points.
                        ydatasTemp.Add(ydataTemp);
                    }
                }

                // X conversion runs after the split, in place on the lists built above. Flange x
                // values are moments, jack x values are forces, Campbell x values are speeds, and
                // all other x values are positions in millimeters shown as "Length (large)".
                for (int j = 0; j < xdatas.Count; j++)
                {
                    for (int i = 0; i < xdatas[j].Count; i++)
                    {
                        if (category == "\rFlange diagram - optimization" || category == "\rFlange diagram")
                        {
                            xdatas[j][i] = UnitSettingMgr.GetDisplayAmount(xdatas[j][i] * MomentOfForce.NewtonMeter, "Bending moment");
                            xUnit = UnitSettingMgr.GetUnitHeaderName("Bending moment");

                        }
                        else if (category == "\rJack loads" || category == "\rJack loads - With vs. Without Magnetic Force")
                        {
                            xdatas[j][i] = UnitSettingMgr.GetDisplayAmount(xdatas[j][i] * Force.Newton, "Forces and loads");
                            xUnit = UnitSettingMgr.GetUnitHeaderName("Forces and loads");
                        }
                        else if (category == "Campbell Diagram")
                        {
                            xdatas[j][i] = UnitSettingMgr.GetDisplayAmount(xdatas[j][i] * RotationalSpeed.rpm, "Rotational speed");
                            xUnit = UnitSettingMgr.GetUnitHeaderName("Rotational speed");
                        }
                        else
                        {
                            xdatas[j][i] = UnitSettingMgr.GetDisplayAmount(xdatas[j][i] * Length.Millimeter, "Length (large)");
                            xUnit = UnitSettingMgr.GetUnitHeaderName("Length (large)");
                        }
                    }
                }
            }


            // For vibration modes, no frequency selection returns null. Otherwise each requested
            // mode index picks one y series, and indices that are out of range are skipped; xdatas
            // is returned unfiltered.
            if (category == "\rWhirling vibration mode forward" || category == "\rWhirling vibration mode reverse" || category == "\rAxial vibration mode shape")
            {
                if (listFrequencies == null || listFrequencies.Count <= 0)
                {
                    return null;
                }

                for (int i = 0; i < listFrequencies.Count; i++)
                {
                    if (listFrequencies[i] >= ydatasTemp.Count)
                    {
                        continue;
                    }

                    ydatas.Add(ydatasTemp[listFrequencies[i]]);
                }

                return ydatas;
            }

            if (category == "Campbell Diagram")
            {
                if (listFrequencies == null || listFrequencies.Count <= 0)
                {
                    return null;
                }

                // The first 2 Campbell curves, or the first 4 when the propeller has at least two
                // blades, are always kept. Each selected frequency f then adds curves nSetOfCurves
                // + 2f and nSetOfCurves + 2f + 1, and only when both exist. For example, with
                // nSetOfCurves 4 and f = 1, curves 6 and 7 are added.
                int nSetOfCurves = (DataModel.Propeller != null && DataModel.Propeller.NumberOfBlades >= 2) ? 4 : 2;

                for (int i = 0; i < nSetOfCurves; i++)
                {
                    xdatasTemp.Add(xdatas[i]);
                    ydatas.Add(ydatasTemp[i]);
                }

                for (int i = 0; i < listFrequencies.Count; i++)
                {
                    if (nSetOfCurves + 2 * listFrequencies[i] + 1 >= ydatasTemp.Count)
                    {
                        continue;
                    }

                    xdatasTemp.Add(xdatas[nSetOfCurves + 2 * listFrequencies[i]]);
                    ydatas.Add(ydatasTemp[nSetOfCurves + 2 * listFrequencies[i]]);

                    xdatasTemp.Add(xdatas[nSetOfCurves + 2 * listFrequencies[i] + 1]);
                    ydatas.Add(ydatasTemp[nSetOfCurves + 2 * listFrequencies[i] + 1]);
                }

                xdatas = xdatasTemp;

                return ydatas;

            }

            // For jack charts, each selected index f adds series 2f and 2f + 1. In the comparison
            // chart, where series come in main-and-companion pairs, it adds 4f and 4f + 1 instead.
            // Negative or out-of-range selections are skipped, and the x lists are reselected to
            // match.
            if (category == "\rJack loads" || category == "\rJack loads - With vs. Without Magnetic Force")
            {
                if (listFrequencies != null && listFrequencies.Count > 0)
                {
                    for (int i = 0; i < listFrequencies.Count; i++)
                    {
                        if (listFrequencies[i] >= ydatasTemp.Count || listFrequencies[i] < 0)
                        {
                            continue;
                        }

                        if (category == "\rJack loads" && 2 * listFrequencies[i] + 1 < ydatasTemp.Count)
                        {
                            ydatas.Add(ydatasTemp[2 * listFrequencies[i]]);
                            ydatas.Add(ydatasTemp[2 * listFrequencies[i] + 1]);
                            xdatasTemp.Add(xdatas[2 * listFrequencies[i]]);
                            xdatasTemp.Add(xdatas[2 * listFrequencies[i] + 1]);
                        }
                        else if (category == "\rJack loads - With vs. Without Magnetic Force" && 4 * listFrequencies[i] + 1 < ydatasTemp.Count)
                        {
                            // jack loads without magnetic force is stored after each jack load curve
                            ydatas.Add(ydatasTemp[4 * listFrequencies[i]]);
                            xdatasTemp.Add(xdatas[4 * listFrequencies[i]]);
                            ydatas.Add(ydatasTemp[4 * listFrequencies[i] + 1]);
                            xdatasTemp.Add(xdatas[4 * listFrequencies[i] + 1]);
                        }

                    }

                    xdatas = xdatasTemp;
                    return ydatas;
                }
            }
            // Categories without a selection step return every series. For jack charts without
            // frequencies, xdatas stays empty because jack x values are built only when
            // frequencies are given.
            return ydatasTemp;
        }

        /// <summary>
        /// Cuts one series out of a jack curve using the cumulative point counts. It returns an
        /// empty list when the series number exceeds the count list. The values are not converted
        /// here, because the x conversion loop in GetChartResult runs over them later.
        /// </summary>
        private List<double> GetXData(List<CurveResult> values, int conditionIndex, int seriesIndex)
        {
            List<double> xdata = new List<double>();
            List<int> nPoints = values[conditionIndex].Points;
            if (seriesIndex < nPoints.Count && conditionIndex < values.Count)
            {
                int startIndex = 0;

                for (int i = 0; i < seriesIndex; i++)
                {
                    startIndex += nPoints[i];
                }

                for (int i = 0; i < nPoints[seriesIndex];i++)
                {
                    xdata.Add(values[conditionIndex].Xdata[startIndex + i]);
                }
            }

            return xdata;
        }

        /// <summary>
        /// Same slicing as GetXData, but it converts to display length itself, because the caller's
        /// y conversion has already run when companion series are added.
        /// </summary>
        private List<double> GetYData(List<CurveResult> values, int conditionIndex, int seriesIndex)
        {
            List<int> nPoints = values[conditionIndex].Points;
            List<double> ydata = values[conditionIndex].Ydata;
            List<double> ydataToReturn = new List<double>();

            if (seriesIndex < nPoints.Count)
            {
                int startIndex = 0;

                for (int i = 0; i < seriesIndex; i++)
                {
                    startIndex += nPoints[i];
                }

                for (int i = 0; i < nPoints[seriesIndex]; i++)
                {
                    ydataToReturn.Add(UnitSettingMgr.GetDisplayAmount(ydata[startIndex + i] * Length.Millimeter, "Length (very small)"));
                }
            }

            return ydataToReturn;
        }

        /// <summary>
        /// Flattens the resultant bearing force rows into parallel arrays, one slot per row. With a
        /// condition list, rows are grouped in the order of that list: a repeated number duplicates
        /// its rows, and an unknown number adds nothing. With null, all rows are returned in load
        /// order.
        /// </summary>
        public void GetResultantBearingForceResult(List<int> conditions, out int[] id, out string[] description, 
            out double[] offsetVertical, out double[] offsetHorizontal, out double[] clearance, out double[] floadVertical, out double[] floadHorizontal, out double[] resultantPressure, out int[] ocIndex)
        {
            List<ResultantBearingForceChart> res = new List<ResultantBearingForceChart>();

            if (conditions != null)
            {
                for (int i = 0; i < conditions.Count; i++)
                {
                    foreach (ResultantBearingForceChart t in _resultantBearingForce)
                    {
                        if (t.OperatingCondition.Index != conditions[i])
                        {
                            continue;
                        }

                        res.Add(t);
                    }
                }
            }
            else
            {
                res.AddRange(_resultantBearingForce);
            }

            int count = res.Count;

            id = new int[count];
            description = new string[count];
            offsetVertical = new double[count];
            offsetHorizontal = new double[count];
            clearance = new double[count];
            floadVertical = new double[count];
            floadHorizontal = new double[count];
            resultantPressure = new double[count];
            ocIndex = new int[count];

            for (int i = 0; i < count; i++)
            {
                id[i] = res[i].Id;
                description[i] = res[i].Description;
                offsetVertical[i] = res[i].OffsetVertical;
                offsetHorizontal[i] = res[i].OffsetHorizontal;
                clearance[i] = res[i].Clearance;
                floadVertical[i] = res[i].FloadVertical;
                floadHorizontal[i] = res[i].FloadHorizontal;
                resultantPressure[i] = res[i].ResultantPressure;
                ocIndex[i] = res[i].OperatingCondition.Index;
            }
        }

        /// <summary>
        /// Same flattening as the resultant force method. id holds the running flange or shrink-fit
        /// number given at load time, and ocIdx holds the condition number of each row.
        /// </summary>
        public void GetGapSagResult(List<int> conditions, out double[] gaps, out double[] sags, out double[] doAftFlange, out double[] doFwdFlange, out double[] position,
            out string[] description, out int[] id, out int[] ocIdx, out double[] shift, out bool[] isShrinkFit, out double[] slopeLeft, out double[] slopeRight, out GapSagNoteType[] gapSagNotes)
        {
            List<GapSagResultChart> res = new List<GapSagResultChart>();

            if (conditions != null)
            {
                for (int i = 0; i < conditions.Count; i++)
                {
                    foreach (GapSagResultChart g in _gapsAndSags)
                    {
                        if (g.OperatingCondition.Index != conditions[i])
                        {
                            continue;
                        }

                        res.Add(g);
                    }
                }
            }
            else
            {
                res.AddRange(_gapsAndSags);
            }

            gaps = new double[res.Count];
            sags = new double[res.Count];
            doAftFlange = new double[res.Count];
            doFwdFlange = new double[res.Count];
            position = new double[res.Count];
            description = new string[res.Count];
            id = new int[res.Count];
            ocIdx = new int[res.Count];
            shift = new double[res.Count];
            isShrinkFit = new bool[res.Count];
            slopeLeft = new double[res.Count];
            slopeRight = new double[res.Count];
            gapSagNotes = new GapSagNoteType[res.Count];

            for (int i = 0; i < gaps.Length; i++)
            {
                gaps[i] = res[i].Gap;
                sags[i] = res[i].Sag;
                doAftFlange[i] = res[i].DoAftFlange;
                doFwdFlange[i] = res[i].DoFwdFlange;
                position[i] = res[i].Position;
                description[i] = res[i].Description;
                id[i] = res[i].Id;
                ocIdx[i] = res[i].OperatingCondition.Index;
                shift[i] = res[i].Shift;
                isShrinkFit[i] = res[i].IsShrinkFit;
                slopeLeft[i] = res[i].SlopeLeft;
                slopeRight[i] = res[i].SlopeRight;
                gapSagNotes[i] = res[i].GapSageNote;
            }

        }

        /// <summary>
        /// If the shaft includes open flange, vertical deflection and stress will be the only results type selected.
        /// This will makes it ambiguous for users during selection of results, therefore the operating conditions that doesn't
        /// have open flange are filtered. It only removes the closed shaft conditions, keeping open shaft conditions, when open 
        /// shaft conditions exist.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="listConditions"></param>
        /// <returns></returns>
        private List<int> CheckConditions(string category, List<int> listConditions)
        {
            List<int> checkedList = new List<int>();

            // A single condition always passes through unchanged, whatever the category.
            if (listConditions.Count == 1)
            {
                checkedList = listConditions;
            }
            else
            {
                foreach (int con in listConditions)
                {
                    // For an open-flange condition, a category containing "(open shaft" keeps that
                    // condition and stops the scan, so all later conditions are dropped. With any
                    // other category, open-flange conditions are always kept.
                    if (ModelUtilities.HasOpenFlange(_dataModel, con))
                    {
                        if (category.Contains("(open shaft"))
                        {
                            checkedList.Add(con);
                            break;
                        }

                        checkedList.Add(con);
                        continue;
                    }

                    // A condition without an open flange is kept unless the category contains
                    // "(open shaft)".
                    if (!category.Contains("(open shaft)"))
                    {
                        checkedList.Add(con);
                    }
                }

            }

            return checkedList;
        }

        /// <summary>
        /// Appends the condition number directly to the combined path, without a separator. For
        /// example, start "out", prefix "cond" and condition 3 give "out\cond3" on Windows. A
        /// missing path part returns an empty string, which makes the later Path.Combine calls
        /// yield the bare file name.
        /// </summary>
        private string GetResultPath(int condition)
        {
            if (_solverOutputPath == null || _resultFolderPrefix == null)
            {
                return string.Empty;
            }
            return (Path.Combine(_solverOutputPath, _resultFolderPrefix) +
                    condition.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Parses one chart file of one condition into a CurveResult. The category decides which
        /// attribute gives the series number and which values are scaled from meters to
        /// millimeters. The result is stored only if it ends up with at least one series.
        /// </summary>
        private void LoadCurveResultFromFile(OperatingCondition oc, string category)
        {
            string resPath = GetResultPath(oc.Index);
            string fileName;
            string unitOnXaxis;
            string unitOnYaxis;
            List<CurveResult> curveResultList;
            GetListAndFileNameForGraphicalResult(category, out curveResultList, out fileName,
                out unitOnXaxis, out unitOnYaxis);
            fileName = Path.Combine(resPath, fileName);

            // Bearing reaction bars have no chart file, so the mapping gives them an empty file
            // name and they must bypass this existence check.
            if (!File.Exists(fileName) && category != "\rBearing reactions in vertical")
            {
                return;
            }

            CurveResult res = new CurveResult(category, oc, unitOnXaxis, unitOnYaxis);

            // Every curve starts with one series; the categories below raise the series number per
            // element.
            res.SetnSeries(1);

            if (category != "\rBearing reactions in vertical")
            {
                XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
                myXmlTextReader.Read();

                // countJackResults counts every element that has attributes, whatever the
                // category. The flange diagram branches use it to assign consecutive blocks of
                // points to series.
                int countJackResults = 0;
                double zeroX = 0;
                double zeroY = 0;
                int jackLoadIndexPrevious = 0;
                int modePrevious = 0;
                int previousMode = 1;

                while (myXmlTextReader.Read())
                {
                    myXmlTextReader.MoveToElement();

                    if (!myXmlTextReader.HasAttributes)
                    {
                        continue;
                    }

                    countJackResults++;

                    int series = 1; //by default, no series state

                    double x = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("X").Trim()));

                    double y = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Y").Trim()));

                    // In mode shape files, the Mode attribute of each point gives its series;
                    // SetnSeries is called with the current point's mode.
                    if (category == "\rWhirling vibration mode forward" || category == "\rWhirling vibration mode reverse" || category == "\rAxial vibration mode shape")
                    {
                        series = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Mode").Trim()));
                        res.SetnSeries(series);
                    }
                    else if (category == "Campbell Diagram")
                    {
                        // In the Campbell file, the Curve attribute gives the series of each
                        // point.
                        series = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Curve").Trim()));
                        res.SetnSeries(series);
                    }
                    else if (category == "\rJack loads" || category == "\rJack loads - With vs. Without Magnetic Force")
                    {
                        int jackLoadIndex = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("JackIndex").Trim()));
                        // Elements with 6 to 8 attributes start a new jack series: Mode gives its
                        // number and Points its point count. previousMode keeps that number for
                        // the interpolation check below.
                        if (myXmlTextReader.AttributeCount == 6 || myXmlTextReader.AttributeCount == 7 || myXmlTextReader.AttributeCount == 8)
                        {
                            series = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Mode").Trim()));
                            int nPoints = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Points").Trim()));
                            res.SetnSeries(series);
                            res.SetPoints(nPoints);
                            previousMode = series;
                        }

                        // Plain jack points have four attributes. A "Reach Top" point is
                        // remembered. The next plain point of the same mode and jack is then
                        // replaced by a point 10% beyond the remembered x, on the line between the
                        // two points. For example, remembered (100, 2) and next (200, 4) give
                        // (110, 2.2), which the y scaling below makes 2200.
                        if (myXmlTextReader.AttributeCount == 4)
                        {
                            // A remembered x of zero means nothing is pending. Both remembered
                            // values are reset after one use, so only the single point after each
                            // "Reach Top" is replaced.
                            if (Math.Abs(zeroX) > 1e-9 && modePrevious == previousMode && jackLoadIndexPrevious == jackLoadIndex)
                            {
                                zeroY = zeroY + 0.1 * zeroX * (y - zeroY) / (x - zeroX);
                                x = zeroX * 1.1;
                                y = zeroY;
                                zeroX = 0;
                                zeroY = 0;
                            }
                            else if (myXmlTextReader.GetAttribute("JackSequence").Contains("Reach Top"))
                            {
                                zeroX = x;
                                zeroY = y;
                                modePrevious = previousMode;
                            }
                        }

                        jackLoadIndexPrevious = jackLoadIndex;
                    }
                    else if (category == "\rFlange diagram - optimization")
                    {
                        // Flange diagram points come in fixed-size groups: 5 by default, or 6 when
                        // the model's flange with limits has NumberOfPoints "5". With 5 per group,
                        // elements 1 to 5 form series 1 and elements 6 to 10 form series 2.
                        Flange flangeMax = _dataModel.FlangeWithLimits();
                        int nMaxData = 5;
                        if (flangeMax != null)
                        {
                            if (flangeMax.NumberOfPoints == "4")
                            {
                                nMaxData = 5;
                            }

                            if (flangeMax.NumberOfPoints == "5")
                            {
                                nMaxData = 6;
                            }
                        }

                        series = (countJackResults - 1) / nMaxData + 1;
                        res.SetnSeries(series);
                    }

                    else if(category == "\rFlange diagram")
                    {
                        Flange flangeMax = _dataModel.FlangeWithLimits();
                        int nMaxData = 5;
                        if (flangeMax != null)
                        {
                            if (flangeMax.NumberOfPoints == "4")
                            {
                                nMaxData = 5;
                            }

                            if (flangeMax.NumberOfPoints == "5")
                            {
                                nMaxData = 6;
                            }
                        }

                        series = (countJackResults - 1) / nMaxData + 1;
                        res.SetnSeries(series);
                    }

                    // X values are positions in meters and become millimeters, except for jack
                    // loads (force), flange diagrams (moment) and Campbell curves (speed), which
                    // are kept as read.
                    if (category != "\rJack loads" && category != "\rJack loads - With vs. Without Magnetic Force"
                        && category != "\rFlange diagram - optimization" && category != "\rFlange diagram"
                        && category != "Campbell Diagram")
                    {
                        x *= 1000; //to mm
                    }

                    // Deflections and jack displacements are scaled to millimeters; moments and
                    // stresses are left in file units.
                    if (category == "\rDeflections - vertical" || category == "\rDeflections - vertical - open shaft"
                        || category == "\rDeflections - horizontal" || category == "\rDeflections - vertical - optimization"
                        || category == "\rJack loads" || category == "\rJack loads - With vs. Without Magnetic Force")
                    {
                        y *= 1000; //to mm
                    }

                    if (category != "\rJack loads" && category != "\rJack loads - With vs. Without Magnetic Force")
                    {
                        res.AddValue(x, y, series);
                    }
                    else
                    {
                        // Jack points are kept even with a zero y value, whether they sit at the
                        // origin or not.
                        if (y == 0) // zero points
                        {
                            if (x == 0)//add null point
                            {
                                res.AddValue(x, y, series);
                            }
                            else if (category == "\rJack loads" || category == "\rJack loads - With vs. Without Magnetic Force")
                            {
                                res.AddValue(x, y, series);
                            }
                        }
                        else
                        {
                            res.AddValue(x, y, series);
                        }
                    }
                }
                myXmlTextReader.Close();

                // The optimization chart gets a second series: the plain vertical deflection of
                // the same condition, taken from _deflectionsVertical at position oc.Index - 1.
                // Nothing is appended when that list is empty. These values are already in
                // millimeters, because that curve was scaled when it was loaded.
                if (category == "\rDeflections - vertical - optimization")
                {
                    res.SetnSeries(2);

                    int __oc_index = oc.Index - 1;

                    if (_deflectionsVertical.Count > 0)
                    {
                        countJackResults = _deflectionsVertical[__oc_index].Xdata.Count;

                        for (int i = 0; i < countJackResults; i++)
                        {
                            var x = _deflectionsVertical[__oc_index].Xdata[i];
                            var y = _deflectionsVertical[__oc_index].Ydata[i];
                            res.AddValue(x, y, 2);
                        }
                    }
                }
            }

            if (category == "\rBearing reactions in vertical")//bearing reactions
            {
                // The bar chart uses series 2 for its values, and the first series set above stays
                // unused.
                res.SetnSeries(2);

                // The bearing reactions are read here when this category is loaded alone, so
                // _bearingLoads has an entry for this condition; when they are loaded already they
                // are not read (and listed) a second time. listReaction[0] takes the first entry
                // stored for the condition.
                if (!_bearingLoads.Any(bl => bl.OperatingCondition.Index == oc.Index))
                    LoadBearingReactionsAndDeflections(oc);

                List<BearingReactionsResult> listReaction = _bearingLoads.Where(bl => bl.OperatingCondition.Index == oc.Index).ToList();
                if (listReaction.Count > 0)
                {
                    for (int i = 0, iMax = listReaction[0].BearingLoads.Count; i < iMax; i++)
                    {
                        // x is the row's position in the first stored BearingReactionsResult of
                        // this condition, and y is its load. For example, loads [50000, 80000]
                        // become the points (0, 50000) and (1, 80000).
                        double x = i;
                        double y = listReaction[0].BearingLoads[i];
                        res.AddValue(x, y, 2);
                    }
                }
                else
                {
                    // With no parsed reactions, nothing is stored for the bar chart of this
                    // condition.
                    return;
                }

                curveResultList = _bearingLoadBar;
            }

            // Only curves with at least one series are stored, as the same object in the category
            // list and in _curveResults.
            if (res.Series.Count > 0)
            {
                curveResultList.Add(res);
                _curveResults.Add(res);
            }
        }

        /// <summary>
        /// Combines the vertical and horizontal reaction files into the aftward bearing load report
        /// and its chart rows. Both files must exist. They are read in lockstep, one node from each
        /// per step, so both must list the same elements in the same order; the loop stops at the
        /// end of the shorter file.
        /// </summary>
        private void LoadBearingLoadResult(OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);

            string fileNameVertical = GetFileNameForTextResult("Bearing reactions in vertical");

            string fileNameHorizontal = GetFileNameForTextResult("Bearing reactions in horizontal");

            fileNameVertical = Path.Combine(resPath, fileNameVertical);

            fileNameHorizontal = Path.Combine(resPath, fileNameHorizontal);

            if (File.Exists(fileNameVertical) && File.Exists(fileNameHorizontal))
            {
                BearingLoadResultText res = new BearingLoadResultText(oc, "Bearing loads seen from aftward",  _verticalOffsetRefShaftCenter);
                XmlTextReader myXmlTextReaderV = new XmlTextReader(fileNameVertical) { XmlResolver = null };
                XmlTextReader myXmlTextReaderH = new XmlTextReader(fileNameHorizontal) { XmlResolver = null };

                myXmlTextReaderV.Read();
                myXmlTextReaderH.Read();
                while (myXmlTextReaderV.Read() && myXmlTextReaderH.Read())
                {
                    myXmlTextReaderV.MoveToElement();
                    myXmlTextReaderH.MoveToElement();

                    // The pair is skipped when either side lacks attributes or is a generator
                    // element.
                    if (!myXmlTextReaderV.HasAttributes || !myXmlTextReaderH.HasAttributes || myXmlTextReaderV.Name == "Generator" || myXmlTextReaderH.Name == "Generator")
                    {
                        continue;
                    }

                    int index = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReaderV.GetAttribute("Index").Trim()));
                    double ldVertical = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReaderV.GetAttribute("Load").Trim()));
                    double offsetVertical = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReaderV.GetAttribute("Offset").Trim()));

                    double ldHorizontal = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReaderH.GetAttribute("Load").Trim()));
                    double offsetHorizontal = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReaderH.GetAttribute("Offset").Trim()));

                    double clearance = 0;       // [m]
                    double areaProjected = 0;   // [m^2]
                    double resultantPressure = 0.0;
                    string description = string.Empty;

                    // Stator rows (10001 and above) and bearings not found in the model give
                    // neither a table row nor a chart row. The text report is still added even
                    // when it has no rows.
                    if (index < 10001)
                    {
                        Bearing currentBearing = null;
                        if (index <= _dataModel.BearingIndex().Count)
                        {
                            index = _dataModel.BearingIndex()[index - 1];// bearing index, not element index
                            currentBearing = _dataModel.Bearings[index - 1];
                        }

                        if (currentBearing != null)
                        {
                            description = currentBearing.Description;
                            // Clearance is converted to meters. For a bearing with conditional
                            // input for this condition, that condition's wear is added to it.
                            clearance = currentBearing.Clearance.ConvertTo(Length.Meter);

                            if (currentBearing.HasConditionalInput(oc))
                                clearance += currentBearing.conditionalInput[currentBearing.ConditionalInputIndex(oc)].Wear.ConvertTo(Length.Meter);

                            areaProjected = currentBearing.AreaProjected.ConvertTo(Area.MeterSquared);
                            // The resultant of both loads is divided by the projected area given
                            // in square meters. For example, loads 3000 and 4000 over 0.05 m² give
                            // 5000 / 0.05 = 100000.
                            resultantPressure = Math.Sqrt(ldHorizontal * ldHorizontal + ldVertical * ldVertical) / areaProjected;
                            res.AddResultRow(description, clearance, offsetHorizontal, offsetVertical, ldHorizontal,
                                ldVertical, resultantPressure);
                            // The chart row stores the bearing number after translation through
                            // BearingIndex(), not the index from the file.
                            _resultantBearingForce.Add(new ResultantBearingForceChart(index, description, offsetVertical, offsetHorizontal, clearance, ldVertical, ldHorizontal, resultantPressure) { OperatingCondition = oc });
                        }
                    }


                }

                myXmlTextReaderV.Close();
                myXmlTextReaderH.Close();

                _textResults.Add(new TextResult("Bearing loads seen from aftward", res.GetRichTextResult(), res, oc));
            }
        }

        /// <summary>
        /// Reads gap, sag and slopes at each flange or shrink fit. It adds both a text row and a
        /// chart row for each point, and one text report per condition once the file is read.
        /// </summary>
        private void LoadGapAndSag(OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);

            string fileName = GetFileNameForTextResult("Gap and sag in flanges and shrink fits");

            fileName = Path.Combine(resPath, fileName);

            if (!File.Exists(fileName))
            {
                return;
            }

            GapSagResultText res = new GapSagResultText(oc, "Gap and sag in flanges and shrink fits");
            XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
            // Shrink fits and flanges are numbered separately, each starting at 1; the numbers
            // become the Id returned by GetGapSagResult.
            int countShrinkFit = 1;
            int countFlange = 1;

            myXmlTextReader.Read();
            while (myXmlTextReader.Read())
            {
                myXmlTextReader.MoveToElement();

                if (!myXmlTextReader.HasAttributes)
                {
                    continue;
                }

                double position = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Position").Trim()));
                double gap = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Gap").Trim()));
                double sag = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Sag").Trim()));
                double slopeLeft = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("SlopeLeft").Trim()));
                double slopeRight = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("SlopeRight").Trim()));

                var element = _dataModel.FindShaftAtPosition(position - (double)0.0005); // 0.5mm precision, initial 0.5mm value calculation solver has precision issue so need to increase.

                string description = element.Description;
                string eleName = element.Name;
                double doAftFlange = element.DiameterOuterAft.Amount;
                double doFwdFlange = 0.0;
                GapSagNoteType gapSagNote = GapSagNoteType.None;

                // A shrink fit row has its aft diameter set to 0 and its forward diameter left at
                // 0, and records the shrink fit shift instead.
                if (element is ShrinkFit)
                {
                    ShrinkFit sf = (element as ShrinkFit);
                    doAftFlange = 0;
                    double doShrinkFit = sf.Shift.Amount;
                    res.AddResultRow(eleName, description, position, gap, sag, doAftFlange, doFwdFlange, doShrinkFit, true, GapSagNoteType.None);
                    _gapsAndSags.Add(new GapSagResultChart(gap, sag, doAftFlange, doFwdFlange, position, description, countShrinkFit, slopeLeft, slopeRight, doShrinkFit, true, GapSagNoteType.None) { OperatingCondition = oc });
                    countShrinkFit++;
                }
                else
                {
                    // The mating element is the first non-spacer-ring element that starts at or
                    // after the forward end of the found element, within 0.01 mm.
                    Shaft feAft = _dataModel.ElementsByPosition.FirstOrDefault(s => s.Position > (element.PositionFwd - 0.01 * Length.Millimeter) && !(s is Spacerring));
                    if (feAft != null)
                    {
                        // When either element is not a flange, the nearest flange aft of this
                        // element's forward end is checked. If that flange is marked
                        // GapSagMeasuredPairedFlange, the row is reported under its name and
                        // diameter and paired with the next flange after the forward end, with the
                        // paired-flanges note. Otherwise the row is only marked as referring to
                        // open-position elements.
                        if (!(feAft is Flange) || !(element is Flange))
                        {
                            Flange fbClosestFwd = _dataModel.ElementsByPosition.OfType<Flange>().LastOrDefault(s => s.Position < element.PositionFwd);
                            if (fbClosestFwd != null && fbClosestFwd.GapSagMeasuredPairedFlange)
                            {
                                description = fbClosestFwd.Description;
                                eleName = fbClosestFwd.Name;
                                doAftFlange = fbClosestFwd.DiameterOuterAft.Amount;

                                feAft = this._dataModel.FindFlangeAfterPosition(element.PositionFwd.Amount + (0.01 * Length.Millimeter).Amount);
                                gapSagNote = GapSagNoteType.ReferPairedFlanges;
                            }
                            else
                            {
                                gapSagNote = GapSagNoteType.ReferOpenPositionElements;
                            }
                        }
                    }

                    // The forward diameter comes from the mating element when one was found, and
                    // otherwise stays 0.
                    if (feAft != null)
                        doFwdFlange = feAft.DiameterOuterAft.Amount;


                    res.AddResultRow(eleName, description, position, gap, sag, doAftFlange, doFwdFlange, 0, false, gapSagNote);
                    _gapsAndSags.Add(new GapSagResultChart(gap, sag, doAftFlange, doFwdFlange, position, description, countFlange, slopeLeft, slopeRight, 0, false, gapSagNote) { OperatingCondition = oc });
                    countFlange++;
                }
            }
            myXmlTextReader.Close();
            _textResults.Add(new TextResult("Gap and sag in flanges and shrink fits", res.GetRichtTextResult(), res, oc));
        }

        /// <summary>
        /// Adds a chart entry holding only the condition. The plot file is not read here, and an
        /// entry is added only when the file exists and the oil film flag was set by
        /// LoadOilFilmResult.
        /// </summary>
        private void LoadOilFilmPressureChart(OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);
            string fileName = GetFileNameForChartResult("\rASTB oil film pressure");
            fileName = Path.Combine(resPath, fileName);

            if (!File.Exists(fileName) || !oc.IsOilFilmAnalysis)
            {
                return;
            }

            _oilFilmPressureResults.Add(new OilFilmPressureResultChart() { OperatingCondition = oc });
        }

        /// <summary>
        /// Builds the jack correction factor table and the jacking sequence, once with and once
        /// without magnetic force. The two are joined into one report per category.
        /// </summary>
        private void LoadJackLoadsAndCorrectionFactors(OperatingCondition oc)
        {
            List<string> categories = new List<string>();

            categories.Add("Jack correction factors");
            categories.Add("Jack correction factors - without magnetic force");

            foreach (var category in categories)
            {
                List<string> fileName = GetFileNamesForJackingCalculationTextResult(category, oc);
                // Returning here leaves the whole method, so when the first category finds no
                // files, the second category is not tried either. The file list is null when the
                // condition folder is missing.
                if (fileName == null || fileName.Count == 0)
                {
                    return;
                }

                JackingCorrectionFactorResult res = null;
                JackingSequenceResult jr = null;

                foreach (var f in fileName)
                {
                    if (f.Contains("JackLoad") && !f.Contains("PLOT"))
                    {
                        //jacking correction files
                        foreach (TextResult t in _textResults)
                        {
                            if (t.ResultName == category && t.OperatingCondition.Index == oc.Index)
                            {
                                res = (JackingCorrectionFactorResult)t.ResultObject;
                            }
                        }

                        if (res == null)
                        {
                            res = new JackingCorrectionFactorResult(oc, category);
                        }

                        XmlTextReader myXmlTextReader = new XmlTextReader(f) { XmlResolver = null };
                        myXmlTextReader.Read(); //declaration of xml node

                        while (myXmlTextReader.Read())
                        {
                            myXmlTextReader.MoveToElement();

                            // AdjacentBearing elements are skipped. Every other element that has
                            // attributes is read either as a jack row or as a bearing row.
                            if (!myXmlTextReader.HasAttributes || myXmlTextReader.Name == "AdjacentBearing")
                            {
                                continue;
                            }

                            int index = int.Parse(myXmlTextReader.GetAttribute("Index").Trim());

                            // Any element not named "Jack" is treated as a bearing row. Bearing
                            // rows take their position and load from different attributes, and
                            // their remaining values are set to 0.
                            string type = myXmlTextReader.Name == "Jack" ? "Jack " : "Bearing ";

                            double position = myXmlTextReader.Name == "Jack"
                                ? double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Position").Trim()))
                                : double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("JackedBearingPosition").Trim()));

                            string nearestBearingStatus = myXmlTextReader.Name == "Jack"
                                ? myXmlTextReader.GetAttribute("NearestBearingStatus").Trim()
                                : string.Empty;

                            double ldInitial = myXmlTextReader.Name == "Jack"
                                ? double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("JackLoad").Trim()))
                                : double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("InitialLoad").Trim()));

                            double jackLoad = myXmlTextReader.Name == "Jack"
                                ? double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("JackingLoadMELVENIX").Trim()))
                                : 0;

                            double correctionFactor = myXmlTextReader.Name == "Jack"
                                ? double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("CorrectionFactor").Trim()))
                                : 0;

                            double correctionFactorMelvenix = myXmlTextReader.Name == "Jack"
                                ? double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("CorrectionFactorMELVENIX").Trim()))
                                : 0;

                            double offset = myXmlTextReader.Name == "Jack"
                                ? double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Offset").Trim()))
                                : 0;

                            double offsetInitial = myXmlTextReader.Name == "Jack"
                                ? double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("InitialOffset").Trim()))
                                : 0;

                            // The deviation is computed in meters before scaling. For example,
                            // initial 0.0012 and offset 0.0010 give 0.0002, which becomes 0.2
                            // below.
                            double offsetDeviate = Math.Abs(offsetInitial - offset);

                            position *= 1000;

                            offset *= 1000;

                            offsetInitial *= 1000;

                            offsetDeviate *= 1000;

                            // Bearing rows use Index directly as the 1-based position in Bearings,
                            // without BearingIndex() translation; jack rows are named "Jack"
                            // followed by their index.
                            string elementName = (type == "Bearing ") ? DataModel.Bearings[index - 1].Description : type + index;


                            res.AddResultRow(elementName, position, nearestBearingStatus, offset, offsetInitial, offsetDeviate, ldInitial, jackLoad, correctionFactor, correctionFactorMelvenix);
                        }
                        myXmlTextReader.Close();
                    }
                    else if (f.Contains("PLOT.") && f.Contains("JackLoad"))
                    {
                        // listOfModes and listOfPoints grow as the file is read, and the same list
                        // objects are passed with every sequence row.
                        List<int> listOfModes = new List<int>();
                        List<int> listOfPoints = new List<int>();
                        //jack load plot file
                        foreach (TextResult t in _textResults)
                        {
                            if (t.ResultName == "Jacking sequence" && t.OperatingCondition.Index == oc.Index)
                            {
                                jr = (JackingSequenceResult)t.ResultObject;
                            }
                        }
                        // Without an earlier "Jacking sequence" report for this condition, a new
                        // sequence object is started.
                        if (jr == null)
                        {
                            jr = new JackingSequenceResult(_dataModel, oc, "Jacking sequence");
                        }

                        string sequence;
                        bool isSingular = false;

                        XmlTextReader myXmlTextReader = new XmlTextReader(f) { XmlResolver = null };
                        myXmlTextReader.Read(); //declaration of xml node

                        while (myXmlTextReader.Read())
                        {
                            myXmlTextReader.MoveToElement();

                            if (!myXmlTextReader.HasAttributes)
                            {
                                continue;
                            }

                            sequence = " ";
                            isSingular = false;
                            int jackIndex = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("JackIndex").Trim()));

                            double x = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("X").Trim()));

                            double y = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Y").Trim()));

                            y *= 1000;

                            // Attribute counts tell row types apart. 6 adds mode and point count;
                            // 7 also gives the jack sequence; 8 also gives the singular flag; 4 is
                            // a plain point with only a sequence label.
                            if (myXmlTextReader.AttributeCount == 6)
                            {
                                int mode = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Mode").Trim()));

                                int nPoints = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Points").Trim()));

                                listOfModes.Add(mode);

                                listOfPoints.Add(nPoints);
                            }
                            if (myXmlTextReader.AttributeCount == 7)
                            {
                                int mode = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Mode").Trim()));

                                int nPoints = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Points").Trim()));

                                listOfModes.Add(mode);

                                listOfPoints.Add(nPoints);

                                sequence = myXmlTextReader.GetAttribute("JackSequence");
                            }
                            if (myXmlTextReader.AttributeCount == 8)
                            {
                                int mode = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Mode").Trim()));

                                int nPoints = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Points").Trim()));

                                listOfModes.Add(mode);

                                listOfPoints.Add(nPoints);

                                sequence = myXmlTextReader.GetAttribute("JackSequence");

                                // The flag is true only when the attribute text equals "TRUE",
                                // ignoring case.
                                isSingular = myXmlTextReader.GetAttribute("IsSingular").ToString().ToUpper() == "TRUE";
                            }
                            if (myXmlTextReader.AttributeCount == 4)
                            {
                                sequence = myXmlTextReader.GetAttribute("JackSequence");
                            }

                            jr.AddResultRow(jackIndex, y, x, 0, 0, listOfModes, listOfPoints, sequence, isSingular);

                        }

                        myXmlTextReader.Close();
                    }
                }

                // The combined report is stored only when both the correction table and the
                // sequence have rows. Its text is the correction table followed by the sequence.
                if (res != null && res.Positions.Count > 0 && jr != null && jr.Indexes.Count > 0)
                {
                    _textResults.Add(new TextResult(category, res.GetRichTextResult() + jr.GetRichTextResult(),
                        res, oc));
                }
            }
        }

        /// <summary>
        /// Builds one state-of-plane table for each of the seven files that exist in the condition
        /// folder, naming each row after the shaft element at that position.
        /// </summary>
        private void LoadStateOfPlaneResults(OperatingCondition oc)
        {
            List<string> categories = new List<string>();

            categories.Add("State of vertical plane");
            categories.Add("State of horizontal plane");
            categories.Add("State of vertical plane - open shaft");
            categories.Add("State of vertical plane - open shaft - shaft sections");
            categories.Add("State of vertical plane - optimization");
            categories.Add("State of vertical plane - shaft sections");
            categories.Add("State of horizontal plane - shaft sections");

            foreach (var category in categories)
            {
                string resPath = GetResultPath(oc.Index);
                string fileName = GetFileNameForTextResult(category);
                fileName = Path.Combine(resPath, fileName);

                if (!File.Exists(fileName))
                {
                    continue;
                }

                StateOfPlaneResult res = new StateOfPlaneResult(oc, category, _dataModel);
                XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };

                myXmlTextReader.Read();
                double zeroPosition = -1;
                int sectionIndex = 0;
                while (myXmlTextReader.Read())
                {
                    myXmlTextReader.MoveToElement();
                    if (!myXmlTextReader.HasAttributes)
                    {
                        continue;
                    }
                    double position = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Position").Trim()));

                    // Lookups are offset by 0.0005 m to each side. shaft is the element just aft
                    // of the point: none at position 0, which gives the name "Shaft start".
                    // shaftAfter is the element just forward, and none at or beyond the total
                    // length.
                    Shaft shaft = DoubleHelper.AreEqual(position, 0.0) ? null : _dataModel.FindShaftAtPosition(position - 0.0005);
                    Shaft shaftAfter = position >= _dataModel.TotalLength ? null : _dataModel.FindShaftAtPosition(position + 0.0005);
                    // Index is optional and defaults to 0; section files use it to mark section
                    // ends.
                    int index = myXmlTextReader.GetAttribute("Index") != null ? int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Index").Trim())) : 0;

                    string description = (shaft != null) ? shaft.Description : "Shaft start";
                    double deflection = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Deflection").Trim()));
                    double slope = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Slope").Trim()));
                    double moment = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Moment").Trim()));
                    double shearForce = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ShearForce").Trim()));
                    double stress = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Stress").Trim()));
                    double shearStress = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ShearStress").Trim()));

                    // Position, deflection and slope are multiplied by 1000, while moment, shear
                    // force and both stresses keep their file values.
                    position *= 1000.0;
                    deflection *= 1000.0;
                    slope *= 1000.0;

                    // A zero stress from the file is recomputed from the moment, using the hollow
                    // section modulus π·(d0⁴ − di⁴)/(32·d0). For example, d0 = 100 and di = 0 give
                    // about 98175, and a moment of 1 then gives 1e9 / 98175 ≈ 10186.
                    if (shaft != null && DoubleHelper.AreEqual(stress, 0.0))
                    {
                        double d0 = shaft.DiameterOuterAft.Amount;
                        double di = shaft.DiameterInner.Amount;
                        double z = ((Math.PI / 2.0) / (16.0 * d0)) * ((Math.Pow(d0, 4.0)) - (Math.Pow(di, 4.0)));
                        stress = ((moment * 1e9) / z);
                    }

                    // zeroPosition starts at -1, so the first point is always a normal row. A
                    // repeated or smaller position counts only when its Index is higher than the
                    // previous one, and is then named after the following shaft; otherwise it is
                    // dropped.
                    if (position > zeroPosition)//normal results
                    {
                        res.AddResultRow(description, position, deflection, slope, moment, shearForce, stress, shearStress, index);
                    }
                    else if (index > sectionIndex) //Result at section end
                    {
                        if (shaftAfter != null)
                        {
                            res.AddResultRow(shaftAfter.Description, position, deflection, slope, moment, shearForce, stress, shearStress, index);
                        }
                    }
                    zeroPosition = position;
                    sectionIndex = index;
                }
                myXmlTextReader.Close();
                // Each file yields exactly one report, under its own category name.
                _textResults.Add(new TextResult(category, res.GetRichtTextResult(), res, oc));
            }
        }

        /// <summary>
        /// Parses up to five bearing reaction files per condition: vertical, horizontal, open
        /// shaft, optimization and with jack. Each file becomes one BearingReactionsResult with
        /// bearing, stator, temporary support and generator rows.
        /// </summary>
        private void LoadBearingReactionsAndDeflections(OperatingCondition oc)
        {
            List<string> categories = new List<string>();

            categories.Add("Bearing reactions in vertical");
            categories.Add("Bearing reactions in horizontal");
            categories.Add("Bearing reactions in vertical - open shaft");
            categories.Add("Bearing reactions in vertical - optimization");
            categories.Add("Bearing reactions in vertical - with jack");

            foreach (var category in categories)
            {
                string resPath = GetResultPath(oc.Index);
                string fileName = GetFileNameForTextResult(category);
                fileName = Path.Combine(resPath, fileName);

                if (!File.Exists(fileName))
                {
                    continue;
                }

                BearingReactionsResult res = new BearingReactionsResult(this._dataModel, oc, category, this._textResults);
                XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
                myXmlTextReader.Read();
                while (myXmlTextReader.Read())
                {
                    myXmlTextReader.MoveToElement();
                    if (!myXmlTextReader.HasAttributes)
                    {
                        continue;
                    }

                    bool isTempSuppert = false;

                    // Generator elements and the three other files identify rows by Index. The
                    // open-shaft and with-jack files use BearingIndex, which is also the fallback
                    // when Index is missing.
                    string idAttribute = (myXmlTextReader.Name == "Generator" ||
                                          (category != "Bearing reactions in vertical - open shaft" && category != "Bearing reactions in vertical - with jack"))
                            ? myXmlTextReader.GetAttribute("Index")
                            : myXmlTextReader.GetAttribute("BearingIndex");

                    if (idAttribute == null)
                    {
                        idAttribute = myXmlTextReader.GetAttribute("BearingIndex");
                    }

                    string idAttributeCopied = idAttribute;

                    // Without either bearing attribute, a SupportIndex marks a temporary support.
                    // Rows with none of the three attributes are ignored.
                    if (idAttributeCopied == null)
                    {
                        idAttributeCopied = myXmlTextReader.GetAttribute("SupportIndex");
                        if (idAttributeCopied != null)
                        {
                            isTempSuppert = true;
                        }
                    }
                   

                    if (idAttributeCopied != null)
                    {
                        if (myXmlTextReader.Name != "Generator")
                        {
                            int index = int.Parse(UnitQuantity.FixDecimalSeparator(idAttributeCopied.Trim()));
                            double position = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Position").Trim()));
                            double load = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Load").Trim()));
                            double offset = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Offset").Trim()));
                            double deflection = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Deflection").Trim()));
                            // Position becomes millimeters rounded to three decimals. For example,
                            // 12.3456789 m becomes 12345.679.
                            position = Math.Round(position * 1000.0, 3);
                            offset *= 1000.0;
                            deflection *= 1000.0;

                            // Stator rows (index 10001 and above) are added with no bearing and
                            // the fixed description "Stator".
                            if (index >= 10001)
                            {
                                res.AddResultRow(null, "Stator", position, load, offset, deflection);
                            }
                            else
                            {
                                if (!isTempSuppert && (index <= _dataModel.BearingIndex().Count))
                                    index = _dataModel.BearingIndex()[index - 1];// bearing index, not element index

                                // Temporary supports have no bearing object and are named by their
                                // support index. In the with-jack file that name says "Jack"
                                // instead.
                                Bearing currentBearing = (!isTempSuppert) ? _dataModel.Bearings[index - 1] : null;
                                string description = "Temp support " + idAttributeCopied;
                                if (!isTempSuppert)
                                {
                                    description = currentBearing.Description;
                                }

                                if (isTempSuppert && category == "Bearing reactions in vertical - with jack")
                                {
                                    description = "Jack " + idAttributeCopied;
                                }

                                if (!isTempSuppert)
                                {
                                    res.AddResultRow(currentBearing, description, position, load, offset, deflection);
                                }
                                else
                                {
                                    // Temporary supports are registered separately as well as
                                    // getting their own row.
                                    res.AddTemporarySupportInformation(index, position, load);
                                    res.AddResultRow(currentBearing, description, position, load, offset, deflection);
                                }

                                if (isTempSuppert)
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            // Generator rows read magnetic values instead of load and offset. They
                            // are listed in the generator table, and they are registered as
                            // generator information only when their magnetic force is not zero.
                            double position = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Position").Trim()));
                            double magStiffness = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("MagneticStiffness").Trim()));
                            double balanceOffset = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("BalanceOffset").Trim()));
                            double deflection = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Deflection").Trim()));
                            double eccentricity = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Eccentricity").Trim()));
                            double magneticForce = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("MagneticForce").Trim()));

                            position = Math.Round(position * 1000.0, 3);
                            balanceOffset *= 1000;
                            deflection *= 1000;
                            eccentricity *= 1000;

                            res.AddShaftGeneratorResultRow(position, magStiffness, balanceOffset, deflection, eccentricity,
                                magneticForce);

                            if (Math.Abs(magneticForce) > 0)
                            {
                                res.AddShaftGeneratorInformation(position, magneticForce);
                            }

                        }
                    }
                }
                myXmlTextReader.Close();

                // A file counts only when it produced loads. Its text report is stored only when
                // the generated text is not empty.
                if (res.Loads.Count > 0)
                {
                    _bearingLoads.Add(res);

                    string txt = res.GetRichTextResult();

                    if (txt != "")
                    {
                        _textResults.Add(new TextResult(category, txt, res, oc));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the per-condition generator summary from the paired vertical and horizontal
        /// reaction files. It marks each generator row whose position matches a stator reaction.
        /// </summary>
        private void LoadShaftGeneratorReactionsSummary(OperatingCondition oc)
        {
            List<ShaftGeneratorConditionRow> rows = ReadShaftGeneratorXmlData(oc);

            if (rows.Count == 0)
                return;

            var summary = new ShaftGeneratorReactionsSummary(oc, "Shaft generator reactions");

            for (int i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                summary.AddResultRow(row.Position, row.MagneticStiffness,
                    row.BalanceOffsetVertical, row.BalanceOffsetHorizontal,
                    row.DeflectionVertical, row.DeflectionHorizontal,
                    row.EccentricityVertical, row.EccentricityHorizontal,
                    row.MagneticForceVertical, row.MagneticForceHorizontal);

                if (row.ReachedStator)
                    summary.SetRotorReachedStator(i);
            }

            _textResults.Add(new TextResult("Shaft generator reactions",
                summary.GetRichTextResult(), summary, oc));
        }

        /// <summary>
        /// Collects the generator rows of all active conditions into one object. That object is
        /// stored under a null condition, so GetTextResult finds it by name for any condition, and
        /// GetTextResultForConditions renders it for a chosen subset.
        /// </summary>
        private void LoadShaftGeneratorReactionsSelectedConditions(IEnumerable<OperatingCondition> operatingConditions)
        {
            OperatingCondition[] operatingConditionsArray = operatingConditions as OperatingCondition[] ?? operatingConditions.ToArray();

            var selected = new ShaftGeneratorReactionsSelectedConditionsResult("Shaft generator reactions (selected conditions)");

            foreach (var oc in operatingConditionsArray)
            {
                if (!oc.Active)
                    continue;

                List<ShaftGeneratorConditionRow> rows = ReadShaftGeneratorXmlData(oc);
                
                foreach (var row in rows)
                {
                    selected.AddRow(row);
                }
            }

            if (selected.Rows.Count > 0)
            {
                _textResults.Add(new TextResult("Shaft generator reactions (selected conditions)",
                    "", selected, null));
            }
        }

        /// <summary>
        /// Reads each generator's vertical and horizontal values into one row per generator. It
        /// returns an empty list when either file is missing.
        /// </summary>
        private List<ShaftGeneratorConditionRow> ReadShaftGeneratorXmlData(OperatingCondition oc)
        {
            var rows = new List<ShaftGeneratorConditionRow>();

            string resPath = GetResultPath(oc.Index);
            string vertFile = Path.Combine(resPath, GetFileNameForTextResult("Bearing reactions in vertical"));
            string horizFile = Path.Combine(resPath, GetFileNameForTextResult("Bearing reactions in horizontal"));

            if (!File.Exists(vertFile) || !File.Exists(horizFile))
                return rows;

            // First pass over the vertical file: it collects the positions of stator rows (Bearing
            // elements with index 10001 or more) that carry a load above 1e-6 in magnitude.
            var strikeValues = new HashSet<double>();
            XmlTextReader res = new XmlTextReader(vertFile) { XmlResolver = null };
            res.Read();
            while (res.Read())
            {
                res.MoveToElement();
                if (!res.HasAttributes || res.Name != "Bearing")
                    continue;
                string idAttribute = res.GetAttribute("Index");
                if (idAttribute == null)
                    continue;
                int index = int.Parse(UnitQuantity.FixDecimalSeparator(idAttribute.Trim()));
                if (index < 10001)
                    continue;
                double load = double.Parse(UnitQuantity.FixDecimalSeparator(res.GetAttribute("Load").Trim()));
                if (Math.Abs(load) <= 1e-6)
                    continue;
                double position = double.Parse(UnitQuantity.FixDecimalSeparator(res.GetAttribute("Position").Trim()));
                // Both passes round positions to millimeters with three decimals, so equal file
                // values produce equal doubles and the set lookup matches exactly.
                strikeValues.Add(Math.Round(position * 1000.0, 3));
            }
            res.Close();

            XmlTextReader vertReader = new XmlTextReader(vertFile) { XmlResolver = null };
            XmlTextReader horizReader = new XmlTextReader(horizFile) { XmlResolver = null };
            vertReader.Read();
            horizReader.Read();

            int i = 0;
            // Second pass: both files are read in lockstep, node by node, so generator elements
            // must appear at the same place in each.
            while (vertReader.Read() && horizReader.Read())
            {
                vertReader.MoveToElement();
                horizReader.MoveToElement();

                if (!vertReader.HasAttributes || !horizReader.HasAttributes)
                    continue;
                // Only steps where both readers are on Generator elements produce a row. The row
                // number i counts these generators from 1.
                if (vertReader.Name != "Generator" || horizReader.Name != "Generator")
                    continue;

                i++;
                double position = double.Parse(UnitQuantity.FixDecimalSeparator(vertReader.GetAttribute("Position").Trim()));
                double magStiffness = double.Parse(UnitQuantity.FixDecimalSeparator(vertReader.GetAttribute("MagneticStiffness").Trim()));

                double balanceOffsetV = double.Parse(UnitQuantity.FixDecimalSeparator(vertReader.GetAttribute("BalanceOffset").Trim()));
                double balanceOffsetH = double.Parse(UnitQuantity.FixDecimalSeparator(horizReader.GetAttribute("BalanceOffset").Trim()));
                double deflectionV = double.Parse(UnitQuantity.FixDecimalSeparator(vertReader.GetAttribute("Deflection").Trim()));
                double deflectionH = double.Parse(UnitQuantity.FixDecimalSeparator(horizReader.GetAttribute("Deflection").Trim()));
                double eccentricityV = double.Parse(UnitQuantity.FixDecimalSeparator(vertReader.GetAttribute("Eccentricity").Trim()));
                double eccentricityH = double.Parse(UnitQuantity.FixDecimalSeparator(horizReader.GetAttribute("Eccentricity").Trim()));
                double magneticForceV = double.Parse(UnitQuantity.FixDecimalSeparator(vertReader.GetAttribute("MagneticForce").Trim()));
                double magneticForceH = double.Parse(UnitQuantity.FixDecimalSeparator(horizReader.GetAttribute("MagneticForce").Trim()));

                position = Math.Round(position * 1000.0, 3);
                balanceOffsetV *= 1000;
                balanceOffsetH *= 1000;
                deflectionV *= 1000;
                deflectionH *= 1000;
                eccentricityV *= 1000;
                eccentricityH *= 1000;

                var row = new ShaftGeneratorConditionRow(
                    oc.Index, oc.Name,
                    i, position, magStiffness,
                    balanceOffsetV, balanceOffsetH,
                    deflectionV, deflectionH,
                    eccentricityV, eccentricityH,
                    magneticForceV, magneticForceH);

                // A generator at the same rounded position as a loaded stator row is marked as
                // having reached the stator.
                if (strikeValues.Contains(position))
                    row.ReachedStator = true;

                rows.Add(row);
            }
            vertReader.Close();
            horizReader.Close();

            return rows;
        }

        /// <summary>
        /// Reads the two generator files and the open-shaft generator file into
        /// ShaftGeneratorResult objects. Each existing file adds one object, even when it has no
        /// rows, and no text report is created.
        /// </summary>
        private void LoadShaftGeneratorReactions(OperatingCondition oc)
        {
            List<string> categories = new List<string>();

            categories.Add("Shaft generator reactions in vertical");
            categories.Add("Shaft generator reactions in horizontal");
            categories.Add("Shaft generator reactions in vertical - open shaft");

            foreach (var category in categories)
            {
                string resPath = GetResultPath(oc.Index);
                string fileName = GetFileNameForTextResult(category);
                fileName = Path.Combine(resPath, fileName);

                if (!File.Exists(fileName))
                {
                    continue;
                }

                ShaftGeneratorResult res = new ShaftGeneratorResult(oc, category);
                XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
                myXmlTextReader.Read();
                while (myXmlTextReader.Read())
                {
                    myXmlTextReader.MoveToElement();
                    if (!myXmlTextReader.HasAttributes)
                    {
                        continue;
                    }

                    string idAttribute = myXmlTextReader.GetAttribute("Index");
                    if (idAttribute != null)
                    {
                        int index = int.Parse(UnitQuantity.FixDecimalSeparator(idAttribute.Trim()));
                        double position = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Position").Trim()));
                        double magStiffness = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("MagneticStiffness").Trim()));
                        double balanceOffset = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("BalanceOffset").Trim()));
                        double deflection = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Deflection").Trim()));
                        double eccentricity = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Eccentricity").Trim()));
                        double magneticForce = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("MagneticForce").Trim()));

                        position = Math.Round(position * 1000.0, 3);
                        balanceOffset *= 1000;
                        deflection *= 1000;
                        eccentricity *= 1000;

                        res.AddResultRow(position, magStiffness, balanceOffset, deflection, eccentricity, magneticForce);
                    }
                }
                myXmlTextReader.Close();
                _shaftGeneratorResults.Add(res);
            }
        }

        /// <summary>
        /// Each existing slope file adds one result object to _bearingRelativeSlopes, while its
        /// text report is stored only when it is not empty.
        /// </summary>
        private void LoadBearingRelativeSlopes(OperatingCondition oc)
        {
            List<string> categories = new List<string>();

            categories.Add("Relative nominal slope in bearing");

            foreach (var category in categories)
            {
                string resPath = GetResultPath(oc.Index);
                string fileName = GetFileNameForTextResult(category);
                fileName = Path.Combine(resPath, fileName);

                if (!File.Exists(fileName))
                {
                    continue;
                }

                BearingRelativeSlopeResult res = new BearingRelativeSlopeResult(oc, category);
                XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
                myXmlTextReader.Read();
                while (myXmlTextReader.Read())
                {
                    myXmlTextReader.MoveToElement();
                    if (!myXmlTextReader.HasAttributes)
                    {
                        continue;
                    }

                    string idAttribute = myXmlTextReader.GetAttribute("Id");
                    if (idAttribute != null)
                    {
                        int index = int.Parse(UnitQuantity.FixDecimalSeparator(idAttribute.Trim()));
                        double bearingAftPos = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("BearingAftPos").Trim()));
                        double bearingFwdPos = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("BearingFwdPos").Trim()));
                        double bearingAftOffset = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("BearingAftOffset").Trim()));
                        double bearingFwdOffset = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("BearingFwdOffset").Trim()));
                        double shaftAftDeflection = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ShaftAftDeflection").Trim()));
                        double shaftFwdDeflection = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ShaftFwdDeflection").Trim()));
                        double deltaY = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("DeltaY").Trim()));
                        double norminalSlope = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("NorminalSlope").Trim()));

                        res.AddResultRow(index, bearingAftPos, bearingFwdPos, bearingAftOffset, bearingFwdOffset, shaftAftDeflection, shaftFwdDeflection, norminalSlope);
                    }
                }
                myXmlTextReader.Close();
                _bearingRelativeSlopes.Add(res);
                string txt = res.GetRichtTextResult();

                if (txt != "")
                {
                    _textResults.Add(new TextResult(category, txt, res, oc));
                }
            }
        }

        /// <summary>
        /// The forward and reverse whirling tables are concatenated into one report named "Whirling
        /// natural frequency", stored without a result object.
        /// </summary>
        private void LoadWhirlingAndAxialVibrationResult(OperatingCondition oc)
        {
            List<string> categories = new List<string>();
            string txt = "";
            categories.Add("Whirling natural frequency - forward");
            categories.Add("Whirling natural frequency - reverse");

            foreach (var category in categories)
            {
                string resPath = GetResultPath(oc.Index);
                string fileName = GetFileNameForTextResult(category);
                fileName = Path.Combine(resPath, fileName);

                if (!File.Exists(fileName))
                {
                    continue;
                }

                WhirlingResult res = new WhirlingResult(oc, category, this.DataModel.Bearings);
                XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
                myXmlTextReader.Read();
                while (myXmlTextReader.Read())
                {
                    myXmlTextReader.MoveToElement();
                    if (!myXmlTextReader.HasAttributes)
                    {
                        continue;
                    }

                    double order = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Order").Trim()));

                    // The frequency attribute depends on the direction; the order and
                    // revolutions-per-minute attributes are read the same way for both.
                    double whirlingFreq = (category == "Whirling natural frequency - forward")
                        ? double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ForwardWhirlingFrequency").Trim()))
                        : double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ReverseWhirlingFrequency").Trim()));

                    double revolutionsPerMinute = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("RevolutionsPerMinute").Trim()));

                    res.AddResultRow(order, whirlingFreq, revolutionsPerMinute);
                }
                myXmlTextReader.Close();
                txt += res.GetRichtTextResult();
            }

            if (txt != "")
            {
                _textResults.Add(new TextResult("Whirling natural frequency", txt, null, oc));
            }
        }

        private void LoadReactionInfluenceNumber(OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);
            string fileName = GetFileNameForTextResult("Reaction influence number");
            fileName = Path.Combine(resPath, fileName);

            // When the run was calculated without reaction influence numbers, a fixed message
            // replaces the report, whether or not a file exists.
            if (!_dataModel.IsCalculateWithRIN)
            {
                string txt = "Bearing reactions influence number is not calculated when pressing the 'Calculate without RIN' button.";
                _textResults.Add(new TextResult("Reaction influence number", txt, null, oc));

                return;
            }

            if (File.Exists(fileName))
            {
                ReactionInfluenceNumberResult res = new ReactionInfluenceNumberResult(oc, "Reaction influence number");
                XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
                myXmlTextReader.Read();
                while (myXmlTextReader.Read())
                {
                    myXmlTextReader.MoveToElement();
                    if (!myXmlTextReader.HasAttributes)
                    {
                        continue;
                    }

                    // BearingIndex is translated through BearingIndex() before indexing Bearings,
                    // the same as in the reaction loaders.
                    int bearingIndex = int.Parse(myXmlTextReader.GetAttribute("BearingIndex"));
                    int index = _dataModel.BearingIndex()[bearingIndex - 1];
                    Bearing bear = _dataModel.Bearings[index - 1];
                    string description = bear.Description;
                    double posDelta = 0;
                    // The reaction point correction of this condition is added only when the
                    // bearing has conditional input at position oc.Index - 1. For example, a
                    // bearing at 4.2 m with a correction of 0.1 is listed at 4.3.
                    if (bear.ConditionalInput.Count >= oc.Index)
                    {
                        posDelta = bear.ConditionalInput[oc.Index - 1].PositionReactionPointCorrection.Amount;
                    }
                    double position = _dataModel.Bearings[index - 1].Position.ConvertTo(Length.Meter) + posDelta;

                    // The RIN value is passed on as trimmed text, not parsed as a number.
                    res.AddResultRow(description, position, myXmlTextReader.GetAttribute("RIN").Trim());
                }
                myXmlTextReader.Close();

                _textResults.Add(new TextResult("Reaction influence number", res.GetRichtTextResult(), res, oc));
            }
        }

        private void LoadOptimizationResult(OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);
            string fileName = GetFileNameForTextResult("Bearing optimization summary");
            fileName = Path.Combine(resPath, fileName);

            if (!File.Exists(fileName))
            {
                return;
            }

            BearingOptimizationResult res = new BearingOptimizationResult(_dataModel, oc, "Bearing optimization summary");
            XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
            myXmlTextReader.Read();
            while (myXmlTextReader.Read())
            {
                myXmlTextReader.MoveToElement();
                if (!myXmlTextReader.HasAttributes)
                {
                    continue;
                }

                // Index is used directly as the 1-based position in Bearings, without
                // BearingIndex() translation.
                int bearingIndex = int.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Index")));
                string description = _dataModel.Bearings[bearingIndex - 1].Description;
                double orgOffset = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("OrgOffset")));
                double orgLoad = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("OrgLoad")));
                double orgPressure = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("OrgPressure")));
                double aftOffset = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("AftOffset")));
                double aftLoad = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("AftLoad")));
                double aftPressure = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("AftPressure")));


                res.AddResultRow(description, orgOffset, orgLoad, orgPressure, aftOffset, aftLoad, aftPressure);
            }
            myXmlTextReader.Close();

            _textResults.Add(new TextResult("Bearing optimization summary", res.GetRichTextResult(), res, oc));
        }

        private void LoadAxialVibrationNaturalFrequency(OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);
            string fileName = GetFileNameForTextResult("Axial vibration natural frequency");
            fileName = Path.Combine(resPath, fileName);

            if (!File.Exists(fileName))
            {
                return;
            }

            AxialVibrationNaturalFrequencyResult res = new AxialVibrationNaturalFrequencyResult(oc, "Axial vibration natural frequency");
            XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
            myXmlTextReader.Read();
            while (myXmlTextReader.Read())
            {
                myXmlTextReader.MoveToElement();
                if (!myXmlTextReader.HasAttributes)
                {
                    continue;
                }

                double naturalFrequency = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("NaturalFrequency")));

                // Every row is paired with the condition's whirling vibration order, because the
                // file gives only frequencies.
                res.AddResultRow(oc.WhirlingVibrationOrder, naturalFrequency);
            }
            myXmlTextReader.Close();

            _textResults.Add(new TextResult("Axial vibration natural frequency", res.GetRichtTextResult(), res, oc));
        }

        /// <summary>
        /// Built from the model alone, so every active condition gets the same material list text,
        /// with no result object.
        /// </summary>
        private void LoadMaterialList(OperatingCondition oc)
        {
            string materialListTxt = ModelUtilities.GetMaterialList(_dataModel);

            _textResults.Add(new TextResult("Material list", materialListTxt, null, oc));
        }

        private void LoadTailShaftBearingClearanceResult(OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);
            string fileName = GetFileNameForTextResult("Tail shaft bearing clearance");
            fileName = Path.Combine(resPath, fileName);

            if (!File.Exists(fileName))
            {
                return;
            }

            TailShaftBearingClearanceResult res = new TailShaftBearingClearanceResult(oc, "Tail shaft bearing clearance", _verticalOffsetRefShaftCenter);
            bool naMessage = false;
            XmlTextReader myXmlTextReader = new XmlTextReader(fileName) { XmlResolver = null };
            myXmlTextReader.Read();
            while (myXmlTextReader.Read())
            {
                myXmlTextReader.MoveToElement();
                if (!myXmlTextReader.HasAttributes)
                {
                    continue;
                }

                // A row with a non-empty NaMessage stops the reading. Rows read before it are
                // kept, and the flag changes how the report text is rendered.
                if (!string.IsNullOrEmpty(myXmlTextReader.GetAttribute("NaMessage")))
                {
                    naMessage = true;
                    break;
                }

                string description = myXmlTextReader.GetAttribute("Description");
                double position = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Position")));
                double clearance = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("Clearance")));
                double loadV = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("LoadV")));
                double loadH = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("LoadH")));
                double offsetV = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("OffsetV")));
                double offsetH = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("OffsetH")));
                double deflectionV = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("DeflectionV")));
                double deflectionH = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("DeflectionH")));
                double clearanceBottom = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ClearanceBottom")));
                double clearanceTop = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ClearanceTop")));
                double clearancePort = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ClearancePort")));
                double clearanceStbd = double.Parse(UnitQuantity.FixDecimalSeparator(myXmlTextReader.GetAttribute("ClearanceStbd")));

                res.AddResultRow(description, position, clearance, offsetV, offsetH, loadV, loadH,
                    deflectionV, deflectionH, clearanceBottom, clearanceTop, clearancePort, clearanceStbd);
            }
            myXmlTextReader.Close();

            _textResults.Add(new TextResult("Tail shaft bearing clearance", res.GetRichTextResult(naMessage), res, oc));
        }

        /// <summary>
        /// Returns the first report matching the name. A report stored without a condition matches
        /// any condition number, and empty text or no match gives EmptyTextResult.
        /// </summary>
        public string GetTextResult(string category, int condition)
        {
            string resultText = "";

            foreach (TextResult t in _textResults)
            {
                if (t.OperatingCondition != null)
                {
                    if (t.OperatingCondition.Index == condition && t.ResultName == category)
                    {
                        resultText = t.RtfText;
                        break;
                    }
                }
                else
                {
                    if (t.ResultName == category)
                    {
                        resultText = t.RtfText;
                        break;
                    }
                }
            }

            return resultText != "" ? resultText : EmptyTextResult;
        }

        /// <summary>
        /// Only a report whose object is a ShaftGeneratorReactionsSelectedConditionsResult can
        /// render for a set of conditions. Any other report with the same name is passed over.
        /// </summary>
        public string GetTextResultForConditions(string category, List<int> conditionIndices)
        {
            if (_textResults == null || string.IsNullOrEmpty(category))
                return EmptyTextResult;

            foreach (var result in _textResults)
            {
                if (result.ResultName == category)
                {
                    var selectedResult = result.ResultObject as ShaftGeneratorReactionsSelectedConditionsResult;
                    if (selectedResult != null)
                    {
                        return selectedResult.GetRichTextResultForConditions(conditionIndices);
                    }
                }
            }

            return EmptyTextResult;
        }

        public TextResult GetTextResultObject(string category, int condition)
        {
            TextResult resultObject = null;

            foreach (TextResult t in _textResults)
            {
                // A condition of -1 matches the first report with the given name, whatever its
                // condition.
                if (t.OperatingCondition != null && condition != -1)
                {
                    if (t.OperatingCondition.Index == condition &&
                        t.ResultName == category)
                    {
                        resultObject = t;
                        break;
                    }
                }
                else
                {
                    if (t.ResultName == category)
                    {
                        resultObject = t;
                        break;
                    }
                }
            }

            return resultObject;
        }

        /// <summary>
        /// Lists each curve name once, in first-load order. It then adds the categories that are
        /// not stored as curves, when any of their rows exist.
        /// </summary>
        public List<string> GetAvailableGraphicResultTypes()
        {
            List<string> resultTypes = new List<string>();

            foreach (CurveResult t in _curveResults)
            {
                if (!resultTypes.Contains(t.Name))
                {
                    resultTypes.Add(t.Name);
                }
            }

            if (_gapsAndSags.Count > 0 && !resultTypes.Contains("\rGap and sag in flanges and shrink fits"))
            {
                resultTypes.Add("\rGap and sag in flanges and shrink fits");
            }

            if (_oilFilmPressureResults.Count > 0 && !resultTypes.Contains("\rASTB oil film pressure"))
            {
                resultTypes.Add("\rASTB oil film pressure");
            }

            if (_resultantBearingForce.Count > 0 && !resultTypes.Contains("\rBearing loads seen from aftward"))
            {
                resultTypes.Add("\rBearing loads seen from aftward");
            }

            if (_astbLubricationCriteriaResults.Count > 0 && !resultTypes.Contains("\rRequired minimum shaft rotational speed"))
            {
                resultTypes.Add("\rRequired minimum shaft rotational speed");
            }

            return resultTypes;
        }

        /// <summary>
        /// Lists each report name once, in the order it was first stored.
        /// </summary>
        public List<string> GetAvailableTextResultTypes()
        {
            List<string> resultTypes = new List<string>();

            foreach (TextResult t in _textResults)
            {
                if (!resultTypes.Contains(t.ResultName))
                {
                    resultTypes.Add(t.ResultName);
                }
            }

            return resultTypes;
        }

        /// <summary>
        /// Maps a text report category to its file name inside a condition folder. The names are
        /// the same for every condition, because GetResultPath already selects the folder. Several
        /// categories share a file; the vertical reactions, all-conditions reactions and vertical
        /// deflection inside bearing all read the same file. An unknown category throws.
        /// </summary>
        public static string GetFileNameForTextResult(string category)
        {
            string fileName;

            if (category == "State of vertical plane")
            {
                fileName = "StateQuantities.Vertical.Condition_1.xml";
            }
            else if (category == "State of vertical plane - open shaft")
            {
                fileName = "OPEN.StateQuantities.Condition_1.xml";
            }
            else if (category == "State of vertical plane - open shaft - shaft sections")
            {
                fileName = "OPEN.StateQuantities.ShaftSection.Condition_1.xml";
            }
            else if (category == "State of vertical plane - optimization")
            {
                fileName = "Optimization.StateQuantities.Condition_1.xml";
            }
            else if (category == "State of vertical plane - shaft sections")
            {
                fileName = "StateQuantities.Vertical.ShaftSection.Condition_1.xml";
            }
            else if (category == "State of horizontal plane")
            {
                fileName = "StateQuantities.Horizontal.Condition_1.xml";
            }

            else if (category == "State of horizontal plane - shaft sections")
            {
                fileName = "StateQuantities.Horizontal.ShaftSection.Condition_1.xml";
            }
            else if (category == "Shaft deflection inside bearing in vertical")
            {
                fileName = "BearingLoad.Vertical.Condition_1.xml";
            }
            else if (category == "Shaft deflection inside bearing in horizontal")
            {
                fileName = "BearingLoad.Horizontal.Condition_1.xml";
            }
            else if (category == "Bearing reactions in vertical")
            {
                fileName = "BearingLoad.Vertical.Condition_1.xml";
            }
            else if (category == "Bearing reactions in vertical (all conditions)")
            {
                fileName = "BearingLoad.Vertical.Condition_1.xml";
            }
            else if (category == "Bearing reactions in vertical - optimization")
            {
                fileName = "Optimization.BearingLoad.Vertical.Condition_1.xml";
            }
            else if (category == "Bearing reactions in horizontal")
            {
                fileName = "BearingLoad.Horizontal.Condition_1.xml";
            }
            else if (category == "Bearing reactions in vertical - open shaft")
            {
                fileName = "OPEN.BearingLoad.Condition_1.xml";
            }
            else if (category == "Bearing reactions in vertical - with jack")
            {
                fileName = "JACK.BearingLoad.Condition_1.xml";
            }
            else if (category == "Bearing reactions in vertical - with jack - without magnetic")
            {
                fileName = "JACK.BearingLoadWithoutMagnetic.Condition_1.xml";
            }
            else if (category == "Shaft generator reactions in vertical")
            {
                fileName = "ShaftGenerator.Vertical.Condition_1.xml";
            }
            else if (category == "Shaft generator reactions in horizontal")
            {
                fileName = "ShaftGenerator.Horizontal.Condition_1.xml";
            }
            else if (category == "Shaft generator reactions in vertical - open shaft")
            {
                fileName = "OPEN.ShaftGenerator.Vertical.Condition_1.xml";
            }
            else if (category == "Gap and sag in flanges and shrink fits")
            {
                fileName = "OPEN.Gap&Sag.Condition_1.xml";
            }
            else if (category == "Bearing loads seen from aftward")
            {
                fileName = "BearingLoad.Aftward.Condition_1.xml";
            }
            else if (category == "Whirling natural frequency - forward")
            {
                fileName = "Forward.Whirling.Frequencies.Condition_1.xml";
            }
            else if (category == "Whirling natural frequency - reverse")
            {
                fileName = "Reverse.Whirling.Frequencies.Condition_1.xml";
            }
            else if (category == "Reaction influence number")
            {
                fileName = "Rin.Condition_1.xml";
            }
            else if (category == "Axial vibration natural frequency")
            {
                fileName = "Axial.Vibration.Frequencies.Condition_1.xml";
            }
            else if (category == "Jack correction factors")
            {
                fileName = "JACK_1.JackLoad.Condition_1.xml";
            }
            else if (category == "Jack correction factors - without magnetic force")
            {
                fileName = "JACK_1.JackLoadWithoutMagnetic.Condition_1.xml";
            }
            else if (category == "Bearing optimization summary")
            {
                fileName = "Bearing.Optimization.Condition_1.xml";
            }
            else if (category == "Relative nominal slope in bearing")
            {
                fileName = "Bearing.RelativeSlope.Condition_1.xml";
            }
            else if (category == "Oil film summary")
            {
                fileName = "BRG_V10.OUT";
            }
            else if (category == "Required minimum shaft rotational speed")
            {
                fileName = "LubricationNewRule.out";
            }
            else if (category == "Tail shaft bearing clearance")
            {
                fileName = "TailShaftBearingClearance.xml";
            }
            else
            {
                throw new Exception("Unsupported result category => '" + category + "'");
            }

            return fileName;
        }

        /// <summary>
        /// Lists the jack files for one correction category. It returns null when the condition
        /// folder is empty or missing, and an empty list for any other category.
        /// </summary>
        private List<string> GetFileNamesForJackingCalculationTextResult(string category,
            OperatingCondition oc)
        {
            string resPath = GetResultPath(oc.Index);
            if (string.IsNullOrEmpty(resPath) || !Directory.Exists(resPath))
            {
                return null;
            }
            string[] files = null;
            List<string> filesToReturn = new List<string>();

            if (category == "Jack correction factors" || category == "Jack correction factors - without magnetic force")
            {
                files = Directory.GetFiles((GetResultPath(oc.Index)), "*JACK*");
            }

            if (files != null)
            {

                // The without-magnetic category keeps only files whose name contains
                // "WithoutMagnetic", and the plain category keeps only the others.
                if (category == "Jack correction factors - without magnetic force")
                {
                    files = files.Where(f => f.Contains("WithoutMagnetic")).ToArray();
                }
                else
                {
                    files = files.Where(f => !f.Contains("WithoutMagnetic")).ToArray();
                }

                // Every file without "PLOT." is kept, along with plot files whose name contains
                // "JackLoad"; plot files of other kinds are left out.
                foreach (var file in files)
                {
                    if (!file.Contains("PLOT."))
                    {
                        filesToReturn.Add(file);
                    }

                    if (file.Contains("PLOT.") && file.Contains("JackLoad"))//plot files
                    {
                        filesToReturn.Add(file);
                    }
                }
            }

            return filesToReturn;
        }

        /// <summary>
        /// Maps a chart category to its plot file name inside a condition folder. It covers a few
        /// categories that GetListAndFileNameForGraphicalResult does not, such as the shear force
        /// and gap and sag plots, and it throws for unknown categories.
        /// </summary>
        public static string GetFileNameForChartResult(string category)
        {
            string fileName;

            if (category == "\rDeflections - vertical")
            {
                fileName = "Plot.Deflection.Vertical.Condition_1.xml";
            }
            else if (category == "\rDeflections - horizontal")
            {
                fileName = "Plot.Deflection.Horizontal.Condition_1.xml";
            }
            else if (category == "\rDeflections - vertical - open shaft")
            {
                fileName = "PLOT.OPEN.Deflection.Condition_1.xml";
            }
            else if (category == "\rShear forces - vertical")
            {
                fileName = "Plot.ShearForce.Vertical.Condition_1.xml";
            }
            else if (category == "\rShear forces - horizontal")
            {
                fileName = "Plot.ShearForce.Horizontal.Condition_1.xml";
            }
            else if (category == "\rShear forces - vertical - open shaft")
            {
                fileName = "Plot.Open.ShearForce.Condition_1.xml";
            }
            else if (category == "\rMoments - vertical")
            {
                fileName = "Plot.Moment.Vertical.Condition_1.xml";
            }
            else if (category == "\rMoments - horizontal")
            {
                fileName = "Plot.Moment.Horizontal.Condition_1.xml";
            }
            else if (category == "\rMoments - vertical - open shaft")
            {
                fileName = "PLOT.OPEN.Moment.Condition_1.xml";
            }
            else if (category == "\rStresses - vertical")
            {
                fileName = "Plot.Stress.Vertical.Condition_1.xml";
            }
            else if (category == "\rStresses - horizontal")
            {
                fileName = "Plot.Stress.Horizontal.Condition_1.xml";
            }
            else if (category == "\rStresses - vertical- open shaft")
            {
                fileName = "PLOT.OPEN.Stress.Condition_1.xml";
            }
            else if (category == "\rJack loads")
            {
                fileName = "PLOT.JACK_1.JackLoad.Condition_1.xml";
            }
            else if (category == "\rJack loads - With vs. Without Magnetic Force")
            {
                fileName = "PLOT.JACK_1.JackLoadWithoutMagnetic.Condition_1.xml";
            }
            else if (category == "\rWhirling vibration mode forward")
            {
                fileName = "PLOT.Forward.Whirling.Condition_1.xml";
            }
            else if (category == "\rWhirling vibration mode reverse")
            {
                fileName = "PLOT.Reverse.Whirling.Condition_1.xml";
            }
            else if (category == "Campbell Diagram")
            {
                fileName = "PLOT.CampbellDiagram.Whirling.Condition_1.xml";
            }
            else if (category == "\rDeflections - vertical - optimization")
            {
                fileName = "PLOT.Optimization.Deflection.Condition_1.xml";
            }
            else if (category == "\rFlange diagram - optimization")
            {
                fileName = "PLOT.Optimization.FlangeDiagram.Condition_1.xml";
            }
            else if (category == "\rFlange diagram")
            {
                fileName = "PLOT.FlangeDiagram.Condition_1.xml";
            }
            else if (category == "\rGap and sag in flanges and shrink fits")
            {
                fileName = "PLOT.GapSag.Condition_1.xml";
            }
            else if (category == "\rBearing loads seen from aftward")
            {
                fileName = "PLOT.BearingLoad.Aftward.Condition_1.xml";
            }
            else if (category == "\rASTB oil film pressure")
            {
                fileName = "PLOT.OilFilm.ASTB.xml";
            }
            else if (category == "\rAxial vibration mode shape")
            {
                fileName = "PLOT.AxialModeShapes.xml";
            }
            else
            {
                throw new Exception("Unsupported result category => '" + category + "'");
            }

            return fileName;
        }

        /// <summary>
        /// Convenience overload for callers that need only the curve list of a category.
        /// </summary>
        private void GetListAndFileNameForGraphicalResult(string category, out List<CurveResult> values)
        {
            string fileName;
            string unitOnXaxis;
            string unitOnYaxis;

            GetListAndFileNameForGraphicalResult(category, out values, out fileName,
                out unitOnXaxis, out unitOnYaxis);
        }

        /// <summary>
        /// Maps a chart category to its curve list, plot file name and axis unit labels. The x unit
        /// defaults to "mm" and the y unit to empty. An empty category returns a null list, and an
        /// unknown category throws.
        /// </summary>
        public void GetListAndFileNameForGraphicalResult(string category,
            out List<CurveResult> values, out string fileName,
            out string unitOnXaxis, out string unitOnYaxis)
        {
            fileName = "";
            values = null;
            unitOnXaxis = "mm";
            unitOnYaxis = "";

            if (category == "")
            {
                return;
            }

            if (category == "\rDeflections - vertical")
            {
                fileName = "Plot.Deflection.Vertical.Condition_1.xml";
                values = _deflectionsVertical;
                unitOnYaxis = "mm";
                return;
            }

            if (category == "\rDeflections - horizontal")
            {
                fileName = "Plot.Deflection.Horizontal.Condition_1.xml";
                values = _deflectionsHorizontal;
                unitOnYaxis = "mm";
                return;
            }
            if (category == "\rDeflections - vertical - open shaft")
            {
                fileName = "PLOT.OPEN.Deflection.Condition_1.xml";
                values = _deflectionsOpenShaft;
                unitOnYaxis = "mm";
                return;
            }
            if (category == "\rDeflections - vertical - optimization")
            {
                fileName = "PLOT.Optimization.Deflection.Condition_1.xml";
                values = _deflectionsOptimization;
                unitOnYaxis = "mm";
                return;
            }
            if (category == "\rFlange diagram - optimization")
            {
                fileName = "PLOT.Optimization.FlangeDiagram.Condition_1.xml";
                values = _flangeDiagramOptimization;
                unitOnXaxis = "Nm";
                unitOnYaxis = "N";
                return;
            }
            if (category == "\rFlange diagram")
            {
                fileName = "PLOT.FlangeDiagram.Condition_1.xml";
                values = _flangeDiagram;
                unitOnXaxis = "Nm";
                unitOnYaxis = "N";
                return;
            }
            if (category == "\rMoments - vertical")
            {
                fileName = "Plot.Moment.Vertical.Condition_1.xml";
                values = _momentsVertical;
                unitOnYaxis = "Nm";
                return;
            }
            if (category == "\rMoments - horizontal")
            {
                fileName = "Plot.Moment.Horizontal.Condition_1.xml";
                values = _momentsHorizontal;
                unitOnYaxis = "Nm";
                return;
            }
            if (category == "\rMoments - vertical - open shaft")
            {
                fileName = "PLOT.OPEN.Moment.Condition_1.xml";
                values = _momentsOpenShaft;
                unitOnYaxis = "Nm";
                return;
            }
            if (category == "\rStresses - vertical")
            {
                fileName = "Plot.Stress.Vertical.Condition_1.xml";
                values = _stressesVertical;
                unitOnYaxis = "N/mm2";
                return;
            }
            if (category == "\rStresses - horizontal")
            {
                fileName = "Plot.Stress.Horizontal.Condition_1.xml";
                values = _stressesHorizontal;
                unitOnYaxis = "N/mm2";
                return;
            }
            if (category == "\rStresses - vertical- open shaft")
            {
                fileName = "PLOT.OPEN.Stress.Condition_1.xml";
                values = _stressesOpenShaft;
                unitOnYaxis = "N/mm2";
                return;
            }
            if (category == "\rJack loads")
            {
                fileName = "PLOT.JACK_1.JackLoad.Condition_1.xml";
                values = _jackLoads;
                unitOnXaxis = "N";
                unitOnYaxis = "mm";
                return;
            }
            if (category == "\rJack loads - With vs. Without Magnetic Force")
            {
                fileName = "PLOT.JACK_1.JackLoadWithoutMagnetic.Condition_1.xml";
                values = _jackLoadsWithoutMagneticForce;
                unitOnXaxis = "N";
                unitOnYaxis = "mm";
                return;
            }
            if (category == "\rWhirling vibration mode forward")
            {
                fileName = "PLOT.Forward.Whirling.Condition_1.xml";
                values = _whirlingForward;
                unitOnXaxis = "mm";
                unitOnYaxis = "";
                return;
            }
            if (category == "\rWhirling vibration mode reverse")
            {
                fileName = "PLOT.Reverse.Whirling.Condition_1.xml";
                values = _whirlingReverse;
                unitOnXaxis = "mm";
                unitOnYaxis = "";
                return;
            }
            if (category == "\rAxial vibration mode shape")
            {
                // The axial file name comes from GetFileNameForChartResult; the other branches
                // spell their names out directly.
                fileName = GetFileNameForChartResult("\rAxial vibration mode shape");
                values = _axialModeShapes;
                unitOnXaxis = "mm";
                unitOnYaxis = "";
                return;
            }
            if (category == "Campbell Diagram")
            {
                fileName = "PLOT.CampbellDiagram.Whirling.Condition_1.xml";
                values = _campbellDiagram;
                unitOnXaxis = "rpm";
                unitOnYaxis = "rpm";
                return;
            }
            // These categories are accepted but return no list and an empty file name. Their data
            // lives elsewhere: gap and sag rows, resultant bearing force rows, the bar curves in
            // _bearingLoadBar and the oil film pressure entries.
            if (category == "\rGap and sag in flanges and shrink fits" ||
                category == "\rBearing loads seen from aftward" ||
                category == "\rBearing reactions in vertical" ||
                category == "\rASTB oil film pressure"
                )
            {
                return;
            }

            throw new Exception("Unsupported result category => '" + category + "'");
        }
    }
}
