/*
 * A manufacturer with a name and a settable Guid identifier.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IManufacturer
    {
        string Name { get; set; }       
        Guid OID { get; set; }
    }
}
