using System;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Holds the condition object
    /// </summary>
    public class Condition{
        /// <summary>
        /// Object holding the Condition Severity.
        /// </summary>
        private int severity = 0;

        /// <summary>
        /// Constructor to create an empty condition.
        /// </summary>
        public Condition(){
        }

        /// <summary>
        /// Constructor for the "Condition" class.
        /// </summary>
        /// <param name="severity">Severity of the condition.</param>
        public Condition(int severity){
            this.severity = severity;
        }

        /// <summary>
        /// Constructor for the "Condition" class.
        /// </summary>
        /// <param name="condition">Condition text, either "x-severity-y" or a plain severity.</param>
        public Condition(string condition){
            // An empty string keeps severity 0.
            if (condition.Length == 0)
                return;
            char[] deliminators = "-".ToCharArray();
            // Three parts take the middle one, so "x-3-y" gives 3; one part is read whole, so "5"
            // gives 5; two or more than three parts keep 0.
            string[] parsed = condition.Split(deliminators);
            if (parsed.Length == 3)
                this.severity = Convert.ToInt32(parsed[1]);
            else if (parsed.Length == 1)
                this.severity = Convert.ToInt32(condition);
        }

        /// <summary>
        /// Severity of the Item.
        /// </summary>
        public int Severity {
            get {
                return this.severity;
            }
            set {
                this.severity = value;
            }
        }

        /// <summary>
        /// This function converts the Severity of the object and returns in string type.
        /// </summary>
        /// <returns>string. </returns>
        public override string ToString(){
            return severity.ToString();
        }
    }
}
