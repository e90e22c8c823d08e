/*
 * Wraps the two connection kinds, Keyed and SpecialArrangements, as selectable items. A lazily
 * built static list holds one instance per enum member, Name looks up the localized display text
 * in the resources, and Value exposes the enum as an int for binding or storage. Setting either
 * Value or ValueType changes the same underlying state.
 */
using System;
using System.Collections.ObjectModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class ConnectionType : CompositeConcept
    {
        public enum EConnectionType
        {
            Keyed,
            SpecialArrangements
        }

        public ConnectionType()
        {
            ValueType = EConnectionType.Keyed;
        }

        /// <summary>
        /// Negative enum values fall back to Keyed, so (EConnectionType)(-1) gives a Keyed item;
        /// values above SpecialArrangements are kept as given.
        /// </summary>
        public ConnectionType(EConnectionType valueType)
        {
            ValueType = valueType;
            if ( ValueType < 0 )
                ValueType = EConnectionType.Keyed;
        } 

        private static ObservableCollection<ConnectionType> _connectionTypeList;
        /// <summary>
        /// Built on first read and then reused, so every caller gets the same shared instances, in
        /// enum order: Keyed (0), then SpecialArrangements (1).
        /// </summary>
        public static ObservableCollection<ConnectionType> ConnectionTypeList
        {
            get
            {
                if (_connectionTypeList == null)
                {
                    _connectionTypeList = new ObservableCollection<ConnectionType>();

                    foreach (var suiteValue in Enum.GetValues(typeof(EConnectionType)))
                    {
                        _connectionTypeList.Add(new ConnectionType((EConnectionType)suiteValue));
                    }
                }
                return _connectionTypeList;
            }
        }

        public EConnectionType ValueType
        {
            get; 
            set;
        }

        public string Name
        {
            get
            {
                switch(ValueType)
                {
                    case EConnectionType.Keyed:
                        return Resources.ResourceManager.GetString("TX_ConnectionType_Keyed");
                    case EConnectionType.SpecialArrangements:
                        return Resources.ResourceManager.GetString("TX_ConnectionType_SpecialArrangement");
                    // Any value outside the two members, for example Value set to 5, yields a null
                    // name.
                    default:
                        return null;
                }
            }
        }

        public int Value
        {
            get
            {
                return (int)ValueType;
            }
            set
            {
                ValueType = (EConnectionType)value;
            }
        }
    }
}
