using System.ComponentModel;

namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// Extends the IDataErrorInfo interface with additional default validation members.
    /// </summary>
    public interface IDataErrorInfoEx : IDataErrorInfo
    {
        /// <summary>
        /// Clears the error for the given name.
        /// </summary>
        /// <param name="propertyName">The name to clear the error for.</param>
        void ClearError(string propertyName);
    }
}
