/*
 * Mirrors the display fields of ILightProject as settable properties and holds the real
 * ILightProject behind it, with a read-only LightProjectID and RefreshDataBase as its one
 * operation.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface ILightProjectProxy
    {
        string ProjectName { get; set; }
        string ProjectReference { get; set; }
        string Manufacturer { get; set; }
        string ProjectCategory { get; set; }
        string Description { get; set; }
        string Responsible { get; set; }
        string Status { get; set; }
        bool Completed { get; set; }
        string CompletedDate { get; set; }
        string CreatedDate { get; set; }
        int NumberOfCalculations { get; set; }
        string Department { get; set; }

        ILightProject RealLightProject { get; set; }
        Guid LightProjectID { get; }

        void RefreshDataBase();
    }
}
