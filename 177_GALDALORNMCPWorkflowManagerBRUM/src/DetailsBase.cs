using System;
using System.Linq;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    class DetailsBase
    {
        string[] _details;
        protected XmlElement _xml;

        public void SetItemCount(int count)
        {
            // A count of zero or less is ignored, and SetData then sizes the array from its input.
            if (count > 0)
            {
                _details = new string[count];
            }
        }

        //! Transfer data from a string to corresponding array slots
        /// Input is a string with WorkflowManager component attributes
        /// The input string is split at each occurance of ';' into separate strings.
        /// Remember that any ';' in the input string must have been replaced
        /// by some other character when creating the input string.
        /// The array will afterwards contain one string for each element, some possibly empty.
        public void SetData(String text)
        {
            if (text == null)
                text = "";
            // Example: with a count of 3, "a;b" gives {"a","b",""}, and "a;b;c;d" drops "d".
            string[] words = text.Split(new char[] { ';' });
            if (_details == null)
            {
                _details = new String[words.Length];
            }
            for (int i = 0; i < words.Length && i < _details.Length; ++i)
            {
                _details[i] = words[i];
            }
            for (int i = words.Length; i < _details.Length; ++i)
                _details[i] = "";
        }

        //! Put all data together in a string
        /// Convert the contents of the array to
        /// a single string with values separated by ';'
        /// Inverse of SetData method.
        public string GetData()
        {
            if (_details == null)
                return "";
            return string.Join(";", _details);
        }

        //! Get a specific detail and reverse effect of FixInputString
        public String GetString(int ix)
        {
            // Negative indexes are not checked, and this throws if no data has been set.
            if (ix >= _details.Length)
                return "";
            return FixOutputString(_details[ix]);
        }

        //! Fix _details string at index and give it a value
        protected void SetString(int ix, String value)
        {
            if (value == null)
                value = "";
            if (ix < _details.Length)
                _details[ix] = FixInputString(value);
        }

        //! Fix string of a detail so as not to corrupt format of attribute as a whole
        /// Replacement characters found by experiment
        protected static String FixInputString(String text)
        {
            if (text == null)
                text = "";
            // '&' is escaped before ';' so that the "&3b" it introduces is not escaped again.
            // Example: "a;b&c" becomes "a&3bb&25c".
            return text.Replace("&", "&25").Replace(";", "&3b");
        }

        //! Reverse effect of FixInputString
        static String FixOutputString(String text)
        {
            if (text == null)
                text = "";
            // Decodes in the opposite order, "&3b" first and then "&25", so an encoded "&25"
            // survives as "&".
            return text.Replace("&3b", ";").Replace("&25", "&");
        }

        public override string ToString()
        {
            if (_details == null)
                return "";
            return string.Join(";", _details);
        }
    }
}
