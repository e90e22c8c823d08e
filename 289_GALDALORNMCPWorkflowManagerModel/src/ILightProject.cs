/*
 * Describes a light project entry that exposes its IProject, its IScope and the scope's XML
 * element, plus display fields such as name, reference, responsible, status and dates. It can
 * delete itself and attach, detach or test ownership of drawings.
 */
using System;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface ILightProject
    {
        IProject Project { get; }
        IScope Scope { get; }
        XmlElement ScopeElm { get; }
        string ProjectName { get; set; }
        string ProjectReference { get; set; }
        string Manufacturer { get; set; }
        string ProjectCategory { get; set; }
        string Responsible { get; set; }
        /// <summary>
        /// Department, Status and the two dates are read-only here, while ILightProjectProxy gives
        /// setters for them.
        /// </summary>
        string Department { get; }
        string Description { get; set; }
        bool Completed { get; set; }
        string Status { get; }
        string CompletedDate { get; }
        string CreatedDate { get; }
        int NumberOfCalculations { get; set; }
        Guid OID { get; }

        //This is the scope ID
        Guid ScopeOID { get; }

        bool Offline { get; }

        void Delete();

        bool IsOwner(IDrawing drawing);
        void Detach(IDrawing drawing);
        void Attach(IDrawing drawing);
    }
}
