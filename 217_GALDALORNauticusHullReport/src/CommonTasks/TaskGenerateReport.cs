/*
 * Generates a ship report: when createCSImage is set, it first makes the cross-section image,
 * stores the row list in context as CSPlot and reads back a pictureSize entry, then builds the
 * report document with the picture path and size that result.
 */
using System.Drawing;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.Report.Tasks;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
{
    public class TaskGenerateReport : TaskDiagramBase
    {
        public static bool RunLinkCompiled( IExecutionContext context, GALDALOR.Nauticus.Hull.Model.Ship theShip, Scripting.ListString theFrames, bool createCSImage, string templatePath, string templateFile, string reportPath, string reportFile, out Scripting.ListInt CSPlot, RuleErrorList errorList, bool openReport = true) 
        {
            // With createCSImage false, CSPlot stays null and the document is built with a null
            // picture path and size.
            CSPlot = null;
            string picturePath = null;
            string pictureName = null;
            System.Drawing.Rectangle? pictureSize = null;

            if (createCSImage)
            {
                TaskCreateCSImage.RunLinkCompiled(context, theShip, theFrames, out CSPlot, out picturePath, out pictureName); 
                context["CSPlot"] = CSPlot;
                // pictureSize stays null if the context entry is not a Rectangle.
                pictureSize = context["pictureSize"] as System.Drawing.Rectangle?;
            }
            
            TaskCreateReportDoc.RunLinkCompiled(context, pictureSize, picturePath, templatePath, templateFile, reportPath, reportFile, openReport, errorList);
            return true;
        }
    }
}
