/*
 * Workflow task that computes the ice class region borders for the ship and stores the collection
 * in the context for later per-point lookups. Each property is a context key name that takes a
 * default when empty. Only the ship data is required. The structure type, the stern and bow
 * extension, and the polar bottom upper z are optional and fall back to defaults. The geometry
 * itself comes from IceClassRulesIsPointInsideIceRegion.GetAllIceRegionBorders.
 */
using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;

using Weldetec.TaskExecution;


namespace GALDALOR.ShipRules.Common.Tasks
{
    public class GetIceClassRegionBorders : Weldetec.TaskExecution.Task
    {
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext, EnumUiType.String, "IceRegionBorders")]
        public string IceRegionBorders { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "CsisShipData")]
        public string ShipData { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PlateOrFrameType")]
        public string PlateOrFrameType { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "SternAndBowAdditionalExtend")]
        public string SternAndBowAdditionalExtend { get; set; }        

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PolarClassBottomRegionUpperZ")]
        public string PolarClassBottomRegionUpperZ { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext, EnumUiType.String, "ErrorList")]
        public string ErrorList {get; set; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            if (string.IsNullOrEmpty(IceRegionBorders))
                IceRegionBorders = "IceRegionBorders";

            if (string.IsNullOrEmpty(ShipData))
                ShipData = "CsisShipData";

            if (string.IsNullOrEmpty(PlateOrFrameType))
                PlateOrFrameType = "PlateOrFrameType";

            if (string.IsNullOrEmpty(SternAndBowAdditionalExtend))
                SternAndBowAdditionalExtend = "SternAndBowAdditionalExtend";

            if (string.IsNullOrEmpty(PolarClassBottomRegionUpperZ))
                PolarClassBottomRegionUpperZ = "PolarClassBottomRegionUpperZ";

            if (string.IsNullOrEmpty(ErrorList))
                ErrorList = "ErrorList";


            CsisShipData shipData = context[ShipData] as CsisShipData;
            var errorList = context[ErrorList] as RuleErrorList;
            object plateOrFrameType = context[PlateOrFrameType];
            // The "as double?" cast yields null for a missing entry and for any value not boxed as
            // a double, such as an int or a string. That null then falls back to the defaults in
            // the call below.
            double? sternAndBowAdditionalExtend = context[SternAndBowAdditionalExtend] as double?;
            double? polarClassBottomRegionUpperZ = context[PolarClassBottomRegionUpperZ] as double?;            

            if (shipData != null)
            {
                Console.WriteLine("Finding Ice class regions.");
                // The task starts from Plates. Frames is the only other value it can choose.
                var iceClassStructureType = IceClassStructureType.Plates;
                if (plateOrFrameType != null)
                {
                    // Accepts the numeric enum value or its name as text, for example an int 1 or
                    // the string "Frames". Because the comparison is case-sensitive, "frames" in
                    // lower case leaves Plates.
                    if (plateOrFrameType.ToString() == "1" || plateOrFrameType.ToString() == "Frames")
                        iceClassStructureType = IceClassStructureType.Frames;
                }
                
                // A missing extension becomes 0, but a missing polar bottom upper z becomes
                // 0.000001 rather than 0.
                var iceRegionBorders =
                    IceClassRulesIsPointInsideIceRegion.GetAllIceRegionBorders(shipData, iceClassStructureType,
                        sternAndBowAdditionalExtend.GetValueOrDefault(),
                        polarClassBottomRegionUpperZ.GetValueOrDefault(0.000001));
                Console.WriteLine(iceRegionBorders.Count + " ice regions found.");
                context[IceRegionBorders] = iceRegionBorders;
            }
            else
            {
                Console.WriteLine("WARNING: Not able to find ice region borders!");
                if (errorList != null)
                {
                    errorList.AddError("Not able to  find ice region borders!");
                    // These messages are added only when an error list exists in the context.
                    // Otherwise the failure shows only as the console warning, and no borders
                    // entry is written.
                    errorList.AddError("No common Ship data found for ice class region calculation!");
                }
            }
        }
    }
}
