/* file: Tasks/OpenReportTemplate.cs */
using System;
using System.IO;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.ShipRules.Common;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    /// <summary>
    /// Opens a Word template file for editing. The open document and its body are published to the
    /// context, and the body is also set as the starting element for the document walk.
    /// </summary>
    public class OpenReportTemplate : Task
    {
        [TaskProperty(
            EnumTaskPropertyType.InputFromContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "ReportPathAndFileName")]
        public string ReportPathAndFileName { get; set; }

        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "ReportDocument")]
        public string ReportDocument { get; set; }

        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "DocumentTopBody")]
        public string DocumentTopBody { get; set; }


        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "CurrentDocumentChild")]
        public string CurrentDocumentChild { get; set; }


        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // load the context back one level to the root context
            IExecutionContext rootContext = context.RootContext;

            // The file name comes from the current context. When it is missing or empty there, the
            // root context is used under the same variable name.
            string reportTemplateFileName = context[ReportPathAndFileName] as string;
            if (string.IsNullOrEmpty(reportTemplateFileName) && rootContext != null)
                reportTemplateFileName = (rootContext[ReportPathAndFileName]) as string;

            WordprocessingDocument reportDoc;
            OpenXmlElement docBody;
            // Execute adds to this list directly when the name is empty or the file is missing. It
            // must therefore be present in the context in those cases.
            RuleErrorList errorList = context["ErrorList"] as RuleErrorList;

            Execute(reportTemplateFileName, out reportDoc, out docBody, errorList);

            context[ReportDocument] = reportDoc;
            context[DocumentTopBody] = docBody;
            // Starting at the body means the first GetNextDocumentChild call descends into the
            // body's first child.
            context[CurrentDocumentChild] = docBody;
        }


        public static void Execute(string wordTemplateFileName, 
            out WordprocessingDocument reportDoc, out OpenXmlElement docBody, RuleErrorList errorList)
        {
            // Both outputs stay null on every early return, so the context receives nulls and the
            // problem is only in the error list.
            reportDoc = null;
            docBody = null;

            if (string.IsNullOrEmpty(wordTemplateFileName))
            {
                errorList.Add(
                    new Message("Cannot open report template.", 
                        "Report template name is undefined.", MessageType.Error));
                return;
            }

            if (!System.IO.File.Exists(wordTemplateFileName))
            {
                errorList.Add(
                    new Message("Cannot open report template.",
                        "File do not exist '" + wordTemplateFileName + "'.", MessageType.Error));
                return;
            }

            try
            {
                // The document is opened editable so later tasks can change its content in place.
                // It is not closed or disposed here.
                reportDoc = WordprocessingDocument.Open(wordTemplateFileName, true);

                DocumentFormat.OpenXml.Wordprocessing.Document reportDocument = reportDoc.MainDocumentPart.Document;
                docBody = reportDocument.Body;
            }
            catch (Exception ex)
            {
                // Any failure while opening the package or reading its main part is rethrown with
                // the file name and the original exception as inner. Unlike the earlier checks,
                // this is not logged to the error list.
                throw new Exception("Cannot open report template '" + wordTemplateFileName + "'.", ex);
            }
        }
    }
}
