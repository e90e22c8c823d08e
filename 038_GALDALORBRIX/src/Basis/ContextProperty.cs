/*
 * Wraps one typed key/value pair, where the value is converted to one of six types (String,
 * Boolean, Int, Double, DateTime, Guid) through ValueFromType and BxContext's converters whenever
 * the value or the type is set. An optional display text can stand in for the value's string form.
 * Instances support binary serialization, cloning, ordering by key, and an in-place merge from
 * another property. The collection class that holds them reads and writes their type through
 * GetTypeFromName and GetTypeId.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Globalization;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using Microsoft.Win32;

namespace GALDALOR.BRIX.Basis
{
	[Serializable]
	public class ContextProperty : IComparable, ICloneable, ISerializable
	{
		/// <summary>
		/// A null _displayValue means no display text is set; DisplayValue then falls back to
		/// ValueAsString, and HasDisplayValue reports false.
		/// </summary>
		private string _key			= "";
		private PropertyType _type	= PropertyType.String;
		private object _value		= "";
		private string _displayValue= null;

		public ContextProperty(string key)
		{
			BxAssert.ArgStringLength(key, 1, "Context Property Key is empty");

			_key = key;
			_type = PropertyType.String;
			_value = "";
		}
		public ContextProperty(string key, PropertyType propertyType)
		{
			BxAssert.ArgStringLength(key, 1, "Context Property Key is empty");

			_key = key;
			_type = propertyType;
			// Converting null gives the property the result of that type's converter with its
			// default: empty string, false, 0, 0, DateTime.MinValue or Guid.Empty.
			_value = ValueFromType( null, _type);
		}
		public ContextProperty(string key, object val)
		{
			BxAssert.ArgStringLength(key, 1, "Context Property Key is empty");
			BxAssert.ArgNotNull(val, "Context Property Value with key " + key );

			_key = key;
			_value = val;
			// _type still holds the String set by its initializer, so ConvertType does nothing for
			// a string and otherwise converts. For example, int 42 becomes Int, an enum becomes
			// Int, and a float (type name Single) stays String.
			PropertyType type = GetTypeFromSystemType(val);
			ConvertType(type);
		}
		public ContextProperty(string key, object val, string displayValue) : this( key, val )
		{
			_displayValue = displayValue;
		}
		public ContextProperty(string key, object val, PropertyType propertyType)
		{
			BxAssert.ArgStringLength(key, 1, "Context Property Key is empty");
			BxAssert.ArgNotNull(val, "Context Property Value with key " + key);

			_key = key;
			// Converting here and then calling ConvertType is what sets _type. When propertyType
			// is not String, ConvertType runs ValueFromType a second time on the already converted
			// value.
			_value = ValueFromType(val, propertyType);
			ConvertType(propertyType);
		}
		public ContextProperty(string key, object val, PropertyType propertyType, string displayValue) : this(key, val, propertyType)
		{
			_displayValue = displayValue;
		}
		protected ContextProperty(SerializationInfo info, StreamingContext context)
		{
			_key = info.GetString("key");
			_type = (PropertyType)info.GetValue("type", typeof(PropertyType));
			_value = info.GetValue("value", typeof(object));
			_displayValue = info.GetString( "displayValue");
			// The deserialized value is run through the converter again so that it matches the
			// stored type.
			_value = ValueFromType( _value, _type );
		}

		#region Public Methods

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("key", _key);
			info.AddValue("type", _type);
			info.AddValue("value", _value);
			info.AddValue("displayValue", _displayValue);
		}

		/// <summary>
		/// Copies the type and value by direct field assignment, so neither ValueChanged nor
		/// DisplayValueChanged is raised. The display text is replaced only when the value is
		/// copied.
		/// </summary>
		public void MergeFrom( ContextProperty sourceProperty )
		{
			bool isTypeChanged = false;
			if ( _type != sourceProperty.Type)
			{
				_type = sourceProperty.Type;
				isTypeChanged = true;
			}

			// This compares object references, so two separately boxed equal numbers count as
			// different and are copied.
			if (_value != sourceProperty.Value || isTypeChanged)
			{
				_value = sourceProperty.Value;
				if (!sourceProperty.HasDisplayValue)
					_displayValue = null;
				else
					_displayValue = sourceProperty.DisplayValue;
			}
		}



		public string Key				
		{ 
			get { return _key; } 
		} 
		public PropertyType Type		
		{ 
			get { return _type; } 
		}
		public string TypeId
		{
			get { return GetTypeId(_type); }
		}

		/// <summary>
		/// The id is the single character whose code equals the enum's numeric value;
		/// GetCommaSeparatedContext writes this character into the t element.
		/// </summary>
		public static string GetTypeId(PropertyType type)
		{
			return ((char)type).ToString();
		}

		public string TypeName			
		{ 
			get { return GetTypeName(_type); }
			// A name is mapped through GetTypeFromName, so any text starting with an accepted
			// letter works, and other text throws.
			set	{ ConvertType(value); }
			}

		public object Value				
		{ 
			get { return _value; }
			// The new value is converted to the current type, not the type of the value given. A
			// null conversion result leaves the old value in place and raises no event; otherwise
			// the display text is cleared and ValueChanged is raised with null event args.
			set	
			{ 
				object conv = ValueFromType( value, _type);
				if (conv == null)
					return;
				_value = conv;
				_displayValue = null;
				
				if (ValueChanged != null)
					ValueChanged(this, null);
			}
		} 
		public event EventHandler ValueChanged;

		public string ValueAsString				
		{ 
			get
			{ 
				// Converts a copy of the value to a string each time it is read; a null result is
				// returned as an empty string.
				string str = (string)ValueFromType(_value, PropertyType.String);
				if (str == null) str = "";
				return str;
			} 
		}
		public string DisplayValue		
		{ 
			get
			{
				if (_displayValue == null)
					return ValueAsString;
				else
					return _displayValue;
			}
			set
			{
				_displayValue = value;
				if (DisplayValueChanged != null)
					DisplayValueChanged(this, null);
			}
		}
		public event EventHandler DisplayValueChanged;

		public bool HasDisplayValue		
		{ 
			get
			{
				return (_displayValue != null);
			}
		}

		/// <summary>
		/// Treats each type's default as empty: "", false, 0, 0.0, DateTime.MinValue, Guid.Empty.
		/// An unknown type tag throws.
		/// </summary>
		public bool IsValueEmpty()
		{
			switch (_type)
			{
				case PropertyType.String:
					if ((string)_value == string.Empty)
						return true;
					break;
				case PropertyType.Boolean:
					if (!(bool)_value)
						return true;
					break;
				case PropertyType.Int:
					if ((int)_value == 0)
						return true;
					break;
				case PropertyType.Double:
					if ((double)_value == 0)
						return true;
					break;
				case PropertyType.DateTime:
					if ((DateTime)_value == DateTime.MinValue)
						return true;
					break;
				case PropertyType.Guid:
					if ((Guid)_value == Guid.Empty)
						return true;
					break;
				default:
					throw new ApplicationException("Invalid type");
			}
			return false;
		}
		public bool ConvertType(string newTypeName)
		{
			PropertyType newType = GetTypeFromName( newTypeName );
			return ConvertType( newType );
		}
		/// <summary>
		/// Returns true on every path shown; the value is converted before the type tag changes, so
		/// ValueFromType receives the target type.
		/// </summary>
		public bool ConvertType(PropertyType newType)
		{
			if (newType == _type)
				return true;
			_value = ValueFromType( _value, newType );
			_type = newType;
			return true;
		}
		/// <summary>
		/// Compares key and type exactly, and the value by its string form. The display comparison
		/// uses DisplayValue, so two properties without display text compare by their value
		/// strings.
		/// </summary>
		public bool EqualsProperty( ContextProperty prop )
		{
			if (prop == null)
				return false;
			else if (prop.Key != Key)
				return false;
			else if (prop.Type != Type)
				return false;
			else if (prop.ValueAsString.CompareTo(ValueAsString) != 0)
				return false;
			else if (prop.DisplayValue != DisplayValue)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Orders by key only, using culture-sensitive string comparison; a non-ContextProperty
		/// argument fails the cast.
		/// </summary>
		public int CompareTo( object obj)
		{
			ContextProperty other = (ContextProperty)obj;
			return _key.CompareTo( other._key );
		}
		/// <summary>
		/// Goes through the typed constructor, so the value is converted again. Event subscribers
		/// are not copied.
		/// </summary>
		public ContextProperty Clone()
		{
				return new ContextProperty(_key, _value, _type){DisplayValue = _displayValue};
			}
			object ICloneable.Clone()
			{
				return Clone();
			}

		#endregion

		#region Static Helper methods

		public static string GetTypeName(PropertyType propertyType)
		{
			switch( propertyType )
			{
				case PropertyType.Boolean:
				case PropertyType.Double:
				case PropertyType.Guid:
				case PropertyType.Int:
				case PropertyType.String:
				case PropertyType.DateTime:
					return propertyType.ToString();
				default:
					return "Unknown";
			}
		}
		/// <summary>
		/// Only the first letter decides, with case ignored: "Boolean" gives Boolean, "float" and
		/// "double" give Double, "Time" gives DateTime. An empty name gives String; any other
		/// letter throws.
		/// </summary>
		public static PropertyType GetTypeFromName(string typeName)
		{
			PropertyType type = PropertyType.String;
			if (typeName.Length >= 1)
			{
				switch (typeName.ToLower()[0])
				{
					case 's':
						type = PropertyType.String;
						break;
					case 'b':
						type = PropertyType.Boolean;
						break;
					case 'i':
						type = PropertyType.Int;
						break;
					case 'd':
					case 'f':
						type = PropertyType.Double;
						// Separates "DateTime" (starting with "da") from "Double", since both
						// begin with d.
						if (typeName.Length > 1 && string.Compare(typeName.Substring(0, 2), "da", true) == 0)
							type = PropertyType.DateTime;
						break;
					case 't':
						type = PropertyType.DateTime;
						break;
					case 'g':
						type = PropertyType.Guid;
						break;
					default:
						throw new InvalidOperationException("Illegal type name '" + typeName + "', cannot parse to a type.");
				}
			}
			return type;
		}
		/// <summary>
		/// Matches by prefix of the lower-case runtime type name, so Int16, Int32 and Int64 all map
		/// to Int. Types that match nothing, such as Decimal or Single, map to String.
		/// </summary>
		public static PropertyType GetTypeFromSystemType( object val )
		{
			if (val == null)
				return PropertyType.String;
			Type type = val.GetType();
			string typeName = type.Name.ToLower( CultureInfo.InvariantCulture );
			if (type.IsEnum)
				return PropertyType.Int;
			if (typeName.IndexOf("string") == 0)
				return PropertyType.String;
			if (typeName.IndexOf("boolean") == 0)
				return PropertyType.Boolean;
			if (typeName.IndexOf("int") == 0)
				return PropertyType.Int;
			if (typeName.IndexOf("double") == 0)
				return PropertyType.Double;
			if (typeName.IndexOf("datetime") == 0)
				return PropertyType.DateTime;
			if (typeName.IndexOf("guid") == 0)
				return PropertyType.Guid;
			return PropertyType.String;
		}
		/// <summary>
		/// Each type has one BxContext converter, called with that type's default as the second
		/// argument.
		/// </summary>
		private static object ValueFromType( object val, PropertyType newType)
		{
			object retVal = null;
			switch (newType)
			{
				case PropertyType.String:
					retVal = BxContext.ConvertStringValue(val, string.Empty);
					break;
				case PropertyType.Boolean:
					retVal = BxContext.ConvertBoolValue(val, false);
					break;
				case PropertyType.Int:
					retVal = BxContext.ConvertIntValue(val, 0);
					break;
				case PropertyType.Double:
					retVal = BxContext.ConvertDoubleValue( val, 0);
					break;
				case PropertyType.DateTime:
					retVal = BxContext.ConvertDateTimeValue(val, DateTime.MinValue);
					break;
				case PropertyType.Guid:
					retVal = BxContext.ConvertGuidValue(val, Guid.Empty);
					break;
				default:
					throw new ApplicationException("Invalid type, ContextProperty supports String, Boolean, Int, Double, DateTime and Guid.");
			}
			return retVal;
		}
		#endregion

	}
}
