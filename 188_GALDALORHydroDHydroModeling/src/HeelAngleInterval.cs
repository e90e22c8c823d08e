namespace GALDALOR.HydroD.HydroModeling
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using QuantityTypes;
    using System.Runtime.Serialization;

    /// <summary>
    /// HeelAngleInterval.
    /// </summary>
    public class HeelAngleInterval : WorkspaceObject, IAngleInterval
    {
        private Angle fromAngle;
        private Angle toAngle;
        private Angle step;

        /// <summary>
        /// Initializes a new instance of the <see cref="HeelAngleInterval"/> class.
        /// </summary>
        public HeelAngleInterval()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HeelAngleInterval"/> class.
        /// </summary>
        /// <param name="fromAngle">The interval start value.</param>
        /// <param name="toAngle">The interval end value.</param>
        /// <param name="step">The interval step value.</param>
        public HeelAngleInterval(Angle fromAngle, Angle toAngle, Angle step)
        {
            // The values are set through the properties, so change notification and revalidation
            // run even during construction.
            this.FromAngle = fromAngle;
            this.ToAngle = toAngle;
            this.Step = step;
        }

        /// <summary>
        /// Gets from.
        /// </summary>
        /// <returns>From.</returns>
        public Angle From
        {
            // From and To are read-only views of FromAngle and ToAngle for the interval interface.
            get
            {
                return this.FromAngle;
            }
        }

        /// <summary>
        /// Gets to.
        /// </summary>
        /// <returns>To.</returns>
        public Angle To
        {
            get
            {
                return this.ToAngle;
            }
        }

        /// <summary>
        /// Gets or sets the from angle of the interval.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [ValidNormalNumber]
        public Angle FromAngle
        {
            get
            {
                return this.fromAngle;
            }

            set
            {
                // The to angle must not be lower than the from angle, so it is revalidated.
                if (this.SetValue(ref this.fromAngle, value, PropertyChangedFlags.None, nameof(this.FromAngle)))
                {
                    // ToAngle must be at least FromAngle, so it is re-raised to revalidate it
                    // against the new lower bound.
                    this.RaisePropertyChanged(nameof(this.ToAngle));
                }
            }
        }

        /// <summary>
        /// Gets or sets the to angle of the interval.
        /// </summary>
        [DataMember]
        [GreaterThanOrEqualToValueOf(nameof(FromAngle))]
        [Scriptable(true)]
        [ValidNormalNumber]
        public Angle ToAngle
        {
            get
            {
                return this.toAngle;
            }

            set
            {
                this.SetValue(ref this.toAngle, value, PropertyChangedFlags.None, nameof(this.ToAngle));
            }
        }

        /// <summary>
        /// Gets or sets the step size to be used in the interval.
        /// </summary>
        [DataMember]
        [GreaterThanZero]
        [Scriptable(true)]
        [ValidNormalNumber]
        public Angle Step
        {
            get
            {
                return this.step;
            }

            set
            {
                this.SetValue(ref this.step, value, PropertyChangedFlags.None, nameof(this.Step));
            }
        }
    }
}
