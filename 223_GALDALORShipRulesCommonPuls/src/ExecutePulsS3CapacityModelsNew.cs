using Weldetec.TaskExecution;
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.Common.Puls
{
    public class ExecutePulsS3CapacityModelsNew : Task
    {
        #region -- Member Fields --

        private string _s3Plate = string.Empty;
        private string _errorList = string.Empty;
        
        #endregion

        #region -- Member Properties --

        /// <summary>
        /// S3Plate element in knowledge base
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "S3Plate")]
        public string S3Plate
        {
            get { return _s3Plate; }
            set { _s3Plate = value; }
        }

        /// <summary>
        /// List of errors generated within the capacity model
        /// Returns existing error list with any new messages appended.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "ErrorList")]
        public string ErrorList
        {
            get { return _errorList; }
            set { _errorList = value; }
        }

        #endregion

        #region -- Member Methods --

        /// <summary>
        /// Task executor method.
        /// </summary>
        /// <param name="context">Execution context.</param>
        protected override void ExecuteTask(IExecutionContext context)
        {
            // The base of the task
            base.ExecuteTask(context);

            // The S3Plate property is marked OUT, yet the panel is also read from it here, so it
            // must already exist in the knowledge base.
            S3Element s3Panel = context[_s3Plate] as S3Element;

            // A missing or wrong-typed entry gives null; in that case the new list replaces it
            // below instead of being appended.
            RuleErrorList returnValue = context[_errorList] as RuleErrorList;    // initialize return RuleErrorList

            // New messages are collected in a separate list so that the earlier entries are never
            // passed to the computation.
            RuleErrorList errorList = new RuleErrorList();
            if (s3Panel == null)
            {
                // A null panel is reported as a fatal error instead of throwing, so the error list
                // is still written back.
                errorList.FatalError("S3Plate is null inside ExecuteS3PulsCapacityModelsNew", "");
            }
            else
            {
                HelpPulsCapacityModels puls = new HelpPulsCapacityModels();
                puls.ComputeS3(ref s3Panel, ref errorList);

                // The panel is written back because ComputeS3 takes it by ref and may replace the
                // instance.
                context[_s3Plate] = s3Panel;
            }

            // Add any new errors to RuleErrorList and pass back to KB
            if (null != returnValue)
            {
                returnValue.AddRange(errorList);
            }
            else
            {
                returnValue = errorList;
            }
            // Written back even when returnValue is the existing list, so the knowledge-base
            // variable always holds the merged result.
            context[_errorList] = returnValue;

        }

        #endregion
    }
}
