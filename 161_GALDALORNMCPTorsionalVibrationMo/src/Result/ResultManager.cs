/*
 * Builds and holds the list of result views for the selected operating mode, then answers lookups
 * on that list by result name. UpdateResults throws away the old list and rebuilds it. It always
 * adds six common results, then a frequency-domain group, a time-domain group or both, depending
 * on the solver command code and on which element types the current data model contains. A single
 * IResultContext is shared by every result. Its IsCommonResult and IsTimeDomainResult flags are
 * changed before each group is constructed, and the same context is then assigned to all results.
 * GetMass, GetShaft and GetNf need UpdateResults to have filled the list first.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class ResultManager
    {
        /// <summary>
        /// Ordered list that UpdateResults fills. The order matters: GetMass, GetShaft and GetNf
        /// read index 0, and the name lookups return the first match.
        /// </summary>
        private readonly List<Result> _results = new List<Result>();

        /// <summary>
        /// Add result name into the visible category list.
        /// </summary>
        /// <param name="visibleCategory">result name list</param>
        /// <param name="context">context</param>
        public void AddResultsNameTo(IList<string> visibleCategory, IResultContext context)
        {
            // Re-assigns the caller's context to every result before it adds itself, because this
            // context may differ from the one the results were built with.
            SetContext(context);
            foreach (Result result in _results)
            {
                result.AddSelfIntoResults(visibleCategory);
            }
        }

        /// <summary>
        /// update result
        /// </summary>
        /// <param name="resultFolder"></param>
        /// <param name="context"></param>
        public void UpdateResults(string resultFolder, IResultContext context)
        {
            // With no context or no selected operating mode the method returns before Clear, so
            // the previous list and its contexts stay as they were.
            if (context == null || context.SelectedOperatingMode == null)
            {
                return;
            }

            _results.Clear();
            // The flag is set before the common results are constructed, so each of those
            // constructors receives the context with IsCommonResult true.
            context.IsCommonResult = true;
            // Added first, so this result is the one that GetMass, GetShaft and GetNf delegate to.
            _results.Add(new InputDataAllResult(resultFolder, context));
            _results.Add(new InputDataMassElasticListOnlyResult(resultFolder, context));
            _results.Add(new OverviewResult(resultFolder, context));
            _results.Add(new NaturalFrequencyResult(resultFolder, context));
            _results.Add(new RelativeTorqueResult(resultFolder, context));
            _results.Add(new VectorSumsResult(resultFolder, context));


            // Frequency-domain results are added for FreeAndForcedVibration and for
            // FreqDomainAndTimeDomainCal. The combined code also passes the time-domain check
            // below, so it gets both groups.
            if (TvcDataModel.Current.SolverCommCode == Solver.CommandCode.FreeAndForcedVibration
                || TvcDataModel.Current.SolverCommCode == Solver.CommandCode.FreqDomainAndTimeDomainCal)
            {
                // The flags change before this group is constructed. With the combined command
                // code, the time-domain block later sets IsTimeDomainResult to true on the same
                // shared context, and that is the value the context keeps.
                context.IsTimeDomainResult = false;
                context.IsCommonResult = false;
                _results.Add(new LoadCaseSettingResult(resultFolder, context));
                _results.Add(new CampbellDiagram(resultFolder, context));
                _results.Add(new AngularDeflectionAmplitudesSynthesisResult(resultFolder, context));
                _results.Add(new AngularDeflectionAmplitudes(resultFolder, context));
                _results.Add(new AngularVelocityAmplitudesSynthesisResult(resultFolder, context));
                _results.Add(new AngularVelocityAmplitudes(resultFolder, context));
                _results.Add(new AngularAccelerationAmplitudesSynthesisResult(resultFolder, context));
                _results.Add(new AngularAccelarationAmplitudes(resultFolder, context));
                _results.Add(new TorqueAmplitudesSynthesis(resultFolder, context));
                _results.Add(new NorminalTorqueResult(resultFolder, context));
                _results.Add(new TorqueSingleOrderAmplitudes(resultFolder, context));
                _results.Add(new TortionalStressAmplitudesSynthesisResult(resultFolder, context));
                _results.Add(new NominalStressResult(resultFolder, context));
                _results.Add(new TortionalStressAmplitudesSingleOrderResult(resultFolder, context));
                _results.Add(new TorqueStressAmplitudesMaximumResult(resultFolder, context));
                _results.Add(new ResultantVibrationAmplitudeAtRotors(resultFolder, context));
                _results.Add(new VibratoryInertiaTorqueAtRotor(resultFolder, context));
                _results.Add(new CylinderPressures(resultFolder, context));
                _results.Add(new AbsoluteCylinderPressureMcr(resultFolder, context));
                _results.Add(new CylinderPressureMisfiring(resultFolder, context));
                // Added only when no Stiffness element in the model is a Mesh.
                if (!TvcDataModel.Current.GetElements<Stiffness>().OfType<Mesh>().Any())
                    _results.Add(new TorqueStressMaximumAmplitudesWithNominal(resultFolder, context));
                _results.Add(new HeatDissipatedInShaftResult(resultFolder, context));
                _results.Add(new PropellerResult(resultFolder, context));
                _results.Add(new IceImpactingExcitationDataResult(resultFolder, context));
                _results.Add(new VariablePropellerDampingResult(resultFolder, context));
                _results.Add(new DampingTorqueAmplitudesSynthesis(resultFolder, context));
                _results.Add(new DampingTorqueSingleOrderAmplitudes(resultFolder, context));

                // Added only for a system that is not multi-branched and whose data model has an
                // ice class.
                if (!TvcDataModelHelper.IsMultiBranchedSystem(TvcDataModel.Current) && ResultHelper.IsDataModelhasIceClass())
                    _results.Add(new ApplicationFactorSteadyState(resultFolder, context));


                // Added only when the model has exactly one DieselEngine and exactly one
                // Propeller. For example, two engines and one propeller skips it.
                if (TvcDataModel.Current.GetElements<DieselEngine>().Count == 1 && TvcDataModel.Current.GetElements<Propeller>().Count == 1)
                    _results.Add(new AllowableTimePassingBSR(resultFolder, context));
            }
            // Time-domain results are added for TimeDomainCalOnly and for
            // FreqDomainAndTimeDomainCal.
            if (TvcDataModel.Current.SolverCommCode == Solver.CommandCode.TimeDomainCalOnly
                || TvcDataModel.Current.SolverCommCode == Solver.CommandCode.FreqDomainAndTimeDomainCal)
            {
                context.IsTimeDomainResult = true;
                context.IsCommonResult = false;
                _results.Add(new IceTorqueTimeDomain(resultFolder, context));
                _results.Add(new IceTorqueWithRotationalAngle(resultFolder, context));
                _results.Add(new MassVelocityTimeDomain(resultFolder, context));
                _results.Add(new ShaftTorqueAndIceImpact(resultFolder, context));
                _results.Add(new ShaftTorqueTimeDomain(resultFolder, context));
                _results.Add(new ShaftStressInTimeDomain(resultFolder, context));
                _results.Add(new ElasticTorqueTimeDomain(resultFolder, context));
                // Added when at least one Coupling or at least one DamperStiffness element exists.
                if (TvcDataModel.Current.GetElements<Coupling>().Count != 0
                    || TvcDataModel.Current.GetElements<DamperStiffness>().Count != 0)
                {
                    _results.Add(new VibratoryTorqueWithRelDisplacement(resultFolder, context));
                }
                _results.Add(new ApplicationFactorInTimeDomain(resultFolder, context));
                _results.Add(new IceImpactingSetting(resultFolder, context));
                _results.Add(new PhaseAngleResults(resultFolder, context));
                _results.Add(new SpeedRangeResults(resultFolder, context));
                _results.Add(new PeakTorqueDueToIceImpacting(resultFolder, context));
                // The engine-specific phase-angle and crank-angle results need at least one
                // DieselEngine.
                if (TvcDataModel.Current.GetElements<DieselEngine>().Count != 0)
                {
                    _results.Add(new PeakTorqueRefersToPhaseAngle(resultFolder, context));
                    _results.Add(new GasForceCrankangle(resultFolder, context));
                    _results.Add(new MassForceCrankangle(resultFolder, context));
                    _results.Add(new GasForceInTimeDomain(resultFolder, context));
                    _results.Add(new MassForceInTimeDomain(resultFolder, context));
                }

                if (TvcDataModel.Current.GetElements<DieselEngine>().Count > 0)
                    _results.Add(new TorqueCapacityCurveEngine(resultFolder, context));

                // Each prime mover type adds its own capacity curve and torque timeline only when
                // at least one element of that type exists. One model can add several of these
                // pairs.
                if (TvcDataModel.Current.GetElements<ElectricMotor>().Count > 0)
                {
                    _results.Add(new TorqueCapacityCurveMotor(resultFolder, context));
                    _results.Add(new ElectricMotorTorqueInTimeLine(resultFolder, context));
                }

                if (TvcDataModel.Current.GetElements<GasTurbine>().Count > 0)
                {
                    _results.Add(new TorqueCapacityCurveGasTurbine(resultFolder, context));
                    _results.Add(new GasTurbineTorqueInTimeLine(resultFolder, context));
                }

                if (TvcDataModel.Current.GetElements<SteamTurbine>().Count > 0)
                {
                    _results.Add(new TorqueCapacityCurveSteamTurbine(resultFolder, context));
                    _results.Add(new SteamTurbineTorqueInTimeLine(resultFolder, context));
                }
            }
            // Points every newly built result at the shared context, which now holds the flag
            // values left by the last group that ran.
            SetContext(context);
        }

        /// <summary>
        /// set context
        /// </summary>
        /// <param name="context"></param>
        private void SetContext(IResultContext context)
        {
            foreach (Result result in _results)
            {
                result.Context = context;
            }
        }

        /// <summary>
        /// find result by category
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public Result FindResult(string category)
        {
            // Returns the first result whose GetResultName equals the category exactly, or null
            // when none matches.
            return (from result in _results where result.GetResultName() == category select result).FirstOrDefault();
        }

        /// <summary>
        /// Get Mass
        /// </summary>
        /// <returns></returns>
        public int GetMass()
        {
            // Returns from the first result, which is InputDataAllResult once UpdateResults has
            // filled the list. If the list is empty, for example before the first successful
            // UpdateResults, it throws NmcpException.
            if (_results.Count > 0)
                return _results[0].GetMass();

            throw new NmcpException("Results are not initilized");
        }

        /// <summary>
        /// Get Shaft
        /// </summary>
        /// <returns></returns>
        public int GetShaft()
        {
            if (_results.Count > 0)
                return _results[0].GetShaft();

            throw new NmcpException("Results are not initilized");
        }

        /// <summary>
        /// Get NF index
        /// </summary>
        /// <returns></returns>
        public int GetNf()
        {
            if (_results.Count > 0)
                return _results[0].GetNf();

            throw new NmcpException("Results are not initilized");
        }

        /// <summary>
        /// need shaft
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public ResultNeedContextEnum NeedShaft(string category)
        {
            // The category is matched by exact name. An unknown category yields
            // default(ResultNeedContextEnum), which is No because No is the first enum member.
            return _results.Where(result => result.GetResultName() == category).Select(result => result.NeedShaft).FirstOrDefault();
        }

        /// <summary>
        /// need mass
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public ResultNeedContextEnum NeedMass(string category)
        {
            // Same lookup as NeedShaft; an unmatched category returns No.
            return _results.Where(result => result.GetResultName() == category).Select(result => result.NeedMass).FirstOrDefault();
        }

        /// <summary>
        /// need speed
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public ResultNeedContextEnum NeedSpeed(string category)
        {
            // Same lookup; returns No when no result has this name.
            return _results.Where(result => result.GetResultName() == category).Select(result => result.NeedSpeed).FirstOrDefault();
        }

        /// <summary>
        /// need cylinder
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public ResultNeedContextEnum NeedCylinder(string category)
        {
            // Same lookup; returns No when no result has this name.
            return _results.Where(result => result.GetResultName() == category).Select(result => result.NeedCylinder).FirstOrDefault();
        }

        /// <summary>
        /// need order
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public ResultNeedContextEnum NeedOrder(string category)
        {
            // Same lookup; returns No when no result has this name.
            return _results.Where(result => result.GetResultName() == category).Select(result => result.NeedOrder).FirstOrDefault();
        }

        /// <summary>
        /// need engine
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public ResultNeedContextEnum NeedEngine(string category)
        {
            // Same lookup; returns No when no result has this name.
            return _results.Where(result => result.GetResultName() == category).Select(result => result.NeedEngine).FirstOrDefault();
        }

        /// <summary>
        /// need Motor
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public ResultNeedContextEnum NeedMotor(string category)
        {
            // Same lookup; returns No when no result has this name.
            return _results.Where(result => result.GetResultName() == category).Select(result => result.NeedMotor).FirstOrDefault();
        }
    }
}
