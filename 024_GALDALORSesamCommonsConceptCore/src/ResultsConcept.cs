using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using ApplicationCore;

    using GALDALOR.Commons.ModelCore;

    /// <summary>
    ///     Defines a concept with results.
    /// </summary>
    public abstract class ResultsConcept : Concept, IContainsResults
    {
        /// <summary>
        /// Counts invalidations since the last update; zero means the results are current.
        /// </summary>
        private int invalidationCount;

        #region Constructors

        protected ResultsConcept()
        {
        }

        protected ResultsConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        #endregion

        #region IContainsResults members

        /// <summary>
        ///     Gets a shorthand value indicating whether or not the concepts calculations are up to date.
        /// </summary>
        /// <value>True if the results are up to date, false otherwise.</value>
        [XmlIgnore]
        [Browsable(false)]
        public bool AreResultsUpToDate
        {
            get
            {
                return this.GetResultStatus();
            }
        }

        #endregion

        #region Methods

        protected override void Invalidate()
        {
            base.Invalidate();
            // The increment is atomic because invalidations can arrive from other threads.
            Interlocked.Increment(ref this.invalidationCount);
        }

        protected sealed override void Update(CancellationToken ct)
        {
            base.Update(ct);
            int seenInvalidations = Interlocked.CompareExchange(ref this.invalidationCount, 0, 0);
            this.UpdateCore(ct);
            
            // Only the invalidations seen before UpdateCore are cleared; later ones keep the results out of date.
            Interlocked.Add(ref this.invalidationCount, -seenInvalidations);
            this.RaisePropertyChanged("AreResultsUpToDate");
        }

        /// <summary>
        /// Subclasses can add further conditions for whether results are up to date.
        /// </summary>
        protected virtual bool GetResultStatus()
        {
            return this.invalidationCount == 0;
        }

        #endregion

        #region Resultsconcept abstract members

        /// <summary>
        ///     Updates values dependent on concept properties.
        /// </summary>
        protected abstract void UpdateCore(CancellationToken cancellationToken);

        #endregion
    }
}
