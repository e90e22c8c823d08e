/*
 * Gives each window type enumeration value a localized display name through Name and keeps one
 * shared list of these wrappers, created when WindowTypeList is first read; GetWindowTypeFromList
 * scans that list and returns its instance for a value.
 */
using System.Collections.ObjectModel;
namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    /// <summary>
    /// Helper class that provides all the WindowType information
    /// </summary>
    public class WindowType
    {
        // Enumaration Window Type
        public enum EWindowType
        {
            /// <summary>
            /// Values begin at 1, so the enumeration's default 0 is not a member.
            /// </summary>
            Window = 1,
            SideScuttle = 2,
        }

        private static ObservableCollection<WindowType> _windowTypeList;
        public static ObservableCollection<WindowType> WindowTypeList
        {
            get
            {
                if (_windowTypeList == null)
                {
                    _windowTypeList = new ObservableCollection<WindowType>();
                    // Two entries result, Window then SideScuttle, in ascending value order.
                    foreach (EWindowType e in System.Enum.GetValues(typeof(EWindowType)))
                    {
                        _windowTypeList.Add(new WindowType(e));
                    }
                }
                return _windowTypeList;
            }
        }

        public static WindowType GetWindowTypeFromList(EWindowType eWindowTypeType)
        {
            foreach (WindowType windowType in WindowTypeList)
            {
                if (windowType.Value == eWindowTypeType)
                    return windowType;
            }

            // Null comes back only for a value outside 1 and 2.
            return null;
        }

        public WindowType(EWindowType windowType)
        {
            Value = windowType;
            // A value below 1, such as (EWindowType)0, is stored as Window; larger undefined
            // values are kept and give a null Name.
            if (Value < EWindowType.Window)
            {
                Value = EWindowType.Window;
            }
        }

        public EWindowType Value { get; set; }

        public string Name
        {
            get
            {
                switch (Value)
                {
                    case EWindowType.Window:
                        return Properties.Resources.TX_Window;

                    case EWindowType.SideScuttle:
                        return Properties.Resources.TX_SideScuttle;
                }

                return null;
            }
        }
    }
}
