/*
 * Represents one variable declaration. Its Vardec (name, type name and parameter attribute) is
 * parsed from the grammar token on first access and then cached. Compile resolves the type name
 * through Scope.BindType, adds the variable to the scope and binds it to the emitter. A type that
 * cannot be resolved is logged instead of thrown.
 */
using System;

using com.calitha.goldparser;
using System.Reflection;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;
using System.Reflection.Emit;


namespace GALDALOR.BRIX.Rules.Expressions
{
    public class VarDeclarationElement : Element
    {
        private Vardec _var;
        
        public VarDeclarationElement(Token token)
            : base(token)
        {
        }

        public Vardec Vardec 
        { 
            get 
            { 
                // Parsing waits until the first read, and later reads return the same cached
                // instance.
                if (_var == null)
                {
                    _var = _ParseDeclaration();
                }
                return _var; 
            } 
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            // clrscope is used without a null check, so scope must be an ICLRScope whenever the
            // type binds.
            ICLRScope clrscope = scope as ICLRScope;

            Type type = Scope.BindType(scope, Vardec.VarTypeName, ParameterAttributes.None);
            if (type != null)
            {
                clrscope.AddVar(Vardec.VarName, type);
                clrscope.BindVariable(Vardec.VarName, emitter);
            }
            else
            {
                // For an unknown type, nothing is added to the scope and compilation goes on.
                LogUtility.Error(String.Format("ERROR: Unknown type {0} for variable {1}", Vardec.VarTypeName, Vardec.VarName), Vardec, LogEventTypes.OtherEvent);
            }
        }

        #region Private Methods
        //-----------------------------------------------------------------
        private Vardec _ParseDeclaration()
        {
            NonterminalToken tok = Token as NonterminalToken;
            TypeRefElement type = null;
            VarElement varName = null;
            ParameterAttributes attr = ParameterAttributes.None;

            switch (tok.Rule.Id)
            {
                case 88: // <Vardec> ::= <TypeRef> VAR
                    type = tok.Tokens[0].UserObject as TypeRefElement;
                    varName = tok.Tokens[1].UserObject as VarElement;
                    break;
                case 89: // <Vardec> ::= <ParameterAttr> <TypeRef> VAR
                    Element attrElement = tok.Tokens[0].UserObject as Element;
                    // The attribute text is lowercased before matching, so "OUT" gives Out.
                    // "return" also maps to Out, and any other word leaves the attribute as None.
                    string sattr = attrElement.ComputeLiteralValue(null).ToLower();
                    switch (sattr)
                    {
                        case "in":
                            attr = ParameterAttributes.In;
                            break;
                        case "out":
                        case "return":
                            attr = ParameterAttributes.Out;
                            break;
                        default:
                            break;
                    }
                    type = tok.Tokens[1].UserObject as TypeRefElement;
                    varName = tok.Tokens[2].UserObject as VarElement;
                    break;
                default:
                    throw new NotImplementedException("Parser error: Unexpected token encountered");
            }

            // The name and type text come from the child VarElement and TypeRefElement objects.
            Vardec newVardec = new Vardec(varName.VarName, type.TypeName, attr);

            return newVardec;
        }
        #endregion
    } // End of class VarDeclarationElement
}
