using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.Common.Puls
{
    /// <summary>
    /// TaskScript interfact for EXECUTE task ExecuteGetErrorStringS3.
    /// </summary>
    public class ExecuteGetErrorStringS3 : Task
    {


        /// <summary>
        /// The fields hold the names of knowledge-base variables, not their values; every read and
        /// write below goes through the execution context using these names.
        /// </summary>
        string _errorCode, _s3Plate, _errorString;

        /// <summary>
        /// TaskScript interface for input variable ErrorCode.
        /// (INPUT variable for ErrorCode.)
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "ErrorCode")]
        public string ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// TaskScript interface for input variable S3Plate.
        /// (INPUT variable for S3Plate.)
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "S3Plate")]
        public string S3Plate
        {
            get { return _s3Plate; }
            set { _s3Plate = value; }
        }

        /// <summary>
        /// TaskScript interface for output variable ErrorString.
        /// (OUTPUT variable for ErrorString.)
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "ErrorString")]
        public string ErrorString
        {
            get { return _errorString; }
            set { _errorString = value; }
        }



        protected override void ExecuteTask(IExecutionContext context)
        {
            string errString = string.Empty;

            // The base of the task
            base.ExecuteTask(context);
            // If the context entry is not an S3Element, the "as" cast yields null, and only the
            // code 22 branch would then fail on first use.
            S3Element s3 = context[_s3Plate] as S3Element;
            // The unboxing cast throws unless the stored value is a boxed int, so a long or a
            // string under ErrorCode fails here.
            int errCode = (int)context[_errorCode];
            // Code 22 is the one code whose message is built from the panel geometry; every other
            // code goes through the fixed lookup below.
            if (errCode == 22)
            {
                // The errorCode is from S3 Pressure calculation.
                // Need to convert Height to web thickness.
                double webThickness = s3.StiffenerHeight - s3.FlangeThickness;
                double thickness = s3.WebThickness;
                double fWidth = s3.FlangeWidth;
                double fThickness = s3.FlangeThickness;
                double pThickness = s3.PlateThickness;
                double stiffenerSpacing = s3.StiffenerSpacing;
                double panelLength = s3.PanelLength;
                double tiltAngle = s3.TiltAngle;
                double flangeEccentricity = s3.FlangeEccentricity;
                double yieldStressPlate = s3.YieldStressPlate;
                double yieldStressStiffener = s3.YieldStressStiffener;
                errString = PulsCommando.PressureErrorString(webThickness, thickness, fWidth, fThickness, pThickness,
                                                                stiffenerSpacing, panelLength, tiltAngle, flangeEccentricity,
                                                                yieldStressPlate, yieldStressStiffener);

            }
            else
            {
                PulsCommando.GetErrorString(errCode, out errString);
            }
            // The message is written back on every path, so a lookup that leaves it untouched
            // outputs the empty string.
            context[_errorString] = errString;
        }
    }
}
