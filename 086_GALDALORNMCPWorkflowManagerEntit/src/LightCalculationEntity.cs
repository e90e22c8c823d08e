/*
 * Presents a calculation or an attachment through one ILightCalculation view. The source can be a
 * database CalculationEntity or AttachmentEntity, or an offline XML element named Calculation or
 * Attachment. Each constructor sets at most one of the four backing fields, and every property
 * checks them in turn to read from or write to the one that is present, falling back to a fixed
 * default when none is. XML-backed values come either straight from element attributes or from a
 * CalculationEntity built over the element. Setters and Reload raise property-change
 * notifications, and CheckCalculationState asks CalculationServices about the database
 * calculation's locks.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Drawing;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class LightCalculationEntity : SimpleNotifyPropertyChangeBase, ILightCalculation
    {
        /// <summary>
        /// Database-backed sources. For any instance, at most one of these two and the two XML
        /// elements below is non-null.
        /// </summary>
        AttachmentEntity _att = null;
        CalculationEntity _calc = null;

        /// <summary>
        /// Offline sources, chosen by the element name in the XML constructor.
        /// </summary>
        XmlElement _xmlatt = null;
        XmlElement _xmlcalc = null;

        #region Constructor

        /// <param name="att">Attachment</param>
        public LightCalculationEntity(AttachmentEntity att)
        {
            _att = att;
        }

        public LightCalculationEntity(CalculationEntity calc)
        {
            _calc = calc;
            // Forwards the calculation's LastModifiedChanged event as change notifications for
            // both LastModified and ModifiedBy.
            _calc.LastModifiedChanged += delegate ()
            {
                OnPropertyChanged("LastModified");
                OnPropertyChanged("ModifiedBy");
            };
        }

        public LightCalculationEntity(XmlElement xml)
        {
            if (xml != null)
            {
                // Element names are matched exactly. Any other name, or null, leaves every source
                // null, so the instance reports defaults and both IsCalculation and IsAttachment
                // are false.
                if (xml.Name == "Attachment")
                {
                    _xmlatt = xml;
                }
                else if (xml.Name == "Calculation")
                {
                    _xmlcalc = xml;
                }
            }
        }

        #endregion

        public ICalculation Calculation { get { return _calc; } }

        public IAttachment Attachment { get { return _att; } }

        public XmlElement XmlCalculation { get { return _xmlcalc; } }

        public XmlElement XmlAttachment { get { return _xmlatt; } }

        /// <summary>
        /// True for both the database form and the XML form; IsOffline tells the two apart.
        /// </summary>
        public bool IsCalculation{get{ return _calc != null || _xmlcalc != null;}}

        public bool IsAttachment { get { return _att != null || _xmlatt != null; } }

        public string Name
        {
            get
            {
                // Attachments are named by DisplayName and calculations by CalculationName; the
                // XML forms use the DisplayName and Name attributes.
                if (_att != null) { return _att.DisplayName; }
                if (_calc != null) { return _calc.CalculationName; }
                if (_xmlatt != null) { return _xmlatt.GetAttribute("DisplayName"); }
                if (_xmlcalc != null) { return _xmlcalc.GetAttribute("Name"); }
                return "";
            }
            set
            {
                if (_att != null) { _att.DisplayName = value; }
                else if (_calc != null) { _calc.CalculationName = value; }
                else if (_xmlatt != null) { _xmlatt.SetAttribute("DisplayName", value); }
                else if (_xmlcalc != null) { _xmlcalc.SetAttribute("Name", value); }
                // The notification is raised even when no source exists and nothing was stored.
                OnPropertyChanged("Name");
            }

        }

        public string ProductName
        {
            get
            {
                // Only calculations carry a product name. For attachments the getter returns an
                // empty string and the setter stores nothing, though it still notifies.
                if (_calc != null) { return _calc.ProductName; }
                if (_xmlcalc != null) { return _xmlcalc.GetAttribute("ProductName"); }
                return "";
            }
            set
            {
                if (_calc != null) { _calc.ProductName = value; }
                else if (_xmlcalc != null) { _xmlcalc.SetAttribute("ProductName", value); }
                OnPropertyChanged("ProductName");
            }
        }

        public string FileName
        {
            get
            {
                // Only attachments carry a file name. This setter raises no change notification,
                // unlike Name and ProductName.
                if (_att != null) { return _att.FileName; }
                if (_xmlatt != null) { return _xmlatt.GetAttribute("FileName"); }
                return "";
            }
            set
            {
                if (_att != null) { _att.FileName = value; }
                else if (_xmlatt != null) { _xmlatt.SetAttribute("FileName", value); }
            }
        }

        public DateTime LastModified
        {
            get
            {
                if (_calc != null) { return _calc.LastModified; }
                if (_xmlcalc != null)
                {
                    // The value for an XML calculation is not read from an attribute here; a
                    // temporary CalculationEntity built from the element supplies it.
                    var calc = new CalculationEntity(_xmlcalc);
                    return calc.LastModified;
                }
                // Without a calculation source, the current time is returned, so the value differs
                // on every read.
                return DateTime.Now;
            }
            set
            {
                if (_calc != null) { _calc.LastModified = value; }
                else if (_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    calc.LastModified = value;
                }
                OnPropertyChanged("LastModified");
                OnPropertyChanged("ModifiedBy");
            }
        }

        public string ModifiedBy
        {
            get
            {
                if (_calc != null)
                {
                    // The signature is chosen in this order: the ModifiedBy user's signature, then
                    // ModifiedBySignature, then ImportedBy, each upper-cased. For example, no
                    // user, an empty signature and ImportedBy "ab" gives "AB".
                    if (_calc.ModifiedBy != null)
                    {
                        return _calc.ModifiedBy.Signature.ToUpper();
                    }
                    else if (!string.IsNullOrEmpty(_calc.ModifiedBySignature))
                    {
                        return _calc.ModifiedBySignature.ToUpper();
                    }
                    else if (!string.IsNullOrEmpty(_calc.ImportedBy))
                    {
                        return _calc.ImportedBy.ToUpper();
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
                else if (_xmlcalc != null)
                {
                    // Offline calculations report no modifier, and neither do attachments.
                    return String.Empty;
                }
                return String.Empty;
            }
        }

        public IDesignCode RuleEdition { get 
            { 
                // Null when there is no calculation source, which includes attachments. The setter
                // raises no notification.
                if(_calc != null){ return _calc.RuleEdition; }
                if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    return calc.RuleEdition;
                }
                return null;
            }
            set { 
                if(_calc != null){_calc.RuleEdition = value;}
                if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    calc.RuleEdition = value;
                }
            }
        }

        public string Comments
        {
            get
            {
                if (_calc != null) { return _calc.Comments; }
                if (_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    return calc.Comments;
                }
                return "";
            }
            set
            {
                if (_calc != null) { _calc.Comments = value; }
                else if (_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    calc.Comments = value;
                }
            }
        }
        public CalculationStatus Status
        {
            get 
            { 
                if(_calc != null){ return _calc.Status; }
                if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    return calc.Status;
                }
                // Without a calculation source, the status defaults to CalculationActive.
                return CalculationStatus.CalculationActive;
            }
            set 
            { 
                if(_calc != null){ _calc.Status = value;}
                else if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    calc.Status = value;
                }
                OnPropertyChanged("Status");            
            }
        }

        public bool IsActive
        {
            get 
            { 
                if(_calc != null){ return _calc.IsActive;}
                if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    return calc.IsActive;
                }
                // Attachments and empty instances report inactive.
                return false;
            }
            set 
            { 
                if(_calc != null){ _calc.IsActive = value;}
                if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    calc.IsActive = value;
                }
                OnPropertyChanged("IsActive");
            }
        }

        public ToolType ToolType
        {
            get 
            { 
                if(_calc != null){ return _calc.ToolType;}
                if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    return calc.ToolType;
                }
                // Without a calculation source, the tool type defaults to NMCPFreeware.
                return ToolType.NMCPFreeware; 
            }
            set 
            { 
                if(_calc != null){_calc.ToolType = value;}
                if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    calc.ToolType = value;
                }
            }
        }

        public string Tool
        {
            get
            {
                // For XML calculations the Tool attribute is read directly, not through a
                // CalculationEntity.
                if (_calc != null) { return _calc.Tool; }
                else if (_xmlcalc != null) { return _xmlcalc.GetAttribute("Tool"); }
                return "";
            }
            set
            {
                if (_calc != null) { _calc.Tool = value; }
                if (_xmlcalc != null) { _xmlcalc.SetAttribute("Tool", value); }
                OnPropertyChanged("Tool");
            }
        }

        public string ToolVersion
        {
            get 
            { 
                // A null tool version is returned as an empty string for both calculation sources.
                if(_calc != null){ return _calc.ToolVersion ?? string.Empty; }
                if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    return calc.ToolVersion ?? string.Empty;
                }
                return string.Empty;
            }
            set 
            { 
                if(_calc != null){ _calc.ToolVersion = value;}
                if(_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    calc.ToolVersion = value;
                }
                OnPropertyChanged("ToolVersion");
            }
        }

        public string ProgID
        {
            get
            {
                if (_calc != null) { return _calc.ProgID; }
                if (_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    return calc.ProgID;
                }
                return "";
            }
            set
            {
                if (_calc != null) { _calc.ProgID = value; }
                if (_xmlcalc != null)
                {
                    var calc = new CalculationEntity(_xmlcalc);
                    calc.ProgID = value;
                }
            }
        }

        public string Description
        {
            get
            {
                if (_att != null) { return _att.Description; }
                // For a calculation, the description is its CalculationProgram value.
                if (_calc != null) { return _calc.CalculationProgram; }
                if (_xmlatt != null) { return _xmlatt.GetAttribute("Description"); }
                if (_xmlcalc != null) { return _xmlcalc.GetAttribute("CalculationProgram"); }
                return "";
            }
            set 
            { 
                if(_att != null){_att.Description = value;}
                else if(_xmlatt != null){_xmlatt.SetAttribute("Description", value);}
                // A database calculation's description is its CalculationProgram, which is derived
                // from the tool and cannot be set, so nothing is stored for it.
                else if(_xmlcalc != null){_xmlcalc.SetAttribute("CalculationProgram", value);}
            }
        }

        /// <summary>
        /// Icon and Scope are stored on this wrapper only and never passed to a backing source.
        /// </summary>
        public Icon Icon { get; set; }

        public IScope Scope { get; set; }

        /// <summary>
        /// True for XML-backed instances and for instances with no source at all.
        /// </summary>
        public bool IsOffline { get { return _att == null && _calc == null; } }

        #region Methods

        /// <summary>
        /// This wrapper does not track drawing ownership: Attach and Detach do nothing, and IsOwner
        /// returns false for every drawing.
        /// </summary>
        public void Attach(IDrawing drawing)
        {
        }

        public void Detach(IDrawing drawing)
        {
        }

        public bool IsOwner(IDrawing drawing)
        {
            return false;
        }

        public void SetAttachment(string file)
        {
            // Only database calculations accept an attachment file or a file name; the call is
            // ignored for every other source.
            if (_calc != null) { _calc.SetAttachment(file); }
        }

        public void SetFileName(string fileName)
        {
            if (_calc != null) { _calc.SetFileName(fileName); }
        }

        public void Reload()
        {
            if (_calc != null)
            {
                // The current entity is refreshed and then replaced by a fresh copy loaded by OID.
                // The dependent properties are announced afterwards so bindings read them again.
                _calc.Refresh();
                _calc = new CalculationServices().FindCalculation(_calc.OID, true);
                OnPropertyChanged("Calculation");
                OnPropertyChanged("IsActive");
                OnPropertyChanged("Status");
                OnPropertyChanged("Name");
                OnPropertyChanged("ToolVersion");
                OnPropertyChanged("LastModified");
                OnPropertyChanged("ModifiedBy");
                OnPropertyChanged("ToolType");
            }
            if (_att != null)
            {
                // An attachment is replaced by a fresh copy loaded by OID, without a Refresh call
                // first.
                _att = new AttachmentServices().FindAttachment(_att.OID);
                OnPropertyChanged("IsActive");
                OnPropertyChanged("Name");
                OnPropertyChanged("ToolVersion");
                OnPropertyChanged("LastModified");
                OnPropertyChanged("ModifiedBy");
                OnPropertyChanged("ToolType");
            }
        }

        public CalculationState CheckCalculationState(out string openedBy, out string lockedBy, out string offlineBy)
        {
            openedBy = string.Empty;
            lockedBy = string.Empty;
            offlineBy = string.Empty;

            // Anything other than a database calculation, including XML calculations and
            // attachments, is reported as LockedByNewer.
            if (_calc == null)
            {
                return CalculationState.LockedByNewer;
            }

            try
            {
                // The service is given this copy's OID, last-modified time and modifier signature,
                // and fills in the three user names.
                var state = new CalculationServices().CheckCalculationState(
                    _calc.OID, _calc.LastModified, _calc.ModifiedBySignature, out openedBy, out lockedBy, out offlineBy);

                // The opener decides one extra flag. If the service names an opener different from
                // this copy's OpenedBy (case ignored), LockedByOpenedCopy is added; otherwise, if
                // this copy records an opener, Opened is added. For example, service "AB" against
                // local "ab" gives Opened, and service "AB" against an empty local value gives
                // LockedByOpenedCopy.
                if (!String.IsNullOrEmpty(openedBy) && !string.Equals(openedBy, _calc.OpenedBy, StringComparison.OrdinalIgnoreCase))
                    state |= CalculationState.LockedByOpenedCopy;
                else if (!String.IsNullOrEmpty(_calc.OpenedBy))
                    state |= CalculationState.Opened;

                return state;
            }
            catch
            {
                // Any failure during the check is reported as None instead of being thrown.
                return CalculationState.None;
            }
        }


        #endregion

    }
}
