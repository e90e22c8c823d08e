/*
 * Presents a LightProject through ILightProject, forwarding the project details to the base class.
 * Its project and scope are wrapped in new adapters on every read.
 */
using System;
using System.Xml;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class LightProjectAdapter : LightProject, ILightProject
    {
        public LightProjectAdapter(LightProject project) : base(project) { }
        public LightProjectAdapter() : base() { }
        IProject ILightProject.Project => new ProjectAdapter(this.Proj);
        IScope ILightProject.Scope => new ScopeAdapter(this.Scope);
        /// <summary>
        /// Drawings are narrowed to DrawingAdapter with as, so an IDrawing of another
        /// implementation reaches the base ownership, detach and attach calls as null.
        /// </summary>
        public bool IsOwner(IDrawing drawing) => base.IsOwner(drawing as DrawingAdapter);
        public void Detach(IDrawing drawing) => base.Detach(drawing as DrawingAdapter);
        public void Attach(IDrawing drawing) => base.Attach(drawing as DrawingAdapter);
        XmlElement ILightProject.ScopeElm => base.ScopeElm;
        string ILightProject.ProjectName { get => base.ProjectName; set => base.ProjectName = value; }
        string ILightProject.ProjectReference { get => base.ProjectReference; set => base.ProjectReference = value; }
        string ILightProject.Manufacturer { get => base.Manufacturer; set => base.Manufacturer = value; }
        string ILightProject.ProjectCategory { get => base.ProjectCategory; set => base.ProjectCategory = value; }
        string ILightProject.Responsible { get => base.Responsible; set => base.Responsible = value; }
        /// <summary>
        /// Department, Status and the two date strings are read-only through the interface, while
        /// the other descriptive fields can be set.
        /// </summary>
        string ILightProject.Department => base.Department;
        string ILightProject.Description { get => base.Description; set => base.Description = value; }
        bool ILightProject.Completed { get => base.Completed; set => base.Completed = value; }
        string ILightProject.Status => base.Status;
        string ILightProject.CompletedDate => base.CompletedDate;
        string ILightProject.CreatedDate => base.CreatedDate;
        int ILightProject.NumberOfCalculations { get => base.NumberOfCalculations; set => base.NumberOfCalculations = value; }
        /// <summary>
        /// OID and ScopeOID are read-only; the scope itself is reached through the Scope wrapper.
        /// </summary>
        Guid ILightProject.OID => base.OID;
        Guid ILightProject.ScopeOID => base.ScopeOID;
        bool ILightProject.Offline => base.Offline;
        void ILightProject.Delete() => base.Delete();
    }
}
