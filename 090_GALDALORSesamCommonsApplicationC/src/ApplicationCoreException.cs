namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;

    /// <summary>
    /// An error of the application core that carries a message meant for the user.
    /// </summary>
    [Serializable]
    public class ApplicationCoreException : Exception
    {
        public ApplicationCoreException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
