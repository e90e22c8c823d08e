/*
 * Converts a value to a named type for a cast node whose children at positions 1 and 3 are the
 * type name and the operand. The constructor reads the type name text once for run-time
 * evaluation, while Compile and ComputeType reread the children and bind the name against the
 * given scope. At run time, a value already of the target type passes through and any other value
 * goes through Convert.ChangeType. Compiled code emits a class cast, a box followed by a cast, or
 * a value conversion.
 */
using System;
using com.calitha.goldparser;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Expressions
{

    public class CastElement : Element 
	{
        public CastElement(NonterminalToken token)
            :
            base(token)
        {
            var typeToken  = token.Tokens[1];
            var exprToken  = token.Tokens[3];
            this._typeElement = typeToken.UserObject as Element;
            this._valueElement = exprToken.UserObject as Element;
            this._typeId = _typeElement.ComputeLiteralValue(null);
        }

        public override object Evaluate(IContext context, object input)
        {
            object returnValue = input;

            var val = _valueElement.Evaluate(context, input);
            // Binding here uses no scope, so a name the scope-free binding cannot resolve leaves
            // the value unchanged.
            Type targetType = Scope.BindType(null, this._typeId);
            if (targetType != null)
                returnValue = targetType.IsInstanceOfType(val) ? val : Convert.ChangeType(val, targetType);
            else
                returnValue = val;
            return returnValue;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            ILGenerator ilGenerator = emitter.ILGenerator;
            var theToken    = (this.Token as NonterminalToken);
            var typeToken   = (theToken.Tokens[1]);
            var exprToken   = (theToken.Tokens[3]);
            var typeElement = typeToken.UserObject as Element;
            var valueElement = exprToken.UserObject as Element;
            
            var typeId = typeElement.ComputeLiteralValue(null);
            Type targetType = Scope.BindType(scope, typeId);
            if (targetType == null)
                throw new TypeLoadException(string.Format("Unknown type {0}", typeId));
            Type exprType = valueElement.ComputeType(scope, null);
            valueElement.Compile(scope, emitter);
            // When the static types already match, no instruction is needed, because the compiled
            // operand is already the result.
            if (exprType.Equals(targetType))
                return;
            // A reference-to-reference cast needs only castclass, and a value-type operand going
            // to a reference target is boxed first. Any value-type target is left to
            // _EmitImplicitConversion.
            if (targetType.IsValueType == false && exprType.IsValueType == false)
                ilGenerator.Emit(OpCodes.Castclass, targetType);
            else if (targetType.IsValueType == false && exprType.IsValueType == true)
            {
                ilGenerator.Emit(OpCodes.Box, exprType);
                ilGenerator.Emit(OpCodes.Castclass, targetType);
            }
            else
                _EmitImplicitConversion(targetType, exprType, emitter);
        }

        public override Type ComputeType(IScope scope, Type inputType)
        {
            var theToken = (this.Token as NonterminalToken);
            var typeToken = (theToken.Tokens[1]);
            var typeElement = typeToken.UserObject as Element;

            var typeId = typeElement.ComputeLiteralValue(null);
            Type targetType = Scope.BindType(scope, typeId);
            return targetType;
        }

        Element _typeElement;
        Element _valueElement;
        String  _typeId;
	}
}
