using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.Common.Puls
{
    /// <summary>
    /// TaskScript interfact for EXECUTE task ExecuteGetWarningStringS3.
    /// </summary>
    public class ExecuteGetWarningStringS3 : Task
    {

        /// <summary>
        /// Only a code is read; no panel input is taken, so the S3 warning text cannot depend on
        /// the panel's dimensions.
        /// </summary>
        string _warningCode, _warningString;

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

            string warningString;
            // The out parameter makes the callee assign the string, so no initial value is needed,
            // and whatever it assigns, null included, is written to the context.
            PulsCommando.GetWarningStringS3((int)context[_warningCode], out warningString);
            context[_warningString] = warningString;

        }
    }
}
