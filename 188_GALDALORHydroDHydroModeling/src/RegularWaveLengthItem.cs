/*
 * Describes a regular wave whose scale is given directly as a wave length, adding one validated
 * property to the base height, amplitude, phase and direction.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public class RegularWaveLengthItem : RegularWaveItem
    {
        #region fields

        /// <summary>
        /// Wave Length
        /// - property because of user validation
        /// </summary>
        private Length waveLength;

        #endregion

        #region constructor

        public RegularWaveLengthItem()
        { }

        public RegularWaveLengthItem(Length waveLength, Length height, Length amplitude, Angle phase, Angle direction)
            : base(height, amplitude, phase, direction)
        {
            // Assigned after the base constructor has set the shared wave data.
            this.WaveLength = waveLength;
        }

        #endregion

        #region public properties

        [Scriptable]
        [ValidNumber]
        [GreaterThanZero]
        [DataMember]
        public Length WaveLength
        {
            get
            {
                return this.waveLength;
            }
            set
            {
                // A plain store; unlike the period and frequency pair, no other property depends
                // on it.
                this.SetValue(ref this.waveLength, value);
            }
        }

        #endregion
    }
}
