namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript {
    using System.Collections;
    using System.Collections.Generic;

    using GALDALOR.BRIX.Rules.Expressions;

    /// <summary>
    ///   The argument list.
    /// </summary>
    public class ArgumentList : IEnumerable {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="ArgumentList" /> class.
        /// </summary>
        public ArgumentList() {
            // The two lists run in parallel: entry i of each describes the same argument.
            this.ArgumentValues = new List<object>();
            this.ArgumentElements = new List<Element>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets the argument elements.
        /// </summary>
        public List<Element> ArgumentElements { get; private set; }

        /// <summary>
        ///   Gets the argument values.
        /// </summary>
        public List<object> ArgumentValues { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Adds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="element">The element.</param>
        public void Add(object value, Element element) {
            // Adding to both lists together keeps them the same length. A null element is allowed
            // for values that have no source element, such as an assigned value.
            this.ArgumentValues.Add(value);
            this.ArgumentElements.Add(element);
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator GetEnumerator() {
            // Enumeration yields the values only, not the elements.
            return this.ArgumentValues.GetEnumerator();
        }

        #endregion
    }
}
