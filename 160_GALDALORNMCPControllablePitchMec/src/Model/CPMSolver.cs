/*
 * Decides on each solve whether to run the calculation chain, build a fresh report, or return the
 * last report unchanged. The choice rests on the loading flag and on the page-switch flags on the
 * model. Calculate fills model values and the output, ResultGenerator turns them into report
 * documents, and the generated output is cached so later calls can return it without rebuilding.
 * Two cloned snapshots of the model decide whether the cached report still matches the inputs: one
 * is taken after a full calculation, the other when switching to a result page.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class CPMSolver : SolverBase<DataModel, SolverOutput>
    {
        /// <summary>
        /// Output of the last report generation; Generate fills this same object, so it holds the
        /// finished report that later calls return.
        /// </summary>
        SolverOutput _solverOutputTemp;
        /// <summary>
        /// Starts true, so the first solve produces an empty no-data report instead of calculating
        /// on the initial input.
        /// </summary>
        private bool _isLoading = true;
        public bool Isloading
        {
            get { return _isLoading; }
            set { _isLoading = value; }
        }

        public CalculationContext Context
        {
            get; set;
        }

        public override SolverOutput Solve(DataModel model)
        {
            SolverOutput output = new SolverOutput();

            try
            {
                if (!Isloading && !model.SwitchToOptionalInputPage && !model.SwitchToAnyResultPage)
                {
                    var calc = new Calculate(model, output);
                    calc.SolverCalculate();
                    model.CollectWarningsAndErrors();

                    model.ModelSavedAfterCalculation = ObjectXMLSerializer<DataModel>.Clone(model);

                    var result = new ResultGenerator(model, output);
                    _solverOutputTemp = output;
                    result.Generate();
                }
                else if (!Isloading && !model.SwitchToAnyResultPage)
                {
                    // Switching to the optional input page: values are recalculated so the model
                    // is updated, but the fresh output is dropped and the cached report is
                    // returned.
                    var calc = new Calculate(model, output);
                    calc.SolverCalculate();
                    output = _solverOutputTemp;
                }
                else if (!model.SwitchToAnyResultPage)
                {
                    output.IsNoDataAvailable = true;

                    var result = new ResultGenerator(model, output);
                    _solverOutputTemp = output;
                    // Cleared here, so every later call can reach the calculating branches.
                    Isloading = false;
                    result.Generate();
                }
                else
                {
                    model.ModelSavedBeforeSwitchToReport = ObjectXMLSerializer<DataModel>.Clone(model);

                    // If the inputs changed since the last full calculation, the cached report no
                    // longer matches them, so a no-data report replaces it and old errors are
                    // cleared; otherwise the cached report is returned as is.
                    if (ControllablePitchMechanismUtilities.VerifyIfDataModelIsChanged(model.ModelSavedAfterCalculation, model.ModelSavedBeforeSwitchToReport))
                    {
                        output.IsNoDataAvailable = true;
                        DataModel.ErrorCollection.Clear();
                        var result = new ResultGenerator(model, output);
                        _solverOutputTemp = output;
                        result.Generate();

                    }
                    else
                    {
                        output = _solverOutputTemp;
                    }
                }
            }
            catch (Exception e)
            {
                // The failure is reported with the errors, so the partial output is not taken for
                // a finished result.
                DataModel.ErrorCollection.Add(" - " + e.Message);
                FlowDocumentReport.WriteText(output.ErrorWarningDoc, " - " + e.Message);
                output.ShowError = true;
            }
            return output;
        }
    }
}
