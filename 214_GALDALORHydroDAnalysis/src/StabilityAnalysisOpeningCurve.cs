using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Represents the result of a stability analysis for progressive flooding.
    /// </summary>
    public class StabilityAnalysisOpeningCurve : IEquatable<StabilityAnalysisOpeningCurve>
    {
        /// <summary>
        /// Gets or sets the unique identifier for the opening.
        /// </summary>
        public string Id
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the opening has been selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// The name
        /// </summary>
        private string name;

        private bool closingObserved;

        private string cylinderSetGeometryId;

        /// <summary>
        /// Gets or sets the opening curve results.
        /// </summary>
        public List<StabilityAnalysisOpeningResult> Results
        {
            get
            {
                return this.results;
            }
            set
            {
                this.results = value;
            }
        }

        /// <summary>
        /// The results
        /// </summary>
        private List<StabilityAnalysisOpeningResult> results = new List<StabilityAnalysisOpeningResult>();

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        public bool Equals(StabilityAnalysisOpeningCurve? other)
        {
            return true;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return null;
        }
    }
}
