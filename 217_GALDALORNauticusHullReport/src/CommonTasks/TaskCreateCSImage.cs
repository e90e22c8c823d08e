/*
 * Produces one cross-section picture for a ship report by setting its folder and name, starting a
 * one-entry row list, and having CreateImage draw the section at the first listed frame, with
 * every input passed through named context entries.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Tasks;

using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.ShipRules.Common;
namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
{
    public class TaskCreateCSImage : TaskDiagramBase
    {
        public static bool RunLinkCompiled(IExecutionContext context, GALDALOR.Nauticus.Hull.Model.Ship theShip, Scripting.ListString theFrames, out Scripting.ListInt CSPlot, out string picturePath, out string pictureName)
        {
            Console.WriteLine("Creating graphics ");

            String FF = "";
            picturePath = "";
            pictureName = "";

            int row = 0;
            bool first = true;
            picturePath = theShip.ReportFolder();
            pictureName = "CrossSect";
            row = 1;
            first = true;

            // CSPlot holds one entry, row 1, whatever the frame count, and it is filled even when
            // theFrames is empty and no image is made.
            CSPlot = new Scripting.ListInt();
            CSPlot.Add(row);

            int it1_cnt = theFrames.Count;
            for (int it1 = 0; it1 < it1_cnt; it1++)
            {
                FF = theFrames[it1];
                if (first)
                {
                    // Only the first frame reaches this block because first is cleared after
                    // Execute, so with frames "A" and "B" only "A" is drawn and later iterations
                    // change nothing.
                    CreateImage createImage = new CreateImage();
                    // Each CreateImage input is given as a key name rather than a value: the value
                    // is stored in context under a key, and the property gets that same key
                    // string, so the two must match.
                    context["pictureName"] = pictureName;
                    createImage.PictureName = "pictureName";
                    context["picturePath"] = picturePath;
                    createImage.PicturePath = "picturePath";
                    context["xPos"] = FF;
                    createImage.XPosition = "xPos";
                    context["rowNo"] = row;
                    createImage.TableRowNumber = "rowNo";
                    createImage.Execute(context);
                    first = false;
                }
            }

            return true;
        }
    }
}
