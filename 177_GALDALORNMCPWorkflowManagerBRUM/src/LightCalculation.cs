/*
 * Gives one view over four possible backings of an entry: a live Attachment, a live Calculation,
 * an XML Attachment element or an XML Calculation element. Each constructor fills at most one of
 * them. Every property checks them in a fixed order, uses the first one present, and falls back to
 * an empty string, null or a default when that form lacks the field. Several XML-backed members
 * read and write through a temporary Calculation built over the element instead of a raw
 * attribute. IsOffline separates live objects from XML-backed or empty wrappers.
 */
using System;
using System.Xml;
using System.Drawing;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    //! Wrapper class for both Biznizz Calculation, Attachment and their XML counterparts
    public class LightCalculation
    {
        /// <summary>
        /// The constructors set at most one of these four. An XML element with another name, or
        /// null, leaves all four unset.
        /// </summary>
        Attachment _att;
        Calculation _calc;
        XmlElement _xmlatt;
        XmlElement _xmlcalc;

        /// <summary>
        /// Also true for wrappers left with no backing at all, not only XML-backed ones.
        /// </summary>
        public bool IsOffline { get { return (_att == null && _calc == null); } }

        public Calculation Calculation { get { return _calc; } }

        public Attachment Attachment { get { return _att; } }

        public XmlElement XmlCalculation { get { return _xmlcalc; } }

        public XmlElement XmlAttachment { get { return _xmlatt; } }

        //! Is this a calculation?
        public bool IsCalculation { get { return (_calc != null || _xmlcalc != null); } }

        //! Is this an attachment
        public bool IsAttachment { get { return (_att != null || _xmlatt != null); } }

        public LightCalculation(Attachment att) { _att = att; }

        public LightCalculation(Calculation calc) { _calc = calc; }

        /// <summary>Stores the file as the calculation's attachment; does nothing without a calculation.</summary>
        public void SetAttachment(string file)
        {
            if (_calc != null)
                _calc.SetAttachment(file);
        }

        public LightCalculation(XmlElement xml)
        {
            if (xml != null)
            {
                // Only the element names "Attachment" and "Calculation" are recognised, compared
                // case-sensitively; any other element is ignored.
                if (xml.Name == "Attachment")
                    _xmlatt = xml;
                else if (xml.Name == "Calculation")
                    _xmlcalc = xml;
            }
        }

        //! Get/Set Display name
        public string Name
        {
            // Attachments expose DisplayName and calculations CalculationName; the XML forms use
            // the DisplayName and Name attributes respectively.
            get
            {
                if (_att != null)
                {
                    return _att.DisplayName;
                }
                else if (_calc != null)
                {
                    return _calc.CalculationName;
                }
                else if (_xmlatt != null)
                {
                    return _xmlatt.GetAttribute("DisplayName");
                }
                else if (_xmlcalc != null)
                {
                    return _xmlcalc.GetAttribute("Name");
                }
                return "";
            }
            // Writes go to the same backing the getter reads, and with no backing set the value is
            // discarded.
            set
            {
                if (_att != null)
                {
                    _att.DisplayName = value;
                }
                else if (_calc != null)
                {
                    _calc.CalculationName = value;
                }
                else if (_xmlatt != null)
                {
                    _xmlatt.SetAttribute("DisplayName", value);
                }
                else if (_xmlcalc != null)
                {
                    _xmlcalc.SetAttribute("Name", value);
                }
            }
        }

        public string ProductName
        {
            // Product name exists only on the calculation forms; attachments read as empty and
            // ignore writes.
            get
            {
                if (_calc != null)
                    return _calc.ProductName;
                if (_xmlcalc != null)
                    return _xmlcalc.GetAttribute("ProductName");
                return "";
            }
            set
            {
                if (_calc != null)
                    _calc.ProductName = value;
                else if (_xmlcalc != null)
                    _xmlcalc.SetAttribute("ProductName", value);
            }
        }

        //! Get/Set attachment Filename
        public string FileName
        {
            // File name exists only on the attachment forms; calculations read as empty and ignore
            // writes.
            get
            {
                if (_att != null)
                {
                    return _att.FileName;
                }
                else if (_xmlatt != null)
                {
                    return _xmlatt.GetAttribute("FileName");
                }
                return "";
            }
            set
            {
                if (_att != null)
                {
                    _att.FileName = value;
                }
                else if (_xmlatt != null)
                {
                    _xmlatt.SetAttribute("FileName", value);
                }
            }
        }

        //! Get/Set date last modified
        public DateTime LastModified
        {
            get
            {
                if (_calc != null)
                {
                    return _calc.LastModified;
                }
                else if (_xmlcalc != null)
                {
                    // The XML element is wrapped in a new Calculation on each access, so the date
                    // is read through Calculation rather than parsed here.
                    Calculation calc = new Calculation(_xmlcalc);
                    return calc.LastModified;
                }
                // Attachments and unbacked wrappers report the current time, so for them the value
                // differs on every call.
                return DateTime.Now;
            }
            set
            {
                if (_calc != null)
                {
                    _calc.LastModified = value;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    calc.LastModified = value;
                }
            }
        }

        public string ModifiedBy
        {
            get
            {
                if (_calc != null)
                {
                    // An import signature, when present, takes precedence over the modifying
                    // signature, and either one is uppercased, for example "abc" becomes "ABC".
                    if (!string.IsNullOrEmpty(_calc.ImportedBy))
                        return _calc.ImportedBy.ToUpper();
                    return _calc.ModifiedBySignature.ToUpper();
                }
                // XML-backed and attachment wrappers carry no signature and return an empty
                // string.
                return string.Empty;
            }
        }

        //! Get/Set designcode
        public DesignCode RuleEdition
        {
            get
            {
                if (_calc != null)
                {
                    return _calc.RuleEdition;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    return calc.RuleEdition;
                }
                // Attachments have no design code, so callers get null here and must check for it.
                return null;
            }
            set
            {
                if (_calc != null)
                {
                    _calc.RuleEdition = value;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    calc.RuleEdition = value;
                }
            }
        }

        //! Double use fields: Attachment <-> Calculation
        public string Comments
        {
            // For calculations this is the Calculation's Comments; attachments read as empty and
            // ignore writes.
            get
            {
                if (_calc != null)
                {
                    return _calc.Comments;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    return calc.Comments;
                }
                return "";
            }
            // Each XML write builds a fresh Calculation over the same element and sets the value
            // through it.
            set
            {
                if (_calc != null)
                {
                    _calc.Comments = value;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    calc.Comments = value;
                }
            }
        }

        public string Status
        {
            // Same dispatch as Comments: the live calculation first, then the XML calculation
            // element, otherwise empty.
            get
            {
                if (_calc != null)
                {
                    return _calc.Status;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    return calc.Status;
                }
                return "";
            }
            set
            {
                if (_calc != null)
                {
                    _calc.Status = value;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    calc.Status = value;
                }
            }
        }

        //! Tool type identifer
        public ToolType ToolType
        {
            get
            {
                if (_calc != null)
                {
                    return _calc.ToolType;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    return calc.ToolType;
                }
                // Wrappers without a calculation report Undefined.
                return ToolType.Undefined;
            }
            set
            {
                if (_calc != null)
                {
                    _calc.ToolType = value;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    calc.ToolType = value;
                }
            }
        }

        //! Tool name ie StructureSmith, Falstaff etc
        public string Tool
        {
            get
            {
                if (_calc != null)
                {
                    return _calc.Tool;
                }
                else if (_xmlcalc != null)
                {
                    // Unlike its neighbours, this XML read takes the tool name straight from the
                    // element's Tool attribute.
                    return _xmlcalc.GetAttribute("Tool");
                }
                return "";
            }
            set
            {
                if (_xmlcalc != null)
                {
                    _xmlcalc.SetAttribute("Tool", value);
                }
            }
        }

        //! Tool version, ie 1.0, 4.5 etc
        public string ToolVersion
        {
            // The live calculation comes first, then a temporary Calculation over the XML element,
            // otherwise empty.
            get
            {
                if (_calc != null)
                {
                    return _calc.ToolVersion;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    return calc.ToolVersion;
                }
                return "";
            }
            set
            {
                if (_calc != null)
                {
                    _calc.ToolVersion = value;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    calc.ToolVersion = value;
                }
            }
        }

        public string ProgID
        {
            // Dispatch matches ToolVersion; attachments read as empty and ignore writes.
            get
            {
                if (_calc != null)
                {
                    return _calc.ProgID;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    return calc.ProgID;
                }
                return "";
            }
            set
            {
                if (_calc != null)
                {
                    _calc.ProgID = value;
                }
                else if (_xmlcalc != null)
                {
                    Calculation calc = new Calculation(_xmlcalc);
                    calc.ProgID = value;
                }
            }
        }

        //! Double use fields: Attachment <-> Calculation
        public string Description
        {
            // One field with two meanings: attachments give their description and calculations
            // their CalculationProgram, with live forms checked before XML ones.
            get
            {
                if (_att != null)
                {
                    return _att.Description;
                }
                else if (_calc != null)
                {
                    return _calc.CalculationProgram;
                }
                else if (_xmlatt != null)
                {
                    return _xmlatt.GetAttribute("Description");
                }
                else if (_xmlcalc != null)
                {
                    return _xmlcalc.GetAttribute("CalculationProgram");
                }
                return "";
            }
            set
            {
                // A live calculation matches none of these branches, so the value is dropped for
                // it.
                if (_att != null)
                {
                    _att.Description = value;
                }
                else if (_xmlatt != null)
                {
                    _xmlatt.SetAttribute("Description", value);
                }
                else if (_xmlcalc != null)
                {
                    // Biznizz class Calculation does not provide a write member
                    _xmlcalc.SetAttribute("CalculationProgram", value);
                }
            }
        }

        /// <summary>
        /// Not tied to any of the four backings; the value lives only on this wrapper.
        /// </summary>
        public Icon Icon { get; set; }

        //! Check if the GHS file is own by the drawing
        public bool IsOwner(Drawing draw)
        {
            return false;
        }

        public void Detach(Drawing draw)
        {
        }

        public void Attach(Drawing draw)
        {
        }

        /// <summary>
        /// Also held only on the wrapper, not on any backing object.
        /// </summary>
        public Scope Scope { get; set; }
    }
}
