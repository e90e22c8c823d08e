/*
 * Represents a sequential SIF file opened through SIFTool and closes it with CLOS73. The status is
 * logged through a SifToolLogger that wraps the ILogger given at construction. Close moves
 * CurrentStatus from Opened through BeforeClosed to AfterClosed.
 */
using GALDALOR.Sesam.Commons.SifTool;

namespace GALDALOR.Sesam.Commons.IO.SifLib.IO
{
    /// <summary>
    /// A sequential (text) SIF file such as a .FEM file.
    /// </summary>
    public class SequentiaAccessFile : SifFile
    {
        private readonly SifToolLogger logger;

        internal SequentiaAccessFile(int id, string path, bool readOnly, ILogger logger) : base(id, path, readOnly)
        {
            this.logger = new SifToolLogger(logger);
        }

        public override void Close()
        {
            // Close on a file not in the Opened state returns at once, so repeated calls do
            // nothing.
            if (this.CurrentStatus != FileStatus.Opened) return;
            this.CurrentStatus = FileStatus.BeforeClosed;

            int fileId = this.Id;
            int istat = 0;
            SIFTool.CLOS73(ref fileId, ref istat);
            this.logger.LogClos73(istat);
            // A negative status throws with CurrentStatus left at BeforeClosed, so a later Close
            // returns without calling CLOS73 again.
            if (istat < 0)
            {
                throw new SifDataDriverException(this, "CLOS73 failed.", istat);
            }
            this.CurrentStatus = FileStatus.AfterClosed;
        }
    }
}
