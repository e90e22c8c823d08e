/*
 * Holds a load-case id with its display name. Also defines an observable cell that stores which
 * load case is chosen for one loading condition within a grid row.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties;

public struct LoadCaseEntry
{
    public LoadCaseEntry(string id, string displayName)
    {
        Id          = id;
        DisplayName = displayName;
    }

    public string Id { get; }

    public string DisplayName { get; }
}

public class LoadCaseCell: Observable
{
    private readonly string _loadingCondition;
    private          string _selectedLoadCase;

    /// <summary>
    /// Sentinel meaning no load case is assigned; every new cell starts with this value.
    /// </summary>
    public const string None = "None";

    public LoadCaseCell(string loadingCondition)
    {
        _loadingCondition = loadingCondition;
        _selectedLoadCase = None;
    }

    public string LoadingCondition => _loadingCondition;

    public string SelectedLoadCase
    {
        get => _selectedLoadCase;
        // Raises change notification on every set, even when the value has not changed.
        set
        {
            _selectedLoadCase = value;
            RaisePropertyChanged(nameof(SelectedLoadCase));
        }
    }
}
