namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents a number format changed messages to be sent from <see cref="IPreferencesService"/>.
    /// </summary>
    public class NumberFormatChangedMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumberFormatChangedMessage" /> class.
        /// </summary>
        /// <param name="showScientificNotationGreaterThanOrEqualTo">Lower limit for showing scientific notation.</param>
        /// <param name="showScientificNotationLessThan">Upper limit for showing without scientific notation.</param>
        /// <param name="numberOfDigits">Number of digits to display.</param>
        public NumberFormatChangedMessage(double? showScientificNotationGreaterThanOrEqualTo, double? showScientificNotationLessThan, int? numberOfDigits)
        {
            // A null value means that setting did not change, or is not given by the sender.
            ShowScientificNotationGreaterThanOrEqualTo = showScientificNotationGreaterThanOrEqualTo;
            ShowScientificNotationLessThan = showScientificNotationLessThan;
            NumberOfDigits = numberOfDigits;
        }

        /// <summary>
        /// Gets the lower limit for showing scientific notation.
        /// </summary>
        public double? ShowScientificNotationGreaterThanOrEqualTo { get; private set; }

        /// <summary>
        /// Gets the upper limit for showing without scientific notation.
        /// </summary>
        public double? ShowScientificNotationLessThan { get; private set; }

        /// <summary>
        /// Gets the number of digits to display.
        /// </summary>
        public int? NumberOfDigits { get; private set; }
    }
}
