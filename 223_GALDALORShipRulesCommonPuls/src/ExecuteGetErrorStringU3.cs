using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.Common.Puls
{
    /// <summary>
    /// TaskScript interfact for EXECUTE task ExecuteGetErrorStringU3.
    /// </summary>
    public class ExecuteGetErrorStringU3 : Task
    {

        /// <summary>
        /// Unlike the S3 variant, there is no panel input, so every code, including 22, goes
        /// through the fixed lookup.
        /// </summary>
        string _errorCode, _errorString;
        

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

            // The cast throws unless ErrorCode holds a boxed int; errString starts empty, so an
            // unmatched code can only leave it empty or replace it.
            PulsCommando.GetErrorString((int)context[_errorCode], out errString);

            context[_errorString] = errString;
        }
    }
}
