/*
 * Logs through log4net, using a logger named after the calling object's type, or this class when
 * the caller is null. Each level method builds its text as the opening characters, then Indent
 * spaces, then the message, and writes only when Verbosity is non-zero; Error and Warn increment
 * their counters even when nothing is written. Start configures log4net from the XML file given to
 * the constructor, and Shutdown closes it down.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using log4net;
using log4net.Config;

namespace GALDALOR.Sesam.Converters.Common.Services.Logging.Log4net
{
   public class Logger : LoggerBase, IStyler
   {
      /// <summary>
      /// Each IncreaseIndent or DecreaseIndent call moves by three spaces; keep the calls paired,
      /// because a negative Indent makes GetIndentString throw ArgumentOutOfRangeException.
      /// </summary>
      private const int IndentStep = 3;
      private readonly string log4NetConfigPath;
      private string opening = String.Empty;

      public Logger(string log4NetConfigPath)
      {
         this.log4NetConfigPath = log4NetConfigPath;
      }

      [DefaultValue(0)]
      public int Indent { get; set; }

      public override void Debug(object callingObject, string format, params object[] args)
      {
         // Debug calls are not counted; like the other levels, they write nothing when Verbosity
         // is 0.
         if (Verbosity != 0)
         {
            Type callingType = callingObject == null ? typeof(Logger) : callingObject.GetType();
            ILog log = LogManager.GetLogger(callingType);

            // With arguments, the whole prefix and message go through string.Format, so braces in
            // the opening characters must be doubled; without arguments the text is used verbatim,
            // so a lone brace in format does no harm.
            string message = args.Any() ? PrintWithArgs(format, args) : PrintWithoutArgs(format);

            log.Debug(message);
         }
      }

      public void DecreaseIndent()
      {
         Indent -= IndentStep;
      }

      public override void Error(object callingObject, string format, params object[] args)
      {
         // Counted before the Verbosity check, so ErrorCount reflects every call even when logging
         // is silenced.
         ErrorCount++;
         if (Verbosity != 0)
         {
            Type callingType = callingObject == null ? typeof(Logger) : callingObject.GetType();
            ILog log = LogManager.GetLogger(callingType);

            string message = args.Any() ? PrintWithArgs(format, args) : PrintWithoutArgs(format);

            log.Error(message);
         }
      }

      public void IncreaseIndent()
      {
         Indent += IndentStep;
      }

      public override void Info(object callingObject, string format, params object[] args)
      {
         if (Verbosity != 0)
         {
            Type callingType = callingObject == null ? typeof(Logger) : callingObject.GetType();
            ILog log = LogManager.GetLogger(callingType);

            string message = args.Any() ? PrintWithArgs(format, args) : PrintWithoutArgs(format);

            log.Info(message);
         }
      }

      public override void Start()
      {
         // first we create a random temp file
         // ReSharper disable once LocalizableElement
         string tempFilePath = RandomTempFilePath();
         File.Copy(log4NetConfigPath, tempFilePath, true);
         try
         {
            var document = new System.Xml.XmlDocument();
            document.Load(log4NetConfigPath);
            // Expects the log4net element as the first child of the document's root element.
            XmlConfigurator.Configure((System.Xml.XmlElement)(document.DocumentElement.FirstChild));
         }
         finally
         {
            // The temporary file is removed even when loading or configuring throws.
            File.Delete(tempFilePath);
         }
      }


      public void SetLineOpeningChars(string openingChars)
      {
         opening = openingChars;
      }

      public override void Warn(object callingObject, string format, params object[] args)
      {
         WarnCount++;
         if (Verbosity != 0)
         {
            Type callingType = callingObject == null ? typeof(Logger) : callingObject.GetType();
            ILog log = LogManager.GetLogger(callingType);

            string message = args.Any() ? PrintWithArgs(format, args) : PrintWithoutArgs(format);

            log.Warn(message);
         }
      }

      public override void Shutdown()
      {
         LogManager.Shutdown();
      }

      /// <summary>
      /// Path.GetRandomFileName gives a random name in the temp directory; with createDummyFile the
      /// empty file is created and its handle closed at once.
      /// </summary>
      private static string RandomTempFilePath(bool createDummyFile = true)
      {
         // ReSharper disable once LocalizableElement
         string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
         if (createDummyFile)
         {
            using (File.Create(path)) { }
         }

         return path;
      }

      private string GetIndentString()
      {
         // Example: after two IncreaseIndent calls Indent is 6, so with opening characters "> "
         // the message x prints as ">" followed by seven spaces and then x.
         return new string(' ', Indent);
      }

      private string PrintWithArgs(string format, object[] args)
      {
         // ReSharper disable once LocalizableElement
         return string.Format(opening + GetIndentString() + format, args);
      }

      private string PrintWithoutArgs(string format)
      {
         // ReSharper disable once LocalizableElement
         return $"{opening}{GetIndentString()}{format}";
      }
   }
}
