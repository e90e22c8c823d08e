/*
 * Holds process-wide static switches that steer the super-element result writers.
 * SetDefaultOperation resets all six, and the driver then overwrites five of them at the start of
 * a run.
 */
namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public static class SuperElementResultOperation
    {
        /// <summary>
        /// Settings for the process
        /// </summary>
        public static void SetDefaultOperation()
        {
            WriteLoadCard = false;
            ConvertToBeamLoad = false;
            CheckForMissingConversions = true;
            RowMajorOrder = false;
            SequentialBlockRead = false;
            // The driver does not assign this flag, so it keeps the value from this reset or from
            // any other assignment.
            SequentialBlockReadAllDataInOneBlock = true;
        }
        public static bool WriteLoadCard { get; set; }

        public static bool ConvertToBeamLoad { get; set; }

        public static bool CheckForMissingConversions { get; set; }

        public static bool RowMajorOrder { get; set; }

        /// <summary>
        /// When true, it takes precedence over RowMajorOrder in choosing the RVSTRESS writer.
        /// </summary>
        public static bool SequentialBlockRead { get; set; }
        public static bool SequentialBlockReadAllDataInOneBlock { get; set; }
    }
}
