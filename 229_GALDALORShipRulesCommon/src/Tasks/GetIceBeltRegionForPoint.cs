/*
 * Workflow task that classifies one point into an ice belt region. It reads three entries from the
 * execution context: the region borders, the point and the cross-section x position. It asks
 * IceClassRulesIsPointInsideIceRegion for the region and writes the result back under the output
 * key. The properties hold context key names, not data. The borders key defaults to
 * "IceRegionBorders", the same key GetIceClassRegionBorders writes to.
 */
using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;

using Weldetec.TaskExecution;

namespace GALDALOR.ShipRules.Common.Tasks
{
    public class GetIceBeltRegionForPoint : Weldetec.TaskExecution.Task
    {
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "IceRegionBorders")]
        public string IceRegionBorders { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PosX")]
        public string CrossSectionFramePositionInMeter { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PointToCheck")]
        public string PointToCheck { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext, EnumUiType.String, "IceBeltRegion")]
        public string IceBeltRegion { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext, EnumUiType.String, "ErrorList")]
        public string ErrorList {get; set; }        


        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // Each property names a context entry. Falling back to a default name lets the task
            // run when the workflow configures no key.
            if (string.IsNullOrEmpty(IceRegionBorders))
                IceRegionBorders = "IceRegionBorders";

            if (string.IsNullOrEmpty(CrossSectionFramePositionInMeter))
                CrossSectionFramePositionInMeter = "PosX";

            if (string.IsNullOrEmpty(PointToCheck))
                PointToCheck = "PointToCheck";

            if (string.IsNullOrEmpty(IceBeltRegion))
                IceBeltRegion = "IceBeltRegion";

            if (string.IsNullOrEmpty(ErrorList))
                ErrorList = "ErrorList";


            IceRegionBorders iceRegionBorders = context[IceRegionBorders] as IceRegionBorders;
            MPoint pointToCheck = context[PointToCheck] as MPoint;
            object crossSectionFramePositionInMeter = context[CrossSectionFramePositionInMeter];
            var errorList = context[ErrorList] as RuleErrorList;

            // All three inputs must be present. The error list is optional and is not needed for
            // success.
            if (iceRegionBorders != null && pointToCheck != null && crossSectionFramePositionInMeter != null)
            {                
                var iceRegion =
                    IceClassRulesIsPointInsideIceRegion.GetIceBeltRegionForPoint(Convert.ToDouble(crossSectionFramePositionInMeter), pointToCheck, iceRegionBorders);
                // The output entry is written only on success. On failure, any earlier value under
                // this key stays in the context.
                context[IceBeltRegion] = iceRegion;
            }
            else
            {
                Console.WriteLine("WARNING: Not able to find ice region for point!");
                if (errorList != null)
                {
                    // One general error is followed by one specific error for each missing input.
                    // For example, two missing inputs add three entries.
                    errorList.AddError("Not able to  find ice region for point!");

                    if (iceRegionBorders == null)
                    {
                        errorList.AddError("No ice class regions found!");
                    }
                    if (pointToCheck == null)
                    {
                        errorList.AddError("No point to check is found!");
                    }
                    if (crossSectionFramePositionInMeter == null)
                    {
                        errorList.AddError("No x position  is found!");
                    }
                }
            }
        }
    }
}
