/*
 * Exception that carries a GeometryError so a catcher can log or inspect the structured error;
 * each constructor stores the error and passes any message and inner exception to Exception.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling
{
    public class GeometryException : Exception
    {
        public GeometryException(GeometryError error)
        {
            Error = error;
        }

        public GeometryException(GeometryError error, string message) : base(message)
        {
            Error = error;
        }

        public GeometryException(GeometryError error, string message, Exception innerException) : base(message, innerException)
        {
            Error = error;
        }

        public GeometryError Error { get; set; }
    }
}
