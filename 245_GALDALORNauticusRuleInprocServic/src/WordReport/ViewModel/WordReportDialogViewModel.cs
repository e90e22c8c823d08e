/*
 * Backs the cross-section report dialog. It holds the report kind, the four shear flow variants,
 * the prescriptive content options and the positions of the current workspace item, and it turns
 * the current choice into the report type whose save command is run. Choosing another kind or
 * shear flow variant goes through UpdateCurrentReportType, which swaps SaveReportCommand and
 * re-evaluates whether the dialog's save command is enabled. Positions are reloaded whenever the
 * workspace item changes, and each position refreshes that enabled state when its selection
 * changes. SaveWordReport either starts the picture step for the status plots or goes straight to
 * ContinueSaveReport.
 */
namespace GALDALOR.Nauticus.RuleInprocService.WordReport.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Input;
    using GALDALOR.Commons.Plugin.Commands;
    using GALDALOR.Nauticus.RuleInprocService.Services;
    using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    /// <summary>
    /// The cross-section report dialog: the calculated positions of the current part, the report kind (prescriptive,
    /// or shear flow with its section and opening choice) and, for the prescriptive report, its content options and
    /// the result status plots that are pictured into it.
    /// </summary>
    public class WordReportDialogViewModel : BaseDialogViewModel
    {
        /// <summary>
        /// Captured on the constructing thread and handed to every report type. It is null when
        /// that thread has no synchronization context.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext;
        private readonly ICrossSectionResultsProvider _crossSectionResultsProvider;
        private ReportBaseType _selectedReportBaseType;
        private IReportType _selectedShearFlowReport;
        private IReportType _currentReportType;
        private DelegateCommand _saveWordReportCommand;

        public WordReportDialogViewModel(IEventAggregator eventAggregator, RuleInprocService.Model.IWorkspaceFacade workspaceFacade,
            ICrossSectionResultsProvider crossSectionResultsProvider)
            : base(eventAggregator, workspaceFacade)
        {
            if (crossSectionResultsProvider == null)
            {
                throw new ArgumentNullException(nameof(crossSectionResultsProvider));
            }

            _synchronizationContext = SynchronizationContext.Current;
            _crossSectionResultsProvider = crossSectionResultsProvider;

            // List order matters: entry 0 (Prescriptive) becomes the initial selection below.
            ReportBaseTypes = new List<ReportBaseType>
            {
                new ReportBaseType { Value = EReportBaseType.Prescriptive, Caption = "Prescriptive" },
                new ReportBaseType { Value = EReportBaseType.ShearFlow, Caption = "Shear flow" }
            };
            // The four variants cover every combination of the two constructor flags. The first
            // one is the initial shear flow choice.
            ShearFlowReports = new List<IReportType>
            {
                new ShearFlowReport(_synchronizationContext, true, false),
                new ShearFlowReport(_synchronizationContext, true, true),
                new ShearFlowReport(_synchronizationContext, false, false),
                new ShearFlowReport(_synchronizationContext, false, true)
            };
            ContentSelection = new ObservableList<PrescriptiveReportContent>();
            // This first entry is a non-item header with no Id. Only the entries after it carry
            // the Ids that the save logic checks.
            ContentSelection.Add(new PrescriptiveReportContent { IsItem = false, Name = "Content", Parent = ContentSelection });
            ContentSelection.Add(new PrescriptiveReportContent { Id = "optStrucRuleReq", Name = "Structural rule requirements", Parent = ContentSelection });
            // InSummary is false, so the Summary preset leaves this option unchecked.
            ContentSelection.Add(new PrescriptiveReportContent { Id = "optRuleReqRes", Name = "Rule requirement results", InSummary = false, Parent = ContentSelection });
            ContentSelection.Add(new PrescriptiveReportContent { Id = "optResultStatusPlots", Name = "Result status plots", Parent = ContentSelection });

            Positions = new ObservableList<WordReportPosition>();
            // Both selections must be set before UpdateCurrentReportType runs, because it reads
            // them to choose the report type.
            _selectedShearFlowReport = ShearFlowReports[0];
            _selectedReportBaseType = ReportBaseTypes[0];
            CurrentWorkspaceItem = _workspaceFacade.CurrentItem;
            UpdateCurrentReportType();
        }

        public List<ReportBaseType> ReportBaseTypes { get; }

        public ReportBaseType SelectedReportBaseType
        {
            get { return _selectedReportBaseType; }
            set
            {
                // No equality check is made. Re-selecting the same prescriptive kind still builds
                // a new PrescriptiveReport.
                _selectedReportBaseType = value;
                UpdateCurrentReportType();
                RaisePropertyChanged(nameof(SelectedReportBaseType));
                RaisePropertyChanged(nameof(IsPrescriptive));
                RaisePropertyChanged(nameof(IsShearFlow));
            }
        }

        /// <summary>
        /// A null selection counts as not prescriptive, so the dialog then behaves as shear flow.
        /// </summary>
        public bool IsPrescriptive => _selectedReportBaseType?.Value == EReportBaseType.Prescriptive;

        public bool IsShearFlow => !IsPrescriptive;

        public List<IReportType> ShearFlowReports { get; }

        public IReportType SelectedShearFlowReport
        {
            get { return _selectedShearFlowReport; }
            set
            {
                _selectedShearFlowReport = value;
                UpdateCurrentReportType();
                RaisePropertyChanged(nameof(SelectedShearFlowReport));
            }
        }

        /// <summary>The calculated positions of the current part; a report covers the selected ones.</summary>
        public ObservableList<WordReportPosition> Positions { get; }

        public ObservableList<PrescriptiveReportContent> ContentSelection { get; }

        public List<GenericWordReportElement> ElementList => GenericWordReportContent.ElementList;

        /// <summary>The result status plots of the results tree, pictured one by one before the report is saved.</summary>
        public override List<GenericWordReportElement> Leaves => GenericWordReportContent.ResultStatusElementList;

        protected override string DefaultFileNamePrefix => IsPrescriptive ? "ReportPrescriptive" : "ReportShearFlow";

        protected override IReportType CurrentReportType => _currentReportType;

        /// <summary>
        /// At least one position must be selected. Only the prescriptive report also needs a
        /// checked content option; shear flow ignores ContentSelection.
        /// </summary>
        public override bool HasContentSelected =>
            Positions.Any(p => p.IsSelected) && (!IsPrescriptive || ContentSelection.Any(c => c.IsChecked));

        public ICommand SaveWordReportCommand
        {
            get
            {
                // The command is created once. Its predicate reads SaveReportCommand on each
                // evaluation, so a swapped report type takes effect as soon as
                // RaiseCanExecuteChanged is called.
                return _saveWordReportCommand ?? (_saveWordReportCommand =
                    new DelegateCommand(SaveWordReport, () => HasContentSelected && SaveReportCommand != null));
            }
        }

        /// <summary>
        /// The prescriptive report with result status plots selected first takes the pictures of the plots; the
        /// shear flow report and a prescriptive one without plots are saved at once.
        /// </summary>
        public void SaveWordReport()
        {
            // The picture route needs three things: the prescriptive kind, the plots option
            // checked and at least one leaf. If the tree has no leaves, the report is saved
            // directly even with the option checked.
            var withPlots = IsPrescriptive && ContentSelection.Any(c => c.Id == "optResultStatusPlots" && c.IsChecked) && Leaves.Any();
            if (withPlots)
            {
                ContinueWithPicturesOrSaveReport(-1);
            }
            else
            {
                // With no pictures to take, the content is marked prepared before the save runs.
                SetReportContentPrepared(true);
                ContinueSaveReport();
            }
        }

        protected override void ContinueSaveReport()
        {
            // The selected positions travel as the command parameter. The command's own CanExecute
            // can still refuse them.
            if (SaveReportCommand != null && SaveReportCommand.CanExecute(Positions))
            {
                SaveReportCommand.Execute(Positions);
            }
        }

        protected override void OnCurrentWorkspaceItemChanged()
        {
            // The list is cleared first, so no positions from the previous workspace item remain.
            Positions.Clear();
            foreach (var result in _crossSectionResultsProvider.GetCrossSectionResultsFor(CurrentWorkspaceItem))
            {
                // Each position is given a callback that refreshes the save command whenever its
                // selection changes.
                Positions.Add(new WordReportPosition(result, () => _saveWordReportCommand?.RaiseCanExecuteChanged()));
            }
            // The command is refreshed once after the reload, which also covers an item with no
            // results.
            _saveWordReportCommand?.RaiseCanExecuteChanged();
        }

        public override void SetGwrDetailed()
        {
            // The Detailed preset checks the options flagged InDetailed and selects every leaf.
            SetOptionsChecked(ContentSelection, option => option.InDetailed);
            SetLeafSelection(null, leaf => true);
        }

        public override void SetGwrSummary()
        {
            SetOptionsChecked(ContentSelection, option => option.InSummary);
            // The Summary preset selects only the leaves marked IsSummary.
            SetLeafSelection(null, leaf => leaf.IsSummary);
        }

        public override void UnselectAll()
        {
            SetOptionsChecked(ContentSelection, option => false);
            SetLeafSelection(null, leaf => false);
        }

        protected override void SetReportContentPrepared(bool isPrepared)
        {
            // Without a save command there is nothing to flag, so the call does nothing.
            if (SaveReportCommand != null)
            {
                SaveReportCommand.IsReportContentPrepared = isPrepared;
            }
        }

        private void UpdateCurrentReportType()
        {
            // Prescriptive gets a new report built over the live ContentSelection and Leaves, with
            // an empty dictionary. Shear flow reuses the selected instance from ShearFlowReports.
            _currentReportType = IsPrescriptive
                ? new PrescriptiveReport(_synchronizationContext, ContentSelection, Leaves, new Dictionary<string, object>())
                : _selectedShearFlowReport;
            // Swapping this command is what makes ContinueSaveReport and the CanExecute predicate
            // act on the current report type.
            SaveReportCommand = _currentReportType.SaveReportCommand;
            _saveWordReportCommand?.RaiseCanExecuteChanged();
        }
    }
}
