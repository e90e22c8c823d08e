/*
 * Turns an INastranCard into BDF text. The card's fields are fetched once, and the width option is
 * either taken from the caller or set to F16 when any field reports it needs 16 characters, F8
 * otherwise. The card name and then each field are appended at that width, with line breaks
 * between rows. In 16-character output a '*' follows the name and starts every continuation line;
 * small output uses a blank there.
 */
using System;
using System.Linq;
using System.Text;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting
{
    public class BdfFormatter
    {
        private const int NumberOfFieldsSmall = 9;
        private const int NumberOfFieldsLarge = 5;
        private const int MaxLengthOfCardName = 7;

        public String Format(INastranCard card, FormattingOptions? enforcedOption = null)
        {
            var cardStringBuilder = new StringBuilder();

            var fieldsList = card.GetFields();
            var formattingOption = GetFormattingOption(enforcedOption, fieldsList);

            var formattedCardName = GetFormattedCardName(formattingOption, card.Name);

            cardStringBuilder.Append(formattedCardName);
            FormatAndAppendFields(cardStringBuilder, fieldsList, formattingOption);

            return cardStringBuilder.ToString();
        }

        private static FormattingOptions GetFormattingOption(FormattingOptions? enforcedOption, System.Collections.Generic.IList<ICardField> cardFields)
        {
            return enforcedOption ?? GetFormattingOptionFromFields(cardFields);
        }

        private static String GetFormattedCardName(FormattingOptions formattingOption, String cardName)
        {
            // The name is always laid out at F8 width, so name plus '*' must fit: "CQUAD4*" is 7
            // characters, while a longer string makes the padding count negative and the string
            // constructor throws.
            if (formattingOption == FormattingOptions.F16)
                cardName += "*";
            return new StringField(cardName).ToString(FormattingOptions.F8);
        }

        private void FormatAndAppendFields(StringBuilder stringBuilderToAppendFormatting, System.Collections.Generic.IList<ICardField> fieldsList, FormattingOptions formattingOption)
        {
            // fieldCount starts at 1 because the name or continuation marker takes the first slot
            // of every row. With F8 a row has 9 slots, so 8 fields fit: field 8 brings the count
            // to 9, a break is written, and the count skips to 10 for the new marker; field 16
            // reaches 18 and breaks again. With F16 the divisor is 5, giving 4 fields per row.
            var cardNumberOfFields = formattingOption == FormattingOptions.F16 ? NumberOfFieldsLarge : NumberOfFieldsSmall;
            var fieldCount = 1;

            foreach (var cardField in fieldsList)
            {
                var formattedCardField = cardField.ToString(formattingOption);
                stringBuilderToAppendFormatting.Append(formattedCardField);
                fieldCount++;
                // No break follows the final field, so a card whose field count fills its last row
                // exactly does not end with an empty continuation line. The last field is found by
                // reference comparison.
                if (fieldCount % cardNumberOfFields == 0 && !ReferenceEquals(cardField, fieldsList[fieldsList.Count - 1]))
                {
                    BreakLine(stringBuilderToAppendFormatting, formattingOption);
                    fieldCount++;
                }
            }

        }

        private static FormattingOptions GetFormattingOptionFromFields(System.Collections.Generic.IList<ICardField> cardList)
        {
            return cardList.Any(element => element.FormattingOption == FormattingOptions.F16) ? FormattingOptions.F16 : FormattingOptions.F8;
        }

        /// <summary>
        /// Trims trailing blanks from everything built so far, which removes the padding of the row
        /// just ended. It then starts a new line with an 8-character lead-in, '*' or a space plus
        /// seven spaces, matching the name slot.
        /// </summary>
        private void BreakLine(StringBuilder result, FormattingOptions option)
        {
            var tempStr = result.ToString();
            result.Clear();
            result.Append(tempStr.TrimEnd());
            result.Append(Environment.NewLine);
            result.Append(option == FormattingOptions.F16 ? '*' : ' ');
            result.Append(new string(' ', MaxLengthOfCardName));
        }
    }
}
