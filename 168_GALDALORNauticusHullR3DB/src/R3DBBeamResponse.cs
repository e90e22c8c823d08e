/*
 * Wraps one beam's entry in a response (result) XML element, or holds a beam reference and a
 * single response value when built standalone. GetResponse gathers (par, value) pairs from the
 * responses/response children for the requested component and sorts them by par. It then looks up
 * the value at the requested par through R3DBUtils.InterpolateValue, using the surrounding pair.
 * Axial, shear and both moment components are scaled by 1e-6 before being returned. Without a
 * node, the constructor's response is returned for every component and par.
 */
using System.Collections.Generic;
using System.Xml;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class R3DBBeamResponse
    {
        #region Member Variables

        private XmlNode m_xmlNode;
        private R3DBResponseCase m_responseCase;

        /// <summary>
        /// Starts as an empty string, so an XML-backed object whose node has no attribute
        /// collection reports "" as its beam reference.
        /// </summary>
        private string m_beamRef = "";
        private double m_response;

        #endregion

        #region Constructors

        // constructor to construct a R3DBBeamResponse object from a given XmlNode
        public R3DBBeamResponse(XmlNode xmlNode, R3DBResponseCase responseCase)
        {
            m_xmlNode = xmlNode;
            m_responseCase = responseCase;
        }

        // constructor to construct a new R3DBBeamResponse object
        public R3DBBeamResponse(string beamRef, double response)
        {
            m_xmlNode = null;
            m_responseCase = null;
            m_beamRef = beamRef;
            m_response = response;
        }

        #endregion

        #region Properties

        public string BeamRef
        {
            get
            {
                if (m_xmlNode != null)
                {
                    if (m_xmlNode.Attributes != null)
                    {
                        // Cleared before the lookup so a missing "beam_ref" attribute reads as an
                        // empty string, not as an earlier value.
                        m_beamRef = "";
                        XmlNode attr = m_xmlNode.Attributes.GetNamedItem("beam_ref");
                        if (attr != null)
                        {
                            m_beamRef = attr.Value;
                        }
                    }
                }
                return m_beamRef;
            }
            set
            {
                // Stored in the field first so the value is kept when there is no node or the
                // attribute cannot be created.
                m_beamRef = value;
                if (m_xmlNode != null)
                {
                    if (m_xmlNode.Attributes != null)
                    {
                        XmlNode attr = m_xmlNode.Attributes.GetNamedItem("beam_ref");
                        if (attr != null)
                        {
                            attr.Value = value;
                        }
                        else if (m_xmlNode.OwnerDocument != null)
                        {
                            XmlAttribute newAttr = m_xmlNode.OwnerDocument.CreateAttribute("beam_ref");
                            newAttr.Value = value;
                            _ = m_xmlNode.Attributes.Append(newAttr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For an XML-backed object the result is reset to 0.0 on every call. It therefore stays
        /// 0.0 when there are no response elements, when no element carries both attributes, or
        /// when par lies outside the stored range. The result is also written to m_response, so the
        /// field always holds the value of the last call.
        /// </summary>
        public double GetResponse(ResponseComponentEnum component, double par)
        {
            if (m_xmlNode != null)
            {
                m_response = 0.0;
                XmlNodeList responses = m_xmlNode.SelectNodes("responses/response");
                if (responses != null && responses.Count > 0)
                {
                    List<KeyValuePair<double, double>> parValues = new List<KeyValuePair<double, double>>();
                    foreach (XmlNode response in responses)
                    {
                        if (response.Attributes != null)
                        {
                            XmlNode parAttribute = response.Attributes.GetNamedItem("par");
                            // The attribute name is the enum member's name as returned by
                            // ToString, for example "axial". Any response element that lacks this
                            // attribute or "par" is skipped.
                            XmlNode componentProperty = response.Attributes.GetNamedItem(component.ToString());
                            if (parAttribute != null && componentProperty != null)
                                parValues.Add(new KeyValuePair<double, double>(R3DBUtils.StringToDouble(parAttribute.Value), R3DBUtils.StringToDouble(componentProperty.Value)));
                        }

                    }
                    if (parValues.Count > 0)
                    {
                        // An in-place exchange sort into ascending par order. This is needed
                        // because the search below assumes that neighbouring entries bound
                        // consecutive intervals. Example: pars 1.0, 0.0, 0.5 end up as 0.0, 0.5,
                        // 1.0.
                        for (int i = 0; i < parValues.Count - 1; i++)
                        {
                            for (int j = i + 1; j < parValues.Count; j++)
                            {
                                KeyValuePair<double, double> pairI = parValues[i];
                                KeyValuePair<double, double> pairJ = parValues[j];
                                if (pairI.Key > pairJ.Key)
                                {
                                    parValues[i] = pairJ;
                                    parValues[j] = pairI;
                                }
                            }
                        }
                        // Finds the first interval whose ends bracket par, with a 1e-6 tolerance
                        // on both sides so a par equal to an endpoint matches. Example: with keys
                        // 0.0, 0.5, 1.0 and par 0.5, the interval 0.0–0.5 matches first. With only
                        // one pair the loop never runs and the result stays 0.0.
                        bool found = false;
                        for (int i = 0; i < parValues.Count - 1 && !found; i++)
                        {
                            KeyValuePair<double, double> pairI = parValues[i];
                            KeyValuePair<double, double> pairIPlus1 = parValues[(i + 1)];
                            if ((pairI.Key - 0.000001 < par) && ((pairIPlus1.Key + 0.000001 > par)))
                            {
                                m_response = R3DBUtils.InterpolateValue(pairI.Key, pairIPlus1.Key, pairI.Value, pairIPlus1.Value, par);
                                found = true;
                            }
                        }

                        // Only these four components are scaled; all others are returned as read.
                        // Example: a stored axial value of 2500000 becomes 2.5. The scaling also
                        // applies to the 0.0 result when nothing was found, which leaves it at
                        // 0.0.
                        double multiplier = 1.0;
                        if (component == ResponseComponentEnum.axial || component == ResponseComponentEnum.shear || component == ResponseComponentEnum.momentAboutSecondaryAxis || component == ResponseComponentEnum.momentAboutPrimaryAxis)
                        {
                            multiplier = 1.0e-06;
                        }
                        m_response *= multiplier;
                    }
                }
            }
            return m_response;
        }

        #endregion
    }
}
