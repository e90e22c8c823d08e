namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// This message describes a change of the preferences
    /// for how to display numbers.
    /// </summary>
    public class NumberFormatChangedMessage
    {
        /// <summary>
        /// Carries the thresholds that switch number display to scientific notation, with a value v
        /// shown that way when v is at least the first limit or below the second.
        /// </summary>
        public NumberFormatChangedMessage(double showScientificNotationGreaterThanOrEqualTo,
            double showScientificNotationLessThan, int numberOfDigits)
        {
            ShowScientificNotationGreaterThanOrEqualTo = showScientificNotationGreaterThanOrEqualTo;
            ShowScientificNotationLessThan = showScientificNotationLessThan;
            NumberOfDigits = numberOfDigits;
        }

        // ReSharper disable UnusedMember.Global
        public double ShowScientificNotationGreaterThanOrEqualTo { get; private set; }

        public double ShowScientificNotationLessThan { get; private set; }

        public int NumberOfDigits { get; private set; }
        // ReSharper restore UnusedMember.Global
    }
}
