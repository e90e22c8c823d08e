/*
 * Exposes one named property of a PULSData object to a generic editor. It reads and writes that
 * property by reflection and takes display metadata (caption, unit, decimals, tooltip, symbol and
 * group) from a ResourceEntry keyed by the same name. The constructor resolves the property and
 * then calls ForwardPropertyChangedRecursive, which subscribes PropertyValueChanged to the
 * source's PropertyChanged event so that changes are re-raised as PropertyValue. For
 * LengthParameter properties, the source is the length object itself, and values are converted
 * according to the resource unit.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
	public class PULSDataElement : Observable
	{
		private readonly PULSData _rulesData;
		private string _propertyName;
		private ResourceEntry _resourceEntry;
		private bool _applicable;

		public PULSDataElement(PULSData PULSData, string propertyName)
		{
			_rulesData = PULSData;
			// Stays null when PULSData has no property of that name, and in that case no change
			// forwarding is set up.
			_propertyName = null;
			_resourceEntry = new ResourceEntry(Properties.Resources.ResourceManager, propertyName);
			PropertyInfo property = typeof(PULSData).GetProperty(propertyName);
			if (property != null)
			{
				PropertyName = property.Name;
				PropertyType = property.PropertyType;
				ForwardPropertyChangedRecursive("PropertyValue");
			}
		}

		/// <summary>
		/// Two elements are equal when they wrap the same property name, whichever PULSData
		/// instance they read from.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			PULSDataElement other = obj as PULSDataElement;
			if (other == null)
			{
				return false;
			}
			return other.PropertyName == PropertyName;
		}

		public override int GetHashCode()
		{
			return PropertyName.GetHashCode();
		}

		[XmlIgnore]
		public bool Applicable
		{
			get { return _applicable; }
			set
			{
				// Skips SetValue when the value is unchanged, so no change event is raised.
				if (value == _applicable)
				{
					return;
				}
				SetValue(ref _applicable, value, PropertyChangedFlags.None, "Applicable");
			}
		}

		[XmlIgnore]
		public StyledTextList Caption
		{
			get { return _resourceEntry.Caption; }
			// The setter discards the value; like the other metadata properties, this one reads
			// only from the resource entry.
			set { }
		}

		[XmlIgnore]
		public string Filter
		{
			get { return _resourceEntry.Filter; }
			set { }
		}

		[XmlIgnore]
		public string Group
		{
			get { return _resourceEntry.Group; }
			set { }
		}

		[XmlIgnore]
		public int? Index
		{
			get { return _resourceEntry.Index; }
			set { }
		}

		[XmlIgnore]
		public string Location
		{
			get { return _resourceEntry.Location; }
			set { }
		}

		[XmlIgnore]
		public string PropertyName
		{
			get { return _propertyName; }
			set { SetValue(ref _propertyName, value, PropertyChangedFlags.None, "PropertyName"); }
		}

		[XmlIgnore]
		public object PropertyValue
		{
			get
			{
				object value;
				// Lengths are shown in the unit named by the resource: "mm" or "[mm]" gives
				// millimetres, "m" or "[m]" gives metres, and any other unit gives the raw
				// expression.
				if (PropertyType == typeof(LengthParameter))
				{
					LengthParameter length = (LengthParameter)_rulesData.GetType().GetProperty(_propertyName).GetValue(_rulesData, null);
					if (PropertyUnit.ToString() == "mm" || PropertyUnit.ToString() == "[mm]")
					{
						value = length.ValueInMillimeter;
					}
					else if (PropertyUnit.ToString() == "m" || PropertyUnit.ToString() == "[m]")
					{
						value = length.ValueInMeter;
					}
					else
					{
						value = length.Expression;
					}
				}
				else
				{
					value = _rulesData.GetType().GetProperty(_propertyName).GetValue(_rulesData, null);
				}
				// When decimals are set, the value becomes a string formatted with StringFormat
				// under the invariant culture; with 2 decimals, 12.3456 becomes "12.35".
				if (PropertyDecimals.HasValue)
				{
					value = string.Format(CultureInfo.InvariantCulture, StringFormat, value);
				}
				return value;
			}
			set
			{
				if (PropertyType == typeof(LengthParameter))
				{
					// The brackets are stripped from the unit, and the unit is appended only to
					// numeric input, so "250" with unit "[mm]" is written as "250mm" to the
					// <name>Expression property. double.TryParse judges numeric input by the
					// current culture.
					string unit = PropertyUnit.ToString().Trim('[', ']');
					double number;
					if (!double.TryParse(value.ToString(), out number))
					{
						unit = string.Empty;
					}
					_rulesData.GetType().GetProperty(_propertyName + "Expression").SetValue(_rulesData, Convert.ChangeType(value, typeof(string))?.ToString() + unit);
					return;
				}
				// Other types are converted to the property's type with the invariant culture
				// before being written.
				_rulesData.GetType().GetProperty(_propertyName).SetValue(_rulesData, Convert.ChangeType(value, PropertyType, CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// The name must stay "PropertyValue" plus "Changed", because
		/// ForwardPropertyChangedRecursive finds it by that name among non-public instance methods.
		/// </summary>
		private void PropertyValueChanged(object sender, EventArgs e)
		{
			PropertyChangedEventArgsEx args = e as PropertyChangedEventArgsEx;
			if (args != null)
			{
				// Either the wrapped property's name or "Expression" triggers a PropertyValue
				// notification.
				if (args.PropertyName == _propertyName || args.PropertyName == "Expression")
				{
					RaisePropertyChanged("PropertyValue");
				}
			}
		}

		public void ForwardPropertyChangedRecursive(string ElementPropertyName)
		{
			object source = _rulesData;
			if (PropertyType == typeof(LengthParameter))
			{
				// The subscription is bound to the LengthParameter instance held at this moment.
				source = source.GetType().GetProperty(PropertyName).GetValue(source, null);
			}
			MethodInfo handlerMethod = GetType().GetMethod(ElementPropertyName + "Changed", BindingFlags.Instance | BindingFlags.NonPublic);
			EventInfo changedEvent = source.GetType().GetEvent("PropertyChanged");
			// The delegate is created with the event's own handler type, so that type must accept
			// a method taking (object, EventArgs).
			Delegate handler = Delegate.CreateDelegate(changedEvent.EventHandlerType, this, handlerMethod);
			changedEvent.AddEventHandler(source, handler);
		}

		[XmlIgnore]
		public Type PropertyType { get; set; }

		[XmlIgnore]
		public StyledTextList PropertyUnit
		{
			get { return _resourceEntry.PropertyUnit; }
			set { }
		}

		[XmlIgnore]
		public int? PropertyDecimals
		{
			get { return _resourceEntry.PropertyDecimals; }
			set { }
		}

		[XmlIgnore]
		public string StringFormat
		{
			get
			{
				if (PropertyDecimals.HasValue)
				{
					// Example: 3 decimals give "{0:0.000}"; without decimals the format is null.
					return "{0:0." + new string('0', PropertyDecimals.Value) + "}";
				}
				return null;
			}
			set { }
		}

		[XmlIgnore]
		public StyledTextList Tooltip
		{
			get { return _resourceEntry.Tooltip; }
			set { }
		}

		[XmlIgnore]
		public StyledTextList Symbol
		{
			get { return _resourceEntry.Symbol; }
			set { }
		}
	}
}
