namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Base class for model objects that notify property changes. A value set through
    /// <see cref="SetValue{T}"/> passes through <see cref="OnPropertyChanged"/>, which subclasses
    /// override to validate or record the change before the event is raised.
    /// </summary>
    public abstract class Observable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected internal void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected internal void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            RaisePropertyChanged(ExpressionUtilities.GetName(propertyExpression));
        }

        protected internal virtual void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called after a value has changed; the base raises the event.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            RaisePropertyChanged(e);
        }

        /// <summary>
        /// Sets the field and reports the change. Returns false, with no event, when the value is equal to the field.
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null, PropertyChangedFlags flags = PropertyChangedFlags.None)
        {
            if (Equals(field, value))
            {
                return false;
            }

            T oldValue = field;
            field = value;
            OnPropertyChanged(new PropertyChangedEventArgsEx(propertyName, oldValue, value, flags));
            return true;
        }

        /// <summary>
        /// Sets the field and reports the change with the flags given first (the property name defaults to the caller).
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, PropertyChangedFlags flags, [CallerMemberName] string propertyName = null)
        {
            return SetValue(ref field, value, propertyName, flags);
        }

        /// <summary>
        /// Sets the field and reports the change under the name of the property the expression reads.
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, Expression<Func<T>> propertyExpression, PropertyChangedFlags flags = PropertyChangedFlags.None)
        {
            return SetValue(ref field, value, ExpressionUtilities.GetName(propertyExpression), flags);
        }
    }
}
