/*
 * Turns a parsed class-declaration node into a runtime Class and registers it in the current
 * ClassLibrary. The constructor reads the accessor keyword, the name, the optional inheritance
 * clause and the body from fixed child token positions. Evaluate resolves an extends target, first
 * among dynamic classes and then as a CLR type bound through the declaring scope. It then collects
 * typed variable declarations as properties and typed function declarations as compiled methods,
 * and adds the class to the library. Members with no type, or with a return type that cannot be
 * bound, are logged and left out, while an unresolvable base class throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.calitha.goldparser;

using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript {
  public class ClassDefElement : Element{
    private IScope _scope;

    public ClassDefElement (Token token, IScope scope)
      : base(token) {
      NonterminalToken nt = token as NonterminalToken;

      this._scope = scope;

        Element accessor = nt.Tokens[0].UserObject as Element;
        string accessorString = accessor.Expression; // class or publicclass
        // Only the exact text "publicclass" makes the class public; any other keyword text, such
        // as "class", leaves it non-public.
        IsPublic = accessorString == "publicclass";

        Element cname = nt.Tokens[1].UserObject as Element;
        ClassName = cname.Expression; // The class name itself

        // The "as" cast gives null when the optional clause produced no InheritanceElement, which
        // is why Evaluate checks Inheritance for null.
        Inheritance = nt.Tokens[2].UserObject as InheritanceElement; // JavaScript inheritance definition

        ClassBody = nt.Tokens[4].UserObject as Element; // The body of the class definition
    }

    #region Properties

    public bool IsPublic { get; private set; }

    public string ClassName { get; private set; }

    public InheritanceElement Inheritance { get; private set; }

    public Element ClassBody { get; private set; }

    #endregion

    /// <summary>
    /// Each evaluation builds a new Class and adds it to ClassLibrary.Current. AddClass throws on a
    /// repeated full name, so evaluating the same declaration twice against one library fails.
    /// </summary>
    public override object Evaluate (IContext context, object input) {
      ClassLibrary classLibrary = ClassLibrary.Current;
      Class c = null;
      // Only an extends target sets a base. A clause with just implements takes the else branch
      // and yields a class with no base.
      if (Inheritance != null && Inheritance.Extends != null) {
        string ns, className;
        _GetNamespaceAndClassName(out ns, out className);
        string baseClassName = Inheritance.Extends.Expression;
        // FindType tries the exact full name first, then a class whose full name ends in "." plus
        // this name. For example, "Shape" matches "geo.Shape".
        Class baseClass = classLibrary.FindType(baseClassName);
        if (baseClass != null) {
          c = new Class(ns, className, baseClass);
        } else {
          // If there is no dynamic class by that name, the name is bound as a CLR type, so a
          // script class can derive from a .NET type. If this also fails, c stays null and the
          // check below throws.
          Type bindingType = Scope.TryBindType(_scope, baseClassName);
          if (bindingType != null) {
            c = new Class(ns, className, bindingType);
          }
        }
        if (c == null) {
          string error = String.Format("Class declaration of class {0} invalid because the base class {1} can not be found",
                                       ClassName, baseClassName);
          LogUtility.Error(error, null, LogEventTypes.OtherEvent);
          throw new ApplicationException(error);
        }

      } else {
        string ns, className;
        _GetNamespaceAndClassName(out ns, out className);
        c = new Class(ns, className);
      }

      c.IsPublic = IsPublic;

      List<Element> elements = new List<Element>();
      ClassBody.FindChildElements(
        elements,
        delegate (Element e) {
          return e is VariableDeclarationElement;
        },
        delegate (Element e) {
          return e is FunctionDeclaration || e is FunctionExpression;
        },
        true);
      // Each typed variable becomes a Property with the same public flag. An untyped one is logged
      // with the declaration's line and column and skipped, and the class is still built.
      foreach (VariableDeclarationElement vdElement in elements) {
        if (!String.IsNullOrEmpty(vdElement.VariableType)) {
          // A second variable with the same name makes Class.AddMember throw, which aborts the
          // whole evaluation.
          Property p = new Property(_scope, vdElement.VariableType, vdElement.VariableName);
          p.IsPublic = vdElement.IsPublic;
          c.AddMember(p);
        } else {
          string msg = String.Format("Variable {0} in expression {1} has no type declaration. Line {2}, column {3}",
                                     vdElement.VariableName, Expression, this.LineNo, this.ColumnNo);
          LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
        }
      }
      {
        List<Element> funcDeclarations = new List<Element>();
        ClassBody.FindChildElements(
          funcDeclarations,
          delegate (Element e) {
            return e is FunctionDeclaration;
          },
          true);

        foreach (FunctionDeclaration fe in funcDeclarations) {
          // A method is added only when its return type is non-empty and binds to a CLR type
          // through the declaring scope. Otherwise the function is logged and skipped.
          if (!String.IsNullOrEmpty(fe.ReturnType)) {
            Method method = null;
            Type returnType = Scope.TryBindType(_scope, fe.ReturnType);
            if (returnType != null) {
              method = new CompiledMethod(returnType, fe.Name, fe.Arguments, fe.FunctionBody, _scope);
              method.IsPublic = fe.IsPublic;
              c.AddMember(method);
            } else {
              string msg = String.Format("Unable to bind return type {0} in function declaration {1}. Line {2}, column {3}",
                                     fe.ReturnType, Expression, this.LineNo, this.ColumnNo);
              LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
            }
          } else {
            string msg = String.Format("Function declaration {0} in expression {1} has no return type. Line {2}, column {3}",
                                       fe.Name, Expression, this.LineNo, this.ColumnNo);
            LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
          }
        }
        // AddClass sets c.Library and marks the library dirty, so the type is emitted on the next
        // MakeLibrary and not here.
        classLibrary.AddClass(c);

        return c;
      }
    }

    /// <summary>
    /// Splits at the last dot. For example, "geo.shapes.Circle" gives ns "geo.shapes" and className
    /// "Circle". A name with no dot gets an empty namespace.
    /// </summary>
    private void _GetNamespaceAndClassName (out string ns, out string className) {
      if (ClassName.Contains(".")) {
        int i = ClassName.LastIndexOf('.');
        ns = ClassName.Substring(0, i);
        className = ClassName.Substring(i + 1);
      } else {
        className = ClassName;
        ns = "";
      }
    }
  }
}
