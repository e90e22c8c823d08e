/*
 * Exposes the workspace's YZ grid to the UI as an observable collection of per-line view models.
 * YZPositionsViewModel finds the grid and wraps each GridLineInput in a GridLineInputViewModel. It
 * rebuilds that collection whenever the grid is set, expanded or collapsed, or when a parametric
 * workspace change touches the grid's owner. Rows added by the UI get a new model line from the
 * grid, and deletions are passed to the grid in one call. Each GridLineInputViewModel pushes edits
 * to its model through the model's update methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Sesam.Commons.ApplicationCore;
using ActiproSoftware.Windows;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.ViewModel;

public class YZPositionsViewModel : ViewModelBase
{
    /// <summary>
    /// N is not offered, so a model line with symmetry N has no matching entry in this list.
    /// </summary>
    public List<KeyValuePair<EnumSymmetry, string>> SymmetryTypes { get; } =
        new()
        {
            new (EnumSymmetry.PandS, EnumSymmetry.PandS.ToName()),
            new (EnumSymmetry.P, EnumSymmetry.P.ToName()),
            new (EnumSymmetry.S, EnumSymmetry.S.ToName())
        };

    /// <summary>
    /// Resolved once when the instance is created; WorkspaceChanged uses it to read the current
    /// item.
    /// </summary>
    readonly IWorkspaceService _workspaceService =
        ServiceContainer.Current.Resolve<IWorkspaceService>();

    /// <summary>
    /// The subscription uses ?., so with no event aggregator registered the grid still loads but
    /// workspace changes are never handled.
    /// </summary>
    public YZPositionsViewModel()
    {
        ServiceContainer.Current.
            Resolve<IEventAggregator>()?.
            Subscribe<WorkspaceChanged>(WorkspaceChanged);

        SetModelGrid();
    }

    YZGrid _currentGrid;
    public YZGrid CurrentGrid
    {
        get => _currentGrid;
        // Setting the grid always rebuilds the wrappers, even for the same grid, and then raises
        // both property notifications.
        private set
        {
            _currentGrid = value;
            SetGridLineInputs();
            RaisePropertiesChanged();
        }
    }

    /// <summary>
    /// Takes the first GirdersAndBulkheads child of the current plugin workspace; with none,
    /// CurrentGrid becomes null and the collection empty.
    /// </summary>
    public void SetModelGrid()
    {
        var gridHolder = 
            PluginWorkspace.CurrentInstance().Children
                .OfType<Model.GirdersAndBulkheads>()
                .FirstOrDefault();

        CurrentGrid = gridHolder?.YZGrid;
    }

    void WorkspaceChanged(WorkspaceChanged message)
    {
        // Only parametric changes are handled, and only when the workspace's current item is the
        // object that owns this grid.
        if (message.ChangeInfo != ChangeIncidents.Parametric) return;

        if (_workspaceService.CurrentWorkspace.CurrentItem is Model.GirdersAndBulkheads g &&
            g == CurrentGrid?.GetParent())
        {
            // Rebuilding replaces every wrapper, so the wrappers pick up model values changed
            // elsewhere.
            SetGridLineInputs();
            RaisePropertyChanged(nameof(GridLineInputs));
        }    
    }

    void RaisePropertiesChanged()
    {
        RaisePropertyChanged(nameof(CurrentGrid));
        RaisePropertyChanged(nameof(GridLineInputs));
    }

    void SetGridLineInputs()
    {
        // The handler is removed from the old collection before it is replaced, so a stale
        // collection no longer creates model lines.
        if (GridLineInputs != null)
        {
            GridLineInputs.CollectionChanged -= GridLineInputsOnCollectionChanged;
         }

        GridLineInputs = CurrentGrid == null
            ? new ObservableCollection<GridLineInputViewModel>()
            : new ObservableCollection<GridLineInputViewModel>
                (CurrentGrid.GridLineInputs.Select(m => new GridLineInputViewModel(m)));

        GridLineInputs.CollectionChanged += GridLineInputsOnCollectionChanged;
    }

    void GridLineInputsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Only an Add is handled, and only its first new item. A row created through the
        // parameterless constructor gets its model here, or null when no grid is set.
        if (e.Action == NotifyCollectionChangedAction.Add && 
            e.NewItems.Count > 0                          &&
            e.NewItems[0] is GridLineInputViewModel vm)   
        {
            GridLineInput newModel = _currentGrid?.CreateGridLineInput();
            vm.ModelInput = newModel;
        }
    }

    public ObservableCollection<GridLineInputViewModel> GridLineInputs { get; private set; }

    /// <summary>
    /// Wrappers are removed first, as Remove actions the collection handler ignores; their models
    /// are then deleted from the grid in one call.
    /// </summary>
    public void Delete(IEnumerable<GridLineInputViewModel> objectsToRemove)
    {
        var modelsToRemove = new List<GridLineInput>();
        foreach (GridLineInputViewModel viewModel in objectsToRemove)
        {
            GridLineInputs.Remove(viewModel);
            modelsToRemove.Add(viewModel.ModelInput);
        }

        _currentGrid?.Delete(modelsToRemove);
        
        RaisePropertyChanged(nameof(GridLineInputs));
    }

    public void Expand()
    {
        // After Expand the model's lines differ, so the wrappers are rebuilt instead of patched.
        MouseCursor.SetBusyState();
        _currentGrid?.Expand();
        SetGridLineInputs();
        RaisePropertyChanged(nameof(GridLineInputs));
    }

    public void Collapse()
    {
        MouseCursor.SetBusyState();
        // Like Expand, this call skips the model when no grid is set.
        _currentGrid?.Collapse();
        SetGridLineInputs();
        RaisePropertyChanged(nameof(GridLineInputs));
    }
}

/// <summary>
/// Wraps one GridLineInput. Each setter changes its field and passes the value to the model's
/// matching update method when a model is attached.
/// </summary>
public class GridLineInputViewModel : ViewModelBase
{
    FwdAndAftDirections _fwdAndAft = FwdAndAftDirections.FwdAndAft;

    public GridLineInputViewModel(GridLineInput modelInput)
    {
        // Fields are set directly, not through the setters, so loading writes nothing back to the
        // model; Y and Z stay null when the model has none.
        using (new InitializationScope(false, false))
        {
            ModelInput = modelInput;
            _name = modelInput.Name;
            _count = modelInput.Count;
            _spacing = modelInput.Spacing;

            if (modelInput.Y != null)
                _y = modelInput.Y.ValueInMillimeter;
            if (modelInput.Z != null)
                _z = modelInput.Z.ValueInMillimeter;

            _symmetry = modelInput.Symmetry;
        }

        // Raise property changed in case the ui has already picked up new (default) values, and needs to update
        RaisePropertyChanged(nameof(Name));
        RaisePropertyChanged(nameof(Count));
        RaisePropertyChanged(nameof(Spacing));
        RaisePropertyChanged(nameof(YStart));
        RaisePropertyChanged(nameof(ZStart));
        RaisePropertyChanged(nameof(Symmetry));
    }

    /// <summary>
    /// Defaults go through the setters, but ModelInput is still null here, so only the view model
    /// fields change.
    /// </summary>
    public GridLineInputViewModel()
    {
        Count = 1;
        Symmetry = EnumSymmetry.PandS;
    }
    
    public GridLineInput ModelInput { get; set; }

    string _name;
    public string Name
    {
        get => _name;
        set
        {
            // A rejected name is only logged; the field keeps its value and no notification is
            // raised.
            if (value == _name) return;
            if (IsNameUnique(value, out var error))
            {
                _name = value;
                ModelInput?.SetNameAndUpdateGrid(value);
                RaisePropertyChanged(nameof(Name));
            }
            else
            {
                LogService.Warning("YZ grid", error);
            }
        }
    }

    /// <summary>
    /// Looks the name up through the scripting service. With no service, or no existing value, the
    /// name is accepted. An existing GridLine is accepted only when AllowMultipleGridLineIntervals
    /// is set, and any other existing value rejects the name.
    /// </summary>
    static bool IsNameUnique(string name, out string error)
    {
        error = "";
        var scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();
        if (scriptingService == null) return true;

        var value = scriptingService.GetValue(name);
        switch (value)
        {
            case GridLine:
                if (AllowMultipleGridLineIntervals) return true;
                error = $"Error on grid line {name}: Grid line values varying with x is not supported";
                return false;
            case null:
                return true;
            default:
                error = $"Error on grid line {name}: Name already exists in workspace";
                return false;
        }
    }

    /// <summary>
    /// Static, so it applies to every instance at once.
    /// </summary>
    public static bool AllowMultipleGridLineIntervals = false;

    int _count;
    public int Count
    {
        get => _count;
        set
        {
            if (value == _count) return;
            _count = value;
            ModelInput?.SetCountAndUpdateGrid(value);
            RaisePropertyChanged(nameof(Count));
        }
    }

    int _spacing;
    public int Spacing
    {
        get => _spacing;
        set
        {
            if (value == _spacing) return;
            _spacing = value;
            ModelInput?.SetSpacingAndUpdateGrid(value);
            RaisePropertyChanged(nameof(Spacing));
        }
    }

    double? _y;
    [XmlIgnore]
    public double? YStart
    {
        get => _y;
        set
        {
            // Null is ignored, so a binding cannot clear the start; it is cleared only when ZStart
            // is set.
            if (value == null) return;
            // Differences up to Tolerance.Snap1D count as no change and are not passed to the
            // model; for example, with a tolerance of 0.5, going from 100 to 100.3 is skipped.
            if (_y == null || Math.Abs(value.Value - _y.Value) > Tolerance.Snap1D)
            {
                _y = value;
                ModelInput?.SetYStartAndUpdateGrid(value);
                RaisePropertyChanged(nameof(YStart));

                // Y and Z start are exclusive: setting one clears the other. Because the setter
                // ignores null, the field of the other one is cleared directly and a change
                // notification is raised.
                if (_y != null)
                {
                    _z = null;
                    RaisePropertyChanged(nameof(ZStart));
                }
            }
        }
    }

    double? _z;
    public double? ZStart
    {
        get => _z;
        set
        {
            // Same rules as YStart: null is ignored and changes within Tolerance.Snap1D are
            // skipped.
            if (value == null) return;
            if (_z == null || Math.Abs(value.Value - _z.Value) > Tolerance.Snap1D)
            {
                _z = value;
                ModelInput?.SetZStartAndUpdateGrid(value);
                RaisePropertyChanged(nameof(ZStart));

                if (_z != null)
                {
                    _y = null;
                    RaisePropertyChanged(nameof(YStart));
                }
            }
        }
    }

    EnumSymmetry _symmetry;
    public EnumSymmetry Symmetry
    {
        get => _symmetry;
        set
        {
            if (value == _symmetry) return;
            _symmetry = value;
            ModelInput?.SetSymmetryAndUpdateGrid(value);
            RaisePropertyChanged(nameof(Symmetry));
        }
    }

    string _xPosition;
    public string XPosition
    {
        get => _xPosition;
        set
        {
            // No equality check: every assignment, even of the same value, is passed to the model.
            _xPosition = value;
            ModelInput?.SetXPosition(value);
            RaisePropertyChanged(nameof(XPosition));
        }
    }

    public FwdAndAftDirections FwdAndAft
    {
        get => _fwdAndAft;
        set
        {
            _fwdAndAft = value;
            ModelInput?.SetFwdAft(value);
            RaisePropertyChanged(nameof(FwdAndAft));
        }
    }

    /// <summary>
    /// Returns Name, which is null until a name is set.
    /// </summary>
    public override string ToString() => Name;
}
