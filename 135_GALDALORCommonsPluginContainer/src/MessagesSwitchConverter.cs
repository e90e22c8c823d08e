/*
 * A one-way XAML converter that picks an output value for a Message by walking a list of cases
 * declared as element content. Each SwitchConverterCase maps a When string, reduced to a
 * MessageType, to an arbitrary Then object. The first case whose type matches the message's Type
 * wins. A case-insensitive comparison of the value's string form against When is used as a second
 * test, and when nothing matches the result is null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Markup;
using GALDALOR.Common;

namespace GALDALOR.Commons.Plugin.Container
{
    [ContentProperty("Cases")]
    public class MessagesSwitchConverter : IValueConverter
    {
        private List<SwitchConverterCase> _Cases;
        public List<SwitchConverterCase> Cases
        {
            get { return _Cases; }
            set { _Cases = value; }
        } // end Cases()

        public MessagesSwitchConverter()
        {
            _Cases = new List<SwitchConverterCase>();
        } // end MessagesSwitchConverter()

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            object result = null;

            if (value == null)
            {
                // A null value is rejected with ArgumentNullException instead of returning null.
                throw new ArgumentNullException("value");
            } // end if

            var message = value as Message;
            if (_Cases != null && _Cases.Count > 0)
            {
                // Cases are tried in list order and the first match wins. Example: with cases
                // Warning→A and Error→B, a Message of Type Error returns B.
                for (int index = 0; index < _Cases.Count; index++)
                {
                    SwitchConverterCase Case = _Cases[index];
                    if (message.Type == Case.MessageType)
                    { // return Then
                        result = Case.Then;
                        break;
                    }
                    else if(value.ToString().ToUpper() == Case.When.ToString().ToUpper()) 
                    {
                        result = Case.Then;
                        break;
                    }
                } // end for
            } // end if

            return (result); // return value converted by converter
        } // end Convert()

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        } // end ConvertBack()
    } // end class

    [ContentProperty("Then")]
    public class SwitchConverterCase
    {
        /// <summary>
        /// The case is stored as a MessageType, so When reads back the enum name rather than the
        /// string that was set; for example, setting "warning" reads back "Information".
        /// </summary>
        private MessageType _When;
        private object _Then;

        public string When
        {
            get { return _When.ToString(); }
            set
            {
                _When = WhenTypeFromString(value);
            }
        }

        public MessageType MessageType
        {
            get { return _When; }
        }

        /// <summary>
        /// Only "Warning" and "Error" are recognised, case-sensitively; any other string, null
        /// included, maps to MessageType.Information.
        /// </summary>
        private MessageType WhenTypeFromString(string message)
        {
            switch (message)
            {
                case "Warning":
                    return MessageType.Warning;
                case "Error":
                    return MessageType.Error;
                default:
                    return MessageType.Information;
            }
        }

        public object Then
        {
            get { return _Then; }
            set { _Then = value; }
        } // end Then()

        public SwitchConverterCase() { } // end SwitchConverterCase()

        /// <summary>
        /// Goes through the same string mapping as the When setter, so an unknown string becomes
        /// Information.
        /// </summary>
        public SwitchConverterCase(string when, object then)
        {
            _Then = then;
            _When = WhenTypeFromString(when);
        } // end SwitchConverterCase()

        public override string ToString()
        {
            // Formats as "When=Error; Then=..." using the mapped enum name.
            return (String.Format("When={0}; Then={1}",
                                    When.ToString(),
                                    Then.ToString()));
        } // end ToString()
    } // end class
} // end namespace
