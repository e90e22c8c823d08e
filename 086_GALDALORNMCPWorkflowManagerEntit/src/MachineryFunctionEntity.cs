/*
 * Function node in the machinery tree, built on TreeObjectEntity and adding a display name, short
 * name and icon key with change notification. Its links to the parent tree node and to the owning
 * scope are stored as Guid keys. They are resolved lazily through TreeObjectServices and
 * ScopeServices on first read and then cached, and setting the object form updates the key.
 * CopyPropertiesFrom copies the three names before passing the rest to the base class, and the log
 * methods append to the base output.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class MachineryFunctionEntity : TreeObjectEntity, IMachineryFunction
    {
        private string _displayName;
        private string _iconKey;
        private string _shortName;

        /// <summary>
        /// Components starts empty and is not mapped, so only code at run time fills it.
        /// </summary>
        public MachineryFunctionEntity()
        {
            Components = new List<IComponent>();
        }

        public string DisplayName { 
            get { return _displayName; }
            set { SetValue(ref _displayName, value, "DisplayName"); }
        }

        public string IconKey
        {
            get { return _iconKey; }
            set { SetValue(ref _iconKey, value, "IconKey"); }
        }

        public Guid FunctionInTemplateOID { get; set; }

        /// <summary>
        /// Private stored key of the parent node, mapped through the Column attribute;
        /// ParentTreeObject reads and writes it.
        /// </summary>
        [Column]
        private Guid parentTreeObjectID { get; set; }

        public Guid ParentScopeOID { get; set; }

        public string ShortName
        {
            get { return _shortName; }
            set { SetValue(ref _shortName, value, "ShortName"); }
        }

        public string AdditionalDataDerived { get; set; }

        [NotMapped]
        private IMachineryFunctionInTemplate _functionInTemplate { get; set; }

        [NotMapped]
        public IMachineryFunctionInTemplate FunctionInTemplate
        {
            get { return _functionInTemplate; }
        }

        /// <summary>
        /// Getter-only: the list instance is fixed in the constructor, and callers change its
        /// contents in place.
        /// </summary>
        [NotMapped]
        public IList<IComponent> Components { get; }

        [NotMapped]
        private TreeObjectEntity parentTreeObject { get; set; }

        [NotMapped]
        public TreeObjectEntity ParentTreeObject
        {
            // Looks the parent up by parentTreeObjectID only while the cached field is null,
            // passing false to FindTreeObject. A null lookup result is therefore retried on the
            // next read.
            get { return parentTreeObject ?? (parentTreeObject = new TreeObjectServices().FindTreeObject(parentTreeObjectID, false)); }
            set
            {
                parentTreeObject = value;

                // Keeps the key in step with the object: a node supplies its OID, and null clears
                // the key to Guid.Empty.
                if (value != null)
                {
                    parentTreeObjectID = value.OID;
                    return;
                }

                parentTreeObjectID = Guid.Empty;
            }
        }

        [NotMapped]
        private ScopeEntity parentScope { get; set; }

        [NotMapped]
        public IScope ParentScope {
            get
            {
                // Lazy in the same way as ParentTreeObject, keyed by ParentScopeOID.
                return parentScope ?? (parentScope = new ScopeServices().FindScope(ParentScopeOID));
            }
            set
            {
                // The cast means only a ScopeEntity or null can be assigned; any other IScope
                // throws InvalidCastException.
                parentScope = (ScopeEntity)value;

                if (value != null)
                {
                    ParentScopeOID = value.OID;
                }
            }
        }

        /// <summary>
        /// Forwards to the base AddFunction with the same three arguments.
        /// </summary>
        public IMachineryFunction AddSubFunction(string longname, string shortname, string iconkey)
        {
            return base.AddFunction(longname, shortname, iconkey);
        }

        /// <summary>
        /// The names are set first, so the base copy and the debug line see the new values. The log
        /// text uses DisplayName, or ShortName when DisplayName is null.
        /// </summary>
        public override void CopyPropertiesFrom(IMachineryFunction func, MachineryDataModel model)
        {
            DisplayName = func.DisplayName;
            ShortName = func.ShortName;
            IconKey = func.IconKey;

            base.CopyPropertiesFrom(func, model);
            (new Logger()).Debug(typeof(MachineryFunctionEntity), "Function tree node [" + (DisplayName ?? ShortName) + "] updated properties from database.");
        }

        public override string ToLog()
        {
            return base.ToLog() + " - " + "MachineryFunctionEntity: "
                + "DisplayName=" + DisplayName + ", "
                + "ShortName=" + ShortName + ", "
                + "IconKey=" + IconKey + ", "
                + string.Format("ScopeOID={0}", ParentScopeOID);
        }

        public override string ToShortLog()
        {
            return base.ToShortLog() + " - " + "MachineryFunctionEntity: "
                + "DisplayName=" + DisplayName + ", "
                + "ShortName=" + ShortName;
        }

        /// <summary>
        /// Returns only DisplayName, which is null for a node that has none.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
