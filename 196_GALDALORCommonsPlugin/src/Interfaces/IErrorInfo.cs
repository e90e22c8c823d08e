namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>Describes the details of a error information.</summary>
    public interface IErrorInfo
    {
        /// <summary>
        /// Determines whether the specified <see cref="IErrorInfo"/> is identical.
        /// </summary>
        /// <param name="other">Specified other object of type <see cref="IErrorInfo"/> to compare.</param>
        /// <returns></returns>
        bool IsIdentical(IErrorInfo other);
    }
}
