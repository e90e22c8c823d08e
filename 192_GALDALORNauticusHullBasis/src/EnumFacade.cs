using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.Basis
{
    /*
       class used to give arbitrary enum value zero-based indices for various UI features
    */
    /// <summary>
    /// Facade for creating key-value pairs with key being 0-based integers of any enum.
    /// This is useful for example if one wants to have a (key,value) pair that
    /// have unbroken index...
    /// </summary>
    public class EnumFacade<T>
    {
        /// <summary>
        /// The two dictionaries are kept as exact inverses holding indices 0..n-1 in the order
        /// Enum.GetValues returns them.
        /// </summary>
        private Dictionary<T, int> _IndexFromEnum;
        private Dictionary<int, T> _EnumFromIndex;
        /// <summary>
        /// Next free index; after construction it equals the number of distinct values.
        /// </summary>
        int i;
        /// <summary>
        /// Create a dictionary that contains index from T as key and T from index as key.
        /// Both dictionaries have the form of (key, value) for maximum flexibility.
        /// </summary>
        public EnumFacade()
        {
            _IndexFromEnum = new Dictionary<T, int>();
            _EnumFromIndex = new Dictionary<int, T>();
            i = 0;

            // Enum.GetValues returns values sorted by their underlying number, so an enum declared
            // {A=5, B=1} gets B=0, A=1.
            foreach (T loadingEvent in Enum.GetValues(typeof(T)))
            {
                try
                {
                    // Aliases sharing one number compare equal, so only the first is indexed and
                    // no gap appears in the indices.
                    if (!_IndexFromEnum.ContainsKey(loadingEvent))
                    {
                        _IndexFromEnum.Add(loadingEvent, i);
                        _EnumFromIndex.Add(i, loadingEvent);
                        i = i + 1;
                    }
                }
                catch (ArgumentException e)
                {
                    System.Console.WriteLine("Duplicate Key");
                    System.Console.WriteLine(e.Message);
                }
            }
        }
        /// <summary>
        /// "Translate" enum en to its string which is useful for writing to file only using a short text.
        /// The string text are defined using an attribute named shortText which has a string
        /// named Text.
        /// </summary>
        public static string GetShortText(T en)
        {
            string returnvalue = null;
            // For an alias, ToString may name any member with that number, so the short text found
            // can come from either alias.
            MemberInfo[] memberInfo = en.GetType().GetMember(en.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                object[] attributes = memberInfo[0].GetCustomAttributes(typeof(shortText), false);
                if (attributes != null && attributes.Length > 0)
                {
                    return ((shortText)attributes[0]).Text;
                }
            }

            // Members without a shortText attribute fall back to their enum name.
            return returnvalue ?? en.ToString();
        }
        /// <summary>
        /// Given a short text, find corresponding enum value if it exist
        /// (default to default constructor for enum).
        /// </summary>
        public T GetEnumFromShortText(string shorttext)
        {
            // Indices are contiguous from 0, so looping up to Count reaches every entry.
            for (int i = 0; i < IndexFromEnum.Keys.Count; i++)
            {
                if (EnumFacade<T>.GetShortText(EnumFromIndex[i]) == shorttext) return EnumFromIndex[i];
            }
            // An unknown short text gives the value at index 0, the lowest numbered value, not
            // necessarily default(T); an enum with no members throws KeyNotFoundException here.
            return EnumFromIndex[0];
        }
        /// <summary>
        /// Get dictionary with T as keys and int as values.
        /// </summary>
        public Dictionary<T, int> IndexFromEnum
        {
            get { return _IndexFromEnum; }
        }
        /// <summary>
        /// Get dictionary with int as keys and T as values.
        /// </summary>
        public Dictionary<int, T> EnumFromIndex
        {
            get { return _EnumFromIndex; }
        }

        /// <summary>
        /// Retriev all short text names.
        /// </summary>
        public string[] ShortTextArray
        {
            get
            {
                // The result order matches the indices, so arr[k] belongs to EnumFromIndex[k].
                string[] arr = new string[IndexFromEnum.Keys.Count];
                for (int i = 0; i < arr.Length; i++)
                {
                    arr[i] = EnumFacade<T>.GetShortText(EnumFromIndex[i]);
                }
                return arr;
            }
        }
    }

    /// <summary>
    /// Custom attribute to decorate enums with.
    /// </summary>
    public class shortText : System.Attribute
    {
        /// <summary>
        /// Text to decorate.
        /// </summary>
        public string Text;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public shortText(string text)
        {
            Text = text;
        }
    }
}
