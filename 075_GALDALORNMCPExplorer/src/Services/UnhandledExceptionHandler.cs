/*
 * Turns unhandled exceptions into a modal report dialog and a log entry, covering the WPF
 * dispatcher, thread exception events and the app domain. Each path runs on a dispatcher. The
 * dispatcher path shows an UnhandledExceptionView and uses the user's answer to decide whether the
 * exception stays handled. The other two paths share a reused Windows Forms dialog that can shut
 * the application down. The static forwarded flag links them: once the first dialog lets an
 * exception go on, any later call to the fallback path shuts down without asking again. The dialog
 * shows only the source and message, while the log gets stack traces and all inner exceptions.
 */
using System;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Explorer.View;
using frm = GALDALOR.NMCP.WorkflowManager.Win.Dialogs.frmUnhandledExceptionWindow;
using GALDALOR.NMCP.WorkflowManager.Win.Dialogs;

namespace GALDALOR.NMCP.Explorer.Services
{
   /// <summary>
   /// All state is static, so there is one report view and one report form per process.
   /// </summary>
   public class UnhandledExceptionHandler
    {
        static ILogger log = new Logger();

        /// <summary>
        /// Set when the dispatcher dialog returns anything other than false. While it is true, the
        /// fallback Handle(Exception) skips its dialog and shuts the application down.
        /// </summary>
        static bool forwarded = false;

        /// <summary>
        /// Holds the last report view shown, so that a new report can first close one that is still
        /// visible.
        /// </summary>
        static UnhandledExceptionView view = null;

        /// <summary>
        /// Created on first use and reused for every later report from the thread and app-domain
        /// paths.
        /// </summary>
        static frm form = null;

        /// <summary>
        /// Runs synchronously on the application dispatcher, so the caller blocks until the dialog
        /// closes. The dialog result goes to callback, which may be null. Failures inside,
        /// including in the callback, are logged and swallowed.
        /// </summary>
        public static void Handle(Exception ex, Action<bool?> callback)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    string info = GetExceptionInfo(ex);

                    // Prepare for the only unhanded exception dialog
                    try
                    {
                        // Only one report view is kept open. A visible view is closed first, and
                        // an error while closing is only logged so the new report still shows.
                        if (view != null && view.IsVisible)
                        {
                            view.Close();
                        }
                        view = null;
                    }
                    catch (Exception ex1)
                    {
                        log.Error(typeof(UnhandledExceptionHandler), "Failed to close the exception view.", ex1);
                    }

                    view = new UnhandledExceptionView
                    {
                        ErrorInfo = info
                    };
                    // ShowDialog blocks until the view closes and yields true, false or null.
                    bool? result = view.ShowDialog();
                    callback?.Invoke(result);
                }));
            }
            catch (Exception ex2)
            {
                log.Error(typeof(UnhandledExceptionHandler), "Failed to handle exception in current dispatcher.", ex2);
            }
        }
        /// <summary>
        /// This handles exceptions in the main thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Handle(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Example: a result of false marks the exception handled and the application keeps
            // running. True or null leaves it unhandled and sets forwarded, so the fallback path
            // ends the application without a second dialog.
            Handle(e.Exception, result =>
            {
                if (result == false)
                {
                    e.Handled = true;
                    forwarded = false;
                }
                else
                {
                    e.Handled = false;
                    forwarded = true;
                }
            });

        }

        /// <summary>
        /// This handles exceptions in the background thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Handle(object sender, ThreadExceptionEventArgs e)
        {
            // Queued asynchronously on the dispatcher of the thread that raised the event, not on
            // the application dispatcher.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { Handle(e.Exception); }));
        }

        /// <summary>
        /// This handles the exception that cannot handled  by other way
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Handle(object sender, UnhandledExceptionEventArgs e)
        {
            // Set to run in UI thread to prevent the "The calling thread must be STA" exception
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => { Handle((Exception)e.ExceptionObject); }));
        }

        /// <summary>
        /// Fallback report. If forwarded is already set, the application shuts down. Otherwise
        /// Abort from the dialog also shuts it down, and any other answer leaves it running and
        /// clears forwarded.
        /// </summary>
        private static void Handle(Exception ex)
        {
            if (form == null)
            {
                form = new frm();
            }

            // Show exception string, if any
            form.ErrorInformation = GetExceptionInfo(ex);

            // The || short-circuits, so the dialog is not shown at all when forwarded is true.
            if (forwarded || form.ShowDialog() == System.Windows.Forms.DialogResult.Abort)
            {
                Application.Current.Shutdown();
                return;
            }
            forwarded = false;
         
           
        }

        /// <summary>
        /// Get exception string to be used when reporting problem.
        /// </summary>
        /// <param name="exception">Exception to format</param>
        /// <returns>Formated string with exceptiond detail.</returns>
        private static string GetExceptionInfo(Exception exception)
        {
            var sb = new StringBuilder();
            // GetEntryAssembly can return null, so the version and location then come from this
            // assembly instead.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            sb.AppendLine("Application information");
            sb.AppendLine("  Product: Nauticus Machinery client");
            sb.AppendLine($"  Version: {assembly.GetName().Version}");
            sb.AppendLine($"  Location: {assembly.Location}");
            sb.AppendLine();

            sb.AppendLine("System information");
            sb.AppendLine($"  OS version: {Environment.OSVersion}");
            sb.AppendLine($"  Processor count: {Environment.ProcessorCount}");
            sb.AppendLine($"  Working set: {Environment.WorkingSet}");
            sb.AppendLine($"  Is 64-bit process: {Environment.Is64BitProcess}");
            sb.AppendLine($"  Is 64-bit operating system: {Environment.Is64BitOperatingSystem}");
            sb.AppendLine($"  Has shutdown started: {Environment.HasShutdownStarted}");
            sb.AppendLine($"  CurrentDirectory: {Environment.CurrentDirectory}");
            sb.AppendLine(); // skip one line
            // The header is captured once and reused for both the short dialog text and the
            // detailed log text.
            string text = sb.ToString();

            // Limited mode
            string result = $"{text}{AppendExceptionDetails(exception, false)}";

            // Detailed mode
            text += AppendExceptionDetails(exception, true);
            // Only the detailed version, with stack traces and inner exceptions, goes to the log.
            // The returned dialog text has just the source and message.
            log.Error(text);

            return result;
        }

        /// <summary>
        /// Append exception detail
        /// </summary>
        /// <param name="exception">Exception to format</param>
        /// <param name="isDebug"> In debug mode, iterate into the inner exceptions</param>
        /// <returns>Formated string with exceptiond detail.</returns>
        private static string AppendExceptionDetails(Exception exception, bool isDebug)
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("Exception information"));

            // A null exception still yields the header plus a marker line instead of throwing.
            if (exception == null)
            {
                sb.AppendLine("exception is null");
                return sb.ToString();
            }

            // Limited mode stops at the top exception and skips the stack trace and inner
            // exceptions.
            if (!isDebug)
            {
                sb.AppendLine($"Source: {exception.Source}");
                sb.AppendLine($"Message: {exception.Message}");
                return sb.ToString();
            }

            sb.Append(IterateExceptionDetails(exception));
            
            return sb.ToString();
        }

        /// <summary>
        /// Recurses depth first, and an AggregateException follows each of its InnerExceptions
        /// instead of InnerException. Example: an AggregateException with two inner exceptions, the
        /// first of which wraps a third, yields four blocks: aggregate, first, wrapped, second. A
        /// null exception yields an empty string.
        /// </summary>
        private static string IterateExceptionDetails(Exception exception)
        {
            var sb = new StringBuilder();
            if (exception != null)
            {
                sb.AppendLine($"Source: {exception.Source}");
                sb.AppendLine($"Message: {exception.Message}");
                sb.AppendLine("StackTrace:");
                sb.AppendLine(exception.StackTrace);
                sb.AppendLine();

                if (exception is AggregateException aggregateException)
                {
                    foreach (var innerException in aggregateException.InnerExceptions)
                    {
                        sb.Append(IterateExceptionDetails(innerException));
                    }
                }
                else if (exception.InnerException != null)
                {
                    sb.Append(IterateExceptionDetails(exception.InnerException));
                }
            }

            return sb.ToString();
        }
    }
}
