/*
 * Task that looks up a result set and a scaling factor in the execution context under the names
 * held in its two string properties, stores the factor on that result set, and then runs the base
 * task. ResultSetName and ResultFactor must both name existing context entries before execution.
 */
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using System;
using System.Xml.Serialization;

namespace GALDALOR.ShipRules.Common
{
    public class CreateResultPlot : Task
    {       
        [TaskPropertyAttribute(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Result Set")]
        public string ResultSetName { get; set; }

        [TaskPropertyAttribute(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Result Factor")]
        public string ResultFactor { get; set; }


        [TaskPropertyAttribute(EnumTaskPropertyType.Undefined, EnumUiType.Undefined, "Resultset")]
        public FunctionResultSet ResultSet { get; set; }

        protected override void ExecuteTask(IExecutionContext context)
        {            
            ResultSet = context[ResultSetName] as FunctionResultSet;
            // The entry is unboxed straight to double, so it must hold a boxed double; an int or
            // any other type throws here. If the result-set entry is not a FunctionResultSet,
            // ResultSet is null and the next line throws.
            double resultFactor = (double)context[ResultFactor];
            ResultSet.ResultFactor = resultFactor;    

            base.ExecuteTask(context);
        }
    }
}
