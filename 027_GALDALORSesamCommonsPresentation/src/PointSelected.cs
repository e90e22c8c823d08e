/*
 * Pairs a 3D position with an arbitrary tag object and has no behaviour of its own.
 */
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class PointSelected
    {
        #region Public Properties

        public Position3D Position { get; set; }
        public object Tag { get; set; }

        #endregion
    }
}
