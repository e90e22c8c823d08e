/*
 * Wraps the choice between a rule value (0) and an input value (1) as bindable items. A static
 * list built once holds one item per member, Name fetches the localized label from the resources,
 * and Value carries the choice as an int. ValueType and Value read and write the same state.
 */
using System;
using System.Collections.ObjectModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class InputOrRuleValue : CompositeConcept
    {
        public enum EValueType
        {
            RuleValue = 0,
            InputValue = 1
        }

        public InputOrRuleValue()
        {
            ValueType = EValueType.RuleValue;
        }

        /// <summary>
        /// A negative value, for example (EValueType)(-3), is replaced by RuleValue; values above 1
        /// pass through unchanged and later give a null Name.
        /// </summary>
        public InputOrRuleValue(EValueType valueType)
        {
            ValueType = valueType;
            if (ValueType < 0)
                ValueType = EValueType.RuleValue;
        }

        private static ObservableCollection<InputOrRuleValue> _inputOrRuleValueList;
        /// <summary>
        /// Returns the same instances on every read, in the order RuleValue then InputValue, so
        /// each item's list index equals its Value.
        /// </summary>
        public static ObservableCollection<InputOrRuleValue> InputOrRuleValueList
        {
            get
            {
                if (_inputOrRuleValueList == null)
                {
                    _inputOrRuleValueList = new ObservableCollection<InputOrRuleValue>();

                    foreach (var suiteValue in Enum.GetValues(typeof(EValueType)))
                    {
                        _inputOrRuleValueList.Add(new InputOrRuleValue((EValueType)suiteValue));
                    }
                }
                return _inputOrRuleValueList;
            }
        }

        public EValueType ValueType
        {
            get;
            set;
        }

        public string Name
        {
            get
            {
                switch (ValueType)
                {
                    case EValueType.RuleValue:
                        return Resources.ResourceManager.GetString("ValueType_RuleValue");
                    case EValueType.InputValue:
                        return Resources.ResourceManager.GetString("ValueType_InputValue");
                    default:
                        return null;
                }
            }
        }

        public int Value
        {
            get
            {
                return (int)ValueType;
            }
            set
            {
                // There is no range check: Value = 1 selects InputValue, while Value = 2 stores an
                // unnamed member.
                ValueType = (EValueType)value;
            }
        }
    }
}
