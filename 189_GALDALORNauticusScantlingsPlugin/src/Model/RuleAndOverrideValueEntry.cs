/*
 * Pairs a computed rule value with a user override for one property of a parent, where an enum
 * member names the property. The override text is not kept here: it is read and written through
 * the parent, keyed by that member, so the entry only relays it and raises change notifications
 * for binding. When the parent's value changes elsewhere, RaiseUserExpressionChanged refreshes the
 * bound views.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model
{
    public class RuleAndOverrideValueEntry<T> : Observable 
        where T : Enum
    {
        private readonly IOverrideValueParent<T> _parent;
        private readonly T _propertyType;
        public string UserValueDescription { get; set; } = "Override";
        private string _ruleValue;
        private bool _visible = true;
        private List<KeyValuePair<string,string>> _possibleItems;
        public RuleAndOverrideValueEntry(IOverrideValueParent<T> parent, T property)
        {
            _parent = parent;
            _propertyType = property;
        }

        public string RuleValueDescription { get; set; }

        public string UserValueExpression
        {
            // With no parent the getter yields null and the setter only raises the notification.
            get => _parent?.GetUserValue(_propertyType);
            set
            {
                _parent?.SetUserValue(_propertyType, value);
                RaisePropertyChanged(nameof(UserValueExpression));
            }
        }

        /// <summary>
        /// Integer view of the override: "12" gives 12, while "12.5", empty or null text gives
        /// null. Setting null clears the expression, and the setter raises notifications for both
        /// properties.
        /// </summary>
        public int? UserValueAsInt
        {
            get
            {
                if (int.TryParse(UserValueExpression, out var spacingValue))
                    return spacingValue;
                return null;
            }
            set
            {
                UserValueExpression = value.HasValue ? value.ToString() : null ;
                RaisePropertyChanged(nameof(UserValueAsInt));
            }
        }

        public string RuleValue
        {
            get => _ruleValue;
            set
            {
                _ruleValue = value;
                RaisePropertyChanged(nameof(RuleValue));
            }
        }

        public bool Visible
        {
            get => _visible;
            set
            {
                // Skips the notification when the value is unchanged.
                if(_visible == value)
                    return;
                _visible = value;
                RaisePropertyChanged(nameof(Visible));
            }
        }

        public void RaiseUserExpressionChanged()
        {
            RaisePropertyChanged(nameof(UserValueExpression));
            RaisePropertyChanged(nameof(UserValueAsInt));
            RaisePropertyChanged(nameof(Visible));
        }

        public List<KeyValuePair<string, string>> PossibleItems
        {
            get => _possibleItems;
            set
            {
                _possibleItems = value;
                RaisePropertyChanged(nameof(PossibleItems));
            }
        }
    }
}
