/*
 * Helpers that read the first descendant element with a given tag name, or its text.
 */
using System.Xml;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.Rules
{
    internal class XmlUtility
    {
        public static XmlElement GetSingleElementByName(XmlElement element, string elementName)
        {
            XmlElement target = null;

            // GetElementsByTagName searches all descendants, not just direct children, in document
            // order, so a nested match can be returned.
            XmlNodeList rl = element.GetElementsByTagName(elementName);

            if (rl.Count > 0)
            {
                target = rl.Item(0) as XmlElement;
            }

            return target;
        }

        public static string GetSingleElementText(XmlElement element, string elementName)
        {
            // A missing element yields an empty string, not null.
            string text = "";

            XmlElement set = GetSingleElementByName(element, elementName);
            if (set != null)
            {
                text= set.InnerText;
            }

            return text;
        }
    }
}
