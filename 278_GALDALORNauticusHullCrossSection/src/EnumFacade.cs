/*
 * Maps an enum's values to consecutive indexes and back, and converts between enum values and
 * short display texts read from a shortText attribute. Both types are marked obsolete with the
 * error flag set, so any use of them fails to compile.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    [System.Obsolete("Moved to hull basis. Use GALDALOR.Nauticus.Hull.Basis.EnumFacade instead.", true)]
    public class EnumFacadeOLD<T>
    {
        private Dictionary<T, int> _IndexFromEnum;
        private Dictionary<int, T> _EnumFromIndex;

        private int i;


        public EnumFacadeOLD()
        {
            _IndexFromEnum = new Dictionary<T, int>();
            _EnumFromIndex = new Dictionary<int, T>();
            i = 0;
            // Values arrive in Enum.GetValues order; a value already added throws
            // ArgumentException, which is caught and printed without advancing i, so the indexes
            // stay consecutive from 0.
            foreach (T item in Enum.GetValues(typeof(T)))
            {   
                try
                {
                   _IndexFromEnum.Add(item, i);
                   _EnumFromIndex.Add(i, item);
                   i++;
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine("Duplicate Key");
                    Console.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        /// Returns the Text of the member's shortText attribute, or the member name when the member
        /// has none.
        /// </summary>
        public static string GetShortText(T en)
        {
            MemberInfo[] memInfo = en.GetType().GetMember(en.ToString());
            if (memInfo != null && memInfo.Length > 0) 
            {
                object[] attributes = memInfo[0].GetCustomAttributes(typeof(shortText), false);
                if (attributes != null && attributes.Length > 0)
                    return ((shortText)attributes[0]).Text;
            }
            return en.ToString();
        }

        public T GetEnumFromShortText(string shorttext)
        {
            // Compares the short text at each index in order and returns the first match.
            for (int i = 0; i < IndexFromEnum.Keys.Count; i++)
            {
                if (EnumFacadeOLD<T>.GetShortText(EnumFromIndex[i]) == shorttext)
                    return EnumFromIndex[i];
            }
            return EnumFromIndex[0]; // If we don't find the short text, just return the first item.
        }

        public Dictionary<T, int> IndexFromEnum 
        {
            get { return _IndexFromEnum;  }
        }

        public Dictionary<int, T> EnumFromIndex
        {
            get { return _EnumFromIndex;  }
        }

        /// <summary>
        /// Short texts in index order, so entry i of the array belongs to EnumFromIndex[i].
        /// </summary>
        public string[] ShortTextArray
        {
            get
            {
                string[] result = new string[IndexFromEnum.Keys.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = EnumFacadeOLD<T>.GetShortText(EnumFromIndex[i]);
                }
                return result;
            }
        }

    }

    [System.Obsolete("Moved to hull basis. Use GALDALOR.Nauticus.Hull.Basis.shortText instead.", true)]
    public class shortTextOLD : System.Attribute
    {
        public string Text;
        public shortTextOLD(string text)
        {
            this.Text = text;
        }
    }
}
