using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    ///     Defines a composite concept with results.
    /// </summary>
    public abstract class ResultsCompositeConcept : CompositeConcept, IContainsResults
    {
        /// <summary>
        /// Counts invalidations since the last update; zero means the results are current.
        /// </summary>
        private int invalidationCount;

        #region Constructors

        protected ResultsCompositeConcept() : base()
        {
        }

        protected ResultsCompositeConcept(CompositeConcept parent, string name) : base(parent, name)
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
                return this.invalidationCount == 0;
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
            int seenInvalidations = Volatile.Read(ref this.invalidationCount);
            base.Update(ct);
            this.UpdateCore(ct);

            // Subtract only the invalidations seen before the update, so those that arrive while UpdateCore runs remain counted.
            Interlocked.Add(ref this.invalidationCount, -seenInvalidations);
            this.RaisePropertyChanged("AreResultsUpToDate");
        }
        #endregion

        #region Resultsconcept abstract members

        /// <summary>
        ///     Updates values dependent on concept properties.
        /// </summary>
        protected abstract void UpdateCore(CancellationToken ct);

        #endregion

    }
}
