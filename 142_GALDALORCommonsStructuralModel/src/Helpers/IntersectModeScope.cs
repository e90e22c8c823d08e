/*
 * Temporarily switches the static ScantlingsIntersectHelper.IntersectMode inside a using block and
 * puts back the mode captured at construction when disposed.
 */
namespace GALDALOR.Commons.StructuralModel.Helpers
{
    using System;

    public class IntersectModeScope : IDisposable
    {
        private readonly IntersectMode _previousMode;
        public IntersectModeScope(IntersectMode mode)
        {
            _previousMode = ScantlingsIntersectHelper.IntersectMode;
            ScantlingsIntersectHelper.IntersectMode = mode;
        }

        public void Dispose()
        {
            ScantlingsIntersectHelper.IntersectMode = _previousMode;
        }
    }
}
