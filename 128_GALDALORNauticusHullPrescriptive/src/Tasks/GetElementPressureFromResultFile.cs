/*
 * Reads surface pressures for a set of elements and load cases from a result file and stores them
 * in the execution context. Each property names a context key; the element list, load case list
 * and file path are taken from the context value under that key, and ResultFileName falls back to
 * its own text. The reader comes from PrUtils.CheckInputAndGetReader. The pressure dictionary is
 * written to the context even when reading fails, so it may be empty.
 */
using System;
using Weldetec.TaskExecution;
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;
using GALDALOR.Common;
using GALDALOR.Sesam.Commons.SifTool;


namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Tasks
{
    /// <summary>
    /// Task for reading element pressures from file.
    /// </summary>
    public class GetElementPressureFromResultFile : Task
    {
        /// <summary>
        /// Prefix passed to the input check, and also stored under the ErrorText context key at the
        /// end of every run.
        /// </summary>
        private const string ErrorHeader = "Error in task GetElementPressureFromResultFile: ";

        /// <summary>
        /// name of result file
        /// </summary>
        public string ResultFileName { get; set; }

        /// <summary>
        /// List of elementID for which the pressure should be read
        /// </summary>
        public string ElementList { get; set; }

        /// <summary>
        /// List of load cases
        /// </summary>
        public string LoadCaseList { get; set; }

        /// <summary>
        /// The name of loadcase dictionary in the execution context container
        /// </summary>
        public string PressureData { get; set; }


        /// <summary>
        /// Execution of the task.
        /// </summary>
        /// <param name="context">The execution context.</param>
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // set input parameters	
            var resultFile = context[ResultFileName] as string;

            // Both lists accept a List<int>, an int[] or a single number under their key; the
            // fallbacks below cover the last two.
            var elmtlist = context[ElementList] as List<int>; 
            var lclist = context[LoadCaseList] as List<int>;

            //If the elementList or resultFile are not references, try to see if they contain the elemen number/path
            if (string.IsNullOrEmpty(resultFile))
            {
                resultFile = ResultFileName;
            }

            if (elmtlist == null)
            {
                elmtlist = new List<int>();
                // Only positive IDs are kept from an array, so {3, 0, -1, 7} yields [3, 7].
                var dim = context[ElementList] as int[];

                if (dim != null)
                {
                    for (int i = dim.GetLowerBound(0); i <= dim.GetUpperBound(0); i++)
                    {
                        if (dim[i] > 0)
                        {
                            elmtlist.Add(dim[i]);
                        }
                    }
                }
                else
                {
                    // A single value is used as one element ID; Convert.ToInt32 turns a missing
                    // entry into 0 and a numeric string into its number, and a non-positive result
                    // leaves the list empty.
                    int id;
                    object value = context[ElementList];
                    if (value is int)
                    {
                        id = (int)value;
                    }
                    else
                    {
                        id = Convert.ToInt32(value);
                    }

                    if (id > 0)
                    {
                        elmtlist.Add(id);
                    }
                }
            }
            if (lclist == null)
            {
                var dim = context[LoadCaseList] as int[];
                if (dim != null)
                {
                    lclist = new List<int>();
                    for (int i = dim.GetLowerBound(0); i <= dim.GetUpperBound(0); i++)
                    {
                        if (dim[i] > 0)
                        {
                            lclist.Add(dim[i]);
                        }
                    }
                }
                else
                {
                    // Without an array, a single load case is used, defaulting to 1 when the entry
                    // is missing or not positive, so 0 or -2 both give [1].
                    int id = 0;
                    if (context[LoadCaseList] != null)
                        id = Convert.ToInt32(context[LoadCaseList]);
                    if (id <= 0)
                    {
                        id = 1;
                    }
                    lclist = new List<int>() { id };
                }
            }
            // set output parameters
            var pressureData = new Dictionary<int, List<double>>();

            // When the input check yields no reader, reading is skipped and the empty dictionary
            // is kept; the using block disposes a reader that was returned.
            using (var reader = PrUtils.CheckInputAndGetReader(context, elmtlist, resultFile, ErrorHeader))
            {
                if (reader != null)
                {
                    try
                    {
                        pressureData = reader.GetElementSurfacePressures(elmtlist, lclist);
                    }
                    catch (Exception e)
                    {
                        // A read failure is recorded but not rethrown, so the task still writes
                        // the empty dictionary.
                        RuleErrorList.Add(context, "Error in task GetElementPressureFromResultFile: could not read element pressures.", "Error in reading result file: " + resultFile + ", " + e.Message, MessageType.Error);
                    }
                }
            }
            // With no output key given, the result goes under PressureData.
            if (string.IsNullOrEmpty(PressureData))
            {
                PressureData = "PressureData";
            }
            context[PressureData] = pressureData;
            if (!string.IsNullOrEmpty(ErrorHeader))
                context["ErrorText"] = ErrorHeader;
        }
    }

}
