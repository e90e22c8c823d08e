using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Commands;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties;

/// <summary>
/// State of the relative displacements dialog: the FEA results file, its unit and node tolerance, the side of the
/// transverse bulkhead, and per fatigue loading condition the file's load case picked for each rule load case.
/// </summary>
public abstract class ImportRelativeDisplacementsViewModel : Observable, IDisposable
{
    // The rule load cases in the order the displacement facade stores them.
    private static readonly string[] LoadCaseIds =
    {
        "HSM_1", "HSM_2", "FSM_1", "FSM_2", "BSR_1P", "BSR_2P", "BSR_1S", "BSR_2S",
        "BSP_1P", "BSP_2P", "BSP_1S", "BSP_2S", "OST_1P", "OST_2P", "OST_1S", "OST_2S", "Static"
    };

    private readonly Action _closeDialogAction;
    private string _name;
    private string _fileFullName;
    private string _fileName;
    private double _toleranceInMillimeters;
    private string _selectedUnit = "m";
    private SelectedTransverseBulkheadEnum _selectedTransverseBulkhead;
    private bool _isUpdating;
    private List<string> _sinLoadCases = new List<string> { LoadCaseCell.None };

    protected ImportRelativeDisplacementsViewModel(CrossSectionPart crossSectionPart, Action closeDialogAction)
    {
        CrossSection = crossSectionPart;
        _closeDialogAction = closeDialogAction;
        Workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
        CsisFileResultsFacade = CsisFileResultsFacade.GetInstance();
        LoadingConditions = CsisFileResultsFacade.GetFatigueLoadingConditions().ToList();
        OpenSinFileCommand = new OpenSinFileCommand(OpenSinFile);
        OkCommand = new DelegateCommand(OnOk, () => !IsUpdating && !string.IsNullOrEmpty(FileFullName) && !string.IsNullOrEmpty(Name));
        CancelCommand = new DelegateCommand(() => _closeDialogAction());
    }

    protected CrossSectionPart CrossSection { get; }

    protected IWorkspace Workspace { get; }

    protected CsisFileResultsFacade CsisFileResultsFacade { get; }

    public List<string> LoadingConditions { get; }

    public ObservableCollection<LoadCasesRow> LoadCaseRows { get; } = new ObservableCollection<LoadCasesRow>();

    public IEnumerable<string> Units => new[] { "mm", "m" };

    public ICommand OpenSinFileCommand { get; }

    public ICommand OkCommand { get; }

    public ICommand CancelCommand { get; }

    public string Name { get => _name; set => SetField(ref _name, value); }

    public string FileFullName { get => _fileFullName; set => SetField(ref _fileFullName, value); }

    public string FileName { get => _fileName; set => SetField(ref _fileName, value); }

    public double ToleranceInMillimeters { get => _toleranceInMillimeters; set => SetField(ref _toleranceInMillimeters, value); }

    public string SelectedUnit { get => _selectedUnit; set => SetField(ref _selectedUnit, value); }

    public SelectedTransverseBulkheadEnum SelectedTransverseBulkhead
    {
        get => _selectedTransverseBulkhead;
        set => SetField(ref _selectedTransverseBulkhead, value);
    }

    public bool IsUpdating { get => _isUpdating; set => SetField(ref _isUpdating, value); }

    /// <summary>The results file's load cases, after "None".</summary>
    public List<string> SinLoadCases { get => _sinLoadCases; private set => SetField(ref _sinLoadCases, value); }

    private void OpenSinFile(FileInfo file)
    {
        SetLoadCases(file.FullName, (loadingCondition, id) => LoadCaseCell.None);
        FileFullName = file.FullName;
        FileName = file.Name;
    }

    /// <summary>
    /// Reads the load cases of the results file and fills one row per rule load case, its cells picked by
    /// selectLoadCase(loading condition, load case id).
    /// </summary>
    protected void SetLoadCases(string fileFullName, Func<string, string, string> selectLoadCase)
    {
        SinLoadCases = new[] { LoadCaseCell.None }.Concat(new SinFileResultsFacade(fileFullName).LoadCases).ToList();
        LoadCaseRows.Clear();
        foreach (var id in LoadCaseIds)
        {
            LoadCaseRows.Add(new LoadCasesRow(new LoadCaseEntry(id, id.Replace('_', '-')),
                LoadingConditions.Select(lc => new LoadCaseCell(lc) { SelectedLoadCase = selectLoadCase(lc, id) }).ToList()));
        }
    }

    /// <summary>
    /// The X positions along the stiffeners: the transverse bulkhead at the section's aft or forward end, and the
    /// frames one section length aft and forward of it.
    /// </summary>
    protected void GetFrameDistancesInMillimeters(out double aft, out double transverseBulkhead, out double forward)
    {
        double xStart = CrossSection.XStart.ValueInMillimeter, xEnd = CrossSection.XEnd.ValueInMillimeter;
        transverseBulkhead = SelectedTransverseBulkhead == SelectedTransverseBulkheadEnum.Forward ? xEnd : xStart;
        aft = transverseBulkhead - (xEnd - xStart);
        forward = transverseBulkhead + (xEnd - xStart);
    }

    protected abstract void OnOk();

    public void Dispose()
    {
        CsisFileResultsFacade.Dispose();
    }
}
