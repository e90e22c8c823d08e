using System;
using GALDALOR.ShipRules.Common.Assemblies;
using System.Collections.Concurrent;
using Weldetec.TaskExecution;

/// <summary>
/// Contains constants and classes needed by the rule service and the calculation service
/// </summary>
namespace GALDALOR.ShipRules.Common
{
    #region ENUMS

    /// <summary>
    /// Used when generating debug info.
    /// Do not change the values!
    /// </summary>
    [Serializable]
    public enum EnumEventReferenceType
    {
        /// <summary>
        /// These numeric values are relied on by generated debug info, so they must stay fixed.
        /// </summary>
        Undefined = 0,
        DebugBreakPoint = 1,
        StepInto = 2
    }

    public enum EnumJSTest
    {
        Entry1 = 0,
        Entry2 = 1,
        /// <summary>
        /// Entry3 has the value 3, not 2, so the values are not consecutive.
        /// </summary>
        Entry3 = 3
    }

    /// <summary>
    /// Task property type used when creating generated c# code for jsx tasks.
    /// </summary>
    public enum EnumTaskPropertyType
    {
        Undefined = 0,
        InputValue = 1,
        InputFromContext = 2,
        OutputToContext = 3,
        InputAndOutputContext = 4,
        /// <summary>
        /// The value 5 is skipped, so the values are not consecutive.
        /// </summary>
        CurrentRuleService = 6,
    }

    public enum EnumUiType
    {
        Undefined = 0,
        String = 1,
        Int = 2,
        Double = 3,
        Combobox = 4,
        // UI types the hull girder tasks (267) name; each is shown as text.
        // A property the global ULS tasks (288) keep out of the task window.
        Invisible = 5,
        // UI types the report tasks (217) name: a fixed value, a class picker, a document child picker, a context item.
        Static = 6,
        Class = 7,
        ChildOfAndIncludesSelfOnly = 8,
        Item = 9,
    }

    public enum EnumOptimizeMethod
    {
        ConjugateGradient,
        MonteCarlo,
        Random,
        EvenlyDistributed,
        DifferentialEvolution,
        Simplex,
        LineSearchForMinimum,
        LineSearchForMaximum,
        LineSearchForRange
    }

    public enum EnumOptimizeType
    {
        Minimize,
        Maximize
    }

    public enum HDF5Mode
    {
        ReplaceAll = 0,
        ReplaceByKey = 1,
        ReplaceRows = 2,
        AppendRows = 3,
        DeleteRowsByIndex = 4
    }

    #endregion
}
