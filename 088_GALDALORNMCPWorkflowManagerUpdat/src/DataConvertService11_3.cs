/*
 * Brings shaft alignment documents to the corrected element spelling. Every other method returns
 * its input unchanged.
 */
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    public class DataConvertService11_3 : IDataConvertService
    {
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC)
        {
            // No conversion required

            return doc;
        }

        public XmlDocument ConvertShaftAlignment(XmlDocument doc)
        {
            // Replace works on the whole InnerXml text, so element names, attributes and text all
            // change. Reassigning InnerXml reparses the document. Running it again changes
            // nothing, because the corrected names do not contain the misspelled ones.
            if (doc != null && doc.InnerXml != null)
            {
                doc.InnerXml = doc.InnerXml.Replace("StiffessStructuralVertical", "StiffnessStructuralVertical");
                doc.InnerXml = doc.InnerXml.Replace("StiffessStructuralHorizontal", "StiffnessStructuralHorizontal");
            }
            return doc;
        }

        public XmlDocument ConvertCrankShaftFatigue(XmlDocument doc)
        {
            // No conversion required
            return doc;
        }

        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            // No conversion required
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
