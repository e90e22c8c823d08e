/*
 * Wraps the rule-value/input-value enumeration as a bindable choice with a localized display name
 * and an integer Value. It also provides a shared list with one item per enum member, built on
 * first read and then reused.
 */
using System.Collections.ObjectModel;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers
{
	public class InputOrRuleValue : CompositeConcept
	{
		public enum EValueType
		{
			RuleValue = 0,
			InputValue = 1
		};

		private static ObservableCollection<InputOrRuleValue> _inputOrRuleValueList;

		public static ObservableCollection<InputOrRuleValue> InputOrRuleValueList
		{
			get
			{
				if (_inputOrRuleValueList == null)
				{
					_inputOrRuleValueList = new ObservableCollection<InputOrRuleValue>();
					foreach (EValueType type in System.Enum.GetValues(typeof(EValueType)))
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
			// Negative values fall back to RuleValue; a value such as 2 is kept and Name returns
			// null for it.
			if (((int)ValueType) < 0)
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
						return Properties.Resources.ValueType_RuleValue;
					case EValueType.InputValue:
						return Properties.Resources.ValueType_InputValue;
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
				// Unlike the constructor, this cast applies no negative-value fallback.
				ValueType = (EValueType)value;
			}
		}
	}
}
