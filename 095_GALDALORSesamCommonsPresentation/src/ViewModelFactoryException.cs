using System;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides an exception for the view model factory and related classes.
    /// </summary>
    public class ViewModelFactoryException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelFactoryException"/> class.
        /// </summary>
        public ViewModelFactoryException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
