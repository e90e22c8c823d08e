/*
 * Observable size record for one piece of heavy-unit equipment. Index, length and width are stored
 * as set, while height and deck Z share one stored field through the centre-of-gravity Z given at
 * construction. Setting either of those two raises change notices for both, so bound views stay
 * consistent.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    public class HeavyUnitLoadEquipmentSize : Observable
    {
        private int _equipmentIndex;
        private double _eqLength;
        private double _eqWidth;
        private double _eqDeckZ;
        /// <summary>
        /// Set only by the constructor; no property writes it, so every height to deck Z conversion
        /// uses this one value.
        /// </summary>
        private double _cogPosZ;

        public int EquipmentIndex
        {
            get { return _equipmentIndex; }
            set
            {
                _equipmentIndex = value;
                RaisePropertyChanged("EquipmentIndex");
            }
        }

        /// <summary>
        /// Deck Z is left at its default 0, so EqHeight first reads as twice cogPosZ.
        /// </summary>
        public HeavyUnitLoadEquipmentSize(double cogPosZ)
        {
            _equipmentIndex = 0;
            _eqLength = 0.0;
            _eqWidth = 0.0;
            _cogPosZ = cogPosZ;

        }

        public double EqLength
        {
            get { return _eqLength; }
            set
            {
                _eqLength = value;
                RaisePropertyChanged("EqLength");
            }
        }

        public double EqWidth
        {
            get { return _eqWidth; }
            set
            {
                _eqWidth = value;
                RaisePropertyChanged("EqWidth");
            }
        }

        public double EqHeight
        {
            // Treats the centre of gravity as midway up the equipment: with cogPosZ 5 and deck Z
            // 3, height is 2*(5-3)=4.
            get { return 2 * (_cogPosZ - _eqDeckZ); }
            set
            {
                // Inverse of the getter: with cogPosZ 5 and a height of 4, deck Z becomes 5-4/2=3.
                _eqDeckZ = _cogPosZ - value/2;
                RaisePropertyChanged("EqHeight");
                RaisePropertyChanged("EqDeckZ");
            }
        }

        public double EqDeckZ
        {
            get { return _eqDeckZ; }
            set 
            {
                _eqDeckZ = value;
                RaisePropertyChanged("EqDeckZ");
                RaisePropertyChanged("EqHeight");
            }
        }

        
    }
}
