/*
 * Wraps a card conversion failure in a message that names the card type, the card's reported line
 * number and the inner error. The provider overload gets the container through
 * provider.GetContainer<T>.
 */
using System;

namespace GALDALOR.Sesam.Converters.Common.CardModel
{
    public class CardConversionException<T> : InvalidOperationException
    {
        public CardConversionException(T card, ICardProvider provider, Exception innerException)
            : base(BuildExceptionMessage(card, provider.GetContainer<T>(), innerException), innerException)
        {
        }

        public CardConversionException(T card, CardContainer<T> container, Exception innerException)
            : base(BuildExceptionMessage(card, container, innerException), innerException)
        {
        }

        private static string BuildExceptionMessage(T card, CardContainer<T> container, Exception innerException)
        {
            // GetLineNumber has already added one to the stored number.
            var lineNumberOfCard = container.GetLineNumber(card);
            // A missing or negative line number is shown as "unknown".
            var lineNumberText = lineNumberOfCard == null || lineNumberOfCard < 0 ? "unknown" : lineNumberOfCard.ToString();
            var message = $"Failed to convert card of type {typeof(T).Name} at line number {lineNumberText} due to: {innerException.Message}";
            return message;
        }
    }
}
