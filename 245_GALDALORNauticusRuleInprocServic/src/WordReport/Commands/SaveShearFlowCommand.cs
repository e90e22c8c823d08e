using System.Linq;
using System.Threading;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Commands
{
    /// <summary>
    /// Command for saving the shear flow report
    /// </summary>
    /// <seealso cref="GALDALOR.Nauticus.RuleInprocService.WordReport.Commands.ISaveReportCommand" />
    internal class SaveShearFlowCommand : ISaveReportCommand
    {
        /// <summary>
        /// All members forward to this inner command, so enabling, execution and the prepared flag
        /// behave exactly as the shared save command does for the "ReportShearFlow" report.
        /// </summary>
        private readonly ISaveReportCommand _command;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveShearFlowCommand"/> class.
        /// </summary>
        /// <param name="synchronizationContext">The synchronization context.</param>
        /// <param name="isGrossSection">Gross or net crosssection</param>
        /// <param name="areCutoutsSubstracted">Cutouts deducted or not</param>
        public SaveShearFlowCommand(SynchronizationContext synchronizationContext, bool isGrossSection, bool areCutoutsSubstracted)
        {
            // The report task runs on the runner of the first result, so the results passed in
            // must not be empty or First throws.
            _command = new SaveReportCommand(synchronizationContext, "ReportShearFlow",
                (crossSectionResults, filePathWithoutExtension) =>
                    crossSectionResults.First().TaskModelRunner.TryRunShearFlowReportTaskModel(filePathWithoutExtension, crossSectionResults, isGrossSection, areCutoutsSubstracted));
        }

        public bool CanExecute(object parameter) => _command.CanExecute(parameter);

        public void Execute(object parameter) => _command.Execute(parameter);

        public event System.EventHandler CanExecuteChanged
        {
            add => _command.CanExecuteChanged += value;
            remove => _command.CanExecuteChanged -= value;
        }

        public void InvalidateCanExecute(object sender) => _command.InvalidateCanExecute(sender);

        public bool IsReportContentPrepared
        {
            get => _command.IsReportContentPrepared;
            set => _command.IsReportContentPrepared = value;
        }
    }
}
