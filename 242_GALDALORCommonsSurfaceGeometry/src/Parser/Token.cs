/*
 * Turns one piece of macro text, held in Value, into a typed token and fills only the fields that
 * type uses. Parse picks the route. In quick-parse mode it only classifies the text through
 * TokenTypeClass. In full mode, an expression's first token may only be a command, and other text
 * is routed by shape: slashes go to knuckle markers or to angle and intersection parsing, '<' or
 * '>' go to limits, and the rest goes to the general type lookup. The helper parsers share the
 * trimmed _prefix and _postfix parts and resolve names through the parser's Find methods into
 * RefToken and RefToken2.
 */
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace GALDALOR.Commons.SurfaceGeometry.Parser
{
    public class Token : ExpressionItem
    {
        public string OrginalText;
        /// <summary>
        /// Parse trims spaces and commas from both ends of this text and writes the result back
        /// before classifying it.
        /// </summary>
        public string Value;

        /// <summary>
        /// Trimmed parts before and after the first '/', shared by ParseAngleOrIntersect and
        /// ParseIntersect.
        /// </summary>
        private string _prefix;
        private string _postfix;

        public EnumTokenType TokenType;

        /// <summary>
        /// Set only for AngleInOut tokens; AngleIn and AngleOut carry a number only when their code
        /// is Fixed.
        /// </summary>
        public EnumAngleCode AngleInCode;
        public EnumAngleCode AngleOutCode;

        public double AngleIn;
        public double AngleOut;

        /// <summary>
        /// In and Out record which side of a slash token named a command; CommandValue is the
        /// number after '=' in that part, or 0 when it is absent.
        /// </summary>
        public EnumCommandType CommandTypeIn;
        public EnumCommandType CommandTypeOut;
        public double CommandValue;

        /// <summary>
        /// IntersectRestriction is the axis of the third slash part in a curve-curve intersection;
        /// IntersectAsign says whether the value is an equality, greater-than or less-than test.
        /// </summary>
        public EnumIntersectPlane IntersectRestriction ;
        public EnumIntersectAsign IntersectAsign;

        /// <summary>
        /// Holds an axis for an axis intersection, or CurveCurve when the text after the slash
        /// names another curve, plane or point; it stays Undefined when neither matches.
        /// </summary>
        public EnumIntersectPlane IntersectPlane = EnumIntersectPlane.Undefined;

        /// <summary>
        /// IntersectValue is the number as written. For an X intersection given by frame number,
        /// IntersectValueFromFrameNumber holds the position found through Parser.GetPosOfFrameNo.
        /// </summary>
        public double IntersectValue;
        public double IntersectValueFromFrameNumber;

        public EnumProjection TangentAxis;
        public double TangentValue;

        /// <summary>
        /// Limit defaults are less-than along Y. LimitValue stays null unless the limit text is a
        /// number; a named limit goes to RefToken instead.
        /// </summary>
        public GeometryRestrictions LimitRestriction = GeometryRestrictions.LessThan;

        public double? LimitValue;
        public EnumIntersectPlane LimitAxis = EnumIntersectPlane.Y;

        public MacroParserBase Parser { get; }
        public Definition Definition { get; }

        /// <summary>
        /// Overwritten by each TokenTypeClass.GetTokenType call made for this token, so it reflects
        /// the last lookup; ParseIntersect also sets it for '#' frame values on X.
        /// </summary>
        private bool _isUsingFrameSpacings;

        public Vector3D VectorIn
        {
            get; set;
        }

        public Vector3D VectorOut
        {
            get; set;
        }

        public TransformationData TransformationData;

        /// <summary>
        /// RefToken holds a variable's target, a limit reference or the first-named intersection
        /// object; RefToken2 holds the second curve, plane or point of a curve-curve intersection.
        /// </summary>
        public Token RefToken;
        public Token RefToken2;

        public object RefObject;

        /// <summary>
        /// Numbers for Point2D, Point3D and DoubleValue tokens.
        /// </summary>
        public List<double> DoubleList;

        public CommandType CommandType = new CommandType();
        /// <summary>
        /// Starts true; only the branches that read a command value from a postfix or restriction
        /// part can set it false.
        /// </summary>
        public bool HasCommandValue = true;

        public bool IsUsingFrameSpacings
        {
            get { return _isUsingFrameSpacings; }
            set
            {
                _isUsingFrameSpacings = value;
            }
        }

        public Token(MacroParserBase parser)
        {
            Parser = parser;
        }

        /// <summary>
        /// The other constructor leaves Definition null.
        /// </summary>
        public Token(MacroParserBase parser, Definition definition)
        {
            Parser = parser;
            Definition = definition;
        }

        /// <summary>
        /// In quick-parse mode only the type is found, plus the CommandType for commands; other
        /// fields stay at their defaults. In full mode with first set, the text is checked only as
        /// a command. Otherwise slash text goes to knuckle markers or ParseAngleOrIntersect. Text
        /// with '&lt;' or '&gt;', other than exactly "&lt;&gt;" or "&gt;&lt;", goes to ParseLimits,
        /// and the rest goes to the general lookup, whose result object is cast according to the
        /// type.
        /// </summary>
        public void Parse(bool first = false)
        {
            // For example ", 1.5," becomes "1.5".
            Value = Value.Trim(" ,".ToCharArray());
            Value = Value.TrimEnd(" ,".ToCharArray());

            if (Parser.DoQuickParse)
            {
                object valueObject;
                TokenType = TokenTypeClass.GetTokenType(Parser, Value, out valueObject, out _isUsingFrameSpacings);
                if (TokenType == EnumTokenType.Command)
                    CommandType = (CommandType)valueObject;
            }
            else
            {
                if (first)
                {
                    object valueObject;
                    TokenType = TokenTypeClass.GetTokenCommandType(Parser, Value, out valueObject);
                    if (TokenType == EnumTokenType.Command)
                        CommandType = (CommandType)valueObject;
                }
                else
                {
                    if (Value.Contains('/'))
                    {
                        // Only these exact forms are knuckle lines; any other slash text is an
                        // angle pair, a command pair or an intersection.
                        if (Value == "-//-" ||
                            Value == "-/X/-" ||
                            Value == "-/Y/-" ||
                            Value == "-/Z/-")
                        {
                            TokenType = EnumTokenType.KnuckleLine;
                        }
                        else if(Value == "-//--")
                        {
                            TokenType = EnumTokenType.KnuckleLineFreeIn;
                        }
                        else
                        {
                            ParseAngleOrIntersect();
                        }
                    }
                    else
                     if ((Value.Contains('<') || Value.Contains('>')) && Value != "<>" && Value != "><")
                    {
                        ParseLimits();
                    }
                    else
                    {
                        object valueObject;
                        TokenType = TokenTypeClass.GetTokenType(Parser, Value, out valueObject, out _isUsingFrameSpacings);
                        // Each type's lookup result goes into its own field; types not listed keep
                        // only TokenType.
                        switch (TokenType)
                        {
                            case EnumTokenType.Command:
                                {
                                    CommandType = (CommandType)valueObject;
                                }
                                break;

                            case EnumTokenType.Variable:
                                {
                                    RefToken = (Token)valueObject;
                                }
                                break;

                            case EnumTokenType.Point2D:
                            case EnumTokenType.Point3D:
                            case EnumTokenType.DoubleValue:
                                {
                                    DoubleList = (List<double>)valueObject;
                                }
                                break;

                            case EnumTokenType.Transformation:
                                {
                                    TransformationData = (TransformationData)valueObject;
                                }
                                break;

                            // Side-code tangents are read from Value itself rather than from the
                            // lookup result.
                            case EnumTokenType.SideCodeTangent:
                                ParseTangent(Value);
                                break;
                            case EnumTokenType.RefPoint:
                                RefObject = valueObject;
                                break;
                        }
                    }
                }
            }
        }

      

        /// <summary>
        /// Reads axis=value after trimming '*' and spaces, so "*x=2.5" gives X and 2.5. Fewer than
        /// two parts returns early. A non-numeric value sets TangentValue to 0 and also returns
        /// early. A first letter other than x, y or z leaves TangentAxis unchanged.
        /// </summary>
        private void ParseTangent(string token)
        {
            var texts = token.Trim("* ".ToCharArray()).Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (texts.Length < 2)
                return;

            var text = texts[0].ToLower();
            if (!double.TryParse(texts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out TangentValue))
                return;

            switch (text[0])
            {
                case 'x':
                    TangentAxis = EnumProjection.X;
                    break;
                case 'y':
                    TangentAxis = EnumProjection.Y;
                    break;
                case 'z':
                    TangentAxis = EnumProjection.Z;
                    break;
            }
        }

        /// <summary>
        /// An optional leading x, y or z picks the axis; otherwise the axis is Y and the operator
        /// is expected at position 0. For "x&lt;10" the axis is X and index 1 holds '&lt;', so the
        /// test is LessThan. Splitting on '&lt;' gives ["x", "10"], and the last part, 10, becomes
        /// LimitValue.
        /// </summary>
        private void ParseLimits()
        {
            var text = Value.ToLower();
            int startIndex = 1;
            if (text[0] == 'x')
                LimitAxis = EnumIntersectPlane.X;
            else if (text[0] == 'y')
                LimitAxis = EnumIntersectPlane.Y;
            else if (text[0] == 'z')
                LimitAxis = EnumIntersectPlane.Z;
            else
            {
                LimitAxis = EnumIntersectPlane.Y;
                startIndex = 0;
            }

            // The split on spaces is kept only when no operator sits at startIndex, and the
            // restriction then defaults to LessThan.
            var texts = Value.Split(" ".ToCharArray());
            if (startIndex == 0 && text[startIndex] == '<')
            {
                LimitRestriction = GeometryRestrictions.LessThan;
                texts = Value.Split("<".ToCharArray());
            }
            else if (startIndex == 0 && text[startIndex] == '>')
            {
                LimitRestriction = GeometryRestrictions.GreaterThan;
                texts = Value.Split(">".ToCharArray());
            }
            else if (startIndex == 1 && text[startIndex] == '<')
            {
                LimitRestriction = GeometryRestrictions.LessThan;
                texts = Value.Split("<".ToCharArray());
            }
            else if (startIndex == 1 && text[startIndex] == '>')
            {
                LimitRestriction = GeometryRestrictions.GreaterThan;
                texts = Value.Split(">".ToCharArray());
            }
            else
                LimitRestriction = GeometryRestrictions.LessThan;

            if (texts.Length == 0)
                return;

            // Only one or two parts are resolved, using the last one: a surface-like name goes to
            // RefToken and a number to LimitValue. Any other result leaves both unset, yet the
            // token is still typed Limit.
            if (texts.Length == 1 || texts.Length == 2)
            {
                var restrictionValue = texts[texts.Length-1];
                object valueObject;
                switch (TokenTypeClass.GetTokenType(Parser, restrictionValue, out valueObject, out _isUsingFrameSpacings))
                {
                    case EnumTokenType.Plane:
                    case EnumTokenType.Surface:
                    case EnumTokenType.SurfaceObject:
                    case EnumTokenType.Cylinder:
                    case EnumTokenType.FacetSurface:
                        RefToken = (Token)valueObject;
                        break;
                    case EnumTokenType.DoubleValue:
                        LimitValue = ((List<double>)valueObject)[0];
                        break;
                }
            }
            TokenType = EnumTokenType.Limit;
        }

        /// <summary>
        /// Split treats each '/' as a separator, so "C1/C2/X&gt;3" gives three parts and two
        /// adjacent slashes produce an empty part between them.
        /// </summary>
        private void ParseAngleOrIntersect()
        {
            object valueObject;
            var texts = Value.Split("//".ToCharArray());
            if (!texts.Any())
                return;

            double doubleValue;
            _prefix = texts[0];
            _prefix = _prefix.Trim(" //".ToCharArray());
            _prefix = _prefix.TrimEnd(" //".ToCharArray());
            // Prefix cases are checked in order. An empty prefix leaves the in-angle code at its
            // default, and a number is a Fixed angle, so "-5" is Fixed -5, not Free. A leading '-'
            // means Free and '*' means Slave. A command name makes a Command token, and anything
            // else is an intersection with a named object.
            if (_prefix.Length <= 0 )
            {
                TokenType = EnumTokenType.AngleInOut;
            }
            else if (double.TryParse(_prefix, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
            {
                TokenType = EnumTokenType.AngleInOut;
                AngleInCode = EnumAngleCode.Fixed;
                AngleIn = doubleValue;
            }
            else if (_prefix[0] == '-')
            {
                TokenType = EnumTokenType.AngleInOut;
                AngleInCode = EnumAngleCode.Free;
            }
            else if (_prefix[0] == '*')
            {
                TokenType = EnumTokenType.AngleInOut;
                AngleInCode = EnumAngleCode.Slave;
            }
            else if (TokenTypeClass.GetTokenType(Parser, _prefix, out valueObject, out _isUsingFrameSpacings) == EnumTokenType.Command)
            {
                TokenType = EnumTokenType.Command;
                CommandTypeIn = ((CommandType)valueObject).Type;
                // The command value comes from the text after '=' in the prefix, so "NAME=5" gives
                // 5.
                if (ParseCommandValue(_prefix, out CommandValue))
                {
                    HasCommandValue = true;
                }
            }
            else
            {
                // The name is tried as a curve, then a plane, then a surface; each later lookup
                // runs only while RefToken is still null.
                TokenType = EnumTokenType.Intersection;
                Parser.FindCurve(_prefix, out RefToken);
                if(RefToken == null)
                {
                    Parser.FindPlane(_prefix, out RefToken);
                }
                if (RefToken == null)
                {
                    Parser.FindSurface(_prefix, out RefToken);
                }
            }

            // The postfix is read according to what the prefix produced; for example "12.5/-"
            // gives AngleIn Fixed 12.5 and AngleOut Free.
            if (texts.Length > 1)
            {
                _postfix = texts[1];
                _postfix = _postfix.Trim(" //".ToCharArray());
                _postfix = _postfix.TrimEnd(" //".ToCharArray());
                if (TokenType == EnumTokenType.AngleInOut)
                {
                    if (_postfix.Length > 0)
                    {
                        if (double.TryParse(_postfix, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
                        {
                            AngleOutCode = EnumAngleCode.Fixed;
                            AngleOut = doubleValue;
                        }
                        else if (_postfix[0] == '-')
                        {
                            AngleOutCode = EnumAngleCode.Free;
                        }
                        else if (_postfix[0] == '*')
                        {
                            AngleOutCode = EnumAngleCode.Slave;
                        }
                        else if (TokenTypeClass.GetTokenType(Parser, _postfix, out valueObject, out _isUsingFrameSpacings) == EnumTokenType.Command)
                        {
                            // A command after an angle turns the whole token into a Command and
                            // keeps any in-angle already set.
                            TokenType = EnumTokenType.Command;
                            CommandTypeOut = ((CommandType)valueObject).Type;
                            HasCommandValue = ParseCommandValue(_postfix, out CommandValue);
                        }
                    }
                }
                else if (TokenType == EnumTokenType.Intersection)
                {
                    // A third part means a curve-curve intersection with an axis restriction; two
                    // parts mean an axis or curve intersection.
                    if (texts.Length > 2)
                    {
                        ParseCurveCurveIntersectionWithRestriction(Parser, _postfix, texts[2]);
                    }
                    else
                    {
                        ParseIntersect();
                    }
                }
                else if (TokenTypeClass.GetTokenType(Parser, _postfix, out valueObject, out _isUsingFrameSpacings) == EnumTokenType.Command)
                {
                    // Here the prefix was a command, so a command postfix sets the out side and
                    // reads CommandValue again from the postfix.
                    TokenType = EnumTokenType.Command;
                    CommandTypeOut = ((CommandType)valueObject).Type;
                    HasCommandValue = ParseCommandValue(_postfix, out CommandValue);
                }
            }
        }

        /// <summary>
        /// If reference is a command, valueString is read as its plain number and nothing else is
        /// set. Otherwise reference is looked up as a curve into RefToken2 and the intersection
        /// becomes CurveCurve. The first letter of valueString then gives the restriction axis, and
        /// the rest gives a value: "X&gt;3.5" gives X, GreaterThan and 3.5. Without an X, Y or Z
        /// axis the value is not read.
        /// </summary>
        public void ParseCurveCurveIntersectionWithRestriction(MacroParserBase parser, string reference, string valueString)
        {
            object valueObject;
            if (TokenTypeClass.GetTokenType(parser, reference, out valueObject, out _isUsingFrameSpacings) == EnumTokenType.Command)
            {
                CommandTypeIn = ((CommandType)valueObject).Type;
                HasCommandValue = Double.TryParse(valueString, NumberStyles.Any, CultureInfo.InvariantCulture, out CommandValue);
                return;
            }

            if (reference != null)
            {
                Parser.FindCurve(reference, out RefToken2);
                IntersectPlane = EnumIntersectPlane.CurveCurve;
            }

            SetIntersectionRestrictionPlane(valueString);

            if (!IntersectionRestrictionPlaneDefined())
                return;

            // The operator must come after at least one character, and '=' is looked for first, so
            // any text with '=' past its start is read as equality; a '#' in front of an equality
            // value is dropped.
            if (valueString.IndexOf('=') >= 1)
            {
                var texts = valueString.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (texts.Length > 1)
                {
                    if (texts[1][0] == '#')
                    {
                        IntersectAsign = EnumIntersectAsign.Eqal;
                        Double.TryParse(texts[1].Substring(1), NumberStyles.Any, CultureInfo.InvariantCulture, out IntersectValue);
                    }
                    else
                    {
                        IntersectAsign = EnumIntersectAsign.Eqal;
                        Double.TryParse(texts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out IntersectValue);
                    }
                    return;
                }
            }
            else if (valueString.IndexOf('>') >= 1)
            {
                var texts = valueString.Split(">".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (texts.Length > 1)
                {
                    IntersectAsign = EnumIntersectAsign.GreaterThan;
                    Double.TryParse(texts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out IntersectValue);
                    return;
                }
            }
            else if (valueString.IndexOf('<') >= 1)
            {
                var texts = valueString.Split("<".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (texts.Length > 1)
                {
                    IntersectAsign = EnumIntersectAsign.LessThan;
                    Double.TryParse(texts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out IntersectValue);
                    return;
                }
            }
        }

        private bool IntersectionAxisDefined()
        {
            return IntersectPlane == EnumIntersectPlane.X ||
                   IntersectPlane == EnumIntersectPlane.Y ||
                   IntersectPlane == EnumIntersectPlane.Z;
        }

        private bool IntersectionRestrictionPlaneDefined()
        {
            return IntersectRestriction == EnumIntersectPlane.X ||
                   IntersectRestriction == EnumIntersectPlane.Y ||
                   IntersectRestriction == EnumIntersectPlane.Z;
        }

        /// <summary>
        /// Reads the text after the slash for a two-part intersection. A first letter x, y or z
        /// sets the axis, and an operator after it gives the number. With no operator, or no axis
        /// letter, the text goes to ParseCurveCurveIntersection as a name. A curve name starting
        /// with x, y or z therefore first sets an axis, which becomes CurveCurve when the name
        /// resolves.
        /// </summary>
        public void ParseIntersect()
        {
            if (_postfix == "")
                return;

            SetIntersectPlane(_postfix);

            if (IntersectionAxisDefined())
            {
                if (_postfix.IndexOf('=') >= 1)
                {
                    var texts = _postfix.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (texts.Length > 1)
                    {
                        // On the X axis a '#' value is a frame number: IntersectValue keeps the
                        // number, and IntersectValueFromFrameNumber gets the position looked up
                        // for it.
                        if (IntersectPlane == EnumIntersectPlane.X && texts[1][0] == '#')
                        {
                            _isUsingFrameSpacings = true;   // #1.23
                            IntersectAsign = EnumIntersectAsign.Eqal;

                            var text = texts[1];
                            // A fractional frame number is placed between its frame and the next
                            // one. For #12.25, frameNr is 12 and remainder 0.25, giving p1 + (p2 -
                            // p1) * 0.25, where p1 and p2 are the positions of #12 and #13.
                            if (text.Contains("."))
                            {
                                text = texts[1].Substring(1); // #1.23 -> 1.23
                                double val;
                                Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
                                IntersectValue = val;
                                int frameNr = (int)val;
                                double remainder = val - frameNr;

                                double p1;
                                Parser.GetPosOfFrameNo("#" + frameNr.ToString(), out p1);
                                double p2;
                                Parser.GetPosOfFrameNo("#" + (frameNr + 1).ToString(), out p2);
                                double distanceBetweenFrames = p2 - p1;

                                IntersectValueFromFrameNumber = p1 + distanceBetweenFrames * remainder;

                                
                            }
                            else
                            {
                                // A whole frame number, for example #12, is looked up directly
                                // with its '#' prefix.
                                Parser.GetPosOfFrameNo(text, out IntersectValueFromFrameNumber);
                                text = texts[1].Substring(1);
                                Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out IntersectValue);
                            }
                        }
                        else if (texts[1][0] == '#')
                        {
                            // On Y or Z the '#' is dropped and the number is used as written.
                            IntersectAsign = EnumIntersectAsign.Eqal;
                            Double.TryParse(texts[1].Substring(1), NumberStyles.Any, CultureInfo.InvariantCulture, out IntersectValue);
                        }
                        else
                        {
                            IntersectAsign = EnumIntersectAsign.Eqal;
                            Double.TryParse(texts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out IntersectValue);
                        }
                        return;
                    }
                }
                else if (_postfix.IndexOf('>') >= 1)
                {
                    var texts = _postfix.Split(">".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (texts.Length > 1)
                    {
                        IntersectAsign = EnumIntersectAsign.GreaterThan;
                        Double.TryParse(texts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out IntersectValue);
                        return;
                    }
                }
                else if (_postfix.IndexOf('<') >= 1)
                {
                    var texts = _postfix.Split("<".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (texts.Length > 1)
                    {
                        IntersectAsign = EnumIntersectAsign.LessThan;
                        Double.TryParse(texts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out IntersectValue);
                        return;
                    }
                }
                else
                {
                    // An axis letter with no operator is read as a name.
                    ParseCurveCurveIntersection();
                    return;
                }
            }
            else
            {
                ParseCurveCurveIntersection();
            }
        }

        /// <summary>
        /// Tries the text as a curve, then a plane, then a point, and stops at the first match,
        /// which makes this a CurveCurve intersection with the match in RefToken2. If all three
        /// fail, a command name sets CommandTypeIn with a CommandValue of 1.0; otherwise nothing is
        /// set.
        /// </summary>
        private void ParseCurveCurveIntersection()
        {
            if(Parser.FindCurve(_postfix, out RefToken2) ||
               Parser.FindPlane(_postfix, out RefToken2) ||
               Parser.FindPoint(_postfix, out RefToken2))
               {
                    IntersectPlane = EnumIntersectPlane.CurveCurve;
                    return;
               }
            object valueObject;
            if (TokenTypeClass.GetTokenType(Parser, _postfix, out valueObject,out _isUsingFrameSpacings) == EnumTokenType.Command)
            {
                CommandTypeIn = ((CommandType)valueObject).Type;
                CommandValue = 1.0;
            }
        }

        /// <summary>
        /// Only the first character counts, in either case; any other character leaves
        /// IntersectPlane as it was.
        /// </summary>
        private void SetIntersectPlane(string intersectPlane)
        {
            switch (intersectPlane[0])
            {
                case 'X':
                case 'x':
                    IntersectPlane = EnumIntersectPlane.X;
                    break;
                case 'Y':
                case 'y':
                    IntersectPlane = EnumIntersectPlane.Y;
                    break;
                case 'Z':
                case 'z':
                    IntersectPlane = EnumIntersectPlane.Z;
                    break;
            }
        }

        /// <summary>
        /// Same rule as SetIntersectPlane, applied to IntersectRestriction.
        /// </summary>
        private void SetIntersectionRestrictionPlane(string restrictionPlane)
        {
            switch (restrictionPlane[0])
            {
                case 'X':
                case 'x':
                    IntersectRestriction = EnumIntersectPlane.X;
                    break;
                case 'Y':
                case 'y':
                    IntersectRestriction = EnumIntersectPlane.Y;
                    break;
                case 'Z':
                case 'z':
                    IntersectRestriction = EnumIntersectPlane.Z;
                    break;
            }
        }

        /// <summary>
        /// Returns true when the text has '=' with a non-empty part after it, and reads the number
        /// from that second part. A part that isn't numeric still returns true, with 0. "NAME=5"
        /// gives 5, while "=5" has one part once empty entries are removed and returns false.
        /// </summary>
        private static bool ParseCommandValue(string token, out double commandValue)
        {
            commandValue = 0;
            if (!token.Contains("="))
                return false;

            var texts = token.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (texts.Length > 1)
            {
                Double.TryParse(texts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out commandValue);
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return "Token, " + Value;
        }

     
    }
}
