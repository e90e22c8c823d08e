/*
 * Models one declared rule variable: its name and type name, whether it is public or read-only,
 * whether it is an input, a return value or a local, and, for arrays, its rank, per-dimension
 * bounds and element type. The constructors and the VarTypeName setter derive rank and element
 * type from the type-name text; bounds come from that text or from the caller. The variable counts
 * as a defined array only when there is a bound above zero for each rank. WriteXML emits the
 * vardec element from this state. The static helpers parse type names, including generic ones
 * through the rule expression parser, for callers that hold only a string.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Represents an variable declaration (vardec element of a BRL file)
    /// </summary>
    public class Vardec : IVariable
    {
        private const string xmlTagVariable = "vardec";
        private const string xmlTagVariableName = "varname";
        private const string xmlTagVariableType = "vartype";
        private const string xmlTagComment = "comment";
        private const string xmlTagReturnArgument = "return";
        private const string xmlTagInputArgument = "argument";

        private string _comment = String.Empty;
        private bool _isPublic = false;
        /// <summary>
        /// Defaults to None, which Usage reports as "Local"; only the attribute constructor and the
        /// Attributes or Usage setters change it.
        /// </summary>
        private ParameterAttributes _argAttribs;

        private string _varName = "";
        private string _varTypeName = "";
        /// <summary>
        /// Stays empty for type names without brackets, such as "int".
        /// </summary>
        private string _varElementTypeName = "";
        
        // Symbolic value and default value are not used in RuleBase.
        // They are used to reflect values within Ruletype and BusinessFacts models in 
        // the graphical environment. These models might contain information that does
        // not need to be processed by the rulebase.
        private string _symbolicValue = String.Empty;
        private object _defaultValue = null;

        // Required for graphical representation.
        private int[] _dimensions;
        /// <summary>
        /// Counts bracketed positions, so "int[]" has rank 1 while _dimensions stays empty.
        /// </summary>
        private int _rank;
        
        /// <summary>
        /// Backs DefinedArray; true only when there is exactly one bound above zero per rank.
        /// </summary>
        private bool _mustDefineArray;

        private bool _isReadOnly = false;

        /// <summary>
        /// Null until ComputedBy is given a non-empty value.
        /// </summary>
        private string _computedBy = null;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public Vardec(string varName, string varTypeName)
        {
            _varName = varName;
            _varTypeName = varTypeName;

            // Parse the array type name if any
            _dimensions = null;
            _rank = 0;
            _mustDefineArray = false;
            // For "int[2,3]" this yields rank 2, bounds {2,3} and element "int", so DefinedArray
            // becomes true; "int[]" yields rank 1 with no bounds, so it stays false.
            ParseTypeName(varTypeName, out _rank, out _dimensions, out _varElementTypeName);

            // User specified an array bound explicitly?
            if (_dimensions != null && _dimensions.GetLength(0) > 0 && _HasCompleteArrayDeclaration(_rank, _dimensions))
            {
                _mustDefineArray = true;    // instantiate the array automatically when evaluating a rule
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Vardec(string varName, string varTypeName, int[] dimensions)
        {
            _varName = varName;
            _varTypeName = varTypeName;

            _dimensions = dimensions;
            // A null dimensions array throws here, and the rank comes from the number of bounds
            // rather than from the type name.
            _rank = dimensions.GetLength(0);
            // A zero or negative bound, as in {2,0}, leaves DefinedArray false.
            if (_rank > 0 && _HasCompleteArrayDeclaration(_rank, _dimensions))
            {
                _mustDefineArray = true;    // instantiate the array automatically when evaluating a rule
            }

            // Check and determine element type name
            if (_rank < 0)
            {
                throw new ApplicationException("Illegal array declaration of variable " + varTypeName + " " + varName
                    + ": Rank or Dimension must be >=0");
            }
            int rank = 0;
            // Recounts the rank from the commas in the type name, and it must equal the number of
            // bounds given: "double[,]" with {2,3} passes, while "double[]" or "double" with {2,3}
            // throws.
            _ParseTypeNameIfArray(out rank, out _varElementTypeName);
            if (rank != _rank)
            {
                throw new ApplicationException(string.Format("Inconsistent declaration of variable {0}: Number of array bounds given " +
                    "is different from the declared rank", varName));
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Vardec(string varName, string varTypeName, ParameterAttributes argInOrOut)
        {
            _varName = varName;
            _varTypeName = varTypeName;
            _argAttribs = argInOrOut;

            // Parse the array type name if any
            _dimensions = null;
            _mustDefineArray = false;
            // Parses the same way as the two-argument constructor; only the parameter attributes
            // are added.
            ParseTypeName(varTypeName, out _rank, out _dimensions, out _varElementTypeName);
            
            // User specified an array bound explicitly?
            if (_dimensions != null && _dimensions.GetLength(0) > 0 && _HasCompleteArrayDeclaration(_rank, _dimensions))
            {
                _mustDefineArray = true;    // instantiate the array automatically when evaluating a rule
            }
        }

        /// <summary>
        /// Counts the rank only: one for the bracket plus one per comma, so "string[,,]" gives rank
        /// 3 and element "string". A '[' without a closing ']' throws, and a name without '['
        /// returns rank 0 and an empty element name.
        /// </summary>
        public static void ParseTypeName(string typeName, out int rank, out string elementTypeName)
        {
            rank = 0;
            elementTypeName = "";

            int lbracket = typeName.IndexOf('[');
            if (lbracket >= 0 && typeName.EndsWith("]"))
            {
                elementTypeName = typeName.Substring(0, lbracket);
                rank = 1;
                for (int i = typeName.IndexOf(',', lbracket + 1); i > lbracket; i = typeName.IndexOf(',', i + 1))
                    rank += 1;
            }
            else if (lbracket >= 0 && !typeName.EndsWith("]"))
            {
                throw new ApplicationException("Type declaration with illegal type name" + typeName);
            }
        }

        /// <summary>
        /// Reads each bound between the separators. An empty bound before a comma becomes 0, while
        /// an empty last bound adds nothing, so "int[,]" gives rank 2 with bounds {0} and
        /// "int[3,4]" gives {3,4}. A '[' with no closing ']' is not an error here; the name is
        /// treated as a plain name with rank 0.
        /// </summary>
        public static void ParseTypeName(string typeName, out int rank, out int[] dimensions, out string elementTypeName)
        {
            List<int> arrayBounds = new List<int>();
            rank = 0;
            elementTypeName = "";

            int lbracket = typeName.IndexOf('[');
            if (lbracket >= 0 && typeName.EndsWith("]"))
            {
                string boundStr = "";
                elementTypeName = typeName.Substring(0, lbracket);
                rank = 1;
                int i = typeName.IndexOf(',', lbracket + 1);
                while (i > lbracket)
                {
                    rank += 1;

                    boundStr = typeName.Substring(lbracket + 1, i - lbracket - 1);
                    if (boundStr.Length > 0)
                    {
                        // Non-numeric bounds such as "int[n]" make Convert.ToInt32 throw a
                        // FormatException.
                        int bound = Convert.ToInt32(boundStr);
                        arrayBounds.Add(bound);
                    }
                    else
                    {
                        arrayBounds.Add(0);
                    }
                    
                    // Moves the start to this comma so the next bound is read between it and the
                    // following comma.
                    lbracket = i;
                    i = typeName.IndexOf(',', lbracket+1);
                }
                // The last bound lies between the final comma, or the '[', and the first ']' after
                // it.
                i = typeName.IndexOf(']',lbracket+1);
                boundStr = typeName.Substring(lbracket + 1, i - lbracket - 1);
                if (boundStr.Length > 0)
                {
                    int bound = Convert.ToInt32(boundStr);
                    arrayBounds.Add(bound);
                }

            }
            dimensions = arrayBounds.ToArray();
        }

        /// <summary>
        /// True when a '&lt;' sits at index 2 or later and a '&gt;' follows it, as in
        /// "List&lt;int&gt;"; "int" is false.
        /// </summary>
        public static bool IsGenericType(string typeId)
        {
            int start = typeId.IndexOf('<');
            int end = typeId.IndexOf('>');
            if (start > 1 && end > start)
                return true;
            return false;
        }

        /// <summary>
        /// Reads generic type syntax through the rule expression parser: the name is embedded in an
        /// expression, and the first type reference found supplies the generic name and the type
        /// names of its arguments. When no type reference is found, the outputs stay as an empty
        /// name, zero parameters and an empty array.
        /// </summary>
        public static void ParseGenericTypeId(string typeIdent, out string genericTypeId,
            out int nParams, out string[] paramTypeNames)
        {
            genericTypeId = "";
            nParams = 0;
            Predicate<GALDALOR.BRIX.Rules.Expressions.Element> predicate =
                delegate(Element e)
                {
                    return e is TypeRefElement;
                };

            ExpressionParser parser = new ExpressionParser();
            List<string> paramNames = new List<string>();
            // typeIdent &  is an invalid expression, so we fix it here by stripping the &
            string trueTypeIdent;
            // TrimEnd removes every trailing '&', not only one. An empty typeIdent fails on this
            // index, outside the try below, so that error is not wrapped.
            if (typeIdent[typeIdent.Length - 1] == '&')
                trueTypeIdent = typeIdent.TrimEnd('&');
            else
                trueTypeIdent = typeIdent;
            // Just parse the type name as a rule expression using our parser.
            // This gives us access to the element tree, and we can then find
            // any check element.
            try
            {
                // Parse errors from this expression are rethrown below with the type name added to
                // the message.
                string testExpr = String.Format("{0} ?_", trueTypeIdent);
                parser.Parse(testExpr, GALDALOR.BRIX.Rules.CodeGen.ExpressionType.RuleExpression);
                List<Element> found = parser.FindElements(predicate, false);
                if (found.Count > 0)
                {
                    TypeRefElement typeRef = found[0] as TypeRefElement;
                    if (typeRef != null)
                    {
                        genericTypeId = typeRef.GenericTypeName;
                        nParams = typeRef.GenericArgList.Count;
                        foreach (TypeRefElement arg in typeRef.GenericArgList)
                        {
                            paramNames.Add(arg.TypeName);
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // The parser's exception is kept as the inner exception.
                throw new ApplicationException
                    (string.Format("Illegal type declaration for type {0}. {1}", trueTypeIdent, ex.Message), ex);
            }

            paramTypeNames = paramNames.ToArray();
        }

        #region Public Interface

        public bool IsPublic
        {
            get { return _isPublic; }
            set { _isPublic = value; }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        public string ComputedBy
        {
            get { return _computedBy; }
            set 
            {
                // Null or empty values are ignored, so once set, the value cannot be cleared
                // through this property.
                if (!String.IsNullOrEmpty(value))
                    _computedBy = value;
            }
        }

        public ParameterAttributes Attributes
        {
            get { return _argAttribs; }
            set { _argAttribs = value; }
        }

        public string VarName
        {
            get { return _varName; }
            set { _varName = value; }
        }

        public string VarTypeName
        {
            get { return _varTypeName; }
            set 
            { 
                // Rank, dimensions and element type are parsed again here. DefinedArray is
                // recomputed from the new bounds.
                if (value != _varTypeName)
                {
                    // Assigning the current name does nothing. A new name goes through the bounds
                    // parser, so "int[5" is accepted as a non-array with rank 0.
                    _varTypeName = value;
                    ParseTypeName(_varTypeName, out _rank, out _dimensions, out _varElementTypeName);
                    _mustDefineArray = _dimensions != null && _dimensions.GetLength(0) > 0 && _HasCompleteArrayDeclaration(_rank, _dimensions);
                }
            }
        }

        public string SymbolicValue
        {
            get { return _symbolicValue; }
            set { _symbolicValue = value; }
        }

        public object DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public bool IsArray
        {
            get 
            {
                // Rank alone is enough, so "int[]" with no bounds counts as an array.
                if ((_dimensions != null && _dimensions.Length > 0) || _rank >= 1)
                    return true;
                return false;

            }
        }

        public bool IsString
        {
            get
            {
                // Arrays are judged by their element type, so "string[]" counts as a string
                // variable, as do "String" and "RuleString".
                string typeName = IsArray ? ElementTypeName : VarTypeName;
                return typeName == "string" || typeName == "String" || typeName == "RuleString";
            }
        }

        /// <summary>
        /// Returns array of dimension bounds. Array length = rank. 
        /// </summary>
        public int[] ArrayDimensions
        {
            // For "int[]" this is an empty array while ArrayRank is 1; after the bounds
            // constructor it is the same array object the caller passed.
            get { return _dimensions; }
        }

        public int ArrayRank
        {
            get { return _rank; }
        }

        /// <summary>
        /// Indicates whether the rule and action, and all rule methods called
        /// in the Action's execution path can create instances of the array on the fly.
        /// The Action/Rule concludeArray can instantiate this array.
        /// </summary>
        public bool DefinedArray
        {
            get { return _mustDefineArray; }
        }
        /// <summary>
        /// Returns array declaration without the brackets []. The array not contain bounds.
        /// </summary>
        public string ElementTypeName
        {
            // Empty for plain type names; for "int[3]" it is "int".
            get { return _varElementTypeName; }
        }

        /// <summary>
        /// Serializes the variable declaration to XML.
        /// </summary>
        public void WriteXML(XmlWriter writer)
        {
            // Child elements come in a fixed order: comment, public, readonly, varname and
            // vartype, then arrayBounds, symbolicvalue and defaultvalue when present.
            writer.WriteStartElement(xmlTagVariable);

            if (_comment.Length > 0)
            {
                writer.WriteStartElement(xmlTagComment);
                writer.WriteString(_comment);
                writer.WriteEndElement();
            }
            
            if(IsPublic)
            {
                writer.WriteStartElement("public");
                writer.WriteEndElement();
            }

            
            if (IsReadOnly)
            {
                writer.WriteStartElement("readonly");
                writer.WriteEndElement();
            }
            
            
            writer.WriteStartElement(xmlTagVariableName);
            writer.WriteString(VarName);
            writer.WriteEndElement();
            writer.WriteStartElement(xmlTagVariableType);
            writer.WriteString(VarTypeName);
            writer.WriteEndElement();

            // Bounds are written only for defined arrays and are joined with commas, so {2,3}
            // becomes "2,3"; "int[]" writes none.
            if (IsArray && DefinedArray)
            {
                // declared array bounds
                writer.WriteStartElement("arrayBounds");
                string boundsString = "";
                for (int i = 0; i < this._dimensions.Length; i++)
                {
                    if (i > 0)
                        boundsString += ",";
                    boundsString += _dimensions[i].ToString();
                }
                writer.WriteString(boundsString);
                writer.WriteEndElement();
            }
            
            if (!String.IsNullOrEmpty(_symbolicValue))
                writer.WriteElementString("symbolicvalue", _symbolicValue);
           
            if (_defaultValue != null)
            {
                writer.WriteStartElement("defaultvalue");
                string defValue;
                // Doubles use the invariant culture, so 1.5 is always written as "1.5"; other
                // values use their own ToString, which can depend on the current culture.
                if (_defaultValue is double)
                    defValue = ((double)_defaultValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                else
                    defValue = _defaultValue.ToString();
                writer.WriteString(defValue);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public static string[] VarTypes
        {
            get
            {
                // A new array is built on every read, so a caller may change it without affecting
                // later reads.
                return new string[] { "int", "string", "double", "bool", "object", "string[]", "int[]", "double[]", "object[]" };
            }
            
        }

        public string Usage
        {
            get 
            {
                // Only an exact In or Out matches; a combined In|Out or any other value reads as
                // "Local".
                if (Attributes ==  System.Reflection.ParameterAttributes.In)
                    return "In";
                if (Attributes == System.Reflection.ParameterAttributes.Out)
                    return "Return";
                return "Local";
            }
            set 
            {
                // The comparison ignores case. "Out" and "Return" both store Out, which reads back
                // as "Return", and any other text stores None.
                if (String.Compare(value, "In", true) == 0)
                    Attributes = System.Reflection.ParameterAttributes.In;
                else if (String.Compare(value, "Out", true) == 0 || 
                            String.Compare(value, "Return", true) == 0)
                    Attributes = System.Reflection.ParameterAttributes.Out;
                else
                    Attributes = System.Reflection.ParameterAttributes.None;
            }
        }

        #endregion

        #region Internals
        /// <summary>
        /// For a positive rank there must be exactly one bound per rank, each above zero: {2,3} at
        /// rank 2 passes, while {2,0} or {0} at rank 2 fails.
        /// </summary>
        private static bool _HasCompleteArrayDeclaration(int rank, int[] dimensions)
        {
            bool complete = false;
            if (rank == 0)
            {
                // Empty array declaration, like string[]. Must be accompanied with an initializer.
                complete = true;
            }
            else if (rank > 0 && dimensions.GetLength(0) == rank)
            {
                complete = true;
                for (int i = 0; i < rank; i++)
                {
                    if (dimensions[i] <= 0)
                        complete = false;
                }
            }
            return complete;
        }

        /// <summary>
        /// Counts the rank of this instance's type name from its commas and returns the element
        /// name through the out parameter; the bounds constructor passes its own element-name field
        /// as that parameter.
        /// </summary>
        private void _ParseTypeNameIfArray(out int rank, out string elementTypeName)
        {
            rank = 0;
            elementTypeName = "";

            // It is not allowed to have spaces between '[' and ']'
            int lbracket = _varTypeName.IndexOf('[');
            if (lbracket < 0)
            {
                if (IsArray)
                    _varElementTypeName = _varTypeName;
                return;
            }
            else if (lbracket >= 0 && _varTypeName.EndsWith("]"))
            {
                elementTypeName = _varTypeName.Substring(0, lbracket);
                rank = 1;
                int j = _varTypeName.IndexOf(',', lbracket + 1);
                while (j > lbracket)
                {
                    rank += 1;
                    j = _varTypeName.IndexOf(',', j + 1);
                }
            }
            else if (lbracket >= 0 && !_varTypeName.EndsWith("]"))
            {
                throw new ApplicationException("Type declaration with illegal type name" + _varTypeName);
            }
        }
        #endregion
    }
}
