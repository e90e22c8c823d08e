/*
 * Offers the pillar types as one shared, observable list of wrapper objects, each pairing an
 * ERuYachtPillarType value with a display name from resources. The list getter fills the
 * collection once from the enum and reuses it; Name looks up the text when read.
 */
using System;
using System.Resources;
using System.Collections.ObjectModel;


namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
     public class RuYachtPillarTypeClass
     {
        /// <summary>
        /// No explicit values, so the members take 0 to 3 in declaration order; reordering or
        /// inserting members changes their numbers and the list order.
        /// </summary>
        public enum ERuYachtPillarType
        {
            SteelOpen,
            SteelPipes,
           Alu5000,
            Alu6000,
        }

        /// <summary>
        /// Filled on the first read of RuYachtPillarTypeList and never rebuilt, so every caller
        /// shares the same entries.
        /// </summary>
        static ObservableCollection<RuYachtPillarTypeClass> _RuYachtPillarTypeList = null;

        public RuYachtPillarTypeClass( ERuYachtPillarType _RuYachtPillarType )
        {
            RuYachtPillarType = _RuYachtPillarType;
        }

        #region Public Properties
        /// <summary>
        /// Settable, so changing an entry of the shared list changes it for every holder.
        /// </summary>
        public ERuYachtPillarType RuYachtPillarType
        {
            get;
            set;
        }

        public static ObservableCollection<RuYachtPillarTypeClass> RuYachtPillarTypeList
        {
            get
            {
                if ( _RuYachtPillarTypeList == null )
                {
                    _RuYachtPillarTypeList = new ObservableCollection<RuYachtPillarTypeClass>();

                    foreach ( ERuYachtPillarType ruYachtPillarType in Enum.GetValues( typeof( RuYachtPillarTypeClass.ERuYachtPillarType ) ) )
                    {
                        _RuYachtPillarTypeList.Add( new RuYachtPillarTypeClass( ruYachtPillarType ) );
                    }
                }

                return _RuYachtPillarTypeList;
            }
        }

        public string Name
        {
            get
            {
                // The text is read from resources on each access and so follows the current
                // resource culture.
                switch(this.RuYachtPillarType)
                {
                    case ERuYachtPillarType.SteelOpen:
                        return Properties.Resources.PillarType_SteelOpen;

                    case ERuYachtPillarType.SteelPipes:
                        return Properties.Resources.RuYachtPillarType_SteelPipes;

                    case ERuYachtPillarType.Alu5000:
                        return Properties.Resources.PillarType_Alu5000;

                    case ERuYachtPillarType.Alu6000:
                        return Properties.Resources.PillarType_Alu6000;

                    // Reached only by a value outside 0 to 3, e.g. (ERuYachtPillarType)4, which
                    // gives null.
                    default:
                        return null;
                }
            }
        }
        #endregion
     }
}
