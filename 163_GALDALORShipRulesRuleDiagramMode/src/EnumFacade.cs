/*
 * Maps the values of an enum type to consecutive indexes and back, and to display texts taken from
 * a shortText attribute on each member. The constructor fills both dictionaries once.
 * GetEnumFromShortText and ShortTextArray then walk the indexes 0..n-1 through EnumFromIndex, so
 * the two dictionaries must stay in step and hold the same number of entries.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
	/// <summary>
	/// EnumFacade can be used to work with an Enum by its value, its index and its short text
	/// </summary>
	public class EnumFacade<T>
	{
		private Dictionary<T, int> _IndexFromEnum;

        private Dictionary<int, T> _EnumFromIndex;

	    public EnumFacade()
		{
			_IndexFromEnum = new Dictionary<T, int>();
           
            _EnumFromIndex = new Dictionary<int, T>();
            
            int i = 0;
			// Values are taken in the order Enum.GetValues returns them, so index 0 belongs to the
			// first of those values.
			foreach( T element in Enum.GetValues( typeof( T ) ) )
			{
                // When two members share one underlying value, the repeat makes Add throw. That
                // value is skipped and i is not advanced, so the indexes stay gapless.
                try
                {
                    _IndexFromEnum.Add(element, i);
                    _EnumFromIndex.Add(i, element);
                    i++;
                }
                catch (ArgumentException ex)
                {
                    Console.WriteLine("Duplicate Key");
                    Console.WriteLine(ex.Message);
                }
			}

        }

        /// <summary>
        /// Falls back to ToString() when no member by that name is found or the member carries no
        /// shortText attribute. Only the first attribute found is used.
        /// </summary>
        public static string GetShortText(T en)
        {

            System.Reflection.MemberInfo[] memInfo = en.GetType().GetMember(en.ToString());
            if (memInfo != null && memInfo.Length > 0)
            {

                object[] attributes = memInfo[0].GetCustomAttributes(typeof(shortText), false);

                if (attributes != null && attributes.Length > 0)
                {
                    return ((shortText)attributes[0]).Text;
                }
            }


            return en.ToString();
        }

        /// <summary>
        /// Compares the short text of each index in turn, exactly and case-sensitively. When
        /// nothing matches, it returns the value at index 0 instead of failing.
        /// </summary>
        public T GetEnumFromShortText( string shorttext )
        {
            for ( int i = 0; i < this.IndexFromEnum.Keys.Count; i++ )
            {
                if ( EnumFacade<T>.GetShortText( this.EnumFromIndex[i] ) == shorttext )
                {
                    return this.EnumFromIndex[i];
                }
            }

            return this.EnumFromIndex[0];
        }

        #region Properties
        public Dictionary<T, int> IndexFromEnum
        {
            get
            {
                return _IndexFromEnum;
            }
        }

        public Dictionary<int,T> EnumFromIndex
        {
            get
            {
                return _EnumFromIndex;
            }
        }


        public string[] ShortTextArray
        {
            get
            {
                string[] enumVals = new String[this.IndexFromEnum.Keys.Count];
                for ( int i = 0; i < enumVals.Length; i++ )
                {
                    enumVals[i] = EnumFacade<T>.GetShortText( this.EnumFromIndex[i] );
                }

                return enumVals;
            }
        }
        #endregion
    }


    /// <summary>
    /// Placed on enum members to supply the text that GetShortText returns in place of the member
    /// name.
    /// </summary>
    public class shortText : System.Attribute
    {
        public string Text;
        public shortText(string text) 
        {
            this.Text = text;                
        }
    }
}
