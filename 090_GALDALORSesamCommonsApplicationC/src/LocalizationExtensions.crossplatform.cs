/*
 * Turns keys into display text through an object's localization service and writes that text, or
 * exception messages, to trace output. Every lookup ends in the overload that takes a type, which
 * uses the type as the lookup scope and converts the key with ToString, so enum members such as
 * the workspace service's keys work as keys. Format, validation and trace helpers first look up
 * the text, then fill its placeholders with string.Format.
 */
using System;
using System.Diagnostics;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public static class LocalizationExtensions
    {
        /// <summary>
        /// The looked-up text is the format string, so placeholders such as {0} are filled from
        /// args in order; a placeholder beyond the supplied args makes string.Format throw
        /// FormatException.
        /// </summary>
        public static string FormatLocalizedString(this ILocalizable o, object key, params object[] args)
        {
            return string.Format(o.GetLocalizedString(key), args);
        }

        public static string FormatLocalizedString(this ILocalizable o, Type type, object key, params object[] args)
        {
            return string.Format(o.GetLocalizedString(type, key), args);
        }

        public static string FormatLocalizedString<T>(this ILocalizable o, object key, params object[] args)
        {
            if (key == null) throw new ArgumentNullException("key");

            return string.Format(o.GetLocalizedString(typeof(T), key.ToString()), args);
        }

        /// <summary>
        /// The lookup scope is the runtime type of o, so a derived class looks up its own type, not
        /// the base that declared the key.
        /// </summary>
        public static string GetLocalizedString(this ILocalizable o, object key)
        {
            if (key == null) throw new ArgumentNullException("key");

            return o.GetLocalizedString(o.GetType(), key.ToString());
        }
        public static ValidationResult CreateLocalizedValidationResult(this ILocalizable o, object key, params object[] args)
        {
            if (key == null) throw new ArgumentNullException("key");

            return new ValidationResult(o.FormatLocalizedString(key, args));
        }
        public static string GetLocalizedString<T>(this ILocalizable o, object key)
        {
            return o.GetLocalizedString(typeof(T), key);
        }

        /// <summary>
        /// Without an object or service the key's own text is returned, so an enum key
        /// LocalizationKeys.ClosingWorkspace shows as "ClosingWorkspace" and the callers still
        /// produce readable output.
        /// </summary>
        public static string GetLocalizedString(this ILocalizable o, Type type, object key)
        {
            if (key == null) throw new ArgumentNullException("key");

            if (o == null || o.LocalizationService == null)
            {
                return key.ToString();
            }
            return o.LocalizationService.GetString(key.ToString(), type);
        }

        public static string GetString(this ILocalizationService localizationService, object key, Type scope)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            if (scope == null)
                throw new ArgumentNullException("scope");

            return localizationService.GetString(key.ToString(), scope);
        }

        public static void TraceError(this ILocalizable o, object key, params object[] args)
        {
            string message = o.FormatLocalizedString(key, args);
            Trace.TraceError(message);
        }

        /// <summary>
        /// The exception goes to the event log once, then the message of each exception in the
        /// InnerException chain is traced, outermost first, until the chain ends in null.
        /// </summary>
        public static void TraceException(this ILocalizable o, Exception e)
        {
            EventLogFacade.WriteException(e);
            while (e != null)
            {
                Trace.WriteLine(e.Message);
                e = e.InnerException;
            }
        }

        public static void TraceInfo(this ILocalizable o, object key, params object[] args)
        {
            string message = o.FormatLocalizedString(key, args);
            Trace.TraceInformation(message);
        }

        public static void TraceLine(this ILocalizable o, string line = "")
        {
            Trace.WriteLine(line);
        }

        public static void TraceLocalizedLine(this ILocalizable o, object key, params object[] args)
        {
            TraceLocalizedLine(o, o.GetType(), key, args);
        }

        public static void TraceLocalizedLine<T>(this ILocalizable o, object key, params object[] args)
        {
            TraceLocalizedLine(o, typeof(T), key, args);
        }

        /// <summary>
        /// Unlike the Format helpers, this overload takes an explicit scope, so the generic and
        /// runtime-type overloads above both delegate here.
        /// </summary>
        public static void TraceLocalizedLine(this ILocalizable o, Type type, object key, params object[] args)
        {
            string text = o.GetLocalizedString(type, key);
            Trace.WriteLine(string.Format(text, args));
        }

        public static void TraceWarning(this ILocalizable o, object key, params object[] args)
        {
            string message = o.FormatLocalizedString(key, args);
            Trace.TraceWarning(message);
        }
    }
}
