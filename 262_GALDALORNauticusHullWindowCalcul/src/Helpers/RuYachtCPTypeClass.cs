/*
 * Wraps each ERuYachtCPType member (PlatePillar, Stiffener and Girder) in an object with a display
 * name looked up from resources. It also exposes a static ObservableCollection of these wrappers,
 * built on first access and shared by all callers afterwards.
 */
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    public class RuYachtCPTypeClass
    {
        public enum ERuYachtCPType
        {
            PlatePillar,
            Stiffener,
            Girder,
        }

        /// <summary>
        /// Stays null until RuYachtCPTypeList is first read, and is filled only once.
        /// </summary>
        private static ObservableCollection<RuYachtCPTypeClass> _RuYachtCPTypeList;

        /// <summary>
        /// Unlike InputOrRuleValue, this constructor keeps any enum value as given, including
        /// negative or undefined ones.
        /// </summary>
        public RuYachtCPTypeClass(ERuYachtCPType _RuYachtCPType)
        {
            RuYachtCPType = _RuYachtCPType;
        }

        public ERuYachtCPType RuYachtCPType { get; set; }

        public static ObservableCollection<RuYachtCPTypeClass> RuYachtCPTypeList
        {
            get
            {
                if (_RuYachtCPTypeList == null)
                {
                    _RuYachtCPTypeList = new ObservableCollection<RuYachtCPTypeClass>();

                    // GetValues yields the members in underlying-value order, so the list is
                    // PlatePillar (0), Stiffener (1), Girder (2).
                    var typeArray = (ERuYachtCPType[])Enum.GetValues(typeof(ERuYachtCPType));
                    foreach (var type in typeArray)
                    {
                        _RuYachtCPTypeList.Add(new RuYachtCPTypeClass(type));
                    }
                }
                return _RuYachtCPTypeList;
            }
        }

        public string Name
        {
            get
            {
                // Each member maps to its own resource key, and an undefined value falls through
                // to null.
                switch (RuYachtCPType)
                {
                    case ERuYachtCPType.PlatePillar:
                    return Resources.ResourceManager.GetString("RuYachtCPType_PlatePillar");

                    case ERuYachtCPType.Stiffener:
                    return Resources.ResourceManager.GetString("RuYachtCPType_Stiffener");

                    case ERuYachtCPType.Girder:
                    return Resources.ResourceManager.GetString("RuYachtCPType_Girder");


                    default:
                    return null;
                }
            }
        }
    }
        }
