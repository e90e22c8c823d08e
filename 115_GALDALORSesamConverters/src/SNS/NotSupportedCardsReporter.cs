using System.Collections.Generic;
using System.Text;

namespace GALDALOR.Sesam.Converters.SNS
{
    public class NotSupportedCardsReporter
    {
        /// <summary>
        /// Counts per card name; the report lists names in the order they were first logged.
        /// </summary>
        private readonly Dictionary<string, int> cardsCounts;

        public NotSupportedCardsReporter()
        {
            cardsCounts = new Dictionary<string, int>();
        }
        
        public void LogUnsupportedCard(string cardName)
        {
            if (!cardsCounts.ContainsKey(cardName))
            {
                cardsCounts.Add(cardName, 1);
            }
            else
            {
                cardsCounts[cardName] += 1;
            }
        }

        /// <summary>
        /// Format of a report of unsupported (not implemented) NASTRAN cards in a SesamObjectModel.
        /// 
        /// Lines in a form 
        /// "Number of {0} : {1}"
        /// are inserted between two predefined lines.
        /// {0} - card name
        /// {1} - number of unsupported cards of the form {0}
        /// 
        /// Example
        /// "Summary of unsupported cards: 
        /// Number of CHBDYE : 253
        /// Number of CBEAM  : 1203
        /// Number of CBAR  : 407
        /// End of summary of unsupported cards."
        /// </summary>
        public string ReportUnsupportedCards()
        {
            // there are unsupported cards
            if (cardsCounts.Count > 0)
            {
                StringBuilder reportText = new StringBuilder("Summary of unsupported cards: ");
                reportText.AppendLine();

                foreach (var card in cardsCounts)
                {
                    var key = AddSpacesForEqualLength(card.Key);
                    var value = card.Value;
                    reportText.AppendLine($"Number of {key} : {value}");
                }

                reportText.AppendLine("End of summary of unsupported cards.");
                return reportText.ToString();
            }

            // there are no unsupported cards
            return string.Empty;
        }

        /// <summary>
        /// Pads names shorter than eight characters so the colons line up; longer names are left as
        /// they are.
        /// </summary>
        private string AddSpacesForEqualLength(string cardName)
        {
            StringBuilder addedSpacesToName = new StringBuilder();
            addedSpacesToName.Append(cardName);
            while (addedSpacesToName.Length < 8)
            {
                addedSpacesToName.Append(" ");
            }

            return addedSpacesToName.ToString();
        }
    }
}
