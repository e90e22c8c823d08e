/*
 * Static wrappers that read and write execution-context variables, turning failures into console
 * messages and default results instead of exceptions. Reads return null, 0.0 or 0 when the lookup
 * throws or the value has the wrong type, so a caller cannot tell a missing variable from a real
 * zero. SetVariableValue logs a failed write and carries on.
 */
using System;
using Weldetec.TaskExecution;

namespace GALDALOR.ShipRules.Common
{
    public class ContextHelper
    {
        public static object GetObjectFromContext(IExecutionContext context, string variableName)
        {
            string varValue = null;
            try
            {
                // The as-cast gives null for a value that exists but is not a string, and logs
                // nothing; despite the object return type, only strings or null come back.
                varValue = context[variableName] as string;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + variableName + " not found on Context. " + ex.Message);
                return null;
            }
            return varValue;
        }

        public static void SetVariableValue(IExecutionContext context, string variableName, object value)
        {
            try
            {
                context[variableName] = value;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error, not able set " + variableName + " to the Context. " + ex.Message);
            }
        }

        public static double GetDoubleFromContext(IExecutionContext context, string variableName)
        {
            object varValue = null;
            try
            {
                varValue = context[variableName];
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + variableName + " not found on Context. " + ex.Message);
                return 0.0;
            }
            double retVal = 0.0;
            try
            {
                // Unboxing needs the exact boxed type, so a stored int or float fails here and
                // gives 0.0 instead of being widened; a null value fails too.
                retVal = (double)varValue;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + variableName + " not of type double. " + ex.Message);
                return 0.0;
            }
            return retVal;
        }

        public static int GetIntFromContext(IExecutionContext context, string variableName)
        {
            object varValue = null;
            try
            {
                varValue = context[variableName];
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + variableName + " not found on Context. " + ex.Message);
                return 0;
            }
            int retVal = 0;
            try
            {
                // Likewise a boxed double, long or a null value fails the unboxing and gives 0
                // with a message.
                retVal = (int)varValue;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + variableName + " not of type int.  " + ex.Message);
                return 0;
            }
            return retVal;
        }
    }
}
