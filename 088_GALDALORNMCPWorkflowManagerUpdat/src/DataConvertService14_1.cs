using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// v14.1
    /// Convert old data from R13.1 to R14.1 (12.3 to 14.1)
    /// </summary>
    public class DataConvertService14_1 : IDataConvertService
    {
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            return doc;
        }

        /// <summary>
        /// Unit should show in instead of inch in English unit
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="docYVC"></param>
        /// <returns></returns>
        public XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC)
        {
            if (doc != null)
            {
                doc.InnerXml = doc.InnerXml.Replace("lbf*s*inch/rad", "lbf*s*in/rad");
            }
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

        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertPropellerBlade(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            return doc;
        }
    }
}
