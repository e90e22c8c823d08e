/*
 * Reads a Genie XML export and turns its joints into hot-spot objects. For each joint, the joint
 * type and mesh type decide which HotSpotBase subclass each hotspot becomes. The reader then takes
 * the weld side, the nu by nv grid size, and each element's grid position and id. Entries under
 * beam_hotspots become free-edge hot spots with a one-dimensional element list. The length unit
 * found in the file is written into the passed FEF_Model. Any failure during the read ends as a
 * single exception whose message names the file. Element lists are sorted into grid order only
 * after the whole read succeeds.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Xml;

using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;

namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class GenieData
    {
        /// <summary>
        /// Open and read model file.
        /// </summary>
        public static void ReadGenieXML(string sFile, FEF_Model fefmodel, out List<HotSpotBase> hotSpotList)
        {
            hotSpotList = new List<HotSpotBase>();

            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                try
                {
                    xmlDocument.Load(sFile);
                }
                catch (Exception e)
                {
                    // The outer catch wraps this again, so a load failure's message starts with
                    // "Failed to open file" followed by "Failed to load file". Only message text
                    // is carried on, not the original exception.
                    throw new Exception("Failed to load file: " + sFile + "\r\n" + e.Message);
                }

                XmlElement rootElement = xmlDocument.DocumentElement;
                if (rootElement == null)
                {
                    throw new Exception("File: " + sFile + " does not have correct format \r\n");
                }

                // The // path finds the first joints element anywhere in the document, not only
                // under the root. The units element is found the same way.
                XmlElement jointsElement = (XmlElement)rootElement.SelectSingleNode("//joints");
                if (jointsElement==null)
                {
                    throw new Exception("File: " + sFile + " does not have any joints \r\n");
                }

                XmlElement unitsElement = (XmlElement)rootElement.SelectSingleNode("//units");
                if (unitsElement != null)
                {
                    // Only the exact trimmed values m, cm and mm are recognised. Any other or
                    // missing value leaves SinLengthUnit as it was.
                    string s = unitsElement.GetAttribute("length");
                    s = s.Trim();
                    if (s == "m")
                    {
                        fefmodel.SinLengthUnit = LengthUnits.m;
                    }
                    else if (s == "cm")
                    {
                        fefmodel.SinLengthUnit = LengthUnits.cm;
                    }
                    else if (s == "mm")
                    {
                        fefmodel.SinLengthUnit = LengthUnits.mm;
                    }
                }

                // Only direct joint children of the joints element are read.
                XmlNodeList xmlJointList = jointsElement.SelectNodes("joint");
                if (xmlJointList == null)
                {
                    throw new Exception("File: " + sFile + " does not have any joints \r\n");
                }

                for (int joint_i = 0; joint_i <= xmlJointList.Count - 1; joint_i++)
                {
                    XmlElement jointElement = (XmlElement)xmlJointList.Item(joint_i);
                    bool isCruciform = false;

                    bool isWeldedTypeA = false;
                    string s_jointType = jointElement.GetAttribute("type");
                    // These four joint types are all handled as cruciform and are matched
                    // case-sensitively, while type_a below is matched regardless of case.
                    if (s_jointType == "Cruciform" || s_jointType == "LowerHopperKnuckle" || s_jointType == "UpperHopperKnuckleJoint" || s_jointType == "RoundedHopperKnuckleJoint")
                        
                    {
                        isCruciform = true;
                    }
                    else if (s_jointType.ToLower() == "type_a")
                    {
                        //type_a = welded type a
                        isWeldedTypeA = true;
                    }

                    
                    // An exact FineMesh value switches the hot spots to the screening types and
                    // enforces four elements. Any other or missing value uses the normal types.
                    bool is_FineMesh = (jointElement.GetAttribute("mesh_type") == "FineMesh");

                    //Read hot spots
                    XmlElement element = (XmlElement)jointElement.SelectSingleNode("hotspots");
                    if (element != null)
                    {
                        XmlNodeList xmlHotspotList = element.SelectNodes("hotspot");

                        for (int i = 0; i <= xmlHotspotList.Count - 1; i++)
                        {
                            XmlElement hotspotElement = (XmlElement)xmlHotspotList.Item(i);
                            if (hotspotElement != null)
                            {

                                string s_hsType = hotspotElement.GetAttribute("type");
                                HotSpotBase hs;

                                // For example, a LowerHopperKnuckle joint without FineMesh and a
                                // hotspot of type Web gives HotSpotCruciformWeb. On a type_a joint
                                // the hotspot's own type is not checked. A cruciform hotspot that
                                // is neither Flange nor Web throws, as does any hotspot on another
                                // joint type.
                                if (!is_FineMesh)
                                {
                                    //Cruciform/Lower Hopper Knuckle
                                    if (isCruciform && s_hsType == "Flange")
                                    {
                                        hs = new HotSpotCruciformFlange();
                                        // Only the rounded knuckle joint is flagged as bent; the
                                        // other cruciform joint types keep false.
                                        if(s_jointType== "RoundedHopperKnuckleJoint")
                                        {
                                            ((hs as HotSpotCruciformFlange)).IsBentHopperKnuckle = true;
                                        }

                                    }
                                    else if (isCruciform && s_hsType == "Web")
                                    {
                                        hs = new HotSpotCruciformWeb();
                                    }//Welded type A
                                    else if (isWeldedTypeA)
                                    {
                                        hs = new HotSpotWeldedTypea();
                                    }
                                    else
                                    {
                                        throw new Exception("Hot spot type is not supported: " + s_hsType);
                                    }
                                }
                                else
                                {
                                    // With FineMesh, a cruciform Flange becomes the knuckle
                                    // screening detail and any type_a hotspot becomes the
                                    // bracket-toe screening type. A cruciform Web has no screening
                                    // type and throws.
                                    if (isCruciform && s_hsType == "Flange")
                                    {
                                        hs = new HotSpotScreeningKnuckleDetail();
                                    }
                                    else if (isWeldedTypeA)
                                    {
                                        hs = new HotSpotScreeningBracketToe();
                                    }
                                    else
                                    {
                                        throw new Exception("Hot spot type is not supported: " + s_hsType);
                                    }

                                }

                                // The hot spot is added before its data is read. Any later
                                // exception aborts the whole read, so a half-filled hot spot never
                                // reaches the caller.
                                hotSpotList.Add(hs);

                                hs.Name = hotspotElement.GetAttribute("name");
                                hs.Description = hotspotElement.GetAttribute("description");

                                // A hotspot without an elements child gives null here and the next
                                // line throws, which the outer catch reports as a failure to open
                                // the file.
                                XmlElement elementElement = (XmlElement)hotspotElement.SelectSingleNode("elements");
                                string s_surface = elementElement.GetAttribute("side");

                                // Any side other than exactly Upper or Lower keeps the
                                // SurfaceOfWeld set by the hot spot's constructor.
                                if (s_surface == "Upper")
                                    hs.SurfaceOfWeld = Surface.upper;
                                else if (s_surface == "Lower")
                                    hs.SurfaceOfWeld = Surface.lower;

                                // Both counts are parsed with the invariant culture, so regional
                                // settings do not change the result, and either one failing
                                // throws. SortElementList later needs exactly nu times nv elements
                                // at distinct positions.
                                if (int.TryParse(elementElement.GetAttribute("nu"), NumberStyles.Any, CultureInfo.InvariantCulture,out int nu)
                                    && int.TryParse(elementElement.GetAttribute("nv"), NumberStyles.Any, CultureInfo.InvariantCulture,out int nv))
                                {
                                    hs.nu = nu;
                                    hs.nv = nv;
                                }
                                else
                                {
                                    throw new Exception("Did not manage to set nu or nv.");
                                }

                                hs.ElementList = new List<FEMFatigueElement>();
                                
                                XmlNodeList xmlElementList = elementElement.SelectNodes("element");
                                if (is_FineMesh)
                                {
                                    // Screening hot spots must list exactly four elements. Because
                                    // sorting later needs nu times nv of them, nu and nv must also
                                    // multiply to four.
                                    if (xmlElementList.Count != 4) { throw new Exception("The number of elements is not correct for fatigue screening."); }
                                }

                                for (int el_i = 0; el_i <= xmlElementList.Count - 1; el_i++)
                                {
                                    XmlElement elementElementElement = (XmlElement)xmlElementList.Item(el_i);
                                    if (elementElementElement != null)
                                    {
                                        FEMFatigueElement el = new FEMFatigueElement();
                                        // The element is added before its attributes are parsed.
                                        // If u, v or elementId fails to parse, the read throws.
                                        hs.ElementList.Add(el);

                                        if (
                                            int.TryParse(elementElementElement.GetAttribute("u"), NumberStyles.Any, CultureInfo.InvariantCulture, out int int_u) &&
                                            int.TryParse(elementElementElement.GetAttribute("v"), NumberStyles.Any, CultureInfo.InvariantCulture,out int int_v) &&
                                            int.TryParse(elementElementElement.GetAttribute("elementId"),NumberStyles.Any, CultureInfo.InvariantCulture, out int int_elementId))
                                        {
                                            el.u = int_u;
                                            el.v = int_v;
                                            el.elementNumber = int_elementId;
                                        }
                                        else
                                        {
                                            throw new Exception("Failed reading attributes on element");
                                        }

                                    }


                                }
                            }
                        }
                    }
                    //Read beam elements - free edges
                    element = (XmlElement)jointElement.SelectSingleNode("beam_hotspots");
                    if (element != null)
                    {
                        XmlNodeList xmlHotspotList = element.SelectNodes("beam_hotspot");

                        for (int i = 0; i <= xmlHotspotList.Count - 1; i++)
                        {
                            XmlElement hotspotElement = (XmlElement)xmlHotspotList.Item(i);
                            if (hotspotElement != null)
                            {
                                HotSpotBase hs;

                                string s_hsType = hotspotElement.GetAttribute("type");
                                // FreeEdge is the only accepted beam hotspot type; anything else
                                // throws.
                                if (s_hsType == "FreeEdge")
                                {
                                    hs = new HotSpotFreeEdge();
                                }
                                else
                                {
                                    throw new Exception("Hot spot type is not supported: " + s_hsType);
                                }

                                hotSpotList.Add(hs);
                                XmlElement elementElement = (XmlElement)hotspotElement.SelectSingleNode("elements");

                                // Only nu is read for a beam hotspot, so nv stays 0. Its elements
                                // get u and elementId but keep v at 0.
                                if (int.TryParse(elementElement.GetAttribute("nu"), NumberStyles.Any, CultureInfo.InvariantCulture, out int nu))
                                {
                                    hs.nu = nu;
                                }
                                else
                                {
                                    throw new Exception("Did not manage to set nu.");
                                }


                                hs.ElementList = new List<FEMFatigueElement>();
                                XmlNodeList xmlElementList = elementElement.SelectNodes("element");

                                for (int el_i = 0; el_i <= xmlElementList.Count - 1; el_i++)
                                {
                                    XmlElement elementElementElement = (XmlElement)xmlElementList.Item(el_i);
                                    if (elementElementElement != null)
                                    {
                                        FEMFatigueElement el = new FEMFatigueElement();
                                        hs.ElementList.Add(el);

                                        if (int.TryParse(elementElementElement.GetAttribute("u"), NumberStyles.Any, CultureInfo.InvariantCulture, out int int_u) &&
                                            int.TryParse(elementElementElement.GetAttribute("elementId"),NumberStyles.Any, CultureInfo.InvariantCulture, out int int_elementId))
                                        {
                                            el.u = int_u;
                                            el.elementNumber = int_elementId;
                                        }
                                        else
                                        {
                                            throw new Exception("Failed reading attributes on element");
                                        }

                                    }
                                }
                            }

                        }
                    }
                    
                }

            }
            catch (Exception e)
            {
                // Every exception from the read is rethrown as a plain Exception that carries the
                // file name and the inner message only.
                throw new Exception("Failed to open file: " + sFile + "\r\n" + e.Message);
            }

            // Sorting runs outside the try, so a sort failure is not prefixed with the file name.
            foreach (var hs in hotSpotList)
            {
                // Hot spots whose Type is FreeEdge keep file order. A beam hot spot has nv 0, and
                // SortElementList with nv 0 moves nothing and then throws if any element is left.
                if (hs.Type != FEMFatigueHotSpotType.FreeEdge)
                    hs.SortElementList();
            }
        }


    }
}
