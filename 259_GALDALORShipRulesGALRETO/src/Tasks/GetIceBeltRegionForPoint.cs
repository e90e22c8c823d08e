/*
 * Finds which ice-belt region a cross-section point lies in and writes that region into the shared
 * execution context. Each property holds a context key, not a value, and a blank key falls back to
 * a default name before any lookup. The task reads the region borders, the point and a
 * longitudinal x position from the context and passes them to the region helper. When any of these
 * is missing, it logs a warning and, if the context holds an error list, adds a general error plus
 * one entry for each missing input.
 */
using System;

using Weldetec.TaskExecution;

using GALDALOR.Common;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.ShipRules.GALRETO.Tasks
{
    public class GetIceBeltRegionForPoint : Task
    {
        /// <summary>
        /// The default key matches the output key of GetIceClassRegionBorders, so running that task
        /// first supplies this input.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "IceRegionBorders")]
        public string IceRegionBorders
        {
            get;
            set;
        }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PosX")]
        public string CrossSectionFramePositionInMeter
        {
            get;
            set;
        }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PointToCheck")]
        public string PointToCheck
        {
            get;
            set;
        }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "IceBeltRegion")]
        public string IceBeltRegion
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
            // The defaults are written back into the properties, so later runs of the same
            // instance keep using them.
            base.ExecuteTask(context);
            if (String.IsNullOrEmpty(this.IceRegionBorders))
            {
                this.IceRegionBorders = "IceRegionBorders";
            }
            if (String.IsNullOrEmpty(this.CrossSectionFramePositionInMeter))
            {
                this.CrossSectionFramePositionInMeter = "PosX";
            }
            if (String.IsNullOrEmpty(this.PointToCheck))
            {
                this.PointToCheck = "PointToCheck";
            }
            if (String.IsNullOrEmpty(this.IceBeltRegion))
            {
                this.IceBeltRegion = "IceBeltRegion";
            }
            if (String.IsNullOrEmpty(this.ErrorList))
            {
                this.ErrorList = "ErrorList";
            }

            var iceBelts = context[this.IceRegionBorders] as IceRegionBorders;

            // An "as" cast yields null when the type does not match, which sends the run into the
            // error branch instead of throwing.
            var ptToCheck = context[this.PointToCheck] as Nauticus.Hull.CrossSection.MPoint;
            var xPosition = context[this.CrossSectionFramePositionInMeter];

            // The error list is optional; without it, failures show only on the console.
            var errors = context[this.ErrorList] as RuleErrorList;

            if (iceBelts != null && ptToCheck != null && xPosition != null)
            {
                var iceBeltRegion = MelvenixRv5IceClassRulesIsPointInsideIceRegion.GetIceBeltRegionForPoint(Convert.ToDouble(xPosition), ptToCheck, iceBelts);
                context[this.IceBeltRegion] = iceBeltRegion;
            }
            else
            {
                Console.WriteLine("WARNING: Not able to find ice region for point!");
                // Each missing input adds its own entry, so a run with no point and no x position
                // records three errors.
                if (errors != null)
                {
                    errors.AddError("Not able to  find ice region for point!");
                    if (iceBelts == null)
                    {
                        errors.AddError("No ice class regions found!");
                    }
                    if (ptToCheck == null)
                    {
                        errors.AddError("No point to check is found!");
                    }
                    if (xPosition == null)
                    {
                        errors.AddError("No x position  is found!");
                    }
                }
            }
        }
    }
}
