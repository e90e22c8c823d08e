/*
 * Raises INotifyPropertyChanged notifications for derived view models, either from a property name
 * string or from a lambda such as () => Name, whose member name is extracted and passed to the
 * string overload.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace GALDALOR.ApplicationVersionManager.Tool.ViewModels
{
    public abstract class AppVersionPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a subscriber removed on another thread between
            // the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void OnPropertyChanged(Expression<Func<object>> expression)
        {
            // A value-type property boxed to object arrives wrapped in a Convert UnaryExpression,
            // so () => Count is unwrapped to its operand; a lambda naming a field or a method call
            // fails the casts and throws.
            var memberExpression = expression.Body is UnaryExpression ? (MemberExpression)(expression.Body as UnaryExpression).Operand : (MemberExpression)expression.Body;
            var property = (PropertyInfo)memberExpression.Member;

            this.OnPropertyChanged(property.Name);
        }
    }
}
