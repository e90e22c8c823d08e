using System;
using System.Linq;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    public class DataConvertService12_2 : IDataConvertService
    {
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC)
        {
            return doc;
        }

        public XmlDocument ConvertShaftAlignment(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertCrankShaftFatigue(XmlDocument doc)
        {
            return doc;
        }

        /// <summary>
        ///     Convert the calculation method names to the renamed rule set
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            // Renames rule set text "MELVENIX" to "MELVENIX GL" inside CalculationMethod elements.
            if (doc != null && doc.InnerXml != null)
            {
                // Find all CalculationMethod elements which have the old rule set name in their text
                XmlNodeList elementsCalculationMethod = doc.SelectNodes("//CalculationMethod");
                if (elementsCalculationMethod != null)
                {
                    // Any exception is swallowed, so a failure leaves the document partly renamed
                    // and still returned.
                    try
                    {
                        // Replace works on every occurrence, so text already holding "MELVENIX GL"
                        // would become "MELVENIX GL GL"; running this twice on one document
                        // changes it again.
                        var melvenixCalculationMethods = from XmlNode node
                            in elementsCalculationMethod
                                                    where node.InnerText.Contains("MELVENIX")
                                                    select node;

                        foreach (XmlNode nodeCalculationMethod in melvenixCalculationMethods)
                        {
                            nodeCalculationMethod.InnerText = nodeCalculationMethod.InnerText.Replace("MELVENIX", "MELVENIX GL");
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return doc;
        }

        public XmlDocument ConvertPropellerBlade(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            // No conversion required
            return doc;
        }
    }
}
