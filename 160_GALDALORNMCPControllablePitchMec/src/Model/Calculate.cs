/*
 * Runs every component check of the mechanism in a fixed sequence against one model and one
 * output, then commits again any estimates the user has applied. Each check sits in its own try
 * block, so a failing check adds a message prefixed with " - " to the shared calculation error
 * collection, and the remaining checks still run. The estimate commits after the checks are not
 * guarded here, so their exceptions reach the caller, where CPMSolver.Solve records them and sets
 * ShowError.
 */
using System;
using GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class Calculate
    {
        private readonly SolverOutput _output;
        private readonly DataModel _datamodel;

        public Calculate(DataModel datamodel, SolverOutput output)
        {
            _output = output;
            _datamodel = datamodel;
        }
        public void SolverCalculate()
        {
            // Both static collections are emptied first, so messages from an earlier run are not
            // carried into this one.
            DataModel.CalculationErrorCollection.Clear();
            DataModel.ErrorCollection.Clear();
            try { new Servo(_datamodel, _output).Execute(); }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }
            try { new BladeLoads(_datamodel, _output).Execute(); }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }
            try { new FrictionTorque(_datamodel, _output).Execute(); }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }
            try { new BladeBoltsShearPin(_datamodel, _output).Execute(); }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }
            try { new PropellerHubBladeBearing(_datamodel, _output).Execute(); }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }
            try { new CrankPin(_datamodel, _output).Execute(); }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }
            try { new GuideBlock(_datamodel, _output).Execute(); }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }
            try { new RetainingWall(_datamodel, _output).Execute(); }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }
            try
            {
                // The rod object is built even when the rod is not relevant, so a constructor
                // failure is still recorded; only Execute is skipped.
                var rod = new PushPullRod(_datamodel, _output);
                if (_datamodel.IsPushPullRodRelevant)
                    rod.Execute();
            }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }
            try { new ServoCapInclBolts(_datamodel, _output).Execute(); }
            catch (Exception e) { DataModel.CalculationErrorCollection.Add(" - " + e.Message); }

            // Each HasAppliedEst flag is set by the matching Apply method of the view model when
            // an estimate dialog is confirmed, so from then on that estimate is committed again on
            // every calculation.
            if (_datamodel.HasAppliedEstFex)
            {
                // Fex and Fb/Ff share one estimator type; only the commit method differs.
                var estfexCalculator = new Model.Solver.EstimateFfFbFex(_datamodel);
                estfexCalculator.CommitFexEstimated();
            }
            if (_datamodel.HasAppliedEstFfFb)
            {
                var estffCalculator = new Model.Solver.EstimateFfFbFex(_datamodel);
                estffCalculator.CommitFbFfEstimated();
            }
            if (_datamodel.HasAppliedEstHmcr)
            {
                var estpmcrCalculator = new Model.Solver.EstimatePitchMcr(_datamodel);
                estpmcrCalculator.CommitPmcrEstimated();
            }
            if (_datamodel.HasAppliedEstMt)
            {
                var estMtCalculator = new Model.Solver.EstimateMt(_datamodel);
                estMtCalculator.CommitMtEstimated();
            }
            if (_datamodel.HasAppliedEstNice)
            {
                var niceestCalculator = new IceLoadNumber(_datamodel);
                niceestCalculator.CommitNiceEstimated();
            }
            if (_datamodel.HasAppliedEstServoPressure)
            {
                var estservoPressureCalculator = new Model.Solver.EstimateServoPressure(_datamodel);
                estservoPressureCalculator.CommitServoPressureEstimated();
            }
            if (_datamodel.HasAppliedEstTho)
            {
                var esttohCalculator = new Model.Solver.EstimateTho(_datamodel);
                esttohCalculator.CommitThoEstimated();
            }
        }
    }
}
