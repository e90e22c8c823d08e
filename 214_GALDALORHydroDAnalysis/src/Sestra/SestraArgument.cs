/*
 * Builds a card string from a card name and a list of arguments, each of which holds a value and a
 * name fixed by its constructor.
 */
using System.Collections.Generic;

namespace GALDALOR.HydroD.Analysis.Sestra
{
    internal class SestraArgument
    {
        private string argumentValue;
        private string argumentName;
        private string ArgumentValue
        {
            get => argumentValue;
            set => argumentValue = value;
        }

        private string ArgumentName
        {
            get => argumentName;
            set => argumentName = value;
        }

        /// <summary>
        /// Constructor of the SestraArgument class
        /// </summary>
        public SestraArgument(string argumentValue, string argumentName)
        {
            this.argumentValue = argumentValue;
            this.argumentName = argumentName;
        }

        public static string WriteCard(string cardName, List<SestraArgument> argumentList)
        {
            // A null or empty list gives null rather than an empty card such as "name{}".
            if (argumentList == null || argumentList.Count == 0) return null;
            string s = cardName + "{";
            foreach (var argument in argumentList)
            {
                // Values are joined with no separator, so arguments with values "1" and "2" under
                // card "X" give "X{12}".
                s += argument.ArgumentValue;
            }
            return s + "}";
        }
    }
}
