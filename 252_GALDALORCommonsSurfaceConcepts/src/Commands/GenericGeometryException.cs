/*
 * An exception type whose Message returns exactly the text passed to its constructor.
 */
namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    using System;

    internal class GenericGeometryException : Exception
    {
        /// <summary>
        /// This override supplies the message, because the base constructor is called without one.
        /// </summary>
        public override string Message { get; }
        internal GenericGeometryException(string message)
        {
            Message = message;
        }
    }
}
