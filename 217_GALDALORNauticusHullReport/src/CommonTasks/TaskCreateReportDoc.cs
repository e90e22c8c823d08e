/*
 * Builds the report document by copying a Word template, opening the copy and stepping through its
 * body with GetNextDocumentChild until it reports last, letting TaskUpdateDocItem fill each
 * element from the data pool. It then walks each block in the list UpdateHeaderAndFooter returns
 * in the same way, each with the block as root, and finally saves the copy. During the body walk,
 * an element that TaskUpdateDocItem hands back through orphans is visited next instead of
 * advancing.
 */
using System.Collections;
using System.Drawing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Drawing = DocumentFormat.OpenXml.Drawing;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.Report.Tasks;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
{
    public class TaskCreateReportDoc : TaskDiagramBase
    {
        public static bool RunLinkCompiled(IExecutionContext dataPool, Rectangle? pictureSize, string picturePath, string templatePath, string templateFile, string reportPath, string reportFile, bool openReport, RuleErrorList errorList)
        {
            OpenXmlElement child;
            OpenXmlElement orphans = null;
            CopyWordTemplate.ExecuteStatic(templatePath, templateFile, ref reportPath, ref reportFile, out string templateTempFile, out string theTemplatePath, errorList);
            // From here on, the copy at theTemplatePath, not the template itself, is the file that
            // is opened, filled and saved.
            reportFile = theTemplatePath;
            OpenReportTemplate.Execute(theTemplatePath, out WordprocessingDocument reportDocument, out OpenXmlElement body, errorList);

            // The walk starts at the body element itself, and each GetNextDocumentChild call moves
            // from the current child to the next one inside body.
            child = body;
            bool last = false;
            bool contentItem = false;
            while (!last)
            {
                // An element returned through orphans by the previous TaskUpdateDocItem call is
                // processed next, and the walk then continues from it; orphans is cleared so it is
                // handled only once.
                if (orphans != null)
                {
                    child = orphans;
                    orphans = null;
                }
                else
                {
                    GetNextDocumentChild.Execute(child, body, errorList, out OpenXmlElement getNextDocumentChild_out_child, out last);
                    child = getNextDocumentChild_out_child;
                }
                // When last is set, the child returned with it is not passed to TaskUpdateDocItem.
                if (!last)
                {
                    TaskUpdateDocItem.RunLinkCompiled(dataPool, child, reportDocument, pictureSize, picturePath, contentItem, ref orphans, errorList);
                }
            }

            UpdateHeaderAndFooter.Execute(reportDocument, out ArrayList sdtBlocks1);

            int sdtBlocks1_length = sdtBlocks1.Count;
            for (int sdtBlocks1_pos = 0; sdtBlocks1_pos < sdtBlocks1_length; sdtBlocks1_pos += 1)
            {
                OpenXmlElement sdtBlock;
                sdtBlock = null;
                // An entry that is null or not an OpenXmlElement gives a null sdtBlock, which sets
                // last so that block's walk is skipped.
                sdtBlock = sdtBlocks1[sdtBlocks1_pos] as OpenXmlElement;
                last = false;
                
                if (sdtBlock != null)
                {
                    child = sdtBlock;
                }
                else
                {
                    last = true;
                }

                while (!last)
                {
                    GetNextDocumentChild.Execute(child, sdtBlock, errorList, out OpenXmlElement getNextDocumentChild_out_child, out last);
                    child = getNextDocumentChild_out_child;
                    if (!last)
                    {
                        // Unlike the body walk, this loop never reads orphans back, so an element
                        // handed back here is not visited in the block walk.
                        TaskUpdateDocItem.RunLinkCompiled(dataPool, child, reportDocument, pictureSize, picturePath, contentItem, ref orphans, errorList);
                    }
                }
            }

            // Saving comes only after the body and every block in the list have been walked;
            // openReport is passed on to SaveAndCloseReportFile.
            SaveAndCloseReportFile.Execute(reportDocument, theTemplatePath, openReport, errorList);

            return true;
        }
    }
}
