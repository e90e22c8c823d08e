/*
 * Wraps the two ERuYachtDirectionType values, X and Y, with localized names from Resources, and
 * builds one shared list of both wrappers on first read.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtDirectionTypeClass
    {
        /// <summary>
        /// X is 0 and Y is 1, so the list holds X first.
        /// </summary>
        public enum ERuYachtDirectionType
        {
            X = 0,
            Y = 1
        }

        public RuYachtDirectionTypeClass(ERuYachtDirectionType _RuYachtDirectionType)
        {
            RuYachtDirectionType = _RuYachtDirectionType;
        }

        /// <summary>
        /// Settable after construction; Name follows the current value.
        /// </summary>
        public ERuYachtDirectionType RuYachtDirectionType { get; set; }

        private static ObservableCollection<RuYachtDirectionTypeClass> _RuYachtDirectionTypeList;
        public static ObservableCollection<RuYachtDirectionTypeClass> RuYachtDirectionTypeList
        {
            get
            {
                // Only the first read fills the list; later reads return the same two-item
                // collection unless a caller has changed it.
                if (_RuYachtDirectionTypeList == null)
                {
                    _RuYachtDirectionTypeList = new ObservableCollection<RuYachtDirectionTypeClass>();
                    foreach (ERuYachtDirectionType EnumValue in Enum.GetValues(typeof(ERuYachtDirectionType)))
                    {
                        _RuYachtDirectionTypeList.Add(new RuYachtDirectionTypeClass(EnumValue));
                    }
                }
                return _RuYachtDirectionTypeList;
            }

        }

        public string Name
        {
            get
            {
                switch (RuYachtDirectionType)
                {
                    case ERuYachtDirectionType.X:
                        return Resources.RuYachtDirectionType_X;
                    case ERuYachtDirectionType.Y:
                        return Resources.RuYachtDirectionType_Y;
                }
                // Reached only when a number other than 0 or 1 is cast to the enum, such as 2.
                return null;
            }
        }

    }
}
