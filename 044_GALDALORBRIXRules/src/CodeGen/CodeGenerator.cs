using System;
using System.Diagnostics;

namespace GALDALOR.BRIX.Rules.CodeGen
{

  /// <summary>
  /// Base class of the rulebase code generators
  /// </summary>
  public abstract class CodeGenerator
  {
    /// <summary>
    /// Level "0" starts tracing off until configuration raises it.
    /// </summary>
    private static System.Diagnostics.TraceSwitch _traceSwitch = new System.Diagnostics.TraceSwitch("GALDALOR.BRIX.Rules.CodeGenerator", "Rules Code generation switch", "0");

    protected CodeGenerator()
    {
    }

    public static System.Diagnostics.TraceSwitch TraceSwitch
    {
      get { return _traceSwitch; }
    }

    public abstract CodeGenContext CodeGenContext
    {
      get;
      set;
    }

    protected abstract CodeGenContext NewContext();

    protected abstract RulebaseClassBuilder NewClassBuilder();

    /// <summary>
    /// Generates code for all rulebases held by a rulebase manager
    /// </summary>
    /// <param name="rulebaseManager">The rulebase manager holding the rulebases</param>
    public void Generate(RulebaseManager rulebaseManager)
    {
      bool valid = rulebaseManager.ValidateAllRulebases(false);
      if (!valid)
      {
        throw new ApplicationException("Unable to generate code due to rulebase validation error. Check the log for details.");
      }

      RulebaseClassBuilder classBuilder = NewClassBuilder();
      classBuilder.RulebaseManager = rulebaseManager;
      // Members of every rulebase are generated before any bodies, so bodies can refer to members
      // from other rulebases.
      foreach (Rulebase rulebase in rulebaseManager.Rulebases.Values)
      {
        classBuilder.GenerateMembers(this.CodeGenContext, rulebase);
      }
      // Complete runs last, after all members and bodies exist.
      classBuilder.Generate(this.CodeGenContext, rulebaseManager);
      classBuilder.Complete(this.CodeGenContext);
    }

    /// <summary>
    /// Generates code for a single rulebase
    /// </summary>
    /// <param name="rulebase">The rulebase to generate code for</param>
    public void Generate(Rulebase rulebase)
    {
      bool valid = RulebaseValidator.ValidateRulebase(rulebase);
      if (!valid)
      {
        throw new ApplicationException("Unable to generate code due to rulebase validation error. Check the log for details.");
      }

      RulebaseClassBuilder classBuilder = NewClassBuilder();
      // Same order as for a manager: members, then bodies, then completion.
      classBuilder.GenerateMembers(this.CodeGenContext, rulebase);
      classBuilder.Generate(this.CodeGenContext, rulebase);
      classBuilder.Complete(this.CodeGenContext);
    }
  }
}
