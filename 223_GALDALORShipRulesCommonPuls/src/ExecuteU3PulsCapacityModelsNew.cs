using Weldetec.TaskExecution;
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.Common.Puls
{
    public class ExecuteU3PulsCapacityModelsNew : Task
    {
        #region -- Member Fields --

        private string _u3Plate = string.Empty;
        private string _errorList = string.Empty;

        #endregion

        #region -- Member Properties --

        /// <summary>
        /// U3Plate element in knowledge base
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "U3Plate")]
        public string U3Plate
        {
            get { return _u3Plate; }
            set { _u3Plate = value; }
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

            // The U3Plate property is marked OUT, yet the plate is also read from it here, so it
            // must already exist in the knowledge base.
            U3Element u3u3Plate = context[_u3Plate] as U3Element;


            // A missing or wrong-typed entry gives null; in that case the new list replaces it
            // below instead of being appended.
            RuleErrorList returnValue = context[_errorList] as RuleErrorList;    // initialize return RuleErrorList

            // New messages are collected in a separate list so that the earlier entries are never
            // passed to the computation.
            RuleErrorList errorList = new RuleErrorList();
            if (u3u3Plate == null)
            {
                // A null plate is reported as a fatal error instead of throwing, so the error list
                // is still written back.
                errorList.FatalError("U3Plate is null inside ExecuteU3PulsCapacityModelsNew", "");
            }
            else
            {
                HelpPulsCapacityModels puls = new HelpPulsCapacityModels();
                puls.ComputeU3(ref u3u3Plate, ref errorList);

                // The plate is written back because ComputeU3 takes it by ref and may replace the
                // instance.
                context[_u3Plate] = u3u3Plate;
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
