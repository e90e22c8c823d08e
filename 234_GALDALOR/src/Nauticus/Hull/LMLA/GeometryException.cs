using System;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// This exception is thrown when some critical geometry problems
    /// are interpered. Either the source that throws the exception must
    /// take care of this or it is commited to a higher level where is checked.
    /// </summary>
    public class GeometryException : Exception
    {
        /// <summary>
        /// The source argument is accepted but not stored.
        /// </summary>
        public GeometryException(object source, String text)
            : base(text)
        {
        }
    }
}
