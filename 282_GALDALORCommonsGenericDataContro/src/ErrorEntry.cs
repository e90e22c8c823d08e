/*
 * Records a flag for a keyed entry together with the value that raised it, and checks whether a
 * new value matches that flagged value.
 */
using System;

namespace GALDALOR.Commons.GenericDataControl;

public class ErrorEntry
{
    private bool _flag;
    public string? _flagedValue;

    public string? Key { get; set; }

    public bool Flag
    {
        get => _flag;
        set => _flag = value;
    }

    public void SetFlag(bool flag, string? flagedValue)
    {
        Flag = flag;
        _flagedValue = flagedValue;
    }

    /// <summary>Checks if the flagged value is affected on the newValue</summary>
    /// <param name="newValue">the value to check flaged value against</param>
    public bool IsFlagedValue(string? newValue)
    {
        // Null or empty on either side gives false. Otherwise equal text matches, as do two
        // strings that parse to the same double, so "1e3" matches "1000".
        return !string.IsNullOrEmpty(_flagedValue) && !string.IsNullOrEmpty(newValue) &&
               (_flagedValue == newValue || (double.TryParse(_flagedValue, out double flagedNumber) &&
                                             double.TryParse(newValue, out double newNumber) &&
                                             flagedNumber == newNumber));
    }

    public System.Windows.Controls.TextBox? TextBox { get; set; }

    public bool LengthParameter { get; set; }
}
