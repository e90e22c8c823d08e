/*
 * Converts source model documents, already loaded as XML, into new XML documents. A shaft
 * alignment flow diagram becomes a DataModel document, and gear faceload distribution and gear
 * rating projects become Data documents made of Property, Class and Array elements. The shaft path
 * first orders the diagram nodes by walking links from the leftmost visible shaft-type node. It
 * then decodes each node's ToolTip record into elements, bearings, operating conditions and
 * per-condition inputs, using helpers that find or create child nodes. Running state (current
 * shaft, bearing, axial position, condition list) lives in locals of ConvertShaftAlignment and
 * reaches the helpers as parameters. The gear paths rename tags in the inner XML of source
 * sections by ordered string replacement and parse the joined text, so mismatched leftover tags
 * make that parse throw.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;
using System.Reflection;

using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Static helpers with no fields. Each public conversion builds and returns a fresh
    /// XmlDocument, so calls share no state and may run in any order. ConvertShaftAlignment does
    /// modify its source: Sort blanks Index attributes in it.
    /// </summary>
    public static class DataConvertService
    {
        /// <summary>
        /// Create a new element.
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="name">Element name.</param>
        /// <returns>Created element.</returns>
        private static XmlElement CreateElement(XmlNode parent, string name)
        {
            // A null parent yields null, and the callers depend on that. When a condition
            // container could not be found or created, writes aimed at it become no-ops instead of
            // throwing.
            if (parent == null)
            {
                return null;
            }
            // The element is created through the parent's OwnerDocument so that it belongs to the
            // same document as the parent. AppendChild puts it after the existing children, so the
            // output order follows the call order.
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            // Appending straight away means callers never hold a detached node. Every element
            // returned here is already part of the tree.
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// Create a new element.
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="name">Element name.</param>
        /// <param name="innertext">Element inner text.</param>
        private static void CreateElement(XmlNode parent, string name, string innertext)
        {
            // Needed because the element returned on the next line is dereferenced. With a null
            // parent nothing is created and the text is silently dropped.
            if (parent == null)
            {
                return;
            }
            XmlElement element = CreateElement(parent, name);
            // InnerText escapes markup characters, so names and descriptions copied from the
            // source stay plain text and cannot change the output structure.
            element.InnerText = innertext;
        }

        /// <summary>
        /// Collects the nodes reachable from the given node by following the links.
        /// </summary>
        /// <param name="doc">Source file-Shaft Alignment.</param>
        /// <param name="sorted">Collected nodes, in order.</param>
        /// <param name="org">Index of the start node.</param>
        private static void Sort(XmlNode doc, ICollection<XmlElement> sorted, int org)
        {
            // The start node is looked up by its Index attribute, with the path evaluated from
            // doc, so doc must be the node whose child is ADDFLOW. The number is inserted through
            // ToString, so the match is textual: 7 matches Index="7" but not Index="07".
            XmlElement node = (XmlElement)doc.SelectSingleNode("ADDFLOW/NODE[@Index='" + org.ToString() + "']");
            if (node != null)
            {
                // The node is added first and its Index is blanked next. That marks it as visited:
                // a later lookup with the same number finds nothing, so a link cycle ends the
                // recursion instead of repeating it.
                sorted.Add(node);
                // The blank value stays in the source document. ConvertShaftAlignment later copies
                // it into the Index attribute of the output element built from this node, so nodes
                // visited here end up with an empty Index there.
                node.SetAttribute("Index", "");
                // Outgoing links of the current node. Each LINK names its destination NODE through
                // the Dst attribute, which is compared as text in the next lookup.
                XmlNodeList nodeList = doc.SelectNodes("ADDFLOW/LINK[@Org='" + org.ToString() + "']");
                List<XmlElement> shaftList = new List<XmlElement>();
                List<XmlElement> linkList = new List<XmlElement>();
                NumberFormatInfo nf = CultureInfo.CurrentCulture.NumberFormat;
                if (nodeList != null)
                {
                    foreach (XmlElement nodeElement in nodeList)
                    {
                        string dst = nodeElement.GetAttribute("Dst");
                        // A Dst that names no NODE, including one already blanked as visited,
                        // yields null, and that link is ignored.
                        XmlElement dstNode = (XmlElement)doc.SelectSingleNode("ADDFLOW/NODE[@Index='" + dst + "']");
                        if (dstNode != null)
                        {
                            // Destinations without a ToolTip child are skipped altogether, because
                            // no type code can be read from them.
                            if (dstNode.SelectSingleNode("ToolTip") != null)
                            {
                                // The split uses the type code: shaft-type destinations (codes 2,
                                // 4, 5, 7 and 40 in IsShaftElement) go to linkList and are walked
                                // recursively, and every other destination goes to shaftList and
                                // is emitted directly. Nodes reachable only through a non-shaft
                                // node are never visited.
                                if (DataConvertService.IsShaftElement(dstNode))
                                {
                                    linkList.Add(nodeElement);
                                }
                                else
                                {
                                    shaftList.Add(dstNode);
                                }
                            }
                        }
                    }
                }
                // Non-shaft neighbours are emitted right after their shaft and before any descent.
                // ConvertShaftAlignment therefore applies their records while that shaft is still
                // the current one. These nodes are not marked, so a node reached over two links is
                // added twice.
                foreach (XmlElement shaftNode in shaftList)
                {
                    sorted.Add(shaftNode);
                }
                // Depth-first descent into each shaft-type neighbour, in link order. Example:
                // start 1 links to non-shaft 3 and shaft 2, and 2 links to shaft 4. The order is
                // 1, 3, 2, 4, with each shaft's own side nodes placed right after it.
                foreach (XmlElement linkNode in linkList)
                {
                    string dst = linkNode.GetAttribute("Dst");
                    // int.Parse throws FormatException when Dst is not an integer. The recursion
                    // depth grows with the length of the shaft chain.
                    DataConvertService.Sort(doc, sorted, int.Parse(dst));
                }
            }
        }

        /// <summary>
        /// Returns the first OperatingCondition whose Index child equals cix, or null when there is
        /// none or xmlDoc is null. Callers pass the output document, whose root element is
        /// DataModel, so the path matches from the document node. int.Parse throws on a non-integer
        /// Index text.
        /// </summary>
        private static XmlElement GetOperatingCondition(XmlNode xmlDoc, int cix)
        {
            if (null != xmlDoc)
            {
                XmlNodeList condNodeList = xmlDoc.SelectNodes("DataModel/OperatingConditions/OperatingCondition");
                if (null != condNodeList)
                {
                    foreach (XmlElement cNode in condNodeList)
                    {
                        XmlElement xmlNode = (XmlElement)cNode.SelectSingleNode("Index");
                        if (xmlNode != null && int.Parse(xmlNode.InnerText) == cix)
                        {
                            return cNode;
                        }
                    }																		
                }
            }
            return null;
        }

        private static XmlElement GetShaftConditionalInputNode(XmlNode xmlShaft, int cix)
        {
            // conditionalInput is created on first request. Asking for a container therefore adds
            // an empty conditionalInput to the shaft even when no container can be made for cix.
            XmlElement xmlConditionalInput = (XmlElement)xmlShaft.SelectSingleNode("conditionalInput");

            // Create node conditionalInput if it's not exist.
            if (null == xmlConditionalInput) 
            {
                xmlConditionalInput = DataConvertService.CreateElement(xmlShaft, "conditionalInput");
            }

            // target stays null unless an existing container matches or a new one is built from a
            // defined condition. For an unknown cix the caller gets null, and its writes are
            // dropped.
            XmlElement target = null;
			if ( null != xmlConditionalInput )
			{               
				XmlNodeList cdNodeList = xmlConditionalInput.SelectNodes("ConditionDependentPropertiesShaft");
				if ( null != cdNodeList )
				{                    
					foreach ( XmlElement cNodeElement in cdNodeList )
					{
						XmlElement xmlNode = (XmlElement)cNodeElement.SelectSingleNode("OperatingConditionIndex");
						// The match uses the stored index, which AdjustConditionIndex may already
						// have rewritten to a list position. With conditions 1, 3, 5, a container
						// made for 3 is renumbered to 2, so the next request for 3 misses it and
						// builds a second one. With contiguous conditions 1 to n, position and
						// value agree and containers are reused.
						if ( null != xmlNode && int.Parse(xmlNode.InnerText) == cix )
						{
							target = cNodeElement;
							break;
						}						
					}					
				}
	            // Create conditional input shaft if it's not exist.
				if ( null == target )
				{                    
					// The lookup runs on the output document, so the conditions must already exist
					// there. ConvertShaftAlignment creates all of them in its first pass, before
					// any element record asks for one.
					XmlElement xmlNoderef = DataConvertService.GetOperatingCondition(xmlConditionalInput.OwnerDocument,cix);
					if ( null != xmlNoderef )
					{
						target = DataConvertService.CreateElement(xmlConditionalInput,"ConditionDependentPropertiesShaft");
						// A deep copy of the whole OperatingCondition, children included, is
						// embedded in the container. CloneNode leaves the entry in the
						// OperatingConditions list untouched.
						XmlElement cloneNode = (XmlElement)xmlNoderef.CloneNode(true);
						target.AppendChild(cloneNode);
						XmlElement xmlCName = (XmlElement)cloneNode.SelectSingleNode("Name");
						// Index and name children are added only when the copied condition has a
						// Name. Conditions created in ConvertShaftAlignment always get a Name, so
						// containers made from them always carry OperatingConditionIndex.
						if (null != xmlCName)
						{                            
							// The index is written as the raw cix. AdjustConditionIndex may later
							// turn it into a position in the condition list.
							DataConvertService.CreateElement(target,"OperatingConditionIndex",cix.ToString());
							DataConvertService.CreateElement(target,"OperatingConditionName",xmlCName.InnerText);
						}					
					}
				}
			}

            return target;
        }

        /// <summary>
        /// Read-only counterpart of GetShaftConditionalInputNode. It returns true only when a shaft
        /// container already carries an OperatingConditionIndex equal to cix, and creates nothing.
        /// Callers use it to choose between reusing a container and falling back to condition 5.
        /// </summary>
        private static bool CheckIfConditionCixIsDefined(XmlNode xmlShaftForCheck, int cix)
        {
			bool result = false;
			XmlElement xmlConditionalInput = (XmlElement)xmlShaftForCheck.SelectSingleNode("conditionalInput");
			if ( null != xmlConditionalInput )
			{
				XmlNodeList cdNodeList = xmlConditionalInput.SelectNodes("ConditionDependentPropertiesShaft");
				if ( null != cdNodeList )
				{
					foreach ( XmlElement cNodeElement in cdNodeList )
					{
						XmlElement xmlNode = (XmlElement)cNodeElement.SelectSingleNode("OperatingConditionIndex");
						// Compares against the current, possibly renumbered, index text. int.Parse
						// throws if that text is not an integer.
						if ( null != xmlNode && int.Parse(xmlNode.InnerText) == cix )
						{
							result = true;
							break;
						}
					}
				}
			}
			return result;
        }

        /// <summary>
        /// Sets a container's OperatingConditionIndex to the 1-based position of cix in
        /// conditionList. Example: with list 1, 2, 4 and cix 4, the result is 3. If cix is missing,
        /// the loop runs through and the value becomes Count + 1, for example 4 for a three-entry
        /// list. If the list holds duplicates, the first occurrence counts.
        /// </summary>
        private static void AdjustConditionIndex(XmlNode shaft, int cix, List<int> conditionList)
        {
            if (null == shaft)
            {
                return;
            }
            int i = 1;
            foreach (int k in conditionList)
            {
                if (k == cix)
                {
                    break;
                }
                i++;
            }
            // A null container returns early, and one without the index child is left unchanged.
            // Both cases come from undefined conditions, so renumbering never adds a node.
            XmlNode xmlNode = shaft.SelectSingleNode("OperatingConditionIndex");
            if(null!=xmlNode)
            {                
                xmlNode.InnerText = i.ToString();
            }
        }

        /// <summary>
        /// get conditionalInput of Bearing
        /// </summary>
        /// <param name="xmlBearing"></param>
        /// <param name="cix"></param>
        /// <returns></returns>
        private static XmlElement GetBearingConditionalInputNode(XmlNode xmlBearing, int cix)
        {
            // Follows the same find-or-create path as the shaft variant, under
            // ConditionDependentPropertiesBearing, with one difference: the container is appended
            // before the operating condition is looked up. An undefined cix therefore still gets a
            // non-null but empty container without OperatingConditionIndex. No lookup can match
            // it, so every such call adds another one.
            XmlElement xmlConditionalInput = (XmlElement)xmlBearing.SelectSingleNode("conditionalInput");

            // Create node conditionalInput if it's not exist.
            if (null == xmlConditionalInput) 
            {
                xmlConditionalInput = DataConvertService.CreateElement(xmlBearing, "conditionalInput");
            }
            XmlElement target = null;
            if (null != xmlConditionalInput)
            {
                XmlNodeList cdNodeList = xmlConditionalInput.SelectNodes("ConditionDependentPropertiesBearing");
                if (null != cdNodeList)
                {
                    foreach (XmlElement cNodeElement in cdNodeList)
                    {
                        XmlElement xmlNode = (XmlElement)cNodeElement.SelectSingleNode("OperatingConditionIndex");
                        // Matching uses the current index text, so the renumbering caveat
                        // described for shaft containers applies here too.
                        if (null != xmlNode && int.Parse(xmlNode.InnerText) == cix)
                        {
                            target = cNodeElement;
                            break;
                        }
                    }
                }
                // Create conditional input bearing if it's not exist.
                if (null == target)
                {
                    target = DataConvertService.CreateElement(xmlConditionalInput, "ConditionDependentPropertiesBearing");
                    // target.OwnerDocument is the output document. As in the shaft variant, the
                    // condition must already have been created there.
                    XmlElement xmlNoderef = DataConvertService.GetOperatingCondition(target.OwnerDocument, cix);
                    if (null != xmlNoderef)
                    {
                        // The copy and the index and name children go into the container appended
                        // just above. On a failed lookup that container keeps no children.
                        XmlElement cloneNode = (XmlElement)xmlNoderef.CloneNode(true);
                        target.AppendChild(cloneNode);
                        XmlElement xmlCName = (XmlElement)cloneNode.SelectSingleNode("Name");
                        if (null != xmlCName)
                        {
                            DataConvertService.CreateElement(target, "OperatingConditionIndex", cix.ToString());
                            DataConvertService.CreateElement(target, "OperatingConditionName", xmlCName.InnerText);
                        }
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// Tells whether a diagram node carries a shaft-type record. The ToolTip text must split on
        /// carriage return into exactly two parts. The second part, trimmed and split on spaces,
        /// gives the type code as its first token. Example: "Aft\r\n2 0.5 0.3 0" gives the parts
        /// "Aft" and "\n2 0.5 0.3 0", whose code is 2, so the result is true.
        /// </summary>
        private static bool IsShaftElement(XmlElement xmlNode)
        {
            bool result = false;
            NumberFormatInfo nf = CultureInfo.CurrentCulture.NumberFormat;
            XmlElement xmlNodeName = (XmlElement)xmlNode.SelectSingleNode("ToolTip");
            if (xmlNodeName != null)
            {
                string[] name = xmlNodeName.InnerText.Split(new char[] { '\r' });
                // Any other part count, such as text with no carriage return or with two, gives
                // false without parsing. Trim also removes a line feed that follows the carriage
                // return.
                if (name.Length == 2)
                {
                    string[] nameProps = name[1].Trim().Split(new char[] { ' ' });
                    // The source uses a period as its decimal mark. Swapping it for the current
                    // culture's separator lets double.Parse, which reads in the current culture,
                    // accept it.
                    nameProps[0] = nameProps[0].Replace(".", nf.NumberDecimalSeparator);
                    // The cast truncates, so "2.0" and "2.9" both count as code 2. A first token
                    // that is not a number throws FormatException.
                    int sv = (int)double.Parse(nameProps[0]);
                    switch (sv)
                    {
                        case 2:
                        case 4:
                        case 5:
                        case 7:
                        case 40:
                            {
                                result = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Convert the Old style of shaft alignment model (.PTA) to new XML structure. 
        /// V1.9 and earlier V3, 
        /// </summary>
        /// <param name="src">Source file-Shaft Alignment.</param>
        /// <param name="projectName">Project name.</param>
        /// <param name="projectRef">Project reference.</param>
        /// <param name="respPerson">Project person info.</param>
        /// <returns>New shaft alignment file,in XML structure.</returns>
        public static XmlDocument ConvertShaftAlignment(XmlNode src, string projectName, string projectRef, string respPerson,
            string importDate, out bool ret, out IList<string> errorCode)
        {
            // Step one picks the chain start: the visible shaft-type node with the smallest Left
            // attribute. The test is strict, so on equal Left values the earlier node in document
            // order wins. Every NODE must have a numeric Left, because the parse runs before the
            // type check.
            XmlNodeList nodeList = src.SelectNodes("ADDFLOW/NODE");
            // Initial minimum for the Left search. A node is chosen only if its Left is below this
            // value and below every earlier candidate.
            int left = 10000000;
            // If no node qualifies, org stays 0. Sort then starts at a node with Index 0 if there
            // is one; otherwise sortedElements stays empty and no elements or bearings are
            // written.
            int org = 0;
            if (nodeList != null)
            {
                foreach (XmlElement nodeElement in nodeList)
                {
                    int ileft = int.Parse(nodeElement.GetAttribute("Left"));
                    if (ileft < left)
                    {
                        XmlElement xmlHidden = (XmlElement)nodeElement.SelectSingleNode("Hidden");
                        if (DataConvertService.IsShaftElement(nodeElement))
                        {
                            // Only Hidden text of exactly "True" excludes a node. A missing Hidden
                            // child or any other text, such as "true", leaves the node eligible.
                            if (xmlHidden == null || xmlHidden.InnerText != "True")
                            {
                                left = ileft;
                                org = int.Parse(nodeElement.GetAttribute("Index"));
                            }
                        }
                    }
                }
            }
            List<XmlElement> sortedElements = new List<XmlElement>();
            // Fills sortedElements in walk order and blanks the Index of each visited shaft-type
            // node in src, so the caller's source document is changed by this call.
            DataConvertService.Sort(src, sortedElements, org);
            // The current culture's separator is used both to read source numbers and, at the end,
            // to turn separators back into periods in the output text.
            NumberFormatInfo nf = CultureInfo.CurrentCulture.NumberFormat;
            XmlDocument doc = new XmlDocument();
            // The root element binds the xsi and xsd prefixes. The xsi:type attributes on flange,
            // joint and shrink-fit elements need that binding when the text is reparsed at the
            // end.
            doc.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
<DataModel xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema""/>");
            XmlElement root = doc.DocumentElement;
            DataConvertService.CreateElement(root, "Tool", "Nauticus Machinery Calculation Package, Nauticus Shaft Alignment tool, Copyright © 2008 Examplesoft, All rights reserved");
            // Project details are stored exactly as passed in. InnerText escaping keeps any markup
            // characters in them as text.
            DataConvertService.CreateElement(root, "ProjectName", projectName);
            DataConvertService.CreateElement(root, "ProjectReference", projectRef);
            DataConvertService.CreateElement(root, "RespPerson", respPerson);
            DataConvertService.CreateElement(root, "ImportDate", importDate);
            // Material is left empty. Per-element material data goes into MaterialProperties under
            // each shaft instead (code 50).
            XmlElement xmlMaterial = DataConvertService.CreateElement(root, "Material");
            // The condition entries are added to this container in the first pass below.
            // GetOperatingCondition searches it through the output document.
            XmlElement xmlConditions = DataConvertService.CreateElement(root, "OperatingConditions");
            DataConvertService.CreateElement(root, "NoOptimizationOfOffsets", "true");
            // Declares the units of the values below. Source lengths and diameters are multiplied
            // by 1000 before storing, so a token of 0.5 is written as 500.
            XmlElement xmlUnitQty = DataConvertService.CreateElement(root, "UnitQuantity");
            DataConvertService.CreateElement(xmlUnitQty, "Length", "mm");
            DataConvertService.CreateElement(xmlUnitQty, "Stiffness", "N/m");
            DataConvertService.CreateElement(xmlUnitQty, "Mass", "kg");
            // Elements receives every shaft, flange, cone, joint and shrink-fit entry in walk
            // order, and Bearings every bearing. The closing pass reads both to size the bearings.
            XmlElement xmlElements = DataConvertService.CreateElement(root, "Elements");
            XmlElement xmlBearings = DataConvertService.CreateElement(root, "Bearings");

            // Running state of the element pass. shaftIndex and bearingIndex number output entries
            // from 1. xmlShaft, oXmlBearing, xmlMaterialProperties and xmlPropeller hold the nodes
            // that follow-up records attach to. currentPosition is the accumulated axial position,
            // and bearingPosition is the start of the last element of code 2, 40 or 7.
            int shaftIndex = 1;
            int bearingIndex = 1;
            XmlElement xmlShaft = null;
            XmlElement oXmlBearing = null;
            XmlElement xmlMaterialProperties = null;
            XmlElement xmlPropeller = null;
            double currentPosition = 0;
            double bearingPosition = 0;

            // CIs collects operating condition indexes in source order. That order defines the
            // positions AdjustConditionIndex writes, and its Count is the condition number used
            // for gap sag and temporary support.
            List<int> CIs = new List<int>();
            // errorCode and ret are set here and changed nowhere else in this method. A caller
            // that gets a result therefore sees an empty list and true; failures surface as
            // exceptions instead.
            errorCode = new List<string>();
            ret = true;

            #region Adds four fixed Operating Conditions to xml Package
            // The first pass runs over all nodes in document order, not walk order. Every
            // operating condition then exists in the output and in CIs before any element record
            // refers to one, and conditions are recorded even if the walk never reaches their
            // nodes.
            if (nodeList != null)
            {
                foreach (XmlElement nodeElement in nodeList)
                {
                    if (nodeElement != null)
                    {
                        string nodeIndex = nodeElement.GetAttribute("Index");
                        XmlElement xmlNodeName = (XmlElement)nodeElement.SelectSingleNode("ToolTip");
                        if (xmlNodeName != null)
                        {
                            string[] name = xmlNodeName.InnerText.Split(new char[] { '\r' });
                            // A record needs exactly one carriage return, with the name before it
                            // and space-separated numbers after it. Nodes of any other shape are
                            // skipped in both passes.
                            if (name.Length == 2)
                            {
                                name[0] = name[0].Trim();
                                name[1] = name[1].Trim();
                                string ElementName = name[0];
                                // Splitting on single spaces means that two spaces in a row
                                // produce an empty token. Reading such a token as a number throws
                                // FormatException.
                                string[] nameProps = name[1].Split(new char[] { ' ' });
                                for (int i = 0; i < nameProps.Length; ++i)
                                {
                                    // Every token gets the culture's decimal separator in place of
                                    // the period, so the current-culture double.Parse calls below
                                    // can read it. The second pass repeats this.
                                    nameProps[i] = nameProps[i].Replace(".", nf.NumberDecimalSeparator);
                                }
                                int sv = (int)double.Parse(nameProps[0]);
                                // Codes 1001 to 1005 define operating conditions. The condition
                                // index is the code minus 1000, so 1003 becomes condition 3. A
                                // repeated code adds a second OperatingCondition and a second CIs
                                // entry with the same index.
                                if (sv >= 1001 && sv <= 1005)
                                {
                                    int cix = sv % 1000;
                                    CIs.Add(cix);
                                    // Each condition stores the node's name, its index, a fresh
                                    // Guid as Oid and fixed defaults: active, static type, an
                                    // empty Submersion and AmbientTemperature 0.
                                    XmlElement xmlOpCondition = DataConvertService.CreateElement(xmlConditions, "OperatingCondition");
                                    DataConvertService.CreateElement(xmlOpCondition, "Active", "true");
                                    DataConvertService.CreateElement(xmlOpCondition, "Type", "Static");
                                    DataConvertService.CreateElement(xmlOpCondition, "Name", ElementName);
                                    DataConvertService.CreateElement(xmlOpCondition, "Index", cix.ToString());
                                    DataConvertService.CreateElement(xmlOpCondition, "Oid", Guid.NewGuid().ToString());
                                    DataConvertService.CreateElement(xmlOpCondition, "Submersion");
                                    DataConvertService.CreateElement(xmlOpCondition, "AmbientTemperature", "0");
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            // lastDiameter holds the outer diameter of the last plain shaft (code 2) or the
            // forward diameter of the last cone (code 5). A joint (code 6) uses it as both of its
            // outer diameters.
            double lastDiameter = 0;
            // The second pass runs in walk order. Records that refine an element (mass, loads,
            // material, bearing data) attach to whatever shaft or bearing was created last, so the
            // order from Sort decides ownership. Such records met before any shaft or bearing are
            // skipped by their null checks.
            foreach (XmlElement nodeElement in sortedElements)
            {
                if (nodeElement != null)
                {
                    // Nodes visited as chain steps by Sort come back with a blank value here, so
                    // their output Index attribute is empty. Side nodes such as bearings and
                    // joints keep their original index.
                    string nodeIndex = nodeElement.GetAttribute("Index");
                    XmlElement xmlNodeName = (XmlElement)nodeElement.SelectSingleNode("ToolTip");
                    if (xmlNodeName != null)
                    {
                        string[] name = xmlNodeName.InnerText.Split(new char[] { '\r' });
                        if (name.Length == 2)
                        {
                            name[0] = name[0].Trim();
                            name[1] = name[1].Trim();
                            // The part before the carriage return is used as the Description of
                            // shafts, flanges, cones, joints and shrink fits.
                            string sv0 = name[0];
                            string[] nameProps = name[1].Split(new char[] { ' ' });
                            for (int i = 0; i < nameProps.Length; ++i)
                            {
                                nameProps[i] = nameProps[i].Replace(".", nf.NumberDecimalSeparator);
                            }
                            // The type code picks a branch, and the remaining tokens are its
                            // arguments, read by position. A record with fewer tokens than its
                            // branch reads throws IndexOutOfRangeException. Codes 12, 990 and 1001
                            // upward, and any code not listed, do nothing in this pass.
                            int sv = (int)double.Parse(nameProps[0]);
                            if (sv == 1)
                            {
                                // Code 1: the concentrated mass and two inertias are added to the
                                // current shaft without scaling. A second code-1 record on the
                                // same shaft adds duplicate children.
                                if (xmlShaft != null)
                                {
                                    double v = double.Parse(nameProps[1]);
                                    double v0 = double.Parse(nameProps[2]);
                                    double v1 = double.Parse(nameProps[3]);
                                    DataConvertService.CreateElement(xmlShaft, "MassConcentrated", v.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "MassPolarInertia", v0.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "MassDiametralInertia", v1.ToString());
                                }
                            }
                            else if (sv == 10)
                            {
                                // Code 10: propeller data. One Propeller node is created under the
                                // shaft that is current at the first such record. Later code-10
                                // records add more children to that same node, even after a
                                // different shaft has become current.
                                if (xmlShaft != null)
                                {
                                    if (xmlPropeller == null)
                                    {
                                        xmlPropeller = DataConvertService.CreateElement(xmlShaft, "Propeller");
                                    }
                                    if (xmlPropeller != null)
                                    {
                                        // The hub diameter is the current shaft's DiamOuterAft, or
                                        // 0 when that child is missing. The propeller diameter is
                                        // nine times the hub, so a 500 hub gives 4500.
                                        XmlNode propDiam = xmlShaft.SelectSingleNode("DiamOuterAft");
                                        double hubDiameter = propDiam != null ? double.Parse(propDiam.InnerText) : 0;
                                        double v = double.Parse(nameProps[1]);
                                        double v0 = double.Parse(nameProps[2]);
                                        double v1 = double.Parse(nameProps[3]);
                                        DataConvertService.CreateElement(xmlPropeller, "MassInAir", v.ToString());
                                        DataConvertService.CreateElement(xmlPropeller, "PolarMassInAir", v0.ToString());
                                        DataConvertService.CreateElement(xmlPropeller, "DiametralMassInAir", v1.ToString());
                                        DataConvertService.CreateElement(xmlPropeller, "Enabled", "true");
                                        // XPosition is the axial position after the current shaft,
                                        // because currentPosition has already moved past its
                                        // length.
                                        DataConvertService.CreateElement(xmlPropeller, "XPosition", currentPosition.ToString());
                                        DataConvertService.CreateElement(xmlPropeller, "PropellerDiameter", (hubDiameter * 9).ToString());
                                        DataConvertService.CreateElement(xmlPropeller, "HubDiameter", hubDiameter.ToString());
                                        // Blade count, power and skew are fixed values written for
                                        // every propeller, not read from the record.
                                        DataConvertService.CreateElement(xmlPropeller, "BladeCount", "4");
                                        DataConvertService.CreateElement(xmlPropeller, "Power", "8000");
                                        DataConvertService.CreateElement(xmlPropeller, "Skew", "Low");
                                    }
                                }
                            }
                            else if (sv == 11)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 11: token 1 is the value, and the tokens from index 2
                                    // up to but not including the last are condition indexes.
                                    // Example: "11 350 1 3 0" writes MassInWater 350 for
                                    // conditions 1 and 3, and the final 0 is never used as a
                                    // condition.
                                    double conditionDep = double.Parse(nameProps[1]);
                                    for (int k = 2; k < nameProps.Length - 1; ++k)
                                    {
                                        int tOpCondition = (int)double.Parse(nameProps[k]);
                                        // Returns null for an undefined condition, in which case
                                        // CreateElement and AdjustConditionIndex do nothing and
                                        // the value is dropped.
                                        XmlElement shaftPeriod = DataConvertService.GetShaftConditionalInputNode(xmlShaft, tOpCondition);
                                        DataConvertService.CreateElement(shaftPeriod, "MassInWater", conditionDep.ToString());
                                        // The renumbering comes after the value is written, so it
                                        // only affects how later records find this container.
                                        DataConvertService.AdjustConditionIndex(shaftPeriod, tOpCondition, CIs);
                                    }
                                }
                            }
                            else if (sv == 12)
                            {
                            }
                            else if (sv == 13)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 13: three entrained-mass values come from tokens 1 to
                                    // 3, and the conditions from index 4 up to the second-to-last
                                    // token.
                                    double conditionDep1 = double.Parse(nameProps[1]);
                                    double conditionDep2 = double.Parse(nameProps[2]);
                                    double conditionDep3 = double.Parse(nameProps[3]);
                                    for (int k = 4; k < nameProps.Length - 1; ++k)
                                    {
                                        int tOpCondition = (int)double.Parse(nameProps[k]);
                                        XmlElement shaftPeriod = DataConvertService.GetShaftConditionalInputNode(xmlShaft, tOpCondition);
                                        DataConvertService.CreateElement(shaftPeriod, "EntrainedWaterMass", conditionDep1.ToString());
                                        DataConvertService.CreateElement(shaftPeriod, "EntrainedPolarMassMoment", conditionDep2.ToString());
                                        DataConvertService.CreateElement(shaftPeriod, "EntrainedDiametralMassMoment", conditionDep3.ToString());
                                        DataConvertService.AdjustConditionIndex(shaftPeriod, tOpCondition, CIs);
                                    }
                                }
                            }
                            else if (sv == 14)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 14: vertical and horizontal external moments, scaled by
                                    // 1000. Each is written only when nonzero, so a zero leaves
                                    // the property out instead of storing 0.
                                    double conditionDep1 = double.Parse(nameProps[1]) * 1000;
                                    double conditionDep2 = double.Parse(nameProps[2]) * 1000;
                                    for (int k = 3; k < nameProps.Length - 1; ++k)
                                    {
                                        int tOpCondition = (int)double.Parse(nameProps[k]);
                                        XmlElement shaftPeriod = DataConvertService.GetShaftConditionalInputNode(xmlShaft, tOpCondition);
                                        if (conditionDep1 != 0)
                                            DataConvertService.CreateElement(shaftPeriod, "ExternalMomentVertical", conditionDep1.ToString());
                                        if (conditionDep2 != 0)
                                            DataConvertService.CreateElement(shaftPeriod, "ExternalMomentHorizontal", conditionDep2.ToString());
                                        DataConvertService.AdjustConditionIndex(shaftPeriod, tOpCondition, CIs);
                                    }
                                }
                            }
                            else if (sv == 100)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 100: vertical load and moment, stored as read, without
                                    // the factor of 1000 used for code 14. Zero values are left
                                    // out, as for code 14.
                                    double conditionDep1 = double.Parse(nameProps[1]);
                                    double conditionDep2 = double.Parse(nameProps[2]);
                                    for (int k = 3; k < nameProps.Length - 1; ++k)
                                    {
                                        int tOpCondition = (int)double.Parse(nameProps[k]);
                                        XmlElement shaftPeriod = DataConvertService.GetShaftConditionalInputNode(xmlShaft, tOpCondition);
                                        if (conditionDep1 != 0)
                                            DataConvertService.CreateElement(shaftPeriod, "ExternalLoadVertical", conditionDep1.ToString());
                                        if (conditionDep2 != 0)
                                            DataConvertService.CreateElement(shaftPeriod, "ExternalMomentVertical", conditionDep2.ToString());
                                        DataConvertService.AdjustConditionIndex(shaftPeriod, tOpCondition, CIs);
                                    }
                                }
                            }
                            else if (sv == 120)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 120: the horizontal counterpart of code 100, with the
                                    // same token layout and the same handling of zeros.
                                    double conditionDep1 = double.Parse(nameProps[1]);
                                    double conditionDep2 = double.Parse(nameProps[2]);
                                    for (int k = 3; k < nameProps.Length - 1; ++k)
                                    {
                                        int tOpCondition = (int)double.Parse(nameProps[k]);
                                        XmlElement shaftPeriod = DataConvertService.GetShaftConditionalInputNode(xmlShaft, tOpCondition);
                                        if (conditionDep1 != 0)
                                            DataConvertService.CreateElement(shaftPeriod, "ExternalLoadHorizontal", conditionDep1.ToString());
                                        if (conditionDep2 != 0)
                                            DataConvertService.CreateElement(shaftPeriod, "ExternalMomentHorizontal", conditionDep2.ToString());
                                        DataConvertService.AdjustConditionIndex(shaftPeriod, tOpCondition, CIs);
                                    }
                                }
                            }
                            else if (sv == 2)
                            {
                                // Code 2: plain shaft segment. Length, outer and inner diameter
                                // are tokens 1 to 3, scaled by 1000. A zero or negative length
                                // skips the whole record, so neither position moves and no element
                                // is made.
                                double length = double.Parse(nameProps[1]) * 1000;
                                if (length > 0)
                                {
                                    double outerAft = double.Parse(nameProps[2]) * 1000;
                                    double inner = double.Parse(nameProps[3]) * 1000;
                                    lastDiameter = outerAft;
                                    // Example: with currentPosition 1200 and token "0.5", the
                                    // segment runs from 1200 to 1700. bearingPosition becomes
                                    // 1200, the start of this segment, for any bearings that
                                    // follow.
                                    double position = currentPosition;
                                    double posit1 = currentPosition + length;
                                    Guid guid = Guid.NewGuid();
                                    bearingPosition = currentPosition;
                                    currentPosition = currentPosition + length;
                                    // The new segment becomes the current shaft for follow-up
                                    // records. Aft and forward outer diameters are equal for this
                                    // type.
                                    xmlShaft = DataConvertService.CreateElement(xmlElements, "Shaft");
                                    // Attribute Index keeps the source node index (blank for chain
                                    // nodes), while the child Index holds the running shaftIndex.
                                    xmlShaft.SetAttribute("Index", nodeIndex);
                                    DataConvertService.CreateElement(xmlShaft, "Index", shaftIndex.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Description", sv0);
                                    DataConvertService.CreateElement(xmlShaft, "Type", "Shaft");
                                    DataConvertService.CreateElement(xmlShaft, "Length", length.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterAft", outerAft.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterFwd", outerAft.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamInner", inner.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Position", position.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "PositionFwd", posit1.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Oid", guid.ToString());
                                    shaftIndex++;
                                }
                            }
                            else if (sv == 206)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 206: distributed vertical load for a single condition
                                    // taken from token 2, and only when there are at least three
                                    // tokens. Unlike the other per-condition records, this one may
                                    // use the last token.
                                    if (nameProps.Length >= 3)
                                    {
                                        double conditionDep1 = double.Parse(nameProps[1]);
                                        int tOpCondition = (int)double.Parse(nameProps[2]);
                                        XmlElement shaftPeriod = DataConvertService.GetShaftConditionalInputNode(xmlShaft, tOpCondition);
                                        DataConvertService.CreateElement(shaftPeriod, "DistributedLoadVertical", conditionDep1.ToString());
                                        DataConvertService.AdjustConditionIndex(shaftPeriod, tOpCondition, CIs);
                                    }
                                }
                            }
                            else if (sv == 3)
                            {
                                // Code 3: new bearing. Stiffness comes from token 1 only when the
                                // record has more than two tokens; otherwise it is 0.
                                double stiffness = 0;
                                if (nameProps.Length > 2)
                                {
                                    stiffness = double.Parse(nameProps[1]);
                                }
                                Guid guid = Guid.NewGuid();
                                oXmlBearing = DataConvertService.CreateElement(xmlBearings, "Bearing");
                                oXmlBearing.SetAttribute("Index", nodeIndex);
                                DataConvertService.CreateElement(oXmlBearing, "Oid", guid.ToString());
                                DataConvertService.CreateElement(oXmlBearing, "Description", "Bearing " + bearingIndex.ToString());
                                // Position and PositionPrevious both take the start of the last
                                // segment of code 2, 40 or 7, and the reaction point is the
                                // distance from there to the current end. Example: a segment from
                                // 1200 to 1700 followed by a bearing gives Position 1200 and
                                // PositionReactionPointFromAft 500.
                                DataConvertService.CreateElement(oXmlBearing, "Position", bearingPosition.ToString());
                                DataConvertService.CreateElement(oXmlBearing, "PositionPrevious", bearingPosition.ToString());
                                DataConvertService.CreateElement(oXmlBearing, "Index", bearingIndex.ToString());
                                // Codes 4, 5 and 6 move currentPosition but not bearingPosition. A
                                // flange after a shaft therefore lengthens this distance for the
                                // next bearing.
                                DataConvertService.CreateElement(oXmlBearing, "PositionReactionPointFromAft", (currentPosition - bearingPosition).ToString());
                                DataConvertService.CreateElement(oXmlBearing, "OilFilmStiffness", stiffness.ToString());
                                bearingIndex++;
                            }
                            else if (sv == 31)
                            {
                                // Code 31: horizontal offset for the current bearing, scaled by
                                // 1000. A second record of the same code adds a second child
                                // instead of replacing the first.
                                if (oXmlBearing != null)
                                {
                                    double conditionDep = double.Parse(nameProps[1]) * 1000;
                                    DataConvertService.CreateElement(oXmlBearing, "OffsetHorizontalMid", conditionDep.ToString());
                                }
                            }
                            else if (sv == 300)
                            {
                                // Code 300: vertical offset, scaled by 1000, handled the same way
                                // as code 31.
                                if (oXmlBearing != null)
                                {
                                    double conditionDep = double.Parse(nameProps[1]) * 1000;
                                    DataConvertService.CreateElement(oXmlBearing, "OffsetVerticalMid", conditionDep.ToString());
                                }
                            }
                            else if (sv == 302)
                            {
                                if (oXmlBearing != null)
                                {
                                    // Code 302: two structural stiffnesses, stored unscaled.
                                    double conditionDep = double.Parse(nameProps[1]);
                                    double conditionDep2 = double.Parse(nameProps[2]);
                                    DataConvertService.CreateElement(oXmlBearing, "StructuralStiffessVerticalAft", conditionDep.ToString());
                                    DataConvertService.CreateElement(oXmlBearing, "StructuralStiffessHorizontal", conditionDep2.ToString());
                                }
                            }
                            else if (sv == 309)
                            {
                                if (oXmlBearing != null)
                                {
                                    // Code 309: extension and clearance, scaled by 1000. The
                                    // Clearance stored here is added to the bearing's inner
                                    // diameter in the closing pass.
                                    double conditionDep = double.Parse(nameProps[1]) * 1000;
                                    double conditionDep2 = double.Parse(nameProps[2]) * 1000;
                                    DataConvertService.CreateElement(oXmlBearing, "Extension", conditionDep.ToString());
                                    DataConvertService.CreateElement(oXmlBearing, "Clearance", conditionDep2.ToString());
                                }
                            }
                            else if (sv == 312)
                            {
                                if (oXmlBearing != null)
                                {
                                    // Code 312: axial stiffness, stored unscaled.
                                    double conditionDep = double.Parse(nameProps[1]);
                                    DataConvertService.CreateElement(oXmlBearing, "AxialStiffnessOfThrustBearing", conditionDep.ToString());
                                }
                            }
                            else if (sv == 32)
                            {
                                if (oXmlBearing != null)
                                {
                                    // Code 32: horizontal thermal expansion per condition on the
                                    // current bearing, scaled by 1000, with conditions from index
                                    // 2 up to the second-to-last token.
                                    double conditionDep = double.Parse(nameProps[1]) * 1000;
                                    for (int k = 2; k < nameProps.Length - 1; ++k)
                                    {
                                        int tOpCondition = (int)double.Parse(nameProps[k]);
                                        // For an undefined condition the bearing variant still
                                        // returns an empty container, so the value is stored in a
                                        // container that has no condition index.
                                        XmlElement bearingPeriod = DataConvertService.GetBearingConditionalInputNode(oXmlBearing, tOpCondition);
                                        DataConvertService.CreateElement(bearingPeriod, "ThermalExpansionHorizontal", conditionDep.ToString());
                                        DataConvertService.AdjustConditionIndex(bearingPeriod, tOpCondition, CIs);
                                    }
                                }
                            }
                            else if (sv == 301)
                            {
                                if (oXmlBearing != null)
                                {
                                    // Code 301: the vertical counterpart of code 32, with the same
                                    // layout and handling.
                                    double conditionDep = double.Parse(nameProps[1]) * 1000;
                                    for (int k = 2; k < nameProps.Length - 1; ++k)
                                    {
                                        int tOpCondition = (int)double.Parse(nameProps[k]);
                                        XmlElement bearingPeriod = DataConvertService.GetBearingConditionalInputNode(oXmlBearing, tOpCondition);
                                        DataConvertService.CreateElement(bearingPeriod, "ThermalExpansionVertical", conditionDep.ToString());
                                        DataConvertService.AdjustConditionIndex(bearingPeriod, tOpCondition, CIs);
                                    }
                                }
                            }
                            else if (sv == 4)
                            {
                                // Code 4: flange, marked with xsi:type Flange. Tokens 1 to 3 are
                                // length, outer and inner diameter. It moves currentPosition but
                                // leaves bearingPosition and lastDiameter as they were.
                                double length = double.Parse(nameProps[1]) * 1000;
                                if (length > 0)
                                {
                                    double outerAft = double.Parse(nameProps[2]) * 1000;
                                    double inner = double.Parse(nameProps[3]) * 1000;
                                    if (nameProps.Length >= 5)
                                    {
                                        // With a fifth token, the inner diameter is the larger of
                                        // tokens 3 and 4. Example: "4 0.2 0.6 0.1 0.15" gives 150,
                                        // not 100.
                                        inner = inner > double.Parse(nameProps[4]) * 1000 ? inner : double.Parse(nameProps[4]) * 1000;
                                    }
                                    double index = currentPosition;
                                    double posit = currentPosition + length;
                                    Guid guid = Guid.NewGuid();
                                    currentPosition = currentPosition + length;
                                    xmlShaft = DataConvertService.CreateElement(xmlElements, "Shaft");
                                    xmlShaft.SetAttribute("xsi:type", "Flange");
                                    xmlShaft.SetAttribute("Index", nodeIndex);
                                    DataConvertService.CreateElement(xmlShaft, "Index", shaftIndex.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Description", sv0);
                                    DataConvertService.CreateElement(xmlShaft, "Type", "Flange");
                                    DataConvertService.CreateElement(xmlShaft, "Length", length.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterAft", outerAft.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterFwd", outerAft.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamInner", inner.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Position", index.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "PositionFwd", posit.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Oid", guid.ToString());
                                    shaftIndex++;
                                }
                            }
                            else if (sv == 40)
                            {
                                // Code 40: the same as code 2, including the move of
                                // bearingPosition, except that lastDiameter keeps its previous
                                // value.
                                double length = double.Parse(nameProps[1]) * 1000;
                                if (length > 0)
                                {
                                    double out_diameter = double.Parse(nameProps[2]) * 1000;
                                    double in_diameter = double.Parse(nameProps[3]) * 1000;

                                    double position = currentPosition;
                                    double posit1 = currentPosition + length;
                                    Guid guid = Guid.NewGuid();
                                    bearingPosition = currentPosition;
                                    currentPosition = currentPosition + length;
                                    xmlShaft = DataConvertService.CreateElement(xmlElements, "Shaft");
                                    xmlShaft.SetAttribute("Index", nodeIndex);
                                    DataConvertService.CreateElement(xmlShaft, "Index", shaftIndex.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Description", sv0);
                                    DataConvertService.CreateElement(xmlShaft, "Type", "Shaft");
                                    DataConvertService.CreateElement(xmlShaft, "Length", length.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterAft", out_diameter.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterFwd", out_diameter.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamInner", in_diameter.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Position", position.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "PositionFwd", posit1.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Oid", guid.ToString());
                                    shaftIndex++;
                                }
                            }
                            else if (sv == 5)
                            {
                                // Code 5: cone. Token 2 is the aft outer diameter, token 4 the
                                // forward one and token 3 the inner one. lastDiameter takes the
                                // forward value, so a joint that follows matches the cone's
                                // forward end.
                                double length = double.Parse(nameProps[1]) * 1000;
                                if (length > 0)
                                {
                                    double diaFwdAFT = double.Parse(nameProps[2]) * 1000;
                                    double diameter = double.Parse(nameProps[3]) * 1000;
                                    double diaAftFWD = double.Parse(nameProps[4]) * 1000;
                                    lastDiameter = diaAftFWD;
                                    double position = currentPosition;
                                    double posit1 = currentPosition + length;
                                    Guid guid = Guid.NewGuid();
                                    currentPosition = currentPosition + length;
                                    xmlShaft = DataConvertService.CreateElement(xmlElements, "Shaft");
                                    xmlShaft.SetAttribute("Index", nodeIndex);
                                    DataConvertService.CreateElement(xmlShaft, "Index", shaftIndex.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Description", sv0);
                                    DataConvertService.CreateElement(xmlShaft, "Type", "Cone");
                                    DataConvertService.CreateElement(xmlShaft, "Length", length.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterAft", diaFwdAFT.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterFwd", diaAftFWD.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamInner", diameter.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Position", position.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "PositionFwd", posit1.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Oid", guid.ToString());
                                    shaftIndex++;
                                }
                            }
                            else if (sv == 6)
                            {
                                // Code 6: joint of fixed length 135, with bending and shear
                                // stiffness from tokens 1 and 2. The 135 is added to
                                // currentPosition unscaled, and there is no length check.
                                double bendStiffness = double.Parse(nameProps[1]);
                                double shearStiffness = double.Parse(nameProps[2]);
                                double length = 135;
                                // Both outer diameters come from lastDiameter, which is 0 if no
                                // code 2 or 5 came earlier. The inner diameter is fixed at 0.
                                double diameterAft = lastDiameter;
                                double diameterFwd = lastDiameter;
                                double diameterInner = 0;
                                double position = currentPosition;
                                double posit1 = currentPosition + length;
                                Guid guid = Guid.NewGuid();
                                currentPosition = currentPosition + length;
                                xmlShaft = DataConvertService.CreateElement(xmlElements, "Shaft");
                                xmlShaft.SetAttribute("xsi:type", "Joint");
                                xmlShaft.SetAttribute("Index", nodeIndex);
                                // shaftIndex is not increased for joints, so the entry created
                                // next carries the same Index value as this joint.
                                DataConvertService.CreateElement(xmlShaft, "Index", shaftIndex.ToString());
                                DataConvertService.CreateElement(xmlShaft, "Description", sv0);
                                DataConvertService.CreateElement(xmlShaft, "Type", "Joint");
                                DataConvertService.CreateElement(xmlShaft, "Length", length.ToString());
                                DataConvertService.CreateElement(xmlShaft, "DiamOuterAft", diameterAft.ToString());
                                DataConvertService.CreateElement(xmlShaft, "DiamOuterFwd", diameterFwd.ToString());
                                DataConvertService.CreateElement(xmlShaft, "DiamInner", diameterInner.ToString());
                                DataConvertService.CreateElement(xmlShaft, "BendingStiffness", bendStiffness.ToString());
                                DataConvertService.CreateElement(xmlShaft, "ShearStiffness", shearStiffness.ToString());
                                DataConvertService.CreateElement(xmlShaft, "Position", position.ToString());
                                DataConvertService.CreateElement(xmlShaft, "PositionFwd", posit1.ToString());
                                DataConvertService.CreateElement(xmlShaft, "Oid", guid.ToString());
                            }
                            else if (sv == 41)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 41: marks the current shaft for gap sag, using the
                                    // condition rule in AddGapSagProperty.
                                    AddGapSagProperty(CIs, xmlShaft);                                    
                                }
                            }
                            else if (sv == 200)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 200: temporary support on the current shaft, with the
                                    // offset in token 1 scaled by 1000. It uses the same condition
                                    // choice as AddGapSagProperty.
                                    double conditionDep = double.Parse(nameProps[1]) * 1000;
                                    // result variable for setting operating condition index.
                                    XmlElement result;
                                    // A container already numbered CIs.Count is reused. Otherwise
                                    // condition 5's container is fetched or created, and below it
                                    // is renumbered to CIs.Count.
                                    if (DataConvertService.CheckIfConditionCixIsDefined(xmlShaft, CIs.Count))
                                    {
                                        result = DataConvertService.GetShaftConditionalInputNode(xmlShaft, CIs.Count);
                                    }
                                    else
                                    {
										// If condition 5 is not defined, this returns null, and
										// the two writes and the renumbering below do nothing.
										result = DataConvertService.GetShaftConditionalInputNode(xmlShaft, 5);
                                    }
									DataConvertService.CreateElement(result, "TemporarySupport", "true");
									DataConvertService.CreateElement(result, "TemporarySupportOffset", conditionDep.ToString());
									if ( null != result)
									{
										XmlNode tCIxNode = result.SelectSingleNode("OperatingConditionIndex");
										if ( null != tCIxNode )
										{
											// Example: conditions 1, 2, 3, 5 give a Count of 4. No
											// container carries 4 yet, so condition 5's container
											// is used and renumbered 4, which is its position in
											// CIs.
											tCIxNode.InnerText = CIs.Count.ToString();
										}
									}
								}
                            }
                            else if (sv == 202)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 202: sets Jack on condition 1's container only, once
                                    // for each occurrence of 1 in CIs. Without a condition 1,
                                    // nothing is written.
                                    foreach (int oCI in CIs)
                                    {
                                        if (oCI == 1)
                                        {
                                            DataConvertService.CreateElement(DataConvertService.GetShaftConditionalInputNode(xmlShaft, oCI), "Jack", "true");
                                        }
                                    }
                                    // Indicate that the shaft is a jack part.
                                    // Add a conditional input Jack in this element.

                                    // If has a operateing condition with index 1, set the Jack propertity in this with Condition.
                                }
                            }
                            else if (sv == 7)
                            {
                                // Code 7: shrink fit, marked with xsi:type ShrinkFit. It needs at
                                // least six tokens because token 5, the shift, is read. Tokens 2
                                // and 3 become AftLength and ForwardLength, token 4 the outer
                                // diameter, and the inner diameter is fixed at 0, all scaled by
                                // 1000.
                                double length = double.Parse(nameProps[1]) * 1000;
                                if (length > 0)
                                {
                                    double diaFwdAFT = double.Parse(nameProps[2]) * 1000;
                                    double diameter2 = double.Parse(nameProps[3]) * 1000;
                                    double shift11 = double.Parse(nameProps[5]) * 1000;
                                    double diame = double.Parse(nameProps[4]) * 1000;
                                    double position = currentPosition;
                                    double posit1 = currentPosition + length;
                                    Guid guid = Guid.NewGuid();
                                    // Like codes 2 and 40, this moves bearingPosition to the start
                                    // of the element, so a following bearing is measured from
                                    // here.
                                    bearingPosition = currentPosition;
                                    currentPosition = currentPosition + length;
                                    xmlShaft = DataConvertService.CreateElement(xmlElements, "Shaft");
                                    xmlShaft.SetAttribute("xsi:type", "ShrinkFit");
                                    xmlShaft.SetAttribute("Index", nodeIndex);
                                    DataConvertService.CreateElement(xmlShaft, "Index", shaftIndex.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Description", sv0);
                                    DataConvertService.CreateElement(xmlShaft, "Type", "ShrinkFit");
                                    DataConvertService.CreateElement(xmlShaft, "Length", length.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterAft", diame.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamOuterFwd", diame.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "DiamInner", "0");
                                    DataConvertService.CreateElement(xmlShaft, "Position", position.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "PositionFwd", posit1.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "AftLength", diaFwdAFT.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "ForwardLength", diameter2.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Shift", shift11.ToString());
                                    DataConvertService.CreateElement(xmlShaft, "Oid", guid.ToString());
                                    shaftIndex++;
                                    // A nonzero shift also marks gap sag, the same as a code-41
                                    // record placed after this element.
                                    if (Math.Abs(shift11) > 0)
                                    {
                                        AddGapSagProperty(CIs, xmlShaft);                                       
                                    }
                                }
                            }
                            else if (sv == 50)
                            {
                                if (xmlShaft != null)
                                {
                                    // Code 50: new MaterialProperties under the current shaft. A
                                    // second code-50 record on the same shaft adds a second block.
                                    xmlMaterialProperties = DataConvertService.CreateElement(xmlShaft, "MaterialProperties");
                                    double density = double.Parse(nameProps[1]);
                                    // Density must parse. The elastic modulus uses TryParse and
                                    // becomes 0 when unreadable, and the shear modulus is read
                                    // only when there are more than three tokens.
                                    double.TryParse(nameProps[2], out double elasticModulus);
                                    double shearModulus = 0;
                                    if (nameProps.Length > 3)
                                    {
                                        shearModulus = double.Parse(nameProps[3]);
                                    }
                                    DataConvertService.CreateElement(xmlMaterialProperties, "Density", density.ToString());
                                    DataConvertService.CreateElement(xmlMaterialProperties, "ElasticModulus", elasticModulus.ToString());
                                    DataConvertService.CreateElement(xmlMaterialProperties, "ShearModulus", shearModulus.ToString());
                                }
                            }
                            else if (sv == 51)
                            {
                                // Code 51: adds buoyancy flag 2 to the most recent
                                // MaterialProperties, which may belong to an earlier shaft, and
                                // raises the stored density by 1000. Example: 7850 becomes 8850.
                                if (xmlMaterialProperties != null)
                                {
                                    DataConvertService.CreateElement(xmlMaterialProperties, "Buoyancy", "2");
                                    string sDensity = XmlUtility.GetValueString(xmlMaterialProperties.SelectSingleNode("Density"), true);
                                    if (!string.IsNullOrEmpty(sDensity))
                                    {
                                        // The density text was written with ToString in the
                                        // current culture and is read back in the same culture, so
                                        // the round trip holds for any separator.
                                        double density = double.Parse(sDensity) + 1000;
                                        XmlNode xdensity = xmlMaterialProperties.SelectSingleNode("Density");
                                        if (xdensity != null)
                                        {
                                            xdensity.InnerText = density.ToString();
                                        }
                                    }
                                }
                            }
                            else if (sv == 52)
                            {
                                // Code 52: the same as code 51, with flag 3 and an addition of
                                // 850.
                                if (xmlMaterialProperties != null)
                                {
                                    DataConvertService.CreateElement(xmlMaterialProperties, "Buoyancy", "3");
                                    string sDensity = XmlUtility.GetValueString(xmlMaterialProperties.SelectSingleNode("Density"), true);
                                    if (!string.IsNullOrEmpty(sDensity))
                                    {
                                        double density = double.Parse(sDensity) + 850;
                                        XmlNode xdensity = xmlMaterialProperties.SelectSingleNode("Density");
                                        if (xdensity != null)
                                        {
                                            xdensity.InnerText = density.ToString();
                                        }
                                    }
                                }
                            }
                            else if (sv == 990)
                            {
                            }
                            else if (sv >= 1001)
                            {
                            }
                        }
                    }

                }

            }
            double oBearingPos = 0;

            #region Calculate DiamInner of Bearings
            // Closing pass over the bearings. The inner diameter is the outer diameter of the
            // segment containing the bearing's Position plus its Clearance when present, and the
            // outer diameter is 1.1 times that. Example: segment 300 and clearance 0.5 give 300.5
            // and 330.55.
            if (xmlBearings != null)
            {
                XmlNodeList bearingsList = xmlBearings.SelectNodes("Bearing");
                if (bearingsList != null)
                {
                    foreach (XmlElement bearingsElement in bearingsList)
                    {
                        XmlElement xmlPosition = (XmlElement)bearingsElement.SelectSingleNode("Position");
                        if (xmlPosition != null)
                        {
                            // These values were written in the current culture and are parsed in
                            // it, so this pass must run before the separators are turned into
                            // periods below.
                            double value = double.Parse(xmlPosition.InnerText);
                            if (oBearingPos < value)
                            {
                                oBearingPos = value;
                            }
                            // Only direct children of Elements are searched. With no containing
                            // segment the diameter is 0, so the bearing gets its clearance alone.
                            double diaInner = DataConvertService.GetShaftDiameterAtPosition(xmlElements.ChildNodes, value);
                            XmlElement xmlClearance = (XmlElement)bearingsElement.SelectSingleNode("Clearance");
                            if (xmlClearance != null)
                            {
                                diaInner += double.Parse(xmlClearance.InnerText);
                            }
                            double diam = diaInner;
                            double diameter = diam * 1.1;
                            // The bearing diameters are appended last, after all the data from the
                            // bearing's own records.
                            DataConvertService.CreateElement(bearingsElement, "DiamInner", diam.ToString());
                            DataConvertService.CreateElement(bearingsElement, "DiamOuter", diameter.ToString());
                        }
                    }
                }
            }
            #endregion

            if (xmlPropeller != null)
            {
                // The propeller is copied, not moved: a deep clone goes under the root, and the
                // original stays inside its shaft.
                XmlElement oPropeller = (XmlElement)xmlPropeller.CloneNode(true);
                if (root != null)
                {
                    root.AppendChild(oPropeller);
                }
            }

            // The document is turned into text and parsed again. These replacements rewrite Shaft
            // opening tags that were serialised with a bare type attribute so that they carry the
            // xsi prefix bound on the root. Setting InnerXml then parses them in that namespace.
            string strResult = doc.InnerXml.Replace("<Shaft type=\"Flange\"", "<Shaft xsi:type=\"Flange\"");
            strResult = strResult.Replace("<Shaft type=\"ShrinkFit\"", "<Shaft xsi:type=\"ShrinkFit\"");
            strResult = strResult.Replace("<Shaft type=\"Joint\"", "<Shaft xsi:type=\"Joint\"");
            // Turns the culture's decimal separator into a period throughout the text, so numbers
            // written by ToString are stored with a period. Where the separator already is a
            // period, this changes nothing; otherwise every occurrence anywhere in the text is
            // replaced.
            strResult = strResult.Replace(nf.NumberDecimalSeparator, ".");
            // InnerXml replaces the whole document content with the rewritten text. Text that is
            // not well formed throws XmlException here.
            doc.InnerXml = strResult;
            return doc;
        }

        /// <summary>
        /// Marks gap sag in a shaft's condition container. The condition number is
        /// lstCondition.Count: an existing container with that index is reused; otherwise condition
        /// 5's container is found or created. In both cases its OperatingConditionIndex is then set
        /// to Count. When condition 5 is undefined the result is null, and the shaft gains at most
        /// an empty conditionalInput.
        /// </summary>
        private static void AddGapSagProperty(List<int> lstCondition, XmlElement xmlShaft)
        {
            // result variable for setting operating condition index.
            XmlElement result;
            if (DataConvertService.CheckIfConditionCixIsDefined(xmlShaft, lstCondition.Count))
            {
                result = DataConvertService.GetShaftConditionalInputNode(xmlShaft, lstCondition.Count);
            }
            else
            {
                result = DataConvertService.GetShaftConditionalInputNode(xmlShaft,5);
            }
            // Written before the null check, which is harmless because CreateElement ignores a
            // null parent.
            DataConvertService.CreateElement(result, "GapSag", "true");
            if(null!=result)
            {                
                XmlNode tCIxNode = result.SelectSingleNode("OperatingConditionIndex");
                if(null!=tCIxNode)
                {                    
                    // Forces the index to Count even when the container was built for condition 5.
                    // Later lookups by 5 on this shaft then miss it unless Count is 5.
                    tCIxNode.InnerText = lstCondition.Count.ToString();
                }
            }
        }

        /// <summary>
        /// Get the Diameter of the Shaft element by the position.
        /// </summary>
        /// <param name="shafts">Child nodes of Shafts node.</param>
        /// <param name="dPos">Shaft position.</param>
        /// <returns>Diameter at this position.</returns>
        private static double GetShaftDiameterAtPosition(XmlNodeList shafts, double dPos)
        {
            // Linear scan in document order that returns the first segment whose half-open range
            // [Position, Position + Length) contains dPos. Example: segments 0 to 500 at 300 and
            // 500 to 700 at 350. dPos 500 lies in the second segment and gives 350.
            if (shafts != null)
            {
                foreach (XmlElement xmlShaft in shafts)
                {
                    XmlElement xmlPosition = (XmlElement)xmlShaft.SelectSingleNode("Position");
                    XmlElement xmlLength = (XmlElement)xmlShaft.SelectSingleNode("Length");
                    if (xmlPosition != null && xmlLength != null)
                    {
                        double sPos = double.Parse(xmlPosition.InnerText);
                        double sLen = double.Parse(xmlLength.InnerText);
                        // The upper bound is exclusive, so a bearing exactly at a joint between
                        // segments takes the diameter of the following segment.
                        if (dPos >= sPos && dPos < (sPos + sLen))
                        {
                            XmlElement xmlDiam = (XmlElement)xmlShaft.SelectSingleNode("DiamOuterAft");
                            if (xmlDiam != null)
                            {
                                // Only the aft diameter is used, so a cone reports its aft value
                                // anywhere along its length.
                                return double.Parse(xmlDiam.InnerText);
                            }
                        }
                    }
                }
            }
            // No segment contains the position, or the matching segment has no DiamOuterAft.
            return 0;
        }

        /// <summary>
        /// Converts the data in the old GEARFLDIST file into the new XML format
        /// </summary>
        /// <param name="src">Source file-GearLoadDist.</param>
        /// <returns>New gear facewidth file, in XML structure.</returns>
        public static XmlDocument ConvertGearFaceloadDistribution(XmlNode src)
        {
            // Converts only when the CalculationProgram text is exactly "Gear Faceload
            // Distribution". Otherwise, or when src is null, the method returns null.
            if (src != null && ((XmlElement)src.SelectSingleNode("Project/ProjectInfo/CalculationProgram")).InnerText == "Gear Faceload Distribution")
            {
                string projectname = "";
                XmlElement xmlProjectName = (XmlElement)src.SelectSingleNode("Project/ProjectInfo/ProjectName");
                // InnerXml is copied, not InnerText, so any child markup and escaped characters
                // inside the source element pass unchanged into the new wrapper tag.
                projectname = xmlProjectName != null ? xmlProjectName.InnerXml : "";
                projectname = "<ProjectName>" + projectname + "</ProjectName>";

                string projectreference = "";
                XmlElement xmlProjectReference = (XmlElement)src.SelectSingleNode("Project/ProjectInfo/ProjectReference");
                projectreference = xmlProjectReference != null ? xmlProjectReference.InnerXml : "";
                projectreference = "<ProjectReference>" + projectreference + "</ProjectReference>";

                string respperson = string.Empty;
                XmlElement xmlRespPerson = (XmlElement)src.SelectSingleNode("Project/ProjectInfo/RespPerson");
                respperson = xmlRespPerson != null ? xmlRespPerson.InnerXml : "";
                respperson = "<RespPerson>" + respperson + "</RespPerson>";

                string importdate = System.DateTime.Now.ToString();
                XmlElement xmlImportDate = (XmlElement)src.SelectSingleNode("Project/ProjectInfo/Date");
                // The current time is used only when the source has no Date element, formatted in
                // the current culture.
                importdate = xmlImportDate != null ? xmlImportDate.InnerXml : System.DateTime.Now.ToString();
                importdate = "<ImportDate>" + importdate + "</ImportDate>";

                string pgeneral = "";
                // Each section is taken as its inner XML string, or as an empty string when it is
                // absent. The renames below work on these strings, not on nodes.
                XmlElement xmlPGeneral = (XmlElement)src.SelectSingleNode("Project/GearData");
                if (xmlPGeneral != null)
                {
                    pgeneral = xmlPGeneral.InnerXml;
                }

                string pgear = "";
                XmlElement xmlPGear = (XmlElement)src.SelectSingleNode("Project/Geometry");
                if (xmlPGear != null)
                {
                    pgear = xmlPGear.InnerXml;
                }

                string pload = "";
                XmlElement xmlPLoad = (XmlElement)src.SelectSingleNode("Project/Load");
                if (xmlPLoad != null)
                {
                    pload = xmlPLoad.InnerXml;
                }

                string pproc = "";
                XmlElement xmlLead = (XmlElement)src.SelectSingleNode("Project/LeadModifications");
                if (xmlLead != null)
                {
                    pproc = xmlLead.InnerXml;
                }

                string psystem = "";
                XmlElement xmlMisalignment = (XmlElement)src.SelectSingleNode("Project/Misalignments");
                if (xmlMisalignment != null)
                {
                    psystem = xmlMisalignment.InnerXml;
                }

                string pref = "";
                XmlElement xmlRunningIn = (XmlElement)src.SelectSingleNode("Project/RunningInAmounts");
                if (xmlRunningIn != null)
                {
                    pref = xmlRunningIn.InnerXml;
                }

                // pinion and wheel geometry
                string re = pgear.Replace("<P_Elements>", "<Class Name=\"_PinionGeometry\">\r\n<Property Name=\"_NumberOfElements\">");
                // Tags are renamed by plain string replacement. Each pattern ends with '>', so
                // "<P_Elements>" cannot match inside a longer tag name. Patterns that include a
                // value, such as "<P_ConsideredMesh>3", rename the tag and translate the value in
                // one step. A value without a pattern keeps its old opening tag while its closing
                // tag is renamed anyway, and the final LoadXml rejects that mismatch.
                re = re.Replace("<P_ConsideredMesh>3", "<Property Name=\"_FirstMesh\">Third");
                re = re.Replace("<P_ConsideredMesh>5", "<Property Name=\"_FirstMesh\">Fifth");
                re = re.Replace("<P_SecondMesh>0", "<Property Name=\"_SecondMesh\">None");
                re = re.Replace("<P_SecondMesh>3", "<Property Name=\"_SecondMesh\">Third");
                re = re.Replace("<P_SecondMesh>5", "<Property Name=\"_SecondMesh\">Fifth");
                // Each value pattern needs its digit right after '>', so "<P_TorqueInputEnd>1"
                // cannot match -1.
                re = re.Replace("<P_TorqueInputEnd>-1", "<Property Name=\"_TIE\">Left");
                re = re.Replace("<P_TorqueInputEnd>1", "<Property Name=\"_TIE\">Right");
                re = re.Replace("<P_ManualBending1>0", "<Property Name=\"_ManualBend1\">False");
                re = re.Replace("<P_ManualBending1>1", "<Property Name=\"_ManualBend1\">True");
                re = re.Replace("<P_ManualBending2>0", "<Property Name=\"_ManualBend2\">False");
                re = re.Replace("<P_ManualBending2>1", "<Property Name=\"_ManualBend2\">True");
                // The seven numbered geometry groups become one Array of seven Class entries.
                // Group 1 opens the Array and the first Class, each Inner closing tag closes a
                // Class, and the closing tag of Inner7 also closes the Array and the
                // _PinionGeometry Class opened at P_Elements. The nesting balances only when all
                // seven groups are present.
                re = re.Replace("<P_Length1>", "<Array Name=\"_geometry\">\r\n<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<P_Outer1>", "<Property Name=\"_outer\">");
                re = re.Replace("<P_Inner1>", "<Property Name=\"_inner\">");
                re = re.Replace("<P_Length2>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<P_Outer2>", "<Property Name=\"_outer\">");
                re = re.Replace("<P_Inner2>", "<Property Name=\"_inner\">");
                re = re.Replace("<P_Length3>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<P_Outer3>", "<Property Name=\"_outer\">");
                re = re.Replace("<P_Inner3>", "<Property Name=\"_inner\">");
                re = re.Replace("<P_Length4>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<P_Outer4>", "<Property Name=\"_outer\">");
                re = re.Replace("<P_Inner4>", "<Property Name=\"_inner\">");
                re = re.Replace("<P_Length5>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<P_Outer5>", "<Property Name=\"_outer\">");
                re = re.Replace("<P_Inner5>", "<Property Name=\"_inner\">");
                re = re.Replace("<P_Length6>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<P_Outer6>", "<Property Name=\"_outer\">");
                re = re.Replace("<P_Inner6>", "<Property Name=\"_inner\">");
                re = re.Replace("<P_Length7>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<P_Outer7>", "<Property Name=\"_outer\">");
                re = re.Replace("<P_Inner7>", "<Property Name=\"_inner\">");
                // Closing tags become </Property> followed by a line break. The line breaks are
                // whitespace between elements and do not change the parsed structure.
                re = re.Replace("</P_Elements>", "</Property>\r\n");
                re = re.Replace("</P_ConsideredMesh>", "</Property>\r\n");
                re = re.Replace("</P_SecondMesh>", "</Property>\r\n");
                re = re.Replace("</P_TorqueInputEnd>", "</Property>\r\n");
                re = re.Replace("</P_ManualBending1>", "</Property>\r\n");
                re = re.Replace("</P_ManualBending2>", "</Property>\r\n");
                re = re.Replace("</P_Length1>", "</Property>\r\n");
                re = re.Replace("</P_Outer1>", "</Property>\r\n");
                re = re.Replace("</P_Inner1>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</P_Length2>", "</Property>\r\n");
                re = re.Replace("</P_Outer2>", "</Property>\r\n");
                re = re.Replace("</P_Inner2>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</P_Length3>", "</Property>\r\n");
                re = re.Replace("</P_Outer3>", "</Property>\r\n");
                re = re.Replace("</P_Inner3>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</P_Length4>", "</Property>\r\n");
                re = re.Replace("</P_Outer4>", "</Property>\r\n");
                re = re.Replace("</P_Inner4>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</P_Length5>", "</Property>\r\n");
                re = re.Replace("</P_Outer5>", "</Property>\r\n");
                re = re.Replace("</P_Inner5>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</P_Length6>", "</Property>\r\n");
                re = re.Replace("</P_Outer6>", "</Property>\r\n");
                re = re.Replace("</P_Inner6>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</P_Length7>", "</Property>\r\n");
                re = re.Replace("</P_Outer7>", "</Property>\r\n");
                // This closing sequence ends the pinion structure, so the wheel groups that follow
                // start outside it.
                re = re.Replace("</P_Inner7>", "</Property>\r\n</Class>\r\n</Array>\r\n</Class>\r\n");
                // Wheel geometry repeats the pinion mapping with W_ tags, inside a _WheelGeometry
                // Class.
                re = re.Replace("<W_Elements>", "<Class Name=\"_WheelGeometry\">\r\n<Property Name=\"_NumberOfElements\">");
                re = re.Replace("<W_ConsideredMesh>3", "<Property Name=\"_FirstMesh\">Third");
                re = re.Replace("<W_ConsideredMesh>5", "<Property Name=\"_FirstMesh\">Fifth");
                re = re.Replace("<W_SecondMesh>0", "<Property Name=\"_SecondMesh\">None");
                re = re.Replace("<W_SecondMesh>3", "<Property Name=\"_SecondMesh\">Third");
                re = re.Replace("<W_SecondMesh>5", "<Property Name=\"_SecondMesh\">Fifth");
                re = re.Replace("<W_TorqueInputEnd>-1", "<Property Name=\"_TIE\">Left");
                re = re.Replace("<W_TorqueInputEnd>1", "<Property Name=\"_TIE\">Right");
                re = re.Replace("<W_ManualBending1>0", "<Property Name=\"_ManualBend1\">False");
                re = re.Replace("<W_ManualBending1>1", "<Property Name=\"_ManualBend1\">True");
                re = re.Replace("<W_ManualBending2>0", "<Property Name=\"_ManualBend2\">False");
                re = re.Replace("<W_ManualBending2>1", "<Property Name=\"_ManualBend2\">True");
                re = re.Replace("<W_Length1>", "<Array Name=\"_geometry\">\r\n<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<W_Outer1>", "<Property Name=\"_outer\">");
                re = re.Replace("<W_Inner1>", "<Property Name=\"_inner\">");
                re = re.Replace("<W_Length2>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<W_Outer2>", "<Property Name=\"_outer\">");
                re = re.Replace("<W_Inner2>", "<Property Name=\"_inner\">");
                re = re.Replace("<W_Length3>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<W_Outer3>", "<Property Name=\"_outer\">");
                re = re.Replace("<W_Inner3>", "<Property Name=\"_inner\">");
                re = re.Replace("<W_Length4>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<W_Outer4>", "<Property Name=\"_outer\">");
                re = re.Replace("<W_Inner4>", "<Property Name=\"_inner\">");
                re = re.Replace("<W_Length5>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<W_Outer5>", "<Property Name=\"_outer\">");
                re = re.Replace("<W_Inner5>", "<Property Name=\"_inner\">");
                re = re.Replace("<W_Length6>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<W_Outer6>", "<Property Name=\"_outer\">");
                re = re.Replace("<W_Inner6>", "<Property Name=\"_inner\">");
                re = re.Replace("<W_Length7>", "<Class Name=\"_geometry\">\r\n<Property Name=\"_length\">");
                re = re.Replace("<W_Outer7>", "<Property Name=\"_outer\">");
                re = re.Replace("<W_Inner7>", "<Property Name=\"_inner\">");
                re = re.Replace("</W_Elements>", "</Property>\r\n");
                re = re.Replace("</W_ConsideredMesh>", "</Property>\r\n");
                re = re.Replace("</W_SecondMesh>", "</Property>\r\n");
                re = re.Replace("</W_TorqueInputEnd>", "</Property>\r\n");
                re = re.Replace("</W_ManualBending1>", "</Property>\r\n");
                re = re.Replace("</W_ManualBending2>", "</Property>\r\n");
                re = re.Replace("</W_Length1>", "</Property>\r\n");
                re = re.Replace("</W_Outer1>", "</Property>\r\n");
                re = re.Replace("</W_Inner1>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</W_Length2>", "</Property>\r\n");
                re = re.Replace("</W_Outer2>", "</Property>\r\n");
                re = re.Replace("</W_Inner2>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</W_Length3>", "</Property>\r\n");
                re = re.Replace("</W_Outer3>", "</Property>\r\n");
                re = re.Replace("</W_Inner3>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</W_Length4>", "</Property>\r\n");
                re = re.Replace("</W_Outer4>", "</Property>\r\n");
                re = re.Replace("</W_Inner4>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</W_Length5>", "</Property>\r\n");
                re = re.Replace("</W_Outer5>", "</Property>\r\n");
                re = re.Replace("</W_Inner5>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</W_Length6>", "</Property>\r\n");
                re = re.Replace("</W_Outer6>", "</Property>\r\n");
                re = re.Replace("</W_Inner6>", "</Property>\r\n</Class>\r\n");
                re = re.Replace("</W_Length7>", "</Property>\r\n");
                re = re.Replace("</W_Outer7>", "</Property>\r\n");
                re = re.Replace("</W_Inner7>", "</Property>\r\n</Class>\r\n</Array>\r\n</Class>\r\n");

                // gear data
                string tmp = pgeneral.Replace("<Module>", "<Module>");
                // Removes any GearData tags inside the section text, so the gear data properties
                // sit directly under the Data root.
                tmp = tmp.Replace("<GearData>", "");
                tmp = tmp.Replace("</GearData>", "");
                // "<Module>" cannot match "<ModuleP>" or "<ModuleW>" because the pattern ends with
                // '>', so the order of these three replacements does not matter.
                tmp = tmp.Replace("<Module>", "<Property Name=\"_CModule\">");
                tmp = tmp.Replace("<ModuleP>", "<Property Name=\"_SModuleP\">");
                tmp = tmp.Replace("<ModuleW>", "<Property Name=\"_SModuleW\">");
                tmp = tmp.Replace("<HelixAngle>", "<Property Name=\"_CHAngle\">");
                tmp = tmp.Replace("<HelixAngleP>", "<Property Name=\"_SHAngleP\">");
                tmp = tmp.Replace("<HelixAngleW>", "<Property Name=\"_SHAngleW\">");
                tmp = tmp.Replace("<ConsideredTeethP>", "<Property Name=\"_CTeeth1\">");
                tmp = tmp.Replace("<ConsideredTeethW>", "<Property Name=\"_CTeeth2\">");
                tmp = tmp.Replace("<SecondTeethP>", "<Property Name=\"_STeeth1P\">");
                tmp = tmp.Replace("<SecondTeethW>", "<Property Name=\"_STeeth1W\">");
                tmp = tmp.Replace("<ConsideredAddendumP>", "<Property Name=\"_CAddendum1\">");
                tmp = tmp.Replace("<ConsideredAddendumW>", "<Property Name=\"_CAddendum2\">");
                tmp = tmp.Replace("<SecondAddendumP>", "<Property Name=\"_SAddendum1P\">");
                tmp = tmp.Replace("<SecondAddendumW>", "<Property Name=\"_SAddendum1W\">");
                tmp = tmp.Replace("<ConsideredToolAddendumP>", "<Property Name=\"_FirstHA01\">");
                tmp = tmp.Replace("<ConsideredToolAddendumW>", "<Property Name=\"_FirstHA02\">");
                tmp = tmp.Replace("<SecondToolAddendumP>", "<Property Name=\"_SecondHA01\">");
                tmp = tmp.Replace("<SecondToolAddendumW>", "<Property Name=\"_SecondHA02\">");
                tmp = tmp.Replace("<MeanMeshStiffness>", "<Property Name=\"_CStiffness\">");
                tmp = tmp.Replace("<PressureAngle>", "<Property Name=\"_CPAngle\">");
                tmp = tmp.Replace("<PressureAngleP>", "<Property Name=\"_SPAngleP\">");
                tmp = tmp.Replace("<PressureAngleW>", "<Property Name=\"_SPAngleW\">");
                // Helix type has mappings for 0 and 1 only.
                tmp = tmp.Replace("<TypeOfHelix>0", "<Property Name=\"_CHelix\">Single");
                tmp = tmp.Replace("<TypeOfHelix>1", "<Property Name=\"_CHelix\">Double");
                // HelixDir 0 and 1 get names. The generic pattern that follows renames any
                // remaining HelixDir tag and keeps its value, so every HelixDir closes correctly.
                tmp = tmp.Replace("<HelixDir>0", "<Property Name=\"_HelixDir\">Right");
                tmp = tmp.Replace("<HelixDir>1", "<Property Name=\"_HelixDir\">Left");
                tmp = tmp.Replace("<HelixDir>", "<Property Name=\"_HelixDir\">");
                tmp = tmp.Replace("</Module>", "</Property>\r\n");
                tmp = tmp.Replace("</ModuleP>", "</Property>\r\n");
                tmp = tmp.Replace("</ModuleW>", "</Property>\r\n");
                tmp = tmp.Replace("</HelixAngle>", "</Property>\r\n");
                tmp = tmp.Replace("</HelixAngleP>", "</Property>\r\n");
                tmp = tmp.Replace("</HelixAngleW>", "</Property>\r\n");
                tmp = tmp.Replace("</ConsideredTeethP>", "</Property>\r\n");
                tmp = tmp.Replace("</ConsideredTeethW>", "</Property>\r\n");
                tmp = tmp.Replace("</SecondTeethP>", "</Property>\r\n");
                tmp = tmp.Replace("</SecondTeethW>", "</Property>\r\n");
                tmp = tmp.Replace("</ConsideredAddendumP>", "</Property>\r\n");
                tmp = tmp.Replace("</ConsideredAddendumW>", "</Property>\r\n");
                tmp = tmp.Replace("</SecondAddendumP>", "</Property>\r\n");
                tmp = tmp.Replace("</SecondAddendumW>", "</Property>\r\n");
                tmp = tmp.Replace("</ConsideredToolAddendumP>", "</Property>\r\n");
                tmp = tmp.Replace("</ConsideredToolAddendumW>", "</Property>\r\n");
                tmp = tmp.Replace("</SecondToolAddendumP>", "</Property>\r\n");
                tmp = tmp.Replace("</SecondToolAddendumW>", "</Property>\r\n");
                tmp = tmp.Replace("</MeanMeshStiffness>", "</Property>\r\n");
                tmp = tmp.Replace("</PressureAngle>", "</Property>\r\n");
                tmp = tmp.Replace("</PressureAngleP>", "</Property>\r\n");
                tmp = tmp.Replace("</PressureAngleW>", "</Property>\r\n");
                tmp = tmp.Replace("</TypeOfHelix>", "</Property>\r\n");
                tmp = tmp.Replace("</HelixDir>", "</Property>\r\n");

                // loads
                string tmp8 = pload.Replace("<CalcPartLoad1>0", "<Property Name=\"_UsePartLoad1\">False");
                // Two-state fields map 0 to False and 1 to True. The same scheme recurs for the
                // boolean fields below.
                tmp8 = tmp8.Replace("<CalcPartLoad1>1", "<Property Name=\"_UsePartLoad1\">True");
                tmp8 = tmp8.Replace("<CalcPartLoad2>0", "<Property Name=\"_UsePartLoad2\">False");
                tmp8 = tmp8.Replace("<CalcPartLoad2>1", "<Property Name=\"_UsePartLoad2\">True");
                tmp8 = tmp8.Replace("<PartLoad1>", "<Property Name=\"_PartLoad1\">");
                tmp8 = tmp8.Replace("<PartLoad2>", "<Property Name=\"_PartLoad2\">");
                // Force and multiplier values are copied as they are; only the tag names change.
                tmp8 = tmp8.Replace("<LoadConsidered>", "<Property Name=\"_CForce\">");
                tmp8 = tmp8.Replace("<LoadSecondP>", "<Property Name=\"_SPForce\">");
                tmp8 = tmp8.Replace("<LoadSecondW>", "<Property Name=\"_SWForce\">");
                tmp8 = tmp8.Replace("<AxialLoadConsidered>", "<Property Name=\"_CAForce\">");
                tmp8 = tmp8.Replace("<AxialLoadSecondP>", "<Property Name=\"_SPAForce\">");
                tmp8 = tmp8.Replace("<AxialLoadSecondW>", "<Property Name=\"_SWAForce\">");
                tmp8 = tmp8.Replace("<P_TorqueMultiplier>", "<Property Name=\"_PTorqueMult\">");
                tmp8 = tmp8.Replace("<P_BendingMultiplier>", "<Property Name=\"_PBendingMult\">");
                tmp8 = tmp8.Replace("<W_TorqueMultiplier>", "<Property Name=\"_WTorqueMult\">");
                tmp8 = tmp8.Replace("<W_BendingMultiplier>", "<Property Name=\"_WBendingMult\">");
                tmp8 = tmp8.Replace("<NoIteration>0", "<Property Name=\"_NoIteration\">False");
                tmp8 = tmp8.Replace("<NoIteration>1", "<Property Name=\"_NoIteration\">True");
                tmp8 = tmp8.Replace("<InitialK_Hb>", "<Property Name=\"_CKHb\">");
                tmp8 = tmp8.Replace("<InitialK_HbP>", "<Property Name=\"_KHbP\">");
                tmp8 = tmp8.Replace("<InitialK_HbW>", "<Property Name=\"_KHbW\">");
                tmp8 = tmp8.Replace("<PinionRotDir>0", "<Property Name=\"_RotDir\">Clockwise");
                tmp8 = tmp8.Replace("<PinionRotDir>1", "<Property Name=\"_RotDir\">CounterClockwise");
                // Driving member: 0 becomes Driving and 1 becomes Driven, for the considered mesh
                // and for each second-mesh side.
                tmp8 = tmp8.Replace("<CDrivingMember>0", "<Property Name=\"_CDrivingMember\">Driving");
                tmp8 = tmp8.Replace("<CDrivingMember>1", "<Property Name=\"_CDrivingMember\">Driven");
                tmp8 = tmp8.Replace("<SDrivingMemberP>0", "<Property Name=\"_SDrivingMemberP\">Driving");
                tmp8 = tmp8.Replace("<SDrivingMemberP>1", "<Property Name=\"_SDrivingMemberP\">Driven");
                tmp8 = tmp8.Replace("<SDrivingMemberW>0", "<Property Name=\"_SDrivingMemberW\">Driving");
                tmp8 = tmp8.Replace("<SDrivingMemberW>1", "<Property Name=\"_SDrivingMemberW\">Driven");
                tmp8 = tmp8.Replace("<SigmaP>", "<Property Name=\"_SigmaP\">");
                tmp8 = tmp8.Replace("<SigmaW>", "<Property Name=\"_SigmaW\">");
                tmp8 = tmp8.Replace("<ManualAForces>0", "<Property Name=\"_ManualAxialForces\">False");
                tmp8 = tmp8.Replace("<ManualAForces>1", "<Property Name=\"_ManualAxialForces\">True");
                tmp8 = tmp8.Replace("<ManualTForces>0", "<Property Name=\"_ManualTangentialForces\">False");
                tmp8 = tmp8.Replace("<ManualTForces>1", "<Property Name=\"_ManualTangentialForces\">True");
                tmp8 = tmp8.Replace("</CalcPartLoad1>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</CalcPartLoad2>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</PartLoad1>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</PartLoad2>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</LoadConsidered>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</LoadSecondP>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</LoadSecondW>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</AxialLoadConsidered>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</AxialLoadSecondP>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</AxialLoadSecondW>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</P_TorqueMultiplier>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</P_BendingMultiplier>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</W_TorqueMultiplier>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</W_BendingMultiplier>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</NoIteration>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</InitialK_Hb>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</InitialK_HbP>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</InitialK_HbW>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</PinionRotDir>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</CDrivingMember>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</SDrivingMemberP>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</SDrivingMemberW>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</SigmaP>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</SigmaW>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</ManualAForces>", "</Property>\r\n");
                tmp8 = tmp8.Replace("</ManualTForces>", "</Property>\r\n");

                // process1
                string tmp3 = pproc.Replace("<Crowning>0", "<Property Name=\"_Crowning\">False");
                // Lead modification flags map 0 to False and 1 to True, as elsewhere.
                tmp3 = tmp3.Replace("<Crowning>1", "<Property Name=\"_Crowning\">True");
                tmp3 = tmp3.Replace("<Curved>0", "<Property Name=\"_PCurved\">False");
                tmp3 = tmp3.Replace("<Curved>1", "<Property Name=\"_PCurved\">True");
                tmp3 = tmp3.Replace("<Linear>0", "<Property Name=\"_PLinear\">False");
                tmp3 = tmp3.Replace("<Linear>1", "<Property Name=\"_PLinear\">True");
                tmp3 = tmp3.Replace("<Correction>0", "<Property Name=\"_Correction\">False");
                tmp3 = tmp3.Replace("<Correction>1", "<Property Name=\"_Correction\">True");
                tmp3 = tmp3.Replace("<CrownLeft>", "<Property Name=\"_CrownLeft\">");
                tmp3 = tmp3.Replace("<CrownRight>", "<Property Name=\"_CrownRight\">");
                tmp3 = tmp3.Replace("<ExtentLeft>", "<Property Name=\"_PExtLeft\">");
                tmp3 = tmp3.Replace("<ExtentRight>", "<Property Name=\"_PExtRight\">");
                tmp3 = tmp3.Replace("<AmountLeft>", "<Property Name=\"_PAmountLeft\">");
                tmp3 = tmp3.Replace("<AmountRight>", "<Property Name=\"_PAmountRight\">");
                tmp3 = tmp3.Replace("<Amount>", "<Property Name=\"_CorrAmount\">");
                // Correction side: -1 becomes Left and 1 becomes Right. No pattern maps 0.
                tmp3 = tmp3.Replace("<Side>-1", "<Property Name=\"_CorrSide\">Left");
                tmp3 = tmp3.Replace("<Side>1", "<Property Name=\"_CorrSide\">Right");
                tmp3 = tmp3.Replace("</Crowning>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</Curved>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</Linear>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</Correction>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</CrownLeft>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</CrownRight>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</ExtentLeft>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</ExtentRight>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</AmountLeft>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</AmountRight>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</Amount>", "</Property>\r\n");
                tmp3 = tmp3.Replace("</Side>", "</Property>\r\n");

                // system1
                string tmp4 = psystem.Replace("<BearingDeflection>", "<Property Name=\"_MisDeflect\">");
                tmp4 = tmp4.Replace("<ManufacturingError>", "<Property Name=\"_MisManufact\">");
                // Direction values -1, 0 and 1 map to Negative, Unknown and Positive. Bearing
                // clearance direction uses the same table.
                tmp4 = tmp4.Replace("<ManufacturingErrorDirection>-1", "<Property Name=\"_MisManufactDir\">Negative");
                tmp4 = tmp4.Replace("<ManufacturingErrorDirection>0", "<Property Name=\"_MisManufactDir\">Unknown");
                tmp4 = tmp4.Replace("<ManufacturingErrorDirection>1", "<Property Name=\"_MisManufactDir\">Positive");
                tmp4 = tmp4.Replace("<BearingClearances>", "<Property Name=\"_MisClearances\">");
                tmp4 = tmp4.Replace("<BearingClearancesDirection>-1", "<Property Name=\"_MisClearancesDir\">Negative");
                tmp4 = tmp4.Replace("<BearingClearancesDirection>0", "<Property Name=\"_MisClearancesDir\">Unknown");
                tmp4 = tmp4.Replace("<BearingClearancesDirection>1", "<Property Name=\"_MisClearancesDir\">Positive");
                tmp4 = tmp4.Replace("</BearingDeflection>", "</Property>\r\n");
                tmp4 = tmp4.Replace("</ManufacturingError>", "</Property>\r\n");
                tmp4 = tmp4.Replace("</ManufacturingErrorDirection>", "</Property>\r\n");
                tmp4 = tmp4.Replace("</BearingClearances>", "</Property>\r\n");
                tmp4 = tmp4.Replace("</BearingClearancesDirection>", "</Property>\r\n");

                // misc
                string tmp6 = pref.Replace("<P_Type>0", "<Property Name=\"_PType\">SurfaceHardened");
                // Material type codes 0 to 2 map to names, for both pinion and wheel.
                tmp6 = tmp6.Replace("<P_Type>1", "<Property Name=\"_PType\">Alloyed");
                tmp6 = tmp6.Replace("<P_Type>2", "<Property Name=\"_PType\">Carbon");
                tmp6 = tmp6.Replace("<P_EnduranceLimit>", "<Property Name=\"_PELimit\">");
                tmp6 = tmp6.Replace("<P_LinearSpeed>", "<Property Name=\"_PLSpeed\">");
                tmp6 = tmp6.Replace("<W_Type>0", "<Property Name=\"_WType\">SurfaceHardened");
                tmp6 = tmp6.Replace("<W_Type>1", "<Property Name=\"_WType\">Alloyed");
                tmp6 = tmp6.Replace("<W_Type>2", "<Property Name=\"_WType\">Carbon");
                tmp6 = tmp6.Replace("<W_EnduranceLimit>", "<Property Name=\"_WELimit\">");
                tmp6 = tmp6.Replace("<W_LinearSpeed>", "<Property Name=\"_WLSpeed\">");
                tmp6 = tmp6.Replace("</P_Type>", "</Property>\r\n");
                tmp6 = tmp6.Replace("</P_EnduranceLimit>", "</Property>\r\n");
                tmp6 = tmp6.Replace("</P_LinearSpeed>", "</Property>\r\n");
                tmp6 = tmp6.Replace("</W_Type>", "</Property>\r\n");
                tmp6 = tmp6.Replace("</W_EnduranceLimit>", "</Property>\r\n");
                tmp6 = tmp6.Replace("</W_LinearSpeed>", "</Property>\r\n");

                // Joins the document text under one Data root: header fields, then gear data,
                // geometry, loads, lead modifications, misalignments and running-in amounts, in
                // that order. Unmapped but matching tags pass through as ordinary elements.
                string strResult = "<Data>\r\n" + projectname + projectreference + respperson + importdate +
                    tmp + re + tmp8 + tmp3 + tmp4 + tmp6 + "</Data>\r\n";

                XmlDocument doc = new XmlDocument();
                // LoadXml throws XmlException when any renamed opening or closing tag is left
                // without its counterpart.
                doc.LoadXml(strResult);
                return doc;
            }
            // Returned when src is null or the program check fails.
            return null;
        }

        /// <summary>
        /// 修改子元素。
        /// </summary>
        private static string GRFixExternal(XmlNode node)
        {
            // Converts one ExternalLoadN section into Property text. A missing section gives an
            // empty string, and that load case Class is then written without external properties.
            string strResult = "";
            XmlElement xmlResult = (XmlElement)node;
            if (xmlResult != null)
            {
                strResult = xmlResult.InnerXml;
            }
            // DerivedPnT expands one value into three flags. The replacement closes the first two
            // Property elements itself and leaves the third open for the closing-tag rewrite
            // below. Example: "<DerivedPnT>1</DerivedPnT>" gives _DerivePower False, _DeriveSpeed
            // True and _DeriveTorque False, while -1 gives all three False.
            strResult = strResult.Replace("<DerivedPnT>-1", "<Property Name=\"_DerivePower\">False</Property>\r\n<Property Name=\"_DeriveSpeed\">False</Property>\r\n<Property Name=\"_DeriveTorque\">False");
            strResult = strResult.Replace("<DerivedPnT>0", "<Property Name=\"_DerivePower\">True</Property>\r\n<Property Name=\"_DeriveSpeed\">False</Property>\r\n<Property Name=\"_DeriveTorque\">False");
            strResult = strResult.Replace("<DerivedPnT>1", "<Property Name=\"_DerivePower\">False</Property>\r\n<Property Name=\"_DeriveSpeed\">True</Property>\r\n<Property Name=\"_DeriveTorque\">False");
            strResult = strResult.Replace("<DerivedPnT>2", "<Property Name=\"_DerivePower\">False</Property>\r\n<Property Name=\"_DeriveSpeed\">False</Property>\r\n<Property Name=\"_DeriveTorque\">True");
            // Rated power, speed, torque and the factors are copied as values; only the tags are
            // renamed.
            strResult = strResult.Replace("<MaxNominalRatedPower>", "<Property Name=\"_MaxNomRatedPower\">");
            strResult = strResult.Replace("<NominalRatedSpeed>", "<Property Name=\"_NomRatedSpeed\">");
            strResult = strResult.Replace("<MaxNominalTorque>", "<Property Name=\"_MaxNomTorque\">");
            strResult = strResult.Replace("<ApplicationFactor>", "<Property Name=\"_K_A\">");
            strResult = strResult.Replace("<PeakApplicationFactor>", "<Property Name=\"_K_AP\">");
            // Peak torque duration 0 becomes No and 1 becomes Yes.
            strResult = strResult.Replace("<PeakTorqueDuration>0", "<Property Name=\"_PeakTorqueDuration\">No");
            strResult = strResult.Replace("<PeakTorqueDuration>1", "<Property Name=\"_PeakTorqueDuration\">Yes");
            strResult = strResult.Replace("<IceApplicationFactor>", "<Property Name=\"_K_Aice\">");
            strResult = strResult.Replace("<PinionLoadCycles>", "<Property Name=\"_PLoadCycles\">");
            // Load description codes 0 to 6 map to names in this fixed order. The wheel uses the
            // same table below.
            strResult = strResult.Replace("<PinionLoadDescription>0", "<Property Name=\"_PLoadDescription\">Unknown");
            strResult = strResult.Replace("<PinionLoadDescription>1", "<Property Name=\"_PLoadDescription\">Unidirectional");
            strResult = strResult.Replace("<PinionLoadDescription>2", "<Property Name=\"_PLoadDescription\">IdlerPlanetEqual");
            strResult = strResult.Replace("<PinionLoadDescription>3", "<Property Name=\"_PLoadDescription\">IdlerPlanetUnequal");
            strResult = strResult.Replace("<PinionLoadDescription>4", "<Property Name=\"_PLoadDescription\">FullLoad");
            strResult = strResult.Replace("<PinionLoadDescription>5", "<Property Name=\"_PLoadDescription\">OccasionalFullLoad");
            strResult = strResult.Replace("<PinionLoadDescription>6", "<Property Name=\"_PLoadDescription\">DirectInput");
            strResult = strResult.Replace("<PinionStressInfluenceFactorYM>", "<Property Name=\"_PStressInfluenceFactorYM\">");
            strResult = strResult.Replace("<PinionTangentialShrinkfitPrestress>", "<Property Name=\"_PTangShrinkfitPrestress\">");
            strResult = strResult.Replace("<WheelLoadCycles>", "<Property Name=\"_WLoadCycles\">");
            strResult = strResult.Replace("<WheelLoadDescription>0", "<Property Name=\"_WLoadDescription\">Unknown");
            strResult = strResult.Replace("<WheelLoadDescription>1", "<Property Name=\"_WLoadDescription\">Unidirectional");
            strResult = strResult.Replace("<WheelLoadDescription>2", "<Property Name=\"_WLoadDescription\">IdlerPlanetEqual");
            strResult = strResult.Replace("<WheelLoadDescription>3", "<Property Name=\"_WLoadDescription\">IdlerPlanetUnequal");
            strResult = strResult.Replace("<WheelLoadDescription>4", "<Property Name=\"_WLoadDescription\">FullLoad");
            strResult = strResult.Replace("<WheelLoadDescription>5", "<Property Name=\"_WLoadDescription\">OccasionalFullLoad");
            strResult = strResult.Replace("<WheelLoadDescription>6", "<Property Name=\"_WLoadDescription\">DirectInput");
            strResult = strResult.Replace("<WheelStressInfluenceFactorYM>", "<Property Name=\"_WStressInfluenceFactorYM\">");
            strResult = strResult.Replace("<WheelTangentialShrinkfitPrestress>", "<Property Name=\"_WTangShrinkfitPrestress\">");
            strResult = strResult.Replace("<PinionStressRatio>", "<Property Name=\"_PStressRatio\">");
            strResult = strResult.Replace("<PinionDirectionChanges>", "<Property Name=\"_PDirectionChanges\">");
            strResult = strResult.Replace("<WheelStressRatio>", "<Property Name=\"_WStressRatio\">");
            strResult = strResult.Replace("<WheelDirectionChanges>", "<Property Name=\"_WDirectionChanges\">");
            // The closing DerivedPnT tag closes the third, still-open flag Property.
            strResult = strResult.Replace("</DerivedPnT>", "</Property>\r\n");
            strResult = strResult.Replace("</MaxNominalRatedPower>", "</Property>\r\n");
            strResult = strResult.Replace("</NominalRatedSpeed>", "</Property>\r\n");
            strResult = strResult.Replace("</MaxNominalTorque>", "</Property>\r\n");
            strResult = strResult.Replace("</ApplicationFactor>", "</Property>\r\n");
            strResult = strResult.Replace("</PeakApplicationFactor>", "</Property>\r\n");
            strResult = strResult.Replace("</PeakTorqueDuration>", "</Property>\r\n");
            strResult = strResult.Replace("</IceApplicationFactor>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionLoadCycles>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionLoadDescription>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionStressInfluenceFactorYM>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionTangentialShrinkfitPrestress>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelLoadCycles>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelLoadDescription>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelStressInfluenceFactorYM>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelTangentialShrinkfitPrestress>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionStressRatio>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionDirectionChanges>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelStressRatio>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelDirectionChanges>", "</Property>\r\n");
            return strResult;
        }

        /// <summary>
        /// 修改子元素。
        /// </summary>
        private static string GRFixInternal(XmlNode node)
        {
            // Converts one InternalLoadN section. A missing section gives an empty string, as in
            // GRFixExternal.
            string strResult = "";
            XmlElement xmlResult = (XmlElement)node;
            if (xmlResult != null)
            {
                strResult = xmlResult.InnerXml;
            }
            strResult = strResult.Replace("<LoadSharingFactor>", "<Property Name=\"_K_gamma\">");
            strResult = strResult.Replace("<MaxSinglePairStiffness>", "<Property Name=\"_Cprim\">");
            // Here MeanMeshStiffness maps to _Cgamma, while the faceload converter maps the same
            // source tag to _CStiffness.
            strResult = strResult.Replace("<MeanMeshStiffness>", "<Property Name=\"_Cgamma\">");
            // Methods -1 and 0 both become Unknown, and 1 to 4 get names.
            strResult = strResult.Replace("<K_vMethod>-1", "<Property Name=\"_KvMethod\">Unknown");
            strResult = strResult.Replace("<K_vMethod>0", "<Property Name=\"_KvMethod\">Unknown");
            strResult = strResult.Replace("<K_vMethod>1", "<Property Name=\"_KvMethod\">Direct");
            strResult = strResult.Replace("<K_vMethod>2", "<Property Name=\"_KvMethod\">Simple");
            strResult = strResult.Replace("<K_vMethod>3", "<Property Name=\"_KvMethod\">General");
            strResult = strResult.Replace("<K_vMethod>4", "<Property Name=\"_KvMethod\">Input");
            strResult = strResult.Replace("<DynamicFactor>", "<Property Name=\"_DynamicFactor\">");
            strResult = strResult.Replace("<SimpleK_HbMin>", "<Property Name=\"_SimpleKHbMin\">");
            strResult = strResult.Replace("<SimpleK_HbMax>", "<Property Name=\"_SimpleKHbMax\">");
            strResult = strResult.Replace("<AdvancedK_Hb>", "<Property Name=\"_AdvancedKHb\">");
            // "<K_Hb>" needs '<' right before K, so it cannot match inside "<SimpleK_HbMin>" or
            // "<AdvancedK_Hb>", which have their own patterns.
            strResult = strResult.Replace("<K_Hb>", "<Property Name=\"_KHb\">");
            strResult = strResult.Replace("<K_Fb>", "<Property Name=\"_KFb\">");
            strResult = strResult.Replace("<K_Ha>", "<Property Name=\"_KHa\">");
            strResult = strResult.Replace("<K_Fa>", "<Property Name=\"_KFa\">");
            strResult = strResult.Replace("<KTestOpt>", "<Property Name=\"_KTestTag\">");
            strResult = strResult.Replace("<BevKFType>", "<Property Name=\"_BevKFType\">");
            strResult = strResult.Replace("<Beff>", "<Property Name=\"_Beff\">");
            strResult = strResult.Replace("<KTest>", "<Property Name=\"_KTest\">");
            // Gear-with-web codes -1, 0 and 1 map to Unknown, NoWeb and Web. Mesh and inertia data
            // for both gears use this table.
            strResult = strResult.Replace("<MeshGearWithWeb>-1", "<Property Name=\"_MeshGearWithWeb\">Unknown");
            strResult = strResult.Replace("<MeshGearWithWeb>0", "<Property Name=\"_MeshGearWithWeb\">NoWeb");
            strResult = strResult.Replace("<MeshGearWithWeb>1", "<Property Name=\"_MeshGearWithWeb\">Web");
            strResult = strResult.Replace("<PinionMeshInsideDiameter>", "<Property Name=\"_PMeshInsideDiameter\">");
            strResult = strResult.Replace("<PinionMeshRimDiameter>", "<Property Name=\"_PMeshRimDiameter\">");
            strResult = strResult.Replace("<PinionMeshWebThickness>", "<Property Name=\"_PMeshWebThickness\">");
            strResult = strResult.Replace("<PinionMeshRimThickness>", "<Property Name=\"_PMeshRimThickness\">");
            strResult = strResult.Replace("<WheelMeshInsideDiameter>", "<Property Name=\"_WMeshInsideDiameter\">");
            strResult = strResult.Replace("<WheelMeshRimDiameter>", "<Property Name=\"_WMeshRimDiameter\">");
            strResult = strResult.Replace("<WheelMeshWebThickness>", "<Property Name=\"_WMeshWebThickness\">");
            strResult = strResult.Replace("<WheelMeshRimThickness>", "<Property Name=\"_WMeshRimThickness\">");
            strResult = strResult.Replace("<CalculatedKv>", "<Property Name=\"_CalculatedKv\">");
            strResult = strResult.Replace("<PinionInertiaGearWithWeb>-1", "<Property Name=\"_PInertiaGearWithWeb\">Unknown");
            strResult = strResult.Replace("<PinionInertiaGearWithWeb>0", "<Property Name=\"_PInertiaGearWithWeb\">NoWeb");
            strResult = strResult.Replace("<PinionInertiaGearWithWeb>1", "<Property Name=\"_PInertiaGearWithWeb\">Web");
            strResult = strResult.Replace("<PinionInertiaInsideDiameter>", "<Property Name=\"_PInertiaInsideDiameter\">");
            strResult = strResult.Replace("<PinionInertiaWebThickness>", "<Property Name=\"_PInertiaWebThickness\">");
            strResult = strResult.Replace("<PinionInertiaRimDiameter>", "<Property Name=\"_PInertiaRimDiameter\">");
            strResult = strResult.Replace("<PinionInertiaRimThickness>", "<Property Name=\"_PInertiaRimThickness\">");
            strResult = strResult.Replace("<WheelInertiaGearWithWeb>-1", "<Property Name=\"_WInertiaGearWithWeb\">Unknown");
            strResult = strResult.Replace("<WheelInertiaGearWithWeb>0", "<Property Name=\"_WInertiaGearWithWeb\">NoWeb");
            strResult = strResult.Replace("<WheelInertiaGearWithWeb>1", "<Property Name=\"_WInertiaGearWithWeb\">Web");
            strResult = strResult.Replace("<WheelInertiaInsideDiameter>", "<Property Name=\"_WInertiaInsideDiameter\">");
            strResult = strResult.Replace("<WheelInertiaWebThickness>", "<Property Name=\"_WInertiaWebThickness\">");
            strResult = strResult.Replace("<WheelInertiaRimDiameter>", "<Property Name=\"_WInertiaRimDiameter\">");
            strResult = strResult.Replace("<WheelInertiaRimThickness>", "<Property Name=\"_WInertiaRimThickness\">");
            // Mass information: -1 and 0 both become Unknown, and 1 to 3 get names.
            strResult = strResult.Replace("<MassInformation>-1", "<Property Name=\"_InertiaMassInfo\">Unknown");
            strResult = strResult.Replace("<MassInformation>0", "<Property Name=\"_InertiaMassInfo\">Unknown");
            strResult = strResult.Replace("<MassInformation>1", "<Property Name=\"_InertiaMassInfo\">NoRigidlyConnectedMasses");
            strResult = strResult.Replace("<MassInformation>2", "<Property Name=\"_InertiaMassInfo\">RigidlyConnectedMasses");
            strResult = strResult.Replace("<MassInformation>3", "<Property Name=\"_InertiaMassInfo\">DirectInput");
            strResult = strResult.Replace("<PinionMassOuterDiameter>", "<Property Name=\"_PMassOuterDiameter\">");
            strResult = strResult.Replace("<PinionMassInnerDiameter>", "<Property Name=\"_PMassInnerDiameter\">");
            strResult = strResult.Replace("<PinionMassWidth>", "<Property Name=\"_PMassWidth\">");
            strResult = strResult.Replace("<PinionMassInertia>", "<Property Name=\"_PMassInertia\">");
            strResult = strResult.Replace("<PinionApproximatedMassInertia>", "<Property Name=\"_PMassApproxInertia\">");
            strResult = strResult.Replace("<WheelMassOuterDiameter>", "<Property Name=\"_WMassOuterDiameter\">");
            strResult = strResult.Replace("<WheelMassInnerDiameter>", "<Property Name=\"_WMassInnerDiameter\">");
            strResult = strResult.Replace("<WheelMassWidth>", "<Property Name=\"_WMassWidth\">");
            strResult = strResult.Replace("<WheelMassInertia>", "<Property Name=\"_WMassInertia\">");
            strResult = strResult.Replace("<WheelApproximatedMassInertia>", "<Property Name=\"_WMassApproxInertia\">");
            strResult = strResult.Replace("<FirstOrderCriticalSpeed>", "<Property Name=\"_1stOrderCS\">");
            strResult = strResult.Replace("<SecondOrderCriticalSpeed>", "<Property Name=\"_2ndOrderCS\">");
            strResult = strResult.Replace("<ThirdOrderCriticalSpeed>", "<Property Name=\"_3rdOrderCS\">");
            // Every opening pattern above has a matching closing rewrite here, so any value that
            // has a mapping leaves balanced Property tags.
            strResult = strResult.Replace("</LoadSharingFactor>", "</Property>\r\n");
            strResult = strResult.Replace("</MaxSinglePairStiffness>", "</Property>\r\n");
            strResult = strResult.Replace("</MeanMeshStiffness>", "</Property>\r\n");
            strResult = strResult.Replace("</K_vMethod>", "</Property>\r\n");
            strResult = strResult.Replace("</DynamicFactor>", "</Property>\r\n");
            strResult = strResult.Replace("</SimpleK_HbMin>", "</Property>\r\n");
            strResult = strResult.Replace("</SimpleK_HbMax>", "</Property>\r\n");
            strResult = strResult.Replace("</AdvancedK_Hb>", "</Property>\r\n");
            strResult = strResult.Replace("</K_Hb>", "</Property>\r\n");
            strResult = strResult.Replace("</K_Fb>", "</Property>\r\n");
            strResult = strResult.Replace("</K_Ha>", "</Property>\r\n");
            strResult = strResult.Replace("</K_Fa>", "</Property>\r\n");
            strResult = strResult.Replace("</KTestOpt>", "</Property>\r\n");
            strResult = strResult.Replace("</BevKFType>", "</Property>\r\n");
            strResult = strResult.Replace("</Beff>", "</Property>\r\n");
            strResult = strResult.Replace("</KTest>", "</Property>\r\n");
            strResult = strResult.Replace("</MeshGearWithWeb>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionMeshInsideDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionMeshRimDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionMeshWebThickness>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionMeshRimThickness>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelMeshInsideDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelMeshRimDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelMeshWebThickness>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelMeshRimThickness>", "</Property>\r\n");
            strResult = strResult.Replace("</CalculatedKv>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionInertiaGearWithWeb>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionInertiaInsideDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionInertiaWebThickness>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionInertiaRimDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionInertiaRimThickness>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelInertiaGearWithWeb>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelInertiaInsideDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelInertiaWebThickness>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelInertiaRimDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelInertiaRimThickness>", "</Property>\r\n");
            strResult = strResult.Replace("</MassInformation>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionMassOuterDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionMassInnerDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionMassWidth>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionMassInertia>", "</Property>\r\n");
            strResult = strResult.Replace("</PinionApproximatedMassInertia>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelMassOuterDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelMassInnerDiameter>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelMassWidth>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelMassInertia>", "</Property>\r\n");
            strResult = strResult.Replace("</WheelApproximatedMassInertia>", "</Property>\r\n");
            strResult = strResult.Replace("</FirstOrderCriticalSpeed>", "</Property>\r\n");
            strResult = strResult.Replace("</SecondOrderCriticalSpeed>", "</Property>\r\n");
            strResult = strResult.Replace("</ThirdOrderCriticalSpeed>", "</Property>\r\n");
            return strResult;
        }

        /// <summary>
        /// Converts a gear rating project when the CalculationProgram reads "Gear Rating" or "Gear
        /// rating". Sections are read as inner XML, renamed by string replacement and joined into
        /// one Data document holding five load case classes.
        /// </summary>
        public static XmlDocument ConvertGearRating(XmlNode src)
        {
            if (src != null)
            {
                XmlElement xmlCalcProg = (XmlElement)src.SelectSingleNode("Project/ProjectInfo/CalculationProgram");
                if (xmlCalcProg.InnerText == "Gear Rating" || xmlCalcProg.InnerText == "Gear rating")
                {
                    string projectname = "";
                    XmlElement xmlProjectName = (XmlElement)src.SelectSingleNode("Project/ProjectInfo/ProjectName");
                    projectname = xmlProjectName != null ? xmlProjectName.InnerXml : "";
                    // Header fields are rebuilt in the same way as in the faceload converter,
                    // copying inner XML into new wrapper tags.
                    projectname = "<ProjectName>" + projectname + "</ProjectName>";

                    string projectreference = "";
                    XmlElement xmlProjectReference = (XmlElement)src.SelectSingleNode("Project/ProjectInfo/ProjectReference");
                    projectreference = xmlProjectReference != null ? xmlProjectReference.InnerXml : "";
                    projectreference = "<ProjectReference>" + projectreference + "</ProjectReference>";

                    string respperson = string.Empty;
                    XmlElement xmlRespPerson = (XmlElement)src.SelectSingleNode("Project/ProjectInfo/RespPerson");
                    respperson = xmlRespPerson != null ? xmlRespPerson.InnerXml : "";
                    respperson = "<RespPerson>" + respperson + "</RespPerson>";

                    string importdate = System.DateTime.Now.ToString();
                    XmlElement xmlImportDate = (XmlElement)src.SelectSingleNode("Project/ProjectInfo/Date");
                    // The current time is used only when the source has no Date element.
                    importdate = xmlImportDate != null ? xmlImportDate.InnerXml : System.DateTime.Now.ToString();
                    importdate = "<ImportDate>" + importdate + "</ImportDate>";

                    // Project/General
                    string pgeneral = "";
                    // A missing section contributes an empty string, so its properties are simply
                    // absent from the result.
                    XmlElement xmlPGeneral = (XmlElement)src.SelectSingleNode("Project/General");
                    if (xmlPGeneral != null)
                    {
                        pgeneral = xmlPGeneral.InnerXml;
                    }

                    // Project/Geometry
                    string pgear = "";
                    XmlElement xmlPGear = (XmlElement)src.SelectSingleNode("Project/Geometry");
                    if (xmlPGear != null)
                    {
                        pgear = xmlPGear.InnerXml;
                    }

                    // Project/Geometry - related
                    string pgearrelated = "";
                    XmlElement xmlPGearRelated = (XmlElement)src.SelectSingleNode("Project/GeometryRelated");
                    if (xmlPGearRelated != null)
                    {
                        pgearrelated = xmlPGearRelated.InnerXml;
                    }

                    // Project/Tool
                    string pproc = "";
                    XmlElement xmlPProc = (XmlElement)src.SelectSingleNode("Project/Tool");
                    if (xmlPProc != null)
                    {
                        pproc = xmlPProc.InnerXml;
                    }

                    // Project/Material
                    string pmatl = "";
                    XmlElement xmlPMatl = (XmlElement)src.SelectSingleNode("Project/Material");
                    if (xmlPMatl != null)
                    {
                        pmatl = xmlPMatl.InnerXml;
                    }

                    // Project/ExtLds
                    string pext1 = GRFixExternal(src.SelectSingleNode("Project/ExternalLoad1"));
                    // Load cases 1 to 5 are fixed. For each N, the ExternalLoadN and InternalLoadN
                    // sections are converted separately and later placed together in Class
                    // _loadcaseN.
                    string pext2 = GRFixExternal(src.SelectSingleNode("Project/ExternalLoad2"));
                    string pext3 = GRFixExternal(src.SelectSingleNode("Project/ExternalLoad3"));
                    string pext4 = GRFixExternal(src.SelectSingleNode("Project/ExternalLoad4"));
                    string pext5 = GRFixExternal(src.SelectSingleNode("Project/ExternalLoad5"));

                    // Project/IntLds
                    string pint1 = GRFixInternal(src.SelectSingleNode("Project/InternalLoad1"));
                    string pint2 = GRFixInternal(src.SelectSingleNode("Project/InternalLoad2"));
                    string pint3 = GRFixInternal(src.SelectSingleNode("Project/InternalLoad3"));
                    string pint4 = GRFixInternal(src.SelectSingleNode("Project/InternalLoad4"));
                    string pint5 = GRFixInternal(src.SelectSingleNode("Project/InternalLoad5"));

                    // Project/Lubrication
                    string psystem = "";
                    XmlElement xmlPSystem = (XmlElement)src.SelectSingleNode("Project/LubricationData");
                    if (xmlPSystem != null)
                    {
                        psystem = xmlPSystem.InnerXml;
                    }

                    // general
                    string re = pgeneral.Replace("<GearType>1", "<Property Name=\"_geartype\">Cylindrical");
                    // Gear type codes 1 to 6 map to names. Calculation type 1 and 2 and safety
                    // factor type 1 to 3 are handled the same way below.
                    re = re.Replace("<GearType>2", "<Property Name=\"_geartype\">CylindricalInternal");
                    re = re.Replace("<GearType>3", "<Property Name=\"_geartype\">CylindricalDouble");
                    re = re.Replace("<GearType>4", "<Property Name=\"_geartype\">Gleason");
                    re = re.Replace("<GearType>5", "<Property Name=\"_geartype\">KlingelnbergPalloid");
                    re = re.Replace("<GearType>6", "<Property Name=\"_geartype\">KlingelnbergZycloPalloid");
                    re = re.Replace("<CalcType>1", "<Property Name=\"_calctype\">Simplified");
                    re = re.Replace("<CalcType>2", "<Property Name=\"_calctype\">General");
                    re = re.Replace("<LoadCases>", "<Property Name=\"_loadcases\">");
                    re = re.Replace("<SafetyFactorType>1", "<Property Name=\"_safetyfactortype\">Custom");
                    re = re.Replace("<SafetyFactorType>2", "<Property Name=\"_safetyfactortype\">MainPropulsion");
                    re = re.Replace("<SafetyFactorType>3", "<Property Name=\"_safetyfactortype\">Auxiliary");
                    // The three safety factor values are copied as they are under short property
                    // names.
                    re = re.Replace("<S_F>", "<Property Name=\"_finp\">");
                    re = re.Replace("<S_H>", "<Property Name=\"_hinp\">");
                    re = re.Replace("<S_S>", "<Property Name=\"_sinp\">");
                    re = re.Replace("</GearType>", "</Property>\r\n");
                    re = re.Replace("</CalcType>", "</Property>\r\n");
                    re = re.Replace("</LoadCases>", "</Property>\r\n");
                    re = re.Replace("</SafetyFactorType>", "</Property>\r\n");
                    re = re.Replace("</S_F>", "</Property>\r\n");
                    re = re.Replace("</S_H>", "</Property>\r\n");
                    re = re.Replace("</S_S>", "</Property>\r\n");

                    // gear
                    string re3 = pgear.Replace("<PinionTeeth>", "<Property Name=\"_z1\">");
                    re3 = re3.Replace("<PinionTipAddendum>", "<Property Name=\"_ptdainput\">");
                    re3 = re3.Replace("<PinionTipConeAngle>", "<Property Name=\"_TipConeAngle1\">");
                    re3 = re3.Replace("<PinionPitchConeAngle>", "<Property Name=\"_PitchConeAngle1\">");
                    re3 = re3.Replace("<PinionWidth>", "<Property Name=\"_b_width1\">");
                    re3 = re3.Replace("<PinionTipDiameter>", "<Property Name=\"_d_a1\">");
                    re3 = re3.Replace("<PinionAddendum>", "<Property Name=\"_h_a1\">");
                    re3 = re3.Replace("<PinionModCoeff>", "<Property Name=\"_x1\">");
                    re3 = re3.Replace("<PinionToothThicknessModFactor>", "<Property Name=\"_ToothThicknessModFactor1\">");
                    re3 = re3.Replace("<WheelTeeth>", "<Property Name=\"_z2\">");
                    re3 = re3.Replace("<WheelTipAddendum>", "<Property Name=\"_wtdainput\">");
                    re3 = re3.Replace("<WheelTipConeAngle>", "<Property Name=\"_TipConeAngle2\">");
                    re3 = re3.Replace("<WheelPitchConeAngle>", "<Property Name=\"_PitchConeAngle2\">");
                    re3 = re3.Replace("<WheelWidth>", "<Property Name=\"_b_width2\">");
                    re3 = re3.Replace("<WheelTipDiameter>", "<Property Name=\"_d_a2\">");
                    re3 = re3.Replace("<WheelAddendum>", "<Property Name=\"_h_a2\">");
                    re3 = re3.Replace("<WheelModCoeff>", "<Property Name=\"_x2\">");
                    re3 = re3.Replace("<WheelToothThicknessModFactor>", "<Property Name=\"_ToothThicknessModFactor2\">");
                    re3 = re3.Replace("<Ratio>", "<Property Name=\"_u\">");
                    // The same Module source tag maps to _m_n in this converter.
                    re3 = re3.Replace("<Module>", "<Property Name=\"_m_n\">");
                    re3 = re3.Replace("<PressureAngle>", "<Property Name=\"_pressureangle\">");
                    re3 = re3.Replace("<HelixAngle>", "<Property Name=\"_helixangle\">");
                    // Transverse module maps to a property named _tOuterEnd. The names are kept as
                    // the target format expects.
                    re3 = re3.Replace("<TransverseModule>", "<Property Name=\"_tOuterEnd\">");
                    re3 = re3.Replace("<IntersectAngle>", "<Property Name=\"_intersectangle\">");
                    re3 = re3.Replace("<AngleMod>", "<Property Name=\"_AngleMod\">");
                    re3 = re3.Replace("<CentreDistance>", "<Property Name=\"_a\">");
                    re3 = re3.Replace("<CommonWidth>", "<Property Name=\"_b\">");
                    re3 = re3.Replace("</PinionTeeth>", "</Property>\r\n");
                    re3 = re3.Replace("</PinionTipAddendum>", "</Property>\r\n");
                    re3 = re3.Replace("</PinionTipConeAngle>", "</Property>\r\n");
                    re3 = re3.Replace("</PinionPitchConeAngle>", "</Property>\r\n");
                    re3 = re3.Replace("</PinionWidth>", "</Property>\r\n");
                    re3 = re3.Replace("</PinionTipDiameter>", "</Property>\r\n");
                    re3 = re3.Replace("</PinionAddendum>", "</Property>\r\n");
                    re3 = re3.Replace("</PinionModCoeff>", "</Property>\r\n");
                    re3 = re3.Replace("</PinionToothThicknessModFactor>", "</Property>\r\n");
                    re3 = re3.Replace("</WheelTeeth>", "</Property>\r\n");
                    re3 = re3.Replace("</WheelTipAddendum>", "</Property>\r\n");
                    re3 = re3.Replace("</WheelTipConeAngle>", "</Property>\r\n");
                    re3 = re3.Replace("</WheelPitchConeAngle>", "</Property>\r\n");
                    re3 = re3.Replace("</WheelWidth>", "</Property>\r\n");
                    re3 = re3.Replace("</WheelTipDiameter>", "</Property>\r\n");
                    re3 = re3.Replace("</WheelAddendum>", "</Property>\r\n");
                    re3 = re3.Replace("</WheelModCoeff>", "</Property>\r\n");
                    re3 = re3.Replace("</WheelToothThicknessModFactor>", "</Property>\r\n");
                    re3 = re3.Replace("</Ratio>", "</Property>\r\n");
                    re3 = re3.Replace("</Module>", "</Property>\r\n");
                    re3 = re3.Replace("</PressureAngle>", "</Property>\r\n");
                    re3 = re3.Replace("</HelixAngle>", "</Property>\r\n");
                    re3 = re3.Replace("</TransverseModule>", "</Property>\r\n");
                    re3 = re3.Replace("</IntersectAngle>", "</Property>\r\n");
                    re3 = re3.Replace("</AngleMod>", "</Property>\r\n");
                    re3 = re3.Replace("</CentreDistance>", "</Property>\r\n");
                    re3 = re3.Replace("</CommonWidth>", "</Property>\r\n");

                    // related
                    string re4 = pgearrelated.Replace("<PinionQualityClass>", "<Property Name=\"_qualityclass1\">");
                    re4 = re4.Replace("<PinionFilletPeak>", "<Property Name=\"_Ry_fil1\">");
                    re4 = re4.Replace("<PinionFlankPeak>", "<Property Name=\"_Rz_fla1\">");
                    re4 = re4.Replace("<PinionPitchTolerance>", "<Property Name=\"_f_pt1\">");
                    re4 = re4.Replace("<PinionProfileTolerance>", "<Property Name=\"_F_alfa1\">");
                    re4 = re4.Replace("<PinionRootRelief>", "<Property Name=\"_C_f1\">");
                    re4 = re4.Replace("<PinionTipRelief>", "<Property Name=\"_C_a1\">");
                    re4 = re4.Replace("<PinionEquivTipRelief>", "<Property Name=\"_C_aeq1\">");
                    re4 = re4.Replace("<WheelQualityClass>", "<Property Name=\"_qualityclass2\">");
                    re4 = re4.Replace("<WheelFilletPeak>", "<Property Name=\"_Ry_fil2\">");
                    re4 = re4.Replace("<WheelFlankPeak>", "<Property Name=\"_Rz_fla2\">");
                    re4 = re4.Replace("<WheelPitchTolerance>", "<Property Name=\"_f_pt2\">");
                    re4 = re4.Replace("<WheelProfileTolerance>", "<Property Name=\"_F_alfa2\">");
                    re4 = re4.Replace("<WheelRootRelief>", "<Property Name=\"_C_f2\">");
                    re4 = re4.Replace("<WheelTipRelief>", "<Property Name=\"_C_a2\">");
                    re4 = re4.Replace("<WheelEquivTipRelief>", "<Property Name=\"_C_aeq2\">");
                    // Default gear-with-web codes -1, 0 and 1 map to Unknown, NoWeb and Web, for
                    // the pinion here and the wheel below.
                    re4 = re4.Replace("<DefaultGearWithWebP>-1", "<Property Name=\"_DefaultGearWithWeb1\">Unknown");
                    re4 = re4.Replace("<DefaultGearWithWebP>0", "<Property Name=\"_DefaultGearWithWeb1\">NoWeb");
                    re4 = re4.Replace("<DefaultGearWithWebP>1", "<Property Name=\"_DefaultGearWithWeb1\">Web");
                    re4 = re4.Replace("<DefaultInsideDiameterP>", "<Property Name=\"_DefaultInsideDia1\">");
                    re4 = re4.Replace("<DefaultWebThicknessP>", "<Property Name=\"_DefaultWebThick1\">");
                    re4 = re4.Replace("<DefaultRimDiameterP>", "<Property Name=\"_DefaultRimDia1\">");
                    re4 = re4.Replace("<DefaultRimThicknessP>", "<Property Name=\"_DefaultRimThick1\">");
                    re4 = re4.Replace("<DefaultGearWithWebW>-1", "<Property Name=\"_DefaultGearWithWeb2\">Unknown");
                    re4 = re4.Replace("<DefaultGearWithWebW>0", "<Property Name=\"_DefaultGearWithWeb2\">NoWeb");
                    re4 = re4.Replace("<DefaultGearWithWebW>1", "<Property Name=\"_DefaultGearWithWeb2\">Web");
                    re4 = re4.Replace("<DefaultInsideDiameterW>", "<Property Name=\"_DefaultInsideDia2\">");
                    re4 = re4.Replace("<DefaultWebThicknessW>", "<Property Name=\"_DefaultWebThick2\">");
                    re4 = re4.Replace("<DefaultRimDiameterW>", "<Property Name=\"_DefaultRimDia2\">");
                    re4 = re4.Replace("<DefaultRimThicknessW>", "<Property Name=\"_DefaultRimThick2\">");
                    re4 = re4.Replace("<PinionHoopStress>", "<Property Name=\"_SigPreStress1\">");
                    re4 = re4.Replace("<WheelHoopStress>", "<Property Name=\"_SigPreStress2\">");
                    re4 = re4.Replace("</PinionQualityClass>", "</Property>\r\n");
                    re4 = re4.Replace("</PinionFilletPeak>", "</Property>\r\n");
                    re4 = re4.Replace("</PinionFlankPeak>", "</Property>\r\n");
                    re4 = re4.Replace("</PinionPitchTolerance>", "</Property>\r\n");
                    re4 = re4.Replace("</PinionProfileTolerance>", "</Property>\r\n");
                    re4 = re4.Replace("</PinionRootRelief>", "</Property>\r\n");
                    re4 = re4.Replace("</PinionTipRelief>", "</Property>\r\n");
                    re4 = re4.Replace("</PinionEquivTipRelief>", "</Property>\r\n");
                    re4 = re4.Replace("</WheelQualityClass>", "</Property>\r\n");
                    re4 = re4.Replace("</WheelFilletPeak>", "</Property>\r\n");
                    re4 = re4.Replace("</WheelFlankPeak>", "</Property>\r\n");
                    re4 = re4.Replace("</WheelPitchTolerance>", "</Property>\r\n");
                    re4 = re4.Replace("</WheelProfileTolerance>", "</Property>\r\n");
                    re4 = re4.Replace("</WheelRootRelief>", "</Property>\r\n");
                    re4 = re4.Replace("</WheelTipRelief>", "</Property>\r\n");
                    re4 = re4.Replace("</WheelEquivTipRelief>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultGearWithWebP>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultInsideDiameterP>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultWebThicknessP>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultRimDiameterP>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultRimThicknessP>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultGearWithWebW>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultInsideDiameterW>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultWebThicknessW>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultRimDiameterW>", "</Property>\r\n");
                    re4 = re4.Replace("</DefaultRimThicknessW>", "</Property>\r\n");
                    re4 = re4.Replace("</PinionHoopStress>", "</Property>\r\n");
                    re4 = re4.Replace("</WheelHoopStress>", "</Property>\r\n");

                    // tool
                    string re5 = pproc.Replace("<PinionToolStandard>0", "<Property Name=\"_ToolStandard1\">NA");
                    re5 = re5.Replace("<PinionToolAddendum>", "<Property Name=\"_h_a01\">");
                    re5 = re5.Replace("<PinionToolProtuberance>", "<Property Name=\"_pro1\">");
                    re5 = re5.Replace("<PinionToolTipRadius>", "<Property Name=\"_ro_a01\">");
                    re5 = re5.Replace("<PinionToolCrowning>", "<Property Name=\"_ToolCrowning1\">");
                    // The tool standard has a mapping only for 0, for both gears. The closing tag
                    // is rewritten regardless, so another value leaves tags that LoadXml rejects.
                    re5 = re5.Replace("<WheelToolStandard>0", "<Property Name=\"_ToolStandard2\">NA");
                    re5 = re5.Replace("<WheelToolAddendum>", "<Property Name=\"_h_a02\">");
                    re5 = re5.Replace("<WheelToolProtuberance>", "<Property Name=\"_pro2\">");
                    re5 = re5.Replace("<WheelToolTipRadius>", "<Property Name=\"_ro_a02\">");
                    re5 = re5.Replace("<WheelToolCrowning>", "<Property Name=\"_ToolCrowning2\">");
                    re5 = re5.Replace("<CutterAddendum>", "<Property Name=\"_WCutterAddendum\">");
                    re5 = re5.Replace("<CutterTeeth>", "<Property Name=\"_WCutterTeeth\">");
                    re5 = re5.Replace("<CutterRadius>", "<Property Name=\"_CutterRadius\">");
                    re5 = re5.Replace("<ToolModule>", "<Property Name=\"_ToolModule\">");
                    // Single-tooth cutter and grinding notch flags map 0 to False and 1 to True.
                    re5 = re5.Replace("<SingleToothCutter>0", "<Property Name=\"_SingleTooth\">False");
                    re5 = re5.Replace("<SingleToothCutter>1", "<Property Name=\"_SingleTooth\">True");
                    re5 = re5.Replace("<PinionGrindingNotchExists>0", "<Property Name=\"_GrindNotch1\">False");
                    re5 = re5.Replace("<PinionGrindingNotchExists>1", "<Property Name=\"_GrindNotch1\">True");
                    re5 = re5.Replace("<PinionGrindingNotchDepth>", "<Property Name=\"_t_g1\">");
                    re5 = re5.Replace("<PinionGrindingNotchRadius>", "<Property Name=\"_ro_g1\">");
                    re5 = re5.Replace("<WheelGrindingNotchExists>0", "<Property Name=\"_GrindNotch2\">False");
                    re5 = re5.Replace("<WheelGrindingNotchExists>1", "<Property Name=\"_GrindNotch2\">True");
                    re5 = re5.Replace("<WheelGrindingNotchDepth>", "<Property Name=\"_t_g2\">");
                    re5 = re5.Replace("<WheelGrindingNotchRadius>", "<Property Name=\"_ro_g2\">");
                    re5 = re5.Replace("</PinionToolStandard>", "</Property>\r\n");
                    re5 = re5.Replace("</PinionToolAddendum>", "</Property>\r\n");
                    re5 = re5.Replace("</PinionToolProtuberance>", "</Property>\r\n");
                    re5 = re5.Replace("</PinionToolTipRadius>", "</Property>\r\n");
                    re5 = re5.Replace("</PinionToolCrowning>", "</Property>\r\n");
                    re5 = re5.Replace("</WheelToolStandard>", "</Property>\r\n");
                    re5 = re5.Replace("</WheelToolAddendum>", "</Property>\r\n");
                    re5 = re5.Replace("</WheelToolProtuberance>", "</Property>\r\n");
                    re5 = re5.Replace("</WheelToolTipRadius>", "</Property>\r\n");
                    re5 = re5.Replace("</WheelToolCrowning>", "</Property>\r\n");
                    re5 = re5.Replace("</CutterAddendum>", "</Property>\r\n");
                    re5 = re5.Replace("</CutterTeeth>", "</Property>\r\n");
                    re5 = re5.Replace("</CutterRadius>", "</Property>\r\n");
                    re5 = re5.Replace("</ToolModule>", "</Property>\r\n");
                    re5 = re5.Replace("</SingleToothCutter>", "</Property>\r\n");
                    re5 = re5.Replace("</PinionGrindingNotchExists>", "</Property>\r\n");
                    re5 = re5.Replace("</PinionGrindingNotchDepth>", "</Property>\r\n");
                    re5 = re5.Replace("</PinionGrindingNotchRadius>", "</Property>\r\n");
                    re5 = re5.Replace("</WheelGrindingNotchExists>", "</Property>\r\n");
                    re5 = re5.Replace("</WheelGrindingNotchDepth>", "</Property>\r\n");
                    re5 = re5.Replace("</WheelGrindingNotchRadius>", "</Property>\r\n");

                    //material

                    // transform string
                    string re6 = pmatl.Replace("<PinionMaterialType>-1", "<Property Name=\"_MaterialType1\">Unknown");
                    // Material types -1 and 0 both become Unknown.
                    re6 = re6.Replace("<PinionMaterialType>0", "<Property Name=\"_MaterialType1\">Unknown");
                    // "<PinionMaterialType>10" is replaced before "<PinionMaterialType>1", so a
                    // value of 10 is not matched by the shorter pattern.
                    re6 = re6.Replace("<PinionMaterialType>10", "<Property Name=\"_MaterialType1\">CarbonSteel");
                    re6 = re6.Replace("<PinionMaterialType>1", "<Property Name=\"_MaterialType1\">CaseHardenedHighGrade");
                    re6 = re6.Replace("<PinionMaterialType>2", "<Property Name=\"_MaterialType1\">CaseHardenedApprovedProcess");
                    re6 = re6.Replace("<PinionMaterialType>3", "<Property Name=\"_MaterialType1\">CaseHardenedCrNiGenerally");
                    re6 = re6.Replace("<PinionMaterialType>4", "<Property Name=\"_MaterialType1\">CaseHardenedMnCrGenerally");
                    re6 = re6.Replace("<PinionMaterialType>5", "<Property Name=\"_MaterialType1\">GasNitridedApprovedGrade");
                    re6 = re6.Replace("<PinionMaterialType>6", "<Property Name=\"_MaterialType1\">BathOrGasNitrided");
                    re6 = re6.Replace("<PinionMaterialType>7", "<Property Name=\"_MaterialType1\">InductionHardenedRoot");
                    re6 = re6.Replace("<PinionMaterialType>8", "<Property Name=\"_MaterialType1\">InductionHardenedFlank");
                    re6 = re6.Replace("<PinionMaterialType>9", "<Property Name=\"_MaterialType1\">QuenchedAndTempered");
                    // Manufacturing methods -1 and 0 become Unknown and 1 to 5 get names. There is
                    // no two-digit code, so the order of these patterns does not matter.
                    re6 = re6.Replace("<PinionManufacturingMethod>-1", "<Property Name=\"_MaterialMethod1\">Unknown");
                    re6 = re6.Replace("<PinionManufacturingMethod>0", "<Property Name=\"_MaterialMethod1\">Unknown");
                    re6 = re6.Replace("<PinionManufacturingMethod>1", "<Property Name=\"_MaterialMethod1\">SeparateForging");
                    re6 = re6.Replace("<PinionManufacturingMethod>2", "<Property Name=\"_MaterialMethod1\">BlanksCutFromBarsQualified");
                    re6 = re6.Replace("<PinionManufacturingMethod>3", "<Property Name=\"_MaterialMethod1\">Rolled");
                    re6 = re6.Replace("<PinionManufacturingMethod>4", "<Property Name=\"_MaterialMethod1\">BlanksCutFromBarsNotQualified");
                    re6 = re6.Replace("<PinionManufacturingMethod>5", "<Property Name=\"_MaterialMethod1\">Cast");
                    re6 = re6.Replace("<PinionEnduranceLimit>", "<Property Name=\"_sigma_Hlim1\">");
                    re6 = re6.Replace("<PinionContactLifeFactor>", "<Property Name=\"_Z_N101\">");
                    re6 = re6.Replace("<PinionMaterialName>", "<Property Name=\"_MaterialName1\">");
                    re6 = re6.Replace("<PinionSizeFactor>", "<Property Name=\"_Z_X1\">");
                    re6 = re6.Replace("<PinionToothEnduranceLimit>", "<Property Name=\"_sigma_FE1\">");
                    re6 = re6.Replace("<PinionToothLifeFactor>", "<Property Name=\"_Y_N101\">");
                    re6 = re6.Replace("<WheelMaterialType>-1", "<Property Name=\"_MaterialType2\">Unknown");
                    re6 = re6.Replace("<WheelMaterialType>0", "<Property Name=\"_MaterialType2\">Unknown");
                    re6 = re6.Replace("<WheelMaterialType>10", "<Property Name=\"_MaterialType2\">CarbonSteel");
                    re6 = re6.Replace("<WheelMaterialType>1", "<Property Name=\"_MaterialType2\">CaseHardenedHighGrade");
                    re6 = re6.Replace("<WheelMaterialType>2", "<Property Name=\"_MaterialType2\">CaseHardenedApprovedProcess");
                    re6 = re6.Replace("<WheelMaterialType>3", "<Property Name=\"_MaterialType2\">CaseHardenedCrNiGenerally");
                    re6 = re6.Replace("<WheelMaterialType>4", "<Property Name=\"_MaterialType2\">CaseHardenedMnCrGenerally");
                    re6 = re6.Replace("<WheelMaterialType>5", "<Property Name=\"_MaterialType2\">GasNitridedApprovedGrade");
                    re6 = re6.Replace("<WheelMaterialType>6", "<Property Name=\"_MaterialType2\">BathOrGasNitrided");
                    re6 = re6.Replace("<WheelMaterialType>7", "<Property Name=\"_MaterialType2\">InductionHardenedRoot");
                    re6 = re6.Replace("<WheelMaterialType>8", "<Property Name=\"_MaterialType2\">InductionHardenedFlank");
                    re6 = re6.Replace("<WheelMaterialType>9", "<Property Name=\"_MaterialType2\">QuenchedAndTempered");
                    re6 = re6.Replace("<WheelManufacturingMethod>-1", "<Property Name=\"_MaterialMethod2\">Unknown");
                    re6 = re6.Replace("<WheelManufacturingMethod>0", "<Property Name=\"_MaterialMethod2\">Unknown");
                    re6 = re6.Replace("<WheelManufacturingMethod>1", "<Property Name=\"_MaterialMethod2\">SeparateForging");
                    re6 = re6.Replace("<WheelManufacturingMethod>2", "<Property Name=\"_MaterialMethod2\">BlanksCutFromBarsQualified");
                    re6 = re6.Replace("<WheelManufacturingMethod>3", "<Property Name=\"_MaterialMethod2\">Rolled");
                    re6 = re6.Replace("<WheelManufacturingMethod>4", "<Property Name=\"_MaterialMethod2\">BlanksCutFromBarsNotQualified");
                    re6 = re6.Replace("<WheelManufacturingMethod>5", "<Property Name=\"_MaterialMethod2\">Cast");
                    re6 = re6.Replace("<WheelEnduranceLimit>", "<Property Name=\"_sigma_Hlim2\">");
                    re6 = re6.Replace("<WheelContactLifeFactor>", "<Property Name=\"_Z_N102\">");
                    re6 = re6.Replace("<WheelMaterialName>", "<Property Name=\"_MaterialName2\">");
                    re6 = re6.Replace("<WheelSizeFactor>", "<Property Name=\"_Z_X2\">");
                    re6 = re6.Replace("<WheelToothEnduranceLimit>", "<Property Name=\"_sigma_FE2\">");
                    re6 = re6.Replace("<WheelToothLifeFactor>", "<Property Name=\"_Y_N102\">");

                    // "<PinionDepth550>" ends with '>' and so does not match
                    // "<PinionDepth550max>". The max and min variants are renamed by their own
                    // patterns.
                    re6 = re6.Replace("<PinionDepth550>", "<Property Name=\"_t_5501\">");
                    re6 = re6.Replace("<PinionDepth400>", "<Property Name=\"_t_4001\">");
                    re6 = re6.Replace("<PinionDepth300>", "<Property Name=\"_t_3001\">");
                    re6 = re6.Replace("<PinionDepth550max>", "<Property Name=\"_t_550max1\">");
                    re6 = re6.Replace("<PinionDepth400max>", "<Property Name=\"_t_400max1\">");
                    re6 = re6.Replace("<PinionDepth300max>", "<Property Name=\"_t_300max1\">");
                    re6 = re6.Replace("<PinionDepth550min>", "<Property Name=\"_t_550min1\">");
                    re6 = re6.Replace("<PinionDepth400min>", "<Property Name=\"_t_400min1\">");
                    re6 = re6.Replace("<PinionDepth300min>", "<Property Name=\"_t_300min1\">");
                    re6 = re6.Replace("<PinionCoreHardness>", "<Property Name=\"_HV_core1\">");
                    re6 = re6.Replace("<PinionFilletSurfaceHardness>", "<Property Name=\"_HV_fil1\">");
                    re6 = re6.Replace("<PinionFlankSurfaceHardness>", "<Property Name=\"_HV_flank1\">");
                    // Shot peening maps 0 to False and 1 to True, for the pinion here and the
                    // wheel below.
                    re6 = re6.Replace("<PinionShotPeened>0", "<Property Name=\"_ShotPeened1\">False");
                    re6 = re6.Replace("<PinionShotPeened>1", "<Property Name=\"_ShotPeened1\">True");
                    re6 = re6.Replace("<PinionSurfaceHardness>", "<Property Name=\"_HV_surf1\">");
                    re6 = re6.Replace("<PinionMinHardnessOfTZ>", "<Property Name=\"_HV_min1\">");
                    re6 = re6.Replace("<PinionDepthToHV_minFlank>", "<Property Name=\"_t_HVminFlank1\">");
                    re6 = re6.Replace("<PinionDepthToHV_minRoot>", "<Property Name=\"_t_HVminRoot1\">");
                    re6 = re6.Replace("<PinionBaseTensileStrength>", "<Property Name=\"_sigma_B1\">");
                    re6 = re6.Replace("<PinionBaseYieldStrength>", "<Property Name=\"_sigma_y1\">");

                    re6 = re6.Replace("<WheelDepth550>", "<Property Name=\"_t_5502\">");
                    re6 = re6.Replace("<WheelDepth400>", "<Property Name=\"_t_4002\">");
                    re6 = re6.Replace("<WheelDepth300>", "<Property Name=\"_t_3002\">");
                    re6 = re6.Replace("<WheelDepth550max>", "<Property Name=\"_t_550max2\">");
                    re6 = re6.Replace("<WheelDepth400max>", "<Property Name=\"_t_400max2\">");
                    re6 = re6.Replace("<WheelDepth300max>", "<Property Name=\"_t_300max2\">");
                    re6 = re6.Replace("<WheelDepth550min>", "<Property Name=\"_t_550min2\">");
                    re6 = re6.Replace("<WheelDepth400min>", "<Property Name=\"_t_400min2\">");
                    re6 = re6.Replace("<WheelDepth300min>", "<Property Name=\"_t_300min2\">");
                    re6 = re6.Replace("<WheelCoreHardness>", "<Property Name=\"_HV_core2\">");
                    re6 = re6.Replace("<WheelFilletSurfaceHardness>", "<Property Name=\"_HV_fil2\">");
                    re6 = re6.Replace("<WheelFlankSurfaceHardness>", "<Property Name=\"_HV_flank2\">");
                    re6 = re6.Replace("<WheelShotPeened>0", "<Property Name=\"_ShotPeened2\">False");
                    re6 = re6.Replace("<WheelShotPeened>1", "<Property Name=\"_ShotPeened2\">True");
                    re6 = re6.Replace("<WheelSurfaceHardness>", "<Property Name=\"_HV_surf2\">");
                    re6 = re6.Replace("<WheelMinHardnessOfTZ>", "<Property Name=\"_HV_min2\">");
                    re6 = re6.Replace("<WheelDepthToHV_minFlank>", "<Property Name=\"_t_HVminFlank2\">");
                    re6 = re6.Replace("<WheelDepthToHV_minRoot>", "<Property Name=\"_t_HVminRoot2\">");
                    re6 = re6.Replace("<WheelBaseTensileStrength>", "<Property Name=\"_sigma_B2\">");
                    re6 = re6.Replace("<WheelBaseYieldStrength>", "<Property Name=\"_sigma_y2\">");

                    // Closing tags are rewritten only after all the opening patterns, so the
                    // value-specific opening patterns still see the original tag text.
                    re6 = re6.Replace("</PinionMaterialType>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionManufacturingMethod>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionEnduranceLimit>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionContactLifeFactor>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionMaterialName>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionSizeFactor>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionToothEnduranceLimit>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionToothLifeFactor>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelMaterialType>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelManufacturingMethod>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelEnduranceLimit>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelContactLifeFactor>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelMaterialName>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelSizeFactor>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelToothEnduranceLimit>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelToothLifeFactor>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepth550>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepth400>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepth300>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepth550max>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepth400max>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepth300max>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepth550min>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepth400min>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepth300min>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionCoreHardness>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionFilletSurfaceHardness>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionFlankSurfaceHardness>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionShotPeened>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionSurfaceHardness>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionMinHardnessOfTZ>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepthToHV_minFlank>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionDepthToHV_minRoot>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionBaseTensileStrength>", "</Property>\r\n");
                    re6 = re6.Replace("</PinionBaseYieldStrength>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepth550>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepth400>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepth300>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepth550max>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepth400max>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepth300max>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepth550min>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepth400min>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepth300min>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelCoreHardness>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelFilletSurfaceHardness>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelFlankSurfaceHardness>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelShotPeened>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelSurfaceHardness>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelMinHardnessOfTZ>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepthToHV_minFlank>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelDepthToHV_minRoot>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelBaseTensileStrength>", "</Property>\r\n");
                    re6 = re6.Replace("</WheelBaseYieldStrength>", "</Property>\r\n");

                    // system
                    string re7 = psystem.Replace("<LubricationType>0", "<Property Name=\"_LubricationType\">Unknown");
                    // Lubrication type codes 0 to 4 map to names.
                    re7 = re7.Replace("<LubricationType>1", "<Property Name=\"_LubricationType\">Spray");
                    re7 = re7.Replace("<LubricationType>2", "<Property Name=\"_LubricationType\">Dip");
                    re7 = re7.Replace("<LubricationType>3", "<Property Name=\"_LubricationType\">Submerged");
                    re7 = re7.Replace("<LubricationType>4", "<Property Name=\"_LubricationType\">AdditionalSpray");
                    re7 = re7.Replace("<DrivingMember>0", "<Property Name=\"_DrivingMember\">Unknown");
                    // Driving member has three listed raw values mapped to Unknown, Pinion and
                    // Wheel. Any other value leaves its opening tag unrenamed.
                    re7 = re7.Replace("<DrivingMember>268435456", "<Property Name=\"_DrivingMember\">Pinion");
                    re7 = re7.Replace("<DrivingMember>536870912", "<Property Name=\"_DrivingMember\">Wheel");
                    re7 = re7.Replace("<OilTemperatureBeforeMesh>", "<Property Name=\"_Theta_oil\">");
                    re7 = re7.Replace("<ViscosityAt40DegC>", "<Property Name=\"_Visc40\">");
                    re7 = re7.Replace("<ViscosityAt100DegC>", "<Property Name=\"_Visc100\">");
                    re7 = re7.Replace("<BulkTemperature>", "<Property Name=\"_Theta_MB\">");
                    re7 = re7.Replace("<OilDensityAt15DegC>", "<Property Name=\"_OilDensity15\">");
                    re7 = re7.Replace("<FZGLoadStage>", "<Property Name=\"_FZGLoadStageInput\">");
                    re7 = re7.Replace("<RelativeWeldingFactor>", "<Property Name=\"_X_wrelT\">");
                    re7 = re7.Replace("<LubricantFactor>", "<Property Name=\"_X_L\">");
                    re7 = re7.Replace("<ContactFactor>", "<Property Name=\"_X_mp\">");
                    re7 = re7.Replace("<WeldingFactorTag>", "<Property Name=\"_WeldingFactorTag\">");
                    re7 = re7.Replace("<LubricantFactorTag>", "<Property Name=\"_LubricantFactorTag\">");
                    // Closing tags for every lubrication field become </Property>, as in the other
                    // sections.
                    re7 = re7.Replace("</LubricationType>", "</Property>\r\n");
                    re7 = re7.Replace("</DrivingMember>", "</Property>\r\n");
                    re7 = re7.Replace("</OilTemperatureBeforeMesh>", "</Property>\r\n");
                    re7 = re7.Replace("</ViscosityAt40DegC>", "</Property>\r\n");
                    re7 = re7.Replace("</ViscosityAt100DegC>", "</Property>\r\n");
                    re7 = re7.Replace("</BulkTemperature>", "</Property>\r\n");
                    re7 = re7.Replace("</OilDensityAt15DegC>", "</Property>\r\n");
                    re7 = re7.Replace("</FZGLoadStage>", "</Property>\r\n");
                    re7 = re7.Replace("</RelativeWeldingFactor>", "</Property>\r\n");
                    re7 = re7.Replace("</LubricantFactor>", "</Property>\r\n");
                    re7 = re7.Replace("</ContactFactor>", "</Property>\r\n");
                    re7 = re7.Replace("</WeldingFactorTag>", "</Property>\r\n");
                    re7 = re7.Replace("</LubricantFactorTag>", "</Property>\r\n");

                    // result
                    string strResult = "<Data>\r\n" + projectname + projectreference + respperson +
                        importdate + "<Property Name=\"Version\">8.0</Property>" +
                        re + re3 + re4 + re5 + re6 + "<Class Name=\"_loadcase1\">\r\n" + pext1 + pint1 + "</Class>\r\n<Class Name=\"_loadcase2\">\r\n" + pext2 + pint2 + "</Class>\r\n<Class Name=\"_loadcase3\">\r\n" + pext3 + pint3 + "</Class>\r\n<Class Name=\"_loadcase4\">\r\n" + pext4 + pint4 + "</Class>\r\n<Class Name=\"_loadcase5\">\r\n" + pext5 + pint5 + "</Class>\r\n" + re7 + "</Data>\r\n";

                    // The text assembled above holds the header, a fixed Version property, then
                    // the general, geometry, related, tool and material sections, the five load
                    // case classes (external then internal each) and the lubrication data. LoadXml
                    // throws XmlException on any mismatched tag pair.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(strResult);
                    return doc;
                }
            }
            else
                return null;

            // Reached when the calculation program does not match. A null src returns through the
            // else branch instead.
            return null;
        }
    }
}
