/*
 * Abstract base for one regular wave component with height, phase and direction. Amplitude has no
 * field of its own: reading it returns half the stored height, and writing it stores twice the
 * value as the height. This keeps the two consistent, and a change to either one raises a change
 * for the other. Subclasses add how the wave's scale is given, either as a period or frequency or
 * as a wave length.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.Runtime.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
   
    public abstract class RegularWaveItem : WorkspaceObject
    {
        #region fields
        /// <summary>
        /// The only size field; Amplitude is read and written through it.
        /// </summary>
        private Length height;
        private Angle phase;
        private Angle direction;
        #endregion

        protected RegularWaveItem()
        { }

        /// <summary>
        /// Height is set first and Amplitude then overwrites it, so the amplitude argument decides
        /// the final height. A height of 4 m with an amplitude of 3 m ends as a 6 m height.
        /// </summary>
        protected RegularWaveItem(Length height, Length amplitude, Angle phase, Angle direction)
        {
            this.Height = height;
            this.Amplitude = amplitude;
            this.Phase = phase;
            this.Direction = direction;
        }

        #region public properties
        [Scriptable]
        [ValidNumber]
        [GreaterThanZero]
        [DataMember]
        public Length Height
        {
            get
            {
                return this.height;
            }
            set
            {
                if (this.SetValue(ref this.height, value))
                {
                    // Amplitude is derived from height, so a real height change must announce it
                    // too.
                    this.RaisePropertyChanged(nameof(this.Amplitude));
                }
            }
        }

        /// <summary>
        /// Wave Amplitude - Half the wave height - Double the wave amplitude
        /// </summary>
        [Scriptable]
        [ValidNumber]
        [GreaterThanZero]
        [DataMember]
        public Length Amplitude
        {
            get
            {
                // A stored height of 3 m reads as an amplitude of 1.5 m.
                return this.height / 2.0;
            }
            set
            {
                // An amplitude of 1.5 m gives a value of 3 m to store as the height.
                var halfWaveHeight = value * 2;
                // Writes the height field under Height's name, then raises Amplitude and Height so
                // both bindings refresh.
                if (this.SetValue(ref this.height, halfWaveHeight, nameof(this.Height)))
                {
                    this.RaisePropertyChanged(nameof(this.Amplitude));
                    this.RaisePropertyChanged(nameof(this.Height));
                }
            }
        }

        /// <summary>
        /// Phase given at the water coordinate system origin (0,0,0)
        /// </summary>
        [Scriptable]
        [DataMember]
        [ValidNumber]
        public Angle Phase
        {
            get { return this.phase; }
            set { this.SetValue(ref this.phase, value); }
        }

        [Scriptable]
        [DataMember]
        [ValidNumber]
        public Angle Direction
        {
            get
            {
                return this.direction;
            }
            set
            {
                this.SetValue(ref this.direction, value);
            }
        }
        #endregion
    }
}
