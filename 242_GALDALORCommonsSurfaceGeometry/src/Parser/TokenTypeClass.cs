/*
 * Classifies single macro tokens for MacroParserBase. GetTokenType takes the text before the first
 * '=' and tries several forms in a fixed order: sorting and side-code markers, a bracketed point,
 * a translation, a frame-relative number, a plain or two-term number, named objects looked up
 * through the parser, and finally a command name. The first match decides the type and the out
 * value. The private parsers only do string arithmetic, except ParseFrameNumber, which turns frame
 * numbers into positions through the parser and flags that the frame table is in use. Numbers are
 * always read with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.SurfaceGeometry.Parser
{
    public class TokenTypeClass
    {
        /// <summary>
        /// True for the nine token types that refer to named geometry, such as curves, surfaces,
        /// planes, rooms and reference points; markers, numbers, points and commands give false.
        /// </summary>
        public static bool TokenIsGeometryObject(Token token)
        {
            if (
                token.TokenType == EnumTokenType.Curve ||
                token.TokenType == EnumTokenType.Surface ||
                token.TokenType == EnumTokenType.FacetSurface ||
                token.TokenType == EnumTokenType.RefPoint ||
                token.TokenType == EnumTokenType.Plane ||
                token.TokenType == EnumTokenType.Cylinder ||
                token.TokenType == EnumTokenType.SurfaceObject ||
                token.TokenType == EnumTokenType.ConnectionSurface ||
                token.TokenType == EnumTokenType.Room
            )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks only whether the text before the first '=' is a command name; for "X=5" it tests
        /// "X". value receives the CommandType on success and stays null otherwise.
        /// </summary>
        public static EnumTokenType GetTokenCommandType(MacroParserBase parser, string tokenParam, out object value)
        {
            value = null;
            if (tokenParam.Length <= 0)
                return EnumTokenType.Undefined;

            CommandType cmdType;
            var token = tokenParam.Split("=".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries)[0];
            if (parser.IsCommandType(token, out cmdType))
            {
                value = cmdType;
                return EnumTokenType.Command;
            }
            return EnumTokenType.Undefined;
        }


        /// <summary>
        /// Returns the token type and sets value to the matching payload: a List&lt;double&gt; for
        /// numbers and points, TransformationData, a found Token, or a CommandType. value stays
        /// null for markers and for Undefined. isUsingFrameNumbers is true when a point or number
        /// was given through frame numbers.
        /// </summary>
        public static EnumTokenType GetTokenType(MacroParserBase parser, string tokenParam, out object value, out bool isUsingFrameNumbers, EnumDefinitionType defType = EnumDefinitionType.Undefined)
        {
            isUsingFrameNumbers = false;
            value = null;
            if (tokenParam.Length <= 0)
                return EnumTokenType.Undefined;

            double doubleValue;
            Token tokenValue;
            CommandType cmdType;
            List<double> doubleList;
            TransformationData transData;

            // RemoveEmptyEntries drops empty pieces, so "=a" yields "a"; a string made only of '='
            // characters yields null and therefore Undefined.
            var token = tokenParam.Split("=".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
            if (token == null)
                return EnumTokenType.Undefined;

            // Quick parse recognizes only command names and plain numbers; sums, points, frame
            // numbers and named objects all come out Undefined.
            if (parser.DoQuickParse)
            {
                if (parser.IsCommandType(token, out cmdType))
                {
                    value = cmdType;
                    return EnumTokenType.Command;
                }
                if (double.TryParse(token, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
                {
                    List<double> tempList = new List<double> { doubleValue };
                    value = tempList;
                    return EnumTokenType.DoubleValue;
                }
                return EnumTokenType.Undefined;
            }

            // The exact tokens "**" and "***" must be matched before the single-star check below,
            // which would otherwise claim them.
            if (token == "**")
            {
                return EnumTokenType.BestFitSorting;
            }
            if (token == "***")
            {
                return EnumTokenType.BestFitSortingKeepEnds;
            }
            // Any other token starting with '*' is a tangent side code when the whole parameter
            // contains '=', as in "*=1", and a skip-sorting marker otherwise.
            if (token[0] == '*')
            {
                if (tokenParam.Contains('='))
                    return EnumTokenType.SideCodeTangent;
                else
                    return EnumTokenType.SkipSorting;
            }
            if (token == "<>")
            {
                return EnumTokenType.KnucklePoints;
            }
            // "m" and "p" match in either case, so these single letters are never looked up as
            // object names below.
            if (string.Equals(token, "m", System.StringComparison.OrdinalIgnoreCase))
            {
                return EnumTokenType.SideCodeMainFrame;
            }
            if (string.Equals(token, "p", System.StringComparison.OrdinalIgnoreCase))
            {
                return EnumTokenType.SideCodePlane;
            }

            // These branches form one chain, so a bracketed list that parses to neither 2 nor 3
            // values, such as "(1,2,3,4)", skips every later check and ends as Undefined.
            if (ParsePoint(parser, token, out doubleList, out isUsingFrameNumbers))
            {
                value = doubleList;
                if (doubleList.Count == 2)
                    return EnumTokenType.Point2D;
                if (doubleList.Count == 3)
                    return EnumTokenType.Point3D;
            }
            else if (ParseTransformation(token, out transData))
            {
                // Reached only when ParsePoint fails, as for "(X+5)", whose inner text is not a
                // list of numbers.
                value = transData;
                return EnumTokenType.Transformation;
            }
            else if (ParseFrameNumber(parser, token, out doubleValue))
            {
                // Reports frame use to the caller; ParseFrameNumber has already set the parser's
                // IsUsingFrameTable flag.
                isUsingFrameNumbers = true;
                List<double> tempList = new List<double> { doubleValue };
                value = tempList;
                return EnumTokenType.DoubleValue;
            }
            else if (ParseNumber(token, out doubleValue))
            {
                List<double> tempList = new List<double> { doubleValue };
                value = tempList;
                return EnumTokenType.DoubleValue;
            }
            else if (parser.FindCurve(token, out tokenValue))
            {
                // Name lookups run in this order and the first hit wins, so a name known both as a
                // curve and as a surface is reported as Curve.
                value = tokenValue;
                return EnumTokenType.Curve;
            }
            else if (parser.FindSurface(token, out tokenValue))
            {
                value = tokenValue;
                return EnumTokenType.Surface;
            }
            else if (parser.FindPlane(token, out tokenValue))
            {
                value = tokenValue;
                return EnumTokenType.Plane;
            }
            else if (parser.FindCylinder(token, out tokenValue))
            {
                value = tokenValue;
                return EnumTokenType.Cylinder;
            }
            else if (parser.FindSurfaceObject(token, out tokenValue))
            {
                value = tokenValue;
                return EnumTokenType.SurfaceObject;
            }
            else if (parser.FindFacetSurface(token, out tokenValue))
            {
                value = tokenValue;
                return EnumTokenType.FacetSurface;
            }
            else if (parser.FindConnectionSurface(token, out tokenValue))
            {
                value = tokenValue;
                return EnumTokenType.ConnectionSurface;
            }
            else if (parser.FindRoom(token, out tokenValue))
            {
                value = tokenValue;
                return EnumTokenType.Room;
            }
            else if (parser.FindPoint(token, out tokenValue))
            {
                value = tokenValue;
                return EnumTokenType.RefPoint;
            }
            else if (parser.IsCommandType(token, out cmdType))
            {
                // In full parsing, command names are tried last, after every object lookup,
                // whereas quick parse tries them first.
                value = cmdType;
                return EnumTokenType.Command;
            }

            value = null;
            return EnumTokenType.Undefined;
        }

        /// <summary>
        /// Reads a '#'-prefixed frame reference and converts it to a position with
        /// parser.GetPosOfFrameNo. "#12" gives the position of frame 12, "#12+0.5" that position
        /// plus 0.5, and "#12-0.5" that position minus 0.5. "#-3" means frame -3, and "#-3-0.5"
        /// gives frame -3's position minus 0.5. Offset forms pass the frame number as an invariant
        /// string; plain forms pass it as a double.
        /// </summary>
        private static bool ParseFrameNumber(MacroParserBase parser, string token, out double doubleResult)
        {
            double frameNo;
            doubleResult = 0;
            bool stat = false;

            if (token.Length <= 0)
                return false;

            if (token[0] != '#')
                return false;

            // Set as soon as the '#' is seen and before any number is parsed, so the flag stays
            // set even when the rest of the token fails to parse.
            parser.IsUsingFrameTable = true;
            // Trims spaces and '#' from both ends, leaving for example "12+0.5".
            token = token.Trim(" #".ToCharArray());

            if (token.Contains('+'))
            {
                var items = token.Split("+".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                if (items.Length != 2)
                    return false;

                if (double.TryParse(items[0], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out frameNo) &&
                    double.TryParse(items[1], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out doubleResult))
                {
                    stat = true;

                    doubleResult = doubleResult + parser.GetPosOfFrameNo(frameNo.ToString(CultureInfo.InvariantCulture));
                }
            }
            else if (token.Contains('-'))
            {
                var items = token.Split("-".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

                if (items.Length > 2)
                    return false;

                if (items.Length == 1)
                {
                    if (double.TryParse("-" + items[0], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out frameNo))
                    {
                        stat = true;
                        doubleResult = parser.GetPosOfFrameNo(frameNo);
                    }
                }
                else if (items.Length == 2)
                {
                    // Splitting "-3-0.5" on '-' loses the leading sign, so the sign is restored
                    // from the token's first character.
                    if (double.TryParse((token[0] == '-' ? "-" : "") + items[0], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out frameNo) &&
                        double.TryParse(items[1], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out doubleResult))
                    {
                        stat = true;

                        doubleResult = parser.GetPosOfFrameNo(frameNo.ToString(CultureInfo.InvariantCulture)) - doubleResult;
                    }
                }
            }
            else
            {
                if (double.TryParse(token, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out frameNo))
                {
                    stat = true;
                    doubleResult = parser.GetPosOfFrameNo(frameNo);
                }
            }
            return stat;
        }

        /// <summary>
        /// Parses a number or a two-term sum or difference, tracing as follows: "3+2" is 5 and
        /// "-3+2" is -3-2 = -5; "5-2" is 3 and "-5-2" is -5+2 = -3; "-4" is -4. A token with more
        /// than two terms, such as "1+2+3", fails.
        /// </summary>
        private static bool ParseNumber(string token, out double doubleResult)
        {
            doubleResult = 0;
            bool stat = false;

            if (token.Length <= 0)
                return false;

            // '+' is checked first, so "-3+2" is read as the terms -3 and 2 rather than being
            // split on '-'.
            if (token.Contains('+'))
            {
                var items = token.Split("+".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                if (items.Length != 2)
                    return false;

                double preOp;
                if (double.TryParse(items[0], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out preOp) &&
                    double.TryParse(items[1], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out doubleResult))
                {
                    stat = true;
                    if (preOp < 0)
                        doubleResult = preOp - doubleResult;
                    else
                        doubleResult = doubleResult + preOp;
                }
            }

            else if (token.Contains('-'))
            {
                var items = token.Split("-".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                if (items.Length > 2)
                    return false;

                // A single piece comes from a lone negative such as "-4", whose minus sign was
                // removed by the split and is put back before parsing.
                if (items.Length == 1)
                {
                    if (double.TryParse("-" + items[0], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out doubleResult))
                        stat = true;
                }
                else if (items.Length == 2)
                {
                    double preOp;
                    if (double.TryParse(items[0], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out preOp) &&
                        double.TryParse(items[1], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out doubleResult))
                    {
                        stat = true;
                        // Leading spaces are skipped when checking for a leading minus, because
                        // the split has already removed that minus from items[0].
                        if (token.TrimStart(' ').FirstOrDefault() == '-')
                            doubleResult = -preOp + doubleResult;
                        else
                            doubleResult = preOp - doubleResult;
                    }
                }
            }
            else
            {
                if (double.TryParse(token, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out doubleResult))
                {
                    stat = true;
                }
            }
            return stat;
        }

        /// <summary>
        /// Parses a bracketed list of values separated by commas or spaces into doubles; "(1, #5,
        /// -)" gives [1, position of frame 5, NaN] and sets isUsingFrameTable. Returns false when
        /// the closing ')' is missing or when any item is not a number, a frame reference or a lone
        /// '-'. The list still holds the items that did parse.
        /// </summary>
        private static bool ParsePoint(MacroParserBase parser, string token, out List<double> doubleList, out bool isUsingFrameTable)
        {
            isUsingFrameTable = false;
            doubleList = new List<double>();

            if (token.Length <= 0)
                return false;

            if (token[0] != '(')
                return false;

            bool stat = token.Contains(')');
            // Only the outer brackets and spaces are trimmed here; the split below treats every
            // comma and space as a separator, so "(1,2)" and "(1 2)" both give two values.
            token = token.Trim(" (".ToCharArray());
            token = token.TrimEnd(" )".ToCharArray());

            foreach (var item in token.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                double dValue;
                var item1 = item.Trim(" ,".ToCharArray());
                item1 = item1.TrimEnd(" ,".ToCharArray());

                // A lone "-" fails ParseNumber because splitting it on '-' leaves no pieces, so it
                // reaches the branch below and is stored as NaN.
                if (ParseNumber(item1, out dValue))
                {
                    doubleList.Add(dValue);
                }
                else if (ParseFrameNumber(parser, item1, out dValue))
                {
                    doubleList.Add(dValue);
                    isUsingFrameTable = true;
                }
                else if (item1 == "-")
                {
                    dValue = double.NaN;
                    doubleList.Add(dValue);
                }
                else
                {
                    // The loop still goes on through the remaining items, but the result stays
                    // false.
                    stat = false;
                }
            }

            return stat;
        }

        /// <summary>
        /// Parses an axis translation in brackets: "(X+5)" gives Axis X and vector (5,0,0), and
        /// "(Y-2)" gives Axis Y and vector (0,-2,0). It accepts only an uppercase X, Y or Z before
        /// the operator, exactly two parts, and a numeric second part. Type is Translation on every
        /// successful parse.
        /// </summary>
        private static bool ParseTransformation(string token, out TransformationData transData)
        {
            double dValue;
            transData = new TransformationData();

            if (token.Length <= 0)
                return false;

            if (token[0] != '(')
                return false;

            if (!token.Contains(')'))
                return false;

            token = token.Trim(" (".ToCharArray());
            token = token.TrimEnd(" )".ToCharArray());

            string splitChar;

            // '+' takes precedence, so a token containing both operators is split on '+' and any
            // '-' stays with the number; "(X+-5)" moves by -5.
            if (token.Contains('+'))
            {
                splitChar = "+";
                transData.Type = EnumTransformationType.Translation;
            }
            else if (token.Contains('-'))
            {
                splitChar = "-";
                transData.Type = EnumTransformationType.Translation;
            }
            else
            {
                return false;
            }

            var paramStrings = token.Split(splitChar.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

            if (paramStrings.Length != 2)
                return false;

            var paramList = new List<string>();
            foreach (var item in paramStrings)
            {
                var trimmedItem = item.Trim(splitChar.ToCharArray());
                trimmedItem = trimmedItem.TrimEnd(splitChar.ToCharArray());
                paramList.Add(trimmedItem);
            }

            string axis;
            if (double.TryParse(paramList[1], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out dValue))
            {
                axis = paramStrings[0];
            }
            else
            {
                return false;
            }

            // The minus sign was removed by the split, so it is applied to the magnitude here.
            if (splitChar == "-")
                dValue = dValue * -1;

            if (axis == "X")
            {
                transData.Axis = EnumIntersectPlane.X;
                transData.TransformationVector = new Vector3D(dValue, 0, 0);
            }
            else if (axis == "Y")
            {
                transData.Axis = EnumIntersectPlane.Y;
                transData.TransformationVector = new Vector3D(0, dValue, 0);
            }
            else if (axis == "Z")
            {
                transData.Axis = EnumIntersectPlane.Z;
                transData.TransformationVector = new Vector3D(0, 0, dValue);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
