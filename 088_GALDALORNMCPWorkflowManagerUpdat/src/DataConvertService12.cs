/*
 * Defines a holder for shaft alignment values tied to one operating condition, and a converter
 * that rewrites model XML documents in place. ConditionDependentPropertiesShaft stores flags,
 * loads and moments, and stores zero for any of its four mass values that is not greater than
 * zero. Its Clone copies every value onto a new instance bound to a given condition and owner.
 * DataConvertService12 has one method per analysis type; each method changes the XmlDocument it is
 * given and returns that same instance, and several return it unchanged. The torsional vibration
 * step moves the nominal coupling torque from elastic couplings onto matching couplings, the shaft
 * alignment step turns distributed load units into per-metre units, and the crankshaft fatigue
 * step renames four geometry children through UpdateNodeName.
 */
using System;
using System.Linq;
using System.Xml;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System.Xml.Serialization;
using Element = GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element;
using GALDALOR.NMCP.WorkflowManager.BL;
namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Condition Dependent properties for Shaft Alignment
    /// </summary>
    public class ConditionDependentPropertiesShaft : ConditionDependentProperties
    {
        #region Private Variables

        /// <summary>
        /// Only the matching property setter writes these four fields, so they never hold a
        /// negative value or NaN.
        /// </summary>
        private double _massInWater;
        private double _entrainedWaterMass;
        private double _entrainedPolarMassMoment;
        private double _entrainedDiametralMassMoment;
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor setting the operating condition and the owning model element
        /// </summary>
        /// <param name="oc">Operating condition</param>
        /// <param name="s">Owning model element</param>
        public ConditionDependentPropertiesShaft(OperatingCondition oc, ModelElementBase s)
        {
            // Binds the instance to one condition of one element through the inherited properties;
            // Clone creates its copies through this constructor.
            this.OperatingCondition = oc;
            this.Owner = s;
        }

        /// <summary>
        /// Leaves the condition and owner unset, with every flag false and every number zero.
        /// </summary>
        public ConditionDependentPropertiesShaft()
        {

        }
        #endregion
        #region Overrides
        /// <summary>
        /// Creates a copy of the property values for the given operating condition and owner.
        /// </summary>
        public override ConditionDependentProperties Clone(OperatingCondition oc, ModelElementBase s)
        {
            // Only the condition and owner differ from the source. The mass values pass back
            // through their clamping setters, and because the source values are already zero or
            // above, they come through unchanged.
            return new ConditionDependentPropertiesShaft(oc, s)
            {
                GapSag = this.GapSag,
                Jack = this.Jack,
                TemporarySupport = this.TemporarySupport,
                TemporarySupportOffset = this.TemporarySupportOffset,
                MassInWater = this.MassInWater,
                EntrainedWaterMass = this.EntrainedWaterMass,
                EntrainedPolarMassMoment = this.EntrainedPolarMassMoment,
                EntrainedDiametralMassMoment = this.EntrainedDiametralMassMoment,
                ExternalLoadVertical = this.ExternalLoadVertical,
                ExternalLoadHorizontal = this.ExternalLoadHorizontal,
                ExternalMomentVertical = this.ExternalMomentVertical,
                ExternalMomentHorizontal = this.ExternalMomentHorizontal,
                DistributedLoadVertical = this.DistributedLoadVertical,
                MeasuredBendingMoment = this.MeasuredBendingMoment,
                JackStiffness = this.JackStiffness
            };
        }
        #endregion
        #region Properties

        /// <summary>
        /// These flags and numbers have no range check, so negative loads, moments, offsets and
        /// stiffness are kept as given.
        /// </summary>
        public bool GapSag { get; set; }
        public bool Jack { get; set; }
        public bool TemporarySupport { get; set; }
        public double TemporarySupportOffset { get; set; }
        public double JackStiffness { get; set; }
        /// <summary>
        /// Mass in water
        /// </summary>
        public double MassInWater
        {
            get { return _massInWater; }
            // For example, setting -5 stores 0 and setting 3.2 stores 3.2; NaN also fails the
            // comparison and stores 0.
            set { _massInWater = value > 0 ? value : 0; }
        }

        /// <summary>
        /// Entrained water mass
        /// </summary>
        public double EntrainedWaterMass
        {
            get { return _entrainedWaterMass; }
            // Uses the same clamp as MassInWater.
            set { _entrainedWaterMass = value > 0 ? value : 0; }
        }

        /// <summary>
        /// Entrained polar mass moment of inertia
        /// </summary>
        public double EntrainedPolarMassMoment
        {
            get { return _entrainedPolarMassMoment; }
            set { _entrainedPolarMassMoment = value > 0 ? value : 0; }
        }

        /// <summary>
        /// Entrained diametral mass moment of inertia
        /// </summary>
        public double EntrainedDiametralMassMoment
        {
            get { return _entrainedDiametralMassMoment; }
            set { _entrainedDiametralMassMoment = value > 0 ? value : 0; }
        }

        /// <summary>
        /// Vertical Load
        /// </summary>
        public double ExternalLoadVertical { get; set; }

        /// <summary>
        /// Horizontal Load
        /// </summary>
        public double ExternalLoadHorizontal { get; set; }

        /// <summary>
        /// Vertical Moment
        /// </summary>
        public double ExternalMomentVertical { get; set; }

        /// <summary>
        /// Horizontal Moment
        /// </summary>
        public double ExternalMomentHorizontal { get; set; }


        /// <summary>
        /// Distributed vertical load
        /// </summary>
        public double DistributedLoadVertical { get; set; }

        /// <summary>
        /// Measured Bending Moment
        /// </summary>
        public double MeasuredBendingMoment { get; set; }

        #endregion
    }

    /// <summary>
    /// A service that converts model XML documents to the current format.
    /// </summary>
    public class DataConvertService12 : IDataConvertService
    {
        #region Methods


        /// <summary>
        /// Gear rating documents are returned unchanged, null included.
        /// </summary>
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC)
        {
            if (doc != null)
            {
                // Finds ExcitationMethod elements at any depth and sets the text of those reading
                // exactly "Empirical" to the name of ExcitationMethodType.Empirical.
                var nodeList = doc.SelectNodes("//ExcitationMethod");
                if (nodeList != null)
                {
                    foreach (XmlNode node in nodeList.Cast<XmlNode>().Where(node => node.InnerText == "Empirical"))
                    {
                        node.InnerText = ExcitationMethodType.Empirical.ToString();
                    }
                }
                // The xsi prefix has to be registered so the XPath can test the xsi:type attribute
                // that marks derived elements; an XPath with an unregistered prefix throws.
                var namespaceManager = new XmlNamespaceManager(doc.NameTable);
                namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                namespaceManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
                var elements = doc.SelectNodes("//Element[@xsi:type='ElasticCoupling']", namespaceManager);
                if (elements != null)
                {
                    foreach (XmlNode elastic in elements)
                    {
                        // Stays null when the elastic coupling has no NominalCouplingTorque child;
                        // matching couplings then still get an empty NominalCouplingTorque
                        // element.
                        string torque=null;
                        var node = elastic.SelectSingleNode("NominalCouplingTorque");
                        if (node != null)
                        {
                            torque = node.InnerText;
                            // The child is removed from the elastic coupling, so the torque moves
                            // to the couplings and is not copied.
                            elastic.RemoveChild(node);
                        }
                        // The first two guid entries are read as the pair of inertia ids that the
                        // elastic coupling connects.
                        var inertiaNodeList = elastic.SelectNodes("ListInertiaOid/guid");
                        // Coupling elements are searched again for each elastic coupling. Every
                        // coupling whose original id equals the first guid and whose destination
                        // id equals the second guid gets the torque, so a reversed pair does not
                        // match. With fewer than two guids the indexer yields null, the comparison
                        // fails, and nothing is added.
                        var couplings = doc.SelectNodes("//Element[@xsi:type='Coupling']", namespaceManager);
                        if (couplings != null)
                        {
                            foreach (XmlNode coupling in couplings)
                            {
                                var originalInertiaOid = coupling.SelectSingleNode("OriginalInertiaOid");
                                var destinationInertiaOid = coupling.SelectSingleNode("DestinationInertiaOid");
                                if (destinationInertiaOid != null &&
                                    originalInertiaOid != null &&
                                    inertiaNodeList != null &&
                                    inertiaNodeList[0]?.InnerText == originalInertiaOid.InnerText &&
                                    inertiaNodeList[1]?.InnerText == destinationInertiaOid.InnerText
                                )
                                {
                                    var doubleNode = doc.CreateElement("NominalCouplingTorque");
                                    if (torque != null)
                                    {
                                        doubleNode.InnerText = torque;
                                    }
                                    // Places the new element after the current last child; a
                                    // coupling with no children gets it as its first child.
                                    coupling.InsertAfter(doubleNode, coupling.LastChild);

                                }
                            }
                        }
                    }
                }
            }
            return doc;
        }

        public XmlDocument ConvertShaftAlignment(XmlDocument doc)
        {
            if (doc != null && doc.InnerXml != null)
            {
                var nodeList = doc.SelectNodes("//DistributedLoadVertical");
                if (nodeList != null)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        var value = node.InnerText;
                        // Values are read as a number and a unit separated by one space. For
                        // example, "12.5 kN" becomes "12.5 kN/m" and "3 N" becomes "3 N/m". Other
                        // units, values without a space, and units already ending in /m are left
                        // as they are, so a second run changes nothing.
                        var temp = value.Split(' ');
                        if (temp.Length > 1)
                        {
                            switch (temp[1])
                            {
                                case "N":
                                    temp[1] = "N/m";
                                    break;
                                case "kN":
                                    temp[1] = "kN/m";
                                    break;
                            }
                        }
                        // Splitting and joining on the same single space rebuilds unmatched text
                        // exactly, including repeated spaces.
                        value = string.Join(" ", temp);
                        node.InnerText = value;
                    }
                }
            }
            return doc;
        }

        public XmlDocument ConvertCrankShaftFatigue(XmlDocument doc)
        {
            if (doc != null && doc.InnerXml != null)
            {
                // Each rename touches only the first Geometry element in the document, because
                // UpdateNodeName selects a single node.
                UpdateNodeName(doc, "//Geometry", "PSI", "PSIH");
                UpdateNodeName(doc, "//Geometry", "CrankpinOilHoleAngularPositionPhi", "PhiH");
                UpdateNodeName(doc, "//Geometry", "CrankpinOilHoleAngularPositionPsi", "PsiHlower");
                UpdateNodeName(doc, "//Geometry", "JournalOilHoleAngularPositionPhi", "PhiG");
            }
            return doc;
        }

        /// <summary>
        /// Finds the first node matching pathName and its first child named oldNodeName, then swaps
        /// that child for a new element holding the child's text. Attributes and child markup of
        /// the old node are not carried over. If either node is missing, the document is left
        /// unchanged and the new element is discarded.
        /// </summary>
        public XmlDocument UpdateNodeName(XmlDocument doc, string pathName, string oldNodeName, string newNodeName)
        {
            if (doc != null && doc.InnerXml != null)
            {
                // Despite its name, nodeList holds a single parent node, or null when the path
                // matches nothing.
                var nodeList = doc.SelectSingleNode(pathName);
                if (nodeList != null)
                {
                    var node = nodeList.SelectSingleNode(oldNodeName);
                    var newNode = doc.CreateElement(newNodeName);
                    if (node != null)
                    {
                        newNode.InnerText = node.InnerText;
                        nodeList.ReplaceChild(newNode, node);
                    }
                }
            }
            return doc;
        }

        /// <summary>
        /// Shaft fatigue documents are returned unchanged.
        /// </summary>
        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            return doc;
        }

        /// <summary>
        /// Propeller blade documents are returned unchanged.
        /// </summary>
        public XmlDocument ConvertPropellerBlade(XmlDocument doc)
        {
            return doc;
        }

        /// <summary>
        /// Controllable pitch mechanism documents are returned unchanged.
        /// </summary>
        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            return doc;
        }

        #endregion
    }
}
