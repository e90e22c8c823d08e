/*
 * Treats a bound bool as a selectable flag: IsSelected reads and writes the same Value under a
 * second name, and the implicit conversion lets an instance stand in for a bool.
 */
using System;
using System.Linq.Expressions;

namespace GALDALOR.Nauticus.ShipData.Plugin.Common
{
    public class BooleanBoundValue : BoundValue<bool>
    {
        public BooleanBoundValue(Action<bool> valueSetterAction, Action<BoundValue<bool>> initializeAction) 
            : base(valueSetterAction, initializeAction, false)
        {
        }

        public BooleanBoundValue(object dataSource, Expression<Func<object>> propertyExpression) 
            : base(dataSource, propertyExpression, false)
        {
        }

        public BooleanBoundValue(Action<bool> valueSetterAction, 
                                 Action<BoundValue<bool>> initializeAction, 
                                 bool emptyValue = false) 
            : base(valueSetterAction, initializeAction, emptyValue)
        {
        }

        public bool IsSelected
        {
            get { return Value; }

            set
            {
                Value = value;
                // Assigning Value on its own raises no change for IsSelected, so that notification
                // is raised here once the new value has been written.
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Returns the current Value; a null instance throws a NullReferenceException here.
        /// </summary>
        public static implicit operator bool(BooleanBoundValue value)
        {
            return value.IsSelected;
        }
    }
}
