/*
 * Loads a stored set of FEA relative displacements into the import dialog's fields so they can be
 * edited, then writes the edited values back. The constructor reads the stored input by id and
 * fills the inherited properties. It then picks the transverse bulkhead from the stored position
 * and builds the load-case grid from the stored assignments. On OK the model update runs off the
 * UI thread, and the dialog closes whether or not the update succeeded. A converter maps the
 * bulkhead enum to and from the booleans of radio-button style controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties;

public class EditRelativeDisplacementsViewModel : ImportRelativeDisplacementsViewModel
{
    /// <summary>
    /// Kept here because OnOk closes the dialog itself once the background update has finished.
    /// </summary>
    private readonly Action                            _closeDialogAction;
    /// <summary>
    /// The stored input loaded by id, which UpdateDisplacements receives along with the edited
    /// values.
    /// </summary>
    private          FeaDisplacementsInput             _feaDisplacementsInput;
    /// <summary>
    /// Maps loading condition to row id to stored load case name, and is read by the
    /// cell-initialising callback.
    /// </summary>
    private          Dictionary<string, Dictionary<string, string>> _loadingConditionsLoadCases;

    public EditRelativeDisplacementsViewModel(CrossSectionPart crossSectionPart, string displacementId,
        Action closeDialogAction) : base(crossSectionPart, closeDialogAction)
    {
        _closeDialogAction = closeDialogAction;

        LoadFeaDisplacemensInput(displacementId);
    }

    private void LoadFeaDisplacemensInput(string displacementId)
    {
        _feaDisplacementsInput = CsisFileResultsFacade.GetFeaDisplacementsInput(displacementId);

        Name             = _feaDisplacementsInput.Name;
        FileFullName     = _feaDisplacementsInput.FileFullName;
        FileName         = new FileInfo(FileFullName).Name;
        ToleranceInMillimeters = _feaDisplacementsInput.ToleranceInMillimeters;
        SelectedUnit = _feaDisplacementsInput.Unit;

        // The bulkhead counts as aft or forward when its stored position lies within 100 mm of the
        // section's start or end. For example, 5050 against an XStart of 5000 differs by 50, so
        // the result is Aft. Aft is tested first, so it wins when both ends are that close. If
        // neither end matches, the selection is left as it was.
        if (Math.Abs(_feaDisplacementsInput.TransverseBulkheadPositionInMillimeters - CrossSection.XStart.ValueInMillimeter) < 100)
        {
            SelectedTransverseBulkhead = SelectedTransverseBulkheadEnum.Aft;
        }
        else if (Math.Abs(_feaDisplacementsInput.TransverseBulkheadPositionInMillimeters - CrossSection.XEnd.ValueInMillimeter) < 100)
        {
            SelectedTransverseBulkhead = SelectedTransverseBulkheadEnum.Forward;
        }

        _loadingConditionsLoadCases = CsisFileResultsFacade.GetLoadingConditionsLoadCases(displacementId);
        // The callback supplies the starting value of each grid cell from the stored assignments.
        SetLoadCases(FileFullName, GetSinLoadConditionOrNoneFromCsisFile);
    }

    /// <summary>
    /// Returns None when the loading condition or the row id is unknown, or when the stored load
    /// case is no longer among SinLoadCases. A cell therefore never starts on a name the grid
    /// cannot offer.
    /// </summary>
    private string GetSinLoadConditionOrNoneFromCsisFile(string loadingCondition, string id)
    {
        if (!_loadingConditionsLoadCases.TryGetValue(loadingCondition, out Dictionary<string, string> loadCases))
        {
            return LoadCaseCell.None;
        }

        if (!loadCases.TryGetValue(id, out string loadCase))
        {
            return LoadCaseCell.None;
        }

        if (!SinLoadCases.Contains(loadCase))
        {
            return LoadCaseCell.None;
        }
        
        return loadCase;
    }

    /// <summary>
    /// Because this method is async void, exceptions must be caught here. The finally block closes
    /// the dialog even after a failed update, which is only logged.
    /// </summary>
    protected override async void OnOk()
    {
        IsUpdating = true;

        try
        {
            await Task.Run(() =>
                           {
                               UpdateModel();
                           });
        }
        catch (Exception e)
        {
            LogService.Error("Relative displacements edit failed.", e, true, false);
        }
        finally
        {
            IsUpdating = false;
            _closeDialogAction.Invoke();
        }
    }

    private void UpdateModel()
    {
        // Maps each loading condition to the selected load case of every row, taken in
        // LoadCaseRows order, so array index i belongs to row i.
        Dictionary<string, string[]> loadingConditions =
            LoadingConditions.ToDictionary(loadingCondition => loadingCondition,
                loadingCondition =>
                    LoadCaseRows.Select(loadCase => loadCase[loadingCondition].SelectedLoadCase).ToArray());

        GetFrameDistancesInMillimeters(out double aft, out double forward, out double border);

        CsisFileResultsFacade.UpdateDisplacements(_feaDisplacementsInput, CrossSection, Name, FileFullName, SelectedUnit,
            ToleranceInMillimeters, aft, forward, border, loadingConditions);
    }
}

public class SelectedTransverseBulkheadToBooleanConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // True when the bound value equals the control's parameter, so only the option whose
        // parameter matches shows as checked.
        return parameter.Equals(value);
    }

    public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
    {
        // Unchecking yields None; checking yields the control's own enum value taken from the
        // parameter.
        return value == null || !(bool)value
            ? SelectedTransverseBulkheadEnum.None
            : parameter;
    }
}
