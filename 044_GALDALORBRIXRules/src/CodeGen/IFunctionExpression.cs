/*
 * Declares a named function with declared arguments, evaluated from an argument array and a
 * context.
 */
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.CodeGen
{
	public interface IFunctionExpression
	{
		string Name { get; }
		IList<FunctionArgument> FunctionArguments { get; }
		object Evaluate(object[] arguments, IContext context);
	}
}
