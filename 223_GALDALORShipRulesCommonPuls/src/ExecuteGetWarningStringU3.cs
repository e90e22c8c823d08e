using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.Common.Puls
{
    /// <summary>
    /// TaskScript interfact for EXECUTE task ExecuteGetWarningStringU3.
    /// </summary>
    public class ExecuteGetWarningStringU3 : Task
    {

        string _warningCode, _u3Plate, _warningString;

        /// <summary>
        /// TaskScript interface for input variable WarningCode.
        /// (INPUT variable for WarningCode.)
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "WarningCode")]
        public string WarningCode
        {
            get { return _warningCode; }
            set { _warningCode = value; }
        }

        /// <summary>
        /// TaskScript interface for input variable U3Plate.
        /// (INPUT variable for U3Plate.)
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "U3Plate")]
        public string U3Plate
        {
            get { return _u3Plate; }
            set { _u3Plate = value; }
        }

        /// <summary>
        /// TaskScript interface for output variable WarningString.
        /// (OUTPUT variable for WarningString.)
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "WarningString")]
        public string WarningString
        {
            get { return _warningString; }
            set { _warningString = value; }
        }

        protected override void ExecuteTask(IExecutionContext context)
        {
            // The base of the task
            base.ExecuteTask(context);

            // A wrong-typed or missing entry gives null here, and the property reads below then
            // throw.
            U3Element u3 = context[_u3Plate] as U3Element;

            // The pressure, the plate dimensions and the yield stress are read on every call, even
            // for warning codes whose text may not use them.
            double pressure = u3.Pressure;
            double panelLength = u3.PlateLength;
            double panelWidth = u3.PlateWidth;
            double thickness = u3.PlateThickness;
            double yieldStress = u3.YieldStressPlate;
            // The unboxing cast requires a boxed int in the context; other numeric types throw.
            int warningCode = (int)context[_warningCode];

            string warningString;
            PulsCommando.GetWarningStringU3(pressure, panelLength, panelWidth, thickness, yieldStress, warningCode, out warningString);
            context[_warningString] = warningString;

        }



    }
}
