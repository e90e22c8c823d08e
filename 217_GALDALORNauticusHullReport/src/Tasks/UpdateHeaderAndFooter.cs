/*
 * Gathers the header and footer elements of a Word document into one list so that later tasks can
 * edit them. ExecuteTask reads the document from the context and stores the list under the
 * configured key. When either key is empty it falls back to "reportDocument" or
 * "headersAndFooters". Execute adds every header first and then every footer, each in part order.
 */
using System.Collections;
using GALDALOR.ShipRules.Common;
using Weldetec.TaskExecution;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    public class UpdateHeaderAndFooter : Task
    {
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "ReportDocument")]
        public string ReportDocument { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "HeadersAndFooters")]
        public string HeadersAndFooters { get; set; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            WordprocessingDocument report;
            // An empty key falls back to the fixed name "reportDocument".
            if (string.IsNullOrEmpty(ReportDocument))
                report = context["reportDocument"] as WordprocessingDocument;
            else
                report = context[ReportDocument] as WordprocessingDocument;

            ArrayList headerFooters;
            Execute(report, out headerFooters);

            if (string.IsNullOrEmpty(HeadersAndFooters))
                HeadersAndFooters = "headersAndFooters";
            context[HeadersAndFooters] = headerFooters;
        }

        public static void Execute(WordprocessingDocument wordDoc, out ArrayList headerFooters)
        {
            headerFooters = new ArrayList();
            // A null document gives an empty list, not null, so the context always receives a
            // list.
            if (wordDoc != null)
            {
                foreach (var headerPart in wordDoc.MainDocumentPart.HeaderParts)
                {
                    var header = headerPart.Header;
                    // Parts whose root element is null are skipped rather than added as null
                    // entries.
                    if (header != null)
                        headerFooters.Add(header);
                }

                foreach (var footerPart in wordDoc.MainDocumentPart.FooterParts)
                {
                    var footer = footerPart.Footer;
                    if (footer != null)
                        headerFooters.Add(footer);
                }
            }
        }
    }
}
