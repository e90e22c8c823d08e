/*
 * Turns predicate trees into code in two ways. Compile emits IL through the emitter's ILGenerator
 * and leaves one boolean on the evaluation stack per predicate; BuildCode appends matching source
 * text to a StringBuilder. NewCompiler picks the compiler class from the predicate's runtime type,
 * and the And, Or and Not compilers call it again for each child, so the tree is walked
 * recursively down to atomic predicates, which delegate to their parsed expression. The And and Or
 * IL uses local variable 2 as scratch space, so the method being emitted must have that local.
 */
using System;
using System.Reflection.Emit;
using System.Text;

namespace GALDALOR.BRIX.Rules.CodeGen
{
  internal abstract class PredicateCompiler
  {
    # region Protected members
    /// <summary>
    /// The predicate being compiled; each subclass casts it to its own predicate type.
    /// </summary>
    protected Predicate _p;
    #endregion

    #region Protected methods
    protected PredicateCompiler(Predicate p)
    {
      _p = p;
    }

    protected internal abstract void Compile(CodeGenContext cgContext, IScope scope, IEmitter emitter);

    /// <summary>
    /// Builds code for a predicate.
    /// </summary> 
    protected internal virtual void BuildCode(CodeGenContext cgContext, IScope scope, IEmitter emitter,StringBuilder codeBuilder, StringBuilder precalcBuilder)
    {
      // Predicate comments go to precalcBuilder, not codeBuilder, so the text in codeBuilder stays
      // a single boolean expression.
      if (!String.IsNullOrEmpty(_p.Comment))
      {
        precalcBuilder.AppendFormat("\t\t/* {0} */\r\n", _p.Comment);
      }
    }

    #endregion Protected methods

    #region Static methods

    /// <summary>
    /// Creates a new predicate compiler of appropriate type for a
    /// given predicate
    /// </summary>
    /// <param name="p">The predicate to create a compiler for</param>
    /// <returns>A predicate compiler of the correct type for the given predicate</returns>
    public static PredicateCompiler NewCompiler(Predicate p)
    {
      PredicateCompiler predComp = null;
      // A predicate of none of the listed types yields null.
      if (p is AtomicPredicate)
      {
        predComp = new AtomicPredicateCompiler(p as AtomicPredicate);
      }
      else if (p is NamedPredicate)
      {
        predComp = new NamedPredicateCompiler(p as NamedPredicate);
      }
      else if (p is AndPredicate)
      {
        predComp = new AndPredicateCompiler(p as AndPredicate);
      }
      else if (p is NotPredicate)
      {
        predComp = new NotPredicateCompiler(p as NotPredicate);
      }
      else if (p is OrPredicate)
      {
        predComp = new OrPredicateCompiler(p as OrPredicate);
      }
      else if (p is ExistsPredicate)
      {
        predComp = new ExistsPredicateCompiler(p as ExistsPredicate);
      }
      else if (p is ForAllPredicate)
      {
        predComp = new ForAllPredicateCompiler(p as ForAllPredicate);
      }
      return predComp;
    }
    #endregion Static methods
  }

  internal class AtomicPredicateCompiler : PredicateCompiler
  {
    #region Protected methods
    protected internal AtomicPredicateCompiler(AtomicPredicate p)
      : base(p)
    {
    }

    protected internal override void Compile(CodeGenContext cgContext, IScope scope, IEmitter emitter)
    {
      AtomicPredicate predicate = _p as AtomicPredicate;
      IExpression exp = predicate.Expression;

      // Expression stays null until the predicate text has been parsed, so compiling requires a
      // parsed predicate.
      if (exp == null)
      {
        throw new ApplicationException("Atomic predicate has not been parsed: " + predicate.ExpressionString);
      }
      exp.Compile(scope, emitter);

      // The type is checked after the IL is emitted, so a non-boolean expression throws with its
      // code already written to the ILGenerator.
      Type expType = exp.ComputeType(scope);
      if (!expType.Equals(typeof(bool)))
      {
        string expString = exp.Expression;
        string msg = "Non-boolean expressions can not be used in atomic predicates: " + expString;
        throw new ApplicationException(msg);
      }
    }

    protected internal override void BuildCode(CodeGenContext cgContext, IScope scope, IEmitter emitter, StringBuilder codeBuilder, StringBuilder precalcBuilder)
    {
      AtomicPredicate predicate = _p as AtomicPredicate;
      // The cast also gives null for an expression that cannot build source code, and that case
      // reports the same not-parsed error.
      ICodeExpression exp = predicate.Expression as ICodeExpression;

      if (exp == null)
      {
        throw new ApplicationException("Atomic predicate has not been parsed: " + predicate.ExpressionString);
      }
      // The comment is written before the expression text.
      base.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);
      exp.BuildCode(scope, emitter, codeBuilder);
    }

    #endregion Protected methods
  }

  internal class AndPredicateCompiler : PredicateCompiler
  {

    #region Protected methods
    protected internal AndPredicateCompiler(AndPredicate p)
      : base(p)
    {
    }

    /// <summary>
    /// Short-circuits. Each child result except the last is stored in local 2, reloaded and tested,
    /// and a false value jumps to quitAnd, where local 2 is loaded. Tracing A &amp;&amp; B: if A is
    /// false the branch is taken with false in local 2. Otherwise B is compiled, stored after the
    /// loop and loaded at quitAnd, so the result is B. Either way one value is left.
    /// </summary>
    protected internal override void Compile(CodeGenContext cgContext, IScope scope, IEmitter emitter)
    {
      // Generate an IL-code check for the AND operator
      Predicate firstSubPredicate = _p.ChildPredicates[0] as Predicate;
      Label quitAnd = emitter.ILGenerator.DefineLabel();
      Label endAnd = emitter.ILGenerator.DefineLabel();

      PredicateCompiler pc = PredicateCompiler.NewCompiler(firstSubPredicate);
      pc.Compile(cgContext, scope, emitter);

      // Loop over children, but note that the first one has already been done above
      for (int i = 1; i < _p.ChildPredicates.Count; i++)
      {
        // Storing and reloading keeps a copy in local 2 for the quitAnd path while Brfalse
        // consumes the reloaded value. Pop(1) records that the child's value has left the stack.
        emitter.ILGenerator.Emit(OpCodes.Stloc_2);
        emitter.ILGenerator.Emit(OpCodes.Ldloc_2);
        emitter.ILGenerator.Emit(OpCodes.Brfalse, quitAnd);
        emitter.Pop(1);

        firstSubPredicate = _p.ChildPredicates[i] as Predicate;
        pc = PredicateCompiler.NewCompiler(firstSubPredicate);
        pc.Compile(cgContext, scope, emitter);
      }

      // The last child's value is stored too, so both the fall-through path and the branch reach
      // quitAnd with an empty stack and the result in local 2.
      emitter.ILGenerator.Emit(OpCodes.Stloc_2);
      emitter.Pop(1);

      emitter.ILGenerator.MarkLabel(quitAnd);
      // One push for the whole AND, because its result replaces the children's values on the
      // stack.
      emitter.ILGenerator.Emit(OpCodes.Ldloc_2);
      emitter.Push(1);

      emitter.ILGenerator.MarkLabel(endAnd);

    }

    protected internal override void BuildCode(CodeGenContext cgContext, IScope scope, IEmitter emitter, StringBuilder codeBuilder, StringBuilder precalcBuilder)
    {
      base.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);
      AndPredicate pred = _p as AndPredicate;
      // Text shape for children A and B: an opening parenthesis and newline, each child preceded
      // by tabs, "&&" on its own line between children, and a closing parenthesis. A single child
      // gets no operator.
      codeBuilder.Append("(\r\n\t");
      int i = 1;
      int ant = pred.ChildPredicates.Count;
      // The count check comes after the opening parenthesis is appended, so a failing call leaves
      // that parenthesis in codeBuilder.
      if (ant < 1)
      {
        throw new ApplicationException(String.Format("Unable to generate code for AND predicate {0}. The predicate has no children.", pred.PredicateText));
      }
      foreach (IPredicate subPred in pred.ChildPredicates)
      {
        PredicateCompiler pc = PredicateCompiler.NewCompiler(subPred as Predicate);
        // Quantified children (exists and forall) cannot be written as source and stop generation
        // with NotImplementedException.
        if (subPred is QuantificationPredicate)
        {
          // This exception occurs deep down in a quantification expression. Supporting this will require a fundamentally different way of doing the code generation.
          throw new NotImplementedException("C# code generation for exists and forall predicates not yet supported");
        }
        codeBuilder.Append("\t");
        pc.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);
        // i counts children from 1, so the operator follows every child except the last.
        if (i < ant)
        {
          codeBuilder.AppendLine("\r\n\t&& ");
        }
        i++;
      }
      codeBuilder.Append(")");
    }

    #endregion Protected methods
  }

  internal class OrPredicateCompiler : PredicateCompiler
  {

    #region Protected methods
    protected internal OrPredicateCompiler(OrPredicate p)
      : base(p)
    {
    }

    /// <summary>
    /// Mirrors the AND code but uses Brtrue: the first true child jumps to quitOr with true in
    /// local 2. If no child is true, the last child's value is stored and loaded. For A || B with A
    /// true, B is never evaluated.
    /// </summary>
    protected internal override void Compile(CodeGenContext cgContext, IScope scope, IEmitter emitter)
    {
      // Generate an IL-code check for the OR operator
      Predicate firstSubPredicate = _p.ChildPredicates[0] as Predicate;
      PredicateCompiler pc = PredicateCompiler.NewCompiler(firstSubPredicate);
      Label quitOr = emitter.ILGenerator.DefineLabel();

      pc.Compile(cgContext, scope, emitter);

      // Loop over children, but note that the first has already been done
      for (int i = 1; i < _p.ChildPredicates.Count; i++)
      {
        // Same store, reload and branch pattern as the AND case; the branch consumes the reloaded
        // copy.
        emitter.ILGenerator.Emit(OpCodes.Stloc_2);
        emitter.ILGenerator.Emit(OpCodes.Ldloc_2);
        emitter.ILGenerator.Emit(OpCodes.Brtrue, quitOr);
        emitter.Pop(1);

        firstSubPredicate = _p.ChildPredicates[i] as Predicate;
        pc = PredicateCompiler.NewCompiler(firstSubPredicate);
        pc.Compile(cgContext, scope, emitter);
      }

      emitter.ILGenerator.Emit(OpCodes.Stloc_2);
      emitter.Pop(1);

      // Both paths arrive with an empty stack and the result in local 2, so loading it leaves the
      // single OR result.
      emitter.ILGenerator.MarkLabel(quitOr);
      emitter.ILGenerator.Emit(OpCodes.Ldloc_2);
      emitter.Push(1);

    }

    protected internal override void BuildCode(CodeGenContext cgContext, IScope scope, IEmitter emitter, StringBuilder codeBuilder, StringBuilder precalcBuilder)
    {
      base.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);
      OrPredicate pred = _p as OrPredicate;
      // Same layout as the AND text, with || on its own line between children.
      codeBuilder.Append("(\r\n\t");
      int i = 1;
      int ant = pred.ChildPredicates.Count;
      if (ant < 1)
      {
        throw new ApplicationException(String.Format("Unable to generate code for OR predicate {0}. The predicate has no children.", pred.PredicateText));
      }
      foreach (IPredicate subPred in pred.ChildPredicates)
      {
        PredicateCompiler pc = PredicateCompiler.NewCompiler(subPred as Predicate);
        if (subPred is QuantificationPredicate)
        {
          // This exception occurs deep down in a quantification expression. Supporting this will require a fundamentally different way of doing the code generation.
          throw new NotImplementedException("C# code generation for exists and forall predicates not yet supported");
        }
        codeBuilder.Append("\t");
        pc.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);
        if (i < ant)
        {
          codeBuilder.AppendLine("\r\n\t\t||");
        }
        i++;
      }
      codeBuilder.Append(")");
    }
    #endregion Protected methods
  }

  internal class NotPredicateCompiler : PredicateCompiler
  {
    #region Protected methods
    protected internal NotPredicateCompiler(NotPredicate p)
      : base(p)
    {
    }

    protected internal override void Compile(CodeGenContext cgContext, IScope scope, IEmitter emitter)
    {
      // Only the first child is used. A null first child, or one that is not a Predicate, throws.
      Predicate subPred = _p.ChildPredicates[0] as Predicate;
      if (subPred == null)
      {
        throw new ApplicationException("Uninitialized not predicate: The predicate does not have a child");
      }

      PredicateCompiler pc = PredicateCompiler.NewCompiler(subPred);
      pc.Compile(cgContext, scope, emitter);

      // Xor with 1 flips a 0/1 boolean, so 1 gives 0 and 0 gives 1. The stack count is unchanged
      // because one value replaces another.
      emitter.ILGenerator.Emit(OpCodes.Ldc_I4_1);    //..., subPred.Val, 1
      emitter.ILGenerator.Emit(OpCodes.Xor);         //..., ~subPred.Val
    }

    protected internal override void BuildCode(CodeGenContext cgContext, IScope scope, IEmitter emitter, StringBuilder codeBuilder, StringBuilder precalcBuilder)
    {
      base.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);
      Predicate subPred = _p.ChildPredicates[0] as Predicate;
      if (subPred == null)
      {
        throw new ApplicationException("Uninitialized not predicate: The predicate does not have a child");
      }

      PredicateCompiler pc = PredicateCompiler.NewCompiler(subPred);

      // The operator text comes from the emitter's ICodeGenerator, so BuildCode needs an emitter
      // whose CodeGenerator is set.
      string notOperatorString = emitter.CodeGenerator.Operator(OperatorChoice.LogicalNot);
      if (subPred is QuantificationPredicate)
      {
        // This exception occurs deep down in a quantification expression. Supporting this will require a fundamentally different way of doing the code generation.
        throw new NotImplementedException("C# code generation for exists and forall predicates not yet supported");
      }
      // Produces the operator followed by the child in parentheses, for example !(A) when the code
      // generator returns "!".
      codeBuilder.Append(notOperatorString);
      codeBuilder.Append("(");
      pc.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);
      codeBuilder.Append(")");
    }

    #endregion Protected methods
  }
}
