/*
 * A statement that brings namespaces into a scope. The constructor collects each
 * NamespaceListElement found under the third child and keeps only their names. Interpreting and
 * compiling then add those names to the scope captured at construction.
 */
using System;
using System.Collections.Generic;

using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;

using Expression = GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript.JavaScriptExpression;
using GALDALOR.Brix.Scripting;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
	public class UseNamespaceStatement: Element
    {
    	private IScope _scope;
    	private List<string> _namespaces;
    	
    	public UseNamespaceStatement(com.calitha.goldparser.Token token, IScope scope) : base(token)
		{
    		_scope = scope;
    		
    		List<Element> ul = new List<Element>();
    		com.calitha.goldparser.NonterminalToken nonterminalToken = token as com.calitha.goldparser.NonterminalToken;    		
    		Element element = nonterminalToken.Tokens[2].UserObject as Element;
    		element.FindElements(ul, 
    		                     delegate(GALDALOR.BRIX.Rules.Expressions.Element e)
    		                     {
    		                     	return e is NamespaceListElement;
    		                     },
    		                     true
    		                    );
    		
    		// Only the namespace strings are kept, in the order FindElements returned the
    		// elements.
    		_namespaces = ul.ConvertAll<string>(delegate(Element e) { return ((NamespaceListElement) e).Namespace;});
		}

    	/// <summary>
    	/// Evaluates this expression in the supplied context using the supplied input.
    	/// </summary>
    	public override object Evaluate(IContext context, object input)
    	{
    		foreach (string ns in _namespaces)
    		{
    			// The Contains check makes the statement repeatable: running it again, or both
    			// evaluating and compiling it, adds each name to UsingNamespaces once.
    			if( !_scope.UsingNamespaces.Contains(ns) )
    				_scope.UsingNamespaces.Add(ns);
    		}
    		
    		// A namespace statement yields no value.
    		return null;
    	}
    	
        /// <summary>
        /// Registers the used namespaces with the scope.
        /// </summary>
        public override void Compile( IScope scope, IEmitter emitter )
        {        	
        	// This does the same registration as Evaluate; nothing is passed to the emitter.
        	foreach (string ns in _namespaces)
        	{
        		if( !_scope.UsingNamespaces.Contains(ns) )
        			_scope.UsingNamespaces.Add(ns);
        	}
        }       	
	}
}
