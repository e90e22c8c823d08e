using System.ComponentModel;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// A component is a tree object that also carries product data and a link back to its scope.
    /// </summary>
    public interface IComponent : ITreeObject
    {
        //Valid values for category :
        //Engine
        //General Arrangement
        //Propeller
        //Pump/System
        //Gearbox/Coupling
        //Generator
        string Category { get; set; }
        //ProductName is the "Model"
        string ProductName { get; set; }
        /// <summary>
        /// Category is free text; the comment above lists the values it is expected to hold.
        /// </summary>
        string Manufacturer { get; set; }
        string Designer { get; set; }
        string IconKey { get; set; }

        IScope ParentScope { get; }
    }
}
