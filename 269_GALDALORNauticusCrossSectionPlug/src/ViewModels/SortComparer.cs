using System.Collections;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The property grids' sort order: every pair compares equal, so the properties keep the order in which their
    /// view model declares them.
    /// </summary>
    public class SortComparer : IComparer
    {
        public static SortComparer Instance { get; } = new SortComparer();

        public int Compare(object x, object y)
        {
            return 0;
        }
    }
}
