/*
 * Moves saved project XML from the 14.2 layout to the 14.3 layout by renaming one
 * propeller-location value. The rename is made in both the propeller blade and the controllable
 * pitch mechanism sections, and every other Convert method returns its input untouched. Each
 * method edits the given XmlDocument in place and returns that same instance. A null document
 * comes back as null.
 */
using System;
using System.Xml;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Version 14.3 change between 14.2 and 14.3
    /// </summary>
    public class DataConvertService14_3 : IDataConvertService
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

        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertPropellerBlade(XmlDocument doc)
        {
            if (doc != null)
            {
                // The standard location and the Baltic location get the same rename. A value other
                // than LocationPullingAtFront is kept.
                UpdatePropellerBladePropertyValue(doc, "PropellerLocation", "LocationPullingAtFront", "LocationBowMounted");
                UpdatePropellerBladePropertyValue(doc, "PropellerLocationBaltic", "LocationPullingAtFront", "LocationBowMounted");
            }
            return doc;
        }

        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            if (doc != null)
            {
                // The controllable pitch mechanism uses its own value names, so here PullingBow
                // becomes BowMounted.
                UpdateControllablePitchMechanismPropertyValue(doc,  "PropellerLocation", "PullingBow", "BowMounted");
            }
            return doc;
        }

        #region Helper 
        /// <summary>
        /// Finds the first PropellerBlade/propertyName node anywhere in the document and replaces
        /// its content only on an exact, case-sensitive match with oldValue. For example,
        /// LocationPullingAtFront becomes LocationBowMounted, but the same text with surrounding
        /// whitespace is kept. A null document or any empty argument returns with no change, and a
        /// failure while writing InnerXml is swallowed.
        /// </summary>
        private void UpdatePropellerBladePropertyValue(XmlDocument doc, string propertyName, string oldValue, string newValue) 
        {
            if(doc == null || string.IsNullOrEmpty(propertyName) || string.IsNullOrEmpty(oldValue) || string.IsNullOrEmpty(newValue)) 
            { 
                return; 
            }

            var node = doc.SelectSingleNode("//PropellerBlade/" + propertyName);
            if (node != null && node.InnerXml == oldValue)
            {
                try
                {
                    node.InnerXml = newValue;
                }
                catch
                {
                    // ignore;   
                }
            }
        }

        /// <summary>
        /// Does the same exact-match replacement as the propeller blade helper, but looks the node
        /// up under ControllablePitchMechanism.
        /// </summary>
        private void UpdateControllablePitchMechanismPropertyValue(XmlDocument doc, string propertyName, string oldValue, string newValue)
        {
            if (doc == null || string.IsNullOrEmpty(propertyName) || string.IsNullOrEmpty(oldValue) || string.IsNullOrEmpty(newValue))
            {
                return;
            }

            var node = doc.SelectSingleNode("//ControllablePitchMechanism/" + propertyName);
            if (node != null && node.InnerXml == oldValue)
            {
                try
                {
                    node.InnerXml = newValue;
                }
                catch
                {
                    // ignore;   
                }
            }
        }
        #endregion
    }
}
