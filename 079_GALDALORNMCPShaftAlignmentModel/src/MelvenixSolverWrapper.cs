/*
 * Holds the result objects, finite element solvers and input data for shaft alignment runs, and
 * checks whether a model can be solved before a run. The constructor passes one logger and one
 * exception handler to the whirling and axial solver. It also gives each result property an empty
 * object, except ResultantBearingLoadResult, which stays null until assigned.
 * IsOpenShaftAlignmentDataCorrect cuts the shaft line into sections at elements opened under an
 * operating condition, stores each section's start and end in shared lists, and rejects any
 * section with fewer than two supports. IsBasicAlignmentDataCorrect only demands two bearings, and
 * both checks report problems through the shared logger.
 */
using System.Collections.Generic;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;
using MathNet.Numerics.LinearAlgebra.Double;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// The same handler and logger instances go to the whirling and axial solver in the
        /// constructor, so its messages land in the log exposed by Logger.
        /// </summary>
        private readonly ISaExceptionHandler _exHandler = new SolverExceptionHandler();
        private readonly ISaSolverLogger _logger = new SolverLogger();
        private readonly WhirlignAxialSolver _whirlingAxialSolver;

        private string _resultFolderBase;

        private FemData _alignmentBasicData = null;
        private BeamFiniteElementAnalysis _alignmentBasicSolver;

        private FemData _alignmentOpenShaftData = null;
        private BeamFiniteElementAnalysis _alignmentOpenShaftSolver;

        private bool _is2DShaftAlignment = true;
        /// <summary>
        /// Filled by IsOpenShaftAlignmentDataCorrect with one entry per open shaft section in shaft
        /// order; index i of the start list pairs with index i of the end list.
        /// </summary>
        List<double> _openShaftSectionStartPosition = new List<double>();
        List<double> _openShaftSectionEndPosition = new List<double>();

        private LubricationAnalysis _lubricationSolver;

        public WhirlignAxialSolver WhirlingAxialSolver
        {
            get { return _whirlingAxialSolver; }
        }
        public ISaSolverLogger Logger
        {
            get { return _logger; }
        }

        /// <summary>
        /// resultFolderBase may be null; it is only stored here.
        /// </summary>
        public MelvenixSolverWrapper(string resultFolderBase = null)
        {
            _resultFolderBase = resultFolderBase;

            _whirlingAxialSolver = new WhirlignAxialSolver(_logger, _exHandler);

            GapSagResult = new GapSagResult();
            VerticalBearingLoadResult = new BearingLoadResult();
            HorizontalBearingLoadResult = new BearingLoadResult();
            VerticalMagneticForceNodeResult = new MagneticForceNodeResult();
            HorizontalMagneticForceNodeResult = new MagneticForceNodeResult();
            VerticalMagneticForceNodeResultOpen = new MagneticForceNodeResult();
            JackResult = new JackResult();
            JackResultWithoutMagnetic = new JackResult();
            VerticalPlaneShaft = new StateOfPlane();
            VerticalPlaneShaftOpen = new StateOfPlane();
            VerticalPlaneShaftSection = new StateOfPlane();
            VerticalPlaneShaftSectionOpen = new StateOfPlane();
            VerticalPlaneShaftOptimization = new StateOfPlane();
            HorizontalPlaneShaft = new StateOfPlane();
            HorizontalPlaneShaftSection = new StateOfPlane();
            VerticalBearingLoadOpen = new BearingLoadResult();
        }

        // Alignment Result

        public GapSagResult GapSagResult { get; set; }
        public BearingLoadResult VerticalBearingLoadResult { get; set; }
        public BearingLoadResult HorizontalBearingLoadResult { get; set; }

        public MagneticForceNodeResult VerticalMagneticForceNodeResult { get; set; }
        public MagneticForceNodeResult HorizontalMagneticForceNodeResult { get; set; }
        public MagneticForceNodeResult VerticalMagneticForceNodeResultOpen { get; set; }

        public BearingResultantForceResult ResultantBearingLoadResult { get; set; }
        public JackResult JackResult { get; set; }
        public JackResult JackResultWithoutMagnetic { get; set; }
        public StateOfPlane VerticalPlaneShaft { get; set; }
        public StateOfPlane VerticalPlaneShaftOpen { get; set; }
        public StateOfPlane VerticalPlaneShaftSection { get; set; }
        public StateOfPlane VerticalPlaneShaftSectionOpen { get; set; }
        public StateOfPlane VerticalPlaneShaftOptimization { get; set; }
        public StateOfPlane HorizontalPlaneShaft { get; set; }
        public StateOfPlane HorizontalPlaneShaftSection { get; set; }
        public BearingLoadResult VerticalBearingLoadOpen { get; set; }

        public FemData AlignmentBasicData
        {
            get { return _alignmentBasicData; }
            set { _alignmentBasicData = value; }
        }
        public BeamFiniteElementAnalysis AlignmentBasicSolver
        {
            get { return _alignmentBasicSolver; }
        }
        public FemData AlignmentOpenShaftData
        {
            get { return _alignmentOpenShaftData; }
            set { _alignmentOpenShaftData = value; }
        }
        public BeamFiniteElementAnalysis AlignmentOpenShaftSolver
        {
            get { return _alignmentOpenShaftSolver; }
        }
        public LubricationAnalysis LubricationSolver
        {
            get { return _lubricationSolver; }
        }

        private DataModel _dataModel;

        private OperatingCondition _oc;

        public Matrix RinBase {get; set;}
        public bool IsConvergence { get; set; }

        public List<Matrix> SectionDataBase { get; set; }

        public List<double> BearingLoad { get; set; }

        /// <summary>
        /// Returns true when no flange is open under oc, or when every open shaft section has at
        /// least two supports. The result is also written, inverted, to
        /// dataModel.HasOpenShaftConditionCalculationFail. The section position lists are rebuilt
        /// only when an open flange exists, so otherwise they keep their earlier contents.
        /// </summary>
        public bool IsOpenShaftAlignmentDataCorrect(DataModel dataModel, OperatingCondition oc)
        {


            var outdata = true;
            if (ModelUtilities.HasOpenFlange(dataModel, oc))
            {
                var supportnumber = new List<int>();

                // Reset before splitting so that positions from an earlier condition do not mix
                // with this one's.
                _openShaftSectionStartPosition = new List<double>();
                _openShaftSectionEndPosition = new List<double>();
                int shaftItem = 0;
                double startPosition = 0;
                // Each pass of this loop builds one section, running from startPosition to the
                // next element that is open in oc.
                while (shaftItem < dataModel.ElementsByPosition.Count)
                {
                    // Skips closed elements. Stopping at the last element makes it close the final
                    // section even when it is not open, so the shaft end always ends a section.
                    while (!dataModel.ElementsByPosition[shaftItem].IsOpenInCondition(oc))
                    {
                        if (shaftItem == dataModel.ElementsByPosition.Count - 1)
                        {
                            break;
                        }

                        shaftItem++;
                    }

                    double endPosition;
                    Shaft element = dataModel.ElementsByPosition[shaftItem];
                    if (element is ShrinkFit)
                    {
                        // An open shrink fit at the very end would leave no forward section, so
                        // the check stops here, flags the failure and returns without counting
                        // supports.
                        if (shaftItem == dataModel.ElementsByPosition.Count - 1 && element.IsOpenInCondition(oc))
                        {
                            string message = "Shrink fit " + element.Index.ToString(CultureInfo.InvariantCulture) + " is the last element and is opened.";
                            _logger.Log(message, LogCategory.Error);
                            message = "Open shaft calculation is omitted for operating condition " + oc.Index.ToString(CultureInfo.InvariantCulture);
                            _logger.Log(message, LogCategory.Error);
                            dataModel.HasOpenShaftConditionCalculationFail = true;
                            return false;
                        }

                        ShrinkFit shrinkFit = element as ShrinkFit;
                        // The aft section ends where the shrink fit's aft length ends; for
                        // example, a fit at 12.0 with aft length 0.4 closes the section at 12.4.
                        endPosition = shrinkFit.Position.Amount + shrinkFit.AftLength.Amount;
                    }
                    else
                    {
                        endPosition = dataModel.ElementsByPosition[shaftItem].PositionFwd.Amount;

                        // For a flange followed by another flange with a spacer ring between them,
                        // the section ends at the ring's aft position instead of the flange's
                        // forward end, so the ring belongs to neither section.
                        if (element is Flange && shaftItem < dataModel.ElementsByPosition.Count)
                        {
                            Flange flangeAft = element as Flange;
                            Flange flangeFwd = dataModel.ElementsByPosition.OfType<Flange>().FirstOrDefault(s => s.Position > flangeAft.Position);
                            if (flangeFwd != null)
                            {
                                Spacerring spacerRing = dataModel.ElementsByPosition.OfType<Spacerring>().FirstOrDefault(s => s.Position > flangeAft.Position && s.Position < flangeFwd.Position);
                                if (spacerRing != null)
                                {
                                    endPosition = spacerRing.Position.Amount;
                                }
                            }
                        }
                    }

                    // Bounds are inclusive at both ends, so a bearing standing exactly on a split
                    // point counts toward both neighbouring sections.
                    var numberOfBearings = dataModel.Bearings.Count(bearing => bearing.Position.Amount >= startPosition && bearing.Position.Amount <= endPosition);
                    //Temporary support
                    foreach (Shaft shaft in dataModel.Elements)
                    {
                        // Exact type test, so only plain Shaft elements and not derived types can
                        // add a temporary support. The forward end must lie after the start and up
                        // to the end, so a support on a boundary is counted once, and the element
                        // needs conditional input for oc.
                        if (shaft.GetType() == typeof(Shaft))
                        {
                            if (shaft.PositionFwd.Amount > startPosition && shaft.PositionFwd.Amount <= endPosition && shaft.HasConditionalInput(oc))
                            {
                                if (shaft.conditionalInput[shaft.ConditionalInputIndex(oc)].TemporarySupport)
                                {
                                    numberOfBearings++;
                                }
                            }
                        }
                    }

                    _openShaftSectionStartPosition.Add(startPosition);
                    _openShaftSectionEndPosition.Add(endPosition);
                    supportnumber.Add(numberOfBearings);

                    // No next start is set for the last element, which also ends the loop.
                    if (shaftItem < dataModel.ElementsByPosition.Count - 1)
                    {
                        if (element is ShrinkFit) //Set start position of next section
                        {
                            ShrinkFit shrinkFit = element as ShrinkFit;
                            // The next section starts at the forward part of the shrink fit; with
                            // position 12.0, length 1.0 and forward length 0.6 it begins at 12.4.
                            startPosition = shrinkFit.Position.Amount + (shrinkFit.Length.Amount - shrinkFit.ForwardLength.Amount);
                        }
                        else
                        {
                            startPosition = endPosition;
                            if (element is Flange && shaftItem < dataModel.ElementsByPosition.Count)
                            {
                                Flange flangeAft = element as Flange;
                                Flange flangeFwd = dataModel.ElementsByPosition.OfType<Flange>().FirstOrDefault(s => s.Position > flangeAft.Position);
                                if (flangeFwd != null)
                                {
                                    Spacerring spacerRing = dataModel.ElementsByPosition.OfType<Spacerring>().FirstOrDefault(s => s.Position > flangeAft.Position && s.Position < flangeFwd.Position);
                                    if (spacerRing != null)
                                    {
                                        // Resumes at the ring's forward end, matching the section
                                        // end set at its aft position above.
                                        startPosition = spacerRing.PositionFwd.Amount;
                                    }
                                }
                            }
                        }
                    }

                    shaftItem++;
                }
                // Collects sections with fewer than two supports, numbered from 1 for the
                // messages.
                var badsection = new List<int>();
                for (int i = 0; i < supportnumber.Count; i++)
                {
                    if (supportnumber[i] < 2)
                    {
                        badsection.Add(i + 1);
                    }
                }
                if (badsection.Count > 0)
                {
                    string message;
                    if (badsection.Count == 1)
                    {
                        message = "Open shaft calculation failed because there are too few support points in shaft section " + badsection[0].ToString(CultureInfo.InvariantCulture);
                        _logger.Log(message, LogCategory.Error);
                    }
                    else if (badsection.Count == 2)
                    {
                        message = "Open shaft calculation failed because there are too few support points in shaft section " + badsection[0].ToString(CultureInfo.InvariantCulture) + " and " + badsection[1].ToString(CultureInfo.InvariantCulture);
                        _logger.Log(message, LogCategory.Error);

                    }
                    else
                    {
                        message = "Open shaft calculation failed because there are too few support points in shaft section ";
                        // For three or more sections, all but the last two are comma separated;
                        // for example, sections 1, 3, 4 and 6 give "1, 3, " from this loop and
                        // then "4 and 6.".
                        for (int i = 0; i < badsection.Count - 2; i++)
                        {
                            message = message + badsection[i].ToString(CultureInfo.InvariantCulture) + ", ";
                        }

                        message = message + badsection[badsection.Count - 2].ToString(CultureInfo.InvariantCulture) + " and " + badsection[badsection.Count - 1].ToString(CultureInfo.InvariantCulture) + ".";

                        _logger.Log(message, LogCategory.Error);

                    }
                    outdata = false;
                }
            }
            // Set on every call that reaches here, so a later passing check clears a failure flag
            // left by an earlier one. The early return for a trailing shrink fit sets the flag
            // itself.
            dataModel.HasOpenShaftConditionCalculationFail = !outdata;

            return outdata;
        }
        /// <summary>
        /// Needs at least two bearings in the whole model and does not read oc. Unlike the open
        /// shaft check, it logs a warning rather than an error and leaves the model's failure flag
        /// untouched.
        /// </summary>
        public bool IsBasicAlignmentDataCorrect(DataModel dataModel, OperatingCondition oc)
        {
            bool outdata = true;
            if (dataModel.Bearings.Count < 2)
            {
                string message = "Not possible to calculate current model, the model contains " + dataModel.Bearings.Count.ToString() + " bearings";
                _logger.Log(message, LogCategory.Warning);
                outdata = false;

            }

            return outdata;
        }
    }
}
