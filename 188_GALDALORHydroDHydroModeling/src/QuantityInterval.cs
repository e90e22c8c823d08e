/*
 * Generic base for a From, To and Step interval of any IQuantity type. Its validation attributes
 * require From to exceed a limit that each subclass supplies, To to be at least From, and Step to
 * be zero or more. Setting From runs inside a model transaction; while To is still zero, the new
 * From is also copied into To, so a new interval starts as a single point.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public abstract class QuantityInterval<T> : WorkspaceObject where T : IQuantity
    {
        /// <summary>
        /// Unlike from and to, this field is protected, so subclasses can assign it without going
        /// through the Step setter.
        /// </summary>
        protected T step;
        private T from;
        private T to;

        #region public properties

        [Scriptable(false)]
        public abstract T FromLowerLimit { get; }

        [Scriptable]
        [GreaterThanValueOf(nameof(FromLowerLimit))]
        [ValidNumber]
        [DataMember]
        public T From
        {
            get => this.from;
            set
            {
                // The From write and any copy into To happen inside one transaction, which is
                // completed only after both have run.
                using (ModelTransaction transaction = this.BeginTransaction())
                {
                    if (this.SetValue(ref this.from, value))
                    {
                        if (this.To.Value.Equals(0))
                        {
                            this.To = value;
                        }
                        // To is raised even when it was not assigned, because its rule of being at
                        // least From must be checked again whenever From changes.
                        RaisePropertyChanged(nameof(To));
                    }
                    transaction.Complete();
                }
            }
        }

        [Scriptable]
        [GreaterThanOrEqualToValueOf(nameof(From))]
        [ValidNumber] // "To" is validated only when greater of equal than "From"'
        [DataMember]
        public T To
        {
            get => this.to;
            set => SetValue(ref this.to, value);
        }

        [Scriptable]
        [GreaterThanOrEqualTo(0.0)]
        [ValidNumber]
        [DataMember]
        public T Step
        {
            get => this.step;
            set => SetValue(ref this.step, value);
        }

        #endregion

        #region constructors

        public QuantityInterval()
        { }

        public QuantityInterval(T from, T to, T step)
        {
            // To is assigned before From, so a To argument of zero is replaced by From: arguments
            // (5, 0, 1) end with From 5, To 5 and Step 1. Arguments (2, 8, 1) keep To at 8.
            this.To = to;
            this.From = from;
            this.Step = step;
        }

        #endregion
    }
}
