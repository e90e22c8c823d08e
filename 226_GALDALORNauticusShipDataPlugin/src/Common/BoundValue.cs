/*
 * Keeps one value of type T in step with a setting held elsewhere: each write goes first to a
 * setter action and then into the local field, and ResetValue reloads it through an initializer
 * action. The actions are either passed in or built by reflection from a property expression, and
 * the action-based constructors reset at once.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.ShipData.Plugin.Common
{
    public class BoundValue<T> : Observable
    {
        private readonly Action<BoundValue<T>> _initializeAction;
        private readonly Action<T> _valueSetterAction;

        private T _value;

        protected T _emptyValue = default(T);
        protected string propertyName = String.Empty;

        public BoundValue(T initialValue)
        {
            SetValue(initialValue);
        }

        public BoundValue(Action<T> valueSetterAction, Action<BoundValue<T>> initializeAction, T emptyValue = default(T))
        {
            _valueSetterAction = valueSetterAction;
            _initializeAction = initializeAction;
            _emptyValue = emptyValue;

            ResetValue();
        }

        public BoundValue(object dataSource, Expression<Func<object>> propertyExpression, T emptyValue = default(T))
        {
            _emptyValue = emptyValue;
            var targetInfo = GetPropertyInfo(propertyExpression);

            _valueSetterAction = val => targetInfo.SetValue(dataSource, val, null);
            // Assigns through Value, so loading also writes the value it read straight back to the
            // property.
            _initializeAction = val => Value = (T)targetInfo.GetValue(dataSource);

            ResetValue();
            // Set only after the first reset, so the name is still empty while that reset runs.
            propertyName = string.Format("{0}.{1}", dataSource.GetType().Name, targetInfo.Name);
        }

        public virtual T Value
        {
            get { return _value; }
            set { SetValue(value); }
        }

        private PropertyInfo GetPropertyInfo(Expression<Func<object>> property)
        {
            var lambda = (LambdaExpression)property;
            
            MemberExpression memberExpression;
            
            // A value-type property inside a Func<object> lambda is wrapped in a boxing Convert
            // node, so the member access is its operand; the member must be a property or the cast
            // below throws.
            var unaryExpression = lambda.Body as UnaryExpression;
            if (unaryExpression != null)
            {
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else
            {
                memberExpression = (MemberExpression)lambda.Body;
            }

            return (PropertyInfo)memberExpression.Member;
        }
        
        protected void SetValue(T value)
        {
            if (_valueSetterAction != null)
            {
                // The source is written before the local field, so if this action throws, _value
                // keeps its old content.
                _valueSetterAction(value);
            }

            SetValue(ref _value, value, () => Value);
        }

        public bool ResetValue()
        {
            if (_initializeAction == null)
            {
                // With no initializer, the empty value is assigned through Value and so also
                // reaches any setter action; false tells the caller nothing was loaded.
                Value = _emptyValue;
                return false;
            }

            _initializeAction(this);
            return true;
        }

        public static implicit operator bool(BoundValue<T> value)
        {
            // Convert.ToBoolean maps a non-zero number to true, for example 0.5 gives true, and a
            // string must read "True" or "False" or a FormatException is thrown.
            return Convert.ToBoolean(value.Value);
        }
    }
}
