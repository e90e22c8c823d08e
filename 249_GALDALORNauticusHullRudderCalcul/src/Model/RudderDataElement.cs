/*
 * Exposes one RudderData property, chosen by name, as a bindable element. Its caption, unit,
 * decimals, tooltip and grouping come from a resource entry keyed by that name. PropertyValue
 * reads and writes the property through reflection: LengthParameter values are read in the unit
 * the resource names and written back as expression text. The constructor subscribes to change
 * events on RudderData, or on the LengthParameter itself, so edits made elsewhere re-raise
 * PropertyValue.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using ModelCoreObservable = GALDALOR.Commons.ModelCore.Observable;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.GenericDataControl.Helpers;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Resources;
using System.Reflection;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class RudderDataElement : ModelCoreObservable
    {
        private readonly RudderData _rudderData;
        private ResourceEntry _resourceEntry;
        private string _propertyName;
        [XmlIgnore] public Type PropertyType { get; set; }

        private bool _applicable = true;
        [XmlIgnore] public bool Applicable
        {
            get => _applicable;
            set { if (value == _applicable) return; SetValue(ref _applicable, value); }
        }

        /// <summary>
        /// These pass-through properties read from the resource entry, and their empty setters
        /// discard any assigned value.
        /// </summary>
        [XmlIgnore] public StyledTextList Caption { get => _resourceEntry.Caption; set { } }
        [XmlIgnore] public string Filter { get => _resourceEntry.Filter; set { } }
        [XmlIgnore] public string Group { get => _resourceEntry.Group; set { } }
        [XmlIgnore] public int? Index { get => _resourceEntry.Index; set { } }
        [XmlIgnore] public string Location { get => _resourceEntry.Location; set { } }

        [XmlIgnore] public string PropertyName
        {
            get => _propertyName;
            set { if (value == _propertyName) return; SetValue(ref _propertyName, value); }
        }

        [XmlIgnore] public object PropertyValue
        {
            // Requires PropertyName to name a RudderData property. For a LengthParameter the unit
            // text picks the value: "mm" or "[mm]" gives ValueInMillimeter, "m" or "[m]" gives
            // ValueInMeter, and anything else gives Expression. With PropertyDecimals set, the
            // result becomes an invariant-culture string, so 2 decimals and 1.5 give "1.50".
            get
            {
                object result;
                if (PropertyType == typeof(LengthParameter))
                {
                    // This returns the correct unit like [m] or [mm]
                    var unitString = PropertyUnit.ToString();
                    var property = (LengthParameter)_rudderData.GetType().GetProperty(_propertyName).GetValue(_rudderData, null);
                    if (unitString == "mm" || unitString == "[mm]")
                        result = property.ValueInMillimeter;
                    else if (unitString == "m" || unitString == "[m]")
                        result = property.ValueInMeter;
                    else
                        result = property.Expression;                       // Better return the expression when we don't know the unit
                }
                else
                {
                    result = _rudderData.GetType().GetProperty(_propertyName).GetValue(_rudderData, null);
                }
                if (PropertyDecimals != null)
                {
                    result = string.Format(CultureInfo.InvariantCulture, StringFormat, result);
                }
                return result;
            }
            // A LengthParameter is written as text to the property named PropertyName plus
            // "Expression". A numeric value gets the unit appended, so 1500 with unit "[mm]"
            // becomes "1500[mm]"; non-numeric text is stored as is. The numeric test uses the
            // current culture. Other types are converted to PropertyType with the invariant
            // culture.
            set
            {
                //(Expression and MM/M/(mm)/(m))
                if (PropertyType == typeof(LengthParameter))
                {
                    string type = PropertyUnit.ToString();
                    if (!double.TryParse(value.ToString(), out var tmp))
                        type = string.Empty;

                    var setValue = Convert.ChangeType(value, typeof(string))?.ToString() + type;
                    _rudderData.GetType().GetProperty(_propertyName + "Expression").SetValue(_rudderData, setValue, null);
                }
                else
                {
                    _rudderData.GetType().GetProperty(_propertyName).SetValue(_rudderData, Convert.ChangeType(value, PropertyType, CultureInfo.InvariantCulture), null);
                }

            }
        }

        /// <summary>
        /// Found by name through reflection, so it must stay a private instance method named
        /// "PropertyValueChanged". Only PropertyChangedEventArgsEx is handled, and PropertyValue is
        /// re-raised when the changed name is this element's property or "Expression".
        /// </summary>
        private void PropertyValueChanged(object sender, EventArgs e)
        {
            if (e is PropertyChangedEventArgsEx eventArgsEx)
            {
                if (eventArgsEx.PropertyName == _propertyName || eventArgsEx.PropertyName == "Expression")
                {
                    RaisePropertyChanged("PropertyValue");
                }
            }
        }

        /// <summary>
        /// Looks up the private method named ElementPropertyName plus "Changed" and adds it to the
        /// source's PropertyChanged event. For LengthParameter properties the source is the
        /// instance held at this moment, not RudderData. The method's (object, EventArgs) signature
        /// binds to the handler type by parameter contravariance.
        /// </summary>
        public void ForwardPropertyChangedRecursive(string ElementPropertyName)
        {
            // Most are of type LengthParameter
            // So we want to link to the value property of the type instead
            object dataElement = _rudderData;
            if (PropertyType == typeof(LengthParameter))
            {
                dataElement = dataElement.GetType().GetProperty(PropertyName).GetValue(dataElement, null);
            }

            // The root passthrough
            var method =
                GetType().GetMethod(ElementPropertyName + "Changed", BindingFlags.Instance | BindingFlags.NonPublic);
            var eventInfo = dataElement.GetType().GetEvent("PropertyChanged");
            var rfunc = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, method);
            eventInfo.AddEventHandler(dataElement, rfunc);
        }


        [XmlIgnore] public StyledTextList PropertyUnit { get => _resourceEntry.PropertyUnit; set { } }
        [XmlIgnore] public int? PropertyDecimals { get => _resourceEntry.PropertyDecimals; set { } }
        /// <summary>
        /// Builds a fixed-decimals format item, so 3 gives "{0:0.000}"; it is null when no decimals
        /// are set.
        /// </summary>
        [XmlIgnore] public string StringFormat
        {
            get
            {
                if (PropertyDecimals != null)
                {
                    return "{0:0." + new string('0', (int)PropertyDecimals) + "}";
                }
                else
                {
                    return null;
                }
            }
            set { }
        }

        [XmlIgnore]
        public StyledTextList Tooltip { get => _resourceEntry.Tooltip; set { } }
        [XmlIgnore]
        public StyledTextList Symbol { get => _resourceEntry.Symbol; set { } }

        /// <summary>
        /// The resource entry is created even for a name RudderData lacks; then PropertyName stays
        /// null and no subscription is made. Otherwise PropertyName is set through its setter after
        /// _propertyName is cleared, so its notification fires.
        /// </summary>
        public RudderDataElement(RudderData rudderData, string propertyName)
        {
            _rudderData = rudderData;
            _propertyName = null;
            _resourceEntry = new ResourceEntry(Resources.ResourceManager, propertyName);
            PropertyInfo p = typeof(RudderData).GetProperty(propertyName);
            if (p != null)
            {
                PropertyName = p.Name;
                PropertyType = p.PropertyType;
                ForwardPropertyChangedRecursive("PropertyValue");
            }
        }

        /// <summary>
        /// Equality compares PropertyName only, whatever RudderData is wrapped, so two elements
        /// with unknown names (both null) compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var objAsPropertyObject = obj as RudderDataElement;
            if (objAsPropertyObject == null)
            {
                return false;
            }
            return objAsPropertyObject.PropertyName == PropertyName;
        }

        public override int GetHashCode()
        {
            // PropertyName is null for names unknown to RudderData; those elements hash to 0.
            return PropertyName?.GetHashCode() ?? 0;
        }
    }
}
