namespace GALDALOR.Commons.Plugin.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using GALDALOR.Commons.ModelCore;

    /// <summary>
    /// The observable is a base class for implementing the <see cref="INotifyPropertyChanged"/> Interface.
    /// </summary>
    [XmlRoot(ElementName = "ObservableTag")]
    public abstract class Observable : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <typeparam name="TProperty">Type of the property.</typeparam>
        /// <param name="propertyExpression">The property expression from where the name should be extracted.</param>
        protected void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            // The property name is read from the lambda, then the event is raised through the
            // string overload.
            RaisePropertyChanged(ExpressionUtilities.GetName(propertyExpression));
        }

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name="property">Name of the property to raise the changed event for.</param>
        protected void RaisePropertyChanged([CallerMemberName] string property = null)
        {
            // The handler is copied to a local, so an unsubscribe on another thread between the
            // null check and the call cannot cause a null invoke.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                // A null or empty name is read by INotifyPropertyChanged listeners as a change of
                // all properties.
                handler(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Sets a field (property) with the given <paramref name="value"/> using <see cref="EqualityComparer{T}.Default"/> to
        /// compare the <parmref name="field"/> with the <parmref name="value"/>. If the its the same do nothing else set the given field and
        /// raise the property changed event with the given <parmref name="propertyName"/>.
        /// </summary>
        /// <typeparam name="T">Type of the property field.</typeparam>
        /// <param name="field">The property field as reference.</param>
        /// <param name="value">The value to set in the field.</param>
        /// <param name="propertyName">The name of the property. If not given it will be autofilled by the calling member using the
        /// <see cref="CallerMemberNameAttribute"/>.</param>
        /// <returns><c>True</c> if the field value was changed. <c>False</c> if the field was the same as the given <paramref name="value"/>.
        /// </returns>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            // The default comparer uses reference equality for classes that do not override
            // Equals. No event is raised when the values are equal.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is set before the event, so handlers read the new value.
            field = value;
            this.RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
