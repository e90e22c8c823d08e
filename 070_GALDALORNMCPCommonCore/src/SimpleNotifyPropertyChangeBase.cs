using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Raises PropertyChanged for the property named by the caller.
    /// </summary>
    public abstract class SimpleNotifyPropertyChangeBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value in the field and raises PropertyChanged for the property (the caller by default).
        /// </summary>
        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
