/*
 * Holds a file's errors, warnings, input-error flag and execution status behind privately set
 * properties, with a path given to the constructor.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ExecutionModel {
    public class WadamLisFile
    {
        public enum ExecutionStatus
        {
            /// <summary>
            /// Zero is the enum default, so a Status never assigned reads None.
            /// </summary>
            None = 0,
            ProgramNormalEnd,
            AbnormalProgramEnd,
        }

        public IList<string> Errors
        { get; private set; }

        public bool InputErrorsDetected
        { get; private set; }

        public ExecutionStatus Status
        { get; private set; }

        public IList<string> Warnings
        { get; private set; }

        public WadamLisFile(string path) { }
    }
}
