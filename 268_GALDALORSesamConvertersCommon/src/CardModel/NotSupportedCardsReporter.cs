/*
 * Counts how often each unsupported card name is logged and turns the counts into a text summary.
 * LogUnsupportedCard adds to a dictionary shared with ReportUnsupportedCards, which reads it back
 * and pads names so the counts line up.
 */
using System.Collections.Generic;
using System.Text;

namespace GALDALOR.Sesam.Converters.Common.CardModel;

public class NotSupportedCardsReporter
{
    private readonly Dictionary<string, int> cardsCounts;

    public NotSupportedCardsReporter()
    {
        cardsCounts = new Dictionary<string, int>();
    }

    public void LogUnsupportedCard(string cardName)
    {
        // The first time a name is seen it starts at 1, and each repeat adds one, so logging "X"
        // three times reports 3.
        if (!cardsCounts.ContainsKey(cardName))
        {
            cardsCounts.Add(cardName, 1);
        }
        else
        {
            cardsCounts[cardName]++;
        }
    }

    public string ReportUnsupportedCards()
    {
        // With nothing logged the report is an empty string rather than a header with no entries.
        if (cardsCounts.Count > 0)
        {
            StringBuilder stringBuilder = new("Summary of unsupported cards: ");
            stringBuilder.AppendLine();
            foreach (KeyValuePair<string, int> cardNameAndCount in cardsCounts)
            {
                string cardName = AddSpacesForEqualLength(cardNameAndCount.Key);
                long count = cardNameAndCount.Value;
                stringBuilder.AppendLine($"Number of {cardName} : {count}");
            }

            stringBuilder.AppendLine("End of summary of unsupported cards.");
            return stringBuilder.ToString();
        }
        return string.Empty;
    }

    private string AddSpacesForEqualLength(string cardName)
    {
        StringBuilder stringBuilder = new();
        stringBuilder.Append(cardName);
        // Names shorter than eight characters are padded with spaces, so "CBEAM" becomes "CBEAM
        // ". Longer names are left as they are, so their lines will not align.
        while (stringBuilder.Length < 8)
        {
            stringBuilder.Append(" ");
        }

        return stringBuilder.ToString();
    }
}
