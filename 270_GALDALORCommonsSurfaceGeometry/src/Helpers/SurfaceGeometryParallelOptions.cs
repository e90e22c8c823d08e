/*
 * ParallelOptions whose MaxDegreeOfParallelism follows the static EnableParallelLoops switch. When
 * the switch is off, every instance runs with 1 (sequential); when on, the default constructor
 * uses -1 (no limit).
 */
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    public class SurfaceGeometryParallelOptions : ParallelOptions
    {
        //Change for debug purpose
        public static bool EnableParallelLoops { get; set; } = true;

        public SurfaceGeometryParallelOptions()
        {
            MaxDegreeOfParallelism = EnableParallelLoops ? -1 : 1;
        }

        public SurfaceGeometryParallelOptions(int maxDegreeOfParallelism)
        {
            MaxDegreeOfParallelism = EnableParallelLoops ? maxDegreeOfParallelism : 1;
        }
    }
}
