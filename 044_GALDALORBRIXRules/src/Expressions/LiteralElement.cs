using System;
using System.Linq;
using System.Text;

using com.calitha.goldparser;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.CodeGen;


namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Constant value of type string, Int32, Double, Boolean or null, compiled to a single IL load.
    /// </summary>
    public class LiteralElement : Element
    {
        private object _literal;

        public LiteralElement(Token token)
            : base(token)
        {
            // Set before any literal is assigned, so string values given through Literal are
            // unescaped.
            UnQuoteStringLiteral = true;
        }

        /// <summary>
        /// Constructor used when creating literals programmatically instead of parsing tokens
        /// </summary>
        /// <param name="token">Token representing the literal...probably should define a new token type</param>
        /// <param name="literal">Literal value, i.e. a boxed string, int, etc.</param>
        public LiteralElement(Token token, Object literal)
            : base(token)
        {
            UnQuoteStringLiteral = true;
            Literal = literal;
        }

        public bool UnQuoteStringLiteral { get; set; }

        public override object Evaluate(IContext context, object input)
        {
            return _literal;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            ILGenerator il = emitter.ILGenerator;
            if (_literal is string)
            {
                il.Emit(OpCodes.Ldstr, (String)_literal);  // Load string constant
            }
            else if (_literal is Int32)
            {
                il.Emit(OpCodes.Ldc_I4, (Int32)_literal);  // Load int32 constant
            }
            else if (_literal is Double)
            {
                il.Emit(OpCodes.Ldc_R8, (Double)_literal);
            }
            else if (_literal is Boolean)
            {
                // A Boolean is loaded as int32 1 or 0, which is how IL represents bool.
                if ((Boolean)_literal)
                {
                    il.Emit(OpCodes.Ldc_I4_1);  // Load int32 constant
                }
                else
                {
                    il.Emit(OpCodes.Ldc_I4_0);  // Load int32 constant
                }
            }
            else if (_literal == null)
            {
                il.Emit(OpCodes.Ldnull);  // Load a null literal
            }
            else
            {
                // Other types, such as Int64 or Decimal, have no load path here and fail at
                // compile time.
                throw new ApplicationException("Literals of type " + _literal.GetType().FullName + " are not supported");
            }

            emitter.Push(1);
        }

        public override void BuildCode(IScope scope, IEmitter emitter, System.Text.StringBuilder codeBuilder)
        {
            string code = "";
            ICodeGenerator codeGenerator = emitter.CodeGenerator;
            code = codeGenerator.EmitLiteral(_literal);
            
            codeBuilder.Append(code);
        }

        /// <summary>
        /// A null literal has no runtime type of its own, so its computed type is Object.
        /// </summary>
        public override Type ComputeType(IScope scope, Type inputType)
        {
            return _literal == null ? typeof(object) : _literal.GetType();
        }

        public object Literal 
        { 
            get{ return _literal; }
            // Strings are unescaped on assignment only while UnQuoteStringLiteral is true.
            // Changing that flag later does not re-process the stored value.
            set 
            {
                string s = value as string;
                if (s != null && UnQuoteStringLiteral)
                {
                    _literal = EscapeSequenceHelper.Unescape(s);
                }
                else
                {
                    _literal = value;
                }
            }
        }
    } // End of class LiteralElement


    /// <summary>
    /// Turns backslash escape sequences into their characters. Null or empty input gives an empty
    /// string.
    /// </summary>
    public static class EscapeSequenceHelper
    {
        public static string Unescape(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder(value.Length);

            for (int x = 0; x < value.Length; x++)
            {
                char c = value[x];
                if (c == '\\')
                {
                    if (x + 1 == value.Length)
                    {
                        // This exception doesn't really happen, since an unclosed string literal
                        // would have been caught long before this
                        throw new InvalidOperationException("Invalid escape character");
                    }
                    char nextChar = value[x + 1];
                    // An escape letter that is not listed falls through, and only the backslash
                    // itself is appended; the following character is then copied on the next pass.
                    switch (nextChar)
                    {
                        // From http://msdn.microsoft.com/en-us/library/aa691087.aspx:

                        case '"': // Double quotation mark
                        case '\'': // Single quotation mark
                        case '>': // Greater than
                        case '\\':// Backslash
                            builder.Append(nextChar);
                            x++;
                            continue;
                        case 'b': // Backspace ('\u0008')
                            builder.Append('\b');
                            x++;
                            continue;
                        case 't': // Horizontal tab ('\u0009')
                            builder.Append('\t');
                            x++;
                            continue;
                        case 'n': // Newline ('\u000A')
                            builder.Append('\n');
                            x++;
                            continue;
                        case 'f': //Form feed ('\u000C')
                            builder.Append('\f');
                            x++;
                            continue;
                        case 'r': // Carriage return ('\u000D')
                            builder.Append('\r');
                            x++;
                            continue;
                        // Consumes four characters. "\x41" reads "41" as one byte and appends it
                        // as a char, giving 'A'. Fewer than two remaining characters make
                        // Substring throw, and non-hex digits make Parse throw.
                        case 'x': //<two hex digits>   Character escape sequence.
                            {
                                // Two hex digits follow
                                string hex = value.Substring(x + 2, 2);
                                Byte b = Byte.Parse(hex, System.Globalization.NumberStyles.HexNumber);
                                builder.Append((char)b);
                                x += 3;
                                continue;
                            }
                        case 'u': //<four hex digits>   Unicode escape sequence.
                            {
                                // Four hex digits follow
                                string hex = value.Substring(x + 2, 4);
                                UInt32 ui = UInt32.Parse(hex, System.Globalization.NumberStyles.HexNumber);
                                builder.Append((char)ui);
                                x += 5;
                                continue;
                            }
                    }
                }
                builder.Append(c);
            }
            return builder.ToString();
        }
    }
}
