/*
 * Carries a result category string and a list of operating-condition integers as event data,
 * storing the list reference exactly as passed in.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Win;

public class ResultChangedEventArgs : EventArgs
{
    private readonly string _category;
    private readonly List<int> _conditions;

    public ResultChangedEventArgs(string resultCategory, List<int> operatingConditions)
    {
        _category = resultCategory;
        _conditions = operatingConditions;
    }

    public string Category => _category;

    public List<int> Conditions => _conditions;
}
