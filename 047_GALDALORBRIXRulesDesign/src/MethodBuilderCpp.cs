using System;
using System.Text;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Reflection;
using System.Xml;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// Builds one C++ rule method as two template elements, a declaration for the header and a
    /// definition for the body file. It also collects the parameter list that both of them share.
    /// </summary>
    internal class MethodBuilderCpp : RuleMethodBuilder
    {
        internal MethodBuilderCpp(CodeGenContext cgContext,
            string methodName, FunctionalObject rule, NamedConsequent cons, MethodAttributes methodAttribs, Typelist arglist)
            : base(methodName, arglist, rule, cons)
        {
            CodeGenContextCpp cppContext = cgContext as CodeGenContextCpp;
            string visibility;
            // Exact equality is used here, so any attribute combination other than plain Public or
            // Private is emitted as protected.
            if (methodAttribs == MethodAttributes.Public)
            {
                visibility = "public";
            }
            else if (methodAttribs == MethodAttributes.Private)
            {
                visibility = "private";
            }
            else
            {
                visibility = "protected";
            }

            this._parameterListBuilder = new StringBuilder();
            // Both elements are instantiated up front, so every later substitution writes into the
            // same two instances that Complete renders.
            this._declarationElement = cppContext.TemplateHandler.InstantiateTemplateElement("FunctionDeclaration");
            this._methodElement = cppContext.TemplateHandler.InstantiateTemplateElement("function");

            cppContext.TemplateHandler.ElementSubstitution(this._declarationElement, "Visibility", Environment.NewLine + visibility);
            cppContext.TemplateHandler.ElementSubstitution(this._declarationElement, "FunctionName", methodName);

            cppContext.TemplateHandler.ElementSubstitution(this._methodElement, "FunctionName", methodName);
            cppContext.TemplateHandler.ElementSubstitution(this._methodElement, "RulebaseName", cgContext.ClassName);

            if (rule != null)
            {
                cppContext.TemplateHandler.ElementSubstitution(this._methodElement, "RuleName", rule.Name);
            }
            // A rule with an empty name leaves the RuleName placeholders in both templates
            // unfilled.
            string ruleName = rule != null ? rule.Name : "";
            if (!string.IsNullOrEmpty(ruleName))
            {
                cppContext.TemplateHandler.ElementSubstitution(this._methodElement, "RuleName", ruleName);
                cppContext.TemplateHandler.ElementSubstitution(this._declarationElement, "RuleName", ruleName);
            }

            // Without a rule, the consequent's comment serves as the description. In that case
            // cons must not be null.
            string description = rule != null ? rule.Description : cons.Comment;
            if (!string.IsNullOrEmpty(description))
            {
                cppContext.TemplateHandler.ElementSubstitution(this._methodElement, "RuleDescription", description);
                cppContext.TemplateHandler.ElementSubstitution(this._declarationElement, "RuleDescription", description);
            }

            string author = rule != null ? rule.Author : "";
            if (!string.IsNullOrEmpty(author))
            {
                cppContext.TemplateHandler.ElementSubstitution(this._methodElement, "Author", author);
                cppContext.TemplateHandler.ElementSubstitution(this._declarationElement, "Author", author);
            }

            string authorDate = rule != null ? rule.AuthorDate : "";
            if (!string.IsNullOrEmpty(authorDate))
            {
                cppContext.TemplateHandler.ElementSubstitution(this._methodElement, "AuthorDate", authorDate);
                cppContext.TemplateHandler.ElementSubstitution(this._declarationElement, "AuthorDate", authorDate);
            }

            string source = rule != null ? rule.Source : "";
            if (!string.IsNullOrEmpty(source))
            {
                cppContext.TemplateHandler.ElementSubstitution(this._methodElement, "Source", source);
                cppContext.TemplateHandler.ElementSubstitution(this._declarationElement, "Source", source);
            }
        }

        /// <summary>
        /// paramNo is 1-based. The comma separator is added only from the second parameter on, e.g.
        /// 1 -&gt; "int a", 2 -&gt; "int a, double&amp; b".
        /// </summary>
        public override void DefineParameter(CodeGenContext cgContext, int paramNo, Vardec parDec)
        {
            CodeGenContextCpp cppContext = cgContext as CodeGenContextCpp;
            base.ParameterDeclarations.Add(parDec);

            string varTypeName = parDec.VarTypeName;
            ParameterAttributes attribs = parDec.Attributes;
            string varName = parDec.VarName;
            string param;
            if (parDec.IsArray)
            {
                // Always pass array as first element reference
                string elementType = parDec.ElementTypeName;

                // Note that the dimension is optional in the type argument
                param = cppContext.GetTypeId(elementType) + " " + varName + "[";
                for (int d = 1; d < parDec.ArrayRank; d++)
                {
                    param += "][1";
                }
                param += "]";
            }
            else
            {
                string fmt;
                if (attribs == ParameterAttributes.Out)
                {
                    // Out parameters must be references so that the callee's writes reach the
                    // caller.
                    fmt = "{0}& {1}";
                }
                else if (_IsSimpleType(varTypeName))
                {
                    fmt = "{0} {1}";
                }
                else
                {
                    // Types that are not simple are passed by reference to avoid copying objects.
                    fmt = "{0}& {1}";
                }

                param = string.Format(fmt, cppContext.GetTypeId(varTypeName), varName);
            }

            // Parameters must be defined in ascending paramNo order, because the text is appended
            // in call order.
            if (paramNo > 1)
            {
                this._parameterListBuilder.Append(", ");
            }
            this._parameterListBuilder.Append(param);
        }

        /// <summary>
        /// The inner body holds a single rule's logic. The outer body is the front method that
        /// calls the sub-methods.
        /// </summary>
        internal void InstantiateBodyElement(CodeGenContextCpp cppContext, bool useInnerBodyTemplate)
        {
            string templateName;
            if (useInnerBodyTemplate)
            {
                templateName = "innerbody";
            }
            else
            {
                templateName = "outerbody";
            }
            this._bodyElement = cppContext.TemplateHandler.InstantiateTemplateElement(templateName);
        }

        /// <summary>
        /// Must run after every DefineParameter call and after the body is filled in, because the
        /// parameter list and the body text are frozen into the templates here.
        /// </summary>
        internal void Complete(CodeGenContextCpp cgContext, StringBuilder headerOutput, StringBuilder bodyOutput)
        {
            // Adjust some template elements
            cgContext.TemplateHandler.ElementSubstitution(this._declarationElement, "FunctionAttributes", this._parameterListBuilder.ToString());
            cgContext.TemplateHandler.ElementSubstitution(this._methodElement, "FunctionAttributes", this._parameterListBuilder.ToString());
            // The body element is rendered to text and inserted into the function template's
            // functionbody slot. Later edits to BodyElement are therefore not reflected.
            cgContext.TemplateHandler.ElementSubstitution(this._methodElement, "functionbody", cgContext.TemplateHandler.GeneratedDocAsString(this._bodyElement));

            // Render the element
            headerOutput.Append(cgContext.TemplateHandler.GeneratedDocAsString(this._declarationElement));
            bodyOutput.Append(cgContext.TemplateHandler.GeneratedDocAsString(this._methodElement));
        }

        internal XmlElement MethodElement
        {
            get { return this._methodElement; }
        }

        internal XmlElement BodyElement
        {
            get { return this._bodyElement; }
        }

        /// <summary>
        /// The comparison ignores case. Note that string counts as simple and is passed by value.
        /// </summary>
        private bool _IsSimpleType(string typeName)
        {
            bool isSimpleType = false;
            switch(typeName.ToLower())
            {
                case "string":
                case "bool":
                case "boolean":
                case "system.boolean":
                case "int":
                case "integer":
                case "int16":
                case "int32":
                case "int64":
                case "system.int32":
                case "system.int64":
                case "short":
                case "long":
                case "char":
                case "double":
                case "float":
                    isSimpleType = true;
                    break;

                default:
                    isSimpleType = false;
                    break;
            }

            return isSimpleType;
        }
        private StringBuilder _parameterListBuilder;
        private StringBuilder _methodBody;
        private XmlElement _methodElement;
        private XmlElement _declarationElement;
        private XmlElement _bodyElement;
        private NamedConsequent _consequent;
        private FunctionalObject _rule;
    }
}
