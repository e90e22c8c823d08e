/*
 * Carries one table change for TableChanged: the kind of change, the new and old items, the row
 * and column it applies to, and its flags, on top of the property name from
 * PropertyChangedEventArgs. The constructors set every value once, and equality and hashing both
 * use all seven values, so two args describing the same change count as equal.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Commons.ModelCore
{
    public class NotifyTableChangedEventArgs : PropertyChangedEventArgs, IEquatable<NotifyTableChangedEventArgs>
    {
        public NotifyTableChangedEventArgs(
            string propertyName,
            NotifyTableChangedAction action,
            object newItem,
            object oldItem,
            int rowIndex,
            int columnIndex,
            PropertyChangedFlags flags)
            : base(propertyName)
        {
            this.Action = action;
            this.NewItem = newItem;
            this.OldItem = oldItem;
            this.RowIndex = rowIndex;
            this.ColumnIndex = columnIndex;
            this.Flags = flags;
        }

        /// <summary>
        /// Shape used for a clear or reset. The cleared items go into OldItem, NewItem is null, and
        /// RowIndex and ColumnIndex are both -1.
        /// </summary>
        public NotifyTableChangedEventArgs(string propertyName, NotifyTableChangedAction action, object clearedItems, PropertyChangedFlags flags)
            : this(propertyName, action, null, clearedItems, -1, -1, flags)
        {
        }

        public NotifyTableChangedAction Action { get; private set; }
        
        public int ColumnIndex { get; private set; }

        public object NewItem { get; private set; }

        public object OldItem { get; private set; }

        public int RowIndex { get; private set; }

        public PropertyChangedFlags Flags { get; private set; }
        /// <summary>
        /// Items are compared with object.Equals, so list payloads match only if their list type
        /// treats them as equal. A null other gives false.
        /// </summary>
        public bool Equals(NotifyTableChangedEventArgs other)
        {
            if (other == null)
            {
                return false;
            }

            return string.Equals(this.PropertyName, other.PropertyName)
                   && this.Action == other.Action
                   && object.Equals(this.NewItem, other.NewItem)
                   && object.Equals(this.OldItem, other.OldItem)
                   && this.RowIndex == other.RowIndex
                   && this.ColumnIndex == other.ColumnIndex
                   && this.Flags == other.Flags;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as NotifyTableChangedEventArgs);
        }

        public override int GetHashCode()
        {
            // Fed the same seven values that Equals compares, in the same order.
            return HashCodeBuilder.GetHashCode(new object[] { this.PropertyName, this.Action, this.NewItem, this.OldItem, this.RowIndex, this.ColumnIndex, this.Flags });
        }
    }
}
