using System;
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Access class for any data member information to be exposed through the ArrayList interface. 
    /// Use this with all collection member items exposed as ArrayList.
    /// </summary>
    /// <example> 
    /// &lt; DropDown(ArrayList get DataSource) &gt;
    /// &lt; A(==) &gt;
    /// &lt; ListItem(1, DropDown.DataSource.Members) &gt;
    /// &lt; ListItem(2, DropDown.DataSource.Employees) &gt;
    /// &lt; /A &gt;
    /// &lt; /DropDown &gt;
    /// </example>
    public class HullGeometryCurveTypeEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="type"></param>
        public HullGeometryCurveTypeEntry(int type, string displayString)
        {
            // The type number is stored without any check. This file has no matching label or list
            // class to turn it into text.
            _type   = type;
            _displayString  = displayString;
        }

        private int    _type;
        private string _displayString;

        public int  Type
        {
            get { return (_type); }
            set { _type = value; }
        }

        public string DisplayString
        {
            get { return (_displayString); }
            set { _displayString = value; }
        }
    }
}
