/*
 * Offers the two choices RuleValue and InputValue as bindable objects, each carrying its enum
 * value, an int view of that value and a display name read from resources. A static
 * ObservableCollection is built on first access with one instance per enum member and is reused
 * afterwards, so every caller shares the same instances.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    public class InputOrRuleValue : CompositeConcept
    {
       
            public enum EValueType
            {
                RuleValue,
                InputValue,
            }

            /// <summary>
            /// Stays null until the first read of InputOrRuleValueList, which fills it once.
            /// </summary>
            private static ObservableCollection<InputOrRuleValue> _inputOrRuleValueList;

            public static ObservableCollection<InputOrRuleValue> InputOrRuleValueList
            {
                get
                {
                    if (_inputOrRuleValueList == null)
                    {
                        _inputOrRuleValueList = new ObservableCollection<InputOrRuleValue>();


                        // Enum.GetValues returns the members sorted by underlying value, so the
                        // list holds RuleValue (0) and then InputValue (1).
                        var typeArray = (EValueType[])Enum.GetValues(typeof(EValueType));
                        foreach (var type in typeArray)
                        {
                            _inputOrRuleValueList.Add(new InputOrRuleValue(type));
                        }
                    }

                    return _inputOrRuleValueList;
                }
            }

            public InputOrRuleValue()
            {
                ValueType = EValueType.RuleValue;
            }

            public InputOrRuleValue(EValueType valueType)
            {
                ValueType = valueType;
                // An enum field can hold any int, so a negative value such as (EValueType)(-1) is
                // replaced with RuleValue; values above InputValue are kept as given.
                if (ValueType < 0)
                {
                    ValueType = EValueType.RuleValue;
                }
            }

            public EValueType ValueType { get; set; }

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

                        // Any value outside the two members, such as one stored through Value,
                        // gets no name.
                        default:
                        return null;
                    }
                }
            }

            public int Value
            {
                get => (int)ValueType;
                // The int is cast without a range check: Value = 1 selects InputValue, while Value
                // = 7 stores an undefined member whose Name is null.
                set => ValueType = (EValueType)value;
            }
        }
    }
