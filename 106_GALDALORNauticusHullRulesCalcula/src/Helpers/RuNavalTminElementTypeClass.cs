/*
 * Wraps each ERuNavalTminElementType value with a localized Name from Resources, and lazily builds
 * one static list with a wrapper per value, in value order. The list instance is created once and
 * shared by every reader.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuNavalTminElementTypeClass
    {
        /// <summary>
        /// Four members with values 0 to 3; adding a fifth puts it in the list automatically, but
        /// it also needs a case in Name.
        /// </summary>
        public enum ERuNavalTminElementType
        {
            FlatPlateKeel = 0,
            ShellAndStrengthDeck = 1,
            ChainLocker = 2,
            AllStrengthRelevantPlating = 3,
        }

        /// <summary>
        /// Keeps the given value without validation; the setter allows it to change afterwards, and
        /// Name follows.
        /// </summary>
        public RuNavalTminElementTypeClass(ERuNavalTminElementType _RuNavalTminElementType)
        {
            RuNavalTminElementType = _RuNavalTminElementType;
        }

        public ERuNavalTminElementType RuNavalTminElementType { get; set; }

        private static ObservableCollection<RuNavalTminElementTypeClass> _RuNavalTminElementTypeList;
        public static ObservableCollection<RuNavalTminElementTypeClass> RuNavalTminElementTypeList
        {
            get
            {
                // Filled only on the first read, in the order FlatPlateKeel, ShellAndStrengthDeck,
                // ChainLocker, AllStrengthRelevantPlating.
                if (_RuNavalTminElementTypeList == null)
                {
                    _RuNavalTminElementTypeList = new ObservableCollection<RuNavalTminElementTypeClass>();
                    foreach (ERuNavalTminElementType EnumValue in Enum.GetValues(typeof(ERuNavalTminElementType)))
                    {
                        _RuNavalTminElementTypeList.Add(new RuNavalTminElementTypeClass(EnumValue));
                    }
                }
                return _RuNavalTminElementTypeList;
            }

        }

        public string Name
        {
            get
            {
                switch (RuNavalTminElementType)
                {
                    case ERuNavalTminElementType.FlatPlateKeel:
                        return Resources.RuNavalTminElementType_FlatPlateKeel;
                    case ERuNavalTminElementType.ShellAndStrengthDeck:
                        return Resources.RuNavalTminElementType_ShellAndStrengthDeck;
                    case ERuNavalTminElementType.ChainLocker:
                        return Resources.RuNavalTminElementType_ChainLocker;
                    case ERuNavalTminElementType.AllStrengthRelevantPlating:
                        return Resources.RuNavalTminElementType_AllStrengthRelevantPlating;
                }
                // Reached for an undefined value such as (ERuNavalTminElementType)4, so callers
                // can receive null.
                return null;
            }
        }
    }
}
