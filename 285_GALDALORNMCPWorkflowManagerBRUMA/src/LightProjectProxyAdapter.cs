/*
 * Presents a LightProjectProxy through ILightProjectProxy, keeping the light project's summary
 * fields on the proxy and the full project behind RealLightProject. Outside callers create one
 * from a light project ID; inside the assembly an existing proxy is copied field by field. Every
 * interface member forwards to the base class, and the real project is wrapped in a new
 * LightProjectAdapter on each read.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class LightProjectProxyAdapter : LightProjectProxy,ILightProjectProxy
    {
        public LightProjectProxyAdapter(Guid lightProjectId) : base(lightProjectId)
        {
        }

        /// <summary>
        /// The ID goes through the base constructor and the other thirteen properties are assigned
        /// one by one, so a property added to the proxy is not carried over unless a line is added
        /// here.
        /// </summary>
        internal LightProjectProxyAdapter(LightProjectProxy proxy) : base(proxy.LightProjectID)
        {
            this.Completed = proxy.Completed;
            this.CompletedDate = proxy.CompletedDate;
            this.CreatedDate = proxy.CreatedDate;
            this.Department = proxy.Department;
            this.Description = proxy.Description;
            this.Manufacturer = proxy.Manufacturer;
            this.NumberOfCalculations = proxy.NumberOfCalculations;
            this.ProjectCategory = proxy.ProjectCategory;
            this.ProjectName = proxy.ProjectName;
            this.ProjectReference = proxy.ProjectReference;
            this.RealLightProject = proxy.RealLightProject;
            this.Responsible = proxy.Responsible;
            this.Status = proxy.Status;
        }

        ILightProject ILightProjectProxy.RealLightProject
        {
            get => new LightProjectAdapter(base.RealLightProject);
            // Only a LightProjectAdapter is stored; null or any other implementation leaves the
            // current real project unchanged without error.
            set
            {
                if (value is LightProjectAdapter project)
                    base.RealLightProject = project;
            }
        }

        public void RefreshDataBase() { }
        string ILightProjectProxy.ProjectName { get => base.ProjectName; set => base.ProjectName = value; }
        string ILightProjectProxy.ProjectReference { get => base.ProjectReference; set => base.ProjectReference = value; }
        string ILightProjectProxy.Manufacturer { get => base.Manufacturer; set => base.Manufacturer = value; }
        string ILightProjectProxy.ProjectCategory { get => base.ProjectCategory; set => base.ProjectCategory = value; }
        string ILightProjectProxy.Description { get => base.Description; set => base.Description = value; }
        string ILightProjectProxy.Responsible { get => base.Responsible; set => base.Responsible = value; }
        string ILightProjectProxy.Status { get => base.Status; set => base.Status = value; }
        bool ILightProjectProxy.Completed { get => base.Completed; set => base.Completed = value; }
        string ILightProjectProxy.CompletedDate { get => base.CompletedDate; set => base.CompletedDate = value; }
        string ILightProjectProxy.CreatedDate { get => base.CreatedDate; set => base.CreatedDate = value; }
        int ILightProjectProxy.NumberOfCalculations { get => base.NumberOfCalculations; set => base.NumberOfCalculations = value; }
        string ILightProjectProxy.Department { get => base.Department; set => base.Department = value; }
        /// <summary>
        /// The ID has no setter through the interface; it is supplied to the base constructor.
        /// </summary>
        Guid ILightProjectProxy.LightProjectID  => base.LightProjectID; 
    }
}
