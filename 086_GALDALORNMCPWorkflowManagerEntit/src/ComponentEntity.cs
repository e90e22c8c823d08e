/*
 * Describes a component in the tree with its manufacturer and product fields, and links it to its
 * parent scope by storing only that scope's OID in _rootScopeOID, resolving the scope through
 * ScopeServices whenever ParentScope is read.
 */
using System;
using IComponent = GALDALOR.NMCP.WorkflowManager.Models.IComponent;
using IScope = GALDALOR.NMCP.WorkflowManager.Models.IScope;
using ScopeServices = GALDALOR.NMCP.WorkflowManager.EntityFramework.Services.ScopeServices;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class ComponentEntity : TreeObjectEntity, IComponent
    {
        public string Category { get; set; }
        public string Designer { get; set; }
        public string IconKey { get; set; }
        public string Manufacturer { get; set; }
        public Guid _rootScopeOID { get; set; }


        public string ProductName { get; set; }
        public string AdditionalData { get; set; }

        [NotMapped]
        public IScope ParentScope
        {
            // Looks the scope up on every read, so the result follows the stored OID rather than
            // an object held by the entity.
            get => new ScopeServices(null).GetScope(_rootScopeOID);
            internal set
            {
                // A null assignment is ignored and keeps the previous OID.
                if (value != null)
                {
                    _rootScopeOID = value.OID;
                }
            }
        }

        public override string ToLog()
        {
            return base.ToLog() +
                   $" - ComponentEntity: OID={OID}, Category={Category}, Designer={Designer}, IconKey={IconKey}, Manufacturer={Manufacturer}, RootScopeOID={_rootScopeOID}, ProductName={ProductName}";
        }


        public override string ToShortLog()
        {
            return base.ToShortLog() + $" - ComponentEntity: OID={OID}, ProductName={ProductName}";
        }
    }
}
