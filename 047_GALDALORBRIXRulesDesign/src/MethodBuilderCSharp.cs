using System;
using System.Text;
using System.Xml;
using GALDALOR.BRIX.Rules.Expressions;
using System.Reflection;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;

#pragma warning disable 1591
namespace GALDALOR.BRIX.Rules.Design
{
    class MethodBuilderCSharp : RuleMethodBuilder
    {
        // Used to prepare parameter-list and other parts of function head'
        StringBuilder _parameterListBuilder = null;
        StringBuilder _methodBody = null;

        // The xmlelement in which the output of the method 
        // must be appended.
        XmlElement _methodElement = null; 
        XmlElement _bodyElement = null;

        NamedConsequent _consequent = null;
        FunctionalObject _rule;


        internal MethodBuilderCSharp(CodeGenContext cgContext, string methodName, FunctionalObject rule, NamedConsequent cons, MethodAttributes methodAttribs, Typelist arglist) :
            base(methodName, arglist, rule, cons)
        {
            // The cast yields null for any other context type, and the following template calls
            // would then throw a NullReferenceException.
            CodeGenContextCSharp context = cgContext as CodeGenContextCSharp;

            string visibility;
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
                // Any combination other than exactly Public or Private, including Public with
                // other flags, becomes protected internal.
                visibility = "protected internal";
            }

            _parameterListBuilder = new StringBuilder();

            _methodElement = context.TemplateHandler.InstantiateTemplateElement("function");

            // Fill in info in the method-template

            context.TemplateHandler.ElementSubstitution(_methodElement, "Visibility", Environment.NewLine + visibility);
            context.TemplateHandler.ElementSubstitution(_methodElement, "FunctionName", methodName);

            // Rule metadata slots are filled only when non-empty, leaving the template's default
            // text otherwise.
            string ruleName = rule != null ? rule.Name : "";
            if (!string.IsNullOrEmpty(ruleName))
            {
                context.TemplateHandler.ElementSubstitution(_methodElement, "RuleName", ruleName);
            }

            // Without a rule the consequent's comment serves as the description, so cons must not
            // be null in that case.
            string ruleDescription = rule != null ? rule.Description : cons.Comment;
            if (!string.IsNullOrEmpty(ruleDescription))
            {
                context.TemplateHandler.ElementSubstitution(_methodElement, "RuleDescription", ruleDescription);
            }

            string author = rule != null ? rule.Author : "";
            if (!string.IsNullOrEmpty(author))
            {
                context.TemplateHandler.ElementSubstitution(_methodElement, "Author", author);
            }

            string authorDate = rule != null ? rule.AuthorDate : "";
            if (!string.IsNullOrEmpty(authorDate))
            {
                context.TemplateHandler.ElementSubstitution(_methodElement, "AuthorDate", authorDate);
            }

            string source = rule != null ? rule.Source : "";
            if (!string.IsNullOrEmpty(source))
            {
                context.TemplateHandler.ElementSubstitution(_methodElement, "Source", source);
            }
        }


        public override void DefineParameter(CodeGenContext cgContext, int paramNo, Vardec parDec)
        {
            ParameterDeclarations.Add(parDec);

            string parType = parDec.VarTypeName;
            ParameterAttributes parAttributes = parDec.Attributes;
            string parName = parDec.VarName;

            string format;
            if (parAttributes == ParameterAttributes.Out)
            {
                // CS-specific fixing to facilitate outargument
                format = "ref {0} {1}";

                // CS 3.0 specific treatment. Handle 'out' instead of 'ref' as a user dependent option
                if (cgContext is CodeGenContextCSharp && (cgContext as CodeGenContextCSharp).GeneratorVersion == 2)
                {
                    format = "out {0} {1}";
                }
            }
            else
            {
                format = "{0} {1}";
            }

            // paramNo is taken as 1-based: the separator is written before every parameter except
            // the first.
            if (paramNo > 1)
            {
                _parameterListBuilder.Append(", ");
            }
            _parameterListBuilder.Append(string.Format(format, parType, parName));
        }

        internal void InstantiateBodyElement(CodeGenContextCSharp csContext, bool useInnerBodyTemplate)
        {
            string bodyTemplateName;
            if (useInnerBodyTemplate)
            {
                bodyTemplateName = "innerbody";
            }
            else
            {
                bodyTemplateName = "outerbody";
            }
            _bodyElement = csContext.TemplateHandler.InstantiateTemplateElement(bodyTemplateName);
        }

        /// <summary>
        /// The body element must be set by InstantiateBodyElement beforehand; it is rendered to
        /// text and substituted into the method template before the method itself is written out.
        /// </summary>
        internal void Complete(CodeGenContextCSharp cgContext, StringBuilder output)
        {
            cgContext.TemplateHandler.ElementSubstitution(_methodElement, "FunctionAttributes", _parameterListBuilder.ToString());
            cgContext.TemplateHandler.ElementSubstitution(_methodElement, "functionbody", cgContext.TemplateHandler.GeneratedDocAsString(_bodyElement));

            output.Append(cgContext.TemplateHandler.GeneratedDocAsString(_methodElement));
        }


        internal XmlElement MethodElement
        {
            get { return _methodElement; }
        }
        internal XmlElement BodyElement
        {
            get { return _bodyElement; }
        }
    }
}
#pragma warning restore 1591
