using System;
using System.IO;

namespace GALDALOR.Sesam.Commons.ApplicationCore {
    /// <summary>
    /// Exception handler that reports failures as localized trace lines and returns false instead
    /// of rethrowing, except for fatal exceptions.
    /// </summary>
    public class TraceExceptionHandler : IExceptionHandler, ILocalizable {
        public ILocalizationService LocalizationService { get; private set; }

        public TraceExceptionHandler(ILocalizationService localizationService) {
            LocalizationService = localizationService;
        }

        /// <summary>
        ///   Handles the exception specified in the action.
        /// </summary>
        /// <param name="action"> The action. </param>
        /// <returns>
        ///   true if the exception was not thrown, otherwise false.
        /// </returns>
        public bool HandleException(Action action) {
            try {
                action();
                return true;
            }
            catch (Exception exception) {
                if (exception.IsFatal()) {
                    // Rethrown with its original stack so the process can fail on conditions it
                    // cannot recover from.
                    throw;
                }
                this.TraceLocalizedLine(LocalizationKeys.ExceptionFormatString, exception.Message);
            }
            return false;
        }

        /// <summary>
        ///   Handles the file exception specified in the action.
        /// </summary>
        /// <param name="fileName"> The file name. </param>
        /// <param name="action"> The action. </param>
        /// <returns>true if the exception was not thrown, otherwise false.</returns>
        public bool HandleFileException(string fileName, Action action) {
            try {
                action();
                return true;
            }
            catch (FileNotFoundException) {
                this.TraceLocalizedLine(LocalizationKeys.FileNotFoundFormatString, fileName);
            }
            catch (DirectoryNotFoundException) {
                // Reports the folder part of fileName, which is null when fileName is a root or
                // null.
                this.TraceLocalizedLine(LocalizationKeys.DirectoryNotFoundFormatString, Path.GetDirectoryName(fileName));
            }
            catch (Exception exception) {
                if (exception.IsFatal()) {
                    throw;
                }
                this.TraceLocalizedLine(LocalizationKeys.ExceptionFormatString, exception.Message);
                // Inner messages are traced indented under the outer message, one line for each
                // level.
                exception = exception.InnerException;
                while (exception != null) {
                    this.TraceLine("  " + exception.Message);
                    exception = exception.InnerException;
                }
            }
            return false;
        }

        enum LocalizationKeys {
            DirectoryNotFoundFormatString,
            ExceptionFormatString,
            FileNotFoundFormatString
        }
    }
}
