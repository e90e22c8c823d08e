/*
 * Links the global model's list of cross-section analyses with an X-position editor, a
 * cross-section creation view model and an analyses property tab. Choosing an analysis or typing a
 * position either selects an existing calculation part or builds a temporary dummy cross section
 * whose analysis settings can be edited. A later preview replaces the dummy with a real part and
 * carries those settings across. Run previews when needed, commits the current calculation part,
 * waits for its compartments and then executes the injected run command.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel;

// Maintains the interaction logic between the general analyses viewmodel and the extended global model analyses viewmodel.
public class CrossSectionAnalysesOnGlobalModelViewModel : Observable
{
    private ICrossSectionCalculationPart _selectedCrossSection;

    /// <summary>
    /// Temporary cross section used when no calculation part exists for the chosen analysis or
    /// position; while it is non-null, Run must preview first.
    /// </summary>
    private CrossSectionCalculationPart _dummyCrossSection;

    private RuleCheckAnalyses _selectedAnalysis;

    /// <summary>
    /// Read from the workspace on every access; null when the current item is not a StructuralPart.
    /// </summary>
    private StructuralPart _globalModel => PluginWorkspace.CurrentInstance().CurrentItem as StructuralPart;

    private StructuralObject _structuralObject
        => _globalModel.StructuralObjects.FirstOrDefault();

    private StructuralObject _selectedStructuralObject
        => (_selectedCrossSection as StructuralPartModel)?.StructuralObjects.FirstOrDefault();

    /// <summary>
    /// True while Run is executing, and blocks deletion through CanDeleteCalculationPosition.
    /// </summary>
    private bool _isStartingCalculation;

    public DelegateCommand DeleteCommand { get; protected set; }
    public DelegateCommand PreviewCommand { get; protected set; }

    public static CrossSectionAnalysesOnGlobalModelViewModel Current { get; set; }
    public static void Create(IEventAggregator eventAggregator, IRunAnalysesCommandProvider runAnalysesCommandProvider, IApplicableRulesProvider applicableRulesProvider)
    {
        Current = new CrossSectionAnalysesOnGlobalModelViewModel(eventAggregator, runAnalysesCommandProvider, applicableRulesProvider);
    }

    public CrossSectionAnalysesPropertyTabViewModel AnalysesViewModel { get; }

    public CreateCrossSectionPartViewModel CrossSectionViewModel { get; }

    /// <summary>
    /// Cleared only around the commit in Run, so SelectedAnalysis assignments made during the
    /// commit just store and announce the value.
    /// </summary>
    private bool _canSetSelectedAnalysis = true;

    // Private to enforce the use of the Create method
    private CrossSectionAnalysesOnGlobalModelViewModel(IEventAggregator eventAggregator, IRunAnalysesCommandProvider runAnalysesCommandProvider, IApplicableRulesProvider applicableRulesProvider)
    {
        AnalysesViewModel = new CrossSectionAnalysesPropertyTabViewModel(null, eventAggregator, runAnalysesCommandProvider, applicableRulesProvider);

        CrossSectionViewModel = new CreateCrossSectionPartViewModel();

        XPositionViewModel = new SetValueViewModel();
        XPositionViewModel.Initialize("#0", "X position");
        XPositionViewModel.UIExpression.Direction = EnumCoordinate.X;
        XPositionViewModel.UIExpression.ValueChanged += UIExpressionOnValueChanged;

        DeleteCommand = new DelegateCommand(DeleteCalculationPosition, CanDeleteCalculationPosition);
        PreviewCommand = new DelegateCommand(PreviewCalculationPosition, () => true);
        // Routes the property tab's run command through Run, which prepares and commits the cross
        // section before calling the provider's command.
        AnalysesViewModel.RunAnalysesCommand = new DelegateCommand(() => Run(runAnalysesCommandProvider), CanRun);
    }

    /// <summary>
    /// Set by UpdateXPos so that writing the expression in code does not rebuild the dummy cross
    /// section.
    /// </summary>
    private bool _isValueChangedSuspended;

    private void UIExpressionOnValueChanged(object sender, EventArgs e)
    {
        if (_isValueChangedSuspended) return;

        // Prefer an existing analysis on the first structural object whose X position matches the
        // entered value within the snap tolerance, both in millimetres.
        var analyses = _globalModel?.StructuralObjects.FirstOrDefault()?.Analyses.FirstOrDefault(a => Math.Abs(a.XPositionInmm - XPositionViewModel.UIExpression.ValueInMillimeter) < Tolerance.Snap1D);
        // Otherwise take the first analysis of the calculation part found for the entered
        // expression; if both are null, the dummy gets only the position.
        analyses ??= (_globalModel?.GetCalculationPart(XPositionViewModel.UIExpression.Expression) as CrossSectionCalculationPart)?.LongitudinalStructure?.Analyses.FirstOrDefault();
        CreateDummyCrossSection(analyses);
    }

    /// <summary>
    /// Replaces any previous dummy. Given an analysis, it copies that analysis's settings and
    /// position expression; without one, it uses the current X-position expression.
    /// </summary>
    private void CreateDummyCrossSection(RuleCheckAnalyses ruleCheck = null)
    {
        using (new InitializationScope())
        {
            _dummyCrossSection = new CrossSectionCalculationPart();
            CrossSectionStructuralObjectBuilder.BuildAndAddTo(_dummyCrossSection);
            if (ruleCheck != null)
            {
                CopyAnalysisPropertiesFromTo(ruleCheck, _dummyCrossSection);
                _dummyCrossSection.Position.Expression = ruleCheck.PositionExpression;
            }
            else
            {
                _dummyCrossSection.Position.Expression = XPositionViewModel.Value.Expression;
            }

            // Selecting the dummy shows its analysis settings in the tab, so they can be edited
            // before Preview copies them to a real part.
            SelectedCrossSection = _dummyCrossSection;
        }
    }

    private bool CanRun() => true;

    private bool AreGlobalModelCompartmentsUpToDate()
        => _globalModel?.AreRoomsUpToDate() == true && !_globalModel.IsCompartmentsDirty;

    private void Run(IRunAnalysesCommandProvider runAnalysesCommandProvider)
    {
        // Disables Delete for the whole run; the finally block re-enables it even after the early
        // return on errors.
        _isStartingCalculation = true;
        DeleteCommand.RaiseCanExecuteChanged();

        try
        {
            // Regenerates the global model's compartments when its rooms are out of date or its
            // compartments are marked dirty.
            if (!AreGlobalModelCompartmentsUpToDate())
            {
                MouseCursor.SetBusyState();
                GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService.Service?.CreateCompartmentsGlobalModel(_globalModel, true);
            }

            // Previews first when a dummy is pending, nothing is selected, the entered X differs
            // from the selection's X beyond tolerance, or the selection is not the current
            // calculation part.
            if (_dummyCrossSection != null || _selectedCrossSection == null || Math.Abs(_selectedCrossSection.XPositionInMeter - _currentXInMeter) > Tolerance.Snap1D || _globalModel.GetCurrentCalculationPart() != _selectedCrossSection)
            {
                PreviewCalculationPosition();
            }

            if (SelectedCrossSection is CrossSectionCalculationPart csp)
            {
                // A part that reports errors stops the run before the commit.
                if (csp.HasErrors(out _))
                {
                    return;
                }
            }

            _canSetSelectedAnalysis = false;
            try
            {
                _globalModel.CommitCurrentCalculationPart();
            }
            finally
            {
                _canSetSelectedAnalysis = true;
            }

            // Reselects the committed calculation part, which refreshes the property tab and
            // reapplies the creation view model's flags.
            SelectedCrossSection = _globalModel.GetCurrentCalculationPart();

            SetCalculationProperties();

            WaitForCrossSectionCompartmentsToFinish();

            if (runAnalysesCommandProvider.RunAnalysesCommand.CanExecute(_selectedCrossSection))
            {
                runAnalysesCommandProvider.RunAnalysesCommand.Execute(_selectedCrossSection);
            }

            RaisePropertyChanged(nameof(CrossSectionList));
        }
        finally
        {
            _isStartingCalculation = false;
            DeleteCommand.RaiseCanExecuteChanged();
        }
    }

    private void WaitForCrossSectionCompartmentsToFinish()
    {
        if (_selectedCrossSection is not CrossSectionPart csp)
        {
            return;
        }

        var i = 0;

        GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService.Service.RegisterGeometryPart(csp);
        // Polls every 100 ms until RoomUpdated catches up with LastModified; after 101 sleeps
        // (about 10.1 s) it logs an error and gives up.
        while (csp.RoomUpdated < csp.LastModified)
        {
            if (i > 100) // Waited 10 seconds
            {
                LogService.Error(Constants.LogServiceCalculateCategory, "Not able to create compartments on the cross-section. Please try again and if the problem continues, contact software support.", null);
                return;
            }
            Thread.Sleep(100);
            ++i;
        }

        // A newer room timestamp means the compartments are current; an equal one still triggers
        // CreateCompartments below.
        if (csp.RoomUpdated > csp.LastModified)
        {
            return;
        }

        GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService.Service?.CreateCompartments(_selectedCrossSection, true, true);
    }

    /// <summary>
    /// Copies IsWithinCylindricalExtentOfShip and IcreasedPermHGStressOutsideMidshipRegion from the
    /// creation view model onto a CrossSectionPart selection; other part types are left untouched.
    /// </summary>
    private void SetCalculationProperties()
    {
        if (SelectedCrossSection is not CrossSectionPart csp)
            return;

        csp.IsWithinCylindricalExtentOfShip = CrossSectionViewModel.IsWithinCylindricalExtentOfShip;
        csp.IcreasedPermHGStressOutsideMidshipRegion = CrossSectionViewModel.IcreasedPermHGStressOutsideMidshipRegion;
    }

    /// <summary>
    /// Same copy as SetCalculationProperties but onto the given part; the SelectedCrossSection
    /// setter calls it on every assignment.
    /// </summary>
    private void SetCalculationPropertiesFromCS(ICrossSectionPart ics)
    {
        if (ics is not CrossSectionPart csp)
            return;

        csp.IsWithinCylindricalExtentOfShip = CrossSectionViewModel.IsWithinCylindricalExtentOfShip;
        csp.IcreasedPermHGStressOutsideMidshipRegion = CrossSectionViewModel.IcreasedPermHGStressOutsideMidshipRegion;
    }



    /// <summary>
    /// Returns a new empty collection whenever the model or object is missing, so bindings never
    /// receive null.
    /// </summary>
    public ObservableCollection<RuleCheckAnalyses> CrossSectionList => _globalModel
                                                                        ?.StructuralObjects.FirstOrDefault()
                                                                        ?.Analyses
                                                                       ?? new ObservableCollection<RuleCheckAnalyses>();

    public RuleCheckAnalyses SelectedAnalysis
    {
        get => _selectedAnalysis;
        set
        {
            _selectedAnalysis = value;

            if (!_canSetSelectedAnalysis)
            {
                RaisePropertyChanged(nameof(SelectedAnalysis));
                return;
            }
            // An analysis without a calculation part gets a dummy built from its settings; one
            // with a part selects that part and drops any dummy.
            var calculationPart = _globalModel.GetCalculationPart(value);
            if (calculationPart == null)
            {
                CreateDummyCrossSection(value);
            }
            else
            {
                _dummyCrossSection = null;
                SelectedCrossSection = calculationPart;
            }

            // Syncs the X-position editor to the new selection without triggering its change
            // handler.
            UpdateXPos();
            RaisePropertyChanged(nameof(SelectedAnalysis));
        }
    }

    public ICrossSectionCalculationPart SelectedCrossSection
    {
        get => _selectedCrossSection;

        set
        {
            // Every assignment, null included, refreshes the property tab and copies the two flags
            // onto a CrossSectionPart.
            _selectedCrossSection = value;
            AnalysesViewModel.Update(value);
            SetCalculationPropertiesFromCS(value);
            RaisePropertyChanged();
        }
    }
    public SetValueViewModel XPositionViewModel { get; private set; }

    /// <summary>
    /// Converts the editor's millimetres to metres for comparison with XPositionInMeter; for
    /// example, 25000 mm gives 25 m.
    /// </summary>
    private double _currentXInMeter => XPositionViewModel.UIExpression.ValueInMillimeter / 1000;

    private void DeleteCalculationPosition()
    {
        // Workspace-change and selection-change events are published only when the model reports
        // that the deletion needs committing.
        _globalModel.DeleteCalculation(_selectedAnalysis, out var needsToBeCommitted);
        if (needsToBeCommitted)
        {
            ServiceContainer.Current.Resolve<IEventAggregator>()
                            ?.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, PluginWorkspace.CurrentInstance())
                                      { ChangeInfo = ChangeIncidents.CrossSectionOnGlobalModelRemoved });

            PluginWorkspace.CurrentInstance().PublishSelectionChanged(PluginWorkspace.CurrentInstance().CurrentItem, this);
        }
    }

    /// <summary>
    /// Deletion needs a selected analysis that belongs to the global model, with no run starting
    /// and no calculation in progress.
    /// </summary>
    private bool CanDeleteCalculationPosition()
    {
        return _selectedAnalysis != null
               && _globalModel != null
               && _globalModel.Analyses.Contains(_selectedAnalysis)
               && !_isStartingCalculation
               && !AnalysesViewModel.IsCalculating;
    }

    private void PreviewCalculationPosition()
    {
        // Deactivates the current calculation part before previewing the part, new or existing, at
        // the entered expression.
        _globalModel?.DeactivateCurrentCalculationPart();

        var calcPointExpression = XPositionViewModel.UIExpression.Expression;
        var crossSection = CrossSectionCommands.PreviewNewOrExistingCalculationCrossSectionFromGlobalModel(calcPointExpression);
        // Errors are listed one per line in a message box, but the part is still selected and
        // published.
        if (crossSection?.HasErrors(out var errors) == true)
        {
            var msg = new StringBuilder();

            foreach (var error in errors)
            {
                msg.Append(error);
                msg.AppendLine();
            }

            MessageBox.Show(msg.ToString(), $"Cross section on {calcPointExpression}",
                            MessageBoxButton.OK, MessageBoxImage.Error);
        }

        LogService.ClearMessageCategory(Constants.LogServiceCalculateCategory);
        crossSection?.PrintWarnings();

        SelectedCrossSection = crossSection;

        // The selection is set first because the copy writes into _selectedCrossSection; the
        // dummy's edited settings then move to the real part.
        if (_dummyCrossSection != null)
        {
            CopyAnalysisPropertiesFromDummyToSelected();
            _dummyCrossSection = null;
        }

        ServiceContainer.Current.Resolve<IDockDialogService>()?.ActivateDocumentWindowByName("2D view");

        PluginWorkspace.CurrentInstance()?.PublishSelectionChanged(SelectedCrossSection, this);
        ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new CrossSectionChanged(CrossSectionChangeAction.Updated, CrossSectionChangeMode.View, crossSection));
    }

    private void UpdateXPos()
    {
        // Suppresses UIExpressionOnValueChanged while the expression is written; the finally block
        // always re-enables it.
        _isValueChangedSuspended = true;
        try
        {
            if (_selectedCrossSection is CrossSectionPart csp)
            {
                XPositionViewModel.UIExpression.ExpressionUI = csp.Position.Expression;
            }
            else
            {
                XPositionViewModel.UIExpression.ExpressionUI = "#0";
            }
        }
        finally
        {
            _isValueChangedSuspended = false;
        }
    }
    
    /// <summary>
    /// Copies onto the first analysis of the first structural object when the target is a
    /// StructuralPartModel; other targets are ignored.
    /// </summary>
    private static void CopyAnalysisPropertiesFromTo(RuleCheckAnalyses from, ICrossSectionPart to)
    {
        using var _ = new InitializationScope(false);
        if (to is StructuralPartModel spm)
            CopyAnalysisPropertiesFromTo(from, spm.StructuralObjects.FirstOrDefault()?.Analyses.FirstOrDefault());
    }

    private static void CopyAnalysisPropertiesFromTo(ICrossSectionPart from, ICrossSectionPart to)
    {
        using var _ = new InitializationScope(false);
        if (to is StructuralPartModel spmTo && from is StructuralPartModel spmFrom)
            CopyAnalysisPropertiesFromTo(spmFrom.StructuralObjects.FirstOrDefault()?.Analyses.FirstOrDefault(),
                                         spmTo.StructuralObjects.FirstOrDefault()?.Analyses.FirstOrDefault());
    }

    /// <summary>
    /// Does nothing if either side is null; for two CrossSectionAnalyses, the fatigue property set
    /// is also assigned across after CopyPropertiesFrom.
    /// </summary>
    private static void CopyAnalysisPropertiesFromTo(RuleCheckAnalyses from, RuleCheckAnalyses to)
    {
        if (to == null || from == null)
            return;

        to.CopyPropertiesFrom(from);

        if (from is CrossSectionAnalyses fromClass && to is CrossSectionAnalyses toClass)
        {
            toClass.FatigueAnalysis.Properties.Properties = fromClass.FatigueAnalysis.Properties.Properties;
        }
    }

    private void CopyAnalysisPropertiesFromDummyToSelected()
    {
        CopyAnalysisPropertiesFromTo(_dummyCrossSection, _selectedCrossSection);
    }

    /// <summary>
    /// Reselects only when the part differs; a part that is not an ICrossSectionCalculationPart
    /// clears the selection.
    /// </summary>
    public void Refresh(ICrossSectionPart part)
    {
        if (SelectedCrossSection != part)
        {
            SelectedCrossSection = part as ICrossSectionCalculationPart;
        }

        UpdateXPos();
        RaisePropertyChanged(nameof(CrossSectionList));
    }
}
