using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.IO
{
    public interface ICardParser
    {
        /// <summary>
        /// Gets name of nastran card, with 1-st symbols not containing comma as a separator.
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
        string GetCardName(string inputString);

        /// <summary>
        /// Checks if card name is valid (contains only letters and digits).
        /// </summary>
        /// <param name="cardName"></param>
        /// <returns></returns>
        bool IsValidCardName(string cardName);

        /// <summary>
        /// Extracts from file name of card and plain data.
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="cardName"></param>
        /// <returns></returns>
        object[] ParseAllAsValues(IEnumerable<string> lines, out string cardName);

        /// <summary>
        /// Returns the same card name as ParseAllAsValues, but as formatted fields.
        /// </summary>
        IEnumerable<ICardField> ParseAllAsFields(IEnumerable<string> lines, out string cardName);
    }
}
