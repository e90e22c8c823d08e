/*
 * Interprets, compiles to IL, predicts the type of, and re-renders as text a two-operand
 * expression node taken from a parse tree. The operands are not stored on the node. They are the
 * Element user objects of the node's child tokens: child 0 is the left side and child 2 the right,
 * except for the operator-less Implicit form, where the right side sits at child 1. When
 * interpreting, the left and right values are computed first, and the static helpers then widen
 * boxed numbers or look up op_* operator methods by reflection. When compiling, both operand types
 * are resolved, the coercion helper pushes both operands already converted to one shared type, and
 * then the operator's opcode or method call is emitted.
 */
using System;
using System.Reflection;
using System.Text;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.BRIX.Rules.Expressions
{
	/// <summary>
	/// The operator kind in _operator selects the behavior of every method below, while the
	/// operands are re-read from Token's children on each call, so the node stays tied to the
	/// parse-tree node it was built from.
	/// </summary>
	public class BinaryOperatorElement : PredicateElement
	{
		#region Private fields

		/// <summary>
		/// Set once by the constructor; Evaluate, Compile and ComputeType switch on it and throw
		/// "Unknown operator used" for a kind they do not handle, while BuildCode hands unlisted
		/// kinds to the base class.
		/// </summary>
		private BinaryOperator _operator;

		#endregion

		#region Constructor(s)

		/// <summary>
		/// The token must be a nonterminal whose children carry Element user objects, because every
		/// method below casts Token to NonterminalToken and indexes its children to find the
		/// operands.
		/// </summary>
		internal BinaryOperatorElement(Token token, BinaryOperator op) : base(token)
		{
			_operator = op;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Read-only view of the operator kind for code in the same assembly; there is no setter,
		/// so the kind cannot change after construction.
		/// </summary>
		internal BinaryOperator Operator
		{
			get { return _operator; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Writes the expression back as text into input: the left operand, a space, the operator
		/// token's text and a space, then the right operand. For a + b this yields "a + b"; for
		/// Implicit, where child 1 is already the right operand, it yields "a b".
		/// </summary>
		internal override void EvaluateLiteral(IContext context, ref StringBuilder input)
		{
			var token = Token as NonterminalToken;

			// Implicit nodes have no operator token between the operands, so the right operand is
			// at child 1 instead of child 2.
			int whichToken = _operator == BinaryOperator.Implicit ? 1 : 2;

			var e1 = token.Tokens[0].UserObject as Element;
			var e2 = token.Tokens[whichToken].UserObject as Element;

			e1.EvaluateLiteral(context, ref input);
			input.Append(" ");

			if (_operator != BinaryOperator.Implicit)
			{
				var tt = token.Tokens[1] as TerminalToken;
				// When child 1 is not a terminal token no operator text is written, but the
				// trailing space is still appended.
				if (tt != null) input.Append(tt.Text);
				input.Append(" ");
			}

			e2.EvaluateLiteral(context, ref input);
		}

		/// <summary>
		/// Same layout as EvaluateLiteral, but the operands come from GetSubElement and the text
		/// goes to the ScriptBuilder.
		/// </summary>
		public override void ToScript(ScriptBuilder scriptBuilder)
		{
			var token = Token as NonterminalToken;

			int whichToken = _operator == BinaryOperator.Implicit ? 1 : 2;

			var e1 = GetSubElement(0);
			var e2 = GetSubElement(whichToken);

			e1.ToScript(scriptBuilder);
			scriptBuilder.Append(" ");

			if (_operator != BinaryOperator.Implicit)
			{
				var tt = token.Tokens[1] as TerminalToken;
				if (tt != null) scriptBuilder.Append(tt.Text);
				scriptBuilder.Append(" ");
			}

			e2.ToScript(scriptBuilder);
		}

		/// <summary>
		/// Interprets the node on boxed values. Both operands are evaluated with the same context
		/// and input, and the helper for the operator combines the results. And and Or receive the
		/// operand elements instead, so they decide for themselves whether the right side runs.
		/// </summary>
		public override object Evaluate(IContext context, object input)
		{
			object retObj = null;
			var token = Token as NonterminalToken;

			object v1 = null;
			object v2 = null;

			int whichToken = _operator == BinaryOperator.Implicit ? 1 : 2;

			var e1 = token.Tokens[0].UserObject as Element;
			var e2 = token.Tokens[whichToken].UserObject as Element;

			// In this branch the left element is evaluated before the right, so any side effects
			// of the operands happen in that order.
			if (_operator != BinaryOperator.And && _operator != BinaryOperator.Or)
			{
				// and/or operators are special since  they don't evaluate both sides
				v1 = e1.Evaluate(context, input);
				v2 = e2.Evaluate(context, input);
			}

			switch (_operator)
			{
				case BinaryOperator.Plus:
					retObj = _Plus(v1, v2);
					break;
				case BinaryOperator.Minus:
					retObj = _Diff(v1, v2);
					break;
				case BinaryOperator.Times:
				// A right operand written straight after the left with no operator between them is
				// multiplied, exactly like Times.
				case BinaryOperator.Implicit:
					retObj = _Times(v1, v2);
					break;
				case BinaryOperator.Division:
					retObj = _Div(v1, v2);
					break;
				case BinaryOperator.Power:
					retObj = _Power(v1, v2);
					break;
				case BinaryOperator.Mod:
					retObj = _Mod(v1, v2);
					break;

				// Comparison operators
				case BinaryOperator.GT:
					retObj = _GT(v1, v2);
					break;
				case BinaryOperator.GE:
					retObj = _GE(v1, v2);
					break;
				case BinaryOperator.LT:
					retObj = _LT(v1, v2);
					break;
				case BinaryOperator.LE:
					retObj = _LE(v1, v2);
					break;
				case BinaryOperator.Eq:
					retObj = _EQ(v1, v2);
					break;
				case BinaryOperator.NEq:
					retObj = _NEQ(v1, v2);
					break;

				// Logical operators
				case BinaryOperator.And:
					retObj = _And(e1, e2, context);
					break;
				case BinaryOperator.Or:
					retObj = _Or(e1, e2, context);
					break;
				case BinaryOperator.Like:
					// Like treats the right operand's string form as a .NET regular expression and
					// succeeds if it matches anywhere in the left operand's string form; Match is
					// unanchored, so "abc" like "b" is true.
					retObj = new Regex(Convert.ToString(v2)).Match(Convert.ToString(v1)).Success;
					break;
				default:
					const string msg = "Unknown operator used";
					throw new ApplicationException(msg);
			}
			return retObj;
		}

		/// <summary>
		/// Emits IL that leaves the operator's result on the evaluation stack. Both operand types
		/// are resolved first, because every branch chooses its conversions and opcodes from them.
		/// An unresolvable type is logged and then reported as a ScriptException carrying that
		/// operand's line and column.
		/// </summary>
		public override void Compile(IScope scope, IEmitter emitter)
		{
			ILGenerator ilgen = emitter.ILGenerator;
			var node = Token as NonterminalToken;

			var lhs = node.Tokens[0].UserObject as Element;
			var rhs = node.Tokens[2].UserObject as Element;

			Type lhType = lhs.ComputeType(scope, null);

			if (lhType == null)
			{
				string msg = string.Format("Unable to resolve the type returned by the expression {0}. This error might be caused by an undeclared variable. Line {1}, column {2}", lhs.Expression, lhs.LineNo, lhs.ColumnNo);
				LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
				throw new ScriptException(msg, lhs.LineNo, lhs.ColumnNo);
			}

			// The right type is resolved only after the left one succeeded, so when both operands
			// are unresolvable the error names the left one.
			Type rhType = rhs.ComputeType(scope, null);

			if (rhType == null)
			{
				string msg = string.Format("Unable to resolve the type returned by the expression {0}. This error might be caused by an undeclared variable. Line {1}, column {2}", rhs.Expression, rhs.LineNo, rhs.ColumnNo);
				LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
				throw new ScriptException(msg, rhs.LineNo, rhs.ColumnNo);
			}

			switch (_operator)
			{
				// Math operators
				case BinaryOperator.Plus:
					// A string on the left turns + into concatenation whatever the right type is;
					// a string only on the right goes through arithmetic coercion instead.
					if (lhType.Equals(typeof(string)))
					{
						// is a string concat operation
						_CompileStringConcat(scope, emitter, lhs, rhs, rhType);
					}
					else
					{
						_CompilePlus(scope, emitter, lhType, rhType, lhs, rhs);
					}
					break;
				case BinaryOperator.Minus:
					_CompileMinus(scope, emitter, lhType, rhType, lhs, rhs);
					break;
				case BinaryOperator.Times:
					_CompileMult(scope, emitter, lhType, rhType, lhs, rhs);
					break;
				case BinaryOperator.Division:
					_CompileDiv(scope, emitter, lhType, rhType, lhs, rhs);
					break;
				case BinaryOperator.Power:
					// Math.Pow takes only doubles, so each operand gets conv.r8 right after it is
					// pushed, while it is on top of the stack, which keeps the left value below
					// the right one.
					if ( _IsNumericType(lhType) && _IsNumericType(rhType) )
					{
						lhs.Compile(scope, emitter);
						if (!lhType.Equals(typeof(double)))
						{
							ilgen.Emit(OpCodes.Conv_R8);
						}
						rhs.Compile(scope, emitter);
						if ( !rhType.Equals(typeof(double)))
						{
							ilgen.Emit(OpCodes.Conv_R8);
						}

						Type mathType = typeof(Math);
						MethodInfo mi = mathType.GetMethod("Pow", BindingFlags.Public | BindingFlags.Static);

						ilgen.Emit(OpCodes.Call, mi);

						// The double from Pow is narrowed to the type ComputeType predicts. For 2
						// ^ 3 with two ints, Pow gives 8.0, Round keeps 8.0 and conv.i4 leaves the
						// int 8. A float result gets conv.r4, and any other type leaves the double
						// from Pow on the stack.
						Type powType = _ComputeBinaryArithmeticTypeCoercion(scope, lhType, rhType, lhs, rhs, null);
						if (powType.Equals(typeof(int)) || powType.Equals(typeof(long)))
						{
							ilgen.Emit(OpCodes.Call, mathType.GetMethod("Round", new Type[] { typeof(double) }));
							ilgen.Emit(powType.Equals(typeof(int)) ? OpCodes.Conv_I4 : OpCodes.Conv_I8);
						}
						else if (powType.Equals(typeof(float)))
						{
							ilgen.Emit(OpCodes.Conv_R4);
						}
					}
					else
					{
						throw new ApplicationException("Non-numeric argument in power operation.");
					}
					break;
				case BinaryOperator.Mod:
					// The IL path has no % support, so a script using it fails at compile time
					// even though Evaluate can compute it.
					throw new ApplicationException("Not implemented: % operator");

				// Comparison operators
				case BinaryOperator.GT:
					{
						// Operands of different types go through the coercion helper so both stack
						// values share one type; operands of the same type are pushed unchanged.
						if (!lhType.Equals(rhType))
						{
							_EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);
						}
						else
						{
							lhs.Compile(scope, emitter);
							rhs.Compile(scope, emitter);
						}
						// cgt cannot compare strings, so String.Compare reduces them to an int and
						// a pushed 0 makes the following cgt test Compare(a, b) > 0. For "b"
						// against "a", Compare returns a positive number and cgt yields 1.
						if (lhType.Equals(typeof(string)) && rhType.Equals(typeof(string)))
						{
							var stringType = typeof(string);
							var compareMethod = stringType.GetMethod("Compare", new Type[] { typeof(string), typeof(string) });
							ilgen.EmitCall(OpCodes.Call, compareMethod, null);
							ilgen.Emit(OpCodes.Ldc_I4_0);
						}

						ilgen.Emit(OpCodes.Cgt);
						break;
					}
				case BinaryOperator.GE:
					{
						if (!lhType.Equals(rhType))
						{
							_EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);
						}
						else
						{
							lhs.Compile(scope, emitter);
							rhs.Compile(scope, emitter);
						}
						if (lhType.Equals(typeof(string)) && rhType.Equals(typeof(string)))
						{
							var stringType = typeof(string);
							var compareMethod = stringType.GetMethod("Compare", new Type[] { typeof(string), typeof(string) });
							ilgen.EmitCall(OpCodes.Call, compareMethod, null);
							ilgen.Emit(OpCodes.Ldc_I4_0);
						}
						// IL has no single greater-or-equal opcode, so clt is inverted with xor 1:
						// for 3 >= 3, clt gives 0 and 0 xor 1 gives 1.
						ilgen.Emit(OpCodes.Clt);
						ilgen.Emit(OpCodes.Ldc_I4_1);
						ilgen.Emit(OpCodes.Xor);
						break;
					}
				case BinaryOperator.LT:
					{
						if (!lhType.Equals(rhType))
						{
							_EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);
						}
						else
						{
							lhs.Compile(scope, emitter);
							rhs.Compile(scope, emitter);
						}
						if (lhType.Equals(typeof(string)) && rhType.Equals(typeof(string)))
						{
							var stringType = typeof(string);
							var compareMethod = stringType.GetMethod("Compare", new Type[] { typeof(string), typeof(string) });
							ilgen.EmitCall(OpCodes.Call, compareMethod, null);
							ilgen.Emit(OpCodes.Ldc_I4_0);
						}

						// Same pattern as GT with clt, which yields 1 only when the left value is
						// smaller; strings are first reduced to Compare(a, b) against 0.
						ilgen.Emit(OpCodes.Clt);
						break;
					}
				case BinaryOperator.LE:
					{
						if (!lhType.Equals(rhType))
						{
							_EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);
						}
						else
						{
							lhs.Compile(scope, emitter);
							rhs.Compile(scope, emitter);
						}
						if (lhType.Equals(typeof(string)) && rhType.Equals(typeof(string)))
						{
							var stringType = typeof(string);
							var compareMethod = stringType.GetMethod("Compare", new Type[] { typeof(string), typeof(string) });
							ilgen.EmitCall(OpCodes.Call, compareMethod, null);
							ilgen.Emit(OpCodes.Ldc_I4_0);
						}

						// Less-or-equal is computed as not-greater: for 2 <= 5, cgt gives 0 and
						// the xor turns it into 1.
						ilgen.Emit(OpCodes.Cgt);
						ilgen.Emit(OpCodes.Ldc_I4_1);
						ilgen.Emit(OpCodes.Xor);
						break;
					}
				case BinaryOperator.Eq:
					{
						if (!lhType.Equals(rhType))
						{
							_EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);
						}
						else
						{
							lhs.Compile(scope, emitter);
							rhs.Compile(scope, emitter);
						}
						// Strings compare by value through String.op_Equality. ceq on two string
						// references would only test whether they are the same object.
						if (lhType.Equals(typeof(string)) && rhType.Equals(typeof(string)))
						{
							var stringType = typeof(string);
							var compareMethod = stringType.GetMethod("op_Equality");
							ilgen.EmitCall(OpCodes.Call, compareMethod, null);
						}
						else
						{
							ilgen.Emit(OpCodes.Ceq);
						}
						break;
					}
				case BinaryOperator.NEq:
					{
						if (!lhType.Equals(rhType))
						{
							_EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);
						}
						else
						{
							lhs.Compile(scope, emitter);
							rhs.Compile(scope, emitter);
						}
						if (lhType.Equals(typeof(string)) && rhType.Equals(typeof(string)))
						{
							var stringType = typeof(string);
							var compareMethod = stringType.GetMethod("op_Equality");
							ilgen.EmitCall(OpCodes.Call, compareMethod, null);
						}
						else
						{
							ilgen.Emit(OpCodes.Ceq);
						}
						// Flips the equality result, 1 to 0 and 0 to 1, which turns Eq's code into
						// inequality.
						ilgen.Emit(OpCodes.Ldc_I4_1);
						ilgen.Emit(OpCodes.Xor);
						break;
					}
				// ComputeType, this method and Evaluate all accept Like.
				case BinaryOperator.Like:
					{
						// Like does its own pushing and string conversion, so the comparison
						// coercion used above is not applied to it.
						_CompileLikeOp(scope, emitter, lhType, rhType, lhs, rhs);

						break;
					}
				// Logical operators
				case BinaryOperator.And:
					// The operand types are passed but not consulted; the emitted code treats both
					// values as booleans.
					_CompileAndOp(scope, emitter, lhType, rhType, lhs, rhs);
					break;
				case BinaryOperator.Or:
					_CompileOrOp(scope, emitter, lhType, rhType, lhs, rhs);
					break;
				default:
					{
						const string msg = "Unknown operator used";
						throw new ApplicationException(msg);
					}
			}
			// Pop the last value from the stack since operators are usually part of a terse statement such as:
			// statement1<nl>statement2<nl>statement3<nl>.
			// Usually, each statement leaves something on the stack; however, technically, the last one does not actually need to!
			emitter.Pop(1);
		}

		/// <summary>
		/// Generates source text instead of IL. Every operator except Power is handled by the base
		/// implementation. For Power, each operand is rendered into its own builder first, so the
		/// code generator receives both pieces of text and can place them inside its power
		/// construct.
		/// </summary>
		public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
		{
			var node = Token as NonterminalToken;
			var lhs = node.Tokens[0].UserObject as Element;
			var rhs = node.Tokens[2].UserObject as Element;

			switch (_operator)
			{
				// Math operators
				case BinaryOperator.Plus:
				case BinaryOperator.Minus:
				case BinaryOperator.Times:
				case BinaryOperator.Division:
				case BinaryOperator.Mod:

				// Comparison operators
				case BinaryOperator.GT:
				case BinaryOperator.GE:
				case BinaryOperator.LT:
				case BinaryOperator.LE:
				case BinaryOperator.Eq:
				case BinaryOperator.NEq:
				case BinaryOperator.Like:

				// Logical operators
				case BinaryOperator.And:
				case BinaryOperator.Or:
				default:
					base.BuildCode(scope, emitter, codeBuilder);
					break;
				case BinaryOperator.Power:
					{
						StringBuilder sb1 = new StringBuilder();
						lhs.BuildCode(scope, emitter, sb1);
						StringBuilder sb2 = new StringBuilder();
						rhs.BuildCode(scope, emitter, sb2);
						emitter.CodeGenerator.EmitPowerOperation(codeBuilder, sb1.ToString(), sb2.ToString());
						break;
					}
			}
		}

		/// <summary>
		/// Predicts the result type without emitting anything; Compile's Power branch relies on it
		/// to choose the narrowing conversion. Operand types come from children 0 and 2, and
		/// inputType is not used.
		/// </summary>
		public override Type ComputeType(IScope scope, Type inputType)
		{
			Type retType = null;
			var node = Token as NonterminalToken;
			var lhs = node.Tokens[0].UserObject as Element;
			var rhs = node.Tokens[2].UserObject as Element;

			Type lhType = lhs.ComputeType(scope, null);
			Type rhType = rhs.ComputeType(scope, null);

			switch (_operator)
			{
				// Math operators
				case BinaryOperator.Plus:
					if (lhType.Equals(typeof(string)))
					{
						retType = typeof(string);
					}
					else
					{
						// Passing the operator method name lets a user-defined op_Addition on
						// either operand type decide the result type before the numeric ranking is
						// applied.
						retType = _ComputeBinaryArithmeticTypeCoercion(scope, lhType, rhType, lhs, rhs, "op_Addition");
					}
					break;
				case BinaryOperator.Minus:
					retType = _ComputeBinaryArithmeticTypeCoercion(scope, lhType, rhType, lhs, rhs, "op_Subtraction");
					break;
				case BinaryOperator.Times:
					retType = _ComputeBinaryArithmeticTypeCoercion(scope, lhType, rhType, lhs, rhs, "op_Multiply");
					break;
				case BinaryOperator.Division:
					retType = _ComputeBinaryArithmeticTypeCoercion(scope, lhType, rhType, lhs, rhs, "op_Division");
					break;
				case BinaryOperator.Power:
					// Power has no operator method to look up, so only the numeric ranking
					// applies; int ^ int predicts int, int ^ double predicts double.
					retType = _ComputeBinaryArithmeticTypeCoercion(scope, lhType, rhType, lhs, rhs, null);
					break;
				case BinaryOperator.Mod:
					throw new ApplicationException("Not implemented: % operator");

				// Comparison operators
				case BinaryOperator.GT:
					// All comparisons, Like and the logical operators yield bool whatever the
					// operand types are.
					retType = typeof(bool);
					break;

				case BinaryOperator.GE:
					retType = typeof(bool);
					break;

				case BinaryOperator.LT:
					retType = typeof(bool);
					break;

				case BinaryOperator.LE:
					retType = typeof(bool);
					break;

				case BinaryOperator.Eq:
					retType = typeof(bool);
					break;
				case BinaryOperator.Like:
					retType = typeof(bool);
					break;

				case BinaryOperator.NEq:
					retType = typeof(bool);
					break;

				case BinaryOperator.Or:
					retType = typeof(bool);
					break;

				case BinaryOperator.And:
					retType = typeof(bool);
					break;

				default:
					const string msg = "Unknown operator used";
					throw new ApplicationException(msg);
			}

			return retType;
		}

		/// <summary>
		/// Determines the common type of two operands. A named operator method found on the left
		/// type, and failing that on the right, wins with its return type. Otherwise by-ref types
		/// are reduced to their element types and the numeric ranking applies: decimal, then
		/// double, with float also mapping to double, then long, then int. So int with long gives
		/// long, short with byte gives int, float with int gives double.
		/// </summary>
		static protected Type _ComputeBinaryArithmeticTypeCoercion(IScope scope, Type lhType, Type rhType, Element lhs, Element rhs, string operatorName)
		{
			Type retType = null;
			var operatorTypes = new Type[] { lhType, rhType };

			if (!string.IsNullOrEmpty(operatorName))
			{
				// The lookup asks for a public method with this name whose parameters fit the pair
				// (lhType, rhType), searching the left type first.
				var operatorMethod = lhType.GetMethod(operatorName, operatorTypes);
				if (operatorMethod == null)
				{
					operatorMethod = rhType.GetMethod(operatorName, operatorTypes);
				}
				if (operatorMethod != null)
				{
					retType = operatorMethod.ReturnType;
					return retType;
				}
			}

			if (lhType.IsByRef && lhType.HasElementType && !lhType.IsArray)
			{
				// get normal type (from: System.Int32& to: System.Int32)
				lhType = lhType.GetElementType();
			}

			if (rhType.IsByRef && rhType.HasElementType && !rhType.IsArray)
			{
				// get normal type (from: System.Int32& to: System.Int32)
				rhType = rhType.GetElementType();
			}

			// Equal types, numeric or not, are their own common type; two different types that are
			// not both numeric throw.
			if (lhType.Equals(rhType))
			{
				retType = lhType;
			}
			else if (_IsNumericType(lhType) && _IsNumericType(rhType))
			{
				if (lhType.Equals(typeof(decimal)) || rhType.Equals(typeof(decimal)))
				{
					retType = typeof(decimal);
				}
				else if (lhType.Equals(typeof(double)) || rhType.Equals(typeof(double)))
				{
					retType = typeof(double);
				}
				else if (lhType.Equals(typeof(float)) || rhType.Equals(typeof(float)))
				{
					// Only reached when the types differ, so a float paired with any other numeric
					// type is widened to double rather than kept as float.
					retType = typeof(double);
				}
				else if (_IsIntegralType(lhType) && _IsIntegralType(rhType))
				{
					// Only reached when neither side is decimal, double or float; a numeric pair
					// that matches none of these branches leaves the result null.
					retType = lhType.Equals(typeof(long)) || rhType.Equals(typeof(long)) ? typeof(long) : typeof(int);
				}
			}
			else
			{
				throw new ApplicationException("Unable to coerce types " + lhType.FullName + " and " + rhType.FullName);
			}
			return retType;
		}

		/// <summary>
		/// Emits both operands so that the stack holds the left value below the right one, each
		/// already converted to the common type, and returns that type. Every conversion is emitted
		/// directly after the operand it applies to, because IL conversion opcodes and calls act
		/// only on the top of the stack. There is no operator-method step here, unlike
		/// _ComputeBinaryArithmeticTypeCoercion.
		/// </summary>
		static protected Type _EmitBinaryArithmeticTypeCoercion(IScope scope, IEmitter emitter, Type lhType, Type rhType, Element lhs, Element rhs)
		{
			ILGenerator ilgen = emitter.ILGenerator;
			Type retType = null;

			if (lhType.IsByRef && lhType.HasElementType && !lhType.IsArray)
			{
				// get normal type (from: System.Int32& to: System.Int32)
				lhType = lhType.GetElementType();
			}

			if (rhType.IsByRef && rhType.HasElementType && !rhType.IsArray)
			{
				// get normal type (from: System.Int32& to: System.Int32)
				rhType = rhType.GetElementType();
			}

			if (lhType.Equals(rhType))
			{
				lhs.Compile(scope, emitter);
				rhs.Compile(scope, emitter);
				retType = lhType;
			}
			else if (_IsNumericType(lhType) && _IsNumericType(rhType))
			{
				if (lhType.Equals(typeof(decimal)) || rhType.Equals(typeof(decimal)))
				{
					// When only the right side is decimal, the left is converted before the right
					// is pushed: 3 + 1.5m pushes 3, calls Convert.ToDecimal(int), then pushes
					// 1.5m.
					if (rhType.Equals(typeof(decimal)) && !lhType.Equals(typeof(decimal)))
					{
						retType = rhType;
						var convertMethodSignature = new Type[] { lhType };
						var convertMethod = typeof(Convert).GetMethod("ToDecimal", convertMethodSignature);
						// Convert has ToDecimal overloads for only some parameter types; if there
						// is none for lhType, compilation stops with a ScriptException.
						if (convertMethod == null)
						{
							string msg = string.Format("Unable to convert type {0} to decimal. Line {1}, column {2}", lhType.FullName, lhs.LineNo, lhs.ColumnNo);
							throw new ScriptException(msg, lhs.LineNo, lhs.ColumnNo);
						}
						lhs.Compile(scope, emitter);
						ilgen.EmitCall(OpCodes.Call, convertMethod, null);
						rhs.Compile(scope, emitter);
					}
					else
					{
						// Mirror case: the right operand is converted after being pushed, since at
						// that point it is the value on top of the stack.
						if (lhType.Equals(typeof(decimal)) && !rhType.Equals(typeof(decimal)))
						{
							retType = lhType;
							var convertMethodSignature = new Type[] { rhType };
							var convertMethod = typeof(Convert).GetMethod("ToDecimal", convertMethodSignature);
							if (convertMethod == null)
							{
								string msg = string.Format("Unable to convert type {0} to decimal. Line {1}, column {2}", rhType.FullName, lhs.LineNo, lhs.ColumnNo);
								throw new ScriptException(msg, lhs.LineNo, lhs.ColumnNo);
							}
							lhs.Compile(scope, emitter);
							rhs.Compile(scope, emitter);
							ilgen.EmitCall(OpCodes.Call, convertMethod, null);
						}
					}
				}
				else if (lhType.Equals(typeof(double)) || rhType.Equals(typeof(double)) || lhType.Equals(typeof(float)) || rhType.Equals(typeof(float)))
				{
					// Any pair involving double or float ends up as double; an int on the left
					// gets conv.r8, while a double on the right is left untouched.
					retType = typeof(double);
					lhs.Compile(scope, emitter);
					if (_IsIntegralType(lhType) || !lhType.Equals(typeof(double)))
					{
						ilgen.Emit(OpCodes.Conv_R8);
					}
					rhs.Compile(scope, emitter);
					if (_IsIntegralType(rhType) || !rhType.Equals(typeof(double)))
					{
						ilgen.Emit(OpCodes.Conv_R8);
					}
				}
				else if (_IsIntegralType(lhType) && _IsIntegralType(rhType))
				{
					// Integral pairs widen to long when either side is long; otherwise each
					// operand that is not already int gets conv.i4, so a byte and a short both
					// become int.
					if (lhType.Equals(typeof(long)) || rhType.Equals(typeof(long)))
					{
						retType = typeof(long);
						lhs.Compile(scope, emitter);
						if (!lhType.Equals(typeof(long)))
						{
							ilgen.Emit(OpCodes.Conv_I8);
						}
						rhs.Compile(scope, emitter);
						if (!rhType.Equals(typeof(long)))
						{
							ilgen.Emit(OpCodes.Conv_I8);
						}
					}
					else
					{
						retType = typeof(int);
						lhs.Compile(scope, emitter);
						if (!lhType.Equals(typeof(int)))
						{
							ilgen.Emit(OpCodes.Conv_I4);
						}
						rhs.Compile(scope, emitter);
						if (!rhType.Equals(typeof(int)))
						{
							ilgen.Emit(OpCodes.Conv_I4);
						}
					}
				}
				else
				{
					string msg = string.Format("Unable to coerce the types {0} and {1} to a numeric type. Line {2}, column {3}", lhType.FullName, rhType.FullName, lhs.LineNo, lhs.ColumnNo);
					throw new ScriptException(msg, lhs.LineNo, lhs.ColumnNo);
				}
			}
			else
			{
				string msg = string.Format("Unable to coerce types {0} and {1}. Line {2}, column {3}", lhType.FullName, rhType.FullName, lhs.LineNo, lhs.ColumnNo);
				throw new ScriptException(msg, lhs.LineNo, lhs.ColumnNo);
			}
			return retType;
		}

		/// <summary>
		/// Pushes the coerced operands, then adds them with the add opcode when both original types
		/// are simple numerics. Otherwise it calls an op_Addition that takes two values of the
		/// common type, and throws when no such method exists on that type.
		/// </summary>
		static protected void _CompilePlus(IScope scope, IEmitter emitter, Type lhType, Type rhType, Element lhs, Element rhs)
		{
			ILGenerator ilgen = emitter.ILGenerator;
			Type commonType = _EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);

			if (_IsSimpleNumericType(lhType) && _IsSimpleNumericType(rhType))
			{
				ilgen.Emit(OpCodes.Add);
			}
			else
			{
				var operatorTypes = new Type[] { commonType, commonType };
				var operatorMethod = commonType.GetMethod("op_Addition", operatorTypes);
				if (operatorMethod == null)
				{
					throw new ApplicationException(string.Format("Unable to add types {0} and {1}", lhType.Name, rhType.Name));
				}
				ilgen.EmitCall(OpCodes.Call, operatorMethod, null);
			}
		}

		/// <summary>
		/// Same scheme as _CompilePlus, using the sub opcode or op_Subtraction on the common type.
		/// </summary>
		static protected void _CompileMinus(IScope scope, IEmitter emitter, Type lhType, Type rhType, Element lhs, Element rhs)
		{
			ILGenerator ilgen = emitter.ILGenerator;
			Type commonType = _EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);

			if (_IsSimpleNumericType(lhType) && _IsSimpleNumericType(rhType))
			{
				ilgen.Emit(OpCodes.Sub);
			}
			else
			{
				var operatorTypes = new Type[] { commonType, commonType };
				var operatorMethod = commonType.GetMethod("op_Subtraction", operatorTypes);
				if (operatorMethod == null)
				{
					throw new ApplicationException(string.Format("Unable to subtract types {0} and {1}", lhType.Name, rhType.Name));
				}
				ilgen.EmitCall(OpCodes.Call, operatorMethod, null);
			}
		}

		/// <summary>
		/// Same scheme as _CompilePlus, using the mul opcode or op_Multiply on the common type.
		/// </summary>
		static protected void _CompileMult(IScope scope, IEmitter emitter, Type lhType, Type rhType, Element lhs, Element rhs)
		{
			ILGenerator ilgen = emitter.ILGenerator;
			Type commonType = _EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);

			if (_IsSimpleNumericType(lhType) && _IsSimpleNumericType(rhType))
			{
				ilgen.Emit(OpCodes.Mul);
			}
			else
			{
				var operatorTypes = new Type[] { commonType, commonType };
				var operatorMethod = commonType.GetMethod("op_Multiply", operatorTypes);
				if (operatorMethod == null)
				{
					throw new ApplicationException(string.Format("Unable to multiply types {0} and {1}", lhType.Name, rhType.Name));
				}
				ilgen.EmitCall(OpCodes.Call, operatorMethod, null);
			}
		}

		/// <summary>
		/// Same scheme as _CompilePlus, using the div opcode or op_Division; for integer operands
		/// div truncates toward zero, so 7 / 2 leaves 3.
		/// </summary>
		static protected void _CompileDiv(IScope scope, IEmitter emitter, Type lhType, Type rhType, Element lhs, Element rhs)
		{
			ILGenerator ilgen = emitter.ILGenerator;
			Type commonType = _EmitBinaryArithmeticTypeCoercion(scope, emitter, lhType, rhType, lhs, rhs);

			if (_IsSimpleNumericType(lhType) && _IsSimpleNumericType(rhType))
			{
				ilgen.Emit(OpCodes.Div);
			}
			else
			{
				var operatorTypes = new Type[] { commonType, commonType };
				var operatorMethod = commonType.GetMethod("op_Division", operatorTypes);
				if (operatorMethod == null)
				{
					throw new ApplicationException(string.Format("Unable to divide types {0} and {1}", lhType.Name, rhType.Name));
				}
				ilgen.EmitCall(OpCodes.Call, operatorMethod, null);
			}
		}

		/// <summary>
		/// Both operands are pushed first and the Concat overload is chosen afterwards. A
		/// non-string value-type right side is boxed in place on top of the stack so it can be
		/// passed as object; "n=" + 5 boxes the int and calls Concat(object, object).
		/// </summary>
		static protected void _CompileStringConcat(IScope scope, IEmitter emitter, Element lhs, Element rhs, Type rhType)
		{
			ILGenerator ilgen = emitter.ILGenerator;
			Type stringType = typeof(string);

			lhs.Compile(scope, emitter);
			rhs.Compile(scope, emitter);

			// String.Concat requires the two things to be a string, so ensure the RHS is one
			MethodInfo concatMethod;
			if (!rhType.Equals(stringType))
			{
				Type objectType = typeof(object);
				concatMethod = stringType.GetMethod("Concat", new Type[] { objectType, objectType });
				if (rhType.IsValueType)
				{
					ilgen.Emit(OpCodes.Box, rhType);
				}
			}
			else
			{
				concatMethod = stringType.GetMethod("Concat", new Type[] { stringType, stringType });
			}
			ilgen.EmitCall(OpCodes.Call, concatMethod, null);
		}

		/// <summary>
		/// The regex is built from the right operand first, because Match is an instance method and
		/// the Regex object has to sit below the input string on the stack. The stack goes pattern,
		/// then Regex, then Regex and input, then Match, then the bool read through the Success
		/// getter.
		/// </summary>
		private static void _CompileLikeOp(IScope scope, IEmitter emitter, Type lhType, Type rhType, Element lhs, Element rhs)
		{
			ILGenerator ilgen = emitter.ILGenerator;

			Type regexType = typeof(Regex);
			var regexCtorTypes = new Type[] { typeof(string) };
			var regexCtorMethod = regexType.GetConstructor(regexCtorTypes);
			var regexMatchMethod = regexType.GetMethod("Match", regexCtorTypes);
			var convertType = typeof(Convert);
			rhs.Compile(scope, emitter); // The pattern is on the right-hand side
			if (!rhType.Equals(typeof(string)))
			{
				// A non-string operand is converted with the Convert.ToString overload for its
				// type; when no such overload exists, compilation stops and the message shows the
				// operand's literal value.
				var convertMethod = convertType.GetMethod("ToString", new Type[] { rhType });
				if (convertMethod == null)
				{
					throw new ApplicationException(string.Format("Unable to convert expression {0} to string", rhs.ComputeLiteralValue(null)));
				}
				ilgen.EmitCall(OpCodes.Call, convertMethod, null);
			}
			ilgen.Emit(OpCodes.Newobj, regexCtorMethod);
			lhs.Compile(scope, emitter);
			if (!lhType.Equals(typeof(string)))
			{
				var convertMethod = convertType.GetMethod("ToString", new Type[] { lhType });
				if (convertMethod == null)
				{
					throw new ApplicationException(string.Format("Unable to convert expression {0} to string", lhs.ComputeLiteralValue(null)));
				}
				ilgen.EmitCall(OpCodes.Call, convertMethod, null);
			}
			ilgen.EmitCall(OpCodes.Call, regexMatchMethod, null);

			var matchTypeSuccessPropertyInfo = typeof(Match).GetProperty("Success");
			var matchTypeSuccessGetMethod = matchTypeSuccessPropertyInfo.GetGetMethod();
			ilgen.EmitCall(OpCodes.Callvirt, matchTypeSuccessGetMethod, null);
		}

		/// <summary>
		/// Short-circuits only when the scope declares __tmpResult__. The left value is kept in
		/// local slot 2, and if it is false the branch skips the right operand, so slot 2 still
		/// holds false. Otherwise the right value overwrites slot 2. Without that variable both
		/// sides are pushed and combined with the bitwise and opcode, so the right side always
		/// runs.
		/// </summary>
		private static void _CompileAndOp(IScope scope, IEmitter emitter, Type type, Type rhType, Element lhs, Element rhs)
		{
			ILGenerator ilgen = emitter.ILGenerator;

			if (scope.HasVariable("__tmpResult__"))
			{
				Label skipEval = ilgen.DefineLabel();
				lhs.Compile(scope, emitter);
				// Storing and then reloading leaves the value in slot 2 and also puts a copy on
				// the stack for brfalse to consume.
				ilgen.Emit(OpCodes.Stloc_2);
				ilgen.Emit(OpCodes.Ldloc_2);
				ilgen.Emit(OpCodes.Brfalse, skipEval);
				rhs.Compile(scope, emitter);
				ilgen.Emit(OpCodes.Stloc_2);
				ilgen.MarkLabel(skipEval);
				ilgen.Emit(OpCodes.Ldloc_2);
			}
			else
			{
				lhs.Compile(scope, emitter);
				rhs.Compile(scope, emitter);
				ilgen.Emit(OpCodes.And);
			}
		}

		/// <summary>
		/// Mirror of _CompileAndOp: with __tmpResult__ declared, a true left value branches past
		/// the right operand and stays the result; without it both sides run and are combined with
		/// or.
		/// </summary>
		private static void _CompileOrOp(IScope scope, IEmitter emitter, Type type, Type rhType, Element lhs, Element rhs)
		{
			ILGenerator ilgen = emitter.ILGenerator;

			if (scope.HasVariable("__tmpResult__"))
			{
				Label skipEval = ilgen.DefineLabel();
				lhs.Compile(scope, emitter);
				ilgen.Emit(OpCodes.Stloc_2);
				ilgen.Emit(OpCodes.Ldloc_2);
				ilgen.Emit(OpCodes.Brtrue, skipEval);
				rhs.Compile(scope, emitter);
				ilgen.Emit(OpCodes.Stloc_2);
				ilgen.MarkLabel(skipEval);
				ilgen.Emit(OpCodes.Ldloc_2);
			}
			else
			{
				lhs.Compile(scope, emitter);
				rhs.Compile(scope, emitter);
				ilgen.Emit(OpCodes.Or);
			}
		}

		/// <summary>
		/// Adds two boxed values, and throws if either is null. Numbers are widened in this order:
		/// double, then long or int when both are integral, then decimal, with double as the last
		/// resort. A string on either side gives concatenation, and anything else is looked up as
		/// an op_Addition method through reflection.
		/// </summary>
		static protected object _Plus(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in add operation. ";
				throw new ApplicationException(msg);
			}
			object retval = null;

			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				// 2 + 0.5 takes this branch and gives 2.5, while 2 + 3L skips it and gives the
				// long 5 in the integral branch.
				if (v1 is double || v2 is double)
				{
					double dv1 = v1 is double ? (double)v1 : Convert.ToDouble(v1);
					double dv2 = v2 is double ? (double)v2 : Convert.ToDouble(v2);

					retval = dv1 + dv2;
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						retval = CastTo<long>(v1) + CastTo<long>(v2);
					}
					else
					{
						retval = CastTo<int>(v1) + CastTo<int>(v2);
					}
				}
				else if (v1 is decimal || v2 is decimal)
				{
					retval = Convert.ToDecimal(v1) + Convert.ToDecimal(v2);
				}
				else
				{
					retval = Convert.ToDouble(v1) + Convert.ToDouble(v2);
				}
			}
			else if (v1 is string)
			{
				// v2 is passed as object, so string.Concat turns a non-string right side into
				// text; "a" + 1 gives "a1".
				retval = string.Concat((string)v1, v2);
			}
			else if (v2 is string)
			{
				retval = string.Concat(v1, (string)v2);
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type v1type = v1.GetType();
				Type v2type = v2.GetType();
				// The lookup has four steps: an exact parameter match on the right type, then on
				// the left type, then the looser default binding on the right type, and finally on
				// the left type.
				Type[] oprTypes = { v1type, v2type };
				// first, check if v2type has a suitable op_Addition that takes two objects of type v1type and v2type,
				// if not then try and return the value of operator invoked on v1type

				MethodInfo opr = v2type.GetMethod("op_Addition", BindingFlags.Public | BindingFlags.Static | BindingFlags.ExactBinding | BindingFlags.FlattenHierarchy, null, oprTypes, null)
					?? v1type.GetMethod("op_Addition", BindingFlags.Public | BindingFlags.Static | BindingFlags.ExactBinding | BindingFlags.FlattenHierarchy, null, oprTypes, null);

				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
					return retval;
				}

				// next, check if v2type has suitable op_Addition that takes two objects of compatible (implicitly castable) types
				opr = v2type.GetMethod("op_Addition", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy, null, oprTypes, null);

				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_Addition", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy, null, oprTypes, null);

					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						string msg = "Unable to add objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
						LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(msg);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Subtracts two boxed values using the same double and integral widening as _Plus, but
		/// without the decimal and double fallback steps, so a numeric pair that is neither double
		/// nor all-integral leaves the result null. Non-numeric pairs use the same four-step
		/// reflection lookup with op_Subtraction.
		/// </summary>
		static protected object _Diff(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in difference operation. ";
				throw new ApplicationException(msg);
			}
			object retval = null;
			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				if (v1 is double || v2 is double)
				{
					double dv1 = v1 is double ? (double)v1 : Convert.ToDouble(v1);
					double dv2 = v2 is double ? (double)v2 : Convert.ToDouble(v2);

					retval = dv1 - dv2;
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						// 10L - 3 takes this branch and gives the long 7.
						retval = CastTo<long>(v1) - CastTo<long>(v2);
					}
					else
					{
						retval = CastTo<int>(v1) - CastTo<int>(v2);
					}
				}
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type v1type = v1.GetType();
				Type v2type = v2.GetType();
				Type[] oprTypes = new Type[] { v1type, v2type };
				// first, check if v2type has a suitable op_Subtraction that takes two objects of type v1type and v2type
                // if not then try and return the value of operator invoked on v1type
				MethodInfo opr = v2type.GetMethod("op_Subtraction", BindingFlags.Public
																| BindingFlags.Static
																| BindingFlags.FlattenHierarchy
                                                                | BindingFlags.ExactBinding, null, oprTypes, null)                                                                
					?? v1type.GetMethod("op_Subtraction", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy
                    | BindingFlags.ExactBinding, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
					return retval;
				}

				// next, check if v2type has suitable op_Subtraction that takes two objects of compatible (implicitly castable) types
				opr = v2type.GetMethod("op_Subtraction", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_Subtraction", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy, null, oprTypes, null);
					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						string msg = "Unable to subtract objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
						LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(msg);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// An instance method, not static like its siblings, because its final failure message
		/// includes this node's line, column and expression text. A numeric pair that is neither
		/// double nor all-integral throws here rather than falling through.
		/// </summary>
		protected object _Times(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in multiplication operation. ";
				throw new ApplicationException(msg);
			}
			object retval = null;

			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				if (v1 is double || v2 is double)
				{
					double dv1 = v1 is double ? (double)v1 : Convert.ToDouble(v1);
					double dv2 = v2 is double ? (double)v2 : Convert.ToDouble(v2);

					retval = dv1 * dv2;
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						// Either side being long makes both long, so 3L * 4 gives the long 12.
						retval = CastTo<long>(v1) * CastTo<long>(v2);
					}
					else
					{
						retval = CastTo<int>(v1) * CastTo<int>(v2);
					}
				}
				else
				{
					string msg = "Unable to multiply objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
					throw new ApplicationException(msg);
				}
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type v1type = v1.GetType();
				Type v2type = v2.GetType();
				Type[] oprTypes = new Type[] { v1type, v2type };
				// first, check if v2type has a suitable op_Multiply that takes two objects of type v1type and v2type
                // if not then try and return the value of operator invoked on v1type
				MethodInfo opr = v2type.GetMethod("op_Multiply", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy
                    | BindingFlags.ExactBinding, null, oprTypes, null)
                    ?? v1type.GetMethod("op_Multiply", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy
                    | BindingFlags.ExactBinding, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
					return retval;
				}

				// next, check if v2type has suitable op_Multiply that takes two objects of compatible (implicitly castable) types
				opr = v2type.GetMethod("op_Multiply", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_Multiply", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy, null, oprTypes, null);
					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						string msg = "Unable to multiply objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
						// Get more information
						msg += string.Format(". Line#{0}, column # {1}: {2}", LineNo, ColumnNo, Expression);
						LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(msg);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Integral operands divide with truncation: 7 / 2 gives 3, while 7 / 2.0 takes the double
		/// branch and gives 3.5.
		/// </summary>
		static protected object _Div(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in division operation. ";
				throw new ApplicationException(msg);
			}
			object retval = null;

			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				if (v1 is double || v2 is double)
				{
					double dv1 = v1 is double ? (double)v1 : Convert.ToDouble(v1);
					double dv2 = v2 is double ? (double)v2 : Convert.ToDouble(v2);

					retval = dv1 / dv2;
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						retval = CastTo<long>(v1) / CastTo<long>(v2);
					}
					else
					{
						// An integral zero divisor raises DivideByZeroException, whereas a double
						// zero divisor in the branch above yields infinity or NaN.
						retval = CastTo<int>(v1) / CastTo<int>(v2);
					}
				}
				else
				{
					string msg = "Unable to divide objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
					throw new ApplicationException(msg);
				}
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type v1type = v1.GetType();
				Type v2type = v2.GetType();
				Type[] oprTypes = new Type[] { v1type, v2type };
				// first, check if v2type has a suitable op_Division that takes two objects of type v1type and v2type
                // if not then try and return the value of operator invoked on v1type
				MethodInfo opr = v2type.GetMethod("op_Division", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy
                    | BindingFlags.ExactBinding, null, oprTypes, null)
                    ?? v1type.GetMethod("op_Division", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy
                    | BindingFlags.ExactBinding, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
					return retval;
				}

				// next, check if v2type has suitable op_Division that takes two objects of compatible (implicitly castable) types
				opr = v2type.GetMethod("op_Division", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_Division", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy, null, oprTypes, null);
					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						string msg = "Unable to divide objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
						LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(msg);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Only integral pairs produce a value: 7 % 3 gives 1 and 7L % 3 gives the long 1. Other
		/// numeric pairs throw, and a non-numeric pair returns null because there is no reflection
		/// step.
		/// </summary>
		static protected object _Mod(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in mod operation. ";
				throw new ApplicationException(msg);
			}
			object retval = null;

			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						retval = CastTo<long>(v1) % CastTo<long>(v2);
					}
					else
					{
						retval = CastTo<int>(v1) % CastTo<int>(v2);
					}
				}
				else
				{
					string msg = "Unable to mod objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
					throw new ApplicationException(msg);
				}
			}
			return retval;
		}

		/// <summary>
		/// Raises v1 to the power v2 with Math.Pow. A double on either side keeps the double
		/// result. Two integrals with a non-negative exponent are rounded back to int, so 2 ^ 10
		/// gives 1024. A negative integral exponent keeps the double, so 2 ^ -1 gives 0.5.
		/// </summary>
		static protected object _Power(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in power operation. ";
				throw new ApplicationException(msg);
			}
			object retval = null;

			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				if (v1 is double || v2 is double)
				{
					double dv1 = v1 is double ? (double)v1 : Convert.ToDouble(v1);
					double dv2 = v2 is double ? (double)v2 : Convert.ToDouble(v2);

					retval = Math.Pow(dv1, dv2);
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2) && !_IsNegative(v2))
				{
					// Convert.ToInt32 throws OverflowException when the rounded power is outside
					// the int range, as with 2 ^ 40.
					double dv1 = Convert.ToDouble(v1);
					double dv2 = Convert.ToDouble(v2);

					// However, force int type, due to the rounding down nature of DataType.Integer
					retval = Convert.ToInt32(Math.Round(Math.Pow(dv1, dv2)));
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					double dv1 = Convert.ToDouble(v1);
					double dv2 = Convert.ToDouble(v2);

					retval = Math.Pow(dv1, dv2);
				}
				else
				{
					string msg = "Unable to take the power of objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
					throw new ApplicationException(msg);
				}
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type v1type = v1.GetType();
				Type v2type = v2.GetType();
				// Non-numeric operands look for op_ExclusiveOr on the right type, then on the
				// left, with no exact-binding step, so a type's ^ operator serves as the power
				// operator here.
				Type[] oprTypes = new Type[] { v1type, v2type };
				// first, check if v2type has a suitable op_ExclusiveOr that takes two objects of type v1type and v2type
                // if not then try and return the value of operator invoked on v1type
				MethodInfo opr = v2type.GetMethod("op_ExclusiveOr", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_ExclusiveOr", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy, null, oprTypes, null);
					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						string msg = "Unable to apply make objects of types " + v1.GetType().Name + " to the power of " +
							   v2.GetType().Name;
						LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(msg);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Numeric pairs compare as double when either side is double, or else as long or int when
		/// both are integral; a numeric pair that matches neither leaves the result null. Other
		/// pairs use op_LessThan, found on the right type first and then on the left.
		/// </summary>
		static protected object _LT(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in compare operation: Line {0}, column {1}";
				throw new ApplicationException(msg);
			}
			object retval = null;

			bool isNumericOperation = _IsNumeric(v1) && _IsNumeric(v2);

			if (isNumericOperation)
			{
				if (v1 is double || v2 is double)
				{
					// 1 < 1.5 converts the int 1 to 1.0 through CastTo and yields true.
					retval = CastTo<double>(v1) < CastTo<double>(v2);
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						retval = CastTo<long>(v1) < CastTo<long>(v2);
					}
					else
					{
						retval = CastTo<int>(v1) < CastTo<int>(v2);
					}
				}
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type v1type = v1.GetType();
				Type v2type = v2.GetType();
				Type[] oprTypes = new Type[] { v1type, v2type };
				// first, check if v2type has a suitable op_LessThan that takes two objects of type v1type and v2type
                // if not then try and return the value of operator invoked on v1type
				MethodInfo opr = v2type.GetMethod("op_LessThan", BindingFlags.Public
                    | BindingFlags.Static | BindingFlags.FlattenHierarchy, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_LessThan", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy, null, oprTypes, null);
					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						string msg = "Unable to compare objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
						LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(msg);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Same rules as _LT, using &lt;= and op_LessThanOrEqual.
		/// </summary>
		static protected object _LE(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in compare operation. ";
				throw new ApplicationException(msg);
			}
			object retval = null;

			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				if (v1 is double || v2 is double)
				{
					retval = CastTo<double>(v1) <= CastTo<double>(v2);
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						retval = CastTo<long>(v1) <= CastTo<long>(v2);
					}
					else
					{
						retval = CastTo<int>(v1) <= CastTo<int>(v2);
					}
				}
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type v1type = v1.GetType();
				Type v2type = v2.GetType();
				Type[] oprTypes = new Type[] { v1type, v2type };
				// first, check if v2type has a suitable op_LessThanOrEqual that takes two objects of type v1type and v2type
                // if not then try and return the value of operator invoked on v1type
				MethodInfo opr = v2type.GetMethod("op_LessThanOrEqual", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_LessThanOrEqual", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy, null, oprTypes, null);
					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						string msg = "Unable to compare objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
						LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(msg);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Unboxes directly when v already has type T; otherwise Convert.ChangeType converts it, so
		/// the int 5 becomes the long 5, and a long too large for int throws OverflowException when
		/// T is int.
		/// </summary>
		private static T CastTo<T>(object v)
		{
			// The type test is needed because a boxed value can only be unboxed to its own type;
			// (long)(object)5 would throw InvalidCastException.
			if(!(v is T))
			{
				return (T) Convert.ChangeType(v, typeof (T));
			}
			else
			{
				return (T)v;
			}
		}

		/// <summary>
		/// Same rules as _LT, using &gt; and op_GreaterThan.
		/// </summary>
		static protected object _GT(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in compare operation. ";
				throw new ApplicationException(msg);
			}
			object retval = null;

			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				if (v1 is double || v2 is double)
				{
					retval = CastTo<double>(v1) > CastTo<double>(v2);
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						retval = CastTo<long>(v1) > CastTo<long>(v2);
					}
					else
					{
						retval = CastTo<int>(v1) > CastTo<int>(v2);
					}
				}
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type v1type = v1.GetType();
				Type v2type = v2.GetType();
				Type[] oprTypes = new Type[] { v1type, v2type };
				// first, check if v2type has a suitable op_GreaterThan that takes two objects of type v1type and v2type
                // if not then try and return the value of operator invoked on v1type
				MethodInfo opr = v2type.GetMethod("op_GreaterThan", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_GreaterThan", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy, null, oprTypes, null);
					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						string msg = "Unable to compare objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
						LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(msg);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Same rules as _LT, using &gt;= and op_GreaterThanOrEqual.
		/// </summary>
		static protected object _GE(object v1, object v2)
		{
			if (v1 == null || v2 == null)
			{
				const string msg = "Null reference used in compare operation. ";
				throw new ApplicationException(msg);
			}
			object retval = null;

			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				if (v1 is double || v2 is double)
				{
					retval = CastTo<double>(v1) >= CastTo<double>(v2);
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						retval = CastTo<long>(v1) >= CastTo<long>(v2);
					}
					else
					{
						retval = CastTo<int>(v1) >= CastTo<int>(v2);
					}
				}
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type v1type = v1.GetType();
				Type v2type = v2.GetType();
				Type[] oprTypes = new Type[] { v1type, v2type };
				// first, check if v2type has a suitable op_GreaterThanOrEqual that takes two objects of type v1type and v2type
                // if not then try and return the value of operator invoked on v1type
				MethodInfo opr = v2type.GetMethod("op_GreaterThanOrEqual", BindingFlags.Public
                    | BindingFlags.Static
                    | BindingFlags.FlattenHierarchy, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_GreaterThanOrEqual", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy, null, oprTypes, null);
					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						string msg = "Unable to compare objects of types " + v1.GetType().Name + " and " + v2.GetType().Name;
						LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(msg);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Unlike the other comparisons, nulls are allowed: two nulls are equal, and null against a
		/// value is unequal. Numbers are widened as in _Plus, so 2 == 2.0 and 2L == 2 are both
		/// true. Two strings compare with ordinal Equals. Other pairs try op_Equality on the right
		/// type, then on the left, and finally fall back to v1.Equals(v2), so this method never
		/// throws for lack of an operator.
		/// </summary>
		static protected object _EQ(object v1, object v2)
		{
			if (v1 == null && v2 == null)
			{
				return true;
			}
			if (v1 == null || v2 == null)
			{
				return false;
			}
			object retval = null;

			// The runtime types are captured up front for the reflection lookup further down.
			Type v1type = v1.GetType();
			Type v2type = v2.GetType();

			if (_IsNumeric(v1) && _IsNumeric(v2))
			{
				if (v1 is double || v2 is double)
				{
					retval = CastTo<double>(v1) == CastTo<double>(v2);
				}
				else if (_IsIntegral(v1) && _IsIntegral(v2))
				{
					if (v1 is long || v2 is long)
					{
						retval = CastTo<long>(v1) == CastTo<long>(v2);
					}
					else
					{
						retval = CastTo<int>(v1) == CastTo<int>(v2);
					}
				}
				else if (v1 is decimal || v2 is decimal)
				{
					retval = Convert.ToDecimal(v1) == Convert.ToDecimal(v2);
				}
				else
				{
					retval = Convert.ToDouble(v1) == Convert.ToDouble(v2);
				}
			}
			else if (v1 is string && v2 is string)
			{
				retval = v1.Equals(v2);
			}
			else
			{
				// Do it the hard way, using Reflection!
				Type[] oprTypes = new Type[] { v1type, v2type };
				// first, check if v2type has a suitable op_Equality that takes two objects of type v1type and v2type
                // if not then try and return the value of operator invoked on v1type
				MethodInfo opr = v2type.GetMethod("op_Equality", BindingFlags.Public
													| BindingFlags.Static
													| BindingFlags.FlattenHierarchy, null, oprTypes, null);
				if (opr != null)
				{
					retval = opr.Invoke(null, new object[] { v1, v2 });
				}
				else
				{
					opr = v1type.GetMethod("op_Equality", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy, null, oprTypes, null);
					if (opr != null)
					{
						retval = opr.Invoke(null, new object[] { v1, v2 });
					}
					else
					{
						retval = v1.Equals(v2);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Negates _EQ's boxed result, so null against a non-null value gives true and two nulls
		/// give false.
		/// </summary>
		static protected object _NEQ(object v1, object v2)
		{
			// Reuse the _EQ code, then return the opposite
			return !(bool)_EQ(v1, v2);
		}

		/// <summary>
		/// Evaluates the left element first, passing null as the input rather than the input
		/// Evaluate received. A non-bool result is converted with Convert.ChangeType, so the int 0
		/// becomes false. A false left side returns at once, and the right element is never
		/// evaluated.
		/// </summary>
		object _And(Element lhsElement, Element rhsElement, IContext context)
		{
			bool v1 = false;
			bool v2 = false;
			object o1 = lhsElement.Evaluate(context, null);

			if (o1 is bool)
			{
				v1 = (bool)o1;
			}
			else
			{
				// A string must parse as a boolean, such as "True" or "false"; other text, such as
				// "yes", makes ChangeType throw a FormatException.
				v1 = (bool)Convert.ChangeType(o1, typeof(bool));
			}
			if (!v1) return false;
			object o2 = rhsElement.Evaluate(context, null);

			if (o2 is bool)
			{
				v2 = (bool)o2;
			}
			else
			{
				v2 = (bool)Convert.ChangeType(o2, typeof(bool));
			}
			return v2;
		}

		/// <summary>
		/// Mirror of _And: a true left side returns true without evaluating the right element;
		/// otherwise the right side's converted value is the result.
		/// </summary>
		object _Or(Element lhsElement, Element rhsElement, IContext context)
		{
			bool v1 = false;
			bool v2 = false;
			object o1 = lhsElement.Evaluate(context, null);

			if (o1 is bool)
			{
				v1 = (bool)o1;
			}
			else
			{
				v1 = (bool)Convert.ChangeType(o1, typeof(bool));
			}
			if (v1) return true;
			object o2 = rhsElement.Evaluate(context, null);

			if (o2 is bool)
			{
				v2 = (bool)o2;
			}
			else
			{
				v2 = (bool)Convert.ChangeType(o2, typeof(bool));
			}
			return v2;
		}

		#endregion


	}
}
