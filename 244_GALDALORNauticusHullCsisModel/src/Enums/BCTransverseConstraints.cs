using System.Collections.Generic;
using System.Collections;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Entry for enum BCTransverseConstraintsEnum
    /// </summary>
    public class BCTransverseConstraintsEntry
    {
        /// <summary>
        /// Construct from enum
        /// </summary>
        /// <param name="constraints"></param>
        /// <param name="displayString"></param>
        public BCTransverseConstraintsEntry(int constraints, string displayString)
        {
            // The value is kept as a raw int and is not checked against
            // BCTransverseConstraintsEnum.
            _constraints = constraints;
            _displayString = displayString;
        }

        /// <summary>
        /// Constraints value
        /// </summary>
        public int Constraints
        {
            get
            {
                return _constraints;
            }
            set
            {
                _constraints = value;
            }
        }
        private int _constraints;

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
    /// Provide names and recommended data source for boundary condition transverse constraints types
    /// </summary>
    public class BCTransverseConstraints
    {
        /// <summary>
        /// Recommended data source for boundary condition constraints combo box control
        /// </summary>
        public static ArrayList DataSource
        {
            get
            {
                // The list order sets the combo box order; every value added here has its own text
                // in ShortText.
                List<int> constraintsList = new List<int>();
                constraintsList.Add((int)BCTransverseConstraintsEnum.None);
                constraintsList.Add((int)BCTransverseConstraintsEnum.CentreLinePlane);
                constraintsList.Add((int)BCTransverseConstraintsEnum.BottomLines);
                constraintsList.Add((int)BCTransverseConstraintsEnum.BottomAndDeckPoints);
                // A fresh ArrayList is built on every read.
                ArrayList dataSource = new ArrayList();
                for (int index = 0; index < constraintsList.Count; index++)
                {
                    dataSource.Add(new BCTransverseConstraintsEntry(constraintsList[index], ShortText(constraintsList[index])));
                }
                return dataSource;
            }
        }

        /// <summary>
        /// Provide enum name for transverse constraints type
        /// </summary>
        /// <param name="type">transverse constraints type</param>
        /// <returns>string</returns>
        public static string ShortText(int type)
        {
            // Unmatched values fall back to "None", the same text used for the None value itself.
            string strShortText = "None";
            switch (type)
            {
                case (int)BCTransverseConstraintsEnum.None:
                    strShortText = "None";
                    break;
                case (int)BCTransverseConstraintsEnum.CentreLinePlane:
                    strShortText = "Centre line plane";
                    break;
                case (int)BCTransverseConstraintsEnum.BottomLines:
                    strShortText = "Intersection lines bottom/transverse bulkheads";
                    break;
                case (int)BCTransverseConstraintsEnum.BottomAndDeckPoints:
                    strShortText = "Intersection points deck & bottom/CL plane/aft transverse bulkhead";
                    break;
                default:
                    break;
            }
            return strShortText;
        }

        /// <summary>
        /// Provide enum name for transverse constraints type
        /// </summary>
        /// <param name="type">transverse constraints type</param>
        /// <returns>string</returns>
        public static string ShortText(BCTransverseConstraintsEnum type)
        {
            // Casts to int so that both overloads share one mapping.
            return ShortText((int)type);
        }
    }
}
