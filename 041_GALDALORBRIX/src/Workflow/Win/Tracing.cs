/*
 * Holds one static TraceSwitch that callers can test before writing debug trace output.
 */
namespace GALDALOR.BRIX.Workflow.Win
{
    using System.Diagnostics;

    internal class Tracing
    {
        internal static readonly TraceSwitch Debug = new TraceSwitch("GALDALOR.BRIX.Workflow.Win.Debug", "Debug tracing for Workflow Windows Forms controls.");
    }
}
