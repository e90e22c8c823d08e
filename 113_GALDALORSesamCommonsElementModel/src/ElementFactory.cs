/*
 * Turns one GELMNT1 card into an element object. It picks the model class from the type field,
 * then copies the element numbers and zero-based node references from the card's fields.
 */
using System.Linq;

using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    internal static class ElementFactory
    {
        /// <summary>
        /// Creates the element of a GELMNT1 card: external number, internal number, type, type
        /// addition, then the internal node numbers (one-based). Types without a model class give null.
        /// </summary>
        public static Element CreateElement(SifCard card)
        {
            // Field 2 holds the element type code as a number; it is cast to int and then to the
            // enum.
            var type = (ElementType)(int)card[2];
            Element element;
            switch (type)
            {
                case ElementType.BEPS:
                case ElementType.BEAS:
                case ElementType.BTSS:
                    element = new Beam();
                    break;
                case ElementType.CSTA:
                case ElementType.ILST:
                case ElementType.IQQE:
                case ElementType.LQUA:
                case ElementType.FQUS:
                case ElementType.FTRS:
                case ElementType.SCTS:
                case ElementType.MCTS:
                case ElementType.SCQS:
                case ElementType.MCQS:
                    element = new Panel();
                    break;
                case ElementType.IHEX:
                case ElementType.LHEX:
                case ElementType.IPRI:
                case ElementType.ITET:
                case ElementType.TPRI:
                case ElementType.TETR:
                    element = new Solid();
                    break;
                case ElementType.GMAS:
                    element = new MassElement();
                    break;
                case ElementType.GLMA:
                    element = new TwoNodedMassElement();
                    break;
                // Any other type code yields null, so callers must check the result before using
                // it.
                default:
                    return null;
            }

            element.ExternalElementNumber = (int)card[0];
            element.ElementNumber = (int)card[1];
            element.ElementType = type;
            // Node fields start at index 4, after the type addition in field 3, which is not read
            // here. Each value is made zero-based, and reading stops at the first one that turns
            // negative, so a zero ends the list. For example, fields 5, 9, 0, 0 give indices 4, 8.
            element.NodeIndices = Enumerable.Range(4, card.Length - 4).Select(i => (int)card[i] - 1).TakeWhile(i => i >= 0).ToArray();
            return element;
        }
    }
}
