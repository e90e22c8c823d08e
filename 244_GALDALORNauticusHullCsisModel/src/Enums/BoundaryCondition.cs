using System.Collections.Generic;
using System.Collections;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Entry for enum BoundaryConditionEnum
    /// </summary>
    public class BoundaryConditionEntry
    {
        /// <summary>
        /// Construct from enum
        /// </summary>
        /// <param name="boundaryCondition"></param>
        /// <param name="displayString"></param>
        public BoundaryConditionEntry(int boundaryCondition, string displayString)
        {
            // The value is kept as a raw int; no check is made that it is a defined
            // BoundaryConditionEnum value.
            _boundaryCondition = boundaryCondition;
            _displayString = displayString;
        }

        /// <summary>
        /// boundarycondition value
        /// </summary>
        public int BoundaryCondition
        {
            get
            {
                return _boundaryCondition;
            }
            set
            {
                _boundaryCondition = value;
            }
        }
        private int _boundaryCondition;

        /// <summary>
        /// Display string
        /// </summary>
        public string DisplayString
        {
            get
            {
                return _displayString;
            }
            set
            {
                _displayString = value;
            }
        }
        private string _displayString;
    }


    /// <summary>
    /// Provide names and recommended data source for boundary condition types
    /// </summary>
    public class BoundaryCondition
    {
        /// <summary>
        /// Recommended data source for boundary condition combo box control
        /// </summary>
        public static ArrayList DataSourceFreeFix
        {
            get
            {
                // The list order sets the combo box order, which is Free first and then Fix.
                List<int> bcList = new List<int>();
                bcList.Add((int)BoundaryConditionEnum.Free);
                bcList.Add((int)BoundaryConditionEnum.Fix);
                // A new ArrayList is returned on every read, so callers may change it freely.
                ArrayList dataSource = new ArrayList();
                for (int index = 0; index < bcList.Count; index++)
                {
                    // The display text comes from ShortText, so a renamed label shows up in every
                    // boundary condition list.
                    dataSource.Add(new BoundaryConditionEntry(bcList[index], ShortText(bcList[index])));
                }
                return dataSource;
            }
        }

        /// <summary>
        /// Recommended data source for boundary condition combo box control
        /// </summary>
        public static ArrayList DataSourceFreeRL
        {
            get
            {
                // Free and RL only; Fix is left out of this list.
                List<int> bcList = new List<int>();
                bcList.Add((int)BoundaryConditionEnum.Free);
                bcList.Add((int)BoundaryConditionEnum.RL);
                ArrayList dataSource = new ArrayList();
                for (int index = 0; index < bcList.Count; index++)
                {
                    dataSource.Add(new BoundaryConditionEntry(bcList[index], ShortText(bcList[index])));
                }
                return dataSource;
            }
        }

        /// <summary>
        /// Recommended data source for boundary condition combo box control
        /// </summary>
        public static ArrayList DataSourceFreeFixRL
        {
            get
            {
                // All three are offered in the order Free, Fix, RL. Spring has a text in ShortText
                // but is not offered in any of these lists.
                List<int> bcList = new List<int>();
                bcList.Add((int)BoundaryConditionEnum.Free);
                bcList.Add((int)BoundaryConditionEnum.Fix);
                bcList.Add((int)BoundaryConditionEnum.RL);
                ArrayList dataSource = new ArrayList();
                for (int index = 0; index < bcList.Count; index++)
                {
                    dataSource.Add(new BoundaryConditionEntry(bcList[index], ShortText(bcList[index])));
                }
                return dataSource;
            }
        }

        /// <summary>
        /// Provide enum name for boundary condition type
        /// </summary>
        /// <param name="type">boundary condition type</param>
        /// <returns>string</returns>
        public static string ShortText(int type)
        {
            // Any value not matched below, including undefined ints, falls back to "Free".
            string strShortText = "Free";
            switch (type)
            {
                case (int)BoundaryConditionEnum.Fix:
                    strShortText = "Fix";
                    break;
                case (int)BoundaryConditionEnum.Free:
                    strShortText = "Free";
                    break;
                case (int)BoundaryConditionEnum.RL:
                    strShortText = "RL";
                    break;
                case (int)BoundaryConditionEnum.Spring:
                    strShortText = "Spring";
                    break;
                default:
                    break;
            }
            return strShortText;
        }

        /// <summary>
        /// Provide enum name for boundary condition type
        /// </summary>
        /// <param name="type">boundary condition type</param>
        /// <returns>string</returns>
        public static string ShortText(BoundaryConditionEnum type)
        {
            // Casts to int so that both overloads share one mapping.
            return ShortText((int)type);
        }
    }

    
}
