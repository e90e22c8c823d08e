/*
 * WindowDataElement exposes one named property of a WindowData object for display and editing.
 * Reflection reads and writes that property, and labels, units, decimals and tooltips come from a
 * resource entry keyed by the same name. LengthParameter properties get special handling: reads
 * pick millimetres, metres or the raw expression according to the unit text, and writes go into
 * the companion "<name>Expression" property with the unit appended. The constructor subscribes to
 * the change event of the WindowData, or of the LengthParameter itself, so that an outside change
 * is re-raised as a "PropertyValue" change on the element.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Properties;
using System.Resources;
using System.Diagnostics.Contracts;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model
{
    public class WindowDataElement : Observable
    {
        /// <summary>
        /// The WindowData object whose property this element reads and writes through reflection.
        /// </summary>
        private readonly WindowData _WindowData;
        private string _propertyName;
        private ResourceEntry _resourceEntry;
        private bool _applicable = true;

        public WindowDataElement(WindowData WindowData, string propertyName)
        {
            _WindowData = WindowData;
            _propertyName = null;
            PropertyValue = null;

            ResourceManager resources = Resources.ResourceManager;
            _resourceEntry = new ResourceEntry(resources,
                    propertyName);
            // If WindowData has no property with this name, PropertyName and PropertyType stay
            // null and no change forwarding is set up.
            PropertyInfo info = typeof(WindowData).GetProperty(propertyName);
            if (info != null)
            {
                Contract.Assume(info.Name != null);
                PropertyName = info.Name;
                PropertyType = info.PropertyType;
                // The name is turned into the private method PropertyValueChanged by
                // ForwardPropertyChangedRecursive. Renaming that method would break the
                // subscription.
                ForwardPropertyChangedRecursive("PropertyValue");
            }
        }

        /// <summary>
        /// Two elements are equal when they wrap the same property name, even if they belong to
        /// different WindowData objects.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is WindowDataElement classObj))
            {
                return false;
            }

            return classObj.PropertyName == this.PropertyName;
        }

        /// <summary>
        /// Hashes the property name so that equal elements also hash the same, matching Equals.
        /// </summary>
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
                // Returns early so that SetValue is reached only when the value actually differs.
                if (value == _applicable)
                {
                    return;
                }
                SetValue(ref _applicable, value);
            }
        }

        /// <summary>
        /// This and the other resource-backed properties have empty setters, so any assignment is
        /// discarded. Their values always come from the resource entry.
        /// </summary>
        [XmlIgnore]
        public StyledTextList Caption
        { get { return _resourceEntry.Caption; } set { } }
        [XmlIgnore]
        public string Filter
        { get { return _resourceEntry.Filter; } set { } }
        [XmlIgnore]
        public string Group
        { get { return _resourceEntry.Group; } set { } }
        [XmlIgnore]
        public int? Index
        { get { return _resourceEntry.Index; } set { } }
        [XmlIgnore]
        public string Location
        { get { return _resourceEntry.Location; } set { } }

        [XmlIgnore]
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }

            set
            {
                if (value == _propertyName)
                {
                    return;
                }
                SetValue(ref _propertyName, value);
            }
        }
        [XmlIgnore]
        public object PropertyValue
        {
            get
            {
                object tReturn = null;

                // For a length, the unit text picks which view to return. "mm" or "[mm]" gives
                // ValueInMillimeter, "m" or "[m]" gives ValueInMeter, and any other unit gives the
                // stored Expression.
                if (this.PropertyType == typeof(LengthParameter))
                {
                    var lClassProperty = _WindowData.GetType().GetProperty(_propertyName).GetValue(_WindowData, null);

                    LengthParameter lengthParameter = (LengthParameter)lClassProperty;
                    if (this.PropertyUnit.ToString() == "mm" || this.PropertyUnit.ToString() == "[mm]")
                    {
                        tReturn = lengthParameter.ValueInMillimeter;
                    }
                    else if (this.PropertyUnit.ToString() == "m" || this.PropertyUnit.ToString() == "[m]")
                    {
                        tReturn = lengthParameter.ValueInMeter;
                    }
                    else
                    {
                        tReturn = lengthParameter.Expression;
                    }
                }
                else if (_propertyName != null)
                {
                    tReturn = _WindowData.GetType().GetProperty(_propertyName).GetValue(_WindowData, null);
                }
                else
                {
                    tReturn = null;
                }
                // When decimals are configured, the result becomes a string. For example, with 2
                // decimals the format is "{0:0.00}", so 12.5 is returned as "12.50". The invariant
                // culture keeps the decimal point as '.'.
                if (this.PropertyDecimals != null && tReturn != null)
                {
                    tReturn = string.Format(CultureInfo.InvariantCulture, this.StringFormat, tReturn);
                }
                return tReturn;

            }
            set
            {
                // A length is written as text into the "<name>Expression" property, not into the
                // LengthParameter itself.
                if (PropertyType == typeof(LengthParameter))
                {
                    string sUnit = PropertyUnit.ToString().Trim('[', ']');
                    double temp;
                    bool isNumerical = double.TryParse(value.ToString(), out temp);
                    // Non-numeric input, such as a formula, gets no unit suffix. With unit "[mm]",
                    // "250" is stored as "250mm" but "2*b" is stored as "2*b".
                    if (isNumerical == false)
                    {
                        sUnit = string.Empty;
                    }
                    _WindowData.GetType().GetProperty(_propertyName + "Expression").SetValue(_WindowData, Convert.ChangeType(value, typeof(string))?.ToString() + sUnit, null);
                }
                else if (_propertyName != null)
                {
                    // Other types are converted to the property's type with the invariant culture
                    // before they are set. For example, "1.5" becomes the double 1.5 whatever the
                    // user's locale.
                    _WindowData.GetType().GetProperty(_propertyName).SetValue(_WindowData, Convert.ChangeType(value, PropertyType, CultureInfo.InvariantCulture), null);
                }

            }
        }

        /// <summary>
        /// Runs as a handler for the source's PropertyChanged event. Only
        /// PropertyChangedEventArgsEx arguments are examined. "Expression" is matched so that edits
        /// inside a wrapped LengthParameter also refresh the value.
        /// </summary>
        private void PropertyValueChanged(object sender, EventArgs e)
        {
            if (e is PropertyChangedEventArgsEx args)
            {
                if (args.PropertyName == _propertyName ||
                    args.PropertyName == "Expression")
                {
                    RaisePropertyChanged("PropertyValue");
                }
            }
        }

        /// <summary>
        /// Looks up the non-public method "&lt;ElementPropertyName&gt;Changed" on this element and
        /// attaches it to the source's PropertyChanged event. For a length, the source is the
        /// LengthParameter instance, otherwise it is the WindowData. The (object, EventArgs)
        /// signature can bind to the event's handler type through delegate parameter
        /// contravariance.
        /// </summary>
        public void ForwardPropertyChangedRecursive(string ElementPropertyName)
        {
            object tParent = _WindowData;
            if (this.PropertyType == typeof(LengthParameter))
            {
                tParent = tParent.GetType().GetProperty(this.PropertyName).GetValue(tParent, null);
            }
            var method = GetType().GetMethod(ElementPropertyName + "Changed",
            BindingFlags.Instance | BindingFlags.NonPublic);

            EventInfo eventInfo = tParent.GetType().GetEvent("PropertyChanged");

            Delegate handler = Delegate.CreateDelegate(
            eventInfo.EventHandlerType, this, method);

            eventInfo.AddEventHandler(tParent, handler);
        }

        /// <summary>
        /// Set only by the constructor, from the reflected property.
        /// </summary>
        [XmlIgnore]
        public Type PropertyType { get; set; }
        [XmlIgnore]
        public StyledTextList PropertyUnit
        { get { return _resourceEntry.PropertyUnit; } set { } }
        [XmlIgnore]
        public int? PropertyDecimals
        { get { return _resourceEntry.PropertyDecimals; } set { } }
        [XmlIgnore]
        public string StringFormat
        {
            // Builds a custom numeric format from the decimal count. For example, 3 gives
            // "{0:0.000}". With no decimal count it returns null, and in that case the
            // PropertyValue getter skips formatting.
            get
            {
                int? tDecimal = this.PropertyDecimals;
                
                if (tDecimal != null)
                {
                    return "{0:0." + new string('0', tDecimal.Value) + "}";
                }
                return null;
            }
            set { }
        }
        [XmlIgnore]
        public StyledTextList Tooltip
        { get { return _resourceEntry.Tooltip; } set { } }
        [XmlIgnore]
        public StyledTextList Symbol
        { get { return _resourceEntry.Symbol; } set { } }
    }
}
