/*
 * Finishes a Word report built by earlier tasks. It sets Word's update-fields setting so fields
 * are refreshed when the file is opened, saves the package and disposes it, and can then open the
 * saved file. ExecuteTask reads the document and the file path from the execution context, using
 * the key names held in its two properties. It passes the context's error list to the static
 * Execute and then stores the list back. Execute can also be called directly. If there is no
 * document, it records a critical error and then throws.
 */
using System;
using System.IO;
using System.Linq;
using GALDALOR.ShipRules.Common;
using Weldetec.TaskExecution;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using System.Diagnostics;
using GALDALOR.Common;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    public class SaveAndCloseReportFile : Task
    {
        /// <summary>
        /// Holds a context key, not the document itself; the value stored under that key must be a
        /// WordprocessingDocument.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "ReportDocument")]
        public string ReportDocument { get; set; }

        /// <summary>
        /// Holds the context key under which the output path string is stored.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "ReportPathAndFileName")]
        public string ReportPathAndFileName { get; set; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            var reportDoc = context[ReportDocument] as WordprocessingDocument;
            // An empty key ends the task before anything is saved or disposed, so the document
            // stays open.
            if (string.IsNullOrEmpty(ReportPathAndFileName))
                return;
            var wordFilePath = context[ReportPathAndFileName] as string;
            var errorList = context["ErrorList"] as RuleErrorList;
            Execute(reportDoc, wordFilePath, true, errorList);
            // Stored back so that messages added by Execute reach later tasks.
            context["ErrorList"] = errorList;
        }

        public static void Execute(WordprocessingDocument reportDoc, string wordFilePath, bool openReport, RuleErrorList errorList)
        {
            if (reportDoc != null)
            {
                // First() throws if the main part has no settings part, so the template has to
                // carry one.
                var settings = reportDoc.MainDocumentPart.GetPartsOfType<DocumentSettingsPart>().First();
                OnOffType onOff = new UpdateFieldsOnOpen();
                onOff.Val = new DocumentFormat.OpenXml.OnOffValue(true);
                // Each call adds another update-fields element; nothing here removes one that is
                // already there.
                settings.Settings.PrependChild(onOff);
                settings.Settings.Save();
                reportDoc.MainDocumentPart.Document.Save();
                // After disposal the document object must not be used again, so this task has to
                // come after every task that edits the report.
                reportDoc.Dispose();

                if (openReport)
                {
                    try
                    {
                        // A missing path or file ends the method quietly, without an error entry.
                        if (string.IsNullOrEmpty(wordFilePath) || !File.Exists(wordFilePath))
                            return;

                        // Shell execution lets the operating system open the file with the
                        // application registered for it.
                        Process.Start(new ProcessStartInfo
                        {
                            FileName = "\"" + wordFilePath + "\"",
                            UseShellExecute = true
                        });
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Cannot open report in Word. " + e.Message);
                        // The report is already saved at this point, so a failed launch is
                        // recorded but not rethrown.
                        errorList.Add(new Message("Document is saved to 'Report' folder but Word failed to open:", e.Message, MessageType.Critical));
                    }
                }
            }
            else
            {
                errorList.Add(new Message("Error in task SaveAndCloseReportFile: ReportDocument not found",
                    "Error in Word report template file", MessageType.Critical));
                // The error is added before the throw, so the list still holds the cause when the
                // run stops.
                throw new MelvenixException("SaveAndCloseReportFile failed!", null, null, MessageType.Critical);
            }
        }
    }
}
