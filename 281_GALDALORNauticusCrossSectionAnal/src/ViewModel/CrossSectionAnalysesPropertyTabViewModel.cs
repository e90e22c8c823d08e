using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel;

/// <summary>
/// The cross section analyses dialog: the analyses of one cross section part, the property forms of the selected ones,
/// and the command running them.
/// </summary>
public class CrossSectionAnalysesPropertyTabViewModel : Observable
{
    private readonly IEventAggregator _eventAggregator;
    private readonly IApplicableRulesProvider _applicableRulesProvider;
    private AnalysisPropertiesViewModelsFactory _factory;

    public CrossSectionAnalysesPropertyTabViewModel(ICrossSectionPart crossSectionPart, IEventAggregator eventAggregator,
        IRunAnalysesCommandProvider runAnalysesCommandProvider, IApplicableRulesProvider applicableRulesProvider)
    {
        _eventAggregator = eventAggregator;
        _applicableRulesProvider = applicableRulesProvider;
        RunAnalysesCommand = new DelegateCommand(() => runAnalysesCommandProvider.RunAnalysesCommand.Execute(CrossSectionPart),
            () => CrossSectionPart != null && !IsCalculating && runAnalysesCommandProvider.RunAnalysesCommand.CanExecute(CrossSectionPart));
        Update(crossSectionPart);
    }

    public ICrossSectionPart CrossSectionPart { get; private set; }

    public DelegateCommand RunAnalysesCommand { get; set; }

    /// <summary>Forms of the relative displacements are left off when set.</summary>
    public bool DisableRelativeDisplacements { get; set; }

    /// <summary>The analyses of the part's first structural object; null without a part.</summary>
    public RuleCheckAnalyses Analyses => (CrossSectionPart as StructuralPartModel)?.StructuralObjects.FirstOrDefault()?.Analyses.FirstOrDefault();

    public IEnumerable<CrossSectionAnalysis> AnalysisList => Analyses?.AsEnumerable() ?? Enumerable.Empty<CrossSectionAnalysis>();

    /// <summary>A property form per selected analysis, as the rule category of the ship data chooses them.</summary>
    public List<IDataGridCategory> AnalysisProperties =>
        _factory?.GetViewModels(Analyses, DisableRelativeDisplacements) ?? new List<IDataGridCategory>();

    public bool IsCalculating => AnalysisList.Any(a => a.AnalysisStatus == AnalysisStatusEnum.Running || a.AnalysisStatus == AnalysisStatusEnum.Waiting);

    /// <summary>Points the dialog at another part (or none).</summary>
    public void Update(ICrossSectionPart crossSectionPart)
    {
        CrossSectionPart = crossSectionPart;
        _factory = crossSectionPart is StructuralPartModel part && _applicableRulesProvider?.ApplicableRules != null
            ? new AnalysisPropertiesViewModelsFactory(part, _eventAggregator, _applicableRulesProvider)
            : null;
        RaisePropertyChanged(nameof(CrossSectionPart));
        RaisePropertyChanged(nameof(AnalysisList));
        RaisePropertyChanged(nameof(AnalysisProperties));
    }

    /// <summary>Rebuilds the forms after the selection of analyses changed.</summary>
    public void RefreshProperties() => RaisePropertyChanged(nameof(AnalysisProperties));
}
