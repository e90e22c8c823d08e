using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common.Assemblies;

/// <summary>
///  Interfaces intended to be used by the scripting (dynamically compiled) assemblies.
/// </summary>
namespace GALDALOR.ShipRules.Common
{
    #region IRuleService

    /// <summary>
    /// The interface that is passed to generated rule sets.
    /// This is in a separate file because of dependencies problem
    /// in rule that would be compiled on the fly. No standard references are added to rule context project.
    /// 
    /// - At first scripting environment must have access to this important class, to interact
    /// with the C# runtime environment from inside each software based solver (text based solvers camouflaged
    /// by same "exe" file extension as the actual MFC based solvers).
    /// - It is designed this way that those solvers may effectively share the common code in runtime, thus reducing
    /// the memory consumption and the rest of the boilerplate, boosting performance.
    /// 
    /// Our scripting language solvers environment must have access to the runtime anyway, since the cross reference
    /// resolution is designed in this way: when <b>x = A</b> in compiled script for the program A, thus allowing the
    /// granular control on force and moment objects in the composite output results (backtracing of the components,
    /// and all solver's internals behind each mid and final result too)
    /// </summary>
    public interface IRuleService
    {
        /// <summary>
        /// Gets the rule errors.
        /// </summary>
        RuleErrorList ErrorList { get; }

        /// <summary>
        /// It is possible to indicate that some or all rules were not executed due to various reasons
        /// without marking the rule calculations result in an invalid state.
        /// When this property is set, the rule service will check the executed rules against the
        /// list of rules that was expected to be executed.
        /// If there are missing rules it will not raise exception but return 1 and list of rules that were
        /// executed but not was not expected to
        /// </summary>
        bool CheckRuleExecutions { get; set; }

        /// <summary>
        /// Creates a list of all exisiting and working rules used.
        /// </summary>
        /// <returns></returns>
        List<string> GetExecutedRules();

        /// <summary>
        /// Gets the filtered sources like wind and wave collected run link execution statistics
        /// </summary>
        List<string> GetFilteredSources();

        /// <summary>
        /// Writes a report of the rules that were executed into reportDir, identified by vessel id
        /// and frame number.
        /// </summary>
        void GenerateExecutedRulesReport(string reportDir, string vesselId, string frameNumber);

        /// <summary>
        /// Wrapper for current versions rule "interface assembly" that currently (weakly) relies on this project. This property
        /// is exposed to the runtime compiled assemblies, so the string concatenation and removal of the slashes is not needed in
        /// compiled task code as well. This wrapper wraps the assembly that defines the rule service instance (different
        /// rules version may come though different assembly names even for the rule (task) classes).
        /// </summary>
        IAssemblyWrapper RuleInterfacesAssembly { get; }

        /// <summary>
        /// Gets the current rule edition for the currently executed rule set.
        /// </summary>
        int CurrentRuleEdition { get; }

        /// <summary>
        /// Gets the execution context of the current task
        /// </summary>
        IExecutionContext TaskExecutionContext { get; }
    }

    #endregion

}
