/*
 * Wraps log4net in static methods that prefix each message with a configurable opening string and
 * a run of spaces, and send it to a log4net logger named after the caller's type. Indent and the
 * opening string are process-wide state shared by every caller. IncreaseIndent and DecreaseIndent
 * change the indent in steps of three, so they should be called in pairs to keep nested output
 * aligned. Every level, Fatal included, is dropped while Verbocity is zero, which is its starting
 * value.
 */
using System;
using log4net;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.TSCF {
    public static class Logger {
        private static string openning = string.Empty;

        /// <summary>
        /// The attribute does not initialise anything; Indent starts at zero only because that is
        /// the default of int.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public static int Indent { get; set; }

        public static int Verbocity { get; set; }

        public static void Debug(object callingObject, string format, params object[] args) {
            if (Verbocity != 0) {
                // With arguments, the opening string, indent and format all pass through
                // string.Format, so braces in any of them must be doubled. Without arguments the
                // text is used as is, so an exception message with braces is safe there.
                if (args.Count() > 0) {
                    GetLogger(callingObject).Debug(PrintWithArgs(format, args));
                } else {
                    GetLogger(callingObject).Debug(PrintWithoutArgs(format));
                }
            }
        }

        public static void DecreaseIndent() {
            // If decreases outnumber increases, Indent goes negative and building the indent
            // string throws.
            Indent -= 3;
        }

        public static void Error(object callingObject, string format, params object[] args) {
            if (Verbocity != 0) {
                if (args.Count() > 0) {
                    GetLogger(callingObject).Error(PrintWithArgs(format, args));
                } else {
                    GetLogger(callingObject).Error(PrintWithoutArgs(format));
                }
            }
        }

        public static void SetLineOpenningChars(string openningChars) {
            openning = openningChars;
        }

        public static void Fatal(object callingObject, string format, params object[] args) {
            if (Verbocity != 0) {
                if (args.Count() > 0) {
                    GetLogger(callingObject).Fatal(PrintWithArgs(format, args));
                } else {
                    GetLogger(callingObject).Fatal(PrintWithoutArgs(format));
                }
            }
        }

        public static void IncreaseIndent() {
            Indent += 3;
        }

        public static void Info(object callingObject, string format, params object[] args) {
            if (Verbocity != 0) {
                if (args.Count() > 0) {
                    GetLogger(callingObject).Info(PrintWithArgs(format, args));
                } else {
                    GetLogger(callingObject).Info(PrintWithoutArgs(format));
                }
            }
        }

        public static void Warn(object callingObject, string format, params object[] args) {
            if (Verbocity != 0) {
                if (args.Count() > 0) {
                    GetLogger(callingObject).Warn(PrintWithArgs(format, args));
                } else {
                    GetLogger(callingObject).Warn(PrintWithoutArgs(format));
                }
            }
        }

        private static string GetIndentString() {
            // Example: after two IncreaseIndent calls Indent is 6, giving six spaces after the
            // opening string.
            return new string(' ', Indent);
        }

        private static ILog GetLogger(object callingObject) {
            // A null caller logs under the Logger type itself; otherwise the caller's runtime type
            // picks the logger, so its log4net settings apply.
            return LogManager.GetLogger(callingObject == null ? typeof(Logger) : callingObject.GetType());
        }

        private static string PrintWithArgs(string format, object[] args) {
            return string.Format(openning + GetIndentString() + format, args);
        }

        private static string PrintWithoutArgs(string format) {
            return openning + GetIndentString() + format;
        }

        public static void NewLine() {
            // Writes only the opening string and indent at Info level, and only when Verbocity is
            // not zero.
            Info(null, string.Empty);
        }
    }
}
