/*
 * Carries what an expression or predicate compiler needs to produce code: either an ILGenerator
 * with its TypeBuilder for IL, or an ICodeGenerator for source text, as selected by
 * CurrentEmitterType. It also counts how many values the emitted IL leaves on the evaluation
 * stack. Compilers call Push and Pop alongside the IL they emit so that the count follows the real
 * stack and a mismatch shows up as an exception.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Runtime;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.CodeGen
{

  /// <summary>
  /// An emitter of CLR IL code
  /// </summary>
  internal class Emitter : IEmitter
  {
		private TypeBuilder _typeBuilder;
    private ILGenerator _ilGenerator;
    private ICodeGenerator _codeGenerator;  // Only used when _emitter = .CodeGenerator

    private EmitterType _emitter;
    private MethodAttributes _methodAttributes;
    private int _stackCounter;

		/// <summary>
		/// Sets neither a TypeBuilder nor an ILGenerator; callers assign them through the
		/// properties before emitting IL.
		/// </summary>
		public Emitter(MethodAttributes methodAttribs)
		{
			_ilGenerator = null;
			_codeGenerator = null;
			_emitter = EmitterType.MSIL;
			_methodAttributes = methodAttribs;
			_stackCounter = 0;
		}

    public Emitter(TypeBuilder typeBuilder, ILGenerator ilGenerator, MethodAttributes methodAttribs)
    {
			_typeBuilder = typeBuilder;
      _ilGenerator = ilGenerator;
      _codeGenerator = null;
      _emitter = EmitterType.MSIL;
      _methodAttributes = methodAttribs;
      _stackCounter = 0;
    }

    /// <summary>
    /// MethodAttributes stays at its default value with this constructor.
    /// </summary>
    public Emitter(ICodeGenerator codeGenerator)
    {
			_typeBuilder = null;
      _ilGenerator = null;
      _codeGenerator = codeGenerator;
      _emitter = EmitterType.CodeGenerator;
      _stackCounter = 0;
    }

		public TypeBuilder TypeBuilder
		{
			get { return _typeBuilder; }
      set { _typeBuilder = value; }
		}


    public ILGenerator ILGenerator
    {
      get { return _ilGenerator; }
      set { _ilGenerator = value; }
    }

    public ICodeGenerator CodeGenerator
    {
      get { return _codeGenerator; }
    }

    public EmitterType CurrentEmitterType
    {
      get { return _emitter; }
      set { _emitter = value; }
    }

		public MethodAttributes MethodAttributes
		{
			get { return _methodAttributes; }
		}

    public int StackCounter
    {
      get { return _stackCounter; }
    }

    /// <summary>
    /// Returns the new count; pushing zero leaves it unchanged.
    /// </summary>
    public int Push(int nItems)
    {
      if (nItems < 0)
      {
        throw new ApplicationException("Can only push a non-negative amount of items to the stack");
      }
      _stackCounter += nItems;
      return _stackCounter;
    }

    public int Pop(int nItems)
    {
      if (nItems < 0)
      {
        throw new ApplicationException("Can only pop a non-negative amount of items from the stack");
      }
      // Underflow means the compilers' Push and Pop calls disagree with the IL they emitted. For
      // example, a count of 1 and Pop(2) gives -1, which throws and leaves the count at 1.
      int nLeft = _stackCounter - nItems;
      if (nLeft < 0)
      {
        throw new ApplicationException(
          "Stack count error: Unable to pop " +
          nItems.ToString() +
          " from the stack. Stack count=" +
          _stackCounter.ToString() +
          ". The generated code is invalid, and the reson is probably a compiler error. Report the problem to Example Vendor Support together with a complete stack trace");
      }
      _stackCounter = nLeft;
      return _stackCounter;
    }
  }

}
