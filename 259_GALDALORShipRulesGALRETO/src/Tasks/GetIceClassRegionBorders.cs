/*
 * Computes the borders of every ice-class hull region for the ship in the context and stores the
 * collection for later point lookups. Properties hold context keys, and a blank key is replaced by
 * a default name. Ship data is required. The structure type, an extra bow and stern extent, and an
 * upper z for the polar bottom region are optional and fall back to Plates, 0 and 1e-6. The
 * borders come from the region helper. Without ship data, the task logs a warning and, if the
 * context holds an error list, adds two errors to it.
 */
using System;
using System.Collections.Generic;

using Weldetec.TaskExecution;

using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.ShipRules.GALRETO.Tasks
{
    public class GetIceClassRegionBorders : Task
    {
        /// <summary>
        /// The default key matches the input key of GetIceBeltRegionForPoint, so that task can
        /// consume this result directly.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "IceRegionBorders")]
        public string IceRegionBorders
        {
            get;
            set;
        }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "CsisShipData")]
        public string ShipData
        {
            get;
            set;
        }

        /// <summary>
        /// Only "1" or "Frames" select frames; anything else, including a missing value or "0",
        /// means plates.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PlateOrFrameType")]
        public string PlateOrFrameType
        {
            get;
            set;
        }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "SternAndBowAdditionalExtend")]
        public string SternAndBowAdditionalExtend
        {
            get;
            set;
        }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PolarClassBottomRegionUpperZ")]
        public string PolarClassBottomRegionUpperZ
        {
            get;
            set;
        }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "ErrorList")]
        public string ErrorList
        {
            get;
            set;
        }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);
            if (String.IsNullOrEmpty(this.IceRegionBorders))
            {
                this.IceRegionBorders = "IceRegionBorders";
            }
            if (String.IsNullOrEmpty(this.ShipData))
            {
                this.ShipData = "CsisShipData";
            }
            if (String.IsNullOrEmpty(this.PlateOrFrameType))
            {
                this.PlateOrFrameType = "PlateOrFrameType";
            }
            if (String.IsNullOrEmpty(this.SternAndBowAdditionalExtend))
            {
                this.SternAndBowAdditionalExtend = "SternAndBowAdditionalExtend";
            }
            if (String.IsNullOrEmpty(this.PolarClassBottomRegionUpperZ))
            {
                this.PolarClassBottomRegionUpperZ = "PolarClassBottomRegionUpperZ";
            }
            if (String.IsNullOrEmpty(this.ErrorList))
            {
                this.ErrorList = "ErrorList";
            }

            var ship = context[this.ShipData] as CsisShipData;
            var errors = context[this.ErrorList] as RuleErrorList;

            var platesOrFrames = context[this.PlateOrFrameType];
            // "as double?" yields null for a missing value and also for a value that is not a
            // boxed double, such as a boxed int 2 or the string "2.0"; those cases then use the
            // defaults below.
            var sternAndBowAdditionalExtend = context[this.SternAndBowAdditionalExtend] as double?;
            var polarClassBottomRegionUpperZ = context[this.PolarClassBottomRegionUpperZ] as double?;

            if (ship != null)
            {
                Console.WriteLine("Finding Ice class regions.");

                var plateOrFrameType = IceClassStructureType.Plates;

                if (platesOrFrames != null)
                {
                    // The check compares ToString() results, so both the enum value
                    // IceClassStructureType.Frames and the int 1 match, while "frames" in lower
                    // case does not.
                    if (platesOrFrames.ToString() == "1" || platesOrFrames.ToString() == "Frames")
                    {
                        plateOrFrameType = IceClassStructureType.Frames;
                    }
                }

                var sbae = sternAndBowAdditionalExtend.GetValueOrDefault(0d);
                // The value starts at 1e-6 and is replaced only when the context holds a double
                // under the key.
                var polarClassBottomRegionUpperZ_Value = 0.000001;
                if (polarClassBottomRegionUpperZ != null)
                {
                    polarClassBottomRegionUpperZ_Value = polarClassBottomRegionUpperZ.GetValueOrDefault(1e-06);
                }

                // The returned collection exposes Count, which is logged, and is stored as is
                // under the output key.
                var iceRegionBorders = MelvenixRv5IceClassRulesIsPointInsideIceRegion.GetAllIceRegionBorders(ship, plateOrFrameType, sbae, polarClassBottomRegionUpperZ_Value);
                Console.WriteLine(iceRegionBorders.Count.ToString() + " ice regions found.");
                context[this.IceRegionBorders] = iceRegionBorders;

            }
            else
            {
                Console.WriteLine("WARNING: Not able to find ice region borders!");
                if (errors != null)
                {
                    // Both errors are added together because ship data is the only required input.
                    errors.AddError("Not able to  find ice region borders!");
                    errors.AddError("No common Ship data found for ice class region calculation!");
                }
            }
        }
    }
}
