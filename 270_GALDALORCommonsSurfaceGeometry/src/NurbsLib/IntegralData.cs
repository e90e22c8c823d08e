/*
 * Declares an empty class that holds no data and carries no behaviour.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib
{
    /// <summary>
    /// The attribute marks instances for .NET runtime serialization.
    /// </summary>
    [Serializable()]
    public class IntegralData
    {
        public IntegralData()
        {
        }
    }
}
