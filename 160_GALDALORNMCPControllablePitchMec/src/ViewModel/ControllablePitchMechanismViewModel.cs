/*
 * Drives the calculation screen: it owns the model and the CPMSolver, registers display units,
 * assembles the printable report from the solver's documents, and opens the estimate dialogs. Each
 * estimate command clones the current model and shows a dialog whose view model is created by
 * reflection around that clone. The estimate runs before the dialog appears. Until the OK action
 * runs, all edits happen on the clone. The OK action calls the matching Apply method, which swaps
 * the clone in as Model, copies the estimated values into the input fields and sets the flag that
 * makes Calculate commit that estimate on every later run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using GALDALOR.BRIX.Explorer;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using Velocity = GALDALOR.Brix.Units.Velocity;
using System.Reflection;

namespace GALDALOR.NMCP.ControllablePitchMechanism.ViewModel
{
    public class ControllablePitchMechanismViewModel : ControllablePitchMechanismViewModelBase<DataModel, SolverOutput>
    {
        private static readonly TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.NMCP.ControllablePitchMechanism.ControllablePitchMechanismViewModel", "Error tracing for GALDALOR components");

        /// <summary>
        /// The new solver starts in its loading state, so the first solve yields an empty no-data
        /// report.
        /// </summary>
        public ControllablePitchMechanismViewModel()
        {
            Model = DataModel.CreateInstance();
            Solver = new CPMSolver();
            MessageBox = new BRIX.Explorer.MessageBox.MessageBox();
        }

        /// <summary>
        /// Empties the print list and every report document in place; when there is no output yet,
        /// only the print list is cleared.
        /// </summary>
        public void ClearDoc()
        {
            FlowDocuments.Clear();
            if (Output == null)
            {
                return;
            }

            Output.InputDataDoc.Blocks.Clear();
            Output.OptionalInputDataDoc.Blocks.Clear();
            Output.IceClassInputDataDoc.Blocks.Clear();
            Output.IntermediateCalcDoc.Blocks.Clear();
            Output.ResultsSummaryDoc.Blocks.Clear();
            Output.IntermediateCalcHeader.Blocks.Clear();
            Output.ResultSummaryHeader.Blocks.Clear();
            Output.OutofRangeWarningDoc.Blocks.Clear();
            Output.OverrideDefaultValueWarningDoc.Blocks.Clear();
            Output.ErrorWarningDoc.Blocks.Clear();
        }

        public IMessageBox MessageBox { get; set; }


        /// <summary>
        /// Sets one display unit per quantity, for example forces in kN, lengths in mm and
        /// pressures in bar, and hands the same context to the solver.
        /// </summary>
        protected override void ConfigureContext(CalculationContext context)
        {
            context.RegisterUnit<VibratoryStress>(VibratoryStress.NewtonPerMilimeterSquared);
            context.RegisterUnit<RateOfEnergy>(RateOfEnergy.kW);
            context.RegisterUnit<Brix.Units.Force>(Brix.Units.Force.Kilonewton);
            context.RegisterUnit<Velocity>(Velocity.Knot);
            context.RegisterUnit<Brix.Units.Length>(Brix.Units.Length.Millimeter);
            context.RegisterUnit<Brix.Units.Energy>(Brix.Units.Energy.NewtonMeter);
            context.RegisterUnit<Brix.Units.Pressure>(Brix.Units.Pressure.Bar);
            context.RegisterUnit<Brix.Units.Area>(Brix.Units.Area.MillimeterSquared);
            context.RegisterUnit<Brix.Units.MomentOfForce>(Brix.Units.MomentOfForce.KilonewtonMeter);

            // The cast gives null if Solver holds another type, and then the solver gets no
            // context.
            var solver = Solver as CPMSolver;
            if (solver != null)
            {
                solver.Context = context;
            }
        }

        /// <summary>
        /// The selection view model wraps Model itself, not a clone; the OK action then reads the
        /// Print flags from Model.
        /// </summary>
        public override void Print()
        {
            var selectContentNeedToPrintViewModel = new SelectContentNeedToPrintViewModel(Model) {CalculationContext = CalculationContext };
            var modal = ModalDialogs.CreateModalDialog(selectContentNeedToPrintViewModel);
            modal.SetModalDialog("Print Report");
            modal.AddOKButton("OK", SelectContentNeedToPrint, () => true);
            modal.ShowDialog();
        }

        /// <summary>
        /// Rebuilds the print list in report order: standard input, optional input, ice class
        /// input, intermediate results, criteria, and then the three warning documents. With no
        /// output the list stays empty, but base.Print still runs. It always returns true as the OK
        /// action's result.
        /// </summary>
        private bool SelectContentNeedToPrint()
        {
            FlowDocuments.Clear();
            if (Output != null)
            {
                if (Model.PrintStandardInput) FlowDocuments.Add(Output.InputDataDoc);
                if (Model.PrintOptionalInput) FlowDocuments.Add(Output.OptionalInputDataDoc);
                // Ice class input is printed only together with standard input, and only for an
                // ice class other than NoIceClass and IceC; the same test gates Pice in
                // ApplyEstimatedServoPressure.
                if (Model.PrintStandardInput && Model.IceClass != NMCP.ControllablePitchMechanism.Model.IceClassEnum.NoIceClass && Model.IceClass != NMCP.ControllablePitchMechanism.Model.IceClassEnum.IceC) FlowDocuments.Add(Output.IceClassInputDataDoc);
                if (Model.PrintIntermediateResult) FlowDocuments.Add(Output.IntermediateCalcDoc);
                if (Model.PrintCriterionResult) FlowDocuments.Add(Output.ResultsSummaryDoc);
                if (Model.PrintWarning)
                {
                    FlowDocuments.Add(Output.ErrorWarningDoc);
                    FlowDocuments.Add(Output.OutofRangeWarningDoc);
                    FlowDocuments.Add(Output.OverrideDefaultValueWarningDoc);
                }
            }

            base.Print();

            return true;
        }

        /// <summary>
        /// Every estimate command follows one pattern: clone, show the dialog, and apply on OK. OK
        /// is allowed only once the clone reports a calculated estimate. Any exception while
        /// cloning or building the dialog is shown through ShowEstimateError.
        /// </summary>
        [CommandDescriptionAttribute("Estimate Hmcr")]
        public void EstimatePitchMcr()
        {
            try
            {
                var newmodel = ClonedDataModel();
                ShowEstimationDialog(typeof(EstimatePitchMcrViewModel), newmodel, "Estimate Hmcr", () => ApplyEstimatedHmcr(newmodel), () => newmodel.HasCalculatedEstHmcr);
            }
            catch (Exception e)
            {
                ShowEstimateError(e);
            }
        }

        [CommandDescriptionAttribute("Estimate Tho")]
        public void EstimateTho()
        {
            try
            {
                var newmodel = ClonedDataModel();
                ShowEstimationDialog(typeof(EstimateThoViewModel), newmodel, "Estimate Tho", () => ApplyEstimatedTho(newmodel), () => newmodel.HasCalculatedEstTho);
            }
            catch (Exception e)
            {
                ShowEstimateError(e);
            }

        }

        [CommandDescriptionAttribute("Estimate Mt")]
        public void EstimateMt()
        {
            try
            {
                var newmodel = ClonedDataModel();
                ShowEstimationDialog(typeof(EstimateMtViewModel), newmodel, "Estimate Mt", () => ApplyEstimatedMt(newmodel), () => newmodel.HasCalculateEstMt);
            }
            catch (Exception e)
            {
                ShowEstimateError(e);
            }
        }

        [CommandDescriptionAttribute("Estimate Fb&Ff")]
        public void EstimateFfFb()
        {
            try
            {
                var newmodel = ClonedDataModel();
                ShowEstimationDialog(typeof(EstimateFfFbViewModel), newmodel, "Estimate Fb&Ff", () => ApplyEstimatedFfFb(newmodel), () => newmodel.HasCalculatedEstFfFb);
            }
            catch (Exception e)
            {
                ShowEstimateError(e);
            }
        }

        [CommandDescriptionAttribute("Estimate Fex")]
        public void EstimateFex()
        {
            try
            {
                var newmodel = ClonedDataModel();
                ShowEstimationDialog(typeof(EstimateFexViewModel), newmodel, "Estimate Fex", () => ApplyEstimatedFex(newmodel), () => newmodel.HasCalculatedEstFex);
            }
            catch (Exception e)
            {
                ShowEstimateError(e);
            }
        }

        [CommandDescriptionAttribute("Estimate RSFb&RSFf")]
        public void EstimateRSFfRSFb()
        {
            try
            {
                var newmodel = ClonedDataModel();
                ShowEstimationDialog(typeof(EstimateRSFfRSFbViewModel), newmodel, "Estimate RSFb&RSFf", () => ApplyEstimatedRSFfRSFb(newmodel), () => newmodel.HasCalculatedEstRSFfRSFb);
            }
            catch (Exception e)
            {
                ShowEstimateError(e);
            }
        }

        [CommandDescriptionAttribute("Estimate Servo Pressure")]
        public void EstimateServoPressure()
        {
            try
            {
                var newmodel = ClonedDataModel();
                ShowEstimationDialog(typeof(EstimateServoPressureViewModel), newmodel, "Estimate Servo Pressure", () => ApplyEstimatedServoPressure(newmodel), () => newmodel.HasCalculatedEstServoPressure);
            }
            catch (Exception e)
            {
                ShowEstimateError(e);
            }
        }

        [CommandDescriptionAttribute("Estimate Nice")]
        public void EstimateNice()
        {
            try
            {
                var newmodel = ClonedDataModel();
                ShowEstimationDialog(typeof(EstimateNiceViewModel), newmodel, "Estimate Nice", () => ApplyEstimatedNice(newmodel), () => newmodel.HasCalculatedEstNice);
            }
            catch (Exception e)
            {
                ShowEstimateError(e);
            }
        }

        /// <summary>
        /// Creates the estimate view model by reflection from this same assembly and passes the
        /// clone to a public constructor that takes one DataModel. The type must derive from
        /// ViewModelBase&lt;DataModel&gt; and implement IEstimateViewModel, or the casts throw and
        /// the calling command reports the error through ShowEstimateError.
        /// </summary>
        private void ShowEstimationDialog(Type estimateViewmodel, DataModel newmodel, string dialogTitle, Func<bool> execute, Func<bool> canExecute)
        {
            var assName = typeof(ControllablePitchMechanismViewModel).Assembly.GetName().Name;
            var estimateviewmodelinstance = (ViewModelBase<DataModel>)Assembly.Load(assName).CreateInstance(estimateViewmodel.FullName, false,
                    BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public, null,
                    new[] { newmodel }, null, null);

            estimateviewmodelinstance.CalculationContext = CalculationContext;

            var modal = ModalDialogs.CreateModalDialog(estimateviewmodelinstance);
            modal.SetModalDialog(dialogTitle);

            // The estimate runs before ShowDialog, so the dialog opens already holding estimated
            // values; the shared CalculationContext gives it the same units as the main screen.
            modal.AddOKButton("OK", execute, canExecute);
            ((IEstimateViewModel)estimateviewmodelinstance).Estimate();
            modal.ShowDialog();
        }

        /// <summary>
        ///  After applying Stack pages, DataModel replaced for Model
        ///  then some default value of Model will disappear,it will lead to twice calculate.
        ///  Here creats an Clone of Model before Calculation.
        /// </summary>
        private DataModel ClonedDataModel()
        {
            // When BetaMaxDefault is NaN, it is set to 0 only while the clone is made and then set
            // back, so Model keeps NaN while the clone carries 0.
            var betaMaxDefaultOrg = Model.BetaMaxDefault;
            var betaMaxDefaultWasNaN = double.IsNaN(betaMaxDefaultOrg.Amount);

            if (betaMaxDefaultWasNaN)
            {
                Model.BetaMaxDefault.Amount = 0;
            }

            var newmodel = ObjectXMLSerializer<DataModel>.Clone(Model);

            if (betaMaxDefaultWasNaN)
            {
                Model.BetaMaxDefault.Amount = double.NaN;
            }

            return newmodel;
        }

        /// <summary>
        /// Logs the exception and shows one fixed message, whatever the cause.
        /// </summary>
        private void ShowEstimateError(Exception ex)
        {
            var message = "The necessary standard input parameters are missing to perform the estimation function.";
            var logger = new Logger();
            logger.Error(typeof(ControllablePitchMechanismViewModel),message,ex);

            MessageBox.Show(message, "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// CPMSolver.Solve reads this flag and the optional input flag to choose between
        /// recalculating, regenerating the report and returning the cached one.
        /// </summary>
        public void SwitchToResultTabPage(bool isSwitchToResultTabPage)
        {
            Model.SwitchToAnyResultPage = isSwitchToResultTabPage;
        }

        public void SwitchToOptionalInputTabPage(bool isSwitchToOptionalInputTabPage)
        {
            Model.SwitchToOptionalInputPage = isSwitchToOptionalInputTabPage;
        }

        /// <summary>
        /// Each Apply method sets its HasAppliedEst flag on the clone before the clone becomes
        /// Model, so the flag survives the swap and Calculate commits that estimate again on every
        /// run.
        /// </summary>
        private bool ApplyEstimatedServoPressure(DataModel model)
        {
            model.HasAppliedEstServoPressure = true;
            Model = model;
            Model.Pdes = Model.PdesEstimate;
            Model.Poper = Model.PoperEstimate;
            Model.Pnorm = Model.PnormEstimate;
            // Pice is taken from the estimate only for ice classes other than NoIceClass and IceC.
            if (this.Model.IceClass != NMCP.ControllablePitchMechanism.Model.IceClassEnum.NoIceClass && this.Model.IceClass != NMCP.ControllablePitchMechanism.Model.IceClassEnum.IceC)
                Model.Pice = Model.PiceEstimate;

            return true;
        }

        private bool ApplyEstimatedFfFb(DataModel model)
        {
            model.HasAppliedEstFfFb = true;
            Model = model;
            Model.Ff = Model.FfEstimate;
            Model.Fb = Model.FbEstimate;
            return true;
        }

        private bool ApplyEstimatedFex(DataModel model)
        {
            model.HasAppliedEstFex = true;
            Model = model;
            Model.Fexb = Model.FexbEstimate;
            Model.Fexf = Model.FexfEstimate;
            return true;
        }

        private bool ApplyEstimatedRSFfRSFb(DataModel model)
        {
            model.HasAppliedEstRSFfRSFb = true;
            Model = model;
            Model.RSFf = Model.RSFfEstimate;
            Model.RSFb = Model.RSFbEstimate;
            return true;
        }

        private bool ApplyEstimatedNice(DataModel model)
        {
            model.HasAppliedEstNice = true;
            Model = model;
            Model.Nice = Model.NiceEstimate;
            return true;
        }

        private bool ApplyEstimatedHmcr(DataModel model)
        {
            model.HasAppliedEstHmcr = true;
            Model = model;
            Model.Hmcr70Facade = Model.Hmcr70Estimate;
            return true;
        }

        private bool ApplyEstimatedTho(DataModel model)
        {
            model.HasAppliedEstTho = true;
            Model = model;
            Model.Tho = Model.ThoEstimate;
            return true;
        }

        private bool ApplyEstimatedMt(DataModel model)
        {
            model.HasAppliedEstMt = true;
            Model = model;        
            Model.Mt = Model.MtEstimate;
            return true;
        }
    }
}
